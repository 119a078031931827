using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZC_Word_Plugin.Forms;
using Application = System.Windows.Forms.Application;

namespace ZC_Word_Plugin.Tests
{
    /// <summary>The merge window: listing, paging, search, choosing records, and the merge itself.</summary>
    public class MergeTests : System.IDisposable
    {
        private readonly AddinFixture addin = new AddinFixture();
        private readonly MergeForm merge;

        public MergeTests()
        {
            // split is static, so it is reset here in case a test earlier in the run set it to
            // true.
            MergeForm.split = false;
            addin.ChooseReport();
            AddinFixture.Find<ListBox>(addin.Pane, "ListBoxFields").SelectedItem = "Customer Name";
            addin.Word.ActiveDocument.Text += " from ";
            // The caret is moved to the end so that City is inserted after " from " rather than
            // where the first field left it.
            addin.Word.ActiveDocument.Caret = addin.Word.ActiveDocument.Text.Length;
            AddinFixture.Find<ListBox>(addin.Pane, "ListBoxFields").SelectedItem = "City";
            // MergeForm is still open after Dialogs.Answer returns, so it is shown without being
            // modal; a modal window left unanswered would have been closed.
            Dialogs.Answer(() => AddinFixture.Find<Button>(addin.Pane, "ButtonStartMerge").PerformClick());
            merge = Application.OpenForms.OfType<MergeForm>().Single();
        }

        public void Dispose() { addin.Dispose(); }

        private List<string> Names()
        {
            // Only the rows on the current page are read.
            return merge.DataGridViewRecords.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Customer Name"].Value).ToList();
        }

        /// <summary>
        /// The count reads " of Many" until the last page has been visited, and then " of 12", even
        /// after going back.
        /// </summary>
        private string Count { get { return merge.bindingNavigator.Items["bindingNavigatorCountItem"].Text; } }

        private List<string> Search(string text)
        {
            TextBox search = AddinFixture.Find<TextBox>(merge, "TextBoxSearch");
            search.Text = text;
            // OnKeyDown is protected, so it is called through reflection to send Return, which
            // starts the search.
            return Dialogs.Answer(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(search, new object[] { new KeyEventArgs(Keys.Return) }));
        }

        private List<string> Merge()
        {
            return Dialogs.Answer(() => AddinFixture.Find<Button>(merge, "ButtonMerge").PerformClick());
        }

        [Fact]
        public void RecordsAreListedTenAPageWithNextAndPrevious()
        {
            Assert.Equal(10, Names().Count);
            Assert.Equal("Alice Adams", Names()[0]);
            Assert.Equal(" of Many", Count);
            // 12 records with 10 to a page leave 2 on the second page, and Next is disabled there.
            merge.bindingNavigator.Items["bindingNavigatorMoveNextItem"].PerformClick();
            Assert.Equal(new[] { "Kim Kato", "Liam Lee" }, Names());
            Assert.Equal(" of 12", Count);
            Assert.False(merge.bindingNavigator.Items["bindingNavigatorMoveNextItem"].Enabled);
            merge.bindingNavigator.Items["bindingNavigatorMovePreviousItem"].PerformClick();
            Assert.Equal("Alice Adams", Names()[0]);
            Assert.Equal(10, Names().Count);
            Assert.Equal(" of 12", Count);
        }

        [Fact]
        public void SearchFiltersAtTheServiceAndAnEmptySearchListsAllAgain()
        {
            // A single match fits on one page, so the count is known at once as " of 1".
            Search("bo");
            Assert.Equal(new[] { "Brian Brown" }, Names());
            Assert.Equal(" of 1", Count);
            // The ampersand is kept as part of the search text, since the match is the name that
            // contains it.
            Search("Frank & Fay");
            Assert.Equal(new[] { "Frank & Fay Fox" }, Names());
            // An empty search brings back the unfiltered first page and the unknown count.
            Search("");
            Assert.Equal(10, Names().Count);
            Assert.Equal(" of Many", Count);
        }

        [Fact]
        public void ANumberSearchMatchesThroughEquality()
        {
            // The text 300.0 finds the one record that holds that number.
            Search("300.0");
            Assert.Equal(new[] { "Carla Cruz" }, Names());
        }

        [Fact]
        public void ASearchThatMatchesNothingSaysSo()
        {
            // With no match, the message box text is returned and the grid is left empty.
            Assert.Equal(new[] { "No Records Found !!!" }, Search("zzz"));
            Assert.Empty(Names());
        }

        [Fact]
        public void TickedRowsAreCollectedInTheSelectedGrid()
        {
            // Ticking column 0 adds the row to DataGridMergeRecords and unticking removes it, so
            // after ticking rows 0 and 2 and unticking row 0, only row 2, Carla Cruz, is left.
            merge.DataGridViewRecords.Rows[0].Cells[0].Value = true;
            merge.DataGridViewRecords.Rows[2].Cells[0].Value = true;
            merge.DataGridViewRecords.Rows[0].Cells[0].Value = false;
            Assert.Equal(new[] { "Carla Cruz" }, merge.DataGridMergeRecords.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Customer Name"].Value));
            CheckBox header = (CheckBox)merge.DataGridViewRecords.Controls.Find("CheckBoxHeader", true).Single();
            // The header box is clicked through protected OnClick. It ticks all ten rows on the
            // page, and Carla, already collected, still counts once.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(header, new object[] { System.EventArgs.Empty });
            Assert.Equal(10, merge.DataGridMergeRecords.RowCount);
        }

        [Fact]
        public void MergeWithNoRecordChosenSaysSo()
        {
            Assert.Equal(new[] { "No record selected" }, Merge());
            // With nothing ticked, only a message appears and no document is added.
            Assert.Single(addin.Word.Documents);
        }

        [Fact]
        public void MergeFillsOnePageARecordInANewDocument()
        {
            foreach (int row in new[] { 0, 2, 4 })
                merge.DataGridViewRecords.Rows[row].Cells[0].Value = true;
            Merge();
            Assert.Equal("Alice Adams from Austin\fCarla Cruz from Chicago\fEmma Evans from El Paso", addin.Word.Documents.Single().Text);
        }

        [Fact]
        public void RecordsTickedAcrossPagesAndASearchAreMergedOnceEach()
        {
            // The records are merged in the order they were ticked: Alice, then Kim from page two,
            // then Carla from the search. Alice is kept once even though her page is shown again.
            merge.DataGridViewRecords.Rows[0].Cells[0].Value = true;
            merge.bindingNavigator.Items["bindingNavigatorMoveNextItem"].PerformClick();
            merge.DataGridViewRecords.Rows[0].Cells[0].Value = true;
            merge.bindingNavigator.Items["bindingNavigatorMovePreviousItem"].PerformClick();
            Search("Carla");
            merge.DataGridViewRecords.Rows[0].Cells[0].Value = true;
            Merge();
            Assert.Equal("Alice Adams from Austin\fKim Kato from Kansas City\fCarla Cruz from Chicago", addin.Word.Documents.Single().Text);
        }

        [Fact]
        public void SplitDocumentLeavesOneDocumentAPage()
        {
            // With split on, each record becomes a document of its own, with no form feeds.
            MergeForm.split = true;
            foreach (int row in new[] { 0, 2, 4 })
                merge.DataGridViewRecords.Rows[row].Cells[0].Value = true;
            Merge();
            Assert.Equal(new[] { "Alice Adams from Austin", "Carla Cruz from Chicago", "Emma Evans from El Paso" }, addin.Word.Documents.Select(d => d.Text));
        }
    }
}
