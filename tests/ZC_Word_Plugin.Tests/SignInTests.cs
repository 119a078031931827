/*
 * Signs in and out through the fixture and checks four things: the token in the settings XML,
 * CommonModule's static login state, the task pane, and the ribbon buttons. addin.SignIn returns
 * the messages shown during sign-in, and returns none when sign-in succeeds. StoredToken reloads
 * the file on every call, so it always reflects the latest save.
 */
using System.Linq;
using System.Xml;
using Xunit;
using ZC_Word_Plugin.Classes;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Properties;

namespace ZC_Word_Plugin.Tests
{
    /// <summary>Signing in and out through the popup, against the service stand-in.</summary>
    public class SignInTests : System.IDisposable
    {
        private readonly AddinFixture addin = new AddinFixture();

        public void Dispose() { addin.Dispose(); }

        private string StoredToken()
        {
            XmlDocument settings = new XmlDocument();
            settings.Load(addin.SettingsFile);
            // After sign-out the node is still present, but its text is empty.
            return settings.SelectSingleNode("//logindtls/token").InnerText;
        }

        [Fact]
        public void SignInListsTheApplicationsInThePaneAndFlipsTheButtons()
        {
            Assert.Empty(addin.SignIn());
            Assert.True(CommonModule._IsLogin);
            // The saved token is 32 characters long and matches the ticket held in memory.
            Assert.Equal(32, StoredToken().Length);
            Assert.Equal(CommonModule._EvdezaAccessTicket, StoredToken());
            // The pane's ComboBoxApp lists the application names in the order they are received.
            Assert.Equal(new object[] { "Human Resources", "Sales" }, AddinFixture.Find<System.Windows.Forms.ComboBox>(addin.Pane, "ComboBoxApp").Items.Cast<object>());
            Assert.True(Connect.CTP.Visible);
            Assert.False(addin.Button(Resources.SignIn).Enabled);
            Assert.True(addin.Button(Resources.SignOut).Enabled);
            Assert.True(addin.Button(Resources.ShowHide).Enabled);
        }

        [Fact]
        public void SignOutDeletesTheTokenAtTheServiceAndHidesThePane()
        {
            addin.SignIn();
            string token = StoredToken();
            // Dialogs.Answer runs the click and returns the texts of the message boxes it
            // answered; sign-out shows exactly one.
            Assert.Equal(new[] { "Logged out" }, Dialogs.Answer(() => addin.Button(Resources.SignOut).Execute()));
            Assert.Equal("", StoredToken());
            Assert.False(CommonModule._IsLogin);
            Assert.False(Connect.CTP.Visible);
            Assert.True(addin.Button(Resources.SignIn).Enabled);
            Assert.False(addin.Button(Resources.SignOut).Enabled);
            // The service has forgotten the token: a request that still carries it gets nothing.
            CommonModule._EvdezaAccessTicket = token;
            Assert.Empty(AppUtil.getApplications());
        }

        [Theory]
        [InlineData("", "ann-pass", "E-mail is mandatory.")]
        [InlineData("ann@example.com", "", "Password is mandatory.")]
        [InlineData("nobody@example.com", "ann-pass", "Invalid e-mail or password.")]
        [InlineData("ann@example.com", "wrong", "Invalid e-mail or password.")]
        public void AFailedSignInSaysWhyAndSignsNobodyIn(string email, string password, string message)
        {
            // Empty fields get their own messages, while an unknown e-mail and a wrong password
            // give the same message.
            Assert.Equal(new[] { message }, addin.SignIn(email, password));
            Assert.False(CommonModule._IsLogin);
            Assert.False(Connect.CTP.Visible);
            Assert.True(addin.Button(Resources.SignIn).Enabled);
        }
    }
}
