using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Core;
using Xunit;
using ZC_Word_Plugin.Forms;
using ZC_Word_Plugin.Module;
using Application = System.Windows.Forms.Application;
using ZC_Word_Plugin.Properties;

namespace ZC_Word_Plugin.Tests
{
    /// <summary>Loading the add-in, the popup's buttons, Show/Hide, About and the task pane.</summary>
    public class LoadAndPaneTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets its own
        /// service, settings folder and Word.
        /// </summary>
        private readonly AddinFixture addin;

        public LoadAndPaneTests()
        {
            addin = new AddinFixture();
        }

        public void Dispose() { addin.Dispose(); }

        [Fact]
        public void LoadCreatesSettingsWithDefaultsAndShowsSignInAlone()
        {
            // This second fixture skips the loadAppConf calls and has its own folder, so the
            // settings file read next holds only what loading the add-in wrote there by itself.
            using (AddinFixture fresh = new AddinFixture(pointAtService: false))
            {
                XmlDocument settings = new XmlDocument();
                settings.Load(fresh.SettingsFile);
                // The element names are checked in order, not just as a set.
                Assert.Equal(new[] { "creatorurl", "iamurl", "servicename", "culture" }, settings.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
                Assert.True(CommonModule.setAppConf());
                Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);
                CommandBarPopup popup = (CommandBarPopup)fresh.Word.CommandBars.FindControl(null, null, "EvdezaCreatorToolBar", null);
                Assert.Equal(new[] { "Sign In", "Sign Out", "Show/Hide", "Proxy Settings", "About" }, popup.Controls.Select(c => c.Caption));
                // Before sign-in, Sign In is the only one of these three buttons that is enabled.
                Assert.Equal(new[] { true, false, false }, new[] { Resources.SignIn, Resources.SignOut, Resources.ShowHide }.Select(c => fresh.Button(c).Enabled));
                Assert.False(Connect.CTP.Visible);
            }
        }

        [Fact]
        public void ShowHideTogglesThePaneOnceSignedIn()
        {
            // Before sign-in, pressing Show/Hide leaves the pane hidden.
            addin.Button(Resources.ShowHide).Execute();
            Assert.False(Connect.CTP.Visible);
            addin.SignIn();
            // After sign-in, presses alternate: the first leaves the pane hidden and the second
            // shows it.
            addin.Button(Resources.ShowHide).Execute();
            Assert.False(Connect.CTP.Visible);
            addin.Button(Resources.ShowHide).Execute();
            Assert.True(Connect.CTP.Visible);
        }

        [Fact]
        public void AboutOpensAndCloses()
        {
            // Execute returns while About is still open, so About is shown without blocking, and
            // Single also checks that exactly one copy exists.
            addin.Button(Resources.About).Execute();
            About about = Application.OpenForms.OfType<About>().Single();
            Assert.Equal(Resources.Description, AddinFixture.Find<Label>(about, "LabelDescription").Text);
            AddinFixture.Find<Button>(about, "ButtonOK").PerformClick();
            Assert.Empty(Application.OpenForms.OfType<About>());
        }

        [Fact]
        public void ChoosingAnApplicationListsItsReports()
        {
            addin.SignIn();
            // Setting SelectedItem alone makes the pane fetch that application's reports from the
            // service, with no further click.
            AddinFixture.Find<ComboBox>(addin.Pane, "ComboBoxApp").SelectedItem = "Sales";
            Assert.Equal(new object[] { "All Customers", "All Orders" }, AddinFixture.Find<ComboBox>(addin.Pane, "ComboBoxView").Items.Cast<object>());
        }

        [Fact]
        public void AnApplicationWithNoReportsSaysSo()
        {
            addin.SignIn();
            // The message names the application by the short name hr, not by its display name.
            var messages = Dialogs.Answer(() => AddinFixture.Find<ComboBox>(addin.Pane, "ComboBoxApp").SelectedItem = "Human Resources");
            Assert.Equal(new[] { "No Reports found for hr" }, messages);
            Assert.Empty(AddinFixture.Find<ComboBox>(addin.Pane, "ComboBoxView").Items);
        }

        [Fact]
        public void ChoosingAReportListsItsFieldsFromItsMeta()
        {
            addin.ChooseReport();
            Assert.Equal(new object[] { "City", "Customer Name", "Order Total" }, AddinFixture.Find<ListBox>(addin.Pane, "ListBoxFields").Items.Cast<object>());
            // col_dict maps a column's underscore name to the name shown in the list.
            Assert.Equal("Customer Name", Classes.ViewUtil.col_dict["Customer_Name"]);
        }

        [Fact]
        public void ClickingAFieldInsertsItsMergeFieldAtTheCaret()
        {
            addin.ChooseReport();
            Microsoft.Office.Interop.Word.Document document = addin.Word.ActiveDocument;
            // Caret 5 falls between "Dear " and the comma, so the field lands there, written with
            // its underscore name in guillemets.
            document.Text = "Dear , welcome";
            document.Caret = 5;
            AddinFixture.Find<ListBox>(addin.Pane, "ListBoxFields").SelectedItem = "Customer Name";
            Assert.Equal("Dear «Customer_Name», welcome", document.Text);
        }

        [Fact]
        public void SplitDocumentIsRemembered()
        {
            // The box needs no sign-in, and it writes straight through to the static
            // MergeForm.split.
            CheckBox split = AddinFixture.Find<CheckBox>(addin.Pane, "CheckBoxSplit");
            split.Checked = true;
            Assert.True(MergeForm.split);
            split.Checked = false;
            Assert.False(MergeForm.split);
        }

        [Fact]
        public void StartMergeNeedsAnApplicationAndAReport()
        {
            addin.SignIn();
            Button start = AddinFixture.Find<Button>(addin.Pane, "ButtonStartMerge");
            // With nothing chosen the application is asked for first, then the report, and no
            // MergeForm opens either time.
            Assert.Equal(new[] { "Select any application" }, Dialogs.Answer(() => start.PerformClick()));
            AddinFixture.Find<ComboBox>(addin.Pane, "ComboBoxApp").SelectedItem = "Sales";
            Assert.Equal(new[] { "Select any report" }, Dialogs.Answer(() => start.PerformClick()));
            Assert.Empty(Application.OpenForms.OfType<MergeForm>());
        }
    }
}
