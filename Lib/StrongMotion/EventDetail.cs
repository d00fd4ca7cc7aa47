using System;

namespace StrongMotion
{
    /// <summary>
    /// 地震に関する情報を管理するクラス
    /// </summary>
    [Serializable]
    public class EventDetail : Event
    {
        /// <summary>
        /// 詳細情報が読み込まれたかどうか
        /// </summary>
        public bool HasDetail = false;

        /// <summary>
        /// 地震の一意なID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 震央地名（和文）
        /// </summary>
        public string EpicenterJa { get; set; } = "";


    }
}
