/*
 * Main window of a waveform browser. A shell folder tree and a file list pick a recording, and
 * OpenFile reads it into a Record. OpenFile then runs the option-driven preprocessing and database
 * lookups, and DrawWaveforms draws the chosen channels in millimetre units, either into a bitmap
 * for the picture box or into a metafile for the clipboard. The handlers share several display
 * fields: wave type, amplitude step, channel page start and time window. ShowWave reads them on
 * every redraw and then enables or disables the navigation buttons to match. Load must create the
 * filter controls and load options and databases before Shown restores the tree, builds the graph
 * attributes and refreshes the menus. The ignoreUpdate counter lets setup code set control values
 * without their change handlers reloading the list or redrawing.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using GraphTool;
using StrongMotion;
using ShellNamespace;
using Utility;

namespace BrowseWave
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Base of the window title, set in Shown from the executable name, with "[A]" appended in
        /// admin mode; RefreshControls puts the record's display name in front of it.
        /// </summary>
        private string appName = "";
        private string appPath = "";
        /// <summary>
        /// Full path of the selected list item. It is emptied when the selection clears or the file
        /// is closed, and the option dialog handler reopens it when it is non-empty.
        /// </summary>
        private string currentFilename = "";
        /// <summary>
        /// Path of the selected tree node; SaveFormSettings stores it as LastFolder and
        /// RestoreFormSettings compares it with the node it walks to.
        /// </summary>
        private string currentFolder = "";
        /// <summary>
        /// Key shared by rec.DataList, rec.PeakList and axes: "Acc", "Vel" or "Disp". It stays
        /// empty until PrepareGraph sets it when a file is opened.
        /// </summary>
        private string currentWave = "";
        /// <summary>
        /// Child indices from the root down to the selected tree node, root first; joined with "-"
        /// into the NodeIndecs setting so RestoreFormSettings can walk the same path again.
        /// </summary>
        private List<string> nodeIndices = new List<string>();
        /// <summary>
        /// Chooses ShellItem listing (GetShellItems, system icons, ListViewItemComparerSI) or plain
        /// FileInfo listing. Every place that casts a list item's Tag branches on this flag, so the
        /// cast must match the listing that filled the list.
        /// </summary>
        private bool usesShellItem = true;
        /// <summary>
        /// Screen resolution read in Load and used to turn picture box pixels into millimetres as
        /// px * 25.4 / dpi; at 96 dpi a 960-pixel width becomes 254 mm.
        /// </summary>
        private float dpiX = 96.0f;
        private float dpiY = 96.0f;
        /// <summary>
        /// True only while Shown runs UIInit on the tree, so AfterSelect ignores selections made
        /// while the tree is being filled instead of closing the file and reloading the list.
        /// </summary>
        private bool isUpdatingTreeView;

        // Constans for showing waveforms

        private double[] ampValues = new double[]{0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000}; // cm/s/s
        /// <summary>
        /// Layout sizes are in millimetres, because DrawWaveforms sets the page unit to millimetres
        /// before it uses them; the margins bound the plotting area, and the two leg values size
        /// the legend sample line and its padding.
        /// </summary>
        private float legLineLength = 6.0f;
        private float legSpace = 1.0f;
        private float marginLeft = 15.0f;
        private float marginRight = 4.0f;
        private float marginTop = 3.0f;
        private float marginBottom = 10.0f;
        /// <summary>
        /// Vertical gap between channel frames when the waves are stacked rather than overlaid.
        /// </summary>
        private float graphSpace = 3.0f;

        private bool hasViewWave = false;
        private bool isKnownFile = false;
        private bool marksPeak = true;
        /// <summary>
        /// In overlay mode each channel's frame moves down by this fraction of one graph height, so
        /// 0.5 makes neighbouring waves overlap by half.
        /// </summary>
        private float overlayShiftRate = 0.50f;
        /// <summary>
        /// In overlay mode, chooses between Y labels on the full-height outer frame and a separate
        /// vertical axis drawn at single-graph scale.
        /// </summary>
        private bool drawsOverlayFullAxis = true;
        private GraphTool.GridTypes gridType = GraphTool.GridTypes.Major;
        private bool drawsLegend = true;
        private GraphTool.Positions legPosition = GraphTool.Positions.BottomLeft;
        private GraphTool.Positions infoPosition = GraphTool.Positions.TopLeft;

        /// <summary>
        /// Drawing attributes keyed "Axis", "Frame", "Grid", "Legend", "PeakMark" and "Wave0" up to
        /// "Wave" plus plotLineCount - 1, filled by InitGraphSetting in Shown; DrawWaveforms
        /// indexes them directly, so they must exist before the first redraw.
        /// </summary>
        private Dictionary<string, GraphTool.Attribute> attribs = new Dictionary<string, GraphTool.Attribute>();
        /// <summary>
        /// Axes keyed "Time", "Acc", "Vel" and "Disp", created in InitGraphSetting; the wave keys
        /// must match currentWave.
        /// </summary>
        private Dictionary<string, Axis> axes = new Dictionary<string, Axis>();

        /// <summary>
        /// Index into ampValues; the Y axis runs from -ampValues[index] to +ampValues[index], so a
        /// lower index magnifies the waves.
        /// </summary>
        private int ampValueIndex;
        private float areaWidth;
        private float areaHeight;
        private float graphWidth;
        private float graphHeight;
        /// <summary>
        /// Channels drawn per page. OpenFile resets it from PlotWaveCount, or plotLineCount when
        /// that option is zero or less, and it also sets how channels are grouped in the channel
        /// combo box.
        /// </summary>
        private int plotChannelCount = 9;
        /// <summary>
        /// Number of line colours; channel i of a page is drawn with attribute "Wave" + (i %
        /// plotLineCount).
        /// </summary>
        private int plotLineCount = 6;
        /// <summary>
        /// First channel of the current page. The channel combo, Prev and Next keep it a multiple
        /// of plotChannelCount.
        /// </summary>
        private int plotStartChannel;
        /// <summary>
        /// Window start in whole seconds. The related fields hold the window length in whole
        /// seconds (80 by default, matching the Time axis) and the record length in whole seconds,
        /// which bounds forward shifting.
        /// </summary>
        private int plotStartTime;
        private int plotTimeLength = 80;
        private int timeLength;

        // File Information

        private Record rec = new Record();
        /// <summary>
        /// One integration settings object handed to each new Record in OpenFile, so every opened
        /// file uses the same instance.
        /// </summary>
        private IntegSettings integ = new IntegSettings();

        // Options and Database

        Options opts;
        /// <summary>
        /// Start as Query.Define definitions in the constructor; LoadDbSetting replaces them from
        /// XML, and the database dialogs may replace them again. Admin mode uses the detail
        /// databases and Digest, other modes use Event and Station.
        /// </summary>
        Database dbDigest;
        Database dbEvent;
        Database dbEventDetail;
        Database dbStation;
        Database dbStationDetail;

        // Controls

        private const int MAX_FILTERS = 20;
        /// <summary>
        /// Built in code by CreateFilterControls rather than by the designer; InitFilterControls
        /// and the filter handlers assume it has already run.
        /// </summary>
        private ToolStripCheckBox toolStripCheckBoxFilter;
        private ToolStripComboBox toolStripComboBoxFilter;

        // For sorting in ListView
        private ListViewItemComparerSI listViewItemSorterSI;
        /// <summary>
        /// Load creates only the sorter that matches usesShellItem, and ListViewFiles_ColumnClick
        /// sets the column on that same one.
        /// </summary>
        private ListViewItemComparerFI listViewItemSorterFI;

        // Controls don't respond

        private int ignoreUpdate = 0;
        // Window Initialization

        public MainForm()
        {
            // Controls and event wiring come first; the database definitions set next are defaults
            // that Load may replace.
            InitializeComponent();
            InitDatabase();
        }

        /// <summary>
        /// Steps gridType to the next GridTypes value and wraps to the first, treating the values
        /// as numbered from zero in a row; the last value goes back to 0.
        /// </summary>
        private void ChangeGridType()
        {
            int num = (int)this.gridType;
            num++;
            if (num == Enum.GetValues(typeof(GraphTool.GridTypes)).Length)
            {
                num = 0;
            }
            this.ChangeGridType((GraphTool.GridTypes)num);
        }

        /// <summary>
        /// Stores the grid type, redraws, then updates the menu checks and the Grid menu icon.
        /// </summary>
        private void ChangeGridType(GridTypes grd)
        {
            this.gridType = grd;
            this.ShowWave();
            this.SwitchGridMenuChecked(grd);
        }

        /// <summary>
        /// Drops the record and the image, then empties the channel combo (InitControls returns
        /// early once rec is null) and disables the record-dependent menus and the view toolbar.
        /// </summary>
        private void CloseFile()
        {
            this.rec = null;
            this.currentFilename = "";
            this.pictureBox.Image = null;
            this.InitControls();
            this.RefreshControls();
        }

        /// <summary>
        /// Copies the current graph to the clipboard as a vector metafile sized like the picture
        /// box; it does nothing when no record or no channel is loaded.
        /// </summary>
        private void CopyGraphToClipboard()
        {
            if (this.rec == null || this.rec.ChannelCount == 0)
            {
                return;
            }
            
            // Picture box size in millimetres, the unit DrawWaveforms lays out in; 800 px at 96
            // dpi gives 211.7 mm.
            float width = pictureBox.Size.Width * 25.4f / dpiX;
            float height = pictureBox.Size.Height * 25.4f / dpiY;
            RectangleF frame = new RectangleF(0, 0, width, height);
            // Clip.OpenPlus gets the window handle and the millimetre frame and returns the
            // metafile drawn below; Clip.ClosePlus is called only after the using block has
            // disposed the Graphics.
            Metafile img = Clip.OpenPlus(this.Handle, frame);
            using (Graphics g = Graphics.FromImage(img))
            {
                // DrawWaveforms sets millimetres itself as well; resetting to Display afterwards
                // leaves the Graphics as it started.
                g.PageUnit = GraphicsUnit.Millimeter;
                this.DrawWaveforms(g, this.currentWave);
                g.PageUnit = GraphicsUnit.Display;
            }
            Clip.ClosePlus(this.Handle, img);
        }

        /// <summary>
        /// Adds a filter check box and an editable 200-pixel filter combo to the end of the File
        /// toolbar and wires their handlers; Load calls it once, before InitFilterControls fills
        /// them.
        /// </summary>
        private void CreateFilterControls()
        {
            // controls in File ToolStrip

            this.toolStripCheckBoxFilter = new ToolStripCheckBox();
            this.toolStripCheckBoxFilter.Name = "toolStripCheckBoxFilter";
            this.toolStripCheckBoxFilter.Font = this.Font;
            this.toolStripCheckBoxFilter.AutoSize = true;
            this.toolStripCheckBoxFilter.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.toolStripCheckBoxFilter.Text = global::BrowseWave.Properties.Resources.ToolStripCheckBoxFilterText;
            this.toolStripCheckBoxFilter.ToolTipText = global::BrowseWave.Properties.Resources.ToolStripCheckBoxFilterToolTip;
            this.toolStripCheckBoxFilter.CheckedChanged += new System.EventHandler(this.ToolStripCheckBoxFilter_CheckedChanged);
            this.toolStripFile.Items.Add(toolStripCheckBoxFilter);

            this.toolStripComboBoxFilter = new ToolStripComboBox();
            this.toolStripComboBoxFilter.Name = "toolStripComboBoxFilter";
            this.toolStripComboBoxFilter.Font = this.Font;
            this.toolStripComboBoxFilter.AutoSize = false;
            this.toolStripComboBoxFilter.Width = 200;
            this.toolStripComboBoxFilter.ToolTipText = global::BrowseWave.Properties.Resources.ToolStripComboBoxFilterToolTip;
            this.toolStripComboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.ToolStripComboBoxFilter_SelectedIndexChanged);
            this.toolStripComboBoxFilter.Validated += new System.EventHandler(this.ToolStripComboBoxFilter_Validated);
            this.toolStripComboBoxFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ToolStripComboBoxFilter_KeyDown);
            this.toolStripFile.Items.Add(toolStripComboBoxFilter);
        }

        /// <summary>
        /// Writes the record's start time and station, plus event text when the event has info,
        /// into the plotting area at infoPosition; ShowWave calls it only in admin mode.
        /// </summary>
        private void DrawInfo(Graphics g)
        {
            // The frame is inset 0.25 mm on every side of the margin-bounded area.
            RectangleF frame = new RectangleF(this.marginLeft + 0.25f, this.marginTop + 0.25f, this.areaWidth - 0.5f, this.areaHeight - 0.5f);

            // Station code is added only when present; an empty station name is shown with a fixed
            // placeholder.
            string info = this.rec.StartTime.ToString("yyyy/MM/dd HH:mm:ss") + " at ";
            if (this.rec.Station.Code.Length > 0)
            {
                info += this.rec.Station.Code + ": ";
            }
            info += this.rec.Station.Name.Length > 0 ? this.rec.Station.Name : "(unkown)";
            if (this.rec.Event != null && this.rec.Event.HasInfo)
            {
                info += Environment.NewLine + this.rec.Event.ToString();
            }
            Plot.PlotMessage(g, frame, info, infoPosition);
        }
        /// <summary>
        /// Draws one page of channels for the given wave type into g in millimetres, using the
        /// current amplitude step, time window and channel page. The overlay option chooses between
        /// stacked frames and waves shifted inside one shared frame.
        /// </summary>
        private void DrawWaveforms(Graphics g, string type)
        {
            g.PageUnit = GraphicsUnit.Millimeter;
            float width = pictureBox.Size.Width * 25.4f / dpiX;
            float height = pictureBox.Size.Height * 25.4f / dpiY;
            this.graphWidth = width - this.marginLeft - this.marginRight;
            this.areaWidth = this.graphWidth;
            this.areaHeight = height - this.marginTop - this.marginBottom;
            // Overlay: n graphs each shifted by rate * height must fit the area, so height = area
            // / (1 + (n - 1) * rate); with 9 channels, rate 0.5 and a 100 mm area each graph is 20
            // mm tall.
            if (this.opts.OverlaysWave)
            {
                this.graphHeight = this.areaHeight / (1 + (this.plotChannelCount - 1) * this.overlayShiftRate);
            }
            else
            {
                // Stacked: n frames with n - 1 gaps; with 9 channels, a 3 mm gap and a 100 mm
                // area, (100 - 24) / 9 gives about 8.44 mm each.
                this.graphHeight = (this.areaHeight - this.graphSpace * (this.plotChannelCount - 1)) / this.plotChannelCount;
            }
            Plot.Left = this.marginLeft;
            Plot.Top = this.marginTop;
            Plot.Width = this.graphWidth;
            this.axes["Time"].Min = this.plotStartTime;
            this.axes["Time"].Max = this.plotStartTime + this.plotTimeLength;
            Plot.XAxis = this.SetTicksForTimeAxis(this.axes["Time"], this.graphWidth);
            Plot.YAxis = this.axes[type];
            Plot.YAxis.Max = this.ampValues[this.ampValueIndex];
            Plot.YAxis.Min = -Plot.YAxis.Max;
            Plot.YAxis.MajorTick = Plot.YAxis.Max;
            Plot.GridType = this.gridType;
            Plot.Interval = 2;
            // Millimetres per sample across the window; with a 200 mm graph, 0.01 s sampling and
            // an 80 s window this is 0.025 mm.
            double division = this.graphWidth * this.rec.TimeInterval / (this.axes["Time"].Max - this.axes["Time"].Min);
            // Samples per 0.05 mm, kept between 1 and 4; the 0.025 mm example gives 2.
            Plot.Interval = (int)(0.050 / division);
            if (Plot.Interval < 1)
            {
                Plot.Interval = 1;
            }
            if (Plot.Interval > 4)
            {
                Plot.Interval = 4;
            }
            Plot.XAxis = this.SetTicksForTimeAxis(this.axes["Time"], this.graphWidth);
            // First sample in the window: a 40 s start at 100 Hz gives step 4000.
            int startStep = (int)(this.axes["Time"].Min * this.rec.SampleFreq);
            // The window end is capped at the record end; with a 120 s end, 100 Hz and 10000
            // steps, Steps = 10000 - 4000 = 6000.
            Plot.Steps = Math.Min((int)(this.axes["Time"].Max * this.rec.SampleFreq), this.rec.StepCount) - startStep;
            Plot.YData = new double[Plot.Steps];
            Legend legend = new Legend();
            if (this.opts.OverlaysWave)
            {
                // Frame of full range

                Plot.Height = this.areaHeight;
                // The shared frame's lower limit drops by the axis range times (n - 1) * rate, so
                // one frame covers every shifted wave below the first.
                Plot.YAxis.Min = this.axes[type].Min - (this.axes[type].Max - this.axes[type].Min) * ((this.plotChannelCount - 1) * this.overlayShiftRate);
                Plot.HasYLabel = this.drawsOverlayFullAxis;
                Plot.PlotFrame(g, false);
            }

            // Plot waveforms

            Plot.Height = this.graphHeight;
            // Each wave is drawn against the symmetric single-graph range again after the
            // full-range frame used a lower minimum.
            Plot.YAxis.Min = -Plot.YAxis.Max;
            // With overlay and no full-range labels, one vertical axis is drawn at single-graph
            // scale with the grid turned off for that call; the grid setting is put back
            // afterwards.
            if (this.opts.OverlaysWave && !this.drawsOverlayFullAxis)
            {
                GraphTool.GridTypes bkGrid = Plot.GridType;
                Plot.GridType = GridTypes.None;

                Plot.HasYLabel = true;
                Plot.PlotVerticalAxis(g);

                Plot.GridType = bkGrid;
            }
            for (int i = 0; i < this.plotChannelCount; i++)
            {
                int ch = i + this.plotStartChannel;
                if (ch < this.rec.ChannelCount)
                {
                    // Draw Frame

                    if (!this.opts.OverlaysWave)
                    {
                        // Only the bottom frame of a page, or the frame of the last channel,
                        // carries time labels.
                        Plot.HasXLabel = i == this.plotChannelCount - 1 || ch == this.rec.ChannelCount - 1;
                        Plot.PlotFrame(g, false);
                    }
                    // Colours repeat every plotLineCount channels within a page.
                    string lineChar = "Wave" + (i % this.plotLineCount).ToString();
                    Plot.Attribute = attribs[lineChar];
                    Array.Copy(this.rec.DataList[type][ch], startStep, Plot.YData, 0, Plot.Steps);
                    Plot.PlotTimeHistory(g, this.rec.TimeInterval);
                    // The peak mark is drawn only when its time (step index times TimeInterval)
                    // falls inside the visible X range.
                    if (this.marksPeak && this.rec.PeakList.ContainsKey(type))
                    {
                        double at = this.rec.PeakList[type][ch].At * this.rec.TimeInterval;
                        if (at >= Plot.XAxis.Min && at <= Plot.XAxis.Max)
                        {
                            Plot.MarkAttribute = this.attribs["PeakMark"];
                            Plot.PlotMark(g, at, this.rec.PeakList[type][ch].Value);
                        }
                    }
                    string lblLegend = this.rec.Channels[ch].Label;
                    // The legend value is taken from currentWave's peak list and formatted by
                    // ValueWithUnit.
                    lblLegend += " (" + this.ValueWithUnit(this.rec.PeakList[this.currentWave][ch].Value, Plot.YAxis.Unit) + ")";
                    if (this.opts.OverlaysWave)
                    {
                        // Legend for Waveform

                        legend.Attributes.Add(attribs[lineChar]);
                        legend.Labels.Add(lblLegend);

                        // Each overlaid wave starts rate * graphHeight below the previous one;
                        // stacked frames move down by a full height plus graphSpace.
                        Plot.Top += this.graphHeight * this.overlayShiftRate;
                    }
                    else
                    {
                        // Labels of Waveform

                        legend = new Legend();
                        legend.HasFrame = false;
                        legend.LineLength = 0;
                        legend.Space = this.legSpace;
                        legend.Position = GraphTool.Positions.CenterRight;
                        legend.Labels.Add(lblLegend);
                        Plot.Legend = legend;
                        Plot.PlotLegend(g);
                        Plot.Top += this.graphHeight + this.graphSpace;
                    }
                }
            }
            // Overlay mode collects one legend across all channels and draws it once, framed, over
            // the full area.
            if (this.opts.OverlaysWave && this.drawsLegend)
            {
                Plot.Top = this.marginTop;
                Plot.Height = this.areaHeight;
                legend.HasFrame = true;
                legend.LineLength = this.legLineLength;
                legend.Space = this.legSpace;
                legend.Position = this.legPosition;
                Plot.Legend = legend;
                Plot.PlotLegend(g);
            }
        }

        /// <summary>
        /// Runs on user selection of a folder: closes the open file, records the path to the node
        /// for the next start, and reloads the file list.
        /// </summary>
        private void ExplorerTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.isUpdatingTreeView)
            {
                return;
            }

            this.CloseFile();

            TreeNode node = this.explorerTreeView.SelectedNode;
            ShellItem shItem = (ShellItem)node.Tag;
            this.currentFolder = shItem.Path;

            // log for redisplay

            this.nodeIndices.Clear();
            // Indices are gathered from the node up to the root and then reversed; a node at index
            // 2 under parent 0 under root 0 gives [0, 0, 2], later saved as "0-0-2".
            this.nodeIndices.Add(node.Index.ToString());
            for (int i = node.Level; i > 0; i--)
            {
                node = node.Parent;
                this.nodeIndices.Add(node.Index.ToString());
            }
            this.nodeIndices.Reverse();

            // Update ListView

            this.ShowStatusMessage(string.Format(Properties.Resources.StatusFolderSelected, shItem.ToString()));
            this.RefreshListView();
        }

        /// <summary>
        /// Formats a size using the largest unit of at least 1 (KB, MB, GB, TB), rounding half up:
        /// 1536 bytes gives (1536 + 512) / 1024 = 2 KB, and 1,572,864 bytes gives 2 MB. Zero or
        /// negative sizes give an empty string.
        /// </summary>
        private string FileSizeToString(long size)
        {
            long kb = 1024;
            long mb = kb * kb;
            long gb = mb * kb;
            long tb = gb * kb;

            if (size <= 0)
            {
                return "";
            }

            if (tb <= size)
            {
                return string.Format("{0:#,#} TB", (size + tb / 2) / tb);
            }

            if (gb <= size)
            {
                return string.Format("{0:#,#} GB", (size + gb / 2) / gb);
            }

            if (mb <= size)
            {
                return string.Format("{0:#,#} MB", (size + mb / 2) / mb);
            }

            return string.Format("{0:#,0} KB", (size + kb / 2) / kb);
        }

        /// <summary>
        /// Returns the first ampValues index whose value is strictly greater than |val|, or the
        /// last index if none is: 37 gives 8 (50), 50 gives 9 (100), and 6000 gives 14 (5000).
        /// </summary>
        private int FindAmpIndex(double val)
        {
            val = Math.Abs(val);
            int index = 0;
            for (; index < ampValues.Length - 1; index++)
            {
                if (this.ampValues[index] > val)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Fills the list from the selected folder with System.IO, sorted by name; a folder that
        /// does not exist leaves the list as it was.
        /// </summary>
        private void GetFileInfos()
        {
            ShellItem shItem = (ShellItem)this.explorerTreeView.SelectedNode.Tag;
            this.currentFolder = shItem.Path;

            if (!Directory.Exists(this.currentFolder))
            {
                return;
            }

            this.listViewFiles.Items.Clear();
            this.Cursor = Cursors.WaitCursor;
            try
            {
                DirectoryInfo di = new DirectoryInfo(this.currentFolder);
                FileInfo[] files = di.GetFiles();
                Array.Sort<FileInfo>(files, (x, y) => x.Name.CompareTo(y.Name));
                foreach (FileInfo fi in files)
                {
                    // The filter is a case-insensitive regular expression matched against the file
                    // name, applied only when filtering is on.
                    if (!this.opts.UsesFileFilter || Regex.IsMatch(fi.Name, this.opts.FileFilter, RegexOptions.IgnoreCase))
                    {
                        ListViewItem item = new ListViewItem();
                        item.Text = fi.Name;
                        item.SubItems.Add(fi.LastWriteTime.ToUniversalTime().ToString("G"));
                        item.SubItems.Add(string.Format("{0:#,#} bytes", fi.Length));
                        item.Tag = fi;
                        this.listViewFiles.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.MsgBoxTitleError, MessageBoxButtons.OK);
            }
            // The cursor is reset after the catch, so a failed listing still restores it; items
            // added before the failure stay in the list.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Fills the list from the selected tree node's ShellItem. Each file that passes the filter
        /// shows its system icon index, UTC write time and size, and keeps the ShellItem in Tag.
        /// </summary>
        private void GetShellItems()
        {
            // Get selected ShellItem
            ShellItem shItem = (ShellItem)this.explorerTreeView.SelectedNode.Tag;
            if (shItem != null && shItem.IsFolder)
            {
                List<ShellItem> listItems;
                this.listViewFiles.Items.Clear();
                try
                {
                    // An error while listing shows a message and returns before the wait cursor is
                    // set, leaving the list empty.
                    listItems = shItem.GetSubItems(false);
                }
                catch (FileNotFoundException fex)
                {
                    MessageBox.Show(fex.Message);
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.MsgBoxTitleError, MessageBoxButtons.OK);
                    return;
                }
                listItems.Sort((x, y) => x.FileName.CompareTo(y.FileName));
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    foreach (ShellItem item in listItems)
                    {
                        if (!item.IsFolder)
                        {
                            if (!this.opts.UsesFileFilter || Regex.IsMatch(item.FileName, this.opts.FileFilter, RegexOptions.IgnoreCase))
                            {
                                // Called on each matching item before its write time and size are
                                // read.
                                shItem.GetData(item);
                                ListViewItem li = new ListViewItem();
                                li.Text = item.FileName;
                                li.ImageIndex = item.IconIndex;
                                li.SubItems.Add(item.LastWriteTime.ToUniversalTime().ToString("G"));
                                li.SubItems.Add(string.Format("{0:#,#} bytes", item.FileSize));
                                li.Tag = item;
                                this.listViewFiles.Items.Add(li);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.MsgBoxTitleError, MessageBoxButtons.OK);
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the small icons of shell32.dll into a new ImageList, or returns null when the file
        /// is missing. ExtractIconEx with index -1 and null arrays returns the icon count, which
        /// sizes the handle arrays for the second call.
        /// </summary>
        private ImageList GetShellSmallIcons()
        {
            string sys = System.IO.Path.Combine(Environment.SystemDirectory, "shell32.dll");
            if (File.Exists(sys))
            {
                uint iconCount = WindowsAPI.ExtractIconEx(sys, -1, null, null, 0);
                IntPtr[] largeIcons = new IntPtr[iconCount];
                IntPtr[] smallIcons = new IntPtr[iconCount];
                uint num = WindowsAPI.ExtractIconEx(sys, 0, smallIcons, largeIcons, iconCount);
                ImageList imgList = new ImageList();
                for (int i = 0; i < num; i++)
                {
                    System.Drawing.Icon icon = Icon.FromHandle(smallIcons[i]);
                    imgList.Images.Add(icon);
                }

                return imgList;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the channel combo with one entry per page of plotChannelCount channels and
        /// selects the current page. The combo is emptied first, so with no data it stays empty.
        /// </summary>
        private void InitControls()
        {
            this.toolStripComboBoxChan.Items.Clear();
            if (this.rec == null || !this.rec.HasData)
            {
                return;
            }
            // Setting SelectedIndex below would otherwise make the combo handler redraw during
            // setup.
            ignoreUpdate++;

            // Page count rounded up: 18 channels at 6 per page give 17 / 6 + 1 = 3; 7 channels at
            // 3 per page also give 3, and the last page lists only channel 6.
            int divNum = (this.rec.ChannelCount - 1) / this.plotChannelCount + 1;
            for (int i = 0; i < divNum; i++)
            {
                int ch = i * this.plotChannelCount;
                string label = this.rec.Channels[ch].Label;
                // Small pages list every label joined by commas; larger pages show "first to
                // last", with last clipped to the final channel.
                if (this.plotChannelCount <= 3)
                {
                    for (int j = 1; j < this.plotChannelCount; j++)
                    {
                        if (ch + j < this.rec.ChannelCount)
                        {
                            label += ", " + this.rec.Channels[ch + j].Label;
                        }
                    }
                }
                else
                {
                    int ch1 = Math.Min(ch + this.plotChannelCount, this.rec.ChannelCount) - 1;
                    label += " to " + this.rec.Channels[ch1].Label;
                }
                this.toolStripComboBoxChan.Items.Add(label);
            }
            this.UpdateDropDownWidth(this.toolStripComboBoxChan);
            // plotStartChannel is a multiple of plotChannelCount, so this is the page index.
            this.toolStripComboBoxChan.SelectedIndex = this.plotStartChannel / this.plotChannelCount;
            // A single page leaves nothing to choose, so the combo is disabled.
            this.toolStripComboBoxChan.Enabled = divNum > 1;

            ignoreUpdate--;
        }

        /// <summary>
        /// Default database definitions by name; LoadDbSetting may replace them with ones loaded
        /// from XML.
        /// </summary>
        private void InitDatabase()
        {
            this.dbStation = Query.Define("Station");
            this.dbEvent = Query.Define("Event");
            this.dbStationDetail = Query.Define("StationDetail");
            this.dbEventDetail = Query.Define("EventDetail");
            this.dbDigest = Query.Define("Digest");
        }

        /// <summary>
        /// Seeds a default list of seven regular-expression filters when options hold none, copies
        /// the list into the filter combo, and shows the saved filter state.
        /// </summary>
        private void InitFilterControls()
        {
            if (this.opts.FileFilters == null || this.opts.FileFilters.Count == 0)
            {
                List<string> filters = new List<string>
                {
                    @".*\.ac$",
                    @".*\.md$|.*\.smc$|.*\.t3w$|.*\.dbl$|.*\.evt$|.*\.dat$",
                    @".*\.ew[12]?$|.*\.ns[12]?$|.*\.ud[12]?$",
                    @".*\.v[12][ac]?$|.*\.smc$|.*\.raw$|.*\.at2$",
                    @"[0-9A-Z][0-9A-C][0-9]{6}\.[0-9A-F]{3}$",
                    @"[0-9A-Z][0-9A-C][0-9]{6}_.+\.csv$",
                    @"[0-9]{14}_.+\.csv$",
                };
                this.opts.FileFilters = filters;
            }

            this.toolStripComboBoxFilter.Items.Clear();
            foreach (string item in this.opts.FileFilters)
            {
                this.toolStripComboBoxFilter.Items.Add(item);
            }
            this.UpdateDropDownWidth(this.toolStripComboBoxFilter);
            // Setting Checked and Text would otherwise fire handlers that reload the file list.
            ignoreUpdate++;
            this.toolStripCheckBoxFilter.Checked = this.opts.UsesFileFilter;
            this.toolStripComboBoxFilter.Enabled = this.opts.UsesFileFilter;
            this.toolStripComboBoxFilter.Text = this.opts.FileFilter;
            ignoreUpdate--;
        }

        /// <summary>
        /// Builds the four axes and the fixed line attributes and hands the attributes to Plot;
        /// Shown calls it once, and DrawWaveforms depends on every key created here.
        /// </summary>
        private void InitGraphSetting()
        {
            // Time: s

            axes["Time"] = new Axis(0, 80, 0, 0, "Time", "s", false, true, true, false);

            // acceleration: cm/s^2

            axes["Acc"] = new Axis(-1000, 1000, 0, 0, "Acc.", "cm/s²", false, false, true, false);

            // velocity: cm/s

            axes["Vel"] = new Axis(-200, 200, 0, 0, "Vel.", "cm/s", false, false, true, false);

            // displacement: cm

            axes["Disp"] = new Axis(-50, 50, 0, 0, "Disp.", "cm", false, false, true, false);
            // Widths are in page units, which are millimetres while DrawWaveforms draws; the
            // legend fill is white at alpha 153.
            attribs["Axis"] = new GraphTool.Attribute(0.2f, System.Drawing.Drawing2D.DashStyle.Solid, Color.DimGray, Color.Transparent);
            attribs["Frame"] = new GraphTool.Attribute(0.3f, System.Drawing.Drawing2D.DashStyle.Solid, Color.Black, Color.Transparent);
            attribs["Grid"] = new GraphTool.Attribute(0.2f, System.Drawing.Drawing2D.DashStyle.Solid, Color.LightGray, Color.Transparent);
            attribs["Legend"] = new GraphTool.Attribute(0.2f, System.Drawing.Drawing2D.DashStyle.Solid, Color.DimGray, Color.FromArgb(153, Color.White));
            attribs["PeakMark"] = new GraphTool.Attribute(0.1f, System.Drawing.Drawing2D.DashStyle.Solid, Color.DimGray, Color.Transparent, MarkTypes.Circle, 1.0f);
            InitWaveLines();
            Plot.Left = marginLeft;
            Plot.Top = marginTop;
            Plot.GridType = this.gridType;
            Plot.AxisAttribute = attribs["Axis"];
            Plot.LegendAttribute = attribs["Legend"];
            Plot.GridAttribute = attribs["Grid"];
            Plot.FrameAttribute = attribs["Frame"];
            Plot.MarkAttribute = attribs["PeakMark"];
        }

        /// <summary>
        /// Creates the "Wave" colour attributes, one per plotLineCount line, skipping keys that
        /// already exist so earlier entries are kept.
        /// </summary>
        private void InitWaveLines()
        {
            int maxNeutral = 255;
            int minNeutral = 37;
            for (int i = 0; i < this.plotLineCount; i++)
            {
                int neutral = maxNeutral - minNeutral * (i / 3);
                if (neutral < 100)
                {
                    neutral = maxNeutral;
                }
                int complement = maxNeutral - neutral;
                switch (i % 3)
                {
                    case 0:
                        if (!attribs.ContainsKey("Wave" + i.ToString()))
                        {
                            attribs["Wave" + i.ToString()] = new GraphTool.Attribute(0.3f, System.Drawing.Drawing2D.DashStyle.Solid, Color.FromArgb(255, neutral, complement, complement), Color.Transparent);
                        }
                        break;
                    case 1:
                        if (!attribs.ContainsKey("Wave" + i.ToString()))
                        {
                            attribs["Wave" + i.ToString()] = new GraphTool.Attribute(0.3f, System.Drawing.Drawing2D.DashStyle.Solid, Color.FromArgb(255, complement, complement, neutral), Color.Transparent);
                        }
                        break;
                    case 2:
                        if (!attribs.ContainsKey("Wave" + i.ToString()))
                        {
                            attribs["Wave" + i.ToString()] = new GraphTool.Attribute(0.3f, System.Drawing.Drawing2D.DashStyle.Solid, Color.FromArgb(255, neutral, complement, neutral), Color.Transparent);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up events for the record's start time in the event database for the current mode.
        /// It asks the user to choose when several match and attaches the choice to the record; no
        /// match leaves the record's event unchanged.
        /// </summary>
        private void InquireEventToDatabase()
        {
            if (this.opts.IsAdminMode)
            {
                // Query Event from Event detail database

                if (this.dbEventDetail != null && this.dbEventDetail.RefersDatabase)
                {
                    List<EventDetail> events = Query.InquireEventDetails(this.dbEventDetail, this.rec.StartTime);
                    int selNum = 0;
                    if (events.Count > 1)
                    {
                        using (ItemSelector sel = new ItemSelector())
                        {
                            sel.Message = string.Format(Properties.Resources.SelMsgEvents, events.Count);
                            List<string> itemLabels = new List<string>();
                            foreach (EventDetail ev1 in events)
                            {
                                itemLabels.Add(ev1.ToString());
                            }
                            selNum = sel.ShowDialog(itemLabels);
                        }
                    }
                    // In admin mode the same detail object becomes both Event and EventDetail,
                    // with its info and detail flags set.
                    if (events.Count > 0)
                    {
                        this.rec.Event = events[selNum];
                        this.rec.Event.HasInfo = true;
                        this.rec.EventDetail = events[selNum];
                        this.rec.EventDetail.HasInfo = true;
                        this.rec.EventDetail.HasDetail = true;
                    }
                }
            }
            else
            {
                // Query Event from Event database

                if (this.dbEvent != null && this.dbEvent.RefersDatabase)
                {
                    List<Event> events = Query.InquireEvents(this.dbEvent, this.rec.StartTime);
                    int selNum = 0;
                    if (events.Count > 1)
                    {
                        using (ItemSelector sel = new ItemSelector())
                        {
                            sel.Message = string.Format(Properties.Resources.SelMsgEvents, events.Count);
                            List<string> itemLabels = new List<string>();
                            foreach (Event ev1 in events)
                            {
                                itemLabels.Add(ev1.ToString());
                            }
                            selNum = sel.ShowDialog(itemLabels);
                        }
                    }
                    if (events.Count > 0)
                    {
                        this.rec.Event = events[selNum];
                        this.rec.Event.HasInfo = true;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the record's station in the station database for the current mode and replaces
        /// the record's station with the match, asking the user when several match. No code, or no
        /// match, leaves the station as read from the file.
        /// </summary>
        private void InquireStationToDatabase()
        {
            if (this.opts.IsAdminMode)
            {
                // Query Station from Station Detail database

                if (this.dbStationDetail != null && this.dbStationDetail.RefersDatabase)
                {
                    string cond;
                    List<StationDetail> dets = new List<StationDetail>();
                    if (this.rec.Station.Code.Length > 0)
                    {
                        // For the four file types listed, the station code is matched against the
                        // Identifier column; all other types match the Code column.
                        switch (this.rec.FileType)
                        {
                            case Record.FileTypes.Evt:
                            case Record.FileTypes.WinLs:
                            case Record.FileTypes.WinKgc:
                            case Record.FileTypes.Win32:
                                // Single quotes in the code are doubled so the value stays inside
                                // the quoted SQL literal.
                                cond = this.dbStationDetail.QueryItems["Identifier"] + "='" + this.rec.Station.Code.Replace("'", "''") + "'";
                                dets = Query.InquireStationDetails(this.dbStationDetail, cond);
                                break;
                            default:
                                cond = this.dbStationDetail.QueryItems["Code"] + "='" + this.rec.Station.Code.Replace("'", "''") + "'";
                                dets = Query.InquireStationDetails(this.dbStationDetail, cond);
                                break;
                        }
                    }
                    int selNum = 0;
                    if (dets.Count > 1)
                    {
                        using (ItemSelector sel = new ItemSelector())
                        {
                            sel.Message = string.Format(Properties.Resources.SelMsgStations, dets.Count);
                            List<string> itemLabels = new List<string>();
                            foreach (StationDetail det1 in dets)
                            {
                                itemLabels.Add(det1.ToString());
                            }
                            selNum = sel.ShowDialog(itemLabels);
                        }
                    }
                    if (dets.Count > 0)
                    {
                        this.rec.Station = dets[selNum];
                        this.rec.Station.HasInfo = true;
                        this.rec.StationDetail = dets[selNum];
                        this.rec.StationDetail.HasInfo = true;
                        this.rec.StationDetail.HasDetail = true;
                        // The option overrides the database azimuth (formatted to three digits, so
                        // 5 becomes "005") and instrument before MakeChannelLabels reads the
                        // azimuth.
                        if (this.opts.SetsInstAzim)
                        {
                            this.rec.StationDetail.Azimuth = this.opts.Azimuth.ToString("000");
                            this.rec.StationDetail.Insturument = this.opts.Instrument;
                        }
                        this.MakeChannelLabels();
                    }
                }
            }
            else
            {
                // Query Station from Station database
                
                if (this.dbStation != null && this.dbStation.RefersDatabase)
                {
                    List<Station> stations = new List<Station>();
                    string basecon = this.dbStation.QueryItems["Code"] + "='";
                    // Outside admin mode a station code given in options takes priority over the
                    // one read from the file; with neither, no query runs.
                    if (this.opts.SpecifiesStationCode && this.opts.StationCode.Length > 0)
                    {
                        basecon += this.opts.StationCode.Replace("'", "''") + "'";
                        stations = Query.InquireStations(this.dbStation, basecon);
                    }
                    else if (this.rec.Station.Code.Length > 0)
                    {
                        basecon += this.rec.Station.Code.Replace("'", "''") + "'";
                        stations = Query.InquireStations(this.dbStation, basecon);
                    }
                    int selNum = 0;
                    if (stations.Count > 1)
                    {
                        using (ItemSelector sel = new ItemSelector())
                        {
                            sel.Message = string.Format(Properties.Resources.SelMsgStations, stations.Count);
                            List<string> itemLabels = new List<string>();
                            foreach (Station stn in stations)
                            {
                                itemLabels.Add(stn.ToString());
                            }
                            selNum = sel.ShowDialog(itemLabels);
                        }
                    }
                    if (stations.Count > 0)
                    {
                        this.rec.Station = stations[selNum];
                        this.rec.Station.HasInfo = true;
                    }
                }
			}
        }

        /// <summary>
        /// Return opens the selected file, just as double-clicking does.
        /// </summary>
        private void ListViewFiles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.OpenFile(this.currentFilename);
            }
        }

        /// <summary>
        /// Tracks the selected file, shows its detected type in the status bar, and enables Open
        /// only for recognised types; OpenFile also needs isKnownFile set here.
        /// </summary>
        private void ListViewFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listViewFiles.SelectedItems.Count == 0)
            {
                this.ShowStatusMessage("");
                this.isKnownFile = false;
                this.currentFilename = "";
                this.toolStripMenuItemOpen.Enabled = false;
                return;
            }

            if (this.usesShellItem)
            {
                ShellItem item = (ShellItem)this.listViewFiles.SelectedItems[0].Tag;
                this.currentFilename = item.Path;
            }
            else
            {
                FileInfo item = (FileInfo)this.listViewFiles.SelectedItems[0].Tag;
                this.currentFilename = item.FullName;
            }
            
            Record.FileTypes type = Record.CheckFileType(this.currentFilename);
            this.ShowStatusMessage(string.Format(Properties.Resources.StatusFileSelected, this.currentFilename, Record.FileTypeDesc(type)));
            // Unknown and Text files cannot be opened; every other detected type can.
            switch (type)
            {
                case Record.FileTypes.Unknown:
                case Record.FileTypes.Text:
                    this.isKnownFile = false;
                    this.toolStripMenuItemOpen.Enabled = false;
                    break;
                default:
                    this.isKnownFile = true;
                    this.toolStripMenuItemOpen.Enabled = true;
                    break;
            }
            // Changing Enabled fires ToolStripMenuItemOpen_EnabledChanged, which keeps the toolbar
            // Open button in step.
            this.toolStripMenuItemOpen.Enabled = this.isKnownFile;
        }

        /// <summary>
        /// Replaces the default database definitions for the current mode with XML-loaded ones; a
        /// failed load (null) keeps the default.
        /// </summary>
        private void LoadDbSetting()
        {
            if (this.opts.IsAdminMode)
            {
                Database db = Database.LoadDatabaseFromXmlFile("EventDetail");
                if (db != null)
                {
                    this.dbEventDetail = db;
                }
                db = Database.LoadDatabaseFromXmlFile("StationDetail");
                if (db != null)
                {
                    this.dbStationDetail = db;
                }
                db = Database.LoadDatabaseFromXmlFile("Digest");
                if (db != null)
                {
                    this.dbDigest = db;
                }
            }
            else
            {
                Database db = Database.LoadDatabaseFromXmlFile("Event");
                if (db != null)
                {
                    this.dbEvent = db;
                }
                db = Database.LoadDatabaseFromXmlFile("Station");
                if (db != null)
                {
                    this.dbStation = db;
                }
            }
        }

        /// <summary>
        /// Falls back to default Options when nothing can be loaded from XML.
        /// </summary>
        private void LoadOptions()
        {
            this.opts = Options.LoadFromXmlFile(null);
            if (this.opts == null)
            {
                this.opts = new Options();
            }
        }

        /// <summary>
        /// Holding Shift while closing skips saving the window layout, just as Shift at startup
        /// ignores saved options.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
            {
                this.SaveFormSettings();
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these keys before the focused control: Backspace and
        /// Shift+Space page backward, Space pages forward, and SuppressKeyPress keeps the key from
        /// reaching that control.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    this.ShiftTimeAxis(-1);
                    e.SuppressKeyPress = true;
                    break;

                case Keys.Space:
                    int dir = (e.Modifiers & Keys.Shift) == Keys.Shift ? -1 : 1;
                    this.ShiftTimeAxis(dir);
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        /// <summary>
        /// Order matters: the filter controls must exist before InitFilterControls, options must
        /// exist before ProcessArgs changes them, and LoadDbSetting must come after ProcessArgs
        /// because it branches on IsAdminMode.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Load settings of application

            bool isShiftKeyDown = (Control.ModifierKeys & Keys.Shift) == Keys.Shift; // ignore previous settings

            this.CreateFilterControls();
            if (isShiftKeyDown)
            {
                this.opts = new Options();
            }
            else
            {
                this.LoadOptions();
            }
            // Command-line flags override the admin mode from loaded options.
            this.ProcessArgs();
            if (!isShiftKeyDown)
            {
                // With Shift held, the Query.Define defaults from the constructor are kept.
                this.LoadDbSetting();
            }
            this.InitFilterControls();
            if (this.usesShellItem)
            {
                this.listViewItemSorterSI = new ListViewItemComparerSI();
                this.listViewFiles.ListViewItemSorter = listViewItemSorterSI;
            }
            else
            {
                this.listViewItemSorterFI = new ListViewItemComparerFI();
                this.listViewFiles.ListViewItemSorter = listViewItemSorterFI;
            }
            // Captured once here; DrawWaveforms and CopyGraphToClipboard use these values to size
            // the graph in millimetres.
            using (Graphics g = this.CreateGraphics())
            {
                this.dpiX = g.DpiX;
                this.dpiY = g.DpiY;
            }
        }

        /// <summary>
        /// Fills the tree with AfterSelect muted, then restores layout and the last folder. That
        /// selection fires AfterSelect normally and loads the file list. It then builds the graph
        /// attributes and sets the title, refreshing the menus last so the title includes appName.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            this.isUpdatingTreeView = true;
            this.explorerTreeView.UIInit();
            this.isUpdatingTreeView = false;

            // Restore The Previous Window Size and Location

            this.RestoreFormSettings();
            if (this.usesShellItem)
            {
                // The shell image list supplies the icon indexes that GetShellItems stores on each
                // item.
                SystemImageList sysImgList = new SystemImageList(false, SystemImageList.SystemIconSize.Small);
                sysImgList.ListViewSetImageList(this.listViewFiles.Handle, SystemImageList.ListViewIconSetMode.SmallIcon);
            }
            this.toolStripMenuItemRecord.Visible = this.opts.IsAdminMode;
            this.SwitchGridMenuChecked(this.gridType);
            this.InitGraphSetting();
            // ViewWave is offered only when the configured executable exists.
            if (this.opts.PathToViewWave != null && this.opts.PathToViewWave.Length > 0 && File.Exists(this.opts.PathToViewWave))
            {
                this.hasViewWave = true;
            }
            this.appPath = Application.ExecutablePath;
            this.appName = Path.GetFileNameWithoutExtension(this.appPath);
            if (this.opts.IsAdminMode)
            {
                this.appName += "[A]";
            }
            this.RefreshControls();
        }

        /// <summary>
        /// Relabels channels from the station detail's azimuth and sensor list for the four file
        /// types listed. Channels come in threes per sensor: azimuth, azimuth + 90 (mod 360), then
        /// UP. With azimuth 300 and sensors "S1,S2", labels are 300-S1, 030-S1, UP-S1, 300-S2,
        /// 030-S2, UP-S2.
        /// </summary>
        private void MakeChannelLabels()
        {
            if (!this.rec.StationDetail.HasDetail)
            {
                return;
            }
            int azimuth;
            // A missing or non-numeric azimuth leaves the labels unchanged.
            if (!Int32.TryParse(this.rec.StationDetail.Azimuth, out azimuth))
            {
                return;
            }
            switch (this.rec.FileType)
            {
                case Record.FileTypes.Evt:
                case Record.FileTypes.WinLs:
                case Record.FileTypes.WinKgc:
                case Record.FileTypes.Win32:
                    string[] sensors = this.rec.StationDetail.SensorPlaces.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int dir = (azimuth + 90) % 360;
                    int place = 0;
                    for (int i = 0; i < this.rec.ChannelCount; i++)
                    {
                        // Labelling stops once every listed sensor has its three channels; further
                        // channels keep their labels.
                        if (i == sensors.Length * 3)
                        {
                            break;
                        }
                        switch (i % 3)
                        {
                            case 0:
                                this.rec.Channels[i].Label = azimuth.ToString("000") + "-" + sensors[place];
                                break;
                            case 1:
                                this.rec.Channels[i].Label = dir.ToString("000") + "-" + sensors[place];
                                break;
                            case 2:
                                this.rec.Channels[i].Label = "UP-" + sensors[place];
                                place++;
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the file into a fresh Record and prepares it for display. Reading errors show a
        /// message and restore the UI; an unknown or missing file only shows a message.
        /// </summary>
        private void OpenFile(string filename)
        {
            if (File.Exists(filename) && this.isKnownFile)
            {
                this.rec = new Record();
                this.rec.Integ = this.integ;
                this.rec.MaxContFiles = this.opts.ContinuousFileCount;
                this.Cursor = Cursors.WaitCursor;
                // The whole toolbar container is disabled while reading, so no command can run on
                // a half-read record.
                this.SwitchToolStripStatus(false);
                this.ShowStatusMessage(string.Format(Properties.Resources.StatusReadingFromFile, filename));
                try
                {
                    this.rec.ReadDataFile(filename);
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default;
                    this.SwitchToolStripStatus(true);
                    MessageBox.Show(ex.Message, Properties.Resources.MsgBoxTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Record length in whole seconds, truncated and taken before preprocessing: 0.01 s
                // times 12345 steps gives 123.
                this.timeLength = (int)(this.rec.TimeInterval * this.rec.StepCount);
                // PreprocessData ends with FindPeak, and PrepareGraph reads PeakList, so this
                // order is needed before drawing.
                this.PreprocessData();
                this.rec.CalcIntensity();
                this.rec.IntegrateAcc();
                this.plotStartChannel = 0;
                this.plotStartTime = 0;
                // A PlotWaveCount of zero or less falls back to one page per colour set.
                this.plotChannelCount = this.opts.PlotWaveCount > 0 ? this.opts.PlotWaveCount : this.plotLineCount;
                this.PrepareGraph("Acc");
                this.InitControls();
                this.RefreshControls();
                this.ShowWave();
                this.ShowStatusRecord();
                this.ShowStatusMessage(string.Format(Properties.Resources.StatusReadingDone, filename));
                this.Cursor = Cursors.Default;
                this.SwitchToolStripStatus(true);
                return;
            }
            MessageBox.Show(string.Format(Properties.Resources.MsgUnkownFile, filename), Properties.Resources.MsgBoxTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Formats a value with decimals that shrink as its magnitude grows, between 1 and 4: 123.4
        /// gives "123.4", 5.2 gives "5.200", and 0.0456 gives "0.0456", each followed by the unit.
        /// </summary>
        private string ValueWithUnit(double val, string unit)
        {
            int dignum = 3 - (int)(Math.Log10(Math.Abs(val)));
            if (dignum > 4)
            {
                dignum = 4;
            }
            if (dignum < 1)
            {
                dignum = 1;
            }
            string spaces = new string('0', dignum);
            return val.ToString("0." + spaces) + unit;
        }

        /// <summary>
        /// The bitmap is sized to the picture box, so it is rebuilt after every resize while a
        /// record is loaded.
        /// </summary>
        private void PictureBox_Resize(object sender, EventArgs e)
        {
            if (this.rec != null && this.rec.HasData)
            {
                this.ShowWave();
            }
        }

        /// <summary>
        /// Sets the wave type and picks the amplitude step just above the largest channel peak of
        /// that type. A peak of 37 cm/s² selects ±50. The wave menu checks are updated at the end.
        /// </summary>
        private void PrepareGraph(string wave = null)
        {
            if (wave != null)
            {
                this.currentWave = wave;
            }
            double maxAbs = 0;
            for (int i = 0; i < this.rec.ChannelCount; i++)
            {
                double absVal = Math.Abs(this.rec.PeakList[this.currentWave][i].Value);
                if (absVal > maxAbs)
                {
                    maxAbs = absVal;
                }
            }
            this.ampValueIndex = this.FindAmpIndex(maxAbs);
            this.SwitchWaveMenuChecked(this.currentWave);
        }

        /// <summary>
        /// Applies the option-driven changes to a freshly read record, in order: station code and
        /// lookup, trimming, start time, event lookup, resampling, offset removal, bandpass filter,
        /// multipliers, channel damping, event-based trimming, admin-only fixes, and finally peak
        /// search.
        /// </summary>
        private void PreprocessData()
        {
            if (this.opts.SpecifiesStationCode && this.opts.StationCode.Length > 0)
            {
                this.rec.Station.Code = this.opts.StationCode;
            }
            this.InquireStationToDatabase();
            // Fixed trimming applies only when trimming to the event origin is off; that case is
            // handled further down.
            if (!this.opts.AdjustsRecordTime && this.opts.TrimsRecordTime)
            {
                // A start at or past the record length is reset to zero in the options, so the
                // reset lasts for later files too.
                if (this.opts.TrimStart >= this.rec.StepCount / this.rec.SampleFreq)
                {
                    System.Windows.Forms.MessageBox.Show("Start time cannot exceed the time length. It is set to zero.", "PreprocessData@MainForm",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    this.opts.TrimStart = 0.0;
                }
                this.rec.TrimTime(this.opts.TrimStart, this.opts.TrimLength);
            }
            if (this.opts.ModifiesStartTime)
            {
                this.rec.StartTime = this.opts.StartTime;
            }
            // Runs after any start-time override, because events are matched on StartTime.
            this.InquireEventToDatabase();
            if (this.opts.ResamplesWave)
            {
                this.rec.ResampleWave(this.opts.ResamplingFreq);
            }
            if (this.opts.RemovesOffset)
            {
                this.rec.RemoveOffset(this.opts.TimeForOffset);
            }
            if (this.opts.AppliesBandpassFilter)
            {
                this.rec.ApplyFilter(this.opts.LowcutFreq, this.opts.HighcutFreq, this.opts.FilterOrder);
            }
            if (this.opts.MultipliesFactor)
            {
                this.rec.MultiplyFactor(this.opts.Multipliers);
            }
            // Listed channels in range are scaled by 0.01; out-of-range indices are skipped.
            if (this.opts.TurnsDownChannels)
            {
                foreach (int channel in this.opts.TurnDownChannels)
                {
                    if (channel >= 0 && channel < this.rec.ChannelCount)
                    {
                        for (int step = 0; step < this.rec.StepCount; step++)
                        {
                            this.rec.DataList["Acc"][channel][step] *= 0.01;
                        }
                    }
                }
            }
            // Trims from the event origin, in whole seconds after the record start: an origin 12.7
            // s in cuts from 12 s. An origin before the start leaves the record untouched.
            if (this.opts.AdjustsRecordTime && this.rec.Event.HasInfo)
            {
                TimeSpan diff = this.rec.Event.OriginTime - this.rec.StartTime;
                int dSec = (int)(diff.TotalSeconds);
                if (dSec > 0)
                {
                    if (this.opts.TrimsRecordTime)
                    {
                        this.rec.TrimTime(dSec, this.opts.TrimLength);

                    }
                    else
                    {
                        this.rec.TrimTime(dSec, 0);
                    }
                }

            }

            if (this.opts.IsAdminMode)
            {
                this.ExtraProcessForWelrotra();
            }

            // Peaks are found last so that they reflect every change above.
            this.rec.FindPeak();
        }

        /// <summary>
        /// Admin-only fixes for particular stations, several confirmed with a Yes/No prompt.
        /// Station-specific fixes apply only to the Evt file type, while the final code list
        /// applies to any type.
        /// </summary>
        private void ExtraProcessForWelrotra()
        {
            if (this.rec.FileType == Record.FileTypes.Evt)
            {
                switch (this.rec.Station.Code)
                {
                    case "CG3":

                        // EW is left-lateral

                        if (this.opts.Multipliers[0] == 1 && MessageBox.Show("Reverse horizontal axis of CG3?", "ExtraProcess", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Reverses the first two channels, and only when the first multiplier
                            // is still 1.
                            double[] factor = new double[] { -1, -1, 1 };
                            this.rec.MultiplyFactor(factor);
                        }
                        break;

                    case "HCN2":

                        // Since 2017/03/01 the sensors were moved to mat

                        if (this.rec.StartTime > DateTime.Parse("2017-03-01 00:00"))
                        {
                            // Change sensor alignement

                            int [] newAlign = { 15, 16, 17, 12, 13, 14, 9, 10, 11};
                            this.rec.RearrangeChannels(newAlign);
                            this.rec.Station.Code = "HCN3";
                        }
                        else
                        {
                            // Final 3 channels are 1/10 of the others

                            if (MessageBox.Show("Reduce amplitude of channel#7 to #9 of HCN2?", "ExtraProcess", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // Channels 7 to 9 are indices 6, 7 and 8.
                                double scale = 0.1;
                                for (int i = 0; i < this.rec.StepCount; i++)
                                {
                                    this.rec.DataList["Acc"][6][i] *= scale;
                                    this.rec.DataList["Acc"][7][i] *= scale;
                                    this.rec.DataList["Acc"][8][i] *= scale;
                                }
                            }
                        }
                        break;

                    case "FKO":

                        // Channel #1 has 10 times amplitude

                        if (MessageBox.Show("Reduce amplitude of channel#1 of FKO?", "ExtraProcess", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            double factor = 0.1;
                            for (int i = 0; i < this.rec.StepCount; i++)
                            {
                                this.rec.DataList["Acc"][0][i] *= factor;
                            }
                        }
                        break;

                    case "KSG":

                        // Channels labelled [V] are velocity

                        for (int i = 0; i < this.rec.ChannelCount; i++)
                        {
                            // Matches "[V]" anywhere except at the very start of the label; those
                            // channels get the velocity unit and are scaled by 0.001.
                            if (this.rec.Channels[i].Label.IndexOf("[V]") > 0)
                            {
                                this.rec.Channels[i].Unit = "cm/s";
                                for (int j = 0; j < this.rec.StepCount; j++)
                                {
                                    this.rec.DataList["Acc"][i][j] *= 0.001;
                                }
                            }
                        }
                        break;

                    case "TKM":

                        // 3rd channel has 100 times amplitude

                        if (MessageBox.Show("Reduce amplitude of channel#3 of TKM?", "ExtraProcess", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            double scale = 0.01;
                            for (int i = 0; i < this.rec.StepCount; i++)
                            {
                                this.rec.DataList["Acc"][2][i] *= scale;
                            }
                        }
                        break;
                }
            }
            // Records from these station codes keep only the first three channels, and the
            // record's instrument is set.
            string[] miyaNakaOride = { "MIYA2", "NAKA2", "ORID2", "TAMA2", "TRMA2", "TSUT2" };
            if (miyaNakaOride.Contains(this.rec.Station.Code))
            {
                int[] newAlign = { 0, 1, 2 };
                this.rec.RearrangeChannels(newAlign);
                this.rec.Instrument = "SAMTAC";
            }
        }

        /// <summary>
        /// Scans arguments after the executable path; "-enableadmin" or "/enableadmin" turns admin
        /// mode on, the disable form turns it off, and the last one wins.
        /// </summary>
        private void ProcessArgs()
        {
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    string s = args[i];
                    if (s[0] == '-' || s[0] == '/')
                    {
                        switch (s.Substring(1))
                        {
                            case "enableadmin":
                                this.opts.IsAdminMode = true;
                                break;

                            case "disableadmin":
                                this.opts.IsAdminMode = false;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reduce (larger full scale) stays enabled until the last ampValues entry, and Magnify
        /// until index 0.
        /// </summary>
        private void RefreshAmpAxisControls()
        {
            bool f = this.ampValueIndex < this.ampValues.Length - 1;
            this.toolStripMenuItemAmpReduce.Enabled = f;
            this.toolStripButtonAmpReduce.Enabled = f;
            f = (this.ampValueIndex > 0);
            this.toolStripMenuItemAmpMagnify.Enabled = f;
            this.toolStripButtonAmpMagnify.Enabled = f;
        }

        /// <summary>
        /// Sets the title and enables the record-dependent menus and the view toolbar only when a
        /// record with data is loaded; ViewWave also needs the external viewer.
        /// </summary>
        private void RefreshControls()
        {
            bool hasRec = this.rec != null && this.rec.HasData;
            this.Text = hasRec ? this.rec.DisplayName + " - " + this.appName : this.appName;
            this.toolStripMenuItemSave.Enabled = hasRec;
            this.toolStripMenuItemClose.Enabled = hasRec;
            this.toolStripMenuItemViewWave.Enabled = this.hasViewWave & hasRec;
            this.toolStripMenuItemEdit.Enabled = hasRec;
            this.toolStripMenuItemView.Enabled = hasRec;
            this.toolStripView.Enabled = hasRec;
        }

        private void RefreshListView()
        {
            if (this.usesShellItem)
            {
                this.GetShellItems();
            }
            else
            {
                this.GetFileInfos();
            }
        }

        /// <summary>
        /// Enables the time buttons from the current window: backward when not at 0 s, and zoom-out
        /// while the window is under 600 s.
        /// </summary>
        private void RefreshTimeAxisControls()
        {
            bool f = this.plotStartTime > 0;
            this.toolStripMenuItemTimeBackward.Enabled = f;
            this.toolStripButtonTimeBackward.Enabled = f;
            // Forward needs half a window of data left: start 80 s, window 80 s and record 120 s
            // give 80 + 40 = 120, not below 120, so Forward is disabled.
            f = this.plotStartTime + this.plotTimeLength / 2 < this.timeLength;
            this.toolStripMenuItemTimeForward.Enabled = f;
            this.toolStripButtonTimeForward.Enabled = f;
            f = this.plotTimeLength < 600;
            this.toolStripMenuItemTimeReduce.Enabled = f;
            this.toolStripButtonTimeReduce.Enabled = f;
            // Magnify stops at 2 s or less, since halving a very small window would leave too
            // little to show.
            f = this.plotTimeLength > 2;
            this.toolStripMenuItemTimeMagnify.Enabled = f;
            this.toolStripButtonTimeMagnify.Enabled = f;
        }

        /// <summary>
        /// Restores size, splitters, column widths, toolbar layout and the last tree node.
        /// Selecting the node fires AfterSelect, which loads the file list.
        /// </summary>
        private void RestoreFormSettings()
        {
            Location = Properties.Settings.Default.WindowLocation;
            Size = Properties.Settings.Default.WindowSize;
            this.splitContainerMain.SplitterDistance = Properties.Settings.Default.SplitterDistanceY;
            this.splitContainerSub.SplitterDistance = Properties.Settings.Default.SplitterDistanceX;
            int iCol = 0;
            foreach (ColumnHeader ch in this.listViewFiles.Columns)
            {
                // Widths are applied in column order until the saved list runs out.
                ch.Width = int.Parse(Properties.Settings.Default.ColumnWidths[iCol]);
                iCol++;
                if (iCol == Properties.Settings.Default.ColumnWidths.Count)
                {
                    break;
                }
            }
            ToolStripManager.LoadSettings(this);
            // Saved as "0-0-2"; the first entry is the root's own index.
            string[] indices = Properties.Settings.Default.NodeIndecs.Split('-');
            TreeNode node = explorerTreeView.Nodes[0];
            try
            {
                // Starting from Nodes[0] covers the root, so the walk begins at the second index
                // and expands each node before opening its children.
                for (int i = 1; i < indices.Length; i++)
                {
                    node.Expand();
                    node = node.Nodes[int.Parse(indices[i])];
                }
                // When the walked node's path differs from the saved folder (the tree changed),
                // the root is selected and collapsed instead.
                if (((ShellItem)node.Tag).Path == Properties.Settings.Default.LastFolder)
                {
                    explorerTreeView.SelectedNode = node;
                }
                else
                {
                    explorerTreeView.SelectedNode = explorerTreeView.Nodes[0];
                    explorerTreeView.SelectedNode.Collapse();
                }
            }
            catch
            {
                // Any bad index or parse error falls back to selecting the root.
                explorerTreeView.SelectedNode = explorerTreeView.Nodes[0];
            }
        }

        /// <summary>
        /// Asks for a target file, starting in the last save folder with the station code as the
        /// default name, then writes the record there. It remembers the folder and, in admin mode
        /// with digest logging on, appends a digest line.
        /// </summary>
        private void SaveAsAcFile()
        {
            if (this.rec == null || !this.rec.HasData)
            {
                return;
            }
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = global::BrowseWave.Properties.Resources.TitleSaveAsAcFile;
                sfd.Filter = global::BrowseWave.Properties.Resources.FilterAcFiles + "|" + global::BrowseWave.Properties.Resources.FilterAllFiles;
                sfd.DefaultExt = "ac";
                sfd.InitialDirectory = global::BrowseWave.Properties.Settings.Default.SavePathForAc;
                sfd.FileName = this.rec.Station.Code;
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    string filename = sfd.FileName;
                    this.Cursor = Cursors.WaitCursor;
                    this.ShowStatusMessage(string.Format(global::BrowseWave.Properties.Resources.StatusWritingToFile, filename));
                    this.rec.WriteAcFile(filename);
                    this.Cursor = Cursors.Default;
                    this.ShowStatusMessage(string.Format(global::BrowseWave.Properties.Resources.StatusWritingDone, filename));
                    // Stored in memory here; Properties.Settings.Default.Save in SaveFormSettings
                    // writes it out.
                    global::BrowseWave.Properties.Settings.Default.SavePathForAc = Path.GetDirectoryName(filename);
                    if (this.opts.IsAdminMode)
                    {
                        if (opts.LogsDigest)
                        {
                            Digest digest = new Digest(this.rec);
                            digest.FileName = filename;
                            this.WriteDigest(digest);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Stores the window layout, column widths, toolbar state and tree path in the user
        /// settings and saves them; the format must match what RestoreFormSettings parses.
        /// </summary>
        private void SaveFormSettings()
        {
            Properties.Settings.Default.WindowLocation = Location;
            Properties.Settings.Default.WindowSize = Size;
            Properties.Settings.Default.SplitterDistanceY = splitContainerMain.SplitterDistance;
            Properties.Settings.Default.SplitterDistanceX = splitContainerSub.SplitterDistance;
            System.Collections.Specialized.StringCollection sc = new System.Collections.Specialized.StringCollection();
            foreach (ColumnHeader ch in this.listViewFiles.Columns)
            {
                sc.Add(ch.Width.ToString());
            }
            Properties.Settings.Default.ColumnWidths = sc;
            ToolStripManager.SaveSettings(this);
            // Joined with "-" to match the Split('-') in RestoreFormSettings.
            Properties.Settings.Default.NodeIndecs = string.Join("-", this.nodeIndices);
            Properties.Settings.Default.LastFolder = this.currentFolder;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Multiplies the window length: 0.5 zooms in and 2 zooms out. A result that truncates to 0
        /// (1 s times 0.5) keeps the old length, and the view is redrawn either way.
        /// </summary>
        private void ScaleTimeAxis(double mag)
        {
            if (mag > 0)
            {
                // The 0.001 absorbs floating-point error before truncation; 5 times 0.5 gives 2.
                int newTimeLength = (int)(this.plotTimeLength * mag + 0.001);
                if (newTimeLength > 0)
                {
                    this.plotTimeLength = newTimeLength;
                }
            }
            this.ShowWave();
        }

        /// <summary>
        /// Returns a copy of the axis with tick spacing chosen from seconds per millimetre when the
        /// axis has none set, so the stored Time axis keeps its own ticks.
        /// </summary>
        private Axis SetTicksForTimeAxis(Axis ax, double width)
        {
            Axis axis = new Axis(ax);
            if (ax.MajorTick <= 0.0)
            {
                
                // 80 s over 200 mm is 0.4 s/mm, giving 10 s major and 1 s minor ticks.
                double secondsPerMillimeter = (axis.Max - axis.Min) / width;
                if (secondsPerMillimeter < 0.2)
                {
                    // sec
                    axis.MajorTick = 1.0;
                    axis.MinorTick = 0.1;
                }
                else if (secondsPerMillimeter < 1.0)
                {
                    // 10 sec
                    axis.MajorTick = 10.0;
                    axis.MinorTick = 1.0;
                }
                else if (secondsPerMillimeter < 2.0)
                {
                    // 20 sec
                    axis.MajorTick = 20.0;
                    axis.MinorTick = 5.0;
                }
                else if (secondsPerMillimeter < 5.0)
                {
                    // 50 sec
                    axis.MajorTick = 50.0;
                    axis.MinorTick = 10.0;
                }
                else
                {
                    // 100 sec
                    axis.MajorTick = 100.0;
                    axis.MinorTick = 10.0;
                }
            }
            return axis;
        }

        /// <summary>
        /// Moves the window by half its length: a positive direction goes forward, a negative one
        /// goes back, and zero returns to the start. A window of 1 s or less moves by 1 s.
        /// </summary>
        private void ShiftTimeAxis(int direction)
        {
            if (this.rec == null || !this.rec.HasData)
            {
                return;
            }
            if (direction > 0)
            {
                // A forward move is refused once it would start at or past the record end: with an
                // 80 s window and 100 s record, 0 goes to 40, then 80, and 120 is refused.
                int newStart = this.plotStartTime + (this.plotTimeLength > 1 ? this.plotTimeLength / 2 : 1);
                if (newStart < this.timeLength)
                {
                    this.plotStartTime = newStart;
                }
            }
            else if (direction < 0)
            {
                int newStart = this.plotStartTime - (this.plotTimeLength > 1 ? this.plotTimeLength / 2 : 1);
                this.plotStartTime = newStart > 0 ? newStart : 0;
            }
            else
            {
                this.plotStartTime = 0;
            }
            this.ShowWave();
        }

        /// <summary>
        /// Opens a text viewer owned by this window with the record's long description, plus a
        /// digest line in admin mode.
        /// </summary>
        private void ShowDetailInfo()
        {
            if (this.rec != null && this.rec.HasData)
            {
                TextViewer tv = new TextViewer();
                tv.Text = global::BrowseWave.Properties.Resources.TitleProperties;
                string info = this.rec.LongInformation();
                if (this.opts.IsAdminMode)
                {
                    Digest digest = new Digest(this.rec);
                    info += "Digest info" + System.Environment.NewLine;
                    info += digest.ToLogLine();
                }
                tv.Show(this, info);
            }
        }

        private void ShowStatusMessage(string msg)
        {
            this.toolStripStatusLabelStatus.Text = msg;
        }

        /// <summary>
        /// Status bar text for the loaded record, or a placeholder when none has data.
        /// </summary>
        private void ShowStatusRecord()
        {
            if (this.rec == null || !this.rec.HasData)
            {
                this.toolStripStatusLabelRecord.Text = "(no record)";
                return;
            }
            this.toolStripStatusLabelRecord.Text = this.rec.ToString();
        }

        /// <summary>
        /// Redraws into a new bitmap the size of the picture box and then refreshes the time and
        /// amplitude button states from the new view.
        /// </summary>
        private void ShowWave()
        {
            this.pictureBox.Image = new Bitmap(this.pictureBox.Size.Width, this.pictureBox.Size.Height);
            using (Graphics g = Graphics.FromImage(this.pictureBox.Image))
            {
                g.Clear(Color.White);
                this.DrawWaveforms(g, this.currentWave);
                if (this.opts.IsAdminMode)
                {
                    this.DrawInfo(g);
                }
            }
            this.RefreshTimeAxisControls();
            this.RefreshAmpAxisControls();
        }

        /// <summary>
        /// Checks the matching grid menu item and sets the Grid menu icon from the resource named
        /// "grid_" plus the lower-case type; with no such resource the icon is kept.
        /// </summary>
        private void SwitchGridMenuChecked(GridTypes grd)
        {
            this.toolStripMenuItemGridNone.Checked = grd == GridTypes.None;
            this.toolStripMenuItemGridMajor.Checked = grd == GridTypes.Major;
            this.toolStripMenuItemGridFull.Checked = grd == GridTypes.Full;

            System.Resources.ResourceManager rsMng = Properties.Resources.ResourceManager;
            string resName = "grid_" + grd.ToString().ToLower();
            Image img = (Image)(rsMng.GetObject(resName));
            if (img != null)
            {
                this.toolStripMenuItemGrid.Image = img;
            }
        }

        /// <summary>
        /// Enables or disables the whole container of menus, toolbars and status bar together.
        /// </summary>
        private void SwitchToolStripStatus(bool st)
        {
            this.toolStripContainer1.Enabled = st;
        }

        /// <summary>
        /// Checks the wave menu item, whose CheckedChanged handlers copy the state to the toolbar
        /// buttons, and sets the Wave menu icon from the resource named by the lower-case wave key.
        /// </summary>
        private void SwitchWaveMenuChecked(string wave)
        {
            this.toolStripMenuItemAcc.Checked = wave == "Acc";
            this.toolStripMenuItemVel.Checked = wave == "Vel";
            this.toolStripMenuItemDisp.Checked = wave == "Disp";

            System.Resources.ResourceManager rsMng = Properties.Resources.ResourceManager;
            string resName = wave.ToLower();
            Image img = (Image)(rsMng.GetObject(resName));
            if (img != null)
            {
                this.toolStripMenuItemWave.Image = img;
            }
        }

        /// <summary>
        /// Stores the check state and enables the combo in every case, but reloads the list only
        /// when the user changed the box.
        /// </summary>
        private void ToolStripCheckBoxFilter_CheckedChanged(object sender, EventArgs e)
        {
            this.opts.UsesFileFilter = this.toolStripCheckBoxFilter.Checked;
            this.toolStripComboBoxFilter.Enabled = this.opts.UsesFileFilter;
            if (this.ignoreUpdate == 0)
            {
                this.RefreshListView();
            }
        }

        /// <summary>
        /// The page start is updated even during setup, so InitControls leaves it consistent with
        /// the combo; only the redraw is skipped.
        /// </summary>
        private void ToolStripComboBoxChan_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.plotStartChannel = this.toolStripComboBoxChan.SelectedIndex * this.plotChannelCount;
            if (this.ignoreUpdate > 0)
            {
                return;
            }
            this.ShowWave();
        }

        /// <summary>
        /// Return applies the typed filter at once instead of waiting for the combo to lose focus.
        /// </summary>
        private void ToolStripComboBoxFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ToolStripComboBoxFilter_Validated(sender, new EventArgs());
            }
        }

        private void ToolStripComboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.opts.FileFilter = this.toolStripComboBoxFilter.Text;
            if (this.ignoreUpdate == 0)
            {
                this.RefreshListView();
            }
        }

        /// <summary>
        /// Makes the typed filter current, puts a new pattern at the front of the history and
        /// rebuilds the combo, then reloads the list unless setup is under way.
        /// </summary>
        private void ToolStripComboBoxFilter_Validated(object sender, EventArgs e)
        {
            string filter = this.toolStripComboBoxFilter.Text;
            this.opts.FileFilter = filter;
            if (!this.opts.FileFilters.Contains(filter))
            {
                this.opts.FileFilters.Insert(0, filter);
                // When the insert brings the count to exactly MAX_FILTERS (20), the entry at index
                // 19 is removed, leaving 19.
                if (this.opts.FileFilters.Count == MAX_FILTERS)
                {
                    for (int i = this.opts.FileFilters.Count - 1; i >= MAX_FILTERS - 1; i--)
                    {
                        this.opts.FileFilters.RemoveAt(i);
                    }
                }
                this.InitFilterControls();
            }
            if (this.ignoreUpdate == 0)
            {
                RefreshListView();
            }
        }

        private void ToolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            using (AboutBox dlg = new AboutBox())
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Mirrors the menu check state onto the matching toolbar button.
        /// </summary>
        private void ToolStripMenuItemAcc_CheckedChanged(object sender, EventArgs e)
        {
            this.toolStripButtonAcc.Checked = this.toolStripMenuItemAcc.Checked;
        }

        /// <summary>
        /// The amplitude step is recalculated only when the wave type changes; clicking the current
        /// type just redraws.
        /// </summary>
        private void ToolStripMenuItemAcc_Click(object sender, EventArgs e)
        {
            if (this.currentWave != "Acc")
            {
                this.PrepareGraph("Acc");
            }
            this.ShowWave();
        }

        /// <summary>
        /// A smaller full scale makes the waves larger; it stops at index 0.
        /// </summary>
        private void ToolStripMenuItemAmpMagnify_Click(object sender, EventArgs e)
        {
            if (this.ampValueIndex > 0)
            {
                this.ampValueIndex--;
                this.ShowWave();
            }
        }

        /// <summary>
        /// A larger full scale makes the waves smaller; it stops at the last ampValues entry.
        /// </summary>
        private void ToolStripMenuItemAmpReduce_Click(object sender, EventArgs e)
        {
            if (this.ampValueIndex < this.ampValues.Length - 1)
            {
                this.ampValueIndex++;
                this.ShowWave();
            }
        }

        private void ToolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            this.CloseFile();
        }

        private void ToolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            this.CopyGraphToClipboard();
        }

        private void ToolStripMenuItemCopyAsImage_Click(object sender, EventArgs e)
        {
            // Copies the bitmap from the last ShowWave; true keeps the data on the clipboard after
            // the program exits.
            Clipboard.SetDataObject(this.pictureBox.Image, true);
        }

        private void ToolStripMenuItemDisp_CheckedChanged(object sender, EventArgs e)
        {
            this.toolStripButtonDisp.Checked = this.toolStripMenuItemDisp.Checked;
        }

        private void ToolStripMenuItemDisp_Click(object sender, EventArgs e)
        {
            if (this.currentWave != "Disp")
            {
                this.PrepareGraph("Disp");
            }
            this.ShowWave();
        }

        /// <summary>
        /// Edits the event database for the current mode and keeps the dialog's result only on OK.
        /// </summary>
        private void ToolStripMenuItemEvent_Click(object sender, EventArgs e)
        {
            if (this.opts.IsAdminMode)
            {
                using (DatabaseDialog dlg = new DatabaseDialog())
                {
                    dlg.Database = this.dbEventDetail;
                    dlg.Text = global::BrowseWave.Properties.Resources.TitleEventDb;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        this.dbEventDetail = dlg.Database;
                    }
                }
            }
            else
            {
                using (DatabaseDialog dlg = new DatabaseDialog())
                {
                    dlg.Database = this.dbEvent;
                    dlg.Text = global::BrowseWave.Properties.Resources.TitleEventDb;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        this.dbEvent = dlg.Database;
                    }
                }
            }
        }
        private void ToolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Items whose Tag names a GridTypes value select that type; a Tag that does not parse
        /// cycles to the next type.
        /// </summary>
        private void ToolStripMenuItemGrid_Click(object sender, EventArgs e)
        {
            GraphTool.GridTypes grd;
            if (Enum.TryParse<GraphTool.GridTypes>(((ToolStripMenuItem)sender).Tag.ToString(), out grd))
            {
                this.ChangeGridType(grd);
            }
            else
            {
                this.ChangeGridType();
            }
        }

        /// <summary>
        /// Moves to the next page and wraps to channel 0 after the last one: with 18 channels at 6
        /// per page, 12 goes to 0.
        /// </summary>
        private void ToolStripMenuItemNext_Click(object sender, EventArgs e)
        {
            this.plotStartChannel += this.plotChannelCount;
            if (this.plotStartChannel >= this.rec.ChannelCount)
            {
                this.plotStartChannel = 0;
            }
            this.ShowWave();
        }

        /// <summary>
        /// Shared by the menu item, the toolbar button and list double-click; it reads the path
        /// again from the selection before opening.
        /// </summary>
        private void ToolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            if (this.listViewFiles.SelectedItems.Count == 0)
            {
                return;
            }
            if (this.usesShellItem)
            {
                ShellItem item = (ShellItem)this.listViewFiles.SelectedItems[0].Tag;
                this.currentFilename = item.Path;
            }
            else
            {
                FileInfo item = (FileInfo)this.listViewFiles.SelectedItems[0].Tag;
                this.currentFilename = item.FullName;
            }
            this.OpenFile(this.currentFilename);
        }

        /// <summary>
        /// Keeps the toolbar Open button in step with the menu item, which the list selection
        /// handler drives.
        /// </summary>
        private void ToolStripMenuItemOpen_EnabledChanged(object sender, EventArgs e)
        {
            this.toolStripButtonOpen.Enabled = this.toolStripMenuItemOpen.Enabled;
        }

        /// <summary>
        /// OK replaces the options object; reopening the file makes the new preprocessing options
        /// take effect on the current record.
        /// </summary>
        private void ToolStripMenuItemOption_Click(object sender, EventArgs e)
        {
            using (OptionDialog dlg = new OptionDialog())
            {
                dlg.Options = this.opts;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.opts = dlg.Options;
                    // redraw now if the current waveform is selected
                    if (this.currentFilename.Length > 0)
                    {
                        this.OpenFile(this.currentFilename);
                    }
                }
            }
        }

        /// <summary>
        /// Moves to the previous page and wraps to the start of the last page: with 18 channels at
        /// 6 per page, 0 goes to (17 / 6) * 6 = 12.
        /// </summary>
        private void ToolStripMenuItemPrev_Click(object sender, EventArgs e)
        {
            this.plotStartChannel -= this.plotChannelCount;
            if (this.plotStartChannel < 0)
            {
                this.plotStartChannel = (this.rec.ChannelCount - 1) / this.plotChannelCount * this.plotChannelCount;
            }
            this.ShowWave();
        }

        private void ToolStripMenuItemProperties_Click(object sender, EventArgs e)
        {
            this.ShowDetailInfo();
        }

        private void ToolStripMenuItemProperties_EnabledChanged(object sender, EventArgs e)
        {
            this.toolStripButtonProperties.Enabled = this.toolStripMenuItemProperties.Enabled;
        }

        /// <summary>
        /// Edits the Digest database definition, which the menu shows only in admin mode.
        /// </summary>
        private void ToolStripMenuItemRecord_Click(object sender, EventArgs e)
        {
            using (DatabaseDialog dlg = new DatabaseDialog())
            {
                dlg.Database = this.dbDigest;
                dlg.Text = global::BrowseWave.Properties.Resources.TitleRecordDb;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.dbDigest = dlg.Database;
                }
            }
        }

        private void ToolStripMenuItemSave_Click(object sender, EventArgs e)
        {
            this.SaveAsAcFile();
        }

        private void ToolStripMenuItemSave_EnabledChanged(object sender, EventArgs e)
        {
            this.toolStripButtonSave.Enabled = this.toolStripMenuItemSave.Enabled;
        }

        /// <summary>
        /// Edits the station database for the current mode and keeps the result only on OK.
        /// </summary>
        private void ToolStripMenuItemStation_Click(object sender, EventArgs e)
        {
            using (DatabaseDialog dlg = new DatabaseDialog())
            {
                if (this.opts.IsAdminMode)
                {
                    dlg.Database = this.dbStationDetail;
                    dlg.Text = global::BrowseWave.Properties.Resources.TitleStationDb;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        this.dbStationDetail = dlg.Database;
                    }
                }
                else
                {
                    dlg.Database = this.dbStation;
                    dlg.Text = global::BrowseWave.Properties.Resources.TitleStationDb;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        this.dbStation = dlg.Database;
                    }
                }
            }
        }

        private void ToolStripMenuItemTimeBackward_Click(object sender, EventArgs e)
        {
            this.ShiftTimeAxis(-1);
        }

        private void ToolStripMenuItemTimeForward_Click(object sender, EventArgs e)
        {
            this.ShiftTimeAxis(1);
        }

        /// <summary>
        /// Halves the window length.
        /// </summary>
        private void ToolStripMenuItemTimeMagnify_Click(object sender, EventArgs e)
        {
            this.ScaleTimeAxis(0.5);
        }

        /// <summary>
        /// Doubles the window length, up to the limit that RefreshTimeAxisControls enforces on the
        /// button.
        /// </summary>
        private void ToolStripMenuItemTimeReduce_Click(object sender, EventArgs e)
        {
            this.ScaleTimeAxis(2.0);
        }

        private void ToolStripMenuItemVel_CheckedChanged(object sender, EventArgs e)
        {
            this.toolStripButtonVel.Checked = this.toolStripMenuItemVel.Checked;
        }

        private void ToolStripMenuItemVel_Click(object sender, EventArgs e)
        {
            if (this.currentWave != "Vel")
            {
                this.PrepareGraph("Vel");
            }
            this.ShowWave();
        }

        private void ToolStripMenuItemViewWave_Click(object sender, EventArgs e)
        {
            // Starts the external viewer with the current file path quoted, so paths with spaces
            // stay one argument.
            System.Diagnostics.Process.Start(this.opts.PathToViewWave, "\"" + this.currentFilename + "\"");
        }

        private void ToolStripMenuItemViewWave_EnabledChanged(object sender, EventArgs e)
        {
            this.toolStripButtonViewWave.Enabled = this.toolStripMenuItemViewWave.Enabled;
        }

        /// <summary>
        /// Widens the drop-down list to the widest item text, measured in the combo's font. It is
        /// never narrower than the combo itself and never wider than the screen's working area.
        /// </summary>
        private void UpdateDropDownWidth(ToolStripComboBox cb)
        {
            using (Graphics g = cb.ComboBox.CreateGraphics())
            {
                double maxWidth = cb.Width;
                foreach (object element in cb.Items)
                {
                    maxWidth = Math.Max(maxWidth, g.MeasureString(element.ToString(), cb.Font).Width);
                }
                int maxInt = (int)maxWidth;
                if (maxInt > Screen.GetWorkingArea(this).Width)
                {
                    maxInt = Screen.GetWorkingArea(this).Width;
                }
                cb.DropDownWidth = maxInt;
            }
        }

        /// <summary>
        /// Appends one ASCII digest line to the log file. With no log file set, it asks for one,
        /// which is then stored in options; cancelling writes nothing.
        /// </summary>
        private void WriteDigest(Digest digest)
        {

            if (this.opts.LogDigestFile.Length == 0)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = global::BrowseWave.Properties.Resources.TitleLogDigest;
                    sfd.Filter = global::BrowseWave.Properties.Resources.FilterCsvFiles + "|" + global::BrowseWave.Properties.Resources.FilterAllFiles;
                    sfd.DefaultExt = "csv";
                    sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sfd.FileName = "DigestLog.csv";
                    if (sfd.ShowDialog(this) == DialogResult.OK)
                    {
                        this.opts.LogDigestFile = sfd.FileName;
                    }
                }
            }
            if (this.opts.LogDigestFile.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(this.opts.LogDigestFile, true, Encoding.ASCII))
                {
                    sw.WriteLine(digest.ToLogLine());
                }
            }
        }

        /// <summary>
        /// Sets the clicked column on the active comparer and re-sorts the list.
        /// </summary>
        private void ListViewFiles_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (this.usesShellItem)
            {
                this.listViewItemSorterSI.Column = e.Column;
            }
            else
            {
                this.listViewItemSorterFI.Column = e.Column;
            }
            this.listViewFiles.Sort();
        }
    }
}
