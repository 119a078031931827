/*
 * A fixed-size dialog, centered on screen, whose texts all come from the resources; Enter clicks
 * OK through AcceptButton, and that closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZC_Word_Plugin.Forms
{
    /// <summary>
    /// Shows what the add-in does; OK closes it.
    /// </summary>
    public class About : Form
    {
        private Label LabelDescription;
        private Button ButtonOK;

        public About()
        {
            InitializeComponent();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.LabelDescription = new Label();
            this.ButtonOK = new Button();
            this.SuspendLayout();
            this.LabelDescription.Location = new Point(12, 12);
            this.LabelDescription.Name = "LabelDescription";
            this.LabelDescription.Size = new Size(296, 60);
            this.LabelDescription.Text = Properties.Resources.Description;
            this.ButtonOK.Location = new Point(122, 80);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new Size(75, 27);
            this.ButtonOK.Text = Properties.Resources.OK;
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            this.AcceptButton = this.ButtonOK;
            this.ClientSize = new Size(320, 118);
            this.Controls.Add(this.LabelDescription);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Properties.Resources.About;
            this.ResumeLayout(false);
        }
    }
}
