using System;
using System.Text;

namespace StrongMotion
{
    /// <summary>
    /// 記録を簡潔に説明するクラス
    /// </summary>
    [Serializable]
    public class Digest
    {
        /// <summary>
        /// チャンネル数
        /// </summary>
        public int ChannelCount { get; set; }
        /// <summary>
        /// サンプリング周波数(Hz)
        /// </summary>
        public double SampleFrequency { get; set; }
        /// <summary>
        /// ステップ数
        /// </summary>
        public int StepCount { get; set; }
        /// <summary>
        /// 記録開始時刻
        /// </summary>
        public DateTime StartTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// 地点名
        /// </summary>
        public string ReferencePlace { get; set; } = "";

        /// <summary>
        /// 最大加速度
        /// </summary>
        public double PeakAcc { get; set; }

        /// <summary>
        /// 計測震度
        /// </summary>
        public double Intensity { get; set; }

        /// <summary>
        /// 地震計の種類
        /// </summary>
        public string Instrument { get; set; } = "";

        /// <summary>
        /// 更新日時
        /// </summary>
        public DateTime AdjustedTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// 観測点コード
        /// </summary>
        public string StationCode { get; set; } = "";

        /// <summary>
        /// 地震の識別ID
        /// </summary>
        public int EventID { get; set; }

        /// <summary>
        /// 記録の識別コード
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// ファイル名（任意項目）
        /// </summary>
        public string FileName { get; set; } = "";

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Digest() { }

        /// <summary>
        /// Builds the summary from a record using one three-component sensor, the reference sensor,
        /// rather than all channels.
        /// </summary>
        public Digest(Record rec) { 
            StartTime = rec.StartTime;
            ChannelCount = rec.ChannelCount;
            SampleFrequency = rec.SampleFreq;
            StepCount = rec.StepCount;

            // 三成分で計算 //
            int n3 = (ChannelCount - 1) / 3 + 1;

            // Sensors are counted by rounding channels up to groups of three: 6 channels give 2
            // sensors, and 7 give 3. ReferenceSensorNo counts from 1, so out-of-range numbers fall
            // back to the first sensor.
            int refSnsr;
            if (rec.StationDetail.HasDetail) { // 観測点の情報がある場合
                refSnsr = rec.StationDetail.ReferenceSensorNo - 1; // インデックスなので-1
                if (refSnsr < 0 || refSnsr >= n3) { // 三成分センサの個数を超えていたら、センサ番号1とする。
                    refSnsr = 0;
                }
                if (rec.StationDetail.SensorPlaces.Length > 0) { // センサ設置場所情報があるとき
                    // Places may be separated by commas or spaces, and empty entries are dropped.
                    // If the list is shorter than the sensor index, ReferencePlace stays "".
                    var places = rec.StationDetail.SensorPlaces.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (refSnsr < places.Length) { // 該当センサの位置が存在していたら参照点をセットする。
                        ReferencePlace = places[refSnsr];
                    }
                }
            }
            else {  // 観測点の情報はない場合
                refSnsr = 0;   // 最初の三成分とする。(DATA中で1-3ch)
                ReferencePlace = "1-3ch";
            }

            double acc = 0, max;
            // Channels 3k to 3k+2 belong to sensor k. The break handles a final sensor with fewer
            // than three channels: with 7 channels and sensor 2, only channel 6 is read.
            for (int ch = refSnsr * 3; ch < (refSnsr + 1) * 3; ch++) { // 参照センサの三成分のみで計算
                if (ch == rec.ChannelCount) {
                    break;
                }
                max = Math.Abs(rec.PeakList["Acc"][ch].Value);
                if (acc < max) {
                    acc = max;
                }
            }
            // The result is the largest absolute peak. It is 0 when no channel is read, because
            // acc starts at 0.
            PeakAcc = acc;

            // 地震計ごとに計算
            if (rec.Intensities.Count > 0 && refSnsr<rec.Intensities.Count) { // 計測震度が計算されている場合
                // Intensity stays 0 when no intensity was computed for the reference sensor.
                Intensity = rec.Intensities[refSnsr];
            }

            // 取得機ソフト 
            if (rec.Instrument.Length > 0) {
                // The record's own instrument name takes precedence over the one in the station
                // details.
                Instrument = rec.Instrument;
            }
            else if(rec.StationDetail.HasDetail) {
                Instrument = rec.StationDetail.Insturument;
            }
            else {
                Instrument = "";
            }

            // 処理日時
            AdjustedTime = rec.AdjustTime;

            StationCode = rec.Station.Code;
            EventID = rec.EventDetail.ID;
        }

        /// <summary>
        /// ログ行を構成
        /// </summary>
        public override string ToString()
        {
            // 書式：
            // 日時 at 観測点, 観測チャンネル数 h, t s, I=(参照点の計測震度)

            var sb = new StringBuilder();
            // 日時
            sb.Append(StartTime.ToString("yyyy/MM/dd HH:mm:ss") + " at " + StationCode);
            // チャンネル数
            sb.AppendFormat(", {0}ch", ChannelCount);
            // 記録継続時間
            sb.AppendFormat(", {0}s", StepCount / SampleFrequency);
            // 計測震度
            sb.AppendFormat(", I={0:0.0}({1})", Intensity, ReferencePlace);

            // The duration is StepCount divided by SampleFrequency, so 12000 steps at 100 Hz print
            // as 120s.
            return sb.ToString();

        }

        /// <summary>
        /// CSVファイルなどに使うログ行
        /// </summary>
        public string ToLogLine(string dlm = null)
        {
            // A null delimiter means ", ".
            if (dlm == null)
            {
                dlm = ", ";
            }

            // 日時
            string text = StartTime.ToString("yyyy/MM/dd HH:mm:ss");
            // チャンネル数
            text += dlm + ChannelCount.ToString();
            // サンプリング周波数 Add by 2016.08.05 for CD log
            text += dlm + SampleFrequency.ToString();
            // 記録継続時間
            text += dlm + StepCount.ToString();
            // 最大加速度
            text += dlm + PeakAcc.ToString("0.000");
            // 計測震度
            text += dlm + Intensity.ToString("0.0");
            // 参照点
            text += dlm + ReferencePlace.ToString();
            // 取得機ソフト Add by 2016.08.05 for CD log
            text += dlm + Instrument.ToString();
            // 処理日時
            text += dlm + AdjustedTime.ToString("yyyy/MM/dd HH:mm:ss");
            // 観測点 Add by 2016.08.05 for CD log
            text += dlm + StationCode.ToString();
            // 地震ID Add by 2016.08.05 for CD log
            text += dlm + EventID.ToString();
            // ファイル名（任意）Add by 2016.08.05 for CD log
            if (FileName.Length > 0)
            {
                // The line has 11 fields, or 12 when FileName is non-empty, so readers must allow
                // a varying column count.
                text += dlm + FileName.ToString();
            }

            return text;
        }


    }
}
