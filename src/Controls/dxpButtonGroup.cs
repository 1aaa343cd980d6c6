/*
 * Edits one ButtonGroup in place: the constructor mirrors BandsArr into the twelve band boxes, the
 * template into the colour list and each Button into a dxpButton row, and every later change
 * writes straight into ButtonGroup. After a change, resetPreview asks the dxpButtonSet hosting the
 * page to redraw its preview. The bandsUpdating flag keeps changes that code makes from
 * re-entering the band handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Forms;
using static ZalveRex.SSCXL.Panel.Classes.Configuration;

namespace ZalveRex.SSCXL.Panel.Controls
{
    /// <summary>
    /// Page editor for one ButtonGroup: bands, colour template and a dxpButton row per Button. The
    /// rows sit three containers below (buttonsPanel > buttonsFlowPanel > dxpButton), as
    /// dxpButton.OnParentChanged expects.
    /// </summary>
    public class dxpButtonGroup : UserControl
    {
        private DevExpress.XtraEditors.CheckEdit band6mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band10mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band12mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band15mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band17mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band20mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band30mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band40mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band60mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band80mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit band160mCheckEdit;
        private DevExpress.XtraEditors.CheckEdit bandNoneCheckEdit;
        private DevExpress.XtraEditors.LabelControl bandsLabel;
        private DevExpress.XtraEditors.LabelControl colorLabel;
        private System.Windows.Forms.ComboBox colorComboBox;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        internal DevExpress.XtraEditors.SimpleButton btnSplit;
        private DevExpress.XtraEditors.LabelControl activeHeaderLabel;
        private DevExpress.XtraEditors.LabelControl nameHeaderLabel;
        private DevExpress.XtraEditors.LabelControl winCmdHeaderLabel;
        private DevExpress.XtraEditors.LabelControl keyCmdHeaderLabel;
        private DevExpress.XtraEditors.LabelControl toggleHeaderLabel;
        private DevExpress.XtraEditors.LabelControl outputHeaderLabel;
        private DevExpress.XtraEditors.LabelControl pttHeaderLabel;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonsFlowPanel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order here is the order the bands take in the stored Bands string.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit[] bandCheckEdits;
        /// <summary>
        /// True while code sets Checked itself, so the CheckedChanged events this raises return at
        /// once.
        /// </summary>
        private bool bandsUpdating;

        private ButtonGroup _buttonGroup;
        public ButtonGroup ButtonGroup
        {
            get { return _buttonGroup; }
            set { _buttonGroup = value; }
        }

        /// <summary>
        /// The page that holds this editor; dxpButton reaches the set through Parent.TabControl.Parent.
        /// </summary>
        public new XtraTabPage Parent
        {
            // Null until the editor is placed on an XtraTabPage, and null under any other
            // container.
            get { return base.Parent as XtraTabPage; }
        }

        public dxpButtonGroup(ButtonGroup buttonGroup)
        {
            ButtonGroup = buttonGroup;
            InitializeComponent();
            bandCheckEdits = new DevExpress.XtraEditors.CheckEdit[] { band6mCheckEdit, band10mCheckEdit, band12mCheckEdit, band15mCheckEdit, band17mCheckEdit, band20mCheckEdit, band30mCheckEdit, band40mCheckEdit, band60mCheckEdit, band80mCheckEdit, band160mCheckEdit, bandNoneCheckEdit };

            // Guarded so the boxes show the stored bands as they are; without the guard, the
            // handler would rewrite Bands after each box.
            bandsUpdating = true;
            foreach (var check in bandCheckEdits)
                check.Checked = ButtonGroup.BandsArr.Contains(check.Properties.Caption);
            bandsUpdating = false;
            // This raises SelectedIndexChanged, which stores the same index back; resetPreview
            // does nothing yet, because Parent is still null.
            colorComboBox.SelectedIndex = ButtonGroup.ColorTemplate;
            foreach (var button in ButtonGroup.Buttons)
                addRow(button);
            btnSplit.Visible = ButtonGroup.Buttons.Count(it => it.Active) >= 2;
        }

        private void addRow(Configuration.Button button)
        {
            // The key checks read Button.Parent, which a loaded configuration does not hold.
            button.Parent = ButtonGroup;
            buttonsFlowPanel.Controls.Add(new dxpButton(button));
        }

        public void removeButton(Configuration.Button button)
        {
            // By reference: Button.Equals compares values, so Remove could take an equal twin.
            ButtonGroup.Buttons.RemoveAt(ButtonGroup.Buttons.FindIndex(it => it == button));
            dxpButton row = buttonsFlowPanel.Controls.OfType<dxpButton>().First(it => it.Button == button);
            buttonsFlowPanel.Controls.Remove(row);
            // Controls.Remove does not dispose the row, so it is disposed here.
            row.Dispose();
            btnSplit.Visible = ButtonGroup.Buttons.Count(it => it.Active) >= 2;
            resetPreview();
        }

        private void resetPreview()
        {
            // Skipped until the editor sits on a page and the main window exists; the page's tab
            // control must sit inside a dxpButtonSet.
            if (Parent != null && Program.MainWindow != null)
                (Parent.TabControl.Parent as dxpButtonSet).ResetPreview();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // New buttons start active, so adding a second one to a group with one active button
            // shows btnSplit.
            Configuration.Button button = new Configuration.Button { Active = true, Name = "New button", Parent = ButtonGroup };
            ButtonGroup.Buttons.Add(button);
            addRow(button);
            btnSplit.Visible = ButtonGroup.Buttons.Count(it => it.Active) >= 2;
            resetPreview();
        }

        private void btnSplit_Click(object sender, EventArgs e)
        {
            // The dialog edits the split signals of the whole configuration, not of this group
            // alone.
            using (dxpSplitSignals dialog = new dxpSplitSignals(Program.MainWindow.Configuration))
                dialog.ShowDialog();
        }

        /// <summary>
        /// "NONE" stands alone: checking it clears the bands, checking a band clears it, and with no
        /// band left it is checked again. Bands is stored comma-joined, e.g. "20m,40m".
        /// </summary>
        private void bandCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (bandsUpdating)
                return;
            // Set before this handler changes other boxes, so their own events return at once and
            // Bands is written only once, below.
            bandsUpdating = true;
            var check = (DevExpress.XtraEditors.CheckEdit)sender;
            // For example, with 20m and 40m checked, checking NONE unchecks both; with NONE
            // checked, checking 20m unchecks only NONE, because the test pairs a band box only
            // with NONE and NONE with every band.
            if (check.Checked)
                foreach (var other in bandCheckEdits)
                    if ((check == bandNoneCheckEdit) != (other == bandNoneCheckEdit))
                        other.Checked = false;
            // Unchecking the last band leaves no box checked, so NONE is checked again and Bands
            // becomes "NONE".
            if (!bandCheckEdits.Any(it => it.Checked))
                bandNoneCheckEdit.Checked = true;
            bandsUpdating = false;

            ButtonGroup.Bands = string.Join(",", bandCheckEdits.Where(it => it.Checked).Select(it => it.Properties.Caption));
            if (Parent != null)
                Parent.Text = ButtonGroup.Bands;
            resetPreview();
        }

        private void colorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list index is stored as the template number that Button.Background reads for
            // each panel button.
            ButtonGroup.ColorTemplate = colorComboBox.SelectedIndex;
            resetPreview();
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
            this.band6mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band10mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band12mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band15mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band17mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band20mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band30mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band40mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band60mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band80mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.band160mCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.bandNoneCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.bandsLabel = new DevExpress.XtraEditors.LabelControl();
            this.colorLabel = new DevExpress.XtraEditors.LabelControl();
            this.colorComboBox = new System.Windows.Forms.ComboBox();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnSplit = new DevExpress.XtraEditors.SimpleButton();
            this.activeHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.nameHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.winCmdHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.keyCmdHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.toggleHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.outputHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.pttHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.buttonsFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.band6mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band10mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band12mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band15mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band17mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band20mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band30mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band40mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band60mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band80mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.band160mCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandNoneCheckEdit.Properties)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // band6mCheckEdit
            // 
            this.band6mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band6mCheckEdit.Location = new System.Drawing.Point(55, 6);
            this.band6mCheckEdit.Name = "band6mCheckEdit";
            this.band6mCheckEdit.Properties.Caption = "6m";
            this.band6mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band6mCheckEdit.TabIndex = 1;
            this.band6mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band10mCheckEdit
            // 
            this.band10mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band10mCheckEdit.Location = new System.Drawing.Point(115, 6);
            this.band10mCheckEdit.Name = "band10mCheckEdit";
            this.band10mCheckEdit.Properties.Caption = "10m";
            this.band10mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band10mCheckEdit.TabIndex = 2;
            this.band10mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band12mCheckEdit
            // 
            this.band12mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band12mCheckEdit.Location = new System.Drawing.Point(175, 6);
            this.band12mCheckEdit.Name = "band12mCheckEdit";
            this.band12mCheckEdit.Properties.Caption = "12m";
            this.band12mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band12mCheckEdit.TabIndex = 3;
            this.band12mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band15mCheckEdit
            // 
            this.band15mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band15mCheckEdit.Location = new System.Drawing.Point(235, 6);
            this.band15mCheckEdit.Name = "band15mCheckEdit";
            this.band15mCheckEdit.Properties.Caption = "15m";
            this.band15mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band15mCheckEdit.TabIndex = 4;
            this.band15mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band17mCheckEdit
            // 
            this.band17mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band17mCheckEdit.Location = new System.Drawing.Point(295, 6);
            this.band17mCheckEdit.Name = "band17mCheckEdit";
            this.band17mCheckEdit.Properties.Caption = "17m";
            this.band17mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band17mCheckEdit.TabIndex = 5;
            this.band17mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band20mCheckEdit
            // 
            this.band20mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band20mCheckEdit.Location = new System.Drawing.Point(355, 6);
            this.band20mCheckEdit.Name = "band20mCheckEdit";
            this.band20mCheckEdit.Properties.Caption = "20m";
            this.band20mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band20mCheckEdit.TabIndex = 6;
            this.band20mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band30mCheckEdit
            // 
            this.band30mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band30mCheckEdit.Location = new System.Drawing.Point(55, 28);
            this.band30mCheckEdit.Name = "band30mCheckEdit";
            this.band30mCheckEdit.Properties.Caption = "30m";
            this.band30mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band30mCheckEdit.TabIndex = 7;
            this.band30mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band40mCheckEdit
            // 
            this.band40mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band40mCheckEdit.Location = new System.Drawing.Point(115, 28);
            this.band40mCheckEdit.Name = "band40mCheckEdit";
            this.band40mCheckEdit.Properties.Caption = "40m";
            this.band40mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band40mCheckEdit.TabIndex = 8;
            this.band40mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band60mCheckEdit
            // 
            this.band60mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band60mCheckEdit.Location = new System.Drawing.Point(175, 28);
            this.band60mCheckEdit.Name = "band60mCheckEdit";
            this.band60mCheckEdit.Properties.Caption = "60m";
            this.band60mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band60mCheckEdit.TabIndex = 9;
            this.band60mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band80mCheckEdit
            // 
            this.band80mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band80mCheckEdit.Location = new System.Drawing.Point(235, 28);
            this.band80mCheckEdit.Name = "band80mCheckEdit";
            this.band80mCheckEdit.Properties.Caption = "80m";
            this.band80mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band80mCheckEdit.TabIndex = 10;
            this.band80mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // band160mCheckEdit
            // 
            this.band160mCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.band160mCheckEdit.Location = new System.Drawing.Point(295, 28);
            this.band160mCheckEdit.Name = "band160mCheckEdit";
            this.band160mCheckEdit.Properties.Caption = "160m";
            this.band160mCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.band160mCheckEdit.TabIndex = 11;
            this.band160mCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // bandNoneCheckEdit
            // 
            this.bandNoneCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bandNoneCheckEdit.Location = new System.Drawing.Point(355, 28);
            this.bandNoneCheckEdit.Name = "bandNoneCheckEdit";
            this.bandNoneCheckEdit.Properties.Caption = "NONE";
            this.bandNoneCheckEdit.Size = new System.Drawing.Size(58, 19);
            this.bandNoneCheckEdit.TabIndex = 12;
            this.bandNoneCheckEdit.CheckedChanged += new System.EventHandler(this.bandCheckEdit_CheckedChanged);
            // 
            // bandsLabel
            // 
            this.bandsLabel.Location = new System.Drawing.Point(8, 8);
            this.bandsLabel.Name = "bandsLabel";
            this.bandsLabel.TabIndex = 0;
            this.bandsLabel.Text = "Bands:";
            // 
            // colorLabel
            // 
            this.colorLabel.Location = new System.Drawing.Point(430, 9);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.TabIndex = 13;
            this.colorLabel.Text = "Colour:";
            // 
            // colorComboBox
            // 
            this.colorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorComboBox.Items.AddRange(new object[] { "Blue", "Grey", "Orange", "Green", "Red" });
            this.colorComboBox.Location = new System.Drawing.Point(480, 6);
            this.colorComboBox.Name = "colorComboBox";
            this.colorComboBox.Size = new System.Drawing.Size(140, 21);
            this.colorComboBox.TabIndex = 14;
            this.colorComboBox.SelectedIndexChanged += new System.EventHandler(this.colorComboBox_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.AllowFocus = false;
            this.btnAdd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAdd.Image = global::ZalveRex.SSCXL.Panel.Properties.Resources.icon_plus;
            this.btnAdd.Location = new System.Drawing.Point(430, 31);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 22);
            this.btnAdd.TabIndex = 15;
            this.btnAdd.Text = "Add button";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnSplit
            // 
            this.btnSplit.AllowFocus = false;
            this.btnSplit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSplit.Location = new System.Drawing.Point(525, 31);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new System.Drawing.Size(95, 22);
            this.btnSplit.TabIndex = 16;
            this.btnSplit.Text = "Split signals...";
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            // 
            // activeHeaderLabel
            // 
            this.activeHeaderLabel.Location = new System.Drawing.Point(8, 58);
            this.activeHeaderLabel.Name = "activeHeaderLabel";
            this.activeHeaderLabel.Text = "Active";
            // 
            // nameHeaderLabel
            // 
            this.nameHeaderLabel.Location = new System.Drawing.Point(90, 58);
            this.nameHeaderLabel.Name = "nameHeaderLabel";
            this.nameHeaderLabel.Text = "Name";
            // 
            // winCmdHeaderLabel
            // 
            this.winCmdHeaderLabel.Location = new System.Drawing.Point(175, 58);
            this.winCmdHeaderLabel.Name = "winCmdHeaderLabel";
            this.winCmdHeaderLabel.Text = "Windows key";
            // 
            // keyCmdHeaderLabel
            // 
            this.keyCmdHeaderLabel.Location = new System.Drawing.Point(280, 58);
            this.keyCmdHeaderLabel.Name = "keyCmdHeaderLabel";
            this.keyCmdHeaderLabel.Text = "Keypad key";
            // 
            // toggleHeaderLabel
            // 
            this.toggleHeaderLabel.Location = new System.Drawing.Point(367, 58);
            this.toggleHeaderLabel.Name = "toggleHeaderLabel";
            this.toggleHeaderLabel.Text = "Toggle";
            // 
            // outputHeaderLabel
            // 
            this.outputHeaderLabel.Location = new System.Drawing.Point(430, 58);
            this.outputHeaderLabel.Name = "outputHeaderLabel";
            this.outputHeaderLabel.Text = "Outputs";
            // 
            // pttHeaderLabel
            // 
            this.pttHeaderLabel.Location = new System.Drawing.Point(500, 58);
            this.pttHeaderLabel.Name = "pttHeaderLabel";
            this.pttHeaderLabel.Text = "PTT";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonsPanel.AutoScroll = true;
            this.buttonsPanel.Controls.Add(this.buttonsFlowPanel);
            this.buttonsPanel.Location = new System.Drawing.Point(0, 76);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(636, 325);
            this.buttonsPanel.TabIndex = 17;
            // 
            // buttonsFlowPanel
            // 
            this.buttonsFlowPanel.AutoSize = true;
            this.buttonsFlowPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonsFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.buttonsFlowPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonsFlowPanel.Name = "buttonsFlowPanel";
            this.buttonsFlowPanel.TabIndex = 0;
            this.buttonsFlowPanel.WrapContents = false;
            // 
            // dxpButtonGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.bandsLabel);
            this.Controls.Add(this.band6mCheckEdit);
            this.Controls.Add(this.band10mCheckEdit);
            this.Controls.Add(this.band12mCheckEdit);
            this.Controls.Add(this.band15mCheckEdit);
            this.Controls.Add(this.band17mCheckEdit);
            this.Controls.Add(this.band20mCheckEdit);
            this.Controls.Add(this.band30mCheckEdit);
            this.Controls.Add(this.band40mCheckEdit);
            this.Controls.Add(this.band60mCheckEdit);
            this.Controls.Add(this.band80mCheckEdit);
            this.Controls.Add(this.band160mCheckEdit);
            this.Controls.Add(this.bandNoneCheckEdit);
            this.Controls.Add(this.colorLabel);
            this.Controls.Add(this.colorComboBox);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.activeHeaderLabel);
            this.Controls.Add(this.nameHeaderLabel);
            this.Controls.Add(this.winCmdHeaderLabel);
            this.Controls.Add(this.keyCmdHeaderLabel);
            this.Controls.Add(this.toggleHeaderLabel);
            this.Controls.Add(this.outputHeaderLabel);
            this.Controls.Add(this.pttHeaderLabel);
            this.Controls.Add(this.buttonsPanel);
            this.DoubleBuffered = true;
            this.Name = "dxpButtonGroup";
            this.Size = new System.Drawing.Size(636, 401);
            ((System.ComponentModel.ISupportInitialize)(this.band6mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band10mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band12mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band15mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band17mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band20mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band30mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band40mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band60mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band80mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.band160mCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bandNoneCheckEdit.Properties)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
