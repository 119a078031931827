/*
 * Shows, loads and saves proxy settings. On load, CommonModule.ProxySetting, if not empty, is
 * decrypted and split on '|' into an enabled flag, host, username, password, port and domain that
 * fill the text boxes. Saving joins the same fields in the same order, encrypts them, passes the
 * result to loadAppConf under the key "ProxySettings" and then calls setAppConf; clearing the
 * checkbox stores an empty string instead. The checkbox also enables or disables every input
 * together.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Classes;
using System.Threading;

namespace ZC_Word_Plugin.Forms
{
    public partial class ProxySettings : Form
    {
        public ProxySettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by a caller before the form loads; when true, the load handler shows the alert label
        /// in red with the invalid-settings message.
        /// </summary>
        public bool notValid = false;

        private void ProxySettings_Load(object sender, EventArgs e)
        {
            try
            {
                // Must run before the notValid check, since it sets the alert label's text to the
                // success message that the check then replaces.
                changeForm();
                if (notValid)
                {
                    LabelUpdateAlert.ForeColor = System.Drawing.Color.Red;
                    LabelUpdateAlert.Text = (Properties.Resources.validproxysettings);
                    LabelUpdateAlert.Visible = true;
                }
                CommonModule.setAppConf();
                if (!CommonModule.ProxySetting.Equals(""))
                {
                    Crypt crypt = new Crypt();
                    // These arguments must match the Encrypt call in ButtonSave_Click exactly, or
                    // stored settings cannot be read. ProxySetting stays encrypted, as SetProxy
                    // reads it.
                    string proxySetting = crypt.Decrypt(CommonModule.ProxySetting, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 3, "IV_PLACEHOLDER16", 256);
                    char[] delimiter = { '|' };
                    // A saved record ends with '|', so it splits into seven parts; for example
                    // "True|host|user|pw|8080|corp|" gives split[1] = "host" and split[4] =
                    // "8080", with split[6] empty and unused. Fewer than six parts throws an index
                    // error, which the catch logs after the fields already filled.
                    var split = proxySetting.Split(delimiter);
                    if (split[0].Equals("True"))
                    {
                        // Checking the box raises CheckedChanged, which enables the inputs being
                        // filled below.
                        CheckBoxEnableProxy.Checked = true;
                        TextBoxHost.Text = split[1];
                        TextBoxUsername.Text = split[2];
                        TextBoxPassword.Text = split[3];
                        TextBoxPort.Text = split[4];
                        TextDomain.Text = split[5];
                    }
                }
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "ProxySettings_Load", "", "");
            }
        }

        private void changeForm()
        {
            this.Text = Properties.Resources.ProxySettings;
            CheckBoxEnableProxy.Text = Properties.Resources.Enableproxy;
            LblDomain.Text = Properties.Resources.Domain;
            LblHost.Text = Properties.Resources.Host;
            LblPassword.Text = Properties.Resources.Password;
            LblPort.Text = Properties.Resources.port;
            LblUsername.Text = Properties.Resources.ProxyUsername;
            LabelUpdateAlert.Text = Properties.Resources.UpdatedSuccessfully;
            ButtonSave.Text = Properties.Resources.SaveButton;
            ButtonCancel.Text = Properties.Resources.cancelbutton;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder strProxy = new StringBuilder();
                string strOutput = null;
                Crypt crypt = new Crypt();
                if (CheckBoxEnableProxy.Checked == true)
                {
                    // A checked bool appends as "True", the exact text the load handler compares
                    // split[0] with.
                    strProxy.Append(CheckBoxEnableProxy.Checked + "|");
                    strProxy.Append(TextBoxHost.Text + "|");
                    strProxy.Append(TextBoxUsername.Text + "|");
                    strProxy.Append(TextBoxPassword.Text + "|");
                    strProxy.Append(TextBoxPort.Text + "|");
                    strProxy.Append(TextDomain.Text + "|");
                    strOutput = crypt.Encrypt(strProxy.ToString(), "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 3, "IV_PLACEHOLDER16", 256);
                    CommonModule.loadAppConf("ProxySettings", strOutput);
                    CommonModule.setAppConf();
                }
                else
                {
                    // An empty value makes the load handler skip decryption and leave the form
                    // blank and unchecked.
                    strOutput = "";
                    CommonModule.loadAppConf("ProxySettings", strOutput);
                    CommonModule.setAppConf();
                }
                LabelUpdateAlert.ForeColor = System.Drawing.Color.Green;
                LabelUpdateAlert.Text = Properties.Resources.UpdatedSuccessfully;
                LabelUpdateAlert.Visible = true;
                // DoEvents lets the label paint before Sleep blocks the UI thread for one second;
                // the label is then hidden again.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(1000);
                LabelUpdateAlert.Visible = false;
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "ButtonSave_Click", "", "");
            }
            // Outside the try, so the form closes whether the save succeeded or its error was
            // logged.
            Close();
        }


        private void CheckBoxEnableProxy_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxEnableProxy.Checked == true)
            {
                // The designer starts all ten of these controls disabled; this toggles them
                // together with the checkbox.
                LblHost.Enabled = TextBoxHost.Enabled = LblPort.Enabled = TextBoxPort.Enabled = LblUsername.Enabled = TextBoxUsername.Enabled = LblPassword.Enabled = TextBoxPassword.Enabled = LblDomain.Enabled = TextDomain.Enabled = true;
            }
            else
            {
                LblHost.Enabled = TextBoxHost.Enabled = LblPort.Enabled = TextBoxPort.Enabled = LblUsername.Enabled = TextBoxUsername.Enabled = LblPassword.Enabled = TextBoxPassword.Enabled = LblDomain.Enabled = TextDomain.Enabled = false;
            }
        }
    }
}
