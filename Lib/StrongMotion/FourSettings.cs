using System;

namespace StrongMotion
{
    // Fourier スペクトルに関連する設定情報 //
    [Serializable]
    public class FourSettings
    {

        /// <summary>
        /// 解析開始時間(s)（余震など短波の細かい解析で推奨)
        /// </summary>
        public double TimeStart { get; set; }

        /// <summary>
        /// フーリエスペクトルを求める時間長（デフォルト約80秒） / 継続時間の長い記録では時間長を長くとることをススメル
        /// </summary>
        public double TimeLength { get; set; } = 80;

        /// <summary>
        /// Parzen 窓の帯域幅（デフォルトは0.1Hz）
        /// </summary>
        public double ParzenWidth { get; set; } = 0.1;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public FourSettings() { }

        /// <summary>
        /// コピーコンストラクタ（Clone）
        /// </summary>
        /// <param name="fset"></param>
        public FourSettings(FourSettings fset)
        {
            // All three settings are doubles, so the copy shares no state and can be changed
            // without affecting the source.
            TimeStart = fset.TimeStart;
            TimeLength = fset.TimeLength;
            ParzenWidth = fset.ParzenWidth;
        }
    }
}
