namespace GraphTool
{
    /// <summary>
    /// Range, ticks and label of an axis
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// Min and Max must differ: Plot divides by Max - Min to place values, so equal values give
        /// infinite or NaN positions.
        /// </summary>
        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// Interval of major ticks (labelled); 0 or less means not set
        /// </summary>
        public double MajorTick { get; set; }
        /// <summary>
        /// Interval of minor ticks; 0 or less means none
        /// </summary>
        public double MinorTick { get; set; }
        public string Label { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// Values grow to the left (horizontal) or downwards (vertical)
        /// </summary>
        public bool IsReversed { get; set; }
        /// <summary>
        /// Tick labels are written as whole numbers
        /// </summary>
        public bool IsInteger { get; set; }
        /// <summary>
        /// The unit is written after the label: "Label (Unit)"
        /// </summary>
        public bool ShowsUnit { get; set; }
        /// <summary>
        /// Ticks point out of the frame instead of into it
        /// </summary>
        public bool HasOutwardTicks { get; set; }

        public Axis(double min, double max, double majorTick, double minorTick, string label, string unit, bool isReversed, bool isInteger, bool showsUnit, bool hasOutwardTicks)
        {
            Min = min;
            Max = max;
            MajorTick = majorTick;
            MinorTick = minorTick;
            Label = label;
            Unit = unit;
            IsReversed = isReversed;
            IsInteger = isInteger;
            ShowsUnit = showsUnit;
            HasOutwardTicks = hasOutwardTicks;
        }

        /// <summary>
        /// Copies every property, so changing the copy's range, ticks or flags leaves the source
        /// axis as it was.
        /// </summary>
        public Axis(Axis ax)
            : this(ax.Min, ax.Max, ax.MajorTick, ax.MinorTick, ax.Label, ax.Unit, ax.IsReversed, ax.IsInteger, ax.ShowsUnit, ax.HasOutwardTicks)
        {
        }
    }
}
