/*
 * Drives a Word task pane through a three-step cascade. Choosing an application fills the report
 * list, choosing a report loads its metadata, records and fields, and clicking a field inserts a
 * Word mail-merge field at the current selection. The lists show display values held in shared
 * static tables in CommonModule and ViewUtil, and the handlers map each chosen value back to its
 * table key before calling ViewUtil. The Load event only applies resource texts and colours; the
 * application list is filled separately by LoadAppComboBox, and each later step clears the lists
 * below it. Exceptions in the loaders and handlers are logged through CommonModule.LogTheMessage,
 * not shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZC_Word_Plugin.Module;
using ZC_Word_Plugin.Forms;
using ZC_Word_Plugin.Properties;
using Microsoft.Office.Interop.Word;

namespace ZC_Word_Plugin.Classes{
    /// <summary>
    /// COM visibility lets the custom task pane factory create this control from its class name
    /// string, as Connect.CTPFactoryAvailable does.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MailMergeUserControl : UserControl, SampleActiveXControlInterface{
        private System.Windows.Forms.ComboBox ComboBoxApp;
        private System.Windows.Forms.ComboBox ComboBoxView;
        private System.Windows.Forms.Label LabelApp;
        private System.Windows.Forms.Label LabelViews;
        private System.Windows.Forms.ListBox ListBoxFields;
        private System.Windows.Forms.Label LabelHeading2;
        private System.Windows.Forms.CheckBox CheckBoxSplit;
        private System.Windows.Forms.Button ButtonStartMerge;
        private System.Windows.Forms.ToolTip ToolTipSelectApp;
        private System.Windows.Forms.ToolTip ToolTipSelectReport;
        private System.Windows.Forms.ToolTip ToolTipListBoxFields;
        private System.Windows.Forms.PictureBox PictureBoxLine1;
        private System.Windows.Forms.PictureBox PictureBoxLine2;
        private System.Windows.Forms.PictureBox PictureBoxLine3;
        private System.Windows.Forms.Label LabelSelectMergeField;
        private System.ComponentModel.IContainer components = null;

        public MailMergeUserControl()     {
            InitializeComponent();
        }          

        public void MailMergeUserControl_Load(object sender, EventArgs e)     {
            LoadControl();
        }

        /// <summary>
        /// Replaces the designer placeholder texts such as "label1" with resource strings. If any
        /// assignment throws, the steps after it are skipped and only a log entry records it.
        /// </summary>
        public void LoadControl()  {
            try {
                this.PictureBoxLine1.Image = Resources.Line1;
                this.PictureBoxLine2.Image = Resources.Line1;
                this.PictureBoxLine3.Image = Resources.Line1;
                this.LabelHeading2.Text = Resources.Heading2;
                this.LabelHeading2.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.LabelApp.Text = Resources.AppName;
                this.LabelApp.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.LabelViews.Text = Resources.View;
                this.LabelViews.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.CheckBoxSplit.Text = Resources.SplitDocument;
                this.CheckBoxSplit.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.ButtonStartMerge.Text = Resources.StartMerge;
                this.ComboBoxApp.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.ComboBoxView.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.LabelSelectMergeField.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.ListBoxFields.ForeColor = System.Drawing.ColorTranslator.FromHtml("#154a93");
                this.ToolTipSelectApp.SetToolTip(this.ComboBoxApp, "Select Evdeza Creator Application");
                this.ToolTipSelectReport.SetToolTip(this.ComboBoxView, "Select any Report");
                this.ToolTipListBoxFields.SetToolTip(this.ListBoxFields,"Click on any field to insert");
            }catch (Exception ex) {
                CommonModule.LogTheMessage(ex.ToString(), "LoadControl", "","");
            }
        }

        /// <summary>
        /// Resets the whole cascade: all three lists are emptied and the report and field tooltips
        /// are switched off until a choice re-enables them. The combo box shows the table's values,
        /// not its keys.
        /// </summary>
        public void LoadAppComboBox() {
            try { 
                this.ComboBoxApp.Items.Clear();
                this.ComboBoxView.Items.Clear();
                ToolTipSelectReport.Active = false;
                this.ListBoxFields.Items.Clear();
                ToolTipListBoxFields.Active = false;
                ICollection s = CommonModule.MyAppTable.Values;
                // With no applications, only a message box appears and the list stays empty; the
                // else covers just the foreach.
                if (s.Count == 0)
                    MessageBox.Show("No Applications found", Resources.EvdezaCreator);
                else
                foreach (string elem in s)
                    this.ComboBoxApp.Items.Add(elem);
            }catch (Exception ex) {
                CommonModule.LogTheMessage(ex.ToString(), "LoadAppComboBox", "error","");
            }             
        }

        public void LoadViewComboBox() {
            try {
                this.ComboBoxView.Items.Clear();
                // Clearing Text as well as Items blanks the shown entry of the previous
                // application's report.
                this.ComboBoxView.Text = "";
                ICollection s = CommonModule.MyViewTable.Values;
                if (s.Count == 0)
                    MessageBox.Show("No Reports found for " + CommonModule.selectedApp, Resources.EvdezaCreator);
                else
                    foreach (string elem in s)
                        this.ComboBoxView.Items.Add(elem);
            }catch (Exception ex) {
                CommonModule.LogTheMessage(ex.ToString(), "LoadViewComboBox", "error","");
            }            
        }

        /// <summary>
        /// Shows the keys of ViewUtil.rev_col_dict, which the field-click handler maps back to real
        /// field names. There is no else, so on an empty collection the message box appears and the
        /// loop simply adds nothing.
        /// </summary>
        public void loadFields() {
            try {
                this.ListBoxFields.Items.Clear();
                ICollection s = ViewUtil.rev_col_dict.Keys;
                if (s.Count == 0)
                    MessageBox.Show("No fields found for " + CommonModule.selectedView,Resources.EvdezaCreator);                
                foreach (string elem in s)
                    this.ListBoxFields.Items.Add(elem);
            }catch(Exception ex){
                CommonModule.LogTheMessage(ex.ToString(), "loadFields", "","");
            }
        }


        //USER CONTROL EVENTS********************
        private void ComboBoxApp_SelectedIndexChanged(object sender, System.EventArgs e) {
            try {
                // If SelectedItem is null, ToString throws and the exception is only logged.
                string selVal = this.ComboBoxApp.SelectedItem.ToString();
                this.ComboBoxView.SelectedText = "";
                this.ComboBoxView.Items.Clear();
                this.ListBoxFields.Items.Clear();
                // Reverse lookup from display name to key by linear scan, taking the first match.
                // For example, with the table {"A1": "Sales"} and "Sales" chosen, getViews
                // receives "A1". If no value matches, the display name itself is passed on.
                ICollection s = CommonModule.MyAppTable.Keys;
                foreach (string elem in s) {
                    if (CommonModule.MyAppTable[elem].Equals(selVal)) {
                        selVal = elem;
                        break;
                    }
                }
                CommonModule.MyViewTable = ViewUtil.getViews(selVal);
                LoadViewComboBox();
                this.ToolTipSelectReport.Active = true;
                this.ToolTipListBoxFields.Active = false;
            }catch ( Exception ex ) {
                CommonModule.LogTheMessage(ex.ToString(), "ComboBoxApp_SelectedIndexChanged", "","");
            }
        }

        private void ComboBoxView_SelectedIndexChanged(object sender, System.EventArgs e) {
            try{
                string selValView = this.ComboBoxView.SelectedItem.ToString();
                ICollection coll = CommonModule.MyViewTable.Keys;
                foreach (string elem in coll){
                    if (CommonModule.MyViewTable[elem].Equals(selValView)) {
                       selValView = elem;
                       break;
                    }
                }
                // The start index goes back to 1 before fetching, so paging starts at the first
                // record of the newly chosen report. loadFields reads ViewUtil.rev_col_dict, so it
                // must run after the ViewUtil calls.
                ViewUtil.StartIndex = 1;
                ViewUtil.getMetaInfo(selValView);
                ViewUtil.getRecords(selValView);
                CommonModule.MyFieldTable = ViewUtil.getFields();
                loadFields();
                this.ToolTipListBoxFields.Active = true;
            }catch (Exception ex){
                CommonModule.LogTheMessage(ex.ToString(),"ComboBoxView_SelectedIndexChanged", "","");
            }
        }

        private void ListBoxFields_SelectedIndexChanged(object sender, System.EventArgs e)  {
            try {
                MailMerge ObjMailMerge;
                Microsoft.Office.Interop.Word.MailMergeFields ObjMailMergeFields;
                Microsoft.Office.Interop.Word.Application wordApp=null;
                // Each selected entry is mapped to its field name and added at the Word selection.
                // Word comes from Connect.applicationObject, which OnConnection sets. Clicking the
                // entry that is already selected does not raise this event, so that field is not
                // inserted again.
                for (int i = 0; i < this.ListBoxFields.SelectedItems.Count; i++){     
                    string fieldName = ViewUtil.rev_col_dict[this.ListBoxFields.SelectedItems[i].ToString()];
                    wordApp = (Microsoft.Office.Interop.Word.Application)Connect.applicationObject;
                    ObjMailMerge=wordApp.ActiveDocument.MailMerge;
                    ObjMailMergeFields = ObjMailMerge.Fields;
                    ObjMailMergeFields.Add(wordApp.Selection.Range,fieldName);
                }
            }catch (Exception ex){
                CommonModule.LogTheMessage(ex.ToString(), "ListBoxFields_SelectedIndexChanged", "","");
            }
        }

        private void CheckBoxSplit_CheckedChanged(object sender, System.EventArgs e)
        {
            // The flag is held in a static field of MergeForm rather than passed to a form
            // instance, so it survives until the next merge form is created.
            MergeForm.split = CheckBoxSplit.Checked;   
        }

        private void ButtonStartMerge_Click(object sender, System.EventArgs e) 
        {
            // Only checks that both lists have a selection; it does not check whether the report
            // data loaded without error.
            if (ComboBoxApp.SelectedIndex < 0)
            {
                MessageBox.Show("Select any application", Resources.EvdezaCreator);
                return;
            }
            
            if (ComboBoxView.SelectedIndex < 0)
            {
                MessageBox.Show("Select any report", Resources.EvdezaCreator);
                return;
            }

            MergeForm mf = new MergeForm();
            mf.Show();
        }

        /// <summary>
        /// components owns the three tooltips, so disposing it releases them along with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Sorted is true on both combo boxes and the field list, so entries
        /// appear in alphabetical order, not in table order. The tooltips are built with
        /// this.components so that Dispose releases them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ComboBoxApp = new System.Windows.Forms.ComboBox();
            this.ComboBoxView = new System.Windows.Forms.ComboBox();
            this.LabelApp = new System.Windows.Forms.Label();
            this.LabelViews = new System.Windows.Forms.Label();
            this.ListBoxFields = new System.Windows.Forms.ListBox();
            this.LabelHeading2 = new System.Windows.Forms.Label();
            this.CheckBoxSplit = new System.Windows.Forms.CheckBox();
            this.ButtonStartMerge = new System.Windows.Forms.Button();
            this.ToolTipSelectApp = new System.Windows.Forms.ToolTip(this.components);
            this.ToolTipSelectReport = new System.Windows.Forms.ToolTip(this.components);
            this.ToolTipListBoxFields = new System.Windows.Forms.ToolTip(this.components);
            this.PictureBoxLine1 = new System.Windows.Forms.PictureBox();
            this.PictureBoxLine2 = new System.Windows.Forms.PictureBox();
            this.PictureBoxLine3 = new System.Windows.Forms.PictureBox();
            this.LabelSelectMergeField = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine3)).BeginInit();
            this.SuspendLayout();
            // 
            // ComboBoxApp
            // 
            this.ComboBoxApp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ComboBoxApp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ComboBoxApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ComboBoxApp.ForeColor = System.Drawing.Color.Navy;
            this.ComboBoxApp.FormattingEnabled = true;
            this.ComboBoxApp.Location = new System.Drawing.Point(25, 38);
            this.ComboBoxApp.Name = "ComboBoxApp";
            this.ComboBoxApp.Size = new System.Drawing.Size(170, 21);
            this.ComboBoxApp.Sorted = true;
            this.ComboBoxApp.TabIndex = 23;
            this.ComboBoxApp.SelectedIndexChanged += new System.EventHandler(this.ComboBoxApp_SelectedIndexChanged);
            // 
            // ComboBoxView
            // 
            this.ComboBoxView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ComboBoxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ComboBoxView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ComboBoxView.ForeColor = System.Drawing.Color.Navy;
            this.ComboBoxView.FormattingEnabled = true;
            this.ComboBoxView.Location = new System.Drawing.Point(25, 96);
            this.ComboBoxView.Name = "ComboBoxView";
            this.ComboBoxView.Size = new System.Drawing.Size(170, 21);
            this.ComboBoxView.Sorted = true;
            this.ComboBoxView.TabIndex = 24;
            this.ComboBoxView.SelectedIndexChanged += new System.EventHandler(this.ComboBoxView_SelectedIndexChanged);
            // 
            // LabelApp
            // 
            this.LabelApp.AutoSize = true;
            this.LabelApp.BackColor = System.Drawing.Color.Transparent;
            this.LabelApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelApp.ForeColor = System.Drawing.Color.MidnightBlue;
            this.LabelApp.Location = new System.Drawing.Point(5, 11);
            this.LabelApp.Name = "LabelApp";
            this.LabelApp.Size = new System.Drawing.Size(41, 15);
            this.LabelApp.TabIndex = 21;
            this.LabelApp.Text = "label1";
            // 
            // LabelViews
            // 
            this.LabelViews.AutoSize = true;
            this.LabelViews.BackColor = System.Drawing.Color.Transparent;
            this.LabelViews.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelViews.ForeColor = System.Drawing.Color.MidnightBlue;
            this.LabelViews.Location = new System.Drawing.Point(5, 69);
            this.LabelViews.Name = "LabelViews";
            this.LabelViews.Size = new System.Drawing.Size(41, 15);
            this.LabelViews.TabIndex = 22;
            this.LabelViews.Text = "label1";
            // 
            // ListBoxFields
            // 
            this.ListBoxFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListBoxFields.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ListBoxFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ListBoxFields.ForeColor = System.Drawing.Color.Navy;
            this.ListBoxFields.FormattingEnabled = true;
            this.ListBoxFields.IntegralHeight = false;
            this.ListBoxFields.Location = new System.Drawing.Point(25, 183);
            this.ListBoxFields.Name = "ListBoxFields";
            this.ListBoxFields.Size = new System.Drawing.Size(170, 168);
            this.ListBoxFields.Sorted = true;
            this.ListBoxFields.TabIndex = 25;
            this.ListBoxFields.SelectedIndexChanged += new System.EventHandler(this.ListBoxFields_SelectedIndexChanged);
            // 
            // LabelHeading2
            // 
            this.LabelHeading2.AutoSize = true;
            this.LabelHeading2.BackColor = System.Drawing.Color.Transparent;
            this.LabelHeading2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelHeading2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.LabelHeading2.Location = new System.Drawing.Point(5, 127);
            this.LabelHeading2.Name = "LabelHeading2";
            this.LabelHeading2.Size = new System.Drawing.Size(41, 15);
            this.LabelHeading2.TabIndex = 28;
            this.LabelHeading2.Text = "label1";
            // 
            // CheckBoxSplit
            // 
            this.CheckBoxSplit.AutoSize = true;
            this.CheckBoxSplit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBoxSplit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CheckBoxSplit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.CheckBoxSplit.ForeColor = System.Drawing.Color.Navy;
            this.CheckBoxSplit.Location = new System.Drawing.Point(24, 358);
            this.CheckBoxSplit.Name = "CheckBoxSplit";
            this.CheckBoxSplit.Size = new System.Drawing.Size(77, 17);
            this.CheckBoxSplit.TabIndex = 30;
            this.CheckBoxSplit.Text = "checkBox1";
            this.CheckBoxSplit.UseVisualStyleBackColor = true;
            this.CheckBoxSplit.CheckedChanged += new System.EventHandler(this.CheckBoxSplit_CheckedChanged);
            // 
            // ButtonStartMerge
            // 
            this.ButtonStartMerge.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.ButtonStartMerge.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonStartMerge.FlatAppearance.BorderSize = 0;
            this.ButtonStartMerge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonStartMerge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ButtonStartMerge.ForeColor = System.Drawing.SystemColors.Window;
            this.ButtonStartMerge.Location = new System.Drawing.Point(71, 391);
            this.ButtonStartMerge.Name = "ButtonStartMerge";
            this.ButtonStartMerge.Size = new System.Drawing.Size(75, 27);
            this.ButtonStartMerge.TabIndex = 31;
            this.ButtonStartMerge.Text = "button1";
            this.ButtonStartMerge.UseVisualStyleBackColor = false;
            this.ButtonStartMerge.Click += new System.EventHandler(this.ButtonStartMerge_Click);
            // 
            // ToolTipSelectReport
            // 
            this.ToolTipSelectReport.Active = false;
            // 
            // ToolTipListBoxFields
            // 
            this.ToolTipListBoxFields.Active = false;
            // 
            // PictureBoxLine1
            // 
            this.PictureBoxLine1.Location = new System.Drawing.Point(8, 27);
            this.PictureBoxLine1.Name = "PictureBoxLine1";
            this.PictureBoxLine1.Size = new System.Drawing.Size(200, 10);
            this.PictureBoxLine1.TabIndex = 32;
            this.PictureBoxLine1.TabStop = false;
            // 
            // PictureBoxLine2
            // 
            this.PictureBoxLine2.Location = new System.Drawing.Point(8, 85);
            this.PictureBoxLine2.Name = "PictureBoxLine2";
            this.PictureBoxLine2.Size = new System.Drawing.Size(200, 10);
            this.PictureBoxLine2.TabIndex = 33;
            this.PictureBoxLine2.TabStop = false;
            // 
            // PictureBoxLine3
            // 
            this.PictureBoxLine3.Location = new System.Drawing.Point(8, 143);
            this.PictureBoxLine3.Name = "PictureBoxLine3";
            this.PictureBoxLine3.Size = new System.Drawing.Size(200, 10);
            this.PictureBoxLine3.TabIndex = 34;
            this.PictureBoxLine3.TabStop = false;
            // 
            // LabelSelectMergeField
            // 
            this.LabelSelectMergeField.AutoSize = true;
            this.LabelSelectMergeField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LabelSelectMergeField.Location = new System.Drawing.Point(21, 164);
            this.LabelSelectMergeField.Name = "LabelSelectMergeField";
            this.LabelSelectMergeField.Size = new System.Drawing.Size(143, 13);
            this.LabelSelectMergeField.TabIndex = 35;
            this.LabelSelectMergeField.Text = "Click on field's name to insert";
            // 
            // MailMergeUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.LabelSelectMergeField);
            this.Controls.Add(this.PictureBoxLine3);
            this.Controls.Add(this.PictureBoxLine2);
            this.Controls.Add(this.PictureBoxLine1);
            this.Controls.Add(this.ButtonStartMerge);
            this.Controls.Add(this.CheckBoxSplit);
            this.Controls.Add(this.LabelHeading2);
            this.Controls.Add(this.ListBoxFields);
            this.Controls.Add(this.ComboBoxApp);
            this.Controls.Add(this.ComboBoxView);
            this.Controls.Add(this.LabelApp);
            this.Controls.Add(this.LabelViews);
            this.Name = "MailMergeUserControl";
            this.Size = new System.Drawing.Size(298, 447);
            this.Load += new System.EventHandler(this.MailMergeUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLine3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
