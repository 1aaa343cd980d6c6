/*
 * Shows a small top-most dialog that records the next non-modifier key pressed and exposes it
 * through Press, Key and Modifiers. KeyPreview sends every key to dxpSetKey_KeyDown, which updates
 * the shown text. It also warns when another button already uses that key, calling IsWinCmdUsed in
 * win mode and IsKeyCmdUsed otherwise. Clear and OK both close with DialogResult.OK, while Cancel
 * closes with Press set to null.
 */
using System;
using System.Windows.Forms;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Properties;
using Button = ZalveRex.SSCXL.Panel.Classes.Configuration.Button;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Captures one key press for a button: a Windows hotkey with its modifiers (win) or a keypad
    /// key. Press is null when nothing changed, "" when cleared, else the key's text.
    /// </summary>
    public class dxpSetKey : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl infoLabel;
        private DevExpress.XtraEditors.LabelControl keyLabel;
        private DevExpress.XtraEditors.LabelControl warningLabel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The button being edited, passed to the usage checks with each captured key.
        /// </summary>
        private Button button;
        /// <summary>
        /// True for Windows hotkeys: modifiers are kept and checked with IsWinCmdUsed; false
        /// records the bare key only.
        /// </summary>
        private bool win;

        public string Press { get; private set; }
        public Keys Key { get; private set; }
        public Keys Modifiers { get; private set; }

        /// <summary>
        /// key and modifiers are the values reported if nothing is pressed; text is shown until a
        /// key is captured.
        /// </summary>
        public dxpSetKey(Button button, Keys key, Keys modifiers, string text, bool win = false)
        {
            this.button = button;
            this.win = win;
            Key = key;
            Modifiers = modifiers;
            InitializeComponent();
            this.Icon = Resources.connect;
            this.Text = win ? "Windows key" : "Keypad key";
            infoLabel.Text = win ? "Press the key with its modifiers (Ctrl, Alt, Shift)" : "Press the key on the keypad";
            keyLabel.Text = text;
        }

        private void dxpSetKey_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks the key as handled and suppressed so it never reaches a control or types a
            // character.
            e.Handled = e.SuppressKeyPress = true;
            // A modifier alone is no key; wait for the key that comes with it.
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Menu)
                return;

            Key = e.KeyCode;
            // In keypad mode modifiers are dropped, so Shift+A and A give the same Key.
            Modifiers = win ? e.Modifiers : Keys.None;
            // Key | Modifiers gives one Keys value, which KeysConverter turns into text such as
            // "Ctrl+F5".
            Press = new KeysConverter().ConvertToString(Key | Modifiers);
            keyLabel.Text = Press;

            // Both checks answer true when another button of a group sharing a band has the key.
            Configuration configuration = Program.MainWindow.Configuration;
            bool used;
            if (win)
            {
                // The stored modifier code is the KeyModifiers one (see dxpButton.winCmdButton_Click).
                int modcode = ((Modifiers & Keys.Control) == Keys.Control ? (int)KeyModifiers.Control : 0) |
                    ((Modifiers & Keys.Alt) == Keys.Alt ? (int)KeyModifiers.Alt : 0) |
                    ((Modifiers & Keys.Shift) == Keys.Shift ? (int)KeyModifiers.Shift : 0);
                // modcode ORs a KeyModifiers flag for each of Ctrl, Alt and Shift held, so
                // Ctrl+Shift gives Control | Shift.
                used = configuration.IsWinCmdUsed((int)Key, modcode, button);
            }
            else
                used = configuration.IsKeyCmdUsed((int)Key, button);
            // The empty string removes an earlier warning once a free key is pressed.
            warningLabel.Text = used ? "This key is already used by another button on the same band!" : "";
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // "" tells the caller the key was cleared, as opposed to null for no change;
            // btnClear's DialogResult.OK then closes the dialog.
            Press = "";
            Key = Keys.None;
            Modifiers = Keys.None;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Null here discards any key captured before Cancel.
            Press = null;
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
        /// KeyPreview routes keys to the form first, and AllowFocus false keeps the buttons from
        /// taking focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoLabel = new DevExpress.XtraEditors.LabelControl();
            this.keyLabel = new DevExpress.XtraEditors.LabelControl();
            this.warningLabel = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // infoLabel
            // 
            this.infoLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.infoLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.infoLabel.Location = new System.Drawing.Point(12, 12);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(296, 16);
            this.infoLabel.TabIndex = 0;
            // 
            // keyLabel
            // 
            this.keyLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.keyLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.keyLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.keyLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.keyLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.keyLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.keyLabel.Location = new System.Drawing.Point(12, 34);
            this.keyLabel.Name = "keyLabel";
            this.keyLabel.Size = new System.Drawing.Size(296, 36);
            this.keyLabel.TabIndex = 1;
            // 
            // warningLabel
            // 
            this.warningLabel.Appearance.ForeColor = System.Drawing.Color.Red;
            this.warningLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.warningLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.warningLabel.Location = new System.Drawing.Point(12, 76);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(296, 16);
            this.warningLabel.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.AllowFocus = false;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(72, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.AllowFocus = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(153, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClear
            // 
            this.btnClear.AllowFocus = false;
            this.btnClear.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClear.Location = new System.Drawing.Point(234, 100);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 5;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // dxpSetKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 135);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.keyLabel);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClear);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpSetKey";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dxpSetKey_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
