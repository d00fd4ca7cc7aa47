/*
 * Static numeric helpers for strong-motion records: peak searches over arrays and lists of peaks,
 * epicentral distance on a sphere, and four analysis passes that fill a Record's DataList,
 * PeakList and PeakValue dictionaries under fixed string keys. FourierAnalysis reads the "Acc"
 * rows and writes the Fourier rows and the frequency axis, which RelationAnalysis then reads for
 * channel pairs. ResponseAnalysis sets rec.Periods and the per-channel response spectra, which
 * ResponseAnalysis2D and ResponseRatio read afterward. Each pass ends by reducing its rows to one
 * Peak per row and one overall value through MaxValue or PeakValue.
 */
using System;
using System.Collections.Generic;

namespace StrongMotion
{
    // 計算を行うメソッドをまとめたクラス //
    public static class Calc
    {
        /// <summary>
        /// Mean Earth radius in km; EpicDist multiplies the central angle in radians by it, so one
        /// radian of arc is 6371.2 km.
        /// </summary>
        private const double EARTH_RADIUS = 6371.2; // 地球半径 km
        /// <summary>
        /// Public so callers can convert between gal and g; 980.665 gal is one g.
        /// </summary>
        public const double GRAVITY = 980.665; // 標準重力加速度 980.665 gal
        /// <summary>
        /// Degrees-to-radians factor: 90 degrees times this is about 1.5708.
        /// </summary>
        private const double DEG2RAD = 17.45329251994329451e-3; // pi/180

        // 最大値
        public static List<Peak> MaxValue(List<double[]> arr)
        {
            // One Peak per input row, in the same order, so result i describes row i, which is a
            // channel or, in multi-damping runs, a damping ratio.
            var ret = new List<Peak>();
            for (int it = 0; it < arr.Count; it++)
            {
                ret.Add(MaxValue(arr[it]));
            }
            return ret;
        }
        // 最大値
        public static Peak MaxValue(double[] arr)
        {
            int at = 0;
            // Starts from element 0, so an empty array throws IndexOutOfRangeException; the strict
            // > keeps the first index when the maximum repeats, e.g. {2,5,5} gives Value 5 at
            // index 1.
            double val = arr[0];

            for (int it = 1; it < arr.Length; it++)
            {
                if (arr[it] > val)
                {
                    val = arr[it];
                    at = it;
                }
            }
            return new Peak(val, at);
        }

        // 最大値
        public static double MaxValue(List<Peak> arr)
        {
            // Returns only the largest Value across rows, without its index or row; an empty list
            // throws.
            double val = arr[0].Value;
            for (int it = 1; it < arr.Count; it++)
            {
                if (arr[it].Value > val)
                {
                    val = arr[it].Value;
                }
            }
            return val;
        }
        // peak_value
        // 絶対値が最大となる値
        // 符号を含む
        public static List<Peak> PeakValue(List<double[]> arr)
        {
            var ret = new List<Peak>();
            for (int it = 0; it < arr.Count; it++)
            {
                ret.Add(PeakValue(arr[it]));
            }
            return ret;
        }
        public static Peak PeakValue(double[] arr)
        {
            int at = 0;
            // Compares magnitudes but stores the signed sample, so {3,-7,5} yields -7 at index 1;
            // equal magnitudes keep the earlier sample, so {4,-4} gives 4 at 0.
            double val = arr[0];

            for (int it = 1; it < arr.Length; it++)
            {
                if (Math.Abs(arr[it]) > Math.Abs(val))
                {
                    val = arr[it];
                    at = it;
                }
            }
            return new Peak(val, at);
        }

        // peak_value
        // 絶対値が最大となる値
        // 符号を含む
        public static double PeakValue(List<Peak> arr)
        {
            // Reduces per-row peaks to the signed value of largest magnitude, e.g. peaks 120 and
            // -150 give -150.
            double val = arr[0].Value;
            for (int it = 1; it < arr.Count; it++)
            {
                if (Math.Abs(arr[it].Value) > Math.Abs(val))
                {
                    val = arr[it].Value;
                }
            }
            return val;
        }

