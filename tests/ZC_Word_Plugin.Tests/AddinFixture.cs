using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Xunit;
using ZC_Word_Plugin.Classes;
using ZC_Word_Plugin.Module;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZC_Word_Plugin.Tests
{
    /// <summary>
    /// The service stand-in on a free loopback port, a settings folder of the test's own, and the
    /// add-in loaded into the stand-in Word by the host's own code, its window shown.
    /// </summary>
    public class AddinFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "zc-tests-" + Guid.NewGuid().ToString("N"));
        public readonly CreatorService.CreatorService Service = new CreatorService.CreatorService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "creator-data.txt"));
        public readonly string Url;
        public Microsoft.Office.Interop.Word.Application Word;
        public Connect Addin;
        public WordWindow Window;

        public AddinFixture(bool pointAtService = true)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Service.Start(port);
            Url = "http://127.0.0.1:" + port + "/";
            CommonModule._IsLogin = false;
            AccessCreator.MyProxy = null;
            if (pointAtService)
            {
                CommonModule.loadAppConf("", "");
                CommonModule.loadAppConf("creatorurl", Url);
                CommonModule.loadAppConf("iamurl", Url);
            }
            Word = new Microsoft.Office.Interop.Word.Application();
            Addin = WordHost.Program.Load(Word);
            Window = new WordWindow(Word);
            Window.Show();
        }

        public string SettingsFile { get { return Path.Combine(Folder, CommonModule._LogFolder, "OfficePluginConf.xml"); } }

        /// <summary>The control the user sees in the task pane.</summary>
        public MailMergeUserControl Pane { get { return (MailMergeUserControl)Connect.CTP.ContentControl; } }

        public CommandBarButton Button(string caption)
        {
            return Word.CommandBars.SelectMany(b => b.Controls).OfType<CommandBarPopup>().SelectMany(p => p.Controls).OfType<CommandBarButton>().Single(b => b.Caption == caption);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the Sign In button and fills the form; gives the messages it showed.</summary>
        public List<string> SignIn(string email = "ann@example.com", string password = "ann-pass")
        {
            return Dialogs.Answer(() => Button(Properties.Resources.SignIn).Execute(), form =>
            {
                Find<TextBox>(form, "TextBoxUsername").Text = email;
                Find<TextBox>(form, "TextBoxPassword").Text = password;
                Find<Button>(form, "ButtonOK").PerformClick();
            });
        }

        /// <summary>Signs in, then picks an application and a report in the task pane.</summary>
        public void ChooseReport(string application = "Sales", string report = "All Customers")
        {
            SignIn();
            Dialogs.Answer(() =>
            {
                ComboBox apps = Find<ComboBox>(Pane, "ComboBoxApp");
                apps.SelectedIndex = apps.Items.IndexOf(application);
                ComboBox views = Find<ComboBox>(Pane, "ComboBoxView");
                views.SelectedIndex = views.Items.IndexOf(report);
            });
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            WordHost.Program.Unload(Addin);
            Service.Stop();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Answers the modal windows that an action opens, in turn: a message box is noted and closed,
    /// any other window is handed to the next answer (run from the message loop, so that the
    /// windows it opens are answered too), and a window still open when nothing newer is
    /// shown is closed, so no test waits on a dialog.
    /// </summary>
    public static class Dialogs
    {
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            List<string> messages = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            int next = 0;
            Timer timer = new Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                Form top = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (top == null)
                    return;
                if (!seen.Add(top))
                    top.Close();
                else if (top.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
                    top.Close();
                }
                else if (next < answers.Length)
                    top.BeginInvoke(answers[next++], top);
                else
                    top.Close();
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return messages;
        }
    }
}
