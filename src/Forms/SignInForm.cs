/*
 * Checks both fields, passes them to AccessCreator.loginToCreator and, only when it returns true,
 * updates the shared CommonModule state and refreshes the task pane control. After success the
 * order is fixed: the login flag, the logindtls element, the token, the application table, then
 * the combo box. Any exception on the way is logged, not shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZC_Word_Plugin.Classes;
using ZC_Word_Plugin.Module;

namespace ZC_Word_Plugin.Forms
{
    /// <summary>
    /// Asks for the e-mail and password and signs in. On success the token is stored where Logout
    /// reads it and the applications are loaded into the task pane; on failure the form stays open.
    /// </summary>
    public class SignInForm : Form
    {
        private Label LabelUsername;
        private TextBox TextBoxUsername;
        private Label LabelPassword;
        private TextBox TextBoxPassword;
        private Button ButtonOK;
        private Button ButtonCancel;

        public SignInForm()
        {
            InitializeComponent();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The user name is trimmed before both this check and the sign-in, so a name of
                // only spaces counts as empty; the password is used untrimmed.
                if (TextBoxUsername.Text.Trim().Equals(""))
                {
                    MessageBox.Show(Properties.Resources.UserNameMandatory, Properties.Resources.EvdezaCreator);
                    return;
                }
                if (TextBoxPassword.Text.Equals(""))
                {
                    MessageBox.Show(Properties.Resources.PasswordMandatory, Properties.Resources.EvdezaCreator);
                    return;
                }
                // loginToCreator shows its own message when the sign-in fails.
                if (AccessCreator.loginToCreator(TextBoxUsername.Text.Trim(), TextBoxPassword.Text))
                {
                    CommonModule._IsLogin = true;
                    // setAuthToken needs the logindtls element, which this creates or empties.
                    CommonModule.loadAppConf("logindtls", "");
                    CommonModule.setAuthToken(CommonModule._EvdezaAccessTicket);
                    CommonModule.MyAppTable = AppUtil.getApplications();
                    Connect.MyUserControl.LoadAppComboBox();
                    Close();
                }
            }
            catch (Exception ex)
            {
                // This also catches failures after a successful sign-in; Close is then skipped and
                // the form stays open, although _IsLogin is already true.
                CommonModule.LogTheMessage(ex.ToString(), "ButtonOK_Click", "error", "");
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.LabelUsername = new Label();
            this.TextBoxUsername = new TextBox();
            this.LabelPassword = new Label();
            this.TextBoxPassword = new TextBox();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.SuspendLayout();
            this.LabelUsername.Location = new Point(12, 15);
            this.LabelUsername.Size = new Size(80, 18);
            this.LabelUsername.Text = Properties.Resources.Username;
            this.TextBoxUsername.Location = new Point(95, 12);
            this.TextBoxUsername.Name = "TextBoxUsername";
            this.TextBoxUsername.Size = new Size(200, 20);
            this.LabelPassword.Location = new Point(12, 45);
            this.LabelPassword.Size = new Size(80, 18);
            this.LabelPassword.Text = Properties.Resources.Password;
            this.TextBoxPassword.Location = new Point(95, 42);
            this.TextBoxPassword.Name = "TextBoxPassword";
            this.TextBoxPassword.Size = new Size(200, 20);
            this.TextBoxPassword.UseSystemPasswordChar = true;
            this.ButtonOK.Location = new Point(139, 75);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new Size(75, 27);
            this.ButtonOK.Text = Properties.Resources.OK;
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            this.ButtonCancel.Location = new Point(220, 75);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(75, 27);
            this.ButtonCancel.Text = Properties.Resources.Cancel;
            this.ButtonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            this.AcceptButton = this.ButtonOK;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(310, 114);
            this.Controls.Add(this.LabelUsername);
            this.Controls.Add(this.TextBoxUsername);
            this.Controls.Add(this.LabelPassword);
            this.Controls.Add(this.TextBoxPassword);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignInForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Properties.Resources.SignInFormTitle;
            this.ResumeLayout(false);
        }
    }
}
