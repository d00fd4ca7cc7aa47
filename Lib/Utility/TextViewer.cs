/*
 * Shows a text in a modeless, read-only, monospaced window owned by the given window, with both
 * scroll bars and no wrapping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Modeless window showing a text read-only
    /// </summary>
    public class TextViewer : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox textBox;

        public TextViewer()
        {
            InitializeComponent();
        }

        public void Show(IWin32Window owner, string text)
        {
            this.textBox.Text = text;
            // An empty selection at position 0 leaves the caret at the start, so nothing is
            // highlighted and the view opens at the top.
            this.textBox.Select(0, 0);
            base.Show(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = ScrollBars.Both;
            this.textBox.WordWrap = false;
            // 
            // TextViewer
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(600, 480);
            this.Controls.Add(this.textBox);
            this.Name = "TextViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
