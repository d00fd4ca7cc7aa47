/*
 * Holds a drawing style: line width and dash pattern, line and fill colours, and the shape and
 * diameter of marks, with all sizes in millimetres.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphTool
{
    /// <summary>
    /// Line, fill and mark style (sizes in page units, mm)
    /// </summary>
    public class Attribute
    {
        public float LineWidth { get; set; }
        public DashStyle DashStyle { get; set; }
        public Color LineColor { get; set; }
        public Color FillColor { get; set; }
        public MarkTypes MarkType { get; set; }
        /// <summary>
        /// Diameter of the mark
        /// </summary>
        public float MarkSize { get; set; }

        /// <summary>
        /// Passes everything to the full constructor with MarkType Circle and MarkSize 0. A caller
        /// that wants a different mark must use the longer constructor or set both properties
        /// afterwards.
        /// </summary>
        public Attribute(float lineWidth, DashStyle dash, Color line, Color fill)
            : this(lineWidth, dash, line, fill, MarkTypes.Circle, 0)
        {
        }

        public Attribute(float lineWidth, DashStyle dash, Color line, Color fill, MarkTypes mark, float markSize)
        {
            LineWidth = lineWidth;
            DashStyle = dash;
            LineColor = line;
            FillColor = fill;
            MarkType = mark;
            MarkSize = markSize;
        }
    }
}
