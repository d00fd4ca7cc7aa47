/*
 * Checks Record's processing steps on synthetic waves: intensity, integration, filtering,
 * resampling, trimming, offset removal and rotation. AcRecordTest writes the arrays to an .ac file
 * with WriteAcFile and reads them back into a Record that carries IntegSettings, so every test
 * runs on data that has passed through both the writer and the reader. Each test instance gets its
 * own temp folder. The assertions compare the results with values worked out from the known input
 * waves.
 */
using System;
using System.IO;
using System.Linq;
using StrongMotion;
using Xunit;
using Record = StrongMotion.Record;

namespace Tests
{
    // makes records the way the program does: AC file -> new Record, Integ, ReadDataFile
    public abstract class AcRecordTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "wave_" + Guid.NewGuid().ToString("N"));

        protected AcRecordTest() { Directory.CreateDirectory(Dir); }

        public void Dispose() { Directory.Delete(Dir, true); }

        protected static double[] Sine(int n, double dt, double amp, double freq, double phase = 0)
        {
            // Returns amp·sin(2π·freq·i·dt + phase) for i from 0 to n-1; for example n=100,
            // dt=0.01 and freq=2 give exactly two cycles.
            return Enumerable.Range(0, n).Select(i => amp * Math.Sin(2 * Math.PI * freq * i * dt + phase)).ToArray();
        }

        protected string WriteAc(int freq, string[] labels, params double[][] acc)
        {
            // StepCount comes from the first array, so all channels are expected to have the same
            // length.
            var src = new Record { ChannelCount = acc.Length, SampleFreq = freq, StepCount = acc[0].Length, TimeInterval = 1.0 / freq };
            src.StartTime = new DateTime(2024, 1, 2, 3, 4, 5);
            src.Station.Code = "ST01";
            src.Station.Name = "Test";
            src.DataList["Acc"] = acc.ToList();
            foreach (string label in labels) { src.Channels.Add(new Record.ChannelInfo { Label = label }); }
            src.DataList["Vel"] = src.DataList["Acc"];   // [V] channels are written from Vel
            // Peaks are found before writing, and the Vel peaks are copied from Acc, so a channel
            // written from Vel has both its data and its peak.
            src.FindPeak();
            src.PeakList["Vel"] = src.PeakList["Acc"];
            // Every call writes the same rec.ac, so a second call overwrites the first; MakeRecord
            // reads each file before the next one is written.
            string path = Path.Combine(Dir, "rec.ac");
            src.WriteAcFile(path);
            return path;
        }

        protected Record MakeRecord(int freq, string[] labels, params double[][] acc)
        {
            var rec = new Record { Integ = new IntegSettings() };
            rec.ReadDataFile(WriteAc(freq, labels, acc));
            return rec;
        }

        // half the peak to peak between steps from and to
        protected static double Amplitude(double[] d, int from, int to)
        {
            // The range covers to - from samples. For {0,3,-1,2} from 0 to 4 the result is (3 -
            // (-1))/2 = 2; an empty range makes Max throw.
            var part = d.Skip(from).Take(to - from).ToArray();
            return (part.Max() - part.Min()) / 2;
        }
    }

    public class RecordTests : AcRecordTest
    {
        private static readonly string[] Xyz = { "X", "Y", "Z" };

        [Fact]
        public void WriteAcFile_ReadDataFile_RoundTrip()
        {
            // The third channel is all zeros; the round trip is expected to hold values to within
            // 1e-3.
            double[] a = Sine(100, 0.01, 123.456, 2), b = Sine(100, 0.01, -5, 3), c = new double[100];
            string path = WriteAc(100, new[] { "NS", "EW", "UD" }, a, b, c);
            Assert.Equal(Record.FileTypes.Ac, Record.CheckFileType(path));

            var rec = new Record { Integ = new IntegSettings() };
            rec.ReadDataFile(path);
            Assert.Equal(Record.FileTypes.Ac, rec.FileType);
            Assert.Equal(3, rec.ChannelCount);
            Assert.Equal(100, rec.StepCount);
            Assert.Equal(100, rec.SampleFreq);
            Assert.Equal(0.01, rec.TimeInterval, 1e-12);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), rec.StartTime);
            Assert.Equal("ST01", rec.Station.Code);
            Assert.Equal(new[] { "NS", "EW", "UD" }, rec.ChannelLabels);
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(a[i], rec.DataList["Acc"][0][i], 1e-3);
                Assert.Equal(b[i], rec.DataList["Acc"][1][i], 1e-3);
            }
            // The peak is the largest absolute value, and 123.456 on the first channel is above
            // the 5 of the second.
            Assert.Equal(a.Max(), rec.PeakValue["Acc"], 1e-3);
        }

        [Fact]
        public void ReadDataFile_UnknownBinary_Throws()
        {
            string path = Path.Combine(Dir, "x.bin");
            // The 64 zero bytes match no known layout, so reading them is expected to throw.
            File.WriteAllBytes(path, new byte[64]);
            var ex = Assert.Throws<Exception>(() => new Record().ReadDataFile(path));
            Assert.StartsWith("ReadDataFile: Failed to read", ex.Message);
        }

        [Fact]
        public void CalcIntensity_SineOnOneOfThreeChannels_AboutFourPointNine()
        {
            // A 20 s sine of 1 Hz and amplitude 100 lies on X only; three channels make one
            // sensor, whose intensity is expected between 4.90 and 4.97.
            var rec = MakeRecord(100, Xyz, Sine(2000, 0.01, 100, 1), new double[2000], new double[2000]);
            rec.CalcIntensity();
            Assert.Equal(1, rec.SensorCount);
            Assert.InRange(rec.Intensities[0], 4.90, 4.97);

            var two = MakeRecord(100, new[] { "X", "Y" }, Sine(500, 0.01, 100, 1), new double[500]);
            two.CalcIntensity();
            Assert.Empty(two.Intensities);   // fewer than three channels: no sensor
        }

        [Theory]
        [InlineData(IntegMethods.Fft)]
        [InlineData(IntegMethods.Sdof)]
        [InlineData(IntegMethods.Latice)]
        [InlineData(IntegMethods.Trapezoid)]
        public void IntegrateAcc_Sine_AmplitudesAOverOmega(IntegMethods method)
        {
            // For 1 Hz, ω = 2π, so velocity should swing ±100/6.283 ≈ 15.92 and displacement
            // ±100/39.48 ≈ 2.533, each to within 3%.
            double amp = 100, w = 2 * Math.PI;
            // 1 Hz sine under a Hann envelope over 30 s, so that the ground returns to rest
            double[] acc = Sine(3000, 0.01, amp, 1).Select((v, i) => v * Math.Pow(Math.Sin(Math.PI * i / 3000), 2)).ToArray();
            var rec = MakeRecord(100, new[] { "X" }, acc);
            rec.Integ.IntegMethod = method;
            rec.IntegrateAcc();
            // steady middle part 14 s - 16 s
            Assert.Equal(amp / w, Amplitude(rec.DataList["Vel"][0], 1400, 1600), amp / w * 0.03);
            Assert.Equal(amp / (w * w), Amplitude(rec.DataList["Disp"][0], 1400, 1600), amp / (w * w) * 0.03);
            double[] husid = rec.DataList["Husid"][0];
            // The Husid curve is the cumulative share of energy, so it ends at 1; because the
            // envelope is symmetric, it is expected to be near 0.5 at the middle step, 1500.
            Assert.Equal(1, husid[2999], 1e-12);
            Assert.Equal(0.5, husid[1500], 0.01);
            Assert.True(rec.PeakValue.ContainsKey("Disp"));
        }

        [Fact]
        public void IntegrateAcc_VelocityChannel_IsDifferentiated()
        {
            double[] vel = Sine(1000, 0.01, 10, 1);
            // The [V] suffix marks a velocity channel, which IntegrateAcc is expected to
            // differentiate into acceleration.
            var rec = MakeRecord(100, new[] { "X[V]" }, vel);
            rec.IntegrateAcc();
            Assert.Equal(1, rec.Channels[0].Differentiated);
            // The first and last steps are skipped. The derivative should be 10·2π·cos, an
            // amplitude of about 62.8, to within 0.5.
            for (int i = 1; i < 999; i++)
            {
                Assert.Equal(vel[i], rec.DataList["Vel"][0][i], 1e-3);
                Assert.Equal(10 * 2 * Math.PI * Math.Cos(2 * Math.PI * i * 0.01), rec.DataList["Acc"][0][i], 0.5);
            }
        }

        [Fact]
        public void IntegrateAcc_InvalidMethod_Throws()
        {
            var rec = MakeRecord(100, new[] { "X" }, Sine(100, 0.01, 1, 1));
            // 99 is outside the defined IntegMethods values, so IntegrateAcc is expected to reject
            // it.
            rec.Integ.IntegMethod = (IntegMethods)99;
            var ex = Assert.Throws<Exception>(() => rec.IntegrateAcc());
            Assert.Contains("Invalid IntegMethod", ex.Message);
        }

        [Fact]
        public void ApplyFilter_RemovesOutsideBandKeepsInside()
        {
            double[] low = Sine(4000, 0.01, 100, 0.2), mid = Sine(4000, 0.01, 50, 5);
            var rec = MakeRecord(100, new[] { "X" }, low.Zip(mid, (a, b) => a + b).ToArray());
            // The 0.2 Hz part lies below 1 Hz and should be removed, while the 5 Hz part lies
            // inside the 1-10 band and should remain. Only steps 1000 to 2999 are compared, away
            // from both ends of the record.
            rec.ApplyFilter(1, 10, 4);
            double[] d = rec.DataList["Acc"][0];
            for (int i = 1000; i < 3000; i++) { Assert.Equal(mid[i], d[i], 0.5); }
        }

        [Fact]
        public void ResampleWave_SetsLengthAndKeepsWave()
        {
            var rec = MakeRecord(100, new[] { "X" }, Sine(1000, 0.01, 100, 2));
            // Going from 100 Hz to 40 Hz turns 1000 steps into 1000·40/100 = 400 steps, with a
            // time interval of 1/40 = 0.025 s.
            rec.ResampleWave(40);
            Assert.Equal(400, rec.StepCount);
            Assert.Equal(40, rec.SampleFreq);
            Assert.Equal(0.025, rec.TimeInterval, 1e-12);
            double[] expect = Sine(400, 0.025, 100, 2);
            Assert.Equal(400, rec.DataList["Acc"][0].Length);
            for (int i = 0; i < 400; i++) { Assert.Equal(expect[i], rec.DataList["Acc"][0][i], 0.01); }
        }

        [Fact]
        public void TrimTime_PositiveAndNegativeStart()
        {
            double[] d = Enumerable.Range(0, 500).Select(i => (double)i).ToArray();
            var rec = MakeRecord(100, new[] { "X" }, d);
            // Starting at 1 s and keeping 2 s at 100 Hz means skipping 100 steps and keeping 200,
            // and the start time moves forward by one second.
            rec.TrimTime(1, 2);
            Assert.Equal(200, rec.StepCount);
            Assert.Equal(d.Skip(100).Take(200), rec.DataList["Acc"][0]);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 6), rec.StartTime);

            rec = MakeRecord(100, new[] { "X" }, d);
            // Half a second at 100 Hz is 50 steps, filled with the mean of 0..499, which is 249.5,
            // giving 550 steps.
            rec.TrimTime(-0.5);   // padded with the average in front
            Assert.Equal(550, rec.StepCount);
            Assert.All(rec.DataList["Acc"][0].Take(50), v => Assert.Equal(249.5, v, 9));
            Assert.Equal(d, rec.DataList["Acc"][0].Skip(50));
        }

        [Fact]
        public void RemoveOffset_ByLeadingTimeOrWhole()
        {
            // The sine averages zero over whole cycles. Over the first second the mean is 5,
            // giving an offset of -5. Over the whole record it is 5 + 4·200/400 = 7, giving an
            // offset of -7, and the corrected data then averages zero.
            double[] d = Sine(400, 0.01, 10, 1).Select((v, i) => v + 5 + (i >= 200 ? 4 : 0)).ToArray();
            var rec = MakeRecord(100, new[] { "X" }, d);
            rec.RemoveOffset(1);   // mean of the first second
            Assert.Equal(-5, rec.Channels[0].Offset, 1e-3);
            Assert.Equal(d[300] - 5, rec.DataList["Acc"][0][300], 1e-3);

            rec = MakeRecord(100, new[] { "X" }, d);
            rec.RemoveOffset(0);   // mean of all
            Assert.Equal(-7, rec.Channels[0].Offset, 1e-3);
            Assert.Equal(0, rec.DataList["Acc"][0].Average(), 1e-6);
        }

        [Fact]
        public void RotateWave_RelabelsAzimuths()
        {
            // motion along north seen by sensors at 045 and 135
            double[] s = Sine(100, 0.01, 10, 2);
            double c = Math.Sqrt(0.5);
            // Motion s along north shows up as s·cos45 on the 045 sensor and as s·cos135 =
            // -s·cos45 on the 135 sensor.
            double[] x = s.Select(v => v * c).ToArray(), y = s.Select(v => -v * c).ToArray();
            var rec = MakeRecord(100, new[] { "045N", "135E", "UD" }, x, y, new double[100]);
            rec.RotateWave(0);   // to the azimuth of the first channel
            // After this rotation, channel 0 is labelled 000N and carries the full motion, while
            // 090E should read zero.
            Assert.Equal(new[] { "000N", "090E", "UD" }, rec.ChannelLabels);
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(s[i], rec.DataList["Acc"][0][i], 0.01);
                Assert.Equal(0, rec.DataList["Acc"][1][i], 0.01);
            }

            rec.RotateWave(-30);
            // The labels become 030N and 120E. The north motion projects as s·cos30 onto 030, and
            // as s·cos120 = -s·sin30 onto 120.
            Assert.Equal(new[] { "030N", "120E", "UD" }, rec.ChannelLabels);
            Assert.Equal(s[10] * Math.Cos(Math.PI / 6), rec.DataList["Acc"][0][10], 0.01);
            Assert.Equal(-s[10] * Math.Sin(Math.PI / 6), rec.DataList["Acc"][1][10], 0.01);

            var plain = MakeRecord(100, Xyz, x, y, new double[100]);
            plain.RotateWave(0);   // no azimuth labels: unchanged
            Assert.Equal(x[10], plain.DataList["Acc"][0][10], 1e-3);
            // Without azimuth labels, RotateWave(30) appends "(-30°)" to X and Y and leaves Z
            // alone.
            plain.RotateWave(30);
            Assert.Equal(new[] { "X(-30°)", "Y(-30°)", "Z" }, plain.ChannelLabels);
        }
    }
}
