using System;
using System.Text;

namespace StrongMotion
{
    // Event.cs クラスは messages に含まれる地震に関する情報を持つ // 

    /// <summary>
    /// 地震に関する情報を管理するクラス
    /// </summary>
    [Serializable]
    public class Event
    {
        /// <summary>
        /// 地震の震源時間
        /// </summary>
        public DateTime OriginTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// 震央地名
        /// </summary>
        public string Epicenter { get; set; } = "";
        /// <summary>
        /// 緯度
        /// </summary>
        public double Latitude { get; set; }
        /// <summary>
        /// 経度
        /// </summary>
        public double Longitude { get; set; }
        /// <summary>
        /// 震源深さ(km)
        /// </summary>
        public double Depth { get; set; }
        /// <summary>
        /// M規模
        /// </summary>
        public double Magnitude { get; set; }
        /// <summary>
        /// 情報があるかどうか
        /// </summary>
        public bool HasInfo = false;

        public Event() { }

        /// <summary>
        /// The format is "time epicenter (h=depth km, Mmag)". Depth is rounded to whole km and
        /// magnitude to one decimal. HasInfo is not checked, so a default instance prints
        /// DateTime.MinValue and zeros.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(OriginTime.ToString("yyyy/MM/dd HH:mm:ss "));
            sb.Append(Epicenter);
            sb.AppendFormat(" (h={0:0}km, M{1:0.0})", Depth, Magnitude);

            return sb.ToString();
        }

    }
}
