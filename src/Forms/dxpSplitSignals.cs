/*
 * Edits a working copy of the configured split signals, shown one band at a time. The constructor
 * copies configuration.SplitSignals into splitSignals. Selecting the first band then raises
 * bandComboBox_SelectedIndexChanged, which fills the list through fillList. Add and Remove change
 * only the copy and rebuild the list. OK assigns the copy to configuration.SplitSignals, so Cancel
 * leaves the configuration as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Properties;
using static ZalveRex.SSCXL.Panel.Classes.Configuration;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Lists the split signals of one band at a time, adds and removes them; OK puts the edited
    /// list into configuration.SplitSignals.
    /// </summary>
    public class dxpSplitSignals : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl bandLabel;
        private System.Windows.Forms.ComboBox bandComboBox;
        private System.Windows.Forms.ListView signalsListView;
        private System.Windows.Forms.ColumnHeader lineColumnHeader;
        private System.Windows.Forms.ColumnHeader relaysColumnHeader;
        private System.Windows.Forms.ColumnHeader relaysMbColumnHeader;
        private DevExpress.XtraEditors.LabelControl lineLabel;
        private DevExpress.XtraEditors.TextEdit lineTextEdit;
        private DevExpress.XtraEditors.LabelControl relaysLabel;
        private System.Windows.Forms.CheckedListBox relaysCheckedListBox;
        private DevExpress.XtraEditors.LabelControl relaysMbLabel;
        private System.Windows.Forms.CheckedListBox relaysMbCheckedListBox;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        private Configuration configuration;
        private List<SplitSignal> splitSignals;

        public dxpSplitSignals(Configuration configuration)
        {
            this.configuration = configuration;
            // A new list, so adding or removing here leaves configuration.SplitSignals alone until
            // OK.
            splitSignals = new List<SplitSignal>(configuration.SplitSignals);
            InitializeComponent();
            this.Icon = Resources.connect;
            // Must follow InitializeComponent, which wires SelectedIndexChanged. Moving the index
            // from none to 0 raises that event and fills the list for the first band.
            bandComboBox.SelectedIndex = 0;
        }

        private static string relayText(long mask)
        {
            // Each set bit i of the mask becomes the 1-based number i+1. A mask of 5 (bits 0 and
            // 2) gives "1,3", and 0 gives an empty string.
            return string.Join(",", Enumerable.Range(0, 64).Where(i => (mask & (1L << i)) != 0).Select(i => (i + 1).ToString()));
        }

        private void fillList()
        {
            signalsListView.Items.Clear();
            // Only signals whose Band string equals the selected item are shown. Tag keeps the
            // signal itself so btnRemove_Click can remove it from splitSignals.
            foreach (var signal in splitSignals.Where(it => it.Band == (string)bandComboBox.SelectedItem))
                signalsListView.Items.Add(new ListViewItem(new[] { signal.Line, relayText(signal.RelayNo), relayText(signal.RelayMb) }) { Tag = signal });
        }

        private void bandComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillList();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new signal takes the band selected now, so the fillList call that follows lists
            // it.
            splitSignals.Add(new SplitSignal
            {
                Band = (string)bandComboBox.SelectedItem,
                Line = lineTextEdit.Text,
                RelayNo = dxpSetOutput.GetRelays(relaysCheckedListBox, 0),
                RelayMb = dxpSetOutput.GetRelays(relaysMbCheckedListBox, 0)
            });
            fillList();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The loop removes from splitSignals, not from the ListView, so the SelectedItems
            // being enumerated stay unchanged until fillList rebuilds them.
            foreach (ListViewItem item in signalsListView.SelectedItems)
                splitSignals.Remove((SplitSignal)item.Tag);
            fillList();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK carries DialogResult.OK, so the form closes after this assignment.
            configuration.SplitSignals = splitSignals;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bandLabel = new DevExpress.XtraEditors.LabelControl();
            this.bandComboBox = new System.Windows.Forms.ComboBox();
            this.signalsListView = new System.Windows.Forms.ListView();
            this.lineColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.relaysColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.relaysMbColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.lineLabel = new DevExpress.XtraEditors.LabelControl();
            this.lineTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.relaysLabel = new DevExpress.XtraEditors.LabelControl();
            this.relaysCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.relaysMbLabel = new DevExpress.XtraEditors.LabelControl();
            this.relaysMbCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.lineTextEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // bandLabel
            // 
            this.bandLabel.Location = new System.Drawing.Point(12, 15);
            this.bandLabel.Name = "bandLabel";
            this.bandLabel.TabIndex = 0;
            this.bandLabel.Text = "Band:";
            // 
            // bandComboBox
            // 
            this.bandComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bandComboBox.Items.AddRange(new object[] {
                "6m", "10m", "12m", "15m", "17m", "20m", "30m", "40m", "60m", "80m", "160m"});
            this.bandComboBox.Location = new System.Drawing.Point(100, 12);
            this.bandComboBox.MaxDropDownItems = 11;
            this.bandComboBox.Name = "bandComboBox";
            this.bandComboBox.Size = new System.Drawing.Size(80, 21);
            this.bandComboBox.TabIndex = 1;
            this.bandComboBox.SelectedIndexChanged += new System.EventHandler(this.bandComboBox_SelectedIndexChanged);
            // 
            // signalsListView
            // 
            this.signalsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.lineColumnHeader,
                this.relaysColumnHeader,
                this.relaysMbColumnHeader});
            this.signalsListView.FullRowSelect = true;
            this.signalsListView.HideSelection = false;
            this.signalsListView.Location = new System.Drawing.Point(12, 40);
            this.signalsListView.Name = "signalsListView";
            this.signalsListView.Size = new System.Drawing.Size(428, 120);
            this.signalsListView.TabIndex = 2;
            this.signalsListView.View = System.Windows.Forms.View.Details;
            // 
            // lineColumnHeader
            // 
            this.lineColumnHeader.Text = "Line";
            this.lineColumnHeader.Width = 100;
            // 
            // relaysColumnHeader
            // 
            this.relaysColumnHeader.Text = "Relays";
            this.relaysColumnHeader.Width = 160;
            // 
            // relaysMbColumnHeader
            // 
            this.relaysMbColumnHeader.Text = "Relays Mb";
            this.relaysMbColumnHeader.Width = 160;
            // 
            // lineLabel
            // 
            this.lineLabel.Location = new System.Drawing.Point(12, 171);
            this.lineLabel.Name = "lineLabel";
            this.lineLabel.TabIndex = 3;
            this.lineLabel.Text = "Line:";
            // 
            // lineTextEdit
            // 
            this.lineTextEdit.Location = new System.Drawing.Point(100, 168);
            this.lineTextEdit.Name = "lineTextEdit";
            this.lineTextEdit.Size = new System.Drawing.Size(80, 21);
            this.lineTextEdit.TabIndex = 4;
            // 
            // relaysLabel
            // 
            this.relaysLabel.Location = new System.Drawing.Point(12, 199);
            this.relaysLabel.Name = "relaysLabel";
            this.relaysLabel.TabIndex = 5;
            this.relaysLabel.Text = "Relays:";
            // 
            // relaysCheckedListBox
            // 
            this.relaysCheckedListBox.CheckOnClick = true;
            this.relaysCheckedListBox.ColumnWidth = 42;
            this.relaysCheckedListBox.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16"});
            this.relaysCheckedListBox.Location = new System.Drawing.Point(100, 196);
            this.relaysCheckedListBox.MultiColumn = true;
            this.relaysCheckedListBox.Name = "relaysCheckedListBox";
            this.relaysCheckedListBox.Size = new System.Drawing.Size(340, 40);
            this.relaysCheckedListBox.TabIndex = 6;
            // 
            // relaysMbLabel
            // 
            this.relaysMbLabel.Location = new System.Drawing.Point(12, 245);
            this.relaysMbLabel.Name = "relaysMbLabel";
            this.relaysMbLabel.TabIndex = 7;
            this.relaysMbLabel.Text = "Relays Mb:";
            // 
            // relaysMbCheckedListBox
            // 
            this.relaysMbCheckedListBox.CheckOnClick = true;
            this.relaysMbCheckedListBox.ColumnWidth = 42;
            this.relaysMbCheckedListBox.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16"});
            this.relaysMbCheckedListBox.Location = new System.Drawing.Point(100, 242);
            this.relaysMbCheckedListBox.MultiColumn = true;
            this.relaysMbCheckedListBox.Name = "relaysMbCheckedListBox";
            this.relaysMbCheckedListBox.Size = new System.Drawing.Size(340, 40);
            this.relaysMbCheckedListBox.TabIndex = 8;
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::ZalveRex.SSCXL.Panel.Properties.Resources.icon_plus;
            this.btnAdd.Location = new System.Drawing.Point(12, 292);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::ZalveRex.SSCXL.Panel.Properties.Resources.icon_minus;
            this.btnRemove.Location = new System.Drawing.Point(93, 292);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 10;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(284, 292);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(365, 292);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            // 
            // dxpSplitSignals
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(452, 327);
            this.Controls.Add(this.bandLabel);
            this.Controls.Add(this.bandComboBox);
            this.Controls.Add(this.signalsListView);
            this.Controls.Add(this.lineLabel);
            this.Controls.Add(this.lineTextEdit);
            this.Controls.Add(this.relaysLabel);
            this.Controls.Add(this.relaysCheckedListBox);
            this.Controls.Add(this.relaysMbLabel);
            this.Controls.Add(this.relaysMbCheckedListBox);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpSplitSignals";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Split signals";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.lineTextEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
