using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;

namespace ZC_Word_Plugin.Forms
{
    /// <summary>
    /// Lets the user tick records of the selected view, page by page, and mail-merges the ticked
    /// ones into the active Word document. Ticks live in IDTable and the merge grid, so they
    /// survive paging and searching.
    /// </summary>
    public class MergeForm : Form
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Microsoft.Office.Interop.Word.Application oWord = null;
        private CheckBox chk = new CheckBox();
        /// <summary>
        /// Zero-based page. A page holds 10 records, so page n starts at record n*10+1.
        /// </summary>
        private int page_no = 0;
        /// <summary>
        /// Static, so a value set here carries over to every later MergeForm. When true, the merged
        /// output is split into one document per page.
        /// </summary>
        public static bool split = false;
        /// <summary>
        /// True once the last page has been seen. From then on total_count is final and is not
        /// recomputed.
        /// </summary>
        private bool traversed = false;
        /// <summary>
        /// Set by Previous, so the next Next fetches its page again instead of reusing the table
        /// isNext left behind.
        /// </summary>
        private bool back_clicked = false;
        private bool isFilterOn = false;
        private int selected_record;
        private int total_count;
        private GroupBox GroupBoxSelected;
        internal DataGridView DataGridMergeRecords;
        private Button ButtonMerge;
        private Button ButtonCancel;
        private ToolStripLabel bindingNavigatorCountItem;
        private ToolStripButton bindingNavigatorMovePreviousItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripTextBox bindingNavigatorPositionItem;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private ToolStripButton bindingNavigatorMoveNextItem;
        internal BindingNavigator bindingNavigator;
        private TextBox TextBoxSearch;
        internal DataGridView DataGridViewRecords;
        private Label LabelReportName;
        /// <summary>
        /// Maps each ticked record's ID text to its row in the merge grid. It outlives page changes
        /// and searches, and decides which boxes show ticked.
        /// </summary>
        private Dictionary<string,DataGridViewRow> IDTable = new Dictionary<string, DataGridViewRow>();
        public MergeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MergeForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.GroupBoxSelected = new GroupBox();
            this.DataGridMergeRecords = new DataGridView();
            this.ButtonMerge = new Button();
            this.ButtonCancel = new Button();
            this.bindingNavigator = new BindingNavigator(this.components);
            this.bindingNavigatorCountItem = new ToolStripLabel();
            this.bindingNavigatorMovePreviousItem = new ToolStripButton();
            this.bindingNavigatorSeparator = new ToolStripSeparator();
            this.bindingNavigatorPositionItem = new ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new ToolStripButton();
            this.TextBoxSearch = new TextBox();
            this.DataGridViewRecords = new DataGridView();
            this.LabelReportName = new Label();
            this.GroupBoxSelected.SuspendLayout();
            ((ISupportInitialize)(this.DataGridMergeRecords)).BeginInit();
            ((ISupportInitialize)(this.bindingNavigator)).BeginInit();
            this.bindingNavigator.SuspendLayout();
            ((ISupportInitialize)(this.DataGridViewRecords)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupBoxSelected
            // 
            this.GroupBoxSelected.Controls.Add(this.DataGridMergeRecords);
            this.GroupBoxSelected.Location = new Point(297, 122);
            this.GroupBoxSelected.Name = "GroupBoxSelected";
            this.GroupBoxSelected.Size = new Size(221, 174);
            this.GroupBoxSelected.TabIndex = 4;
            this.GroupBoxSelected.TabStop = false;
            this.GroupBoxSelected.Text = "groupBox1";
            this.GroupBoxSelected.Visible = false;
            // 
            // DataGridMergeRecords
            // 
            this.DataGridMergeRecords.AllowUserToAddRows = false;
            this.DataGridMergeRecords.AllowUserToDeleteRows = false;
            this.DataGridMergeRecords.BackgroundColor = SystemColors.ControlLightLight;
            this.DataGridMergeRecords.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridMergeRecords.Location = new Point(6, 20);
            this.DataGridMergeRecords.Name = "DataGridMergeRecords";
            this.DataGridMergeRecords.ReadOnly = true;
            this.DataGridMergeRecords.RowHeadersVisible = false;
            this.DataGridMergeRecords.Size = new Size(209, 148);
            this.DataGridMergeRecords.TabIndex = 2;
            // 
            // ButtonMerge
            // 
            this.ButtonMerge.BackColor = SystemColors.MenuHighlight;
            this.ButtonMerge.Cursor = Cursors.Hand;
            this.ButtonMerge.FlatStyle = FlatStyle.Flat;
            this.ButtonMerge.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ButtonMerge.ForeColor = SystemColors.Window;
            this.ButtonMerge.Location = new Point(525, 483);
            this.ButtonMerge.Margin = new Padding(4, 5, 4, 5);
            this.ButtonMerge.Name = "ButtonMerge";
            this.ButtonMerge.Size = new Size(84, 34);
            this.ButtonMerge.TabIndex = 8;
            this.ButtonMerge.Text = "button1";
            this.ButtonMerge.UseVisualStyleBackColor = false;
            this.ButtonMerge.Click += new System.EventHandler(this.ButtonMerge_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.BackColor = Color.Silver;
            this.ButtonCancel.Cursor = Cursors.Hand;
            this.ButtonCancel.FlatStyle = FlatStyle.Flat;
            this.ButtonCancel.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ButtonCancel.ForeColor = SystemColors.Window;
            this.ButtonCancel.Location = new Point(619, 483);
            this.ButtonCancel.Margin = new Padding(4, 5, 4, 5);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(84, 34);
            this.ButtonCancel.TabIndex = 9;
            this.ButtonCancel.Text = "button1";
            this.ButtonCancel.UseVisualStyleBackColor = false;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // bindingNavigator
            // 
            this.bindingNavigator.AddNewItem = null;
            this.bindingNavigator.CountItem = null;
            this.bindingNavigator.DeleteItem = null;
            this.bindingNavigator.Dock = DockStyle.None;
            this.bindingNavigator.GripStyle = ToolStripGripStyle.Hidden;
            this.bindingNavigator.Items.AddRange(new ToolStripItem[] {
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem});
            this.bindingNavigator.Location = new Point(53, 486);
            this.bindingNavigator.MoveFirstItem = null;
            this.bindingNavigator.MoveLastItem = null;
            this.bindingNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.bindingNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.bindingNavigator.Name = "bindingNavigator";
            this.bindingNavigator.PositionItem = this.bindingNavigatorPositionItem;
            this.bindingNavigator.RenderMode = ToolStripRenderMode.Professional;
            this.bindingNavigator.Size = new Size(179, 25);
            this.bindingNavigator.TabIndex = 10;
            this.bindingNavigator.Text = "bindingNavigator1";
            // 
            // bindingNavigatorCountItem
            // 
            this.bindingNavigatorCountItem.Enabled = false;
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            this.bindingNavigatorCountItem.Size = new Size(35, 22);
            this.bindingNavigatorCountItem.Text = "of {0}";
            this.bindingNavigatorCountItem.ToolTipText = "Total number of items";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            this.bindingNavigatorMovePreviousItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMovePreviousItem.Image = ((Image)(resources.GetObject("bindingNavigatorMovePreviousItem.Image")));
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            this.bindingNavigatorMovePreviousItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMovePreviousItem.Size = new Size(23, 22);
            this.bindingNavigatorMovePreviousItem.Text = "Move previous";
            this.bindingNavigatorMovePreviousItem.Click += new System.EventHandler(this.bindingNavigatorMovePreviousItem_Click);
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            this.bindingNavigatorSeparator.Size = new Size(6, 25);
            // 
            // bindingNavigatorPositionItem
            // 
            this.bindingNavigatorPositionItem.AccessibleName = "Position";
            this.bindingNavigatorPositionItem.AutoSize = false;
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            this.bindingNavigatorPositionItem.ReadOnly = true;
            this.bindingNavigatorPositionItem.Size = new Size(50, 23);
            this.bindingNavigatorPositionItem.Text = "0";
            this.bindingNavigatorPositionItem.ToolTipText = "Current position";
            // 
            // bindingNavigatorSeparator1
            // 
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            this.bindingNavigatorSeparator1.Size = new Size(6, 25);
            // 
            // bindingNavigatorMoveNextItem
            // 
            this.bindingNavigatorMoveNextItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveNextItem.Image = ((Image)(resources.GetObject("bindingNavigatorMoveNextItem.Image")));
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            this.bindingNavigatorMoveNextItem.RightToLeftAutoMirrorImage = true;
            this.bindingNavigatorMoveNextItem.Size = new Size(23, 22);
            this.bindingNavigatorMoveNextItem.Text = "Move next";
            this.bindingNavigatorMoveNextItem.Click += new System.EventHandler(this.bindingNavigatorMoveNextItem_Click);
            // 
            // TextBoxSearch
            // 
            this.TextBoxSearch.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.TextBoxSearch.BackColor = Color.White;
            this.TextBoxSearch.BorderStyle = BorderStyle.None;
            this.TextBoxSearch.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxSearch.ForeColor = SystemColors.ScrollBar;
            this.TextBoxSearch.Location = new Point(602, 103);
            this.TextBoxSearch.Name = "TextBoxSearch";
            this.TextBoxSearch.Size = new Size(108, 18);
            this.TextBoxSearch.TabIndex = 13;
            this.TextBoxSearch.Text = "Search";
            // 
            // DataGridViewRecords
            // 
            this.DataGridViewRecords.AllowUserToAddRows = false;
            this.DataGridViewRecords.AllowUserToDeleteRows = false;
            this.DataGridViewRecords.AllowUserToResizeColumns = false;
            this.DataGridViewRecords.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.SelectionBackColor = Color.White;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            this.DataGridViewRecords.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridViewRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.DataGridViewRecords.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.DataGridViewRecords.BackgroundColor = Color.White;
            this.DataGridViewRecords.BorderStyle = BorderStyle.None;
            this.DataGridViewRecords.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.DataGridViewRecords.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.LightGray;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.DataGridViewRecords.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DataGridViewRecords.ColumnHeadersHeight = 25;
            this.DataGridViewRecords.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = Color.Black;
            dataGridViewCellStyle3.Padding = new Padding(0, 3, 0, 3);
            dataGridViewCellStyle3.SelectionBackColor = Color.White;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.DataGridViewRecords.DefaultCellStyle = dataGridViewCellStyle3;
            this.DataGridViewRecords.Location = new Point(58, 135);
            this.DataGridViewRecords.Name = "DataGridViewRecords";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = Color.Brown;
            dataGridViewCellStyle4.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.DataGridViewRecords.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.DataGridViewRecords.RowHeadersVisible = false;
            this.DataGridViewRecords.RowTemplate.Height = 30;
            this.DataGridViewRecords.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.DataGridViewRecords.Size = new Size(681, 340);
            this.DataGridViewRecords.TabIndex = 12;
            // 
            // LabelReportName
            // 
            this.LabelReportName.AutoSize = true;
            this.LabelReportName.BackColor = Color.White;
            this.LabelReportName.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LabelReportName.Location = new Point(60, 104);
            this.LabelReportName.Name = "LabelReportName";
            this.LabelReportName.Size = new Size(46, 18);
            this.LabelReportName.TabIndex = 14;
            this.LabelReportName.Text = "label1";
            // 
            // MergeForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(790, 518);
            this.Controls.Add(this.LabelReportName);
            this.Controls.Add(this.TextBoxSearch);
            this.Controls.Add(this.DataGridViewRecords);
            this.Controls.Add(this.bindingNavigator);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonMerge);
            this.Controls.Add(this.GroupBoxSelected);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MergeForm";
            this.Text = "MergeForm";
            this.Load += new System.EventHandler(this.MergeForm_Load);
            this.GroupBoxSelected.ResumeLayout(false);
            ((ISupportInitialize)(this.DataGridMergeRecords)).EndInit();
            ((ISupportInitialize)(this.bindingNavigator)).EndInit();
            this.bindingNavigator.ResumeLayout(false);
            this.bindingNavigator.PerformLayout();
            ((ISupportInitialize)(this.DataGridViewRecords)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private Microsoft.Office.Interop.Word._Document wrdDoc;
        private void MergeForm_Load(object sender, EventArgs e)
        {
            LabelReportName.Text = ZC_Word_Plugin.Module.CommonModule.MyViewTable[ZC_Word_Plugin.Module.CommonModule.selectedView].ToString();
            bindingNavigatorCountItem.Enabled = true;
            bindingNavigatorPositionItem.Enabled = true;
            this.changeFormProperties();
            this.loadRecords();
            // Only the first page is loaded here, so total_count is its row count.
            this.bindingNavigatorPositionItem.Text = ZC_Word_Plugin.Classes.ViewUtil.StartIndex.ToString() + " - " + total_count.ToString();
            // isNext replaces ViewUtil.dataTable with the following page, and the first Next shows
            // that table without fetching again.
            if (isNext())
            {
                this.bindingNavigatorCountItem.Text = " of Many";
                this.bindingNavigatorMoveNextItem.Enabled = true;
            }
            else
            {
                traversed = true;
                this.bindingNavigatorCountItem.Text = " of " + total_count.ToString();
            }
            // The merge grid copies the records grid's columns, tick column at index 0 included.
            // Cloned rows then line up cell by cell, and the data file can skip index 0.
            foreach (DataGridViewColumn col in DataGridViewRecords.Columns)
            {
                this.DataGridMergeRecords.ColumnCount = this.DataGridMergeRecords.ColumnCount + 1;
                this.DataGridMergeRecords.Columns[this.DataGridMergeRecords.ColumnCount - 1].Name = col.Name;
            }
            this.FormClosed += MergeForm_FormClosed;
        }

        /// <summary>
        ///     Restores the original records before merge event
        /// </summary>
        //  Sets value for ViewUtil.StartIndex and loads records from that index
        private void MergeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Paging, searching and isNext leave the shared ViewUtil state on another page or
            // filter. This puts it back to page 1 without a filter.
            ZC_Word_Plugin.Classes.ViewUtil.StartIndex = 1;
            ZC_Word_Plugin.Classes.ViewUtil.getRecords(ZC_Word_Plugin.Module.CommonModule.selectedView);
        }


        /// <summary>
        ///     Determine if next records are available
        /// </summary>
        //  Checks if there are records available in the datatable
        public bool isNext()
        {
            try
            {
                // Peeks at the page after the current one: page_no 0 asks from record 11, page_no
                // 2 from 31. This overwrites ViewUtil.StartIndex and dataTable, which the Next
                // handler relies on.
                ZC_Word_Plugin.Classes.ViewUtil.StartIndex = page_no * 10 + 11;
                if (isFilterOn)
                    ZC_Word_Plugin.Classes.ViewUtil.getSelectedRecords(ZC_Word_Plugin.Module.CommonModule.selectedView, this.TextBoxSearch.Text);
                else
                    ZC_Word_Plugin.Classes.ViewUtil.getRecords(ZC_Word_Plugin.Module.CommonModule.selectedView);
                // An empty following page means the current page is the last. An exception is
                // logged and also reported as no next page.
                if (ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); return false; }
        }
        //  change UI texts and properties
        public void changeFormProperties()
        {
            try
            {
                this.Text = Properties.Resources.MergeFormTitle;
                this.BackgroundImage = Properties.Resources.MergeFormModel;
                this.ButtonMerge.Text = Properties.Resources.merge;
                this.ButtonCancel.Text = Properties.Resources.Cancel;
                this.BackColor = ColorTranslator.FromHtml("#EEEEEE");

                this.TextBoxSearch.GotFocus += new System.EventHandler(this.TextBoxSearch_GotFocus);
                this.TextBoxSearch.LostFocus += new System.EventHandler(this.TextBoxSearch_LostFocus);
            }
            catch (Exception ex){ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);}
        }
        //  Set TextBox text as 'Search' when lost focus
        private void TextBoxSearch_LostFocus(object sender, EventArgs e)
        {
            // An empty box gets the grey placeholder back. The grey colour is what marks the text
            // as placeholder.
            if (TextBoxSearch.Text.Equals(""))
            {
                TextBoxSearch.ForeColor = System.Drawing.SystemColors.ScrollBar;
                TextBoxSearch.Text = "Search";
            }
        }
        //  Removes 'Search' (if any) on text box when focused so that user can type
        private void TextBoxSearch_GotFocus(object sender, EventArgs e)
        {
            // Tested by colour, not text, so a typed "Search" in black is not wiped on focus.
            if (TextBoxSearch.ForeColor.Name.Equals("ScrollBar"))
            {
                TextBoxSearch.ForeColor = Color.Black;
                TextBoxSearch.Text = "";
            }
        }
        //  Adds columns and rows to the records datagrid
        //      For each column in the dataTable
        //          Check if the column has a display name else set system's name as column name
        //          Set Readonly as true
        //      Add Check box in the Header of Records datagrid
        //      Uncheck the check box of all rows
        public void loadRecords()
        {
            try
            {
                selected_record = 0;
                page_no = 0;
                // total_count starts as the size of the first page only.
                total_count = ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count;
                foreach (DataColumn col in ZC_Word_Plugin.Classes.ViewUtil.dataTable.Columns)
                {
                    this.DataGridViewRecords.ColumnCount = this.DataGridViewRecords.ColumnCount + 1;
                    // A grid column takes the display name when col_dict has one. The key column
                    // must still end up named ID, since later lookups use Cells["ID"].
                    if(ZC_Word_Plugin.Classes.ViewUtil.col_dict.ContainsKey(col.ColumnName))
                    this.DataGridViewRecords.Columns[this.DataGridViewRecords.ColumnCount - 1].Name = ZC_Word_Plugin.Classes.ViewUtil.col_dict[col.ColumnName];
                    else this.DataGridViewRecords.Columns[this.DataGridViewRecords.ColumnCount - 1].Name = col.ColumnName;
                    this.DataGridViewRecords.Columns[this.DataGridViewRecords.ColumnCount - 1].ReadOnly = true;
                }

                // First throws when the grid holds no horizontal scroll bar control. The catch
                // then logs it and the rest of the setup is skipped. This check runs before the
                // tick column exists.
                var hs = this.DataGridViewRecords.Controls.OfType<HScrollBar>().First();
                //Check if Horizontal scrollbar is visible
                if (!hs.Visible)
                    this.DataGridViewRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;


                // ID stays in the grid, hidden, because selection, IDTable and the data file all
                // read it.
                this.DataGridViewRecords.Columns["ID"].Visible = false;
                // Rows go in before the tick column exists, so each ItemArray lines up with the
                // data columns from index 0.
                foreach (DataRow row in ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows)
                {
                    this.DataGridViewRecords.Rows.Add(row.ItemArray);
                }

                //  Inserts check box in the header
                var checkBoxColumn = new DataGridViewCheckBoxColumn();
                checkBoxColumn.TrueValue = true;
                checkBoxColumn.FalseValue = false;
                chk.Name = "CheckBoxHeader";
                chk.Size = new Size(18, 18);
                chk.BackColor = Color.LightGray;
                this.DataGridViewRecords.Controls.Add(chk);

                // Inserting at 0 shifts every data column right by one. From here on, index 0 is
                // the tick column.
                this.DataGridViewRecords.Columns.Insert(0, checkBoxColumn);
                //Check if Horizontal scrollbar is visible

                if (hs.Visible)
                    this.DataGridViewRecords.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                this.DataGridViewRecords.Columns[0].Width = 40;
                // Only the location is kept: X = 40 / 2 - 7 = 13 and Y = 2 put the 18 pixel box
                // near the middle of the 40 pixel header cell.
                Rectangle header = this.DataGridViewRecords.GetCellDisplayRectangle(0, -1, true);
                header.Y = 2;
                header.X = checkBoxColumn.Width / 2 - 7;
                chk.Location = header.Location;
                this.DataGridViewRecords.Columns[0].ReadOnly = false;


                // Every tick is set false before CellValueChanged is attached, so this setup adds
                // nothing to the merge grid.
                for (int i = 0; i < DataGridViewRecords.RowCount; i++)
                {
                    this.DataGridViewRecords.Rows[i].Cells[0].Value = false;
                }


                // Each call attaches these handlers again, so loadRecords runs once per form.
                this.chk.Click += new System.EventHandler(this.chk_Click);
                this.DataGridViewRecords.CellClick += new DataGridViewCellEventHandler(this.DataGridViewRecords_CellClick);
                this.DataGridViewRecords.CellValueChanged += new DataGridViewCellEventHandler(this.DataGridViewRecords_CellValueChanged);
                TextBoxSearch.KeyDown += new KeyEventHandler(this.TextBoxSearch_KeyDown);
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        //  Deselects the header check box when a row's check box is clicked
        private void DataGridViewRecords_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A tick changed by hand makes the header box stale. Setting Checked in code does not
            // raise chk_Click.
            if (e.ColumnIndex == 0)
            {
                chk.Checked = false;
            }

        }
        //  Adding/Removing Row from merge data grid view
        //      when check box in Datagrid is clicked
        private void DataGridViewRecords_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 0)
                {
                    // Compared as text because chk_Click writes the strings "True" and "False"
                    // while other paths store booleans. Both print the same.
                    if (this.DataGridViewRecords.Rows[e.RowIndex].Cells[0].Value.ToString().Equals("False"))
                    {
                        this.RemoveFromSelected(e.RowIndex);
                    }
                    else
                    {
                        this.AddAsSelected(e.RowIndex);
                    }
                }
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        //  Add/removes rows from all the records grid when header checkbox is clicked  
        private void chk_Click(object sender, EventArgs e)
        {
            // Clearing the current cell ends any open edit, so a pending tick is committed before
            // the loop writes the column.
            DataGridViewRecords.ClearSelection();
            DataGridViewRecords.CurrentCell = null;
            CheckBox headerBox = ((CheckBox)DataGridViewRecords.Controls.Find("CheckBoxHeader", true)[0]);
            for (int i = 0; i < this.DataGridViewRecords.RowCount; i++)
            {

                // Only rows whose tick disagrees with IDTable are written. Each write then fires
                // exactly one add or remove, and IDTable never gets a duplicate key.
                if (headerBox.Checked)
                {
                    if(!IDTable.ContainsKey(this.DataGridViewRecords.Rows[i].Cells["ID"].Value.ToString()))
                    this.DataGridViewRecords[0, i].Value = "True";

                }
                else
                {
                    if(IDTable.ContainsKey(this.DataGridViewRecords.Rows[i].Cells["ID"].Value.ToString()))
                    this.DataGridViewRecords[0, i].Value = "False";

                }
            }
        }

