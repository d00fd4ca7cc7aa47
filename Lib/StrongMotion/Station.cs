/*
 * Observation-station identity and coordinates in degrees, with a one-line text form for display.
 */
using System;

namespace StrongMotion
{
    // Station.cs クラスは message ヘッダに含まれる観測点に関する情報を持つ //

    /// <summary>
    /// 観測点に関する情報を管理するクラス
    /// </summary>
    [Serializable]
    public class Station
    {
        /// <summary>
        /// 観測点番号を表すコード
        /// </summary>
        public string Code { get; set; } = "";
        /// <summary>
        /// 観測点名称
        /// </summary>
        public string Name { get; set; } = "";
        /// <summary>
        /// 緯度
        /// </summary>
        public double Latitude { get; set; }
        /// <summary>
        /// 経度
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// 観測点の情報があるかどうか
        /// </summary>
        public bool HasInfo = false;

        public Station()
        {
        }

        public override string ToString()
        {
            string text = Code;
            // The colon separator appears only when there is a code, so a codeless station prints
            // just its name.
            if (text.Length > 0)
            {
                text += ": ";
            }
            text += Name;
            // Coordinates are shown only when either is nonzero, so a station at exactly 0,0
            // prints without them; values use four decimals.
            if (Latitude != 0 || Longitude != 0)
            {
                text += string.Format(" (Lat={0:0.0000}°, Lon={1:0.0000}°)", Latitude, Longitude);
            }
            return text;
        }

    }
}
