/*
 * Edits one ButtonSet in place. The constructor copies the set's fields into the editors and adds
 * a tab for each group. Every change handler writes straight back into the ButtonSet, and most
 * then call refreshPreview. The tab control keeps the "+" page last, so tab index i matches
 * ButtonSet.Groups[i] as long as groups are added only through newButtonGroup and removed only
 * through the close handler. ResetPreview works with Program.PreviewWindow and Program.MainWindow,
 * which are static state shared with other forms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Forms;
using static ZalveRex.SSCXL.Panel.Classes.Configuration;

namespace ZalveRex.SSCXL.Panel.Controls
{
    /// <summary>
    /// Page editor for one ButtonSet: its layout fields and a tab per ButtonGroup. The last tab is
    /// always the "+" page, which adds a group, so the tabs stay in the order of ButtonSet.Groups.
    /// </summary>
    public class dxpButtonSet : UserControl
    {
        private DevExpress.XtraEditors.LabelControl nameLabel;
        private DevExpress.XtraEditors.TextEdit nameTextEdit;
        private DevExpress.XtraEditors.CheckEdit activeCheckEdit;
        private DevExpress.XtraEditors.LabelControl sizeLabel;
        private System.Windows.Forms.NumericUpDown sizeNumericUpDown;
        private DevExpress.XtraEditors.LabelControl orientationLabel;
        private System.Windows.Forms.ComboBox orientationComboBox;
        private DevExpress.XtraEditors.LabelControl positionLabel;
        private System.Windows.Forms.ComboBox positionComboBox;
        private DevExpress.XtraTab.XtraTabControl groupsTabControl;
        private DevExpress.XtraTab.XtraTabPage tabAddGroupPage;
        private DevExpress.XtraEditors.LabelControl addGroupLabel;
        private System.ComponentModel.IContainer components = null;

        private ButtonSet _buttonSet;
        public ButtonSet ButtonSet
        {
            get { return _buttonSet; }
            set { _buttonSet = value; }
        }

        public dxpButtonSet(ButtonSet buttonSet)
        {
            // ButtonSet is assigned before InitializeComponent and before the editors are filled,
            // because the assignments below fire the wired change handlers, and those dereference
            // ButtonSet.
            ButtonSet = buttonSet;
            InitializeComponent();

            // Each assignment fires its handler, which writes the same value back; refreshPreview
            // does nothing yet because the control has no Parent during construction.
            nameTextEdit.EditValue = ButtonSet.Name;
            activeCheckEdit.Checked = ButtonSet.Active;
            // NumericUpDown rejects values outside its range, so ButtonSet.Size must lie between
            // 0.5 and 3 here.
            sizeNumericUpDown.Value = ButtonSet.Size;
            // Orientation true is the horizontal set (the band report's wording).
            orientationComboBox.SelectedIndex = ButtonSet.Orientation ? 0 : 1;
            positionComboBox.SelectedItem = ButtonSet.Position;
            foreach (var group in ButtonSet.Groups)
                addButtonGroup(group);
            // With no groups, TabPages[0] is the "+" page itself, which the designer already
            // selected, so no group is added.
            groupsTabControl.SelectedTabPage = groupsTabControl.TabPages[0];
        }

        /// <summary>
        /// Shows the selected group in Program.PreviewWindow beside the main window, or closes the
        /// preview when no group is selected or the group has no active button (the preview would
        /// close itself then).
        /// </summary>
        public void ResetPreview()
        {
            XtraTabPage page = groupsTabControl.SelectedTabPage;
            // Every page except "+" holds exactly one control, the dxpButtonGroup that
            // addButtonGroup docked into it.
            ButtonGroup group = (page != null && page != tabAddGroupPage) ? (page.Controls[0] as dxpButtonGroup).ButtonGroup : null;
            bool show = group != null && group.Buttons.Any(it => it.Active);

            // An open preview is closed when there is nothing to show or when it shows a different
            // group than the selected one.
            if (Program.PreviewWindow != null && (!show || Program.PreviewWindow.ButtonGroup != group))
            {
                Program.PreviewWindow.CanClose = true;
                Program.PreviewWindow.Close();
            }
            if (!show)
                return;

            group.Parent = ButtonSet;
            if (Program.PreviewWindow == null)
            {
                Program.PreviewWindow = new frmButtons(group, true);
                Program.PreviewWindow.Show();
            }
            else
            {
                // An open preview of this same group is updated in place: the template is reset
                // first, then the buttons are refilled.
                Program.PreviewWindow.resetTemplate();
                Program.PreviewWindow.fillButtons();
            }
            // Called with null sender and args only to reposition the preview relative to the main
            // window.
            Program.MainWindow.dxpMain_LocationChanged(null, null);
        }

        /// <summary>
        /// Editing refreshes the preview only once the editor sits on its page of the open main window.
        /// </summary>
        private void refreshPreview()
        {
            if (Parent != null && Program.MainWindow != null)
                ResetPreview();
        }

        /// <summary>
        /// This method does not touch ButtonSet.Groups; a caller that creates a group must add it
        /// to the list itself, as newButtonGroup does. The page is returned so the caller can
        /// select it.
        /// </summary>
        private XtraTabPage addButtonGroup(ButtonGroup group)
        {
            group.Parent = ButtonSet;
            XtraTabPage page = new XtraTabPage
            {
                ShowCloseButton = DevExpress.Utils.DefaultBoolean.True,
                Text = group.Bands
            };
            page.Controls.Add(new dxpButtonGroup(group) { Dock = DockStyle.Fill });
            // Before the "+" page, which stays last.
            groupsTabControl.TabPages.Insert(groupsTabControl.TabPages.Count - 1, page);
            return page;
        }

        private void newButtonGroup()
        {
            // A new group shows on every band until bands are picked.
            ButtonGroup group = new ButtonGroup
            {
                Bands = "NONE",
                ColorTemplate = 0,
                Buttons = new List<Configuration.Button>(),
                Parent = ButtonSet
            };
            // The group is added to Groups before its tab is inserted, so list and tab indices
            // stay aligned. A new group has no buttons, so the preview closes once the new page is
            // selected.
            ButtonSet.Groups.Add(group);
            groupsTabControl.SelectedTabPage = addButtonGroup(group);
        }

        private void nameTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            ButtonSet.Name = nameTextEdit.Text;
            // The hosting page's caption follows the set name.
            if (Parent != null)
                Parent.Text = ButtonSet.Name;
            refreshPreview();
        }

        private void activeCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Only this handler leaves the preview untouched.
            ButtonSet.Active = activeCheckEdit.Checked;
        }

        private void sizeNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The range is 0.5 to 3 in steps of 0.1, with two decimals shown, as set in
            // InitializeComponent.
            ButtonSet.Size = sizeNumericUpDown.Value;
            refreshPreview();
        }

        private void orientationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 ("Horizontal") gives true; index 1 ("Vertical") gives false.
            ButtonSet.Orientation = orientationComboBox.SelectedIndex == 0;
            refreshPreview();
        }

        private void positionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list holds only "Top", "Bottom", "Left" and "Right".
            ButtonSet.Position = (string)positionComboBox.SelectedItem;
            refreshPreview();
        }

        private void groupsTabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            // As in dxpMain: selecting "+" adds a group and cancels the switch.
            if (e.Page == tabAddGroupPage && e.PrevPage != tabAddGroupPage)
            {
                newButtonGroup();
                // Cancel keeps "+" from becoming the selected page.
                e.Cancel = true;
            }
        }

        private void groupsTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            refreshPreview();
        }

        private void groupsTabControl_MouseClick(object sender, MouseEventArgs e)
        {
            // "+" as the only page is already selected, so only a click on it can add a group.
            XtraTabHitInfo hitInfo = groupsTabControl.CalcHitInfo(new Point(e.X, e.Y));
            // A Count of 1 means Groups is empty; when groups exist, the SelectedPageChanging
            // handler deals with "+" instead.
            if (hitInfo.HitTest == XtraTabHitTest.PageHeader && hitInfo.Page == tabAddGroupPage && groupsTabControl.TabPages.Count == 1)
                newButtonGroup();
        }

        private void groupsTabControl_CloseButtonClick(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove this button group?", "Button group removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // By position: ButtonGroup.Equals compares values, so Remove could take an equal twin.
                XtraTabPage page = (XtraTabPage)((ClosePageButtonEventArgs)e).Page;
                // The tab index equals the Groups index because pages are inserted in Groups
                // order, ahead of the last "+" page.
                int index = groupsTabControl.TabPages.IndexOf(page);
                ButtonSet.Groups.RemoveAt(index);
                groupsTabControl.TabPages.Remove(page);
                // The group before it is shown rather than "+", which could then add no group.
                if (index > 0)
                    groupsTabControl.SelectedTabPage = groupsTabControl.TabPages[index - 1];
                // Example: closing the tab at index 2 selects index 1; closing index 0 leaves the
                // selection to the tab control.
                refreshPreview();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout and wires every handler. "+" starts as the only page and is
        /// selected, with its close button hidden so it cannot be removed.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new DevExpress.XtraEditors.LabelControl();
            this.nameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.activeCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.sizeLabel = new DevExpress.XtraEditors.LabelControl();
            this.sizeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.orientationLabel = new DevExpress.XtraEditors.LabelControl();
            this.orientationComboBox = new System.Windows.Forms.ComboBox();
            this.positionLabel = new DevExpress.XtraEditors.LabelControl();
            this.positionComboBox = new System.Windows.Forms.ComboBox();
            this.groupsTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabAddGroupPage = new DevExpress.XtraTab.XtraTabPage();
            this.addGroupLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsTabControl)).BeginInit();
            this.groupsTabControl.SuspendLayout();
            this.tabAddGroupPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(8, 11);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            // 
            // nameTextEdit
            // 
            this.nameTextEdit.Location = new System.Drawing.Point(100, 8);
            this.nameTextEdit.Name = "nameTextEdit";
            this.nameTextEdit.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.nameTextEdit.Properties.Appearance.Options.UseFont = true;
            this.nameTextEdit.Size = new System.Drawing.Size(200, 22);
            this.nameTextEdit.TabIndex = 1;
            this.nameTextEdit.EditValueChanged += new System.EventHandler(this.nameTextEdit_EditValueChanged);
            // 
            // activeCheckEdit
            // 
            this.activeCheckEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.activeCheckEdit.Location = new System.Drawing.Point(320, 9);
            this.activeCheckEdit.Name = "activeCheckEdit";
            this.activeCheckEdit.Properties.Caption = "Active";
            this.activeCheckEdit.Size = new System.Drawing.Size(70, 19);
            this.activeCheckEdit.TabIndex = 2;
            this.activeCheckEdit.CheckedChanged += new System.EventHandler(this.activeCheckEdit_CheckedChanged);
            // 
            // sizeLabel
            // 
            this.sizeLabel.Location = new System.Drawing.Point(420, 11);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.TabIndex = 3;
            this.sizeLabel.Text = "Size:";
            // 
            // sizeNumericUpDown
            // 
            this.sizeNumericUpDown.DecimalPlaces = 2;
            this.sizeNumericUpDown.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.sizeNumericUpDown.Location = new System.Drawing.Point(470, 8);
            this.sizeNumericUpDown.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            this.sizeNumericUpDown.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.sizeNumericUpDown.Name = "sizeNumericUpDown";
            this.sizeNumericUpDown.Size = new System.Drawing.Size(60, 22);
            this.sizeNumericUpDown.TabIndex = 4;
            this.sizeNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.sizeNumericUpDown.ValueChanged += new System.EventHandler(this.sizeNumericUpDown_ValueChanged);
            // 
            // orientationLabel
            // 
            this.orientationLabel.Location = new System.Drawing.Point(8, 39);
            this.orientationLabel.Name = "orientationLabel";
            this.orientationLabel.TabIndex = 5;
            this.orientationLabel.Text = "Orientation:";
            // 
            // orientationComboBox
            // 
            this.orientationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orientationComboBox.Items.AddRange(new object[] { "Horizontal", "Vertical" });
            this.orientationComboBox.Location = new System.Drawing.Point(100, 36);
            this.orientationComboBox.Name = "orientationComboBox";
            this.orientationComboBox.Size = new System.Drawing.Size(100, 21);
            this.orientationComboBox.TabIndex = 6;
            this.orientationComboBox.SelectedIndexChanged += new System.EventHandler(this.orientationComboBox_SelectedIndexChanged);
            // 
            // positionLabel
            // 
            this.positionLabel.Location = new System.Drawing.Point(220, 39);
            this.positionLabel.Name = "positionLabel";
            this.positionLabel.TabIndex = 7;
            this.positionLabel.Text = "Header position:";
            // 
            // positionComboBox
            // 
            this.positionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionComboBox.Items.AddRange(new object[] { "Top", "Bottom", "Left", "Right" });
            this.positionComboBox.Location = new System.Drawing.Point(320, 36);
            this.positionComboBox.Name = "positionComboBox";
            this.positionComboBox.Size = new System.Drawing.Size(100, 21);
            this.positionComboBox.TabIndex = 8;
            this.positionComboBox.SelectedIndexChanged += new System.EventHandler(this.positionComboBox_SelectedIndexChanged);
            // 
            // groupsTabControl
            // 
            this.groupsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupsTabControl.ClosePageButtonShowMode = DevExpress.XtraTab.ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover;
            this.groupsTabControl.Location = new System.Drawing.Point(0, 66);
            this.groupsTabControl.Name = "groupsTabControl";
            this.groupsTabControl.SelectedTabPage = this.tabAddGroupPage;
            this.groupsTabControl.Size = new System.Drawing.Size(638, 429);
            this.groupsTabControl.TabIndex = 9;
            this.groupsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                this.tabAddGroupPage});
            this.groupsTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.groupsTabControl_SelectedPageChanged);
            this.groupsTabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.groupsTabControl_SelectedPageChanging);
            this.groupsTabControl.CloseButtonClick += new System.EventHandler(this.groupsTabControl_CloseButtonClick);
            this.groupsTabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupsTabControl_MouseClick);
            // 
            // tabAddGroupPage
            // 
            this.tabAddGroupPage.Appearance.Header.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabAddGroupPage.Appearance.Header.Options.UseFont = true;
            this.tabAddGroupPage.Appearance.HeaderActive.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.tabAddGroupPage.Appearance.HeaderActive.Options.UseFont = true;
            this.tabAddGroupPage.Controls.Add(this.addGroupLabel);
            this.tabAddGroupPage.Image = global::ZalveRex.SSCXL.Panel.Properties.Resources.icon_plus;
            this.tabAddGroupPage.Name = "tabAddGroupPage";
            this.tabAddGroupPage.ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
            this.tabAddGroupPage.Size = new System.Drawing.Size(636, 401);
            // 
            // addGroupLabel
            // 
            this.addGroupLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.addGroupLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.addGroupLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addGroupLabel.Location = new System.Drawing.Point(0, 0);
            this.addGroupLabel.Name = "addGroupLabel";
            this.addGroupLabel.Size = new System.Drawing.Size(636, 401);
            this.addGroupLabel.TabIndex = 0;
            this.addGroupLabel.Text = "To add a new button group, please click on + header";
            // 
            // dxpButtonSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextEdit);
            this.Controls.Add(this.activeCheckEdit);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.sizeNumericUpDown);
            this.Controls.Add(this.orientationLabel);
            this.Controls.Add(this.orientationComboBox);
            this.Controls.Add(this.positionLabel);
            this.Controls.Add(this.positionComboBox);
            this.Controls.Add(this.groupsTabControl);
            this.DoubleBuffered = true;
            this.Name = "dxpButtonSet";
            this.Size = new System.Drawing.Size(638, 495);
            ((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sizeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsTabControl)).EndInit();
            this.groupsTabControl.ResumeLayout(false);
            this.tabAddGroupPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
