/*
 * Shows a list of strings in a modal dialog and returns the index picked. The list must not be
 * empty, because index 0 is selected before showing and that throws on an empty list. Cancelling,
 * closing or having no selection all return 0, so a caller cannot tell them apart from picking the
 * first item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Dialog to choose one of several items
    /// </summary>
    public class ItemSelector : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelMessage;
        private ListBox listBoxItems;
        private Button buttonOk;
        private Button buttonCancel;

        public ItemSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label auto-sizes, so a long message widens rather than wraps.
        /// </summary>
        public string Message
        {
            get
            {
                return this.labelMessage.Text;
            }
            set
            {
                this.labelMessage.Text = value;
            }
        }

        /// <summary>
        /// Shows the items and returns the index chosen (the first one when cancelled)
        /// </summary>
        public int ShowDialog(List<string> items)
        {
            this.listBoxItems.Items.Clear();
            this.listBoxItems.Items.AddRange(items.ToArray());
            // Preselecting the first item lets OK or Enter accept it without a click.
            this.listBoxItems.SelectedIndex = 0;
            if (base.ShowDialog() == DialogResult.OK && this.listBoxItems.SelectedIndex >= 0)
            {
                return this.listBoxItems.SelectedIndex;
            }
            return 0;
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog; it accepts the current selection, which
        /// the double-click has just made.
        /// </summary>
        private void ListBoxItems_DoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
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
            this.labelMessage = new Label();
            this.listBoxItems = new ListBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new Point(12, 9);
            this.labelMessage.Name = "labelMessage";
            // 
            // listBoxItems
            // 
            this.listBoxItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listBoxItems.HorizontalScrollbar = true;
            this.listBoxItems.IntegralHeight = false;
            this.listBoxItems.Location = new Point(12, 32);
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.Size = new Size(456, 180);
            this.listBoxItems.DoubleClick += new EventHandler(this.ListBoxItems_DoubleClick);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(312, 222);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(393, 222);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ItemSelector
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(480, 259);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ItemSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
