/*
 * Runs the main window in-process and drives it as its controls would. Private event handlers are
 * invoked and private controls read through reflection, and the checks cover the file list, the
 * drawn record, the status texts and the options applied on opening. Each test gets a new temp
 * folder with a records folder inside. The constructor points XDG_CONFIG_HOME and XDG_DATA_HOME
 * into that folder, so saved options and data land there; Dispose restores both variables and
 * deletes it. The variables are process-wide, so the assembly turns off parallel runs. A timer
 * closes any message boxes the handlers raise.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using BrowseWave;
using ShellNamespace;
using Xunit;

// MainFormTests redirect the process-wide settings folders: no test runs beside them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Drives MainForm's private handlers the way its controls call them.
    // The options, database and settings folders are redirected to the test's own temp folder.
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Private instance members only. If a name is misspelt or static, GetField or GetMethod
        /// returns null and the next call throws NullReferenceException.
        /// </summary>
        private const BindingFlags Priv = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The GUID in N form, 32 hex digits, keeps each test's folder apart.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bw-main-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these keep the process's values
        /// for Dispose to restore.
        /// </summary>
        private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public MainFormTests()
        {
            // records is created up front, because tests write their files into it and reach it
            // through the folder tree.
            Directory.CreateDirectory(Path.Combine(this.dir, "records"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.dir, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.dir, "data"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", this.oldConfig);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.oldData);
            // The variables are restored before the recursive delete removes the records and any
            // saved options.
            Directory.Delete(this.dir, true);
        }

        private static T Field<T>(MainForm form, string name)
        {
            // The cast throws InvalidCastException if the field holds another type.
            return (T)typeof(MainForm).GetField(name, Priv).GetValue(form);
        }

        private static void Call(MainForm form, string name, params object[] args)
        {
            // MethodInfo.Invoke wraps anything the handler throws in a TargetInvocationException,
            // which fails the test.
            typeof(MainForm).GetMethod(name, Priv).Invoke(form, args);
        }

        // AC file as Record.ReadAcFile reads it: header, then per channel a header line and 8 values a line
        private static string WriteAc(string path, int channels, int steps)
        {
            StringBuilder sb = new StringBuilder();
            // The header line has the channel count, 100 and the step count, right-aligned in
            // widths 4, 4 and 6, and the station code ST1 that the admin-mode test looks up.
            sb.AppendLine(string.Format("2024/01/02 03:04:05{0,4}{1,4}{2,6} ST1: Test site", channels, 100, steps));
            for (int ch = 0; ch < channels; ch++)
            {
                // Fixed widths of 10 with the invariant culture, so a current culture's decimal
                // comma cannot shift the columns.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0,-10}{1,10:0.000}{2,10}{3,10:0.000}{4,10:0.000e+0}{5}", "CH" + ch, 100.0, 25, 0.0, 1.0, "cm/s/s"));
                for (int i = 0; i < steps; i++)
                {
                    // 100·sin(2πi/100) has amplitude 100 and a period of 100 steps, which is 1 s
                    // at the header's 100 Hz. Its peak of 100 at step 25 is the value several
                    // tests read.
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0,10:0.000}", 100.0 * Math.Sin(2 * Math.PI * i / 100.0)));
                    // A line ends after every eighth value and after the channel's last one. For
                    // example, 10 steps give a line of 8 and a line of 2, and the next channel
                    // header starts on a fresh line.
                    if (i == steps - 1 || (i + 1) % 8 == 0)
                    {
                        sb.AppendLine();
                    }
                }
            }
            File.WriteAllText(path, sb.ToString());
            return path;
        }

        private static string Norm(string path)
        {
            // Drops trailing slashes so that tree paths compare equal to the folder, but keeps a
            // lone root slash.
            return path.Length > 1 ? path.TrimEnd('/') : path;
        }

        // Shows the main window and selects the folder through its tree, node by node from the root
        private static MainForm ShowInFolder(string folder)
        {
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            TreeView tree = Field<TreeView>(form, "explorerTreeView");
            // Walks down from the first root node. Each node is expanded so that its children
            // exist, and the next node is the child that is the folder or one of its parents.
            // Appending '/' keeps a sibling named ab from matching a. First throws if no child
            // matches.
            TreeNode node = tree.Nodes[0];
            while (Norm(((ShellItem)node.Tag).Path) != folder)
            {
                node.Expand();
                node = node.Nodes.Cast<TreeNode>().First(n =>
                {
                    string p = Norm(((ShellItem)n.Tag).Path);
                    return folder == p || folder.StartsWith(p.TrimEnd('/') + "/");
                });
            }
            // Selecting the node lets the form list that folder, and DoEvents handles the pending
            // messages before the caller reads the list.
            tree.SelectedNode = node;
            Application.DoEvents();
            return form;
        }

        private static string[] Names(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        // Runs the action, closing each message box as soon as it shows; gives the number closed
        internal static int ClosingMessageBoxes(Form owner, Action action)
        {
            int shown = 0;
            // A Windows Forms timer ticks on the UI thread. A modal box's own message loop keeps
            // dispatching ticks, so the tick handler can close the box while action is blocked in
            // it.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // ToArray copies the list first, because closing a form changes
                // Application.OpenForms. Every form other than owner counts as one closed.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != owner).ToArray())
                {
                    shown++;
                    f.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return shown;
        }

        [Fact]
        public void OpeningAnAcFileFromTheFolderTreeDrawsItsChannelsAndFillsTheStatus()
        {
            // With the options at their defaults, both the AC file and the text file are listed.
            string folder = Path.Combine(this.dir, "records");
            string path = WriteAc(Path.Combine(folder, "TEST.ac"), 3, 1000);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a record");
            using (MainForm form = ShowInFolder(folder))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                // Sorted ordinally because the check is about which files are listed, not their
                // order.
                Assert.Equal(new[] { "TEST.ac", "notes.txt" }, Names(list).OrderBy(n => n, StringComparer.Ordinal).ToArray());
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "TEST.ac").Selected = true;
                // The handler is called directly, as the list calls it on a selection, and it
                // enables Open for the selected file.
                Call(form, "ListViewFiles_SelectedIndexChanged", list, EventArgs.Empty);
                Assert.True(Field<ToolStripMenuItem>(form, "toolStripMenuItemOpen").Enabled);
                Call(form, "ToolStripMenuItemOpen_Click", list, EventArgs.Empty);

                ResourceManager res = new ResourceManager("BrowseWave.Properties.Resources", typeof(MainForm).Assembly);
                // The expected text is built from the same resource string the form uses, so the
                // check holds in any UI culture.
                Assert.Equal(string.Format(res.GetString("StatusReadingDone"), path), Field<ToolStripStatusLabel>(form, "toolStripStatusLabelStatus").Text);
                // After the header's start time come WriteAc's 3 channels, 100 Hz and 1000 steps.
                Assert.StartsWith("2024/01/02 03:04:05, 3ch, 100Hz, 1000steps", Field<ToolStripStatusLabel>(form, "toolStripStatusLabelRecord").Text);
                Assert.True(Field<ToolStrip>(form, "toolStripView").Enabled);

                // one pen colour per channel: red, blue and magenta lines on white
                Bitmap img = (Bitmap)Field<PictureBox>(form, "pictureBox").Image;
                bool red = false, blue = false, magenta = false;
                // Each channel is drawn in its own colour. The scan looks for a strongly red, a
                // strongly blue and a strongly magenta pixel, with thresholds loose enough for
                // shaded pixels.
                for (int x = 0; x < img.Width; x += 1)
                {
                    for (int y = 0; y < img.Height; y += 1)
                    {
                        Color c = img.GetPixel(x, y);
                        red |= c.R > 200 && c.G < 80 && c.B < 80;
                        blue |= c.B > 200 && c.R < 80 && c.G < 80;
                        magenta |= c.R > 200 && c.B > 200 && c.G < 80;
                    }
                }
                Assert.True(red && blue && magenta, "channel lines drawn");

                // View > Velocity, then File > Close
                Call(form, "ToolStripMenuItemVel_Click", form, EventArgs.Empty);
                // Choosing velocity from the menu also moves the toolbar check from Acc to Vel.
                Assert.True(Field<ToolStripButton>(form, "toolStripButtonVel").Checked);
                Assert.False(Field<ToolStripButton>(form, "toolStripButtonAcc").Checked);
                Call(form, "ToolStripMenuItemClose_Click", form, EventArgs.Empty);
                // Close removes the image and disables the view toolbar again.
                Assert.Null(Field<PictureBox>(form, "pictureBox").Image);
                Assert.False(Field<ToolStrip>(form, "toolStripView").Enabled);
            }
        }

        // Opens the AC file as OpenFile does after a file was selected, with the options given
        private static StrongMotion.Record OpenWith(string path, Action<Options> set, Action<MainForm> prepare = null)
        {
            using (MainForm form = new MainForm())
            {
                // Showing the form runs its load-time setup. After that, its options are replaced
                // by a fresh Options that carries only the test's settings.
                form.Show();
                Application.DoEvents();
                Options opts = new Options();
                set(opts);
                typeof(MainForm).GetField("opts", Priv).SetValue(form, opts);
                // Set by hand because no file was selected in a list here.
                typeof(MainForm).GetField("isKnownFile", Priv).SetValue(form, true);
                // prepare runs after the options are in place and before OpenFile. The admin-mode
                // test uses it to swap in its station database.
                prepare?.Invoke(form);
                Call(form, "OpenFile", path);
                // rec is read inside the using block, before the form is disposed.
                return Field<StrongMotion.Record>(form, "rec");
            }
        }

        [Fact]
        public void SpaceAndBackspaceWithNoRecordOpenAreIgnored()
        {
            // Nothing is open, so the test passes as long as neither key throws through the
            // handler.
            using (MainForm form = ShowInFolder(Path.Combine(this.dir, "records")))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                Call(form, "MainForm_KeyDown", list, new KeyEventArgs(Keys.Space));
                Call(form, "MainForm_KeyDown", list, new KeyEventArgs(Keys.Back));
            }
        }

        [Fact]
        public void OpenFileAppliesTheOptions()
        {
            string path = WriteAc(Path.Combine(this.dir, "records", "TEST.ac"), 3, 1000);
            // The first 0.25 s, 25 steps, is a quarter period in which the sine is never negative
            // and averages about 62. Removing that offset leaves step 0 near -62, below -50.
            StrongMotion.Record rec = OpenWith(path, o => { o.RemovesOffset = true; o.TimeForOffset = 0.25; });
            Assert.True(rec.DataList["Acc"][0][0] < -50 && rec.Channels[0].Offset < -50);
            rec = OpenWith(path, o => { o.AppliesBandpassFilter = true; o.LowcutFreq = 5; o.HighcutFreq = 20; o.FilterOrder = 4; });
            // A 5 - 20 Hz band removes the 1 Hz sine. Steps 200 to 799 leave out the first and
            // last 2 s, and what is left must stay under 5 of the original 100.
            Assert.True(rec.DataList["Acc"][0].Skip(200).Take(600).Max(Math.Abs) < 5);
            rec = OpenWith(path, o => { o.ResamplesWave = true; o.ResamplingFreq = 50; });
            // 1000 steps are 10 s, which is 500 steps at 50 Hz.
            Assert.Equal(500, rec.StepCount);
            Assert.Equal(50, rec.SampleFreq);
            rec = OpenWith(path, o => { o.TrimsRecordTime = true; o.TrimStart = 2; o.TrimLength = 3; });
            // 3 s starting at 2 s, at 100 Hz, is 300 steps.
            Assert.Equal(300, rec.StepCount);
            rec = OpenWith(path, o => { o.MultipliesFactor = true; o.Multipliers = new double[] { 2, -1 }; });
            // Step 25 is the peak of 100. With two multipliers for three channels, the third
            // channel is doubled like the first.
            Assert.Equal(new[] { 200.0, -100.0, 200.0 }, rec.DataList["Acc"].Select(a => Math.Round(a[25])));
            rec = OpenWith(path, o => { o.TurnsDownChannels = true; o.TurnDownChannels = new[] { 1, 7 }; });
            // Channel 1 reads 1 where the others read 100. Number 7 lies beyond the three channels
            // and changes nothing.
            Assert.Equal(new[] { 100.0, 1.0, 100.0 }, rec.DataList["Acc"].Select(a => Math.Round(a[25], 3)));
            DateTime start = new DateTime(2011, 3, 11, 14, 46, 18);
            rec = OpenWith(path, o => { o.SpecifiesStationCode = true; o.StationCode = "XYZ"; o.ModifiesStartTime = true; o.StartTime = start; o.ContinuousFileCount = 3; });
            Assert.Equal("XYZ", rec.Station.Code);
            Assert.Equal(start, rec.StartTime);
            Assert.Equal(3, rec.MaxContFiles);
        }

        [Fact]
        public void AdminModeSetsAzimuthAndInstrumentOfTheStationFound()
        {
            string path = WriteAc(Path.Combine(this.dir, "records", "TEST.ac"), 3, 100);
            // An SQLite file read through ODBC. Open fails if the SQLite3 ODBC driver is missing.
            string conn = "Driver=SQLite3;Database=" + Path.Combine(this.dir, "stations.db");
            using (System.Data.Odbc.OdbcConnection c = new System.Data.Odbc.OdbcConnection(conn))
            {
                c.Open();
                // The row's code ST1 is the station in WriteAc's header. Insturument is spelt like
                // the StationDetail property read below, and every value is stored as text.
                new System.Data.Odbc.OdbcCommand("CREATE TABLE sd (Code, Name, Latitude, Longitude, Identifier, SensorPlaces, ReferenceSensor, Azimuth, Insturument, NameJa)", c).ExecuteNonQuery();
                new System.Data.Odbc.OdbcCommand("INSERT INTO sd VALUES ('ST1', 'Site', '35', '139', 'S1', '1F', '0', '010', 'K2', '')", c).ExecuteNonQuery();
            }
            // The StationDetail query is pointed at this file and table, with its Code item set to
            // the Code column, so OpenFile can find ST1.
            Utility.Database db = StrongMotion.Query.Define("StationDetail");
            db.RefersDatabase = true;
            db.ConnectionString = conn;
            db.TableName = "sd";
            db.QueryItems["Code"] = "Code";
            StrongMotion.Record rec = OpenWith(path, o => { o.IsAdminMode = true; o.SetsInstAzim = true; o.Azimuth = 45; o.Instrument = "SAMTAC"; },
                form => typeof(MainForm).GetField("dbStationDetail", Priv).SetValue(form, db));
            // The name comes from the database row. Admin mode with SetsInstAzim replaces the
            // stored azimuth and instrument with the options' values, and 45 is written as three
            // digits.
            Assert.Equal("Site", rec.Station.Name);
            Assert.Equal("045", rec.StationDetail.Azimuth);
            Assert.Equal("SAMTAC", rec.StationDetail.Insturument);
        }

        [Fact]
        public void ClickingAColumnSortsTheFileListAndClickingItAgainReverses()
        {
            string folder = Path.Combine(this.dir, "records");
            string[] names = { "b.ac", "a.ac", "c.ac" };
            int[] sizes = { 10, 300, 2000 };
            // Sizes grow through b, a, c, and each file is a day older than the one before, so
            // size, date and name each give a different order.
            for (int i = 0; i < names.Length; i++)
            {
                string p = Path.Combine(folder, names[i]);
                File.WriteAllText(p, new string('x', sizes[i]));
                File.SetLastWriteTime(p, new DateTime(2020, 1, 1).AddDays(-i));
            }
            using (MainForm form = ShowInFolder(folder))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                // Column 2 is size, ascending on the first click: 10, 300, 2000.
                Call(form, "ListViewFiles_ColumnClick", list, new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "b.ac", "a.ac", "c.ac" }, Names(list));
                Call(form, "ListViewFiles_ColumnClick", list, new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "c.ac", "a.ac", "b.ac" }, Names(list));
                // Column 1 is the date, oldest first: c, a, b. A newly clicked column starts
                // ascending again.
                Call(form, "ListViewFiles_ColumnClick", list, new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "c.ac", "a.ac", "b.ac" }, Names(list));
                // Column 0 is the name; the second click on it reverses the order.
                Call(form, "ListViewFiles_ColumnClick", list, new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "a.ac", "b.ac", "c.ac" }, Names(list));
                Call(form, "ListViewFiles_ColumnClick", list, new ColumnClickEventArgs(0));
                Assert.Equal(new[] { "c.ac", "b.ac", "a.ac" }, Names(list));
            }
        }

        [Fact]
        public void FileInfoComparerOrdersByNameDateAndSize()
        {
            string folder = Path.Combine(this.dir, "records");
            ArrayList items = new ArrayList();
            string[] names = { "B.ac", "a.ac", "c.ac" };
            int[] sizes = { 10, 300, 2000 };
            for (int i = 0; i < names.Length; i++)
            {
                FileInfo fi = new FileInfo(Path.Combine(folder, names[i]));
                File.WriteAllText(fi.FullName, new string('x', sizes[i]));
                // The days are +0, -1 and +2 for B, a and c, so by date a comes first.
                fi.LastWriteTime = new DateTime(2020, 1, 1).AddDays(i % 2 == 0 ? i : -i);
                items.Add(new ListViewItem(names[i]) { Tag = fi });
            }
            // The comparer keeps its own direction: setting the same Column again reverses it, and
            // a different column starts ascending.
            ListViewItemComparerFI cmp = new ListViewItemComparerFI();
            Func<int, string> sorted = col =>
            {
                cmp.Column = col;
                items.Sort(cmp);
                return string.Join(" ", items.Cast<ListViewItem>().Select(i => i.Text));
            };
            Assert.Equal("B.ac a.ac c.ac", sorted(2));
            Assert.Equal("c.ac a.ac B.ac", sorted(2));
            Assert.Equal("a.ac B.ac c.ac", sorted(1));
            // a sorts before B, so names compare without case. Ordinal order would put B (66)
            // before a (97).
            Assert.Equal("a.ac B.ac c.ac", sorted(0));
            Assert.Equal("c.ac B.ac a.ac", sorted(0));
        }

        [Fact]
        public void FilterEnteredNarrowsTheFileListAndABadPatternIsReported()
        {
            string folder = Path.Combine(this.dir, "records");
            WriteAc(Path.Combine(folder, "TEST.ac"), 1, 10);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a record");
            using (MainForm form = ShowInFolder(folder))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                ToolStripComboBox combo = Field<ToolStripComboBox>(form, "toolStripComboBoxFilter");
                // The pattern only applies while the check box is on. Return applies the text as a
                // regular expression, and \.ac$ keeps names ending in .ac.
                Field<ToolStripCheckBox>(form, "toolStripCheckBoxFilter").Checked = true;
                combo.Text = @"\.ac$";
                Call(form, "ToolStripComboBoxFilter_KeyDown", combo, new KeyEventArgs(Keys.Return));
                Assert.Equal(new[] { "TEST.ac" }, Names(list));

                // the error message box is closed as soon as it shows
                combo.Text = "[";
                // "[" opens a character class that never closes, which makes the pattern invalid
                // and raises at least one message box.
                Assert.True(ClosingMessageBoxes(form, () => Call(form, "ToolStripComboBoxFilter_KeyDown", combo, new KeyEventArgs(Keys.Return))) > 0);
                // After the failed pattern the cursor is back to Default.
                Assert.Equal(Cursors.Default, form.Cursor);
            }
        }

        [Fact]
        public void AFolderThatCannotBeListedIsReportedAndLeavesTheFileListEmpty()
        {
            string folder = Path.Combine(this.dir, "records");
            Directory.CreateDirectory(Path.Combine(folder, "a"));
            // gone exists while the tree is filled and is then deleted on disk, so its node
            // outlives the folder.
            Directory.CreateDirectory(Path.Combine(folder, "gone"));
            WriteAc(Path.Combine(folder, "a", "TEST.ac"), 1, 10);
            using (MainForm form = ShowInFolder(Path.Combine(folder, "a")))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                Assert.Equal(new[] { "TEST.ac" }, Names(list));
                TreeView tree = Field<TreeView>(form, "explorerTreeView");
                TreeNode gone = tree.SelectedNode.Parent.Nodes.Cast<TreeNode>().Single(n => n.Text == "gone");
                Directory.Delete(Path.Combine(folder, "gone"));
                // Selecting the stale node makes the listing fail. Exactly one box reports it, and
                // the list is left empty rather than still showing a's files.
                Assert.Equal(1, ClosingMessageBoxes(form, () => tree.SelectedNode = gone));
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void ViewWaveHandsTheOpenFileToTheViewerAsOneArgument()
        {
            // Spaces in both the folder and the file name show whether the path reaches the viewer
            // as one argument.
            string folder = Path.Combine(this.dir, "records", "two words");
            Directory.CreateDirectory(folder);
            string path = WriteAc(Path.Combine(folder, "TEST 1.ac"), 1, 100);
            string viewer = Path.Combine(this.dir, "viewer.sh");
            string output = Path.Combine(this.dir, "args.txt");
            // The script prints each argument on its own line to a temporary file, then renames it
            // into place, so the poll below never reads a half-written file.
            File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + output + ".tmp\"\nmv \"" + output + ".tmp\" \"" + output + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + viewer + "\"").WaitForExit();
            // A null path saves to the default options file, which the form loads when shown.
            Options.SaveToXmlFile(new Options { PathToViewWave = viewer }, null);
            using (MainForm form = ShowInFolder(folder))
            {
                ListView list = Field<ListView>(form, "listViewFiles");
                list.Items[0].Selected = true;
                Call(form, "ListViewFiles_SelectedIndexChanged", list, EventArgs.Empty);
                Call(form, "ToolStripMenuItemOpen_Click", list, EventArgs.Empty);
                Assert.True(Field<ToolStripMenuItem>(form, "toolStripMenuItemViewWave").Enabled);
                Call(form, "ToolStripMenuItemViewWave_Click", form, EventArgs.Empty);
            }
            // The viewer runs as its own process, so the test waits up to 100 × 100 ms = 10 s for
            // its output.
            for (int i = 0; i < 100 && !File.Exists(output); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // A single line equal to the full path means the path arrived unsplit.
            Assert.Equal(new[] { path }, File.ReadAllLines(output));
        }

        [Fact]
        public void OptionsSavedWithoutPathAreWhatTheMainWindowLoads()
        {
            // OptionDialog's Save button calls SaveToXmlFile(opts, null); MainForm_Load reads them back
            Options opts = new Options { UsesFileFilter = true, FileFilter = @".*\.ns[12]?$" };
            // A null path means the default location under XDG_CONFIG_HOME, which the constructor
            // redirected into this test's folder.
            Options.SaveToXmlFile(opts, null);
            Assert.True(File.Exists(Path.Combine(this.dir, "config", "BrowseWave", "Options.xml")));
            using (MainForm form = new MainForm())
            {
                // Called directly without showing the form; it loads the saved options into the
                // filter check box and combo box.
                Call(form, "MainForm_Load", form, EventArgs.Empty);
                ToolStripCheckBox check = Field<ToolStripCheckBox>(form, "toolStripCheckBoxFilter");
                ToolStripComboBox combo = Field<ToolStripComboBox>(form, "toolStripComboBoxFilter");
                Assert.True(check.Checked);
                Assert.True(combo.Enabled);
                Assert.Equal(@".*\.ns[12]?$", combo.Text);
                Assert.True(combo.Items.Count > 1);
            }
        }
    }
}
