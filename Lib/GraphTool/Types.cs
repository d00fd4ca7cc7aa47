namespace GraphTool
{
    /// <summary>
    /// Grid lines drawn in a frame: none, at major ticks, at major and minor ticks
    /// </summary>
    public enum GridTypes { None, Major, Full }

    /// <summary>
    /// Place of a legend or a message inside a frame
    /// </summary>
    public enum Positions { TopLeft, BottomLeft, CenterRight }

    /// <summary>
    /// Shape of a mark
    /// </summary>
    public enum MarkTypes { Circle }
}
