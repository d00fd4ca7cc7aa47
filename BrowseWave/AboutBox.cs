/*
 * A fixed-size dialog that, once its controls exist, reads the running assembly's product name and
 * version into its title and two labels; one OK button closes it on Enter or Esc.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrowseWave
{
    /// <summary>
    /// Shows the product's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelProductName;
        private Label labelVersion;
        private Button buttonOk;

        public AboutBox()
        {
            // This must run first, because it creates the labels that the lines below write to.
            InitializeComponent();
            Assembly asm = Assembly.GetExecutingAssembly();
            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute));
            // If the assembly has no product attribute, its simple name is used instead, so the
            // title and product label still get a name.
            string productName = product != null ? product.Product : asm.GetName().Name;
            this.Text = "About " + productName;
            this.labelProductName.Text = productName;
            this.labelVersion.Text = "Version " + asm.GetName().Version.ToString();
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
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.AutoSize = true;
            this.labelProductName.Font = new Font(this.Font.FontFamily, 12.0f, FontStyle.Bold);
            this.labelProductName.Location = new Point(20, 20);
            this.labelProductName.Name = "labelProductName";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(20, 52);
            this.labelVersion.Name = "labelVersion";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(195, 85);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // AboutBox
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new Size(290, 125);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
