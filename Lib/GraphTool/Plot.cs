using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphTool
{
    /// <summary>
    /// Draws a graph in the frame (Left, Top, Width, Height) on a Graphics in millimetres
    /// </summary>
    public static class Plot
    {
        /// <summary>
        /// Text height in mm; DrawText turns it into pixels with the vertical resolution.
        /// </summary>
        private const float FontSize = 2.5f;  // mm
        private const float Gap = 1.0f;       // between frame, tick labels and axis label
        private const float MajorTickLength = 1.5f;
        private const float MinorTickLength = 0.8f;

        /// <summary>
        /// Static, so every caller shares one frame, axes and attributes; set them all before
        /// drawing each graph.
        /// </summary>
        public static float Left { get; set; }
        public static float Top { get; set; }
        public static float Width { get; set; }
        public static float Height { get; set; }
        public static Axis XAxis { get; set; }
        public static Axis YAxis { get; set; }
        public static GridTypes GridType { get; set; }
        /// <summary>
        /// Draw every Interval-th sample (less than 1 counts as 1)
        /// </summary>
        public static int Interval { get; set; }
        /// <summary>
        /// Number of samples of YData to draw; must not exceed YData.Length.
        /// </summary>
        public static int Steps { get; set; }
        public static double[] YData { get; set; }
        /// <summary>
        /// Tick labels and axis label are drawn on the horizontal axis
        /// </summary>
        public static bool HasXLabel { get; set; } = true;
        /// <summary>
        /// Tick labels and axis label are drawn on the vertical axis
        /// </summary>
        public static bool HasYLabel { get; set; } = true;
        public static Attribute Attribute { get; set; }
        public static Attribute MarkAttribute { get; set; }
        public static Attribute AxisAttribute { get; set; }
        public static Attribute LegendAttribute { get; set; }
        public static Attribute GridAttribute { get; set; }
        public static Attribute FrameAttribute { get; set; }
        public static Legend Legend { get; set; }

        /// <summary>
        /// Frame, grid, ticks and labels; fills the frame with FrameAttribute.FillColor first when fills
        /// </summary>
        public static void PlotFrame(Graphics g, bool fills)
        {
            RectangleF frame = new RectangleF(Left, Top, Width, Height);
            if (fills)
            {
                using (Brush brush = new SolidBrush(FrameAttribute.FillColor))
                {
                    g.FillRectangle(brush, frame);
                }
            }
            // Grid and ticks come after the fill so it cannot hide them, and the border comes last
            // so it covers grid lines on the frame edge.
            DrawAxis(g, XAxis, false, GridType, HasXLabel);
            DrawAxis(g, YAxis, true, GridType, HasYLabel);
            using (Pen pen = NewPen(FrameAttribute))
            {
                g.DrawRectangle(pen, frame.X, frame.Y, frame.Width, frame.Height);
            }
        }

        /// <summary>
        /// Only the vertical axis at Left with its ticks (and labels when HasYLabel)
        /// </summary>
        public static void PlotVerticalAxis(Graphics g)
        {
            // No grid here, and the axis line uses AxisAttribute instead of the frame's.
            DrawAxis(g, YAxis, true, GridTypes.None, HasYLabel);
            using (Pen pen = NewPen(AxisAttribute))
            {
                g.DrawLine(pen, Left, Top, Left, Top + Height);
            }
        }

        /// <summary>
        /// YData[0 .. Steps) at times XAxis.Min + i * dt, clipped to the frame
        /// </summary>
        public static void PlotTimeHistory(Graphics g, double dt)
        {
            List<PointF> points = new List<PointF>();
            // The step is at least 1, so an Interval of 0 or less cannot loop forever; e.g. Steps
            // 10, Interval 3 draws samples 0, 3, 6 and 9.
            for (int i = 0; i < Steps; i += Math.Max(1, Interval))
            {
                points.Add(ToPage(XAxis.Min + i * dt, YData[i]));
            }
            // Graphics.DrawLines throws for fewer than two points.
            if (points.Count < 2)
            {
                return;
            }
            // Save and Restore give the caller back its own clip after the intersection.
            GraphicsState state = g.Save();
            g.IntersectClip(new RectangleF(Left, Top, Width, Height));
            using (Pen pen = NewPen(Attribute))
            {
                g.DrawLines(pen, points.ToArray());
            }
            g.Restore(state);
        }

        /// <summary>
        /// A mark of MarkAttribute at data coordinates, clipped to the frame
        /// </summary>
        public static void PlotMark(Graphics g, double x, double y)
        {
            PointF p = ToPage(x, y);
            // MarkSize is a diameter, so the ellipse box starts half of it left of and above the
            // point.
            float d = MarkAttribute.MarkSize;
            GraphicsState state = g.Save();
            g.IntersectClip(new RectangleF(Left, Top, Width, Height));
            using (Brush brush = new SolidBrush(MarkAttribute.FillColor))
            using (Pen pen = NewPen(MarkAttribute))
            {
                g.FillEllipse(brush, p.X - d / 2, p.Y - d / 2, d, d);
                g.DrawEllipse(pen, p.X - d / 2, p.Y - d / 2, d, d);
            }
            g.Restore(state);
        }

        /// <summary>
        /// Labels of Legend with their line samples at Legend.Position inside the frame
        /// </summary>
        public static void PlotLegend(Graphics g)
        {
            Legend leg = Legend;
            SizeF text = new SizeF();
            foreach (string label in leg.Labels)
            {
                // This pass only measures; every row then takes the tallest label height, and the
                // box the widest label.
                SizeF size = DrawText(g, label, 0, 0, StringAlignment.Near, StringAlignment.Near, 0, false);
                text = new SizeF(Math.Max(text.Width, size.Width), Math.Max(text.Height, size.Height));
            }
            // Line sample plus the gap after it; e.g. LineLength 8 and Space 1 put the text 9 mm
            // further right.
            float lineSpace = leg.LineLength > 0 ? leg.LineLength + leg.Space : 0;
            // E.g. 3 labels 5 mm high with Space 1 give a box 3 * (5 + 1) + 1 = 19 mm high.
            SizeF box = new SizeF(lineSpace + text.Width + 2 * leg.Space, leg.Labels.Count * (text.Height + leg.Space) + leg.Space);
            PointF p = Place(new RectangleF(Left, Top, Width, Height), box, leg.Position, leg.Space);
            if (leg.HasFrame)
            {
                using (Brush brush = new SolidBrush(LegendAttribute.FillColor))
                using (Pen pen = NewPen(LegendAttribute))
                {
                    g.FillRectangle(brush, p.X, p.Y, box.Width, box.Height);
                    g.DrawRectangle(pen, p.X, p.Y, box.Width, box.Height);
                }
            }
            for (int i = 0; i < leg.Labels.Count; i++)
            {
                float y = p.Y + leg.Space + i * (text.Height + leg.Space);
                if (lineSpace > 0 && i < leg.Attributes.Count)
                {
                    using (Pen pen = NewPen(leg.Attributes[i]))
                    {
                        // The sample line runs through the middle of the row.
                        g.DrawLine(pen, p.X + leg.Space, y + text.Height / 2, p.X + leg.Space + leg.LineLength, y + text.Height / 2);
                    }
                }
                DrawText(g, leg.Labels[i], p.X + leg.Space + lineSpace, y, StringAlignment.Near, StringAlignment.Near, 0, true);
            }
        }

        /// <summary>
        /// Text of one or more lines at pos inside frame, on the fill of LegendAttribute
        /// </summary>
        public static void PlotMessage(Graphics g, RectangleF frame, string text, Positions pos)
        {
            // Measured first so the background can be filled under the text before it is drawn.
            SizeF size = DrawText(g, text, 0, 0, StringAlignment.Near, StringAlignment.Near, 0, false);
            PointF p = Place(frame, size, pos, Gap);
            using (Brush brush = new SolidBrush(LegendAttribute.FillColor))
            {
                g.FillRectangle(brush, p.X, p.Y, size.Width, size.Height);
            }
            DrawText(g, text, p.X, p.Y, StringAlignment.Near, StringAlignment.Near, 0, true);
        }

        // Ticks (and grid lines across the frame) of one axis at the bottom or left side of the frame,
        // with tick labels and the axis label when labels
        private static void DrawAxis(Graphics g, Axis ax, bool vertical, GridTypes grid, bool labels)
        {
            float labelSize = 0;  // widest (vertical) or highest (horizontal) tick label
            float bottom = Top + Height;
            // Outward ticks get a negative length, so the same drawing code points them away from
            // the frame.
            float sign = ax.HasOutwardTicks ? -1 : 1;
            using (Pen gridPen = NewPen(GridAttribute))
            using (Pen tickPen = NewPen(AxisAttribute))
            {
                // Minor ticks first, so major ticks and labels are drawn over them where both
                // fall.
                foreach (bool major in new[] { false, true })
                {
                    double tick = major ? ax.MajorTick : ax.MinorTick;
                    if (tick <= 0)
                    {
                        continue;
                    }
                    float len = (major ? MajorTickLength : MinorTickLength) * sign;
                    bool drawsGrid = grid == GridTypes.Full || (grid == GridTypes.Major && major);
                    // From the first multiple of tick not below Min to the last not above Max; the
                    // 1e-9 tolerances keep ends that rounding puts a hair outside. E.g. Min 0, Max
                    // 10, tick 2.5: k = 0 to 4.
                    for (double k = Math.Ceiling(ax.Min / tick - 1e-9); k * tick <= ax.Max + tick * 1e-9; k++)
                    {
                        double v = k * tick;
                        float r = Ratio(ax, v);
                        float x = Left + Width * r;
                        // Page y grows downwards, so 1 - r puts larger values higher.
                        float y = Top + Height * (1 - r);
                        if (vertical)
                        {
                            if (drawsGrid)
                            {
                                g.DrawLine(gridPen, Left, y, Left + Width, y);
                            }
                            g.DrawLine(tickPen, Left, y, Left + len, y);
                        }
                        else
                        {
                            if (drawsGrid)
                            {
                                g.DrawLine(gridPen, x, Top, x, bottom);
                            }
                            // A positive len points up from the bottom edge into the frame.
                            g.DrawLine(tickPen, x, bottom, x, bottom - len);
                        }
                        if (major && labels)
                        {
                            // Up to six decimals with trailing zeros dropped: 2.5 prints as 2.5
                            // and 3.0 as 3.
                            string s = ax.IsInteger ? v.ToString("0") : v.ToString("0.######");
                            SizeF size = vertical
                                ? DrawText(g, s, Left - Gap, y, StringAlignment.Far, StringAlignment.Center, 0, true)
                                : DrawText(g, s, x, bottom + Gap, StringAlignment.Center, StringAlignment.Near, 0, true);
                            // The widest (vertical) or highest (horizontal) tick label moves the
                            // axis title clear of all of them.
                            labelSize = Math.Max(labelSize, vertical ? size.Width : size.Height);
                        }
                    }
                }
            }
            if (labels)
            {
                string title = ax.ShowsUnit ? ax.Label + " (" + ax.Unit + ")" : ax.Label;
                if (vertical)
                {
                    // reads upwards, left of the tick labels
                    DrawText(g, title, Left - 2 * Gap - labelSize, Top + Height / 2, StringAlignment.Center, StringAlignment.Far, -90, true);
                }
                else
                {
                    DrawText(g, title, Left + Width / 2, bottom + Gap + labelSize, StringAlignment.Center, StringAlignment.Near, 0, true);
                }
            }
        }

        // Text anchored at (x, y) in mm, aligned and turned by angle (degrees) about the anchor; returns its size in mm.
        // Drawn and measured in device pixels, since libgdiplus (Mono) ignores the millimetre PageUnit for text.
        private static SizeF DrawText(Graphics g, string s, float x, float y, StringAlignment h, StringAlignment v, float angle, bool draws)
        {
            // libgdiplus gives the Graphics of a metafile no resolution: take the screen's 96 dpi
            float kx = (g.DpiX > 0 ? g.DpiX : 96) / 25.4f;
            // E.g. at 96 dpi: 96 / 25.4 is about 3.78 px per mm, so the 2.5 mm font is about 9.4
            // px.
            float ky = (g.DpiY > 0 ? g.DpiY : 96) / 25.4f;
            SizeF size;
            GraphicsState state = g.Save();
            g.PageUnit = GraphicsUnit.Pixel;
            // Translate before rotate, so the text turns about the anchor rather than the page
            // origin.
            g.TranslateTransform(x * kx, y * ky);
            g.RotateTransform(angle);
            using (Font font = new Font(FontFamily.GenericSansSerif, FontSize * ky, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat { Alignment = h, LineAlignment = v })
            {
                // Measured without the format and before any rotation, so the size is that of the
                // unturned text whatever the alignment.
                size = g.MeasureString(s, font);
                if (draws)
                {
                    g.DrawString(s, font, Brushes.Black, 0, 0, format);
                }
            }
            g.Restore(state);
            // Back to mm by dividing by pixels per mm.
            return new SizeF(size.Width / kx, size.Height / ky);
        }

        // Place in [0, 1] of a value along an axis
        private static float Ratio(Axis ax, double v)
        {
            float r = (float)((v - ax.Min) / (ax.Max - ax.Min));
            return ax.IsReversed ? 1 - r : r;
        }

        // Data coordinates to page coordinates in the frame
        private static PointF ToPage(double x, double y)
        {
            // Y uses 1 - Ratio because page y grows downwards.
            return new PointF(Left + Width * Ratio(XAxis, x), Top + Height * (1 - Ratio(YAxis, y)));
        }

        // Upper left corner of a box of size at pos inside frame, margin from its sides
        private static PointF Place(RectangleF frame, SizeF size, Positions pos, float margin)
        {
            switch (pos)
            {
                case Positions.TopLeft:
                    return new PointF(frame.Left + margin, frame.Top + margin);
                case Positions.BottomLeft:
                    return new PointF(frame.Left + margin, frame.Bottom - margin - size.Height);
                default:
                    // CenterRight and any other value: at the right, centred vertically; margin
                    // applies only to the right side here.
                    return new PointF(frame.Right - margin - size.Width, frame.Top + (frame.Height - size.Height) / 2);
            }
        }

        private static Pen NewPen(Attribute a)
        {
            // A new Pen each call; callers dispose it with using.
            return new Pen(a.LineColor, a.LineWidth) { DashStyle = a.DashStyle };
        }
    }
}