        // 絶対値が最大となる値
        // 正負を含む    
        public static Peak PeakValue(double[] arr, int start, int end)
        {
            // start,end のdoubleチェック
            if (start < 0)
            {
                // Out-of-range bounds are clamped rather than rejected, so start -10 and end 1000
                // on a 500-sample array search indices 0 to 499.
                start = 0;
            }
            if (end >= arr.Length)
            {
                end = arr.Length - 1;
            }

            // 加速度記録テーブル中での位置インデックス
            int at = start;

            // ターゲットのの値: 初期値を位置のもの
            double val = arr[start];

            // 開始位置(index)から終了位置(index)まで
            for (int it = start + 1; it <= end; it++)
            {
                // If start ends up greater than end the loop never runs and the sample at start is
                // returned; a start at or beyond arr.Length still throws at the initial read.
                if (Math.Abs(arr[it]) > Math.Abs(val))
                {
                    val = arr[it];
                    at = it;
                }
            }
            return new Peak(val, at);
        }

        // 絶対値が最大となる値
        // 正負を含む    
        public static Peak2d PeakValue(double[] arrX, double[] arrY, int start, int end)
        {

            // start,end のdoubleチェック
            if (start < 0)
            {
                start = 0;
            }
            if (end >= arrX.Length)
            {
                end = arrX.Length - 1;
            }

            // 加速度記録テーブル中での位置インデックス
            int at = start;

            // ターゲット 
            double val = Math.Sqrt((arrX[start] * arrX[start] + arrY[start] * arrY[start]));
            // Only arrX.Length bounds end, so arrY must be at least as long over the range; the X
            // and Y samples are kept with the index so the caller sees the components behind the
            // resultant.
            double vx = arrX[start];
            double vy = arrY[start];

            double maxVal = val;

            // 開始位置(index)から終了位置(index)まで
            for (int it = start + 1; it <= end; it++)
            {
                // Resultant of the two horizontal components at each step, e.g. x=3 and y=4 give
                // 5; only a strictly larger resultant replaces the stored peak.
                val = Math.Sqrt((arrX[it] * arrX[it] + arrY[it] * arrY[it]));
                if (val > maxVal)
                {
                    maxVal = val;
                    vx = arrX[it];
                    vy = arrY[it];
                    at = it;
                }
            }
            return new Peak2d(maxVal, vx, vy, at);
        }

        // 震央距離(km) // 緯度・経度は度単位
        public static double EpicDist(Station st, Event ev)
        {
            // Uses the station's and the event's coordinates in degrees and returns km.
            return EpicDist(st.Latitude, st.Longitude, ev.Latitude, ev.Longitude);
        }
        public static double EpicDist(double slat, double slon, double elat, double elon)
        {
            if (slat == elat && slon == elon)
            {
                // Identical coordinates return 0 directly, so that case never goes through the
                // trigonometric path.
                return 0;
            }
            // Latitudes become colatitudes, angles from the pole, so the spherical law of cosines
            // below yields the cosine of the central angle.
            double theta1 = (90 - slat) * DEG2RAD;
            double theta2 = (90 - elat) * DEG2RAD;
            double delta = (elon - slon) * DEG2RAD;
            double cos_dist = Math.Cos(theta1) * Math.Cos(theta2) + Math.Sin(theta1) * Math.Sin(theta2) * Math.Cos(delta);
            // π/2 minus asin(c) equals acos(c), so this is the central angle times the radius; two
            // points 1 degree apart on the equator give about 0.01745 × 6371.2 ≈ 111.2 km.
            return (0.5 * Math.PI - Math.Asin(cos_dist)) * EARTH_RADIUS;
        }

