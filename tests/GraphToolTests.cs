/*
 * Draws through the static Plot onto a white bitmap and checks where pixels of a given colour
 * land, mapping millimetres on the page to pixels at 96 dpi. Draw sets every Plot property before
 * running the drawing action, so no value carries over from an earlier test. Is and Count then
 * tally pixels near a colour inside a rectangle. The tests cover the time-history line, with
 * normal and reversed axes and with clipping, the three grid types, the x labels, and the legend
 * box's position.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GraphTool;
using Xunit;

namespace Tests
{
    // Plot is static: every test sets it up as MainForm.InitGraphSetting / DrawWaveforms do
    public class GraphToolTests
    {
        /// <summary>
        /// The frame's position and size in millimetres. With the 110 × 60 mm bitmap they leave 15
        /// mm on the left and 17 mm below for labels.
        /// </summary>
        private const float Left = 15, Top = 3, Width = 80, Height = 40;  // mm

        private static int Px(double mm)
        {
            // Converts millimetres to pixels at 96 dpi, with 25.4 mm to an inch. Left's 15 mm is
            // 56.7, rounded to 57, and the 110 × 60 mm bitmap is 416 × 227 pixels.
            return (int)Math.Round(mm * 96 / 25.4);
        }

        private static GraphTool.Attribute Line(Color c)
        {
            return new GraphTool.Attribute(0.3f, DashStyle.Solid, c, Color.Transparent);
        }

        // 10 s by -100 .. 100 in a 80 x 40 mm frame on a white 96 dpi bitmap, page unit millimetre
        private static Bitmap Draw(Action<Graphics> draw)
        {
            Bitmap bmp = new Bitmap(Px(110), Px(60));
            // Fixing the resolution at 96 dpi makes drawing in millimetres agree with Px, whatever
            // resolution a new Bitmap gets by default.
            bmp.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.PageUnit = GraphicsUnit.Millimeter;
                Plot.Left = Left;
                Plot.Top = Top;
                Plot.Width = Width;
                Plot.Height = Height;
                Plot.XAxis = new Axis(0, 10, 2, 0.5, "Time", "s", false, true, true, false);
                Plot.YAxis = new Axis(-100, 100, 50, 10, "Acc.", "cm/s²", false, false, true, false);
                // The grid and both labels start off, and each test turns on only what it checks.
                Plot.GridType = GridTypes.None;
                Plot.HasXLabel = false;
                Plot.HasYLabel = false;
                Plot.AxisAttribute = Line(Color.DimGray);
                Plot.FrameAttribute = Line(Color.Black);
                Plot.GridAttribute = Line(Color.Lime);
                // Blue is the colour the legend test searches for to find the legend box.
                Plot.LegendAttribute = new GraphTool.Attribute(0.3f, DashStyle.Solid, Color.Blue, Color.White);
                draw(g);
            }
            return bmp;
        }

        private static bool Is(Color p, Color c)
        {
            // Each channel may differ by up to 59, so shaded edge pixels still count. DimGray
            // differs from black by 105 on every channel, so it never counts as black.
            return Math.Abs(p.R - c.R) < 60 && Math.Abs(p.G - c.G) < 60 && Math.Abs(p.B - c.B) < 60;
        }

        private static int Count(Bitmap bmp, Color c, Rectangle r)
        {
            int n = 0;
            // The loops are clipped to the bitmap, so callers can pass rectangles that run past
            // its edges, as the column checks do.
            for (int x = Math.Max(0, r.Left); x < Math.Min(bmp.Width, r.Right); x++)
            {
                for (int y = Math.Max(0, r.Top); y < Math.Min(bmp.Height, r.Bottom); y++)
                {
                    n += Is(bmp.GetPixel(x, y), c) ? 1 : 0;
                }
            }
            return n;
        }

        // Pixels inside the frame, one pixel off its border lines
        private static Rectangle Inside()
        {
            // FromLTRB's right and bottom are exclusive. Two pixels in from the left and top, and
            // one from the right and bottom, keep the frame lines out.
            return Rectangle.FromLTRB(Px(Left) + 2, Px(Top) + 2, Px(Left + Width) - 1, Px(Top + Height) - 1);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TimeHistory_FallsWhereAxesMapIt_AndIsClippedToFrame(bool reversed)
        {
            // 50 until 4 s, -50 until 7 s, then 1000 far above the axis (clipped)
            double dt = 0.01;
            Bitmap bmp = Draw(g =>
            {
                // IsReversed is set inside the action, on the YAxis that Draw has just created.
                Plot.YAxis.IsReversed = reversed;
                Plot.Interval = 1;
                Plot.Steps = 1000;
                // 1000 values at dt 0.01 s fill the x axis's 10 s.
                Plot.YData = new double[Plot.Steps];
                for (int i = 0; i < Plot.Steps; i++)
                {
                    Plot.YData[i] = i * dt < 4 ? 50 : i * dt < 7 ? -50 : 1000;
                }
                Plot.Attribute = Line(Color.Red);
                // The frame is drawn first and then the line, which is clipped to it.
                Plot.PlotFrame(g, false);
                Plot.PlotTimeHistory(g, dt);
            });
            // One sample in each flat stretch, away from the jumps at 4 s and 7 s.
            foreach (var (t, v) in new[] { (2.0, 50.0), (5.5, -50.0) })
            {
                int x = Px(Left + Width * t / 10);
                double r = (v + 100) / 200;
                // At 2 s the column is Px(15 + 16) = 117. The value 50 is three quarters up the
                // -100 .. 100 range (r = 0.75), so y = Px(3 + 10) = 49, or Px(33) = 125 when the
                // axis is reversed.
                int y = Px(Top + Height * (reversed ? r : 1 - r));
                Assert.True(Count(bmp, Color.Red, new Rectangle(x, y - 2, 1, 5)) > 0, "line at " + t + " s");
                // A red pixel must lie within two pixels of y, and the rest of that column must
                // have none. Count clips the parts of these rectangles that run past the bitmap.
                Assert.Equal(0, Count(bmp, Color.Red, new Rectangle(x, 0, 1, y - 2)) + Count(bmp, Color.Red, new Rectangle(x, y + 3, 1, bmp.Height)));
            }
            // 1000 lies outside: nothing at 9 s, and no red anywhere outside the frame
            Assert.Equal(0, Count(bmp, Color.Red, new Rectangle(Px(Left + Width * 0.9), 0, 1, bmp.Height)));
            // One pixel of slack at the left and top and two at the right and bottom allow for
            // rounding at the frame's edges. Any red beyond that was drawn outside the clip.
            Rectangle frame = Rectangle.FromLTRB(Px(Left) - 1, Px(Top) - 1, Px(Left + Width) + 2, Px(Top + Height) + 2);
            int outside = Count(bmp, Color.Red, new Rectangle(0, 0, bmp.Width, bmp.Height)) - Count(bmp, Color.Red, frame);
            Assert.Equal(0, outside);
        }

        [Fact]
        public void Frame_GridTypes_DrawNoneSomeOrMoreGridLines()
        {
            // The three-slot array is indexed by the enum's value, so the GridTypes values must
            // lie in 0..2.
            int[] counts = new int[3];
            foreach (GridTypes grid in Enum.GetValues(typeof(GridTypes)))
            {
                Bitmap bmp = Draw(g =>
                {
                    Plot.GridType = grid;
                    Plot.PlotFrame(g, false);
                });
                // Here lime is the grid's colour only, and Inside leaves out the frame, so the
                // count is grid pixels alone.
                counts[(int)grid] = Count(bmp, Color.Lime, Inside());
            }
            Assert.Equal(0, counts[(int)GridTypes.None]);
            Assert.True(counts[(int)GridTypes.Major] > 0);
            Assert.True(counts[(int)GridTypes.Full] > counts[(int)GridTypes.Major]);
        }

        [Fact]
        public void Frame_TimeLabels_UnderFrameOnlyWithHasXLabel()
        {
            // the band under the frame where "0 2 4 ... 10" and "Time (s)" go
            Rectangle band = Rectangle.FromLTRB(Px(Left - 3), Px(Top + Height + 0.5), Px(Left + Width + 3), Px(Top + Height + 9));
            foreach (bool has in new[] { false, true })
            {
                Bitmap bmp = Draw(g =>
                {
                    Plot.HasXLabel = has;
                    Plot.PlotFrame(g, false);
                });
                // Dark pixels in this band must come from the labels. The frame ends 0.5 mm above
                // the band, and anything drawn in DimGray fails Is for black. More than 20 allows
                // for small text.
                int dark = Count(bmp, Color.Black, band);
                Assert.True(has ? dark > 20 : dark == 0, "HasXLabel " + has + ": " + dark);
            }
        }

        [Theory]
        [InlineData(Positions.TopLeft, 0.0, 0.0)]
        [InlineData(Positions.BottomLeft, 0.0, 1.0)]
        [InlineData(Positions.CenterRight, 1.0, 0.5)]
        public void Legend_BoxAtItsPositionInsideFrame(Positions pos, double fx, double fy)
        {
            Bitmap bmp = Draw(g =>
            {
                // Space is the 1 mm gap from the frame's sides that the centre checks below
                // expect.
                Legend legend = new Legend { HasFrame = true, LineLength = 6, Space = 1, Position = pos };
                legend.Attributes.Add(Line(Color.Red));
                legend.Labels.Add("EW (12.3 cm/s²)");
                Plot.Legend = legend;
                Plot.PlotLegend(g);
            });
            // bounds of the blue box
            Rectangle box = Rectangle.Empty;
            // Every near-blue pixel widens the rectangle, which gives the bounds of what the blue
            // legend attribute drew.
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    if (Is(bmp.GetPixel(x, y), Color.Blue))
                    {
                        // Rectangle.Empty reports IsEmpty, so the first blue pixel starts the box
                        // and Union widens it for each later one.
                        box = box.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(box, new Rectangle(x, y, 1, 1));
                    }
                }
            }
            Assert.False(box.IsEmpty);
            // The whole box must lie within the frame's interior.
            Assert.True(Inside().Contains(box), box.ToString());
            // the box keeps Space (1 mm) from the sides it is put against, or is centred
            float cx = box.Left + box.Width / 2f, cy = box.Top + box.Height / 2f;
            // Expected centres, for example: against the left side, Px(16) = 60 plus half the box
            // width; vertically centred, Px(3 + 20) = 87.
            float ex = fx == 0 ? Px(Left + 1) + box.Width / 2f : Px(Left + Width - 1) - box.Width / 2f;
            float ey = fy == 0 ? Px(Top + 1) + box.Height / 2f : fy == 1 ? Px(Top + Height - 1) - box.Height / 2f : Px(Top + Height / 2);
            // Two pixels either way absorb the rounding of millimetre positions to pixels.
            Assert.InRange(cx, ex - 2, ex + 2);
            Assert.InRange(cy, ey - 2, ey + 2);
            // the line sample in its attribute's colour sits inside the box
            Assert.True(Count(bmp, Color.Red, box) > 0);
        }
    }
}
