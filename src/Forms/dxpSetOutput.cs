/*
 * Loads a button's LED, relay board and two relay bitmasks into controls, and on OK writes them
 * back to the same Button object. The LED appears as a combo index built from LEDName and is saved
 * as the two-character code the led property builds. GetRelays and SetRelays convert between a
 * CheckedListBox and a long bitmask without using form state. Each LED change searches the groups
 * sharing a band with bands and warns if another button there has that LED.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Properties;
using Button = ZalveRex.SSCXL.Panel.Classes.Configuration.Button;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Edits a button's outputs: its LED, relay board and the relays of RelayNo and RelayMb. OK
    /// writes them to the button.
    /// </summary>
    public class dxpSetOutput : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl ledLabel;
        private System.Windows.Forms.ComboBox ledComboBox;
        private DevExpress.XtraEditors.LabelControl boardLabel;
        private System.Windows.Forms.NumericUpDown boardNumericUpDown;
        private DevExpress.XtraEditors.LabelControl relaysLabel;
        private System.Windows.Forms.CheckedListBox relaysCheckedListBox;
        private DevExpress.XtraEditors.LabelControl relaysMbLabel;
        private System.Windows.Forms.CheckedListBox relaysMbCheckedListBox;
        private DevExpress.XtraEditors.LabelControl warningLabel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        private Configuration configuration;
        private Button button;
        /// <summary>
        /// Bands the edited button serves; the LED clash search only covers groups whose BandsArr
        /// shares one of them.
        /// </summary>
        private string[] bands;
        /// <summary>
        /// Combo index at load; btnOK compares against it to tell whether the user picked a
        /// different LED.
        /// </summary>
        private int ledIndex;

        public dxpSetOutput(Configuration configuration, Button button, string[] bands)
        {
            this.configuration = configuration;
            this.button = button;
            this.bands = bands;
            InitializeComponent();
            this.Icon = Resources.connect;

            // Item 0 is no LED; M1-M10, X1-X10 and Y1-Y10 follow, so "M6" (LED "05") is item 6.
            ledIndex = button.LEDName == null ? 0 : "MXY".IndexOf(button.LEDName[0]) * 10 + int.Parse(button.LEDName.Substring(1));
            // Setting SelectedIndex fires ledComboBox_SelectedIndexChanged, so the fields above
            // must already be assigned and a clash shows at load.
            ledComboBox.SelectedIndex = ledIndex;
            // RelayBoard must lie in 0-15, the control's range, or setting Value throws.
            boardNumericUpDown.Value = button.RelayBoard;
            SetRelays(relaysCheckedListBox, button.RelayNo);
            SetRelays(relaysMbCheckedListBox, button.RelayMb);
        }

        /// <summary>
        /// The LED of the chosen item: "0", "1" or "2" for M, X or Y, then the number minus one; null for none.
        /// </summary>
        private string led
        {
            // Item 16 ("X6") gives (15 / 10) = 1 and 15 % 10 = 5, so "15"; item 10 ("M10") gives
            // "09".
            get { return ledComboBox.SelectedIndex == 0 ? null : ((ledComboBox.SelectedIndex - 1) / 10).ToString() + ((ledComboBox.SelectedIndex - 1) % 10); }
        }

        /// <summary>
        /// Relay n (from 1) of the list is bit n-1 of the mask; bits beyond the list stay as they are.
        /// </summary>
        internal static long GetRelays(CheckedListBox list, long mask)
        {
            // With relays 1 and 3 checked and mask 0, bits 0 and 2 are set, returning 5; bits 16
            // and up pass through unchanged.
            for (int i = 0; i < list.Items.Count; i++)
                mask = list.GetItemChecked(i) ? (mask | (1L << i)) : (mask & ~(1L << i));
            return mask;
        }

        internal static void SetRelays(CheckedListBox list, long mask)
        {
            // Only the first Items.Count bits are shown; higher bits are not displayed but
            // GetRelays keeps them.
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, (mask & (1L << i)) != 0);
        }

        private void ledComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string led = this.led;
            // Takes the first button other than the edited one whose LED equals the chosen code;
            // with led null nothing matches, so "none" never warns.
            Button other = configuration.ButtonSets.SelectMany(it => it.Groups)
                .Where(it => it.BandsArr.Intersect(bands).Any())
                .SelectMany(it => it.Buttons)
                .FirstOrDefault(it => it != button && led != null && it.LED == led);
            // ledComboBox.Text gives the readable name, such as "M6", rather than the stored code.
            warningLabel.Text = other != null ? "LED " + ledComboBox.Text + " is already used by \"" + other.Name + "\" on the same band!" : "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An LED the list cannot show (e.g. a slot given on upload) is kept unless another is chosen.
            if (ledComboBox.SelectedIndex != ledIndex)
                button.LED = led;
            // The decimal Value is cast to int; btnOK's DialogResult.OK closes the form after this
            // handler.
            button.RelayBoard = (int)boardNumericUpDown.Value;
            // Passing the current mask keeps any bits beyond the 16 listed relays.
            button.RelayNo = GetRelays(relaysCheckedListBox, button.RelayNo);
            button.RelayMb = GetRelays(relaysMbCheckedListBox, button.RelayMb);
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
        /// Maximum 15 limits the relay board to 0-15; both relay lists hold 16 items, one per low
        /// bit of the mask.
        /// </summary>
        private void InitializeComponent()
        {
            this.ledLabel = new DevExpress.XtraEditors.LabelControl();
            this.ledComboBox = new System.Windows.Forms.ComboBox();
            this.boardLabel = new DevExpress.XtraEditors.LabelControl();
            this.boardNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.relaysLabel = new DevExpress.XtraEditors.LabelControl();
            this.relaysCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.relaysMbLabel = new DevExpress.XtraEditors.LabelControl();
            this.relaysMbCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.warningLabel = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.boardNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ledLabel
            // 
            this.ledLabel.Location = new System.Drawing.Point(12, 15);
            this.ledLabel.Name = "ledLabel";
            this.ledLabel.TabIndex = 0;
            this.ledLabel.Text = "LED:";
            // 
            // ledComboBox
            // 
            this.ledComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ledComboBox.Items.AddRange(new object[] {
                "none",
                "M1", "M2", "M3", "M4", "M5", "M6", "M7", "M8", "M9", "M10",
                "X1", "X2", "X3", "X4", "X5", "X6", "X7", "X8", "X9", "X10",
                "Y1", "Y2", "Y3", "Y4", "Y5", "Y6", "Y7", "Y8", "Y9", "Y10"});
            this.ledComboBox.Location = new System.Drawing.Point(100, 12);
            this.ledComboBox.MaxDropDownItems = 16;
            this.ledComboBox.Name = "ledComboBox";
            this.ledComboBox.Size = new System.Drawing.Size(80, 21);
            this.ledComboBox.TabIndex = 1;
            this.ledComboBox.SelectedIndexChanged += new System.EventHandler(this.ledComboBox_SelectedIndexChanged);
            // 
            // boardLabel
            // 
            this.boardLabel.Location = new System.Drawing.Point(12, 43);
            this.boardLabel.Name = "boardLabel";
            this.boardLabel.TabIndex = 2;
            this.boardLabel.Text = "Relay board:";
            // 
            // boardNumericUpDown
            // 
            this.boardNumericUpDown.Location = new System.Drawing.Point(100, 40);
            this.boardNumericUpDown.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.boardNumericUpDown.Name = "boardNumericUpDown";
            this.boardNumericUpDown.Size = new System.Drawing.Size(80, 21);
            this.boardNumericUpDown.TabIndex = 3;
            // 
            // relaysLabel
            // 
            this.relaysLabel.Location = new System.Drawing.Point(12, 71);
            this.relaysLabel.Name = "relaysLabel";
            this.relaysLabel.TabIndex = 4;
            this.relaysLabel.Text = "Relays:";
            // 
            // relaysCheckedListBox
            // 
            this.relaysCheckedListBox.CheckOnClick = true;
            this.relaysCheckedListBox.ColumnWidth = 42;
            this.relaysCheckedListBox.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16"});
            this.relaysCheckedListBox.Location = new System.Drawing.Point(100, 68);
            this.relaysCheckedListBox.MultiColumn = true;
            this.relaysCheckedListBox.Name = "relaysCheckedListBox";
            this.relaysCheckedListBox.Size = new System.Drawing.Size(340, 40);
            this.relaysCheckedListBox.TabIndex = 5;
            // 
            // relaysMbLabel
            // 
            this.relaysMbLabel.Location = new System.Drawing.Point(12, 117);
            this.relaysMbLabel.Name = "relaysMbLabel";
            this.relaysMbLabel.TabIndex = 6;
            this.relaysMbLabel.Text = "Relays Mb:";
            // 
            // relaysMbCheckedListBox
            // 
            this.relaysMbCheckedListBox.CheckOnClick = true;
            this.relaysMbCheckedListBox.ColumnWidth = 42;
            this.relaysMbCheckedListBox.Items.AddRange(new object[] {
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16"});
            this.relaysMbCheckedListBox.Location = new System.Drawing.Point(100, 114);
            this.relaysMbCheckedListBox.MultiColumn = true;
            this.relaysMbCheckedListBox.Name = "relaysMbCheckedListBox";
            this.relaysMbCheckedListBox.Size = new System.Drawing.Size(340, 40);
            this.relaysMbCheckedListBox.TabIndex = 7;
            // 
            // warningLabel
            // 
            this.warningLabel.Appearance.ForeColor = System.Drawing.Color.Red;
            this.warningLabel.Location = new System.Drawing.Point(12, 162);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(284, 186);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(365, 186);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // dxpSetOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(452, 221);
            this.Controls.Add(this.ledLabel);
            this.Controls.Add(this.ledComboBox);
            this.Controls.Add(this.boardLabel);
            this.Controls.Add(this.boardNumericUpDown);
            this.Controls.Add(this.relaysLabel);
            this.Controls.Add(this.relaysCheckedListBox);
            this.Controls.Add(this.relaysMbLabel);
            this.Controls.Add(this.relaysMbCheckedListBox);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpSetOutput";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Outputs";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.boardNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
