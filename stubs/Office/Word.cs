// Stand-in for Microsoft.Office.Interop.Word: Word is a host program and is not rebuilt. Only the
// members the add-in calls are here, doing plainly what Word does with them: documents are text held
// in memory (pages split by a form feed), the newest opened document is active, a merge field shows
// as «name», a data source is a file of tab-separated rows, and Copy/Paste use a clipboard of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdMailMergeDestination { wdSendToNewDocument = 0 }

    public enum WdStatistic { wdStatisticPages = 2 }

    public enum WdGoToItem { wdGoToPage = 1 }

    public enum WdGoToDirection { wdGoToFirst = 1 }

    public class Application : ICTPFactory
    {
        public Application()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
            Documents.Add("");
        }

        /// <summary>Public, because the add-in reads it by reflection.</summary>
        public CommandBars CommandBars { get; } = new CommandBars();
        public Documents Documents { get; }
        public Selection Selection { get; }
        public Template NormalTemplate { get; } = new Template();
        public List<CustomTaskPane> TaskPanes { get; } = new List<CustomTaskPane>();

        /// <summary>The newest open document; Word has none to give once all are closed.</summary>
        public Document ActiveDocument
        {
            get { return Documents.LastOrDefault() ?? throw new COMException("No document is open"); }
        }

        /// <summary>Raised when a document opens, closes or changes its text.</summary>
        public event EventHandler Changed;

        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>Makes the control whose ProgId or full type name is CTPAxID, in a hidden pane.</summary>
        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
        {
            // Word creates the ActiveX control registered under the ProgID CTPAxID through COM;
            // this stub instead searches the types already loaded, by full name or ProgId
            // attribute, so nothing needs registering.
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes).FirstOrDefault(t => t.FullName == CTPAxID
                || t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(p => p.Value == CTPAxID));
            if (type == null)
                throw new COMException("No control registered as " + CTPAxID);
            CustomTaskPane pane = new CustomTaskPane(CTPTitle, Activator.CreateInstance(type));
            TaskPanes.Add(pane);
            OnChanged();
            return pane;
        }

        private static IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    public class Template
    {
        public bool Saved { get; set; }
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application application;
        private readonly List<Document> documents = new List<Document>();
        private int made;

        internal Documents(Application application) { this.application = application; }

        public int Count { get { return documents.Count; } }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            // All four arguments are ignored and the new document is always blank, whereas Word
            // bases it on the given Template.
            return Add("");
        }

        /// <summary>Opens a data file written by CreateDataSource: each line a row of Tables[1].</summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = (string)FileName;
            // The file is read as plain text, every line becoming a table row; Format, ReadOnly,
            // the passwords and the other options are ignored, unlike in Word.
            Document document = Add(File.ReadAllText(path), path);
            document.Tables.Add(new Table(File.ReadAllLines(path).Select(line => line.Split('\t'))));
            return document;
        }

        internal Document Add(string text, string name = null)
        {
            Document document = new Document(application, text, name ?? "Document" + ++made);
            documents.Add(document);
            application.OnChanged();
            return document;
        }

        /// <summary>Brings a document to the front, as choosing its window does.</summary>
        public void Activate(Document document)
        {
            documents.Remove(document);
            documents.Add(document);
            application.OnChanged();
        }

        internal void Remove(_Document document)
        {
            documents.Remove((Document)document);
            application.OnChanged();
        }

        public IEnumerator<Document> GetEnumerator() { return documents.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class _Document
    {
        internal readonly Application application;
        internal readonly StringBuilder text;

        internal _Document(Application application, string text, string name)
        {
            this.application = application;
            this.text = new StringBuilder(text);
            Name = name;
            MailMerge = new MailMerge((Document)this);
        }

        public string Name { get; }
        public MailMerge MailMerge { get; }
        public bool Saved { get; set; }
        public Tables Tables { get; } = new Tables();

        /// <summary>Where the window's caret stands: the Selection.</summary>
        public int Caret { get; set; }

        public string Text
        {
            get { return text.ToString(); }
            set { text.Clear().Append(value); application.OnChanged(); }
        }

        public Range Content { get { return Range(0, text.Length); } }

        public Range Range(ref object Start, ref object End)
        {
            return Range(Convert.ToInt32(Start), Convert.ToInt32(End));
        }

        internal Range Range(int start, int end) { return new Range(text, start, end, this); }

        public int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes)
        {
            // Word counts pages from the laid-out document; here it is the number of
            // form-feed-separated parts, so empty text gives 1.
            return text.ToString().Split('\f').Length;
        }

        /// <summary>Writes a data document's table, one tab-separated line a row, back to its file.</summary>
        public void Save()
        {
            // Word saves the whole document in its format; this writes only the first table to the
            // file named by Name, and throws when there is no table.
            File.WriteAllLines(Name, Tables[1].rows.Select(row => string.Join("\t", row.Select(cell => cell.ToString()))));
            Saved = true;
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // Only a boxed true saves here, and nothing prompts; Word also takes WdSaveOptions
            // values for SaveChanges.
            if (SaveChanges is bool && (bool)SaveChanges)
                Save();
            application.Documents.Remove(this);
        }
    }

    public class Document : _Document
    {
        internal Document(Application application, string text, string name) : base(application, text, name) { }
    }

    public class Selection
    {
        private readonly Application application;

        internal Selection(Application application) { this.application = application; }

        public Range Range
        {
            get
            {
                // Word's selection can span text; this one is always empty, at the caret.
                Document document = application.ActiveDocument;
                return document.Range(document.Caret, document.Caret);
            }
        }
    }

    /// <summary>A stretch of a document's text, or of a table cell.</summary>
    public class Range
    {
        private static string clipboard = "";
        private readonly StringBuilder text;
        private readonly _Document document;

        internal Range(StringBuilder text, int start, int end, _Document document)
        {
            this.text = text;
            this.document = document;
            Start = start;
            End = end;
        }

        public int Start { get; set; }
        public int End { get; set; }

        public void InsertAfter(string Text)
        {
            text.Insert(End, Text);
            End += Text.Length;
            document?.application.OnChanged();
        }

        /// <summary>Replaces the range with the text and leaves the caret after it.</summary>
        internal void Replace(string value)
        {
            text.Remove(Start, End - Start);
            End = Start;
            InsertAfter(value);
            if (document != null)
                document.Caret = End;
        }

        /// <summary>Only pages are gone to: the range where page Count starts.</summary>
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            int position = 0;
            for (int page = 1; page < Convert.ToInt32(Count); page++)
            {
                int formFeed = text.ToString().IndexOf('\f', position);
                position = formFeed < 0 ? text.Length : formFeed + 1;
            }
            return new Range(text, position, position, document);
        }

        public void Copy() { clipboard = text.ToString(Start, End - Start); }

        public void Paste() { Replace(clipboard); }
    }

    public class MailMergeFields
    {
        public void Add(Range Range, string Name) { Range.Replace("«" + Name + "»"); }
    }

    public class MailMerge
    {
        private readonly Document document;
        private string dataSource;

        internal MailMerge(Document document) { this.document = document; }

        public MailMergeFields Fields { get; } = new MailMergeFields();
        public WdMailMergeDestination Destination { get; set; }

        /// <summary>Writes a data file with the header row and one empty row, as Word does.</summary>
        public void CreateDataSource(ref object Name, ref object PasswordDocument, ref object WritePasswordDocument, ref object HeaderRecord,
            ref object MSQuery, ref object SQLStatement, ref object SQLStatement1, ref object Connection, ref object LinkToSource)
        {
            dataSource = (string)Name;
            string[] header = ((string)HeaderRecord).Split(',');
            File.WriteAllLines(dataSource, new[] { string.Join("\t", header), new string('\t', header.Length - 1) });
        }

        /// <summary>Repeats the main text in a new document, one page a data row, each «field» filled.</summary>
        public void Execute(ref object Pause)
        {
            // Destination and Pause are ignored: the result always goes to a new document.
            string[] rows = File.ReadAllLines(dataSource);
            string[] header = rows[0].Split('\t').Select(name => name.Replace(' ', '_')).ToArray();
            IEnumerable<string> pages = rows.Skip(1).Select(row =>
            {
                string[] values = row.Split('\t');
                StringBuilder page = new StringBuilder(document.Text);
                for (int i = 0; i < header.Length; i++)
                    page.Replace("«" + header[i] + "»", i < values.Length ? values[i] : "");
                return page.ToString();
            });
            document.application.Documents.Add(string.Join("\f", pages));
        }
    }

    public class Tables
    {
        private readonly List<Table> tables = new List<Table>();

        /// <summary>Tables count from 1, as in Word.</summary>
        public Table this[int Index] { get { return tables[Index - 1]; } }

        internal void Add(Table table) { tables.Add(table); }
    }

    public class Table
    {
        internal readonly List<StringBuilder[]> rows;

        internal Table(IEnumerable<string[]> cells)
        {
            rows = cells.Select(row => row.Select(cell => new StringBuilder(cell)).ToArray()).ToList();
            Rows = new Rows(this);
        }

        public Rows Rows { get; }

        public Cell Cell(int Row, int Column) { return new Cell(new Range(rows[Row - 1][Column - 1], 0, rows[Row - 1][Column - 1].Length, null)); }
    }

    public class Rows
    {
        private readonly Table table;

        internal Rows(Table table) { this.table = table; }

        public Row Add(ref object BeforeRow)
        {
            // BeforeRow is ignored and the row, with as many cells as the first row, is always
            // appended; Word inserts before BeforeRow when given.
            StringBuilder[] row = table.rows[0].Select(cell => new StringBuilder()).ToArray();
            table.rows.Add(row);
            return new Row(table, row);
        }

        public Row Last { get { return new Row(table, table.rows[table.rows.Count - 1]); } }
    }

    public class Row
    {
        private readonly Table table;
        private readonly StringBuilder[] cells;

        internal Row(Table table, StringBuilder[] cells)
        {
            this.table = table;
            this.cells = cells;
        }

        public void Delete() { table.rows.Remove(cells); }
    }

    public class Cell
    {
        internal Cell(Range range) { Range = range; }

        public Range Range { get; }
    }
}
