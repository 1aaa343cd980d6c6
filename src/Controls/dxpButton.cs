/*
 * Edits one Configuration.Button as a single row of controls: an active check box, a name field,
 * two key-capture buttons, two three-state check boxes, an output button and a delete button. A
 * BindingSource pointed at the Button carries simple edits both ways. The dialog handlers instead
 * write chosen values straight into the Button and call ResetBindings so the row rereads them.
 * When the row is placed in a container it finds its owning dxpButtonGroup and that group's
 * ButtonGroup, and the active, name and output handlers rely on both being set. Name and active
 * changes are pushed to the preview window when one exists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using ZalveRex.SSCXL.Panel.Classes;
using static ZalveRex.SSCXL.Panel.Classes.Configuration;
using ZalveRex.SSCXL.Panel.Forms;
using Button = ZalveRex.SSCXL.Panel.Classes.Configuration.Button;

namespace ZalveRex.SSCXL.Panel.Controls
{
    public class dxpButton : UserControl
    {
        internal DevExpress.XtraEditors.TextEdit nameTextBox;
        private DevExpress.XtraEditors.SimpleButton winCmdButton;
        private DevExpress.XtraEditors.SimpleButton keyCmdButton;
        private DevExpress.XtraEditors.SimpleButton outputButton;
        private System.Windows.Forms.BindingSource buttonBindingSource;
        private DevExpress.XtraEditors.CheckEdit activeCheckBox;
        private DevExpress.XtraEditors.CheckEdit toggleCheckBox;
        private DevExpress.XtraEditors.CheckEdit pttCheckBox;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private System.ComponentModel.IContainer components = null;

        public dxpButton(Configuration.Button button)
        {
            // Button is assigned before InitializeComponent, and the binding source is repointed
            // afterwards, replacing the design-time type with this instance.
            Button = button;
            InitializeComponent();

            buttonBindingSource.DataSource = Button;

            // Every editor except the active box and delete follows Active, so an inactive row
            // cannot be edited.
            nameTextBox.Enabled = pttCheckBox.Enabled = outputButton.Enabled = toggleCheckBox.Enabled = keyCmdButton.Enabled = winCmdButton.Enabled = Button.Active;
            // Red marks a missing key: KeyCmdKey 0 is treated as unset.
            keyCmdButton.ForeColor = (Button.KeyCmdKey == 0) ? System.Drawing.Color.Red : System.Drawing.Color.Green;
            // Green if either relay field is nonzero, e.g. RelayNo 0 and RelayMb 3 gives green.
            outputButton.ForeColor = ((Button.RelayNo != 0) || (Button.RelayMb != 0)) ? System.Drawing.Color.Green : System.Drawing.Color.Red;
        }

        private dxpButtonGroup _parent;
        /// <summary>
        /// Shadows the inherited Control.Parent, so code in this class reaches the real container
        /// through base.Parent.
        /// </summary>
        public dxpButtonGroup Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private Configuration.Button _button;
        public Configuration.Button Button
        {
            get { return _button; }
            set { _button = value; }
        }
        private ButtonGroup _bg;
        public ButtonGroup ButtonGroup
        {
            get { return _bg; }
            set { _bg = value; }
        }
        
        
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (base.Parent != null)
            {
                // The row is nested three containers deep under its dxpButtonGroup, and the cast
                // throws if that layout changes.
                Parent = (dxpButtonGroup)base.Parent.Parent.Parent;
                ButtonGroup = Parent.ButtonGroup;
                switch (ButtonGroup.ColorTemplate)
                {
                    case 1: nameTextBox.BackColor = System.Drawing.Color.FromArgb(238, 238, 238); break;
                    case 2: nameTextBox.BackColor = System.Drawing.Color.FromArgb(255, 255, 153); break;
                    default: nameTextBox.BackColor = System.Drawing.Color.FromArgb(166, 202, 240); break;
                }
            }
        }

        private void activeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Compared before Button.Active is written, so the preview is only rebuilt on a real
            // change.
            var changed = (Button.Active != activeCheckBox.Checked);
            nameTextBox.Enabled = pttCheckBox.Enabled = outputButton.Enabled = toggleCheckBox.Enabled = keyCmdButton.Enabled = winCmdButton.Enabled = activeCheckBox.Checked;
            Button.Active = activeCheckBox.Checked;
            if (changed)
            {
                if (Program.PreviewWindow != null)
                    Program.PreviewWindow.fillButtons();
                else
                    (Parent.Parent.TabControl.Parent as dxpButtonSet).ResetPreview();
            }
            // Runs on every event, changed or not: the split button shows only while two or more
            // buttons in the group are active.
            Parent.btnSplit.Visible = ButtonGroup.Buttons.Where(it => it.Active).Count() >= 2;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove this button?", "Button removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                Parent.removeButton(Button);
        }

        private void keyCmdButton_Click(object sender, EventArgs e)
        {
            // An empty caption is passed as null.
            dxpSetKey setKeyDlg = new dxpSetKey(Button, Keys.None, Keys.None, keyCmdButton.Text != "" ? keyCmdButton.Text : null);
            if (setKeyDlg.ShowDialog() == DialogResult.OK)
            {
                if (setKeyDlg.Press != null)
                {
                    // An empty Press is stored as null so the binding falls back to "< key not set
                    // >". A null Press leaves the Button untouched.
                    Button.KeyCmd = (setKeyDlg.Press != "") ? setKeyDlg.Press : null;
                    Button.KeyCmdKey = (int)setKeyDlg.Key;
                    this.buttonBindingSource.ResetBindings(false);
                    keyCmdButton.ForeColor = (Button.KeyCmdKey == 0) ? System.Drawing.Color.Red : System.Drawing.Color.Green;
                }
            }
            setKeyDlg.Dispose();
        }

        private void winCmdButton_Click(object sender, EventArgs e)
        {
            // Unlike the key command, this dialog is seeded with the stored key and modifiers and
            // gets the extra true flag.
            dxpSetKey setKeyDlg = new dxpSetKey(Button, (Keys)Button.WinCmdKey, (Keys)Button.WinCmdMod, winCmdButton.Text != "" ? winCmdButton.Text : null, true);
            if (setKeyDlg.ShowDialog() == DialogResult.OK)
            {
                if (setKeyDlg.Press != null)
                {
                    // Converts the dialog's Keys flags into KeyModifiers bits, e.g. Ctrl+Shift
                    // becomes Control | Shift.
                    KeyModifiers ctrl = (setKeyDlg.Modifiers & Keys.Control) == Keys.Control ? KeyModifiers.Control : 0;
                    KeyModifiers alt = (setKeyDlg.Modifiers & Keys.Alt) == Keys.Alt ? KeyModifiers.Alt : 0;
                    KeyModifiers shift = (setKeyDlg.Modifiers & Keys.Shift) == Keys.Shift ? KeyModifiers.Shift : 0;

                    Button.WinCmd = (setKeyDlg.Press != "") ? setKeyDlg.Press : null;
                    Button.WinCmdMod = (int)ctrl | (int)alt | (int)shift;
                    Button.WinCmdKey = (int)setKeyDlg.Key;
                    this.buttonBindingSource.ResetBindings(false);
                }
            }
            setKeyDlg.Dispose();
        }

        private void nameTextBox_EditValueChanged(object sender, EventArgs e)
        {
            // Only acts while the preview shows this row's group. The preview button is matched by
            // reference to this Button.
            if (Program.PreviewWindow != null &&
                Program.PreviewWindow.ButtonGroup == ButtonGroup)
            {
                Button.Name = nameTextBox.Text;
                var button = Program.PreviewWindow.Buttons.FirstOrDefault(it => it.Data == Button);
                if (button != null)
                    button.Refresh();
            }
        }

        private void outputButton_Click(object sender, EventArgs e)
        {
            dxpSetOutput setOutputDlg = new dxpSetOutput(Program.MainWindow.Configuration, Button, Parent.ButtonGroup.BandsArr);
            if (setOutputDlg.ShowDialog() == DialogResult.OK)
            {
                // The output dialog edits the Button directly, so bindings and colour are
                // refreshed only after OK.
                this.buttonBindingSource.ResetBindings(false);
                outputButton.ForeColor = ((Button.RelayNo != 0) || (Button.RelayMb != 0)) ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            }
            setOutputDlg.Dispose();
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
        /// The toggle and PTT boxes map byte values 0, 1 and 2 to unchecked, checked and grayed,
        /// and show a null value as grayed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.buttonBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.winCmdButton = new DevExpress.XtraEditors.SimpleButton();
            this.keyCmdButton = new DevExpress.XtraEditors.SimpleButton();
            this.outputButton = new DevExpress.XtraEditors.SimpleButton();
            this.activeCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.toggleCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.pttCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.nameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toggleCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pttCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // nameTextBox
            // 
            this.nameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.buttonBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.nameTextBox.Location = new System.Drawing.Point(55, 2);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.nameTextBox.Properties.Appearance.Options.UseFont = true;
            this.nameTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this.nameTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.nameTextBox.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.nameTextBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.nameTextBox.Properties.LookAndFeel.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.False;
            this.nameTextBox.Size = new System.Drawing.Size(100, 22);
            this.nameTextBox.TabIndex = 1;
            this.nameTextBox.EditValueChanged += new System.EventHandler(this.nameTextBox_EditValueChanged);
            // 
            // buttonBindingSource
            // 
            this.buttonBindingSource.DataSource = typeof(Configuration.Button);
            // 
            // winCmdButton
            // 
            this.winCmdButton.AllowFocus = false;
            this.winCmdButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.winCmdButton.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.buttonBindingSource, "WinCmd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, "< key not set >"));
            this.winCmdButton.Location = new System.Drawing.Point(166, 2);
            this.winCmdButton.Name = "winCmdButton";
            this.winCmdButton.Size = new System.Drawing.Size(90, 22);
            this.winCmdButton.TabIndex = 2;
            this.winCmdButton.Text = "< key not set >";
            this.winCmdButton.Click += new System.EventHandler(this.winCmdButton_Click);
            // 
            // keyCmdButton
            // 
            this.keyCmdButton.AllowFocus = false;
            this.keyCmdButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.keyCmdButton.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.buttonBindingSource, "KeyCmd", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, "< key not set >"));
            this.keyCmdButton.Location = new System.Drawing.Point(267, 2);
            this.keyCmdButton.Name = "keyCmdButton";
            this.keyCmdButton.Size = new System.Drawing.Size(90, 22);
            this.keyCmdButton.TabIndex = 3;
            this.keyCmdButton.Text = "< key not set >";
            this.keyCmdButton.Click += new System.EventHandler(this.keyCmdButton_Click);
            // 
            // outputButton
            // 
            this.outputButton.AllowFocus = false;
            this.outputButton.Appearance.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.outputButton.Appearance.Options.UseForeColor = true;
            this.outputButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.outputButton.Location = new System.Drawing.Point(414, 2);
            this.outputButton.Name = "outputButton";
            this.outputButton.Size = new System.Drawing.Size(78, 22);
            this.outputButton.TabIndex = 5;
            this.outputButton.Text = "Set outputs...";
            this.outputButton.Click += new System.EventHandler(this.outputButton_Click);
            // 
            // activeCheckBox
            // 
            this.activeCheckBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.activeCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.buttonBindingSource, "Active", true));
            this.activeCheckBox.Location = new System.Drawing.Point(16, 4);
            this.activeCheckBox.Name = "activeCheckBox";
            this.activeCheckBox.Properties.Caption = "";
            this.activeCheckBox.Properties.LookAndFeel.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.False;
            this.activeCheckBox.Size = new System.Drawing.Size(19, 19);
            this.activeCheckBox.TabIndex = 0;
            this.activeCheckBox.CheckedChanged += new System.EventHandler(this.activeCheckBox_CheckedChanged);
            // 
            // toggleCheckBox
            // 
            this.toggleCheckBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.toggleCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.buttonBindingSource, "ToggleTrack", true));
            this.toggleCheckBox.Location = new System.Drawing.Point(377, 4);
            this.toggleCheckBox.Name = "toggleCheckBox";
            this.toggleCheckBox.Properties.AllowGrayed = true;
            this.toggleCheckBox.Properties.Caption = "";
            this.toggleCheckBox.Properties.DisplayValueChecked = "1";
            this.toggleCheckBox.Properties.DisplayValueGrayed = "2";
            this.toggleCheckBox.Properties.DisplayValueUnchecked = "0";
            this.toggleCheckBox.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.toggleCheckBox.Properties.LookAndFeel.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.False;
            this.toggleCheckBox.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            this.toggleCheckBox.Properties.ValueChecked = ((byte)(1));
            this.toggleCheckBox.Properties.ValueGrayed = ((byte)(2));
            this.toggleCheckBox.Properties.ValueUnchecked = ((byte)(0));
            this.toggleCheckBox.Size = new System.Drawing.Size(19, 19);
            this.toggleCheckBox.TabIndex = 4;
            // 
            // pttCheckBox
            // 
            this.pttCheckBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pttCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.buttonBindingSource, "PTTTack", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.pttCheckBox.EditValue = 0;
            this.pttCheckBox.Location = new System.Drawing.Point(505, 4);
            this.pttCheckBox.Name = "pttCheckBox";
            this.pttCheckBox.Properties.AllowGrayed = true;
            this.pttCheckBox.Properties.Caption = "";
            this.pttCheckBox.Properties.DisplayValueChecked = "1";
            this.pttCheckBox.Properties.DisplayValueGrayed = "2";
            this.pttCheckBox.Properties.DisplayValueUnchecked = "0";
            this.pttCheckBox.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.pttCheckBox.Properties.LookAndFeel.TouchUIMode = DevExpress.LookAndFeel.TouchUIMode.False;
            this.pttCheckBox.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            this.pttCheckBox.Properties.ValueChecked = ((byte)(1));
            this.pttCheckBox.Properties.ValueGrayed = ((byte)(2));
            this.pttCheckBox.Properties.ValueUnchecked = ((byte)(0));
            this.pttCheckBox.Size = new System.Drawing.Size(19, 19);
            this.pttCheckBox.TabIndex = 6;
            // 
            // btnDelete
            // 
            this.btnDelete.AllowFocus = false;
            this.btnDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDelete.Image = global::ZalveRex.SSCXL.Panel.Properties.Resources.icon_minus;
            this.btnDelete.Location = new System.Drawing.Point(536, 2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(62, 22);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dxpButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.winCmdButton);
            this.Controls.Add(this.keyCmdButton);
            this.Controls.Add(this.outputButton);
            this.Controls.Add(this.activeCheckBox);
            this.Controls.Add(this.toggleCheckBox);
            this.Controls.Add(this.pttCheckBox);
            this.Controls.Add(this.btnDelete);
            this.DoubleBuffered = true;
            this.Name = "dxpButton";
            this.Size = new System.Drawing.Size(640, 26);
            ((System.ComponentModel.ISupportInitialize)(this.nameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activeCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toggleCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pttCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