        // フーリエスペクトル計算
        // 本解析で用いるデータは加速度のみのため
        public static void FourierAnalysis(Record rec, FourSettings fset, int startCh = 0)
        {
            // データ名
            var dataOrder = new List<string> { "FspAmp", "FspPhase", "FspReal", "FspImag", "Power", "AutoCor" };

            // 選択された波形の範囲の初期化
            int offset = (int)(fset.TimeStart * rec.SampleFreq + 0.001);
            // Both conversions add 0.001 before truncating so a product like 7999.9999 from
            // rounding becomes 8000, not 7999; with TimeStart 0.5 s at 100 Hz, offset is 50
            // samples.
            int selectN = (int)(fset.TimeLength * rec.SampleFreq + 0.001);
            int analysisN = selectN + offset;

            // 解析対象の波形された波形が取得された範囲許諾している場合は、最大取得サンプル数に戻す
            if (analysisN > rec.StepCount)
            {
                // Clamping to StepCount keeps the copy loop inside the Acc row; at most analysisN
                // - offset ≤ selectN samples are copied, which always fits in fourN.
                analysisN = rec.StepCount;
            }
            // Fourier計算に使う波形数(2のn乗に調整するために決めた値)
            int fourN = 8;
            // fourN is the smallest power of two from 8 upward that is at least selectN; 80 s at
            // 100 Hz gives selectN 8000, fourN 8192 and halfN 4096.
            while (fourN < selectN)
            {
                fourN *= 2;
            }
            // Fourier計算に使用する波形数の半数
            int halfN = fourN / 2;

            // ステップ数間隔(分解能)
            double tInterval = rec.TimeInterval;
            // フーリエ計算に使うサンプル数間隔(分解能)
            double fTimeInterval = fourN * rec.TimeInterval;
            // 周波数間隔
            double fInterval = 1.0 / fTimeInterval;
            // パーゼン窓の帯域幅
            double parzenW = fset.ParzenWidth;

            // The frequency step is the reciprocal of the padded length in seconds: 8192 samples
            // at 0.01 s give 81.92 s and about 0.0122 Hz; RelationAnalysis reads it back from rec.
            rec.FrequencyInterval = fInterval;

            // データリストを作る
            if (startCh == 0)
            {
                // With startCh 0 every Fourier list and the frequency axis are rebuilt; with a
                // larger startCh the lists are kept and rows appended, so they must already hold
                // exactly startCh rows for the itCh indexing below to line up.
                foreach (var item in dataOrder)
                {
                    rec.DataList[item] = new List<double[]>();
                }

                // 周波数数列 //
                rec.Frequencies = new double[halfN];
                for (int it = 0; it < halfN; it++)
                {
                    rec.Frequencies[it] = it * fInterval;
                }
            }
            for (int ch = startCh; ch < rec.ChannelCount; ch++)
            {
                foreach (var item in dataOrder)
                {
                    // Placeholder rows of halfN values; each is replaced by the arrays
                    // FourierSpectrum returns.
                    rec.DataList[item].Add(new double[halfN]);
                }
            }

            // ダミー配列
            double[] tmpAcc = new double[fourN];

            // 各チャンネルで計算する
            for (int itCh = startCh; itCh < rec.ChannelCount; itCh++)
            {
                // ダミー配列に【加速度波形を】格納
                int curIndx = 0;
                // The window begins offset samples into the record; if offset is past StepCount
                // nothing is copied and the buffer stays all zeros after padding.
                for (int itSt = offset; itSt < analysisN; itSt++)
                {
                    tmpAcc[curIndx++] = rec.DataList["Acc"][itCh][itSt];
                }
                // データ数が割り当てられた配列数に足りない場合は、0で埋める
                while (curIndx < fourN)
                {
                    tmpAcc[curIndx++] = 0;
                }

                // フーリエスペクトル計算 //
                var ret = StrongMotion.Analysis.Wave.FourierSpectrum(tInterval, parzenW, tmpAcc);
                if (ret == null)
                {
                    throw new Exception("CalcFourSpectrum: Error in FourierSpectrum.");
                }

                // The result order is real, imaginary, amplitude, phase, power, autocorrelation,
                // which differs from dataOrder, so each row is assigned by key.
                rec.DataList["FspReal"][itCh] = ret[0];
                rec.DataList["FspImag"][itCh] = ret[1];
                rec.DataList["FspAmp"][itCh] = ret[2];
                rec.DataList["FspPhase"][itCh] = ret[3];
                rec.DataList["Power"][itCh] = ret[4];
                rec.DataList["AutoCor"][itCh] = ret[5];
            }

            // ピークなどの算出
            dataOrder.Remove("FspPhase");   // フーリエ位相角の最大値は取らない。
            dataOrder.Remove("AutoCor");    // 自己相関何故かエラーになる。
            foreach (var item in dataOrder)
            {
                // Peaks use the signed largest-magnitude rule and cover every row in the list,
                // including rows from earlier calls with a smaller startCh.
                rec.PeakList[item] = PeakValue(rec.DataList[item]);
                rec.PeakValue[item] = PeakValue(rec.PeakList[item]);
            }

        }

