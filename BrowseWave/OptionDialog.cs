/*
 * A modal options editor: the dialog keeps its own Options object, shows its values in text boxes
 * and check boxes, and writes edits back to it through reflection. Each control's Tag holds the
 * name of the Options property it edits, so one shared handler per value type serves many
 * controls. The caller assigns Options before showing the dialog; the Shown event then fills the
 * controls, and the caller reads Options back afterwards. RefreshControls enables each text box
 * from its controlling flag, and small EnabledChanged and VisibleChanged handlers keep labels and
 * companion boxes in step.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using Utility;

namespace BrowseWave
{
    public class OptionDialog : Form
    {
        /// <summary>
        /// Object edited by every handler; it is null until the Options setter runs, and most
        /// handlers dereference it without a check.
        /// </summary>
        private Options opts;

        private System.ComponentModel.IContainer components = null;
        private CheckBox checkBoxOffset;
        private Label labelOffset;
        private TextBox textBoxOffset;
        private TextBox textBoxBandpassLow;
        private Label labelBandpassLow;
        private CheckBox checkBoxBandpass;
        private TextBox textBoxBandpassHigh;
        private Label labelBandpassHigh;
        private TextBox textBoxBandpassOrder;
        private Label labelBandpassOrder;
        private TextBox textBoxCode;
        private CheckBox checkBoxCode;
        private TextBox textBoxTime;
        private CheckBox checkBoxTime;
        private TextBox textBoxTrimLength;
        private Label labelTrimLength;
        private TextBox textBoxTrimStart;
        private Label labelTrimStart;
        private CheckBox checkBoxTrim;
        private TextBox textBoxCont;
        private Label labelCont;
        private TextBox textBoxMultiply;
        private CheckBox checkBoxMultiply;
        private Button buttonOk;
        private Button buttonCancel;
        private TextBox textBoxLog;
        private CheckBox checkBoxLog;
        private TextBox textBoxViewWave;
        private Label labelViewWave;
        private ToolTip toolTip;
        private TextBox textBoxWaveCount;
        private Label labelWaveCount;
        private CheckBox checkBoxOverlay;
        private Button buttonSave;
        private TextBox textBoxAzim;
        private CheckBox checkBoxAzim;
        private TextBox textBoxInst;
        private Label labelAzim;
        private TextBox textBoxResample;
        private CheckBox checkBoxResample;
        private CheckBox checkBoxAdjust;
        private TextBox textBoxTurnDown;
        private CheckBox checkTurnDown;

        #region Constructor

        public OptionDialog()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter stores the result of Tools.CloneObject(value), and all edits go to that
        /// stored object, which the getter returns.
        /// </summary>
        public Options Options
        {
            set
            {
                opts = Tools.CloneObject(value);
            }
            get
            {
                return opts;
            }
        }

        #endregion

        #region Event Handlers
        #region CheckBox

        /// <summary>
        /// Shared by every check box: the Tag names a bool property on Options that takes the new
        /// Checked state, and the dependent text boxes are then re-enabled to match.
        /// </summary>
        private void CheckBoxes_CheckedChanged(object sender, EventArgs e)
        {
            string prop = ((CheckBox)sender).Tag.ToString();
            bool val = ((CheckBox)sender).Checked;
            opts.GetType().GetProperty(prop).SetValue(opts, val);

            RefreshControls();
        }

        /// <summary>
        /// Keeps the log file box shown only while its check box is shown.
        /// </summary>
        private void CheckBoxLog_VisibleChanged(object sender, EventArgs e)
        {
            textBoxLog.Visible = checkBoxLog.Visible;
        }

        #endregion

        #region OptionDialog

        /// <summary>
        /// Copies every Options value into the form's direct child controls by Tag name; labels and
        /// buttons are skipped by the type tests. Every TextBox and CheckBox added to the form must
        /// carry a Tag naming an existing property, or GetProperty returns null and the call
        /// throws.
        /// </summary>
        private void InitControls()
        {
            if (opts == null)
                return;

            foreach (var ctrl in this.Controls)
            {
                // TextBox
                if (ctrl is TextBox textBox)
                {
                    string prop = textBox.Tag.ToString();

                    switch (prop)
                    {
                        case "Multipliers":
                            textBox.Text = string.Join(", ", opts.Multipliers);
                            break;

                        // A null channel list becomes a one-element array, so the box shows "0"
                        // and the list is no longer null.
                        case "TurnDownChannels":
                            if (opts.TurnDownChannels == null)
                                opts.TurnDownChannels = new int[1];
                            textBox.Text = string.Join(", ", opts.TurnDownChannels);
                            break;

                        // This fixed format is parsed back by DateTime.TryParse in
                        // TextBoxDateTime_Validating.
                        case "StartTime":
                            textBox.Text = opts.StartTime.ToString("yyyy/MM/dd HH:mm:ss");
                            break;

                        default:
                            object val = opts.GetType().GetProperty(prop).GetValue(opts);
                            textBox.Text = val?.ToString() ?? "";
                            break;
                    }
                }

                // CheckBox
                if (ctrl is CheckBox checkBox)
                {
                    string prop = checkBox.Tag.ToString();

                    // The property must be a bool, or the cast throws.
                    bool val = (bool)opts.GetType().GetProperty(prop).GetValue(opts);
                    // Setting the opposite value first forces CheckedChanged to fire at least
                    // once, so RefreshControls runs even when the box already held val. If the box
                    // was already true, the first set writes false into opts and the second writes
                    // true back, so opts ends with val.
                    checkBox.Checked = !val;
                    checkBox.Checked = val;
                }
            }

            // Hidden check boxes also hide their companion controls through the VisibleChanged
            // handlers.
            checkBoxLog.Visible = opts.LogsDigest;
            checkBoxAzim.Visible = opts.IsAdminMode;
            this.RefreshControls();
        }

        /// <summary>
        /// Filling runs on Shown rather than in the constructor, so an Options value assigned after
        /// construction is what gets displayed.
        /// </summary>
        private void OptionDialog_Shown(object sender, EventArgs e)
        {
            InitControls();
        }

        /// <summary>
        /// Enables each text box from its flag.
        /// </summary>
        private void RefreshControls()
        {
            this.textBoxOffset.Enabled = opts.RemovesOffset;

            this.textBoxBandpassLow.Enabled = opts.AppliesBandpassFilter;
            this.textBoxBandpassHigh.Enabled = opts.AppliesBandpassFilter;
            this.textBoxBandpassOrder.Enabled = opts.AppliesBandpassFilter;

            this.textBoxMultiply.Enabled = opts.MultipliesFactor;

            this.textBoxTurnDown.Enabled = opts.TurnsDownChannels;

            this.textBoxCode.Enabled = opts.SpecifiesStationCode;
            this.textBoxTime.Enabled = opts.ModifiesStartTime;

            this.textBoxResample.Enabled = opts.ResamplesWave;
            this.textBoxLog.Enabled = opts.LogsDigest;
            this.textBoxInst.Enabled = opts.SetsInstAzim;
            this.textBoxAzim.Enabled = opts.SetsInstAzim;

            this.textBoxTrimStart.Enabled = opts.TrimsRecordTime;
            this.textBoxTrimLength.Enabled = opts.TrimsRecordTime;
            // This must come after the trim assignments: when the record time is adjusted, the
            // trim start box stays disabled even while trimming is on.
            if (opts.AdjustsRecordTime)
                this.textBoxTrimStart.Enabled = false;
        }
        #endregion

        #region Label

        /// <summary>
        /// Each of these handlers makes a label follow its text box's Enabled state; they run only
        /// when Enabled actually changes.
        /// </summary>
        private void TextBoxBandpassHigh_EnabledChanged(object sender, EventArgs e)
        {
            labelBandpassHigh.Enabled = textBoxBandpassHigh.Enabled;
        }

        private void TextBoxBandpassLow_EnabledChanged(object sender, EventArgs e)
        {
            labelBandpassLow.Enabled = textBoxBandpassLow.Enabled;
        }

        private void TextBoxBandpassOrder_EnabledChanged(object sender, EventArgs e)
        {
            labelBandpassOrder.Enabled = textBoxBandpassOrder.Enabled;
        }

        private void TextBoxOffset_EnabledChanged(object sender, EventArgs e)
        {
            labelOffset.Enabled = textBoxOffset.Enabled;
        }

        private void TextBoxTrimLength_EnabledChanged(object sender, EventArgs e)
        {
            labelTrimLength.Enabled = textBoxTrimLength.Enabled;
        }

        private void TextBoxTrimStart_EnabledChanged(object sender, EventArgs e)
        {
            labelTrimStart.Enabled = textBoxTrimStart.Enabled;
        }

        #endregion

        #region Label of Others

        /// <summary>
        /// The instrument and azimuth inputs appear only with their check box, which InitControls
        /// shows only in admin mode.
        /// </summary>
        private void CheckBoxAzim_VisibleChanged(object sender, EventArgs e)
        {
            textBoxInst.Visible = checkBoxAzim.Visible;
            labelAzim.Visible = checkBoxAzim.Visible;
            textBoxAzim.Visible = checkBoxAzim.Visible;
        }

        private void TextBoxAzim_EnabledChanged(object sender, EventArgs e)
        {
            labelAzim.Enabled = textBoxAzim.Enabled;
        }

        #endregion

        #region Button
        /// <summary>
        /// Writes the dialog's current copy through the static Options.SaveToXmlFile, without
        /// closing the dialog.
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            Options.SaveToXmlFile(opts, null);
        }

        #endregion

        #region TextBox
        /// <summary>
        /// Validation handlers share one pattern: on a successful parse they store the value in the
        /// property the Tag names. On failure they warn, set e.Cancel so focus stays in the box,
        /// and select the text for retyping; the property keeps its old value.
        /// </summary>
        private void TextBoxDateTime_Validating(object sender, CancelEventArgs e)
        {
            bool res = DateTime.TryParse(((TextBox)sender).Text, out DateTime dt);
            if (res)
            {
                string prop = ((TextBox)sender).Tag.ToString();
                opts.GetType().GetProperty(prop).SetValue(opts, dt);
            }
            else
            {
                MessageBox.Show("DateTime expression is required.", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                ((TextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// Used for Tags whose properties take a double; the boxed double must match the property
        /// type, or SetValue throws.
        /// </summary>
        private void TextBoxDouble_Validating(object sender, CancelEventArgs e)
        {
            bool res = double.TryParse(((TextBox)sender).Text, out double v);
            if (res)
            {
                string prop = ((TextBox)sender).Tag.ToString();
                opts.GetType().GetProperty(prop).SetValue(opts, v);
            }
            else
            {
                MessageBox.Show("Numerical expression is required.", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                ((TextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// Used for integer properties such as the filter order, file count, wave count, resampling
        /// rate and azimuth.
        /// </summary>
        private void TextBoxInt_Validating(object sender, CancelEventArgs e)
        {
            bool res = int.TryParse(((TextBox)sender).Text, out int v);
            if (res)
            {
                string prop = ((TextBox)sender).Tag.ToString();
                opts.GetType().GetProperty(prop).SetValue(opts, v);
            }
            else
            {
                MessageBox.Show("Integer expression is required.", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                ((TextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// Accepts commas or semicolons: "1.5; 2" splits into "1.5" and " 2", and double.TryParse
        /// allows the surrounding spaces, giving {1.5, 2}. Empty text or a trailing separator
        /// yields an empty piece that fails to parse, and then nothing is stored.
        /// </summary>
        private void TextBoxMultiply_Validating(object sender, CancelEventArgs e)
        {
            string[] slist = textBoxMultiply.Text.Split(new char[] { ',', ';' });
            double[] values = new double[slist.Length];
            for (int i = 0; i < slist.Length; i++)
            {
                if (double.TryParse(slist[i], out values[i]))
                    continue;
                MessageBox.Show("Values separated by commas are required.", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                ((TextBox)sender).SelectAll();
                return;
            }

            opts.Multipliers = values;
        }

        /// <summary>
        /// Any text is accepted, including an empty string.
        /// </summary>
        private void TextBoxString_Validating(object sender, CancelEventArgs e)
        {
            string v = ((TextBox)sender).Text;
            string prop = ((TextBox)sender).Tag.ToString();
            opts.GetType().GetProperty(prop).SetValue(opts, v);
        }

        /// <summary>
        /// Same splitting as the multiplier list, but each piece must be an integer.
        /// </summary>
        private void TextBoxTurnDown_Validating(object sender, CancelEventArgs e)
        {
            string[] slist = textBoxTurnDown.Text.Split(new char[] { ',', ';' });
            int[] values = new int[slist.Length];
            for (int i = 0; i < slist.Length; i++)
            {
                if (int.TryParse(slist[i], out values[i]))
                    continue;
                MessageBox.Show("Values separated by commas are required.", "Warning", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                e.Cancel = true;
                ((TextBox)sender).SelectAll();
                return;
            }

            opts.TurnDownChannels = values;
        }

        #endregion
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each Tag set below is the Options property name that the reflection handlers use, and
        /// the Validating handler chosen fixes the value type parsed. Layout and text come from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialog));
            this.checkBoxOffset = new CheckBox();
            this.labelOffset = new Label();
            this.textBoxOffset = new TextBox();
            this.textBoxBandpassLow = new TextBox();
            this.labelBandpassLow = new Label();
            this.checkBoxBandpass = new CheckBox();
            this.textBoxBandpassHigh = new TextBox();
            this.labelBandpassHigh = new Label();
            this.textBoxBandpassOrder = new TextBox();
            this.labelBandpassOrder = new Label();
            this.textBoxCode = new TextBox();
            this.checkBoxCode = new CheckBox();
            this.textBoxTime = new TextBox();
            this.checkBoxTime = new CheckBox();
            this.textBoxTrimLength = new TextBox();
            this.labelTrimLength = new Label();
            this.textBoxTrimStart = new TextBox();
            this.labelTrimStart = new Label();
            this.checkBoxTrim = new CheckBox();
            this.textBoxCont = new TextBox();
            this.labelCont = new Label();
            this.textBoxMultiply = new TextBox();
            this.checkBoxMultiply = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.textBoxLog = new TextBox();
            this.checkBoxLog = new CheckBox();
            this.textBoxViewWave = new TextBox();
            this.labelViewWave = new Label();
            this.toolTip = new ToolTip(this.components);
            this.textBoxWaveCount = new TextBox();
            this.checkBoxOverlay = new CheckBox();
            this.textBoxResample = new TextBox();
            this.checkBoxResample = new CheckBox();
            this.checkBoxAdjust = new CheckBox();
            this.textBoxTurnDown = new TextBox();
            this.checkTurnDown = new CheckBox();
            this.textBoxAzim = new TextBox();
            this.checkBoxAzim = new CheckBox();
            this.textBoxInst = new TextBox();
            this.labelWaveCount = new Label();
            this.buttonSave = new Button();
            this.labelAzim = new Label();
            this.SuspendLayout();
            // 
            // checkBoxOffset
            // 
            resources.ApplyResources(this.checkBoxOffset, "checkBoxOffset");
            this.checkBoxOffset.Name = "checkBoxOffset";
            this.checkBoxOffset.Tag = "RemovesOffset";
            this.toolTip.SetToolTip(this.checkBoxOffset, resources.GetString("checkBoxOffset.ToolTip"));
            this.checkBoxOffset.UseVisualStyleBackColor = true;
            this.checkBoxOffset.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // labelOffset
            // 
            resources.ApplyResources(this.labelOffset, "labelOffset");
            this.labelOffset.Name = "labelOffset";
            // 
            // textBoxOffset
            // 
            resources.ApplyResources(this.textBoxOffset, "textBoxOffset");
            this.textBoxOffset.Name = "textBoxOffset";
            this.textBoxOffset.Tag = "TimeForOffset";
            this.toolTip.SetToolTip(this.textBoxOffset, resources.GetString("textBoxOffset.ToolTip"));
            this.textBoxOffset.EnabledChanged += new EventHandler(this.TextBoxOffset_EnabledChanged);
            this.textBoxOffset.Validating += new CancelEventHandler(this.TextBoxDouble_Validating);
            // 
            // textBoxBandpassLow
            // 
            resources.ApplyResources(this.textBoxBandpassLow, "textBoxBandpassLow");
            this.textBoxBandpassLow.Name = "textBoxBandpassLow";
            this.textBoxBandpassLow.Tag = "LowcutFreq";
            this.toolTip.SetToolTip(this.textBoxBandpassLow, resources.GetString("textBoxBandpassLow.ToolTip"));
            this.textBoxBandpassLow.EnabledChanged += new EventHandler(this.TextBoxBandpassLow_EnabledChanged);
            this.textBoxBandpassLow.Validating += new CancelEventHandler(this.TextBoxDouble_Validating);
            // 
            // labelBandpassLow
            // 
            resources.ApplyResources(this.labelBandpassLow, "labelBandpassLow");
            this.labelBandpassLow.Name = "labelBandpassLow";
            this.labelBandpassLow.Tag = "LowcutFreq";
            // 
            // checkBoxBandpass
            // 
            resources.ApplyResources(this.checkBoxBandpass, "checkBoxBandpass");
            this.checkBoxBandpass.Name = "checkBoxBandpass";
            this.checkBoxBandpass.Tag = "AppliesBandpassFilter";
            this.toolTip.SetToolTip(this.checkBoxBandpass, resources.GetString("checkBoxBandpass.ToolTip"));
            this.checkBoxBandpass.UseVisualStyleBackColor = true;
            this.checkBoxBandpass.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxBandpassHigh
            // 
            resources.ApplyResources(this.textBoxBandpassHigh, "textBoxBandpassHigh");
            this.textBoxBandpassHigh.Name = "textBoxBandpassHigh";
            this.textBoxBandpassHigh.Tag = "HighcutFreq";
            this.toolTip.SetToolTip(this.textBoxBandpassHigh, resources.GetString("textBoxBandpassHigh.ToolTip"));
            this.textBoxBandpassHigh.EnabledChanged += new EventHandler(this.TextBoxBandpassHigh_EnabledChanged);
            this.textBoxBandpassHigh.Validating += new CancelEventHandler(this.TextBoxDouble_Validating);
            // 
            // labelBandpassHigh
            // 
            resources.ApplyResources(this.labelBandpassHigh, "labelBandpassHigh");
            this.labelBandpassHigh.Name = "labelBandpassHigh";
            this.labelBandpassHigh.Tag = "HighcutFreq";
            // 
            // textBoxBandpassOrder
            // 
            resources.ApplyResources(this.textBoxBandpassOrder, "textBoxBandpassOrder");
            this.textBoxBandpassOrder.Name = "textBoxBandpassOrder";
            this.textBoxBandpassOrder.Tag = "FilterOrder";
            this.toolTip.SetToolTip(this.textBoxBandpassOrder, resources.GetString("textBoxBandpassOrder.ToolTip"));
            this.textBoxBandpassOrder.EnabledChanged += new EventHandler(this.TextBoxBandpassOrder_EnabledChanged);
            this.textBoxBandpassOrder.Validating += new CancelEventHandler(this.TextBoxInt_Validating);
            // 
            // labelBandpassOrder
            // 
            resources.ApplyResources(this.labelBandpassOrder, "labelBandpassOrder");
            this.labelBandpassOrder.Name = "labelBandpassOrder";
            // 
            // textBoxCode
            // 
            resources.ApplyResources(this.textBoxCode, "textBoxCode");
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.Tag = "StationCode";
            this.toolTip.SetToolTip(this.textBoxCode, resources.GetString("textBoxCode.ToolTip"));
            this.textBoxCode.Validating += new CancelEventHandler(this.TextBoxString_Validating);
            // 
            // checkBoxCode
            // 
            resources.ApplyResources(this.checkBoxCode, "checkBoxCode");
            this.checkBoxCode.Name = "checkBoxCode";
            this.checkBoxCode.Tag = "SpecifiesStationCode";
            this.toolTip.SetToolTip(this.checkBoxCode, resources.GetString("checkBoxCode.ToolTip"));
            this.checkBoxCode.UseVisualStyleBackColor = true;
            this.checkBoxCode.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxTime
            // 
            resources.ApplyResources(this.textBoxTime, "textBoxTime");
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.Tag = "StartTime";
            this.toolTip.SetToolTip(this.textBoxTime, resources.GetString("textBoxTime.ToolTip"));
            this.textBoxTime.Validating += new CancelEventHandler(this.TextBoxDateTime_Validating);
            // 
            // checkBoxTime
            // 
            resources.ApplyResources(this.checkBoxTime, "checkBoxTime");
            this.checkBoxTime.Name = "checkBoxTime";
            this.checkBoxTime.Tag = "ModifiesStartTime";
            this.toolTip.SetToolTip(this.checkBoxTime, resources.GetString("checkBoxTime.ToolTip"));
            this.checkBoxTime.UseVisualStyleBackColor = true;
            this.checkBoxTime.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxTrimLength
            // 
            resources.ApplyResources(this.textBoxTrimLength, "textBoxTrimLength");
            this.textBoxTrimLength.Name = "textBoxTrimLength";
            this.textBoxTrimLength.Tag = "TrimLength";
            this.toolTip.SetToolTip(this.textBoxTrimLength, resources.GetString("textBoxTrimLength.ToolTip"));
            this.textBoxTrimLength.EnabledChanged += new EventHandler(this.TextBoxTrimLength_EnabledChanged);
            this.textBoxTrimLength.Validating += new CancelEventHandler(this.TextBoxDouble_Validating);
            // 
            // labelTrimLength
            // 
            resources.ApplyResources(this.labelTrimLength, "labelTrimLength");
            this.labelTrimLength.Name = "labelTrimLength";
            // 
            // textBoxTrimStart
            // 
            resources.ApplyResources(this.textBoxTrimStart, "textBoxTrimStart");
            this.textBoxTrimStart.Name = "textBoxTrimStart";
            this.textBoxTrimStart.Tag = "TrimStart";
            this.toolTip.SetToolTip(this.textBoxTrimStart, resources.GetString("textBoxTrimStart.ToolTip"));
            this.textBoxTrimStart.EnabledChanged += new EventHandler(this.TextBoxTrimStart_EnabledChanged);
            this.textBoxTrimStart.Validating += new CancelEventHandler(this.TextBoxDouble_Validating);
            // 
            // labelTrimStart
            // 
            resources.ApplyResources(this.labelTrimStart, "labelTrimStart");
            this.labelTrimStart.Name = "labelTrimStart";
            // 
            // checkBoxTrim
            // 
            resources.ApplyResources(this.checkBoxTrim, "checkBoxTrim");
            this.checkBoxTrim.Name = "checkBoxTrim";
            this.checkBoxTrim.Tag = "TrimsRecordTime";
            this.toolTip.SetToolTip(this.checkBoxTrim, resources.GetString("checkBoxTrim.ToolTip"));
            this.checkBoxTrim.UseVisualStyleBackColor = true;
            this.checkBoxTrim.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxCont
            // 
            resources.ApplyResources(this.textBoxCont, "textBoxCont");
            this.textBoxCont.Name = "textBoxCont";
            this.textBoxCont.Tag = "ContinuousFileCount";
            this.toolTip.SetToolTip(this.textBoxCont, resources.GetString("textBoxCont.ToolTip"));
            this.textBoxCont.Validating += new CancelEventHandler(this.TextBoxInt_Validating);
            // 
            // labelCont
            // 
            resources.ApplyResources(this.labelCont, "labelCont");
            this.labelCont.Name = "labelCont";
            // 
            // textBoxMultiply
            // 
            resources.ApplyResources(this.textBoxMultiply, "textBoxMultiply");
            this.textBoxMultiply.Name = "textBoxMultiply";
            this.textBoxMultiply.Tag = "Multipliers";
            this.toolTip.SetToolTip(this.textBoxMultiply, resources.GetString("textBoxMultiply.ToolTip"));
            this.textBoxMultiply.Validating += new CancelEventHandler(this.TextBoxMultiply_Validating);
            // 
            // checkBoxMultiply
            // 
            resources.ApplyResources(this.checkBoxMultiply, "checkBoxMultiply");
            this.checkBoxMultiply.Name = "checkBoxMultiply";
            this.checkBoxMultiply.Tag = "MultipliesFactor";
            this.toolTip.SetToolTip(this.checkBoxMultiply, resources.GetString("checkBoxMultiply.ToolTip"));
            this.checkBoxMultiply.UseVisualStyleBackColor = true;
            this.checkBoxMultiply.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxLog
            // 
            resources.ApplyResources(this.textBoxLog, "textBoxLog");
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.Tag = "LogDigestFile";
            this.toolTip.SetToolTip(this.textBoxLog, resources.GetString("textBoxLog.ToolTip"));
            this.textBoxLog.Validating += new CancelEventHandler(this.TextBoxString_Validating);
            // 
            // checkBoxLog
            // 
            resources.ApplyResources(this.checkBoxLog, "checkBoxLog");
            this.checkBoxLog.Name = "checkBoxLog";
            this.checkBoxLog.Tag = "LogsDigest";
            this.toolTip.SetToolTip(this.checkBoxLog, resources.GetString("checkBoxLog.ToolTip"));
            this.checkBoxLog.UseVisualStyleBackColor = true;
            this.checkBoxLog.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            this.checkBoxLog.VisibleChanged += new EventHandler(this.CheckBoxLog_VisibleChanged);
            // 
            // textBoxViewWave
            // 
            resources.ApplyResources(this.textBoxViewWave, "textBoxViewWave");
            this.textBoxViewWave.Name = "textBoxViewWave";
            this.textBoxViewWave.Tag = "PathToViewWave";
            this.toolTip.SetToolTip(this.textBoxViewWave, resources.GetString("textBoxViewWave.ToolTip"));
            this.textBoxViewWave.Validating += new CancelEventHandler(this.TextBoxString_Validating);
            // 
            // labelViewWave
            // 
            resources.ApplyResources(this.labelViewWave, "labelViewWave");
            this.labelViewWave.Name = "labelViewWave";
            // 
            // textBoxWaveCount
            // 
            resources.ApplyResources(this.textBoxWaveCount, "textBoxWaveCount");
            this.textBoxWaveCount.Name = "textBoxWaveCount";
            this.textBoxWaveCount.Tag = "PlotWaveCount";
            this.toolTip.SetToolTip(this.textBoxWaveCount, resources.GetString("textBoxWaveCount.ToolTip"));
            this.textBoxWaveCount.Validating += new CancelEventHandler(this.TextBoxInt_Validating);
            // 
            // checkBoxOverlay
            // 
            resources.ApplyResources(this.checkBoxOverlay, "checkBoxOverlay");
            this.checkBoxOverlay.Name = "checkBoxOverlay";
            this.checkBoxOverlay.Tag = "OverlaysWave";
            this.toolTip.SetToolTip(this.checkBoxOverlay, resources.GetString("checkBoxOverlay.ToolTip"));
            this.checkBoxOverlay.UseVisualStyleBackColor = true;
            this.checkBoxOverlay.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxResample
            // 
            resources.ApplyResources(this.textBoxResample, "textBoxResample");
            this.textBoxResample.Name = "textBoxResample";
            this.textBoxResample.Tag = "ResamplingFreq";
            this.toolTip.SetToolTip(this.textBoxResample, resources.GetString("textBoxResample.ToolTip"));
            this.textBoxResample.Validating += new CancelEventHandler(this.TextBoxInt_Validating);
            // 
            // checkBoxResample
            // 
            resources.ApplyResources(this.checkBoxResample, "checkBoxResample");
            this.checkBoxResample.Name = "checkBoxResample";
            this.checkBoxResample.Tag = "ResamplesWave";
            this.toolTip.SetToolTip(this.checkBoxResample, resources.GetString("checkBoxResample.ToolTip"));
            this.checkBoxResample.UseVisualStyleBackColor = true;
            this.checkBoxResample.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // checkBoxAdjust
            // 
            resources.ApplyResources(this.checkBoxAdjust, "checkBoxAdjust");
            this.checkBoxAdjust.Name = "checkBoxAdjust";
            this.checkBoxAdjust.Tag = "AdjustsRecordTime";
            this.toolTip.SetToolTip(this.checkBoxAdjust, resources.GetString("checkBoxAdjust.ToolTip"));
            this.checkBoxAdjust.UseVisualStyleBackColor = true;
            this.checkBoxAdjust.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxTurnDown
            // 
            resources.ApplyResources(this.textBoxTurnDown, "textBoxTurnDown");
            this.textBoxTurnDown.Name = "textBoxTurnDown";
            this.textBoxTurnDown.Tag = "TurnDownChannels";
            this.toolTip.SetToolTip(this.textBoxTurnDown, resources.GetString("textBoxTurnDown.ToolTip"));
            this.textBoxTurnDown.Validating += new CancelEventHandler(this.TextBoxTurnDown_Validating);
            // 
            // checkTurnDown
            // 
            resources.ApplyResources(this.checkTurnDown, "checkTurnDown");
            this.checkTurnDown.Name = "checkTurnDown";
            this.checkTurnDown.Tag = "TurnsDownChannels";
            this.toolTip.SetToolTip(this.checkTurnDown, resources.GetString("checkTurnDown.ToolTip"));
            this.checkTurnDown.UseVisualStyleBackColor = true;
            this.checkTurnDown.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            // 
            // textBoxAzim
            // 
            resources.ApplyResources(this.textBoxAzim, "textBoxAzim");
            this.textBoxAzim.Name = "textBoxAzim";
            this.textBoxAzim.Tag = "Azimuth";
            this.textBoxAzim.EnabledChanged += new EventHandler(this.TextBoxAzim_EnabledChanged);
            this.textBoxAzim.Validating += new CancelEventHandler(this.TextBoxInt_Validating);
            // 
            // checkBoxAzim
            // 
            resources.ApplyResources(this.checkBoxAzim, "checkBoxAzim");
            this.checkBoxAzim.Name = "checkBoxAzim";
            this.checkBoxAzim.Tag = "SetsInstAzim";
            this.checkBoxAzim.UseVisualStyleBackColor = true;
            this.checkBoxAzim.CheckedChanged += new EventHandler(this.CheckBoxes_CheckedChanged);
            this.checkBoxAzim.VisibleChanged += new EventHandler(this.CheckBoxAzim_VisibleChanged);
            // 
            // textBoxInst
            // 
            resources.ApplyResources(this.textBoxInst, "textBoxInst");
            this.textBoxInst.Name = "textBoxInst";
            this.textBoxInst.Tag = "Instrument";
            this.textBoxInst.Validating += new CancelEventHandler(this.TextBoxString_Validating);
            // 
            // labelWaveCount
            // 
            resources.ApplyResources(this.labelWaveCount, "labelWaveCount");
            this.labelWaveCount.Name = "labelWaveCount";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.ButtonSave_Click);
            // 
            // labelAzim
            // 
            resources.ApplyResources(this.labelAzim, "labelAzim");
            this.labelAzim.Name = "labelAzim";
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.textBoxTurnDown);
            this.Controls.Add(this.checkTurnDown);
            this.Controls.Add(this.checkBoxAdjust);
            this.Controls.Add(this.textBoxResample);
            this.Controls.Add(this.checkBoxResample);
            this.Controls.Add(this.labelAzim);
            this.Controls.Add(this.textBoxInst);
            this.Controls.Add(this.textBoxAzim);
            this.Controls.Add(this.checkBoxAzim);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.checkBoxOverlay);
            this.Controls.Add(this.textBoxWaveCount);
            this.Controls.Add(this.labelWaveCount);
            this.Controls.Add(this.textBoxViewWave);
            this.Controls.Add(this.labelViewWave);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.checkBoxLog);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxMultiply);
            this.Controls.Add(this.checkBoxMultiply);
            this.Controls.Add(this.textBoxCont);
            this.Controls.Add(this.labelCont);
            this.Controls.Add(this.textBoxTrimLength);
            this.Controls.Add(this.labelTrimLength);
            this.Controls.Add(this.textBoxTrimStart);
            this.Controls.Add(this.labelTrimStart);
            this.Controls.Add(this.checkBoxTrim);
            this.Controls.Add(this.textBoxTime);
            this.Controls.Add(this.checkBoxTime);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.checkBoxCode);
            this.Controls.Add(this.textBoxBandpassOrder);
            this.Controls.Add(this.labelBandpassOrder);
            this.Controls.Add(this.textBoxBandpassHigh);
            this.Controls.Add(this.labelBandpassHigh);
            this.Controls.Add(this.textBoxBandpassLow);
            this.Controls.Add(this.labelBandpassLow);
            this.Controls.Add(this.checkBoxBandpass);
            this.Controls.Add(this.textBoxOffset);
            this.Controls.Add(this.labelOffset);
            this.Controls.Add(this.checkBoxOffset);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OptionDialog";
            this.Tag = "";
            this.Shown += new EventHandler(this.OptionDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
