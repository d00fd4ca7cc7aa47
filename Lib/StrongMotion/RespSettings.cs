/*
 * Holds the period grid and damping choices read by the response analyses in Calc: PeriodCount
 * points between LowerPeriod and UpperPeriod, with geometric or constant spacing, and either one
 * damping ratio plus a separate one for Ve, or a set of ratios applied to a single channel.
 */
using System;

namespace StrongMotion
{
    // 応答スペクトルに関連する設定情報 //
    [Serializable]
    public class RespSettings
    {

        /// <summary>
        /// 解析周期を配置パターンで指定するフラグ
        /// </summary>
        public bool DividesPeriodInGeo { get; set; } = true;

        /// <summary>
        /// 解析周期数
        /// </summary>
        public int PeriodCount { get; set; } = 201;
        /// <summary>
        /// 最小解析周期 / 3.e-02〜5.e-02 以下は数値に問題が起きるのでmm単位以下にしない
        /// </summary>
        public double LowerPeriod { get; set; } = 0.05;
        /// <summary>
        /// 最大解析周期
        /// </summary>
        public double UpperPeriod { get; set; } = 20;

        /// <summary>
        /// 応答スペクトルの計算に使用する減衰定数
        /// </summary>
        public double RespDampingRatio { get; set; } = 0.05;
        /// <summary>
        /// 速度エネルギースペクトルの計算に使用する減衰定数
        /// </summary>
        public double VeDampingRatio { get; set; } = 0.1;
        /// <summary>
        /// 多重減衰定数での計算を実施するかどうか
        /// </summary>
        public bool IsMultiDamping { get; set; }

        /// <summary>
        /// マルチ減衰での計算を行う対象の記録チャンネル
        /// </summary>
        public int MultiDampingChannel { get; set; }
        /// <summary>
        /// マルチ減衰での計算を行う減衰定数セット
        /// </summary>
        public double[] MultiDampingRatios { get; set; } = new double[] { 0.01, 0.02, 0.05, 0.10, 0.20 };

        public RespSettings() { }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="rset"></param>
        public RespSettings(RespSettings rset) {
            // Copies every property; a new property must be added here or copies keep its default.
            DividesPeriodInGeo = rset.DividesPeriodInGeo;
            PeriodCount = rset.PeriodCount;
            LowerPeriod = rset.LowerPeriod;
            UpperPeriod = rset.UpperPeriod;
            RespDampingRatio = rset.RespDampingRatio;
            VeDampingRatio = rset.VeDampingRatio;
            IsMultiDamping = rset.IsMultiDamping;
            MultiDampingChannel = rset.MultiDampingChannel;
            // The ratio array is cloned so the copy and the source never share it; a null array
            // stays null.
            MultiDampingRatios = (double[])rset.MultiDampingRatios?.Clone();
        }

    }
}