        // 応答スペクトルの計算 //
        public static void ResponseAnalysis(Record rec, RespSettings rset, int startCh = 0)
        {
            // 解析周期数
            int periodN = rset.PeriodCount;

            // 解析周期点
            rec.Periods = rset.DividesPeriodInGeo 
                ? StrongMotion.Analysis.Wave.NumberSequence(periodN, rset.LowerPeriod, rset.UpperPeriod, Analysis.Wave.Sequence.Geo) 
                : StrongMotion.Analysis.Wave.NumberSequence(periodN, rset.LowerPeriod, rset.UpperPeriod, Analysis.Wave.Sequence.Con);

            // サンプルステップ
            double accStep = rec.TimeInterval;

            // データ名
            var dataOrder = new List<string>() { "Sa", "Sv", "Sd", "pSv", "Ve", "VepSv" };

            // ダンパー
            double dam;

            // データのリスト
            if (startCh == 0)
            {
                foreach (var item in dataOrder)
                {
                    rec.DataList[item] = new List<double[]>();
                }
            }

            // In multi-damping mode only MultiDampingChannel is analysed and rows are indexed by
            // damping ratio rather than by channel.
            if (rset.IsMultiDamping)
            { /* 複数減衰定数の場合 */

                // データリストに空の配列を作成
                for (int idam = 0; idam < rset.MultiDampingRatios.Length; idam++)
                {
                    foreach (var item in dataOrder)
                    {
                        rec.DataList[item].Add(new double[periodN]);
                    }
                }

                {
                    int ch = rset.MultiDampingChannel;
                    for (int idam = 0; idam < rset.MultiDampingRatios.Length; idam++)
                    {
                        dam = rset.MultiDampingRatios[idam];

                        var ret = StrongMotion.Analysis.Wave.ResponseSpectrum(accStep, dam, rec.Periods, rec.DataList["Acc"][ch]);

                        rec.DataList["Sd"][idam] = ret[0];
                        rec.DataList["Sv"][idam] = ret[1];
                        rec.DataList["Sa"][idam] = ret[2];

                        // pSv //
                        for (int itPer = 0; itPer < periodN; itPer++)
                        {
                            // omg is T/2π, i.e. 1/ω, so pSv = Sa/ω; for T = 1 s and Sa = 100 gal,
                            // pSv ≈ 15.92.
                            double omg = rec.Periods[itPer] / (2 * Math.PI);
                            rec.DataList["pSv"][idam][itPer] = rec.DataList["Sa"][idam][itPer] * omg;
                        }

                        // In this branch Ve uses the same damping ratio as Sd, Sv and Sa, while
                        // the single-damping branch uses VeDampingRatio.
                        rec.DataList["Ve"][idam] = Analysis.Wave.EnergySpectrum(accStep, dam, rec.Periods, rec.DataList["Acc"][ch]);

                        for (int itPer = 0; itPer < periodN; itPer++)
                        {
                            // Double division: a zero pSv gives Infinity or NaN instead of
                            // throwing.
                            rec.DataList["VepSv"][idam][itPer] = rec.DataList["Ve"][idam][itPer] / rec.DataList["pSv"][idam][itPer];
                        }
                    }
                }
            }
            else 
            {
                // データリストに空の配列を作成
                for (int ch = startCh; ch < rec.ChannelCount; ch++)
                {
                    // One row per channel from startCh onward; as in FourierAnalysis, a nonzero
                    // startCh relies on the lists already holding startCh rows.
                    foreach (var item in dataOrder)
                    {
                        rec.DataList[item].Add(new double[periodN]);
                    }
                }

                // 単一の減衰定数での計算
                dam = rset.RespDampingRatio;

                // Sd Sv Sa //
                for (int ch = startCh; ch < rec.ChannelCount; ch++)
                {
                    var ret = StrongMotion.Analysis.Wave.ResponseSpectrum(accStep, dam, rec.Periods, rec.DataList["Acc"][ch]);

                    if (ret == null)
                    {
                        throw new Exception("ResponseAnalysis: Error in ResponseSpectrum.");
                    }
                    rec.DataList["Sd"][ch] = ret[0];
                    rec.DataList["Sv"][ch] = ret[1];
                    rec.DataList["Sa"][ch] = ret[2];
                }

                // pSv //
                for (int itPer = 0; itPer < periodN; itPer++)
                {
                    // Same conversion as in the multi-damping branch, Sa multiplied by T/2π.
                    double omg = rec.Periods[itPer] / (2 * Math.PI);
                    for (int ch = startCh; ch < rec.ChannelCount; ch++)
                    {
                        rec.DataList["pSv"][ch][itPer] = rec.DataList["Sa"][ch][itPer] * omg;
                    }
                }

                // Ve //
                dam = rset.VeDampingRatio;
                // Ve uses VeDampingRatio, so VepSv divides spectra of two damping ratios when they
                // differ (0.1 and 0.05 by default).
                for (int ch = startCh; ch < rec.ChannelCount; ch++)
                {
                    rec.DataList["Ve"][ch] = Analysis.Wave.EnergySpectrum(accStep, dam, rec.Periods, rec.DataList["Acc"][ch]);
                }

                // V/pSv //
                for (int ch = startCh; ch < rec.ChannelCount; ch++)
                {
                    for (int it = 0; it < periodN; it++)
                    {
                        rec.DataList["VepSv"][ch][it] = rec.DataList["Ve"][ch][it] / rec.DataList["pSv"][ch][it];
                    }
                }
            }

            // ピークなどの算出
            foreach (var item in dataOrder)
            {
                // Response peaks take the largest signed value through MaxValue, unlike the
                // magnitude-based PeakValue used for Fourier data.
                rec.PeakList[item] = MaxValue(rec.DataList[item]);
                rec.PeakValue[item] = MaxValue(rec.PeakList[item]);
            }
        }

