/*
 * Code editor form: the given text goes into a FastColoredTextBox, Save and Cancel set the public
 * saveChanges flag and close, so the flag and fctb.Text can be read afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace ModelBuilder.Dialogs
{
    /// <summary>
    /// Code editor window for a macro. saveChanges tells whether it was closed with Save.
    /// </summary>
    public class Dialog : Form
    {
        public FastColoredTextBox fctb;
        public bool saveChanges = false;

        private Button btnSave;
        private Button btnCancel;
        private Panel pnlButtons;

        public Dialog(string aTitle, string aText, bool aEditable)
        {
            InitializeComponent();
            this.Text = aTitle;
            fctb.Text = aText;
            fctb.ReadOnly = !aEditable;
            // Read-only text cannot be saved, so saveChanges stays false.
            btnSave.Enabled = aEditable;
        }

        private void InitializeComponent()
        {
            this.fctb = new FastColoredTextBox();
            this.pnlButtons = new Panel();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // fctb
            // 
            this.fctb.Dock = DockStyle.Fill;
            this.fctb.Name = "fctb";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Size = new Size(700, 40);
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSave.Location = new Point(536, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 25);
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(617, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // Dialog
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(700, 500);
            this.Controls.Add(this.fctb);
            this.Controls.Add(this.pnlButtons);
            this.Name = "Dialog";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            saveChanges = true;
            this.Close();
        }

        /// <summary>
        /// Escape also runs this, since btnCancel is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            saveChanges = false;
            this.Close();
        }
    }
}