        //  Adds selected rows to merging data grid view
        private void AddAsSelected(int RowIndex)
        {
            try
            {
                // The clone is filled value by value through matching column indexes, which needs
                // both grids to share one column order.
                int rownum = DataGridMergeRecords.Rows.Add(this.DataGridViewRecords.Rows[RowIndex].Clone() as DataGridViewRow);
                foreach (DataGridViewCell dc in this.DataGridViewRecords.Rows[RowIndex].Cells)
                    this.DataGridMergeRecords.Rows[rownum].Cells[dc.ColumnIndex].Value = dc.Value;
                // Keyed by ID, not row index, so the merge row can still be found after the
                // records grid shows another page.
                IDTable.Add(DataGridMergeRecords.Rows[rownum].Cells["ID"].Value.ToString(), DataGridMergeRecords.Rows[rownum]);
                selected_record = selected_record + 1;
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        //  Removes unselected rows from merging data grid view
        private void RemoveFromSelected(int RowIndex)
        {
            try
            {
                // An ID missing from IDTable throws, which is logged and leaves the count
                // unchanged.
                this.DataGridMergeRecords.Rows.Remove(IDTable[DataGridViewRecords.Rows[RowIndex].Cells["ID"].Value.ToString()]);
                IDTable.Remove(DataGridViewRecords.Rows[RowIndex].Cells["ID"].Value.ToString());
                selected_record = selected_record - 1;
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        //  Adding/Removing rows in the records data grid view when ever new datatable is fetched
        public void RefreshRecords()
        {
            try
            {
                selected_record = 0;
                // Ticks for the new page come from IDTable below, so the header box is reset.
                this.DataGridViewRecords.Rows.Clear();
                chk.Checked = false;
                // On an empty page the grid stays cleared and only a message is shown.
                if (ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count > 0)
                {
                    // The tick column is taken out while rows are added, so ItemArray maps onto
                    // the data columns. A copy is then put back at index 0.
                    DataGridViewColumn col = (DataGridViewColumn)DataGridViewRecords.Columns[0].Clone();
                    DataGridViewRecords.Columns.Remove(DataGridViewRecords.Columns[0]);
                    // Detached so that restoring ticks from IDTable does not add the same records
                    // to the merge grid again.
                    this.DataGridViewRecords.CellValueChanged -= new DataGridViewCellEventHandler(this.DataGridViewRecords_CellValueChanged);

                    foreach (DataRow row in ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows)
                    {
                        this.DataGridViewRecords.Rows.Add(row.ItemArray);
                    }
                    DataGridViewRecords.Columns.Insert(0, col);
                    DataGridViewRecords.Columns[0].Width = 40;

                    for (int i = 0; i < DataGridViewRecords.RowCount; i++)
                    {
                        // A record shows ticked only when its ID is already in IDTable.
                        this.DataGridViewRecords.Rows[i].Cells[0].Value = IDTable.ContainsKey(this.DataGridViewRecords.Rows[i].Cells["ID"].Value.ToString());
                    }
                    this.DataGridViewRecords.CellValueChanged += new DataGridViewCellEventHandler(this.DataGridViewRecords_CellValueChanged);

                }
                else
                    MessageBox.Show("No Records Found !!!", ZC_Word_Plugin.Properties.Resources.EvdezaCreator);

            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), "RefreshRecords"); }
        }
        //  Merge template selected
        private void ButtonMerge_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing ticked, the form stays open after the message.
                if (this.DataGridMergeRecords.RowCount > 0)
                {
                    oWord = (Microsoft.Office.Interop.Word.Application)Connect.applicationObject;
                    // Captured before Execute, while the main document is still the active one.
                    wrdDoc = oWord.ActiveDocument;
                    // Must run before Execute. A failure inside it is rethrown and skips the
                    // merge.
                    CreateMailMergeDataFile();
                    object missing = System.Reflection.Missing.Value;
                    object falseObj = false;
                    oWord.ActiveDocument.MailMerge.Destination = Microsoft.Office.Interop.Word.WdMailMergeDestination.wdSendToNewDocument;
                    // The merge goes to a new document, which becomes the active one that
                    // DocSplitter reads.
                    oWord.ActiveDocument.MailMerge.Execute(ref falseObj);
                    // The main document is closed without saving.
                    wrdDoc.Saved = false;
                    wrdDoc.Close(ref falseObj, ref missing, ref missing);
                    if (split)
                        DocSplitter();

                    // Marks Normal as saved so Word does not ask to save it after this work.
                    oWord.NormalTemplate.Saved = true; //normaltemplate savedflag
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(oWord.Documents);
                    // Same path as CreateMailMergeDataFile builds, so both must change together.
                    System.IO.File.Delete(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + ZC_Word_Plugin.Module.CommonModule._LogFolder + "\\officeplugin_temp\\" + "DataDoc.doc");
                    // Puts the shared view back to page 1 unfiltered, as the FormClosed handler
                    // also does.
                    ZC_Word_Plugin.Classes.ViewUtil.StartIndex = 1;
                    ZC_Word_Plugin.Classes.ViewUtil.getRecords(ZC_Word_Plugin.Module.CommonModule.selectedView);
                    Close();
                }
                else
                {
                    MessageBox.Show("No record selected", ZC_Word_Plugin.Properties.Resources.EvdezaCreator, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                }

            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
            finally { GC.Collect(); }
        }
        //  Split document based on the number of pages
        private void DocSplitter()
        {

            try
            {
                object missing = System.Reflection.Missing.Value;
                object falseObj = false;
                oWord = (Microsoft.Office.Interop.Word.Application)Connect.applicationObject;
                wrdDoc = oWord.ActiveDocument;
                // The page count is taken once, before any new documents are added. One new
                // document is made per page.
                int nNumPages = wrdDoc.ComputeStatistics(Microsoft.Office.Interop.Word.WdStatistic.wdStatisticPages, ref falseObj);
                int start = 0;
                for (int i = 1; i <= nNumPages; i++)
                {
                    object moveBy = start + 1;
                    object rangeStart = start;
                    object defEnd = wrdDoc.Content.End;
                    Microsoft.Office.Interop.Word.Range rng = wrdDoc.Range(ref rangeStart, ref moveBy);
                    if (i < nNumPages)
                    {
                        object what = Microsoft.Office.Interop.Word.WdGoToItem.wdGoToPage;
                        object which = Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToFirst;
                        moveBy = i + 1;
                        // Ends one character before page i+1 starts. GoTo with wdGoToFirst and
                        // count i+1 counts pages from the top. If page 2 starts at 1200, page 1
                        // covers 0 to 1199.
                        rng.End = rng.GoTo(ref what, ref which, ref moveBy, ref missing).Start - 1;
                    }
                    else
                        rng.End = wrdDoc.Range(ref rangeStart, ref defEnd).End;
                    // In the example above, the next range starts at 1200.
                    start = rng.End + 1;
                    // The text passes through the system clipboard, replacing what the user had
                    // copied.
                    rng.Copy();
                    Microsoft.Office.Interop.Word.Document doc = oWord.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                    object docStart = doc.Content.Start;
                    object docEnd = doc.Content.End;
                    doc.Range(ref docStart, ref docEnd).Paste();

                }
                // A failure in the loop is only logged, so the pages made so far stay open.
                wrdDoc.Saved = false;
                wrdDoc.Close(ref falseObj, ref missing, ref missing);

            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        //  Creates a data file for mail merge
        private void CreateMailMergeDataFile()
        {
            ZC_Word_Plugin.Module.CommonModule.LogTheMessage("Creating Data File::::");

            try
            {
                Microsoft.Office.Interop.Word._Document document;
                object missing = System.Reflection.Missing.Value;
                object falseObj = false;
                // ButtonMerge_Click deletes this same path after the merge.
                string dataFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + ZC_Word_Plugin.Module.CommonModule._LogFolder + "\\officeplugin_temp\\" + "DataDoc.doc";
                object oDataFile = dataFile;
                if (!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + ZC_Word_Plugin.Module.CommonModule._LogFolder + "\\officeplugin_temp"))
                {
                    System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + ZC_Word_Plugin.Module.CommonModule._LogFolder + "\\officeplugin_temp");
                }
                string headerString = "";
                // Column 0 is the tick column and is left out. Columns 1 to Count-1 become fields,
                // the hidden ID included.
                int TotalCols = this.DataGridMergeRecords.Columns.Count-1;
                int TotalRows = this.DataGridMergeRecords.RowCount;
                // Columns check, ID, Name, City give "ID,Name,City". A name containing a comma
                // would become two fields.
                for (int col = 1; col <= TotalCols; col++)
                {

                    headerString = headerString + this.DataGridMergeRecords.Columns[col].Name;
                    if (col < TotalCols)
                        headerString = headerString + ",";
                }
                object oHeaderString = headerString;
                oWord.ActiveDocument.MailMerge.CreateDataSource(ref oDataFile, ref missing, ref missing, ref oHeaderString, ref missing, ref missing, ref missing, ref missing, ref missing);
                document = oWord.Documents.Open(ref oDataFile, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

                Microsoft.Office.Interop.Word.Table tbl = document.Tables[1];
                // Each pass adds a row, then fills row j+1 under the header. Opened as header plus
                // one empty row, two records give four rows, and the spare last row is deleted.
                for (int j = 1; j <= TotalRows; j++)
                {
                    tbl.Rows.Add(ref missing);
                    // A null cell value throws here, and the rethrow stops the merge.
                    for (int k = 1; k <= (TotalCols); k++)
                    {
                        tbl.Cell(j + 1, k).Range.InsertAfter(this.DataGridMergeRecords.Rows[j - 1].Cells[k].Value.ToString());
                    }
                }
                tbl.Rows.Last.Delete();

                document.Save();
                document.Close(ref falseObj, ref missing, ref missing);
            }
            // Thrown on, so that the merge does not run without its data.
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); throw; }
        }

        //  Page change to next event
        private void bindingNavigatorMoveNextItem_Click(object sender, EventArgs e)
        {
            try
            {
                page_no = page_no + 1;
                // Without a preceding Previous, dataTable already holds this page from the last
                // isNext. After Previous it holds the earlier page and must be fetched.
                if (back_clicked)
                {
                    back_clicked = false;
                    ZC_Word_Plugin.Classes.ViewUtil.StartIndex = page_no * 10 + 1;
                    if (isFilterOn)
                        ZC_Word_Plugin.Classes.ViewUtil.getSelectedRecords(ZC_Word_Plugin.Module.CommonModule.selectedView, this.TextBoxSearch.Text);
                    else
                        ZC_Word_Plugin.Classes.ViewUtil.getRecords(ZC_Word_Plugin.Module.CommonModule.selectedView);
                }

                this.bindingNavigatorMovePreviousItem.Enabled = true;
                this.RefreshRecords();
                // Until the last page is reached, the total is built from the pages passed:
                // page_no 2 with 7 rows gives 27.
                if (!traversed)
                    total_count = page_no * 10 + ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count;
                // The upper bound is clamped to the total: StartIndex 21 with total 27 shows "21 -
                // 27".
                this.bindingNavigatorPositionItem.Text = ZC_Word_Plugin.Classes.ViewUtil.StartIndex.ToString() + " - " + Math.Min(total_count, ZC_Word_Plugin.Classes.ViewUtil.StartIndex + 9).ToString();

                // This again swaps dataTable to the following page, ready for the next click.
                if (isNext())
                {
                    if(!traversed)
                    this.bindingNavigatorCountItem.Text = " of Many";
                    this.bindingNavigatorMoveNextItem.Enabled = true;
                }
                else
                {
                    traversed = true;
                    this.bindingNavigatorCountItem.Text = " of " + total_count.ToString();
                    this.bindingNavigatorMoveNextItem.Enabled = false;
                }



            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        //  Page change to previous event

        private void bindingNavigatorMovePreviousItem_Click(object sender, EventArgs e)
        {
            try
            {
                page_no = page_no - 1;
                // Previous is disabled on page 0, so page_no never goes below 0.
                if (page_no == 0)
                    this.bindingNavigatorMovePreviousItem.Enabled = false;

                this.bindingNavigatorMoveNextItem.Enabled = true;
                ZC_Word_Plugin.Classes.ViewUtil.StartIndex = page_no * 10 + 1;
                // Earlier pages are full, so no clamp is needed: page_no 1 shows "11 - 20".
                this.bindingNavigatorPositionItem.Text = ZC_Word_Plugin.Classes.ViewUtil.StartIndex.ToString() + " - " + (ZC_Word_Plugin.Classes.ViewUtil.StartIndex + 9).ToString();
                if (isFilterOn)
                    ZC_Word_Plugin.Classes.ViewUtil.getSelectedRecords(ZC_Word_Plugin.Module.CommonModule.selectedView, this.TextBoxSearch.Text);
                else
                    ZC_Word_Plugin.Classes.ViewUtil.getRecords(ZC_Word_Plugin.Module.CommonModule.selectedView);
                this.RefreshRecords();
                // Set after the fetch, because dataTable now holds this page and not the one after
                // it.
                back_clicked = true;
            }
            catch (Exception ex) { ZC_Word_Plugin.Module.CommonModule.LogTheMessage(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        //  Search event
        private void TextBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // An empty query turns the filter off for later paging. The first page is still
                // fetched through getSelectedRecords with the empty text.
                if (TextBoxSearch.Text.Length == 0)
                {
                    isFilterOn = false;
                    ZC_Word_Plugin.Classes.ViewUtil.StartIndex = 1;
                    ZC_Word_Plugin.Classes.ViewUtil.getSelectedRecords(ZC_Word_Plugin.Module.CommonModule.selectedView, this.TextBoxSearch.Text);
                    page_no = 0;
                    traversed = false;
                    total_count = ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count;
                    this.RefreshRecords();
                    this.bindingNavigatorPositionItem.Text = ZC_Word_Plugin.Classes.ViewUtil.StartIndex.ToString() + " - " + total_count.ToString();
                    if (isNext())
                    {
                        this.bindingNavigatorCountItem.Text = " of Many";
                        this.bindingNavigatorMoveNextItem.Enabled = true;
                    }
                    else
                    {
                        this.bindingNavigatorMoveNextItem.Enabled = false;
                        traversed = true;
                        this.bindingNavigatorCountItem.Text = " of " + total_count.ToString();
                    }
                }
                else
                {
                    isFilterOn = true;
                    ZC_Word_Plugin.Classes.ViewUtil.StartIndex = 1;
                    ZC_Word_Plugin.Classes.ViewUtil.getSelectedRecords(ZC_Word_Plugin.Module.CommonModule.selectedView, this.TextBoxSearch.Text);
                    // As in the empty case, paging restarts at page 0 and total_count is rebuilt
                    // from the new first page.
                    page_no = 0;
                    traversed = false;
                    total_count = ZC_Word_Plugin.Classes.ViewUtil.dataTable.Rows.Count;
                    this.RefreshRecords();
                    this.bindingNavigatorPositionItem.Text = ZC_Word_Plugin.Classes.ViewUtil.StartIndex.ToString() + " - " + total_count.ToString();
                    if (isNext())
                    {
                        this.bindingNavigatorCountItem.Text = " of Many";
                        this.bindingNavigatorMoveNextItem.Enabled = true;
                    }
                    else
                    {
                        this.bindingNavigatorMoveNextItem.Enabled = false;
                        traversed = true;
                        this.bindingNavigatorCountItem.Text = " of " + total_count.ToString();
                    }
                }
                
            }

        }
    }
}
