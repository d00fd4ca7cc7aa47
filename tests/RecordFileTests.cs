/*
 * Reads records stored in several file layouts and checks what Record.CheckFileType and
 * Record.ReadDataFile make of them. TextFileTests covers a plain CSV file, the typing of very
 * short files, and a Digest built after the same steps the program takes. FixedFormTextTests
 * writes single files in fixed-width column layouts through its Read and Fields helpers.
 * FileSetTests writes groups of sibling files into a temp folder and checks that reading one file
 * brings in the others. Every file gets a unique name and is removed in a finally block or in
 * Dispose.
 */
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
            // One header line, then one value per line; the test expects a single channel of three
            // steps stored under the "Acc" key.
            File.WriteAllText(filename, "acceleration of the first channel in cm/s/s\n1.5\n-2.5\n3.0\n");
            try
            {
                Assert.Equal(Record.FileTypes.Csv, Record.CheckFileType(filename));
                var rec = new Record();
                rec.ReadDataFile(filename);
                Assert.Equal(1, rec.ChannelCount);
                Assert.Equal(3, rec.StepCount);
                Assert.Equal(new[] { 1.5, -2.5, 3.0 }, rec.DataList["Acc"][0]);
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
                // Asserting the length pins the file at 26 bytes, so it remains a short-file case
                // if its text is edited.
                Assert.Equal(26, new FileInfo(Path.Combine(folder, "readme.txt")).Length);
                Assert.Equal(Record.FileTypes.Text, Record.CheckFileType(Path.Combine(folder, "readme.txt")));
                // For the empty file and the three-byte file ending in a zero byte, either Text or
                // Unknown is accepted; the test mainly requires that typing them does not throw.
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
            // There are 2000 samples of 1.0, with -12.5 at index 700, so the peak is taken by
            // absolute value: 12.5.
            File.WriteAllText(filename, "acc\n" + string.Join("\n", Enumerable.Range(0, 2000).Select(i => i == 700 ? "-12.5" : "1.0")) + "\n");
            try
            {
                // as MainForm.OpenFile does
                var rec = new Record { Integ = new IntegSettings() };
                // Reading comes first, then the intensity and the integration, and only after
                // these is the Digest built; Integ must be set above for IntegrateAcc to have its
                // settings.
                rec.ReadDataFile(filename);
                rec.CalcIntensity();
                rec.IntegrateAcc();
                var digest = new Digest(rec);
                Assert.Equal(1, digest.ChannelCount);
                Assert.Equal(12.5, digest.PeakAcc);
                // With a single channel no intensity is expected; RecordTests shows that fewer
                // than three channels give no sensor.
                Assert.Equal(0.0, digest.Intensity);
            }
            finally
            {
                File.Delete(filename);
            }
        }
    }

    // SMC, CDMG V1 and IMV CSV records, each written as its reader lays the file out
    public class FixedFormTextTests
    {
        /// <summary>
        /// The extension becomes part of the file name the reader sees, and the file is deleted
        /// even when reading throws.
        /// </summary>
        private static Record Read(string ext, string text)
        {
            string filename = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N") + ext);
            File.WriteAllText(filename, text, Encoding.ASCII);
            try
            {
                var rec = new Record();
                rec.ReadDataFile(filename);
                return rec;
            }
            finally
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Right-aligns each value in width columns and starts a new line after every perLine
        /// values and after the last. Width 5, perLine 3 and values {1,2,3,4} give "    1    2
        /// 3\n    4\n".
        /// </summary>
        private static string Fields(int width, int perLine, double[] values)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                sb.Append(values[i].ToString().PadLeft(width));
                if (i == values.Length - 1 || (i + 1) % perLine == 0) { sb.Append('\n'); }
            }
            return sb.ToString();
        }

        [Fact]
        public void ReadDataFile_SmcStartOnTheLastDayOfTheYearFromItsDayOfYear()
        {
            double[] ints = new double[48];
            // Index 2 holds the day of the year, 366; in a leap year that is the last day, which
            // the test expects as the start date, with the hour and minute from the next two
            // fields.
            ints[1] = 2024; ints[2] = 366; ints[3] = 12; ints[4] = 30; ints[16] = 16;
            double[] reals = new double[50];
            reals[1] = 100; reals[5] = 6.5;
            // The blank lines pad the text header to a fixed line count. The station name is
            // padded to 42 columns so that the label "NS" lands in its fixed column. Then come the
            // integer block (10 columns, 8 a line), the real block (15 columns, 5 a line) and the
            // 16 samples (10 columns, 8 a line).
            string text = "2 CORRECTED ACCELEROGRAM\n\nST01\n     2024  12  31    1230 Test epicenter\n\n"
                + "STATION:  " + "Test site".PadRight(42) + "NS    \n\n\n\n\n\n"
                + Fields(10, 8, ints) + Fields(15, 5, reals) + Fields(10, 8, Enumerable.Range(1, 16).Select(i => (double)i).ToArray());
            Record rec = Read(".smc", text);
            Assert.Equal(new DateTime(2024, 12, 31, 12, 30, 0), rec.StartTime);
            Assert.Equal(16.0, rec.DataList["Acc"][0][15]);
        }

        [Fact]
        public void ReadDataFile_V1ReadsEverySampleOfFivePairsALine()
        {
            var sb = new StringBuilder("UNCORRECTED ACCELEROGRAM DATA\n\n\n\n");
            sb.Append("STATION NO. 12345   34.000N  118.000W\nTest site\nCHANNEL  360 DEG\n\n\n\n");
            sb.Append("ACCEL DATA:       1000 POINTS\nCM/S/S\n\n");
            // One hundred integer fields, 5 columns wide and 16 a line, fill seven lines; the 50
            // real fields then take another seven.
            sb.Append(Fields(5, 16, new double[100]));
            double[] head2 = new double[50];
            head2[12] = 10;
            sb.Append(Fields(10, 8, head2));
            // The values alternate time and acceleration. An even index i gives the time
            // (i/2)·0.01, and an odd index gives (i+1)/2 by integer division, so sample k has
            // acceleration k+1. Ten values a line makes five pairs a line, and the block ends with
            // "/&".
            sb.Append(Fields(7, 10, Enumerable.Range(0, 2000).Select(i => i % 2 == 0 ? i / 2 * 0.01 : (i + 1) / 2).ToArray()));
            sb.Append("/&\n");
            Record rec = Read(".v1", sb.ToString());
            Assert.Equal(1000, rec.StepCount);
            // Sample 995 is 996 and the last sample, 999, is 1000, so no pair is lost across the
            // 200 data lines.
            Assert.Equal(996.0, rec.DataList["Acc"][0][995]);
            Assert.Equal(1000.0, rec.DataList["Acc"][0][999]);
        }

        [Fact]
        public void ReadDataFile_CosmosChannelWithoutAFormatInParenthesesReadsEightValuesOfTenColumns()
        {
            double[] ints = new double[100];
            // The assertion below shows which fields give the start: index 39 the year, 41 to 45
            // the month, day, hour, minute and second. Index 40 is left at zero.
            ints[39] = 2024; ints[41] = 1; ints[42] = 2; ints[43] = 3; ints[44] = 4; ints[45] = 5;
            double[] reals = new double[100];
            reals[61] = 10; reals[62] = 0.5;
            // Each "---" line fills one fixed header line. The station code starts at column 28
            // and the channel label at column 12. The data line gives no format in parentheses, so
            // the reader has to fall back to eight values of ten columns, which is how Fields
            // writes the 50 values.
            string text = "CORRECTED ACCELERATION\n---\n---\n---\n" + "".PadRight(28) + "ST01".PadRight(12) + "Test site\n---\n---\n---\n"
                + "".PadRight(12) + "NS      \n---\n---\n---\n---\n---\n" + Fields(8, 10, ints) + "---\n" + Fields(13, 6, reals) + "---\n"
                + "    50 acceleration pts, units=cm/sec2\n" + Fields(10, 8, Enumerable.Range(1, 50).Select(i => (double)i).ToArray())
                + "End-of-data for Chan  1 acceleration\n";
            Record rec = Read(".v2c", text);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), rec.StartTime);
            Assert.Equal(new[] { "NS" }, rec.ChannelLabels.ToArray());
            Assert.Equal(16.0, rec.DataList["Acc"][0][15]);
        }

        [Fact]
        public void ReadDataFile_JmaAccFileIsRecordedAsJmaAcc()
        {
            // The .txt extension does not decide the type here; the header lines do. Each row
            // holds three comma-separated channels, and the site code is expected to end before
            // the name that follows it with no space.
            string text = "SITE CODE= 47662TOKYO\nLAT.= 35.69\nLON.= 139.75\nSAMPLING RATE= 100Hz\nUNIT = gal\nINITIAL TIME = 2024 01 02 03 04 05\nNS,EW,UD\n"
                + string.Concat(Enumerable.Range(0, 10).Select(i => string.Format("{0},{1},{2}\n", i, -i, 2 * i)));
            Record rec = Read(".txt", text);
            Assert.Equal(Record.FileTypes.JmaAcc, rec.FileType);
            Assert.Equal("47662", rec.Station.Code);
            Assert.Equal(-9.0, rec.DataList["Acc"][1][9]);
        }

        [Fact]
        public void ReadDataFile_ImvCsvStartingWithinASecondBeginsAtTheNextWholeSecond()
        {
            // The rows hold an index column and then three channels: i, -i and 2i. The start at
            // 12:30:00.30 is 0.70 s short of the next whole second, which at 100 Hz is 70 samples.
            var sb = new StringBuilder("Num_of_Ch,3\nDataPointCount,200\nSamplingFreq,100Hz\nStartTime,2024/01/31,12:30:00.30\n");
            sb.Append(string.Concat(Enumerable.Repeat("Memo,\n", 14)));
            sb.Append(string.Concat(Enumerable.Range(0, 200).Select(i => string.Format("{0},{0},{1},{2}\n", i, -i, 2 * i))));
            Record rec = Read(".imvfw", sb.ToString());
            // Dropping those 70 leading samples leaves 200 - 70 = 130 steps. The first step is row
            // 70, and the last step of the second channel is row 199, which holds -199.
            Assert.Equal(130, rec.StepCount);
            Assert.Equal(new DateTime(2024, 1, 31, 12, 30, 1), rec.StartTime);
            Assert.Equal(70.0, rec.DataList["Acc"][0][0]);
            Assert.Equal(-199.0, rec.DataList["Acc"][1][129]);
        }
    }

    // records read from a set of files: K-NET/KiK-net components, ACF channels, JMA continuation files
    public class FileSetTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which the constructor creates and Dispose
        /// deletes together with all the files in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fileset_" + Guid.NewGuid().ToString("N"));

        public FileSetTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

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
            string[] exts = { "NS", "EW", "UD" };
            for (int ch = 0; ch < 3; ch++)
            {
                int[] counts = new int[100];
                for (int i = 0; i < counts.Length; i++)
                {
                    // The thousands digit tells the channels apart: channel ch holds (ch+1)·1000 +
                    // i, so UD step 50 holds 3050.
                    counts[i] = (ch + 1) * 1000 + i;
                }
                WriteKnetFile(Path.Combine(this.folder, "FKS0112102132308." + exts[ch]), exts[ch], counts);
            }
            string filename = Path.Combine(this.folder, "FKS0112102132308.NS");
            Assert.Equal(Record.FileTypes.Knet, Record.CheckFileType(filename));

            var rec = new Record();
            // Only the NS file is named; the EW and UD files are found because they share its name
            // and differ only in the extension.
            rec.ReadDataFile(filename);

            Assert.Equal(3, rec.ChannelCount);
            Assert.Equal(new[] { "NS", "EW", "UD" }, rec.ChannelLabels.ToArray());
            Assert.Equal(100, rec.StepCount);
            Assert.Equal("FKS011", rec.Station.Code);
            // Each count is scaled by the quotient from the Scale Factor line; for example EW step
            // 99 holds 2099 · 3920/6182761.
            double factor = 3920.0 / 6182761.0;
            Assert.Equal(1000 * factor, rec.DataList["Acc"][0][0], 9);
            Assert.Equal(2099 * factor, rec.DataList["Acc"][1][99], 9);
            Assert.Equal(3050 * factor, rec.DataList["Acc"][2][50], 9);

            // without the EW file, the UD channel follows NS
            File.Delete(Path.Combine(this.folder, "FKS0112102132308.EW"));
            rec = new Record();
            rec.ReadDataFile(filename);
            Assert.Equal(2, rec.ChannelCount);
            Assert.Equal(new[] { "NS", "UD" }, rec.ChannelLabels.ToArray());
            // UD moves up to channel 1 but keeps its own counts, so its step 50 is still 3050.
            Assert.Equal(3050 * factor, rec.DataList["Acc"][1][50], 9);
        }

        [Fact]
        public void ReadDataFile_AcfSetReadsTheChannelFilesThatExistAndNeedsItsFirst()
        {
            string filename = Path.Combine(this.folder, "st01_240102_0304_Y1.acf");
            File.WriteAllText(filename, "acf\n");
            // With only the Y1 file present, reading it throws with this message, since the set
            // needs its first channel file as well.
            Exception ex = Assert.ThrowsAny<Exception>(() => new Record().ReadDataFile(filename));
            Assert.Contains("channel files cannot be found", ex.Message);

            // with X1 and Z1 but no Y1, the Z1 channel follows X1
            File.Delete(filename);
            foreach (string label in new[] { "X1", "Z1" })
            {
                // The fourth and sixth lines carry settings the reader takes, and the ninth holds
                // three values in 12-column fields, the first written with an exponent: 1.5 in X1
                // and 7.5 in Z1.
                File.WriteAllLines(Path.Combine(this.folder, "st01_240102_0304_" + label + ".acf"), new[] { "", "", "", "0.01", "", "3", "", "",
                    (label == "X1" ? 1.5 : 7.5).ToString("0.000000E+00").PadLeft(12) + "      -2.000        3.25" });
            }
            var rec = new Record();
            rec.ReadDataFile(Path.Combine(this.folder, "st01_240102_0304_X1.acf"));
            Assert.Equal(2, rec.ChannelCount);
            Assert.Equal(new[] { "X1", "Z1" }, rec.ChannelLabels.ToArray());
            // The second channel holds Z1's values, which shows that the missing Y1 left no gap.
            Assert.Equal(new[] { 7.5, -2.0, 3.25 }, rec.DataList["Acc"][1]);
        }

        [Fact]
        public void ReadDataFile_JmaHexFileOf1995ReadsItsContinuationFile()
        {
            // per second: date at columns 8-19, then per channel the digit count, the first value and 99 one-digit differences
            foreach (string minute in new[] { "30", "31" })
            {
                // The first value is 256 in the file for minute 30 and 512 in the file for minute
                // 31. With all the differences zero, each file holds a constant.
                string channel = "    0   " + (minute == "30" ? 256 : 512).ToString("X8") + new string('0', 100);
                // The first eight characters are fixed. The next twelve give a date and time with
                // a two-digit year, which the test expects to read back as the start; the same
                // channel field follows for three channels.
                string line = "01/61000" + "95100112" + minute + "00" + channel + channel + channel;
                File.WriteAllLines(Path.Combine(this.folder, "5A0112" + minute + ".TKY"), Enumerable.Repeat(line, 152));
            }
            var rec = new Record();
            // Only the file for minute 30 is named; its file for minute 31 is expected to follow
            // it as the continuation.
            rec.ReadDataFile(Path.Combine(this.folder, "5A011230.TKY"));
            Assert.Equal(new DateTime(1995, 10, 1, 12, 30, 0), rec.StartTime);
            Assert.Equal(12000, rec.StepCount);
            // A total of 12000 steps with 512 at step 6000 means each file adds 6000 steps, with
            // the second starting exactly at 6000. Each count is scaled by the factor the test
            // multiplies by.
            Assert.Equal(512 * 0.00039062507450582015, rec.DataList["Acc"][0][6000], 9);
        }
    }
}
