using System;

namespace StrongMotion
{
    /// <summary>
    /// 観測点に関する詳細情報を管理するクラス
    /// </summary>
    [Serializable]
    public class StationDetail : Station
    {
        /// <summary>
        /// 詳細情報が取得されたかどうか
        /// </summary>
        public bool HasDetail = false;

        /// <summary>
        /// 観測点名称の日本語読み
        /// </summary>
        public string NameJa { get; set; } = "";
        /// <summary>
        /// 設置環境・地盤条件
        /// </summary>
        public string Identifier { get; set; } = "";
        /// <summary>
        /// センサの設置場所
        /// </summary>
        public string SensorPlaces { get; set; } = "";
        /// <summary>
        /// 参照点
        /// </summary>
        public int ReferenceSensorNo { get; set; }
        /// <summary>
        /// センサ設置方位
        /// </summary>
        public string Azimuth { get; set; } = "";
        /// <summary>
        /// 地震計の種類
        /// </summary>
        public string Insturument { get; set; } = "";

    }
}
