/*
 * Drives the ProxySettings dialog through an AddinFixture as a user would, then sends a request
 * through AccessCreator.urlAccess and checks AccessCreator.MyProxy, the settings file and the log.
 * Open clicks the ribbon's proxy button and takes the newest dialog, Save fills that dialog and
 * clicks save, and Request makes the add-in apply the saved proxy. MyProxy is static, so each test
 * reads it only after calling Request.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;
using ZC_Word_Plugin.Forms;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Properties;
using Application = System.Windows.Forms.Application;

namespace ZC_Word_Plugin.Tests
{
    /// <summary>The Proxy settings dialog as a user fills it, and the requests that follow.</summary>
    public class ProxyTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test, so each test gets a fresh fixture, which Dispose
        /// releases.
        /// </summary>
        private readonly AddinFixture addin = new AddinFixture();

        public void Dispose() { addin.Dispose(); }

        private ProxySettings Open()
        {
            addin.Button(Resources.ProxySettings).Execute();
            // Last picks the newest dialog, in case earlier ones are still listed in OpenForms.
            return Application.OpenForms.OfType<ProxySettings>().Last();
        }

        private void Save(bool enabled, string port = "3128")
        {
            ProxySettings dialog = Open();
            // The checkbox is found by its control name because it is not exposed the way the text
            // boxes are.
            AddinFixture.Find<CheckBox>(dialog, "CheckBoxEnableProxy").Checked = enabled;
            // When the proxy is disabled, the text fields keep whatever they held and only the
            // checkbox changes.
            if (enabled)
            {
                dialog.TextBoxHost.Text = "proxy.example.com";
                dialog.TextBoxPort.Text = port;
                dialog.TextBoxUsername.Text = "proxyuser";
                dialog.TextBoxPassword.Text = "secret";
                dialog.TextDomain.Text = "CORP";
            }
            AddinFixture.Find<Button>(dialog, "ButtonSave").PerformClick();
        }

        /// <summary>Any request runs SetProxy first; the loopback address itself bypasses the proxy.</summary>
        private void Request()
        {
            // The reply to this request is not examined; only its effect on the proxy matters.
            AccessCreator.urlAccess(addin.Url + "apiauthtoken/delete?AUTHTOKEN=none", "");
        }

        [Fact]
        public void AnEnabledProxyIsSavedShownAgainAndApplied()
        {
            Save(true);
            // The host must not appear as plain text in the settings file, so the saved values are
            // stored in another form.
            Assert.DoesNotContain("proxy.example.com", File.ReadAllText(addin.SettingsFile));
            Request();
            // The host and port are combined into an http URI with a trailing slash.
            Assert.Equal(new System.Uri("http://proxy.example.com:3128/"), AccessCreator.MyProxy.Address);
            NetworkCredential credential = (NetworkCredential)AccessCreator.MyProxy.Credentials;
            Assert.Equal(new[] { "proxyuser", "secret", "CORP" }, new[] { credential.UserName, credential.Password, credential.Domain });
            ProxySettings reopened = Open();
            Assert.True(AddinFixture.Find<CheckBox>(reopened, "CheckBoxEnableProxy").Checked);
            Assert.Equal(new[] { "proxy.example.com", "3128", "proxyuser", "secret", "CORP" },
                new[] { reopened.TextBoxHost, reopened.TextBoxPort, reopened.TextBoxUsername, reopened.TextBoxPassword, reopened.TextDomain }.Select(t => t.Text));
        }

        [Fact]
        public void ASavedProxyIsStillAppliedAfterTheDialogIsCancelled()
        {
            Save(true);
            // Cancelling a dialog after a save leaves the saved settings in force.
            AddinFixture.Find<Button>(Open(), "ButtonCancel").PerformClick();
            Request();
            Assert.Equal(new System.Uri("http://proxy.example.com:3128/"), AccessCreator.MyProxy.Address);
        }

        [Fact]
        public void SwitchingTheProxyOffStopsIt()
        {
            Save(true);
            Request();
            Assert.NotNull(AccessCreator.MyProxy);
            // After saving with the box unticked, the next request sets MyProxy back to null.
            Save(false);
            Request();
            Assert.Null(AccessCreator.MyProxy);
        }

        [Fact]
        public void ANonNumericPortIsLoggedAndNotApplied()
        {
            Save(true, "abc");
            Request();
            Assert.Null(AccessCreator.MyProxy);
            // The FormatException from the port "abc" is written under SetProxy in the common log
            // file rather than being thrown out of the request.
            Assert.Contains("[SetProxy][Error]:System.FormatException", File.ReadAllText(Path.Combine(addin.Folder, CommonModule._LogFolder, CommonModule._CommonLogFile)));
        }
    }
}
