// The stand-in Word's window: the active document's text (its caret is the Selection), the command
// bars' popups as menus whose items raise Click and follow Enabled, a Documents menu to bring an open
// document to the front, and each custom task pane beside the text while it is Visible.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Shows the last document in Application.Documents in one text box and writes edits and the
    /// caret back to it. It turns each CommandBarPopup's buttons into a menu and each task pane
    /// into a right-docked panel. The shared showing flag keeps the refresh from
    /// Application.Changed and the write-back from TextChanged from re-entering each other.
    /// </summary>
    public class WordWindow : Form
    {
        private readonly Application application;
        private readonly TextBox page = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStripMenuItem documentsMenu = new ToolStripMenuItem("Documents");
        private bool showing;

        public WordWindow(Application application)
        {
            this.application = application;
            Size = new Size(900, 600);
            Controls.Add(page);
            foreach (CustomTaskPane pane in application.TaskPanes)
            {
                Panel panel = new Panel { Dock = DockStyle.Right, Width = pane.Width, Visible = pane.Visible };
                panel.Controls.Add(new Label { Text = pane.Title, Dock = DockStyle.Top });
                Control content = (Control)pane.ContentControl;
                content.Dock = DockStyle.Fill;
                panel.Controls.Add(content);
                content.BringToFront();
                pane.VisibleStateChange += (s, e) => { panel.Width = pane.Width; panel.Visible = pane.Visible; };
                Controls.Add(panel);
            }
            menu.Items.Add(documentsMenu);
            foreach (CommandBarPopup popup in application.CommandBars.SelectMany(b => b.Controls).OfType<CommandBarPopup>())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(popup.Caption);
                foreach (CommandBarButton button in popup.Controls.OfType<CommandBarButton>())
                    item.DropDownItems.Add(new ToolStripMenuItem(button.Caption, null, (s, e) => button.Execute()) { Tag = button });
                item.DropDownOpening += (s, e) =>
                {
                    foreach (ToolStripItem buttonItem in item.DropDownItems)
                        buttonItem.Enabled = ((CommandBarButton)buttonItem.Tag).Enabled;
                };
                menu.Items.Add(item);
            }
            Controls.Add(menu);
            MainMenuStrip = menu;
            page.TextChanged += (s, e) =>
            {
                if (showing)
                    return;
                showing = true;
                application.ActiveDocument.Text = page.Text;
                showing = false;
                KeepCaret();
            };
            page.KeyUp += (s, e) => KeepCaret();
            page.MouseUp += (s, e) => KeepCaret();
            page.Leave += (s, e) => KeepCaret();
            application.Changed += (s, e) => ShowDocument();
            ShowDocument();
        }

        private void KeepCaret()
        {
            if (application.Documents.Count > 0)
                application.ActiveDocument.Caret = page.SelectionStart;
        }

        private void ShowDocument()
        {
            if (showing)
                return;
            Document document = application.Documents.LastOrDefault();
            showing = true;
            page.ReadOnly = document == null;
            page.Text = document == null ? "" : document.Text;
            if (document != null)
                page.SelectionStart = document.Caret;
            showing = false;
            Text = (document == null ? "" : document.Name + " - ") + "Word stand-in";
            documentsMenu.DropDownItems.Clear();
            foreach (Document open in application.Documents)
                documentsMenu.DropDownItems.Add(open.Name, null, (s, e) => application.Documents.Activate(open));
        }
    }
}