        // 平面応答スペクトルの計算 //
        public static void ResponseAnalysis2D(Record rec, RespSettings rset, List<int[]> pairs)
        {
            // ペアが定義されていないとき、終了する
            if (pairs == null || pairs.Count < 1)
            {
                // Without pairs nothing is touched, so earlier 2D results stay in DataList.
                return;
            }

            // 解析周期点数
            int periodN = rset.PeriodCount;
            // サンプルステップ
            double accStep = rec.TimeInterval;

            // データ名
            var dataOrder = new List<string>() { "Sa2D", "Sv2D", "Sd2D", "pSv2D" };

            // ダンパー
            double dam;
            // The 2D lists are always rebuilt from scratch; rec.Periods is read but not set here,
            // so ResponseAnalysis must run first with the same PeriodCount.
            foreach (var item in dataOrder)
            {
                rec.DataList[item] = new List<double[]>();
            }

            if (rset.IsMultiDamping) /* 複数減衰定数の場合 */
            {
                for (int idam = 0; idam < rset.MultiDampingRatios.Length; idam++)
                {
                    foreach (var item in dataOrder)
                    {
                        rec.DataList[item].Add(new double[periodN]);
                    }
                }

                // Multi-damping uses only the first pair, and its rows are indexed by damping
                // ratio.
                int chX = pairs[0][0];
                int chY = pairs[0][1];

                for (int idam = 0; idam < rset.MultiDampingRatios.Length; ++idam)
                {
                    dam = rset.MultiDampingRatios[idam];

                    var ret = StrongMotion.Analysis.Wave.ResponseSpectrum2d(accStep, dam, rec.Periods, rec.DataList["Acc"][chX], rec.DataList["Acc"][chY]);

                    if (ret == null)
                    {
                        throw new Exception("CalcRespSpectrum2D: Error in ResponseSpectrum2d.");
                    }

                    rec.DataList["Sd2D"][idam] = ret[0];
                    rec.DataList["Sv2D"][idam] = ret[1];
                    rec.DataList["Sa2D"][idam] = ret[2];

                    // pSv //
                    for (int itPer = 0; itPer < periodN; itPer++)
                    {
                        double omg = rec.Periods[itPer] / (2 * Math.PI);
                        rec.DataList["pSv2D"][idam][itPer] = rec.DataList["Sa2D"][idam][itPer] * omg;
                    }
                }
            }
            else /* マルチ減衰定数でないとき */
            {
                for (int it = 0; it < pairs.Count; it++)
                {
                    foreach (var item in dataOrder)
                    {
                        rec.DataList[item].Add(new double[periodN]);
                    }
                }

                dam = rset.RespDampingRatio;
                for (int it = 0; it < pairs.Count; it++)
                {
                    // Each pair holds the X and Y channel indices into the Acc rows; row it of
                    // every 2D list belongs to pair it.
                    int chX = pairs[it][0];
                    int chY = pairs[it][1];

                    // Sd2D, Sv2D, Sa2D //
                    var ret = StrongMotion.Analysis.Wave.ResponseSpectrum2d(accStep, dam, rec.Periods, rec.DataList["Acc"][chX], rec.DataList["Acc"][chY]);

                    if (ret == null)
                    {
                        throw new Exception("CalcRespSpectrum2D: Error in ResponseSpectrum2d.");
                    }

                    rec.DataList["Sd2D"][it] = ret[0];
                    rec.DataList["Sv2D"][it] = ret[1];
                    rec.DataList["Sa2D"][it] = ret[2];
                }

                // pSv2D //
                for (int iper = 0; iper < periodN; iper++)
                {
                    double omg = rec.Periods[iper] / (2 * Math.PI);
                    for (int it = 0; it < pairs.Count; it++)
                    {
                        rec.DataList["pSv2D"][it][iper] = rec.DataList["Sa2D"][it][iper] * omg;
                    }
                }
            }

            // ピークなどの算出
            foreach (var item in dataOrder)
            {
                rec.PeakList[item] = MaxValue(rec.DataList[item]);
                rec.PeakValue[item] = MaxValue(rec.PeakList[item]);
            }
        }

