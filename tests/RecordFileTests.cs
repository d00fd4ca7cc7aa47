using System;
using System.IO;
using System.Linq;
using System.Text;
using StrongMotion;
using Xunit;
using Record = StrongMotion.Record;

namespace Tests
{
    public class TextFileTests
    {
        [Fact]
        public void ReadDataFile_ReadsCsvWithDefaultFileOption()
        {
            string filename = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(filename, "acceleration of the first channel in cm/s/s\n1.5\n-2.5\n3.0\n");
            try
            {
                Assert.Equal(Record.FileTypes.Csv, Record.CheckFileType(filename));
                var rec = new Record();
                rec.ReadDataFile(filename);
                Assert.Equal(1, rec.ChannelCount);
                Assert.Equal(new[] { 1.5, -2.5, 3.0, 0.0 }, rec.DataList["Acc"][0].Take(4));
            }
            finally
            {
                File.Delete(filename);
            }
        }

        [Fact]
        public void CheckFileType_ShortFilesAreTypedWithoutReadingPastTheirEnd()
        {
            string folder = Path.Combine(Path.GetTempPath(), "short" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "readme.txt"), "records of the 2024 event\n");
                File.WriteAllBytes(Path.Combine(folder, "empty"), new byte[0]);
                File.WriteAllBytes(Path.Combine(folder, "x.ac"), new byte[] { 0x31, 0x32, 0x0 });
                Assert.Equal(26, new FileInfo(Path.Combine(folder, "readme.txt")).Length);
                Assert.Equal(Record.FileTypes.Text, Record.CheckFileType(Path.Combine(folder, "readme.txt")));
                Assert.Contains(Record.CheckFileType(Path.Combine(folder, "empty")), new[] { Record.FileTypes.Text, Record.FileTypes.Unknown });
                Assert.Contains(Record.CheckFileType(Path.Combine(folder, "x.ac")), new[] { Record.FileTypes.Text, Record.FileTypes.Unknown });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Digest_OfOneChannelCsvRecordGivesItsPeakAndNoIntensity()
        {
            string filename = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(filename, "acc\n" + string.Join("\n", Enumerable.Range(0, 2000).Select(i => i == 700 ? "-12.5" : "1.0")) + "\n");
            try
            {
                // as MainForm.OpenFile does
                var rec = new Record { Integ = new IntegSettings() };
                rec.ReadDataFile(filename);
                rec.CalcIntensity();
                rec.IntegrateAcc();
                var digest = new Digest(rec);
                Assert.Equal(1, digest.ChannelCount);
                Assert.Equal(12.5, digest.PeakAcc);
                Assert.Equal(0.0, digest.Intensity);
            }
            finally
            {
                File.Delete(filename);
            }
        }
    }

    public class KnetTests
    {
        // one K-NET channel file: the 17-line header, then 8 counts a line
        private static void WriteKnetFile(string path, string dir, int[] counts)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Origin Time       2011/03/11 14:46:00");
            sb.AppendLine("Lat.              38.103");
            sb.AppendLine("Long.             142.860");
            sb.AppendLine("Depth. (km)       24");
            sb.AppendLine("Mag.              9.0");
            sb.AppendLine("Station Code      FKS011");
            sb.AppendLine("Station Lat.      37.2350");
            sb.AppendLine("Station Long.     140.4300");
            sb.AppendLine("Station Height(m) 250");
            sb.AppendLine("Record Time       2011/03/11 14:46:33");
            sb.AppendLine("Sampling Freq(Hz) 100Hz");
            sb.AppendLine("Duration Time(s)  1");
            sb.AppendLine("Dir.              " + dir);
            sb.AppendLine("Scale Factor      3920(gal)/6182761");
            sb.AppendLine("Max. Acc. (gal)   1.0");
            sb.AppendLine("Last Correction   2011/03/11 14:46:18");
            sb.AppendLine("Memo.");
            for (int i = 0; i < counts.Length; i += 8)
            {
                for (int k = i; k < i + 8 && k < counts.Length; k++)
                {
                    sb.Append(counts[k].ToString().PadLeft(9));
                }
                sb.AppendLine();
            }
            File.WriteAllText(path, sb.ToString(), Encoding.ASCII);
        }

        [Fact]
        public void ReadDataFile_ReadsKnetSetOfThreeFilesAsOneRecord()
        {
            string folder = Path.Combine(Path.GetTempPath(), "knet" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string[] exts = { "NS", "EW", "UD" };
                for (int ch = 0; ch < 3; ch++)
                {
                    int[] counts = new int[100];
                    for (int i = 0; i < counts.Length; i++)
                    {
                        counts[i] = (ch + 1) * 1000 + i;
                    }
                    WriteKnetFile(Path.Combine(folder, "FKS0112102132308." + exts[ch]), exts[ch], counts);
                }
                string filename = Path.Combine(folder, "FKS0112102132308.NS");
                Assert.Equal(Record.FileTypes.Knet, Record.CheckFileType(filename));

                var rec = new Record();
                rec.ReadDataFile(filename);

                Assert.Equal(3, rec.ChannelCount);
                Assert.Equal(new[] { "NS", "EW", "UD" }, rec.ChannelLabels.ToArray());
                Assert.Equal(100, rec.StepCount);
                Assert.Equal("FKS011", rec.Station.Code);
                double factor = 3920.0 / 6182761.0;
                Assert.Equal(1000 * factor, rec.DataList["Acc"][0][0], 9);
                Assert.Equal(2099 * factor, rec.DataList["Acc"][1][99], 9);
                Assert.Equal(3050 * factor, rec.DataList["Acc"][2][50], 9);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
