/*
 * Checks that Options survive a save and load through an XML file, that a missing or unreadable
 * file loads as null rather than throwing, and that the option dialog's list validators reject
 * entries that are not numbers without changing the options. Each test instance has its own temp
 * folder, which it creates only when needed and which Dispose removes if it exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrowseWave;
using Xunit;

namespace Tests
{
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives each test instance its own folder, so tests never see each other's
        /// files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bw-opts-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The folder may never have been created, as in the null case of the theory, so it is
            // deleted only if it exists.
            if (Directory.Exists(this.dir))
            {
                Directory.Delete(this.dir, true);
            }
        }

        [Fact]
        public void SavedOptionsLoadAgainWithTheirValues()
        {
            Options opts = new Options
            {
                UsesFileFilter = true,
                FileFilter = @".*\.ac$",
                FileFilters = new List<string> { @".*\.ac$", @".*\.ns[12]?$" },
                StartTime = new DateTime(2011, 3, 11, 14, 46, 18),
                LowcutFreq = 0.05,
                FilterOrder = 2,
                Multipliers = new double[] { 1, -1, 0.5 },
                TurnDownChannels = new int[] { 2, 5 },
                StationCode = "TKY",
            };
            // Neither the folder nor its "sub" folder exists yet, so this also expects
            // SaveToXmlFile to create the missing folders.
            string path = Path.Combine(this.dir, "sub", "Options.xml");
            Options.SaveToXmlFile(opts, path);
            Options back = Options.LoadFromXmlFile(path);

            Assert.True(back.UsesFileFilter);
            Assert.Equal(opts.FileFilter, back.FileFilter);
            // Assert.Equal compares the lists element by element, so both the order and the count
            // must survive the round trip.
            Assert.Equal(opts.FileFilters, back.FileFilters);
            Assert.Equal(opts.StartTime, back.StartTime);
            Assert.Equal(0.05, back.LowcutFreq);
            Assert.Equal(2, back.FilterOrder);
            Assert.Equal(opts.Multipliers, back.Multipliers);
            Assert.Equal(opts.TurnDownChannels, back.TurnDownChannels);
            Assert.Equal("TKY", back.StationCode);
        }

        [Fact]
        public void ListsWithAnEntryThatIsNotANumberAreWarnedOnceAndLeaveTheOptionsAsTheyWere()
        {
            // These starting lists are what the options must still hold after both edits fail.
            using (OptionDialog dlg = new OptionDialog { Options = new Options { Multipliers = new double[] { 1, -1 }, TurnDownChannels = new int[] { 2 } } })
            {
                foreach (string name in new[] { "Multiply", "TurnDown" })
                {
                    TextBox box = (TextBox)dlg.Controls["textBox" + name];
                    // Two bad entries among the numbers, yet the test expects a single warning per
                    // box, not one per bad entry.
                    box.Text = "3, x, 0.5, y";
                    CancelEventArgs e = new CancelEventArgs();
                    // The handler is called by reflection because it is non-public and no focus
                    // change happens in the test to raise Validating.
                    MethodInfo validating = typeof(OptionDialog).GetMethod("TextBox" + name + "_Validating", BindingFlags.NonPublic | BindingFlags.Instance);
                    Assert.Equal(1, MainFormTests.ClosingMessageBoxes(dlg, () => validating.Invoke(dlg, new object[] { box, e })));
                    // In Windows Forms, a cancelled Validating keeps the focus in the box until
                    // the text is corrected.
                    Assert.True(e.Cancel);
                }
                Assert.Equal(new double[] { 1, -1 }, dlg.Options.Multipliers);
                Assert.Equal(new int[] { 2 }, dlg.Options.TurnDownChannels);
            }
        }

        /// <summary>
        /// With null no file is written at all; the XML case holds a FilterOrder that cannot be
        /// read as a number, so deserialising it fails.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("<Options><FilterOrder>four</FilterOrder></Options>")]
        public void MissingOrUnreadableFileGivesNull(string content)
        {
            string path = Path.Combine(this.dir, "Options.xml");
            if (content != null)
            {
                Directory.CreateDirectory(this.dir);
                File.WriteAllText(path, content);
            }
            Assert.Null(Options.LoadFromXmlFile(path));
        }
    }
}
