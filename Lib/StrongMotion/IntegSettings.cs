using System;

namespace StrongMotion
{
    // 積分計算に関わる設定 //

    // 積分計算法の分類
    public enum IntegMethods { Fft, Sdof, Latice, Trapezoid };

    /// <summary>
    /// 積分計算の設定値を管理するクラス
    /// </summary>
    [Serializable]
    public class IntegSettings
    {

        /// <summary>
        /// 積分計算の方法
        /// </summary>
        public IntegMethods IntegMethod { get; set; }

        // 高域遮断フィルタ //

        /// <summary>
        /// 高域遮断フィルタの遮断周波数 (Hz)
        /// </summary>
        public double LowCutFreq { get; set; } = 0.1;
        /// <summary>
        /// 高域遮断フィルタの次数
        /// </summary>
        public int ButOrder { get; set; } = 4;

        // 速度応答計算 //

        /// <summary>
        /// 速度応答を計算するSDOFの固有周波数(Hz)
        /// </summary>
        public double VelFreq { get; set; } = 1.0;
        /// <summary>
        /// 速度応答を計算するSDOFの減衰定数 
        /// </summary>
        public double VelDamp { get; set; } = 4.0;

        // 変位応答計算 //

        /// <summary>
        /// 変位応答を計算するSDOFの固有周波数(Hz)
        /// </summary>
        public double DispFreq { get; set; } = 0.1;
        /// <summary>
        /// 変位応答を計算するSDOFの減衰定数
        /// </summary>
        public double DispDamp { get; set; } = 0.7071;

        // 地震動のきる時刻(s) //

        /// <summary>
        /// きりだし開始時刻(s)
        /// </summary>
        public double TimeHead { get; set; }
        /// <summary>
        /// きりだし終了時刻(s)
        /// </summary>
        public double TimeTail { get; set; }

        /// <summary>
        /// ベースライン補正の対象のタイプ
        /// </summary>
        public IntegBaselineTarget BaselineTarget { get; set; } = IntegBaselineTarget.Disp;

        /// <summary>
        /// ベースライン補正の次数
        /// </summary>
        public int BaselineOrder { get; set; } = 1;

    }

    // ベースライン補正の対象とするデータのタイプ
    public enum IntegBaselineTarget { Vel, Disp }

}