        // 関係諸量の計算
        public static void RelationAnalysis(Record rec, FourSettings fset, List<int[]> pairs)
        {
            if (pairs == null)
            {
                return;
            }

            // ペアの個数
            int pairN = pairs.Count;

            // フーリエスペクトルが計算されていない時は終了する
            if (fset == null || !rec.DataList.ContainsKey("FspReal"))
            {
                // Both the settings and a prior FourierAnalysis are required; the frequency count
                // and step below come from that run.
                return;
            }

            // データ名
            var dataOrder = new List<string>() { "FspRatioAmp", "FspRatioPhase", "FspRatioReal", "FspRatioImag", "Cross", "Coherence", "CrossCor", "GroupDelay" };

            // 周波数分解
            int halfN = rec.Frequencies.Length;
            // halfN follows rec.Frequencies, so these rows match the Fourier rows they are derived
            // from.
            double fInterval = rec.FrequencyInterval;
            // パーゼン窓の帯域幅
            double parzenW = fset.ParzenWidth;

            // 初期化
            foreach (var item in dataOrder)
            {
                rec.DataList[item] = new List<double[]>();
            }
            for (int it = 0; it < pairN; it++)
            {
                foreach (var item in dataOrder)
                {
                    rec.DataList[item].Add(new double[halfN]);
                }
            }

            //  各ペアに対して
            for (int it = 0; it < pairN; it++)
            {
                int chX = pairs[it][0];
                int chY = pairs[it][1];

                // Both channels' real and imaginary Fourier rows go in, so chX and chY must be
                // channels FourierAnalysis covered.
                var ret = StrongMotion.Analysis.Wave.RelationSpectrum(fInterval, parzenW, rec.DataList["FspReal"][chX],
                        rec.DataList["FspImag"][chX], rec.DataList["FspReal"][chY], rec.DataList["FspImag"][chY]);

                if (ret == null)
                {
                    throw new Exception("CalcRelation: Error in Wave.RelationSpectrum.");
                }

                // FspRatioAmp, FspRatioPhase, FspRatioReal, FspRatioImag, Cross, Coherence, CrossCor //
                rec.DataList["FspRatioAmp"][it] = ret[0];
                rec.DataList["FspRatioPhase"][it] = ret[1];
                rec.DataList["FspRatioReal"][it] = ret[2];
                rec.DataList["FspRatioImag"][it] = ret[3];
                rec.DataList["Cross"][it] = ret[4];
                rec.DataList["Coherence"][it] = ret[5];
                // Seven results come back; GroupDelay, the eighth key, is derived below from the
                // phase ratio.
                rec.DataList["CrossCor"][it] = ret[6];
            }

            // GroupDelay //
            double delayFactor = 1.0 / (2 * 180 * rec.FrequencyInterval);
            for (int it = 0; it < pairN; it++)
            {
                // The first bin has no lower neighbour, so its delay is 0.
                rec.DataList["GroupDelay"][it][0] = 0;
                for (int fit = 1; fit < halfN; fit++)
                {
                    double dval = rec.DataList["FspRatioPhase"][it][fit] - rec.DataList["FspRatioPhase"][it][fit - 1];
                    // Wrapping keeps each step between adjacent bins within ±180, treating phase
                    // as degrees, so a jump from 170 to -170 counts as +20 rather than -340.
                    if (dval > 180)
                    {
                        dval -= 360;
                    }
                    if (dval < -180)
                    {
                        dval += 360;
                    }
                    // delayFactor is 1/(360·Δf); with Δf ≈ 0.0122 Hz a 20-degree step gives about
                    // 4.55.
                    rec.DataList["GroupDelay"][it][fit] = dval * delayFactor;
                }
            }

            // ピークなどの算出
            dataOrder.Remove("FspRatioPhase");
            dataOrder.Remove("Coherence");
            foreach (var item in dataOrder)
            {
                // Phase and coherence rows stay out of the peak tables; GroupDelay is included.
                rec.PeakList[item] = PeakValue(rec.DataList[item]);
                rec.PeakValue[item] = PeakValue(rec.PeakList[item]);
            }
        }

