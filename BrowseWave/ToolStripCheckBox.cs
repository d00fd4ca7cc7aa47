/*
 * Wraps a CheckBox so it can sit in a ToolStrip. It exposes the box's Checked state and raises its
 * own CheckedChanged event with this host item, not the inner control, as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrowseWave
{
    /// <summary>
    /// A CheckBox hosted in a ToolStrip.
    /// </summary>
    public class ToolStripCheckBox : ToolStripControlHost
    {
        public event EventHandler CheckedChanged;

        public ToolStripCheckBox()
            : base(new CheckBox())
        {
            // A transparent background lets the strip's background show through.
            this.CheckBox.BackColor = Color.Transparent;
            this.CheckBox.CheckedChanged += (sender, e) => this.CheckedChanged?.Invoke(this, e);
        }

        public CheckBox CheckBox
        {
            get { return (CheckBox)this.Control; }
        }

        public bool Checked
        {
            get { return this.CheckBox.Checked; }
            set { this.CheckBox.Checked = value; }
        }
    }
}
