/*
 * Tests three helpers: deep cloning of a Database, the round trip of a Database edited in
 * DatabaseDialog through its saved XML file and back into a station query, and the EMF+ metafile
 * from Clip.OpenPlus. xUnit builds a new instance for each test, so every test gets its own
 * temporary folder, which Dispose removes with all its contents.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using StrongMotion;
using Utility;
using Xunit;

namespace Tests
{
    public class UtilityTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps parallel or repeated runs from sharing a folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "utilitytests_" + Guid.NewGuid().ToString("N"));

        public UtilityTests()
        {
            Directory.CreateDirectory(this.dir);
        }

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        [Fact]
        public void CloneObjectCopyIsIndependent()
        {
            Database source = QueryTests.StationDb("Driver=SQLite3;Database=a.db");
            // The checks below need a deep copy: editing the copy's dictionary must leave the
            // source's entry "st_code".
            Database copy = Tools.CloneObject(source);

            Assert.Equal(source.QueryItems, copy.QueryItems);
            copy.QueryItems["Code"] = "other";
            copy.ConnectionString = "changed";
            copy.RefersDatabase = false;

            Assert.Equal("st_code", source.QueryItems["Code"]);
            Assert.Equal(("Driver=SQLite3;Database=a.db", true), (source.ConnectionString, source.RefersDatabase));
        }

        [Fact]
        public void DatabaseEditedInDialogIsSavedLoadedAndSelects()
        {
            // The connection string points to a database file created inside the temporary folder.
            string conn = QueryTests.CreateDatabase(this.dir);
            Database original = Query.Define("Station");
            // A unique identifier gives a file name that no real profile uses, so the save cannot
            // overwrite one.
            original.Identifier = "UtilityTests_" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrowseWave", original.Identifier + ".xml");

            try
            {
                using (DatabaseDialog dlg = new DatabaseDialog())
                {
                    dlg.Database = original;
                    dlg.Show();
                    ((CheckBox)dlg.Controls["checkBoxRefers"]).Checked = true;
                    dlg.Controls["textBoxConnection"].Text = conn;
                    dlg.Controls["textBoxTable"].Text = "stn";
                    DataGridView grid = (DataGridView)dlg.Controls["dataGridViewItems"];
                    // The grid's first column lists the QueryItems keys in dictionary order, so
                    // the row indexes below map to those keys.
                    Assert.Equal(original.QueryItems.Keys, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                    // Row 1 is left unset, which is why the loaded values read "st_code", "",
                    // "lat", "lon".
                    grid.Rows[0].Cells[1].Value = "st_code";
                    grid.Rows[2].Cells[1].Value = "lat";
                    grid.Rows[3].Cells[1].Value = "lon";
                    ((Button)dlg.Controls["buttonSave"]).PerformClick();

                    // the caller's object stays as it was until it takes the edit (OK)
                    Assert.False(original.RefersDatabase);
                    Assert.Equal("", original.QueryItems["Code"]);

                    Database edited = dlg.Database;
                    // Loading by identifier reads back the file that buttonSave wrote into
                    // ApplicationData.
                    Database loaded = Database.LoadDatabaseFromXmlFile(original.Identifier);

                    Assert.Equal((original.Identifier, true, conn, "stn"), (loaded.Identifier, loaded.RefersDatabase, loaded.ConnectionString, loaded.TableName));
                    Assert.Equal(new[] { "st_code", "", "lat", "lon" }, loaded.QueryItems.Values);
                    Assert.Equal(edited.QueryItems.ToList(), loaded.QueryItems.ToList());
                    // The query runs against the reloaded definition, so the table name and column
                    // mappings saved in the file must be right.
                    Assert.Equal("Osaka", Query.InquireStations(loaded, "st_code='OSK'").Single().Name);
                }
            }
            finally
            {
                // The XML file sits outside the temporary folder, so Dispose does not remove it
                // and it is deleted here.
                File.Delete(file);
            }
            // Once the file is gone, loading by that identifier gives null.
            Assert.Null(Database.LoadDatabaseFromXmlFile(original.Identifier));
        }

        [Fact]
        public void OpenPlusGivesMetafileKeepingTheDrawing()
        {
            using (Form form = new Form())
            {
                Metafile mf = Clip.OpenPlus(form.Handle, new RectangleF(0, 0, 100, 50));
                Assert.Equal(MetafileType.EmfPlusDual, mf.GetMetafileHeader().Type);
                using (Graphics g = Graphics.FromImage(mf))
                using (Pen pen = new Pen(Color.Red, 2f))
                {
                    g.PageUnit = GraphicsUnit.Millimeter;
                    // This draws a horizontal line halfway down the 50-unit height. Disposing the
                    // Graphics ends the recording, so the metafile must not be played back before
                    // then.
                    g.DrawLine(pen, 10f, 25f, 90f, 25f);
                }

                // libgdiplus (Mono) records nothing into metafiles: the playback is checked on Windows only
                if (Type.GetType("Mono.Runtime") == null)
                {
                    using (Bitmap bmp = new Bitmap(200, 100))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.Clear(Color.White);
                            // Playback scales the frame to 200 by 100 pixels. A line at y 25 of 50
                            // lands on row 50, and x 100 falls inside the scaled span of 20 to
                            // 180.
                            g.DrawImage(mf, 0, 0, 200, 100);
                        }
                        Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(100, 50).ToArgb());
                        // Row 20 is above the line, so it keeps the white background.
                        Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(100, 20).ToArgb());
                    }
                }
                Clip.ClosePlus(form.Handle, mf);
            }
        }
    }
}