        // 応答加速度比                                           
        public static void ResponseRatio(Record rec, RespSettings rset, List<int[]> pairs)
        {
            // Needs the Sa rows from ResponseAnalysis; otherwise it returns without changes.
            if (rset == null || pairs == null || !rec.DataList.ContainsKey("Sa"))
            {
                return;
            }

            // ペアの個数
            int pairN = pairs.Count;

            // 多重減衰数の出力時 しない時
            if (rset.IsMultiDamping)
            {
                // 既に計算されていたら削除
                if (rec.DataList.ContainsKey("RespRatio"))
                {
                    // In multi-damping mode the Sa rows are per damping ratio, not per channel, so
                    // no channel ratio is formed and a previous result is removed.
                    rec.DataList.Remove("RespRatio");
                }
                return;
            }

            var periodN = rec.Periods.Length;

            // データリスト
            rec.DataList["RespRatio"] = new List<double[]>();

            for (int it = 0; it < pairN; it++)
            {
                rec.DataList["RespRatio"].Add(new double[periodN]);

                int chX = pairs[it][0];
                int chY = pairs[it][1];

                for (int iper = 0; iper < periodN; iper++)
                {
                    // Ratio of Y-channel to X-channel response acceleration at each period, e.g.
                    // 300 / 150 = 2.0; a zero X value gives Infinity or NaN.
                    rec.DataList["RespRatio"][it][iper] = rec.DataList["Sa"][chY][iper] / rec.DataList["Sa"][chX][iper];
                }
            }

            // ピークなどの算出
            rec.PeakList["RespRatio"] = MaxValue(rec.DataList["RespRatio"]);
            rec.PeakValue["RespRatio"] = MaxValue(rec.PeakList["RespRatio"]);
        }
    }
}
