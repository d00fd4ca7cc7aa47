using System.Collections.Generic;

namespace GraphTool
{
    /// <summary>
    /// Labels with line samples, placed inside the frame of Plot
    /// </summary>
    public class Legend
    {
        /// <summary>
        /// Line style of each label (used when LineLength > 0)
        /// </summary>
        public List<Attribute> Attributes { get; set; } = new List<Attribute>();
        /// <summary>
        /// One row per label; Attributes is matched by index, and labels beyond its count get no
        /// line sample.
        /// </summary>
        public List<string> Labels { get; set; } = new List<string>();
        /// <summary>
        /// Box the legend with Plot.LegendAttribute
        /// </summary>
        public bool HasFrame { get; set; }
        /// <summary>
        /// Length of the line sample before each label; 0 for none
        /// </summary>
        public float LineLength { get; set; }
        /// <summary>
        /// Space between rows, line and label, and around the box
        /// </summary>
        public float Space { get; set; }
        /// <summary>
        /// Any value other than TopLeft or BottomLeft puts the legend at the centre right.
        /// </summary>
        public Positions Position { get; set; }
    }
}
