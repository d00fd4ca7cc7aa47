/*
 * Edits a deep copy of a Database, so the caller's object changes only if the caller reads the
 * Database property back after OK. Each control's change handler writes straight into that copy,
 * and Database must be set before the dialog is shown, since every handler dereferences it. Save
 * writes the copy to its XML file and keeps the dialog open; OK and Cancel close it through their
 * DialogResult.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Dialog editing a copy of a Database's settings
    /// </summary>
    public class DatabaseDialog : Form
    {
        /// <summary>
        /// The copy being edited; null until the Database setter runs.
        /// </summary>
        private Database db;

        private System.ComponentModel.IContainer components = null;
        private CheckBox checkBoxRefers;
        private Label labelConnection;
        private TextBox textBoxConnection;
        private Label labelTable;
        private TextBox textBoxTable;
        private DataGridView dataGridViewItems;
        private DataGridViewTextBoxColumn columnKey;
        private DataGridViewTextBoxColumn columnName;
        private Button buttonSave;
        private Button buttonOk;
        private Button buttonCancel;

        public DatabaseDialog()
        {
            InitializeComponent();
        }

        public Database Database
        {
            set
            {
                // The getter returns this same copy, not a new clone, so repeated reads share one
                // object.
                this.db = Tools.CloneObject(value);
                this.InitControls();
            }
            get
            {
                return this.db;
            }
        }

        /// <summary>
        /// Assigning the controls fires their change handlers, which write the same values back
        /// into db.
        /// </summary>
        private void InitControls()
        {
            this.checkBoxRefers.Checked = this.db.RefersDatabase;
            this.textBoxConnection.Text = this.db.ConnectionString;
            this.textBoxTable.Text = this.db.TableName;
            // Clearing lets the Database setter run more than once without duplicating rows.
            this.dataGridViewItems.Rows.Clear();
            // a copy: adding a row raises CellValueChanged, which writes QueryItems
            foreach (var item in this.db.QueryItems.ToList())
            {
                // Only existing keys get rows; users can neither add nor delete rows, and the key
                // column is read-only, so only column names change.
                this.dataGridViewItems.Rows.Add(item.Key, item.Value);
            }
        }

        private void CheckBoxRefers_CheckedChanged(object sender, EventArgs e)
        {
            this.db.RefersDatabase = this.checkBoxRefers.Checked;
        }

        private void TextBoxConnection_TextChanged(object sender, EventArgs e)
        {
            this.db.ConnectionString = this.textBoxConnection.Text;
        }

        private void TextBoxTable_TextChanged(object sender, EventArgs e)
        {
            this.db.TableName = this.textBoxTable.Text;
        }

        private void DataGridViewItems_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header, and column 0 holds the read-only keys, so only edited column
            // names are written back.
            if (e.RowIndex >= 0 && e.ColumnIndex == 1)
            {
                DataGridViewRow row = this.dataGridViewItems.Rows[e.RowIndex];
                // An emptied cell is stored as "", which makes SelectData select the key itself.
                this.db.QueryItems[(string)row.Cells[0].Value] = (string)row.Cells[1].Value ?? "";
            }
        }

        /// <summary>
        /// Cancel has no handler, so an unfinished cell edit is dropped along with the copy.
        /// </summary>
        private void Buttons_Click(object sender, EventArgs e)
        {
            // commit a cell still being edited
            this.dataGridViewItems.EndEdit();
            // EndEdit raises CellValueChanged, so a value still being typed reaches QueryItems
            // before saving or closing.
            if (sender == this.buttonSave)
            {
                Database.SaveDatabaseToXmlFile(this.db);
            }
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
            this.checkBoxRefers = new CheckBox();
            this.labelConnection = new Label();
            this.textBoxConnection = new TextBox();
            this.labelTable = new Label();
            this.textBoxTable = new TextBox();
            this.dataGridViewItems = new DataGridView();
            this.columnKey = new DataGridViewTextBoxColumn();
            this.columnName = new DataGridViewTextBoxColumn();
            this.buttonSave = new Button();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dataGridViewItems).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxRefers
            // 
            this.checkBoxRefers.AutoSize = true;
            this.checkBoxRefers.Location = new Point(12, 12);
            this.checkBoxRefers.Name = "checkBoxRefers";
            this.checkBoxRefers.Text = "Refer to the database";
            this.checkBoxRefers.UseVisualStyleBackColor = true;
            this.checkBoxRefers.CheckedChanged += new EventHandler(this.CheckBoxRefers_CheckedChanged);
            // 
            // labelConnection
            // 
            this.labelConnection.AutoSize = true;
            this.labelConnection.Location = new Point(12, 42);
            this.labelConnection.Name = "labelConnection";
            this.labelConnection.Text = "ODBC connection string";
            // 
            // textBoxConnection
            // 
            this.textBoxConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxConnection.Location = new Point(12, 60);
            this.textBoxConnection.Name = "textBoxConnection";
            this.textBoxConnection.Size = new Size(456, 20);
            this.textBoxConnection.TextChanged += new EventHandler(this.TextBoxConnection_TextChanged);
            // 
            // labelTable
            // 
            this.labelTable.AutoSize = true;
            this.labelTable.Location = new Point(12, 90);
            this.labelTable.Name = "labelTable";
            this.labelTable.Text = "Table";
            // 
            // textBoxTable
            // 
            this.textBoxTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxTable.Location = new Point(12, 108);
            this.textBoxTable.Name = "textBoxTable";
            this.textBoxTable.Size = new Size(456, 20);
            this.textBoxTable.TextChanged += new EventHandler(this.TextBoxTable_TextChanged);
            // 
            // columnKey
            // 
            this.columnKey.HeaderText = "Item";
            this.columnKey.Name = "columnKey";
            this.columnKey.ReadOnly = true;
            this.columnKey.Width = 160;
            // 
            // columnName
            // 
            this.columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.columnName.HeaderText = "Column name";
            this.columnName.Name = "columnName";
            // 
            // dataGridViewItems
            // 
            this.dataGridViewItems.AllowUserToAddRows = false;
            this.dataGridViewItems.AllowUserToDeleteRows = false;
            this.dataGridViewItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewItems.Columns.AddRange(new DataGridViewColumn[] { this.columnKey, this.columnName });
            this.dataGridViewItems.Location = new Point(12, 140);
            this.dataGridViewItems.Name = "dataGridViewItems";
            this.dataGridViewItems.RowHeadersVisible = false;
            this.dataGridViewItems.Size = new Size(456, 230);
            this.dataGridViewItems.CellValueChanged += new DataGridViewCellEventHandler(this.DataGridViewItems_CellValueChanged);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonSave.Location = new Point(12, 382);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(75, 25);
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.Buttons_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(312, 382);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.Buttons_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(393, 382);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // DatabaseDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(480, 419);
            this.Controls.Add(this.checkBoxRefers);
            this.Controls.Add(this.labelConnection);
            this.Controls.Add(this.textBoxConnection);
            this.Controls.Add(this.labelTable);
            this.Controls.Add(this.textBoxTable);
            this.Controls.Add(this.dataGridViewItems);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)this.dataGridViewItems).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
