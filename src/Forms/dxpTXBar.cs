/*
 * Shows the transmit state as coloured labels on a borderless top-most bar and keeps the bar's
 * screen position in Program.Registry. The constructor restores the saved "X,Y" position and
 * paints the current state. Callers refresh the bar through UpdateStatus, which also stores the
 * position. Moving the mouse with the left button held over the bar or any label hands the move to
 * Windows as a caption drag, since the bar has no title bar of its own.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Borderless top-most bar with the transmit state from Program.DeviceStatus: PTT, inhibit and
    /// which of the six stations transmit.
    /// </summary>
    public class dxpTXBar : System.Windows.Forms.Form
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// The Win32 message for a left press in the non-client area, and the hit-test code for the
        /// caption. Sent together, they start a window move.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private static readonly Color OffColor = Color.FromArgb(64, 64, 64);

        private DevExpress.XtraEditors.LabelControl pttLabel;
        private DevExpress.XtraEditors.LabelControl inhibitLabel;
        private DevExpress.XtraEditors.LabelControl tx1Label;
        private DevExpress.XtraEditors.LabelControl tx2Label;
        private DevExpress.XtraEditors.LabelControl tx3Label;
        private DevExpress.XtraEditors.LabelControl tx4Label;
        private DevExpress.XtraEditors.LabelControl tx5Label;
        private DevExpress.XtraEditors.LabelControl tx6Label;
        private System.ComponentModel.IContainer components = null;

        public dxpTXBar()
        {
            InitializeComponent();

            Program.Registry.SetValue("TXBarShown", true);

            // A missing or malformed saved position keeps the centred start position.
            try
            {
                string[] loc = Program.Registry.GetValue("TXBarLocation").ToString().Split(',');

                this.Left = int.Parse(loc[0]);
                this.Top = int.Parse(loc[1]);
                // Without Manual, the CenterScreen start position set in InitializeComponent would
                // override Left and Top when the form is shown.
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }
            catch { }

            UpdateStatus();
        }

        public void UpdateStatus()
        {
            Program.DeviceData status = Program.DeviceStatus;

            // Each label shows its colour while its flag is set and the dark grey OffColor
            // otherwise. Only inhibit uses orange.
            pttLabel.BackColor = status.PTT ? Color.Red : OffColor;
            inhibitLabel.BackColor = status.Inhibit ? Color.Orange : OffColor;
            tx1Label.BackColor = status.ActiveTX1 ? Color.Red : OffColor;
            tx2Label.BackColor = status.ActiveTX2 ? Color.Red : OffColor;
            tx3Label.BackColor = status.ActiveTX3 ? Color.Red : OffColor;
            tx4Label.BackColor = status.ActiveTX4 ? Color.Red : OffColor;
            tx5Label.BackColor = status.ActiveTX5 ? Color.Red : OffColor;
            tx6Label.BackColor = status.ActiveTX6 ? Color.Red : OffColor;

            // Saved on every refresh, in the "X,Y" form the constructor reads.
            Program.Registry.SetValue("TXBarLocation", this.Location.X + "," + this.Location.Y);
        }

        private void dxpTXBar_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held moves the bar; other buttons and plain
            // hovering do nothing.
            if (e.Button != MouseButtons.Left)
                return;

            // Hands the drag to the window system as a press on the caption.
            ReleaseCapture();
            SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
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
        /// Every label gets the same MouseMove handler as the form, so the bar can be dragged from
        /// any point on it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pttLabel = new DevExpress.XtraEditors.LabelControl();
            this.inhibitLabel = new DevExpress.XtraEditors.LabelControl();
            this.tx1Label = new DevExpress.XtraEditors.LabelControl();
            this.tx2Label = new DevExpress.XtraEditors.LabelControl();
            this.tx3Label = new DevExpress.XtraEditors.LabelControl();
            this.tx4Label = new DevExpress.XtraEditors.LabelControl();
            this.tx5Label = new DevExpress.XtraEditors.LabelControl();
            this.tx6Label = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // pttLabel
            // 
            this.pttLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.pttLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.pttLabel.Appearance.Options.UseTextOptions = true;
            this.pttLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.pttLabel.Location = new System.Drawing.Point(3, 3);
            this.pttLabel.Name = "pttLabel";
            this.pttLabel.Size = new System.Drawing.Size(60, 24);
            this.pttLabel.TabIndex = 0;
            this.pttLabel.Text = "PTT";
            this.pttLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // inhibitLabel
            // 
            this.inhibitLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.inhibitLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.inhibitLabel.Appearance.Options.UseTextOptions = true;
            this.inhibitLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.inhibitLabel.Location = new System.Drawing.Point(66, 3);
            this.inhibitLabel.Name = "inhibitLabel";
            this.inhibitLabel.Size = new System.Drawing.Size(70, 24);
            this.inhibitLabel.TabIndex = 1;
            this.inhibitLabel.Text = "INHIBIT";
            this.inhibitLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx1Label
            // 
            this.tx1Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx1Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx1Label.Appearance.Options.UseTextOptions = true;
            this.tx1Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx1Label.Location = new System.Drawing.Point(139, 3);
            this.tx1Label.Name = "tx1Label";
            this.tx1Label.Size = new System.Drawing.Size(45, 24);
            this.tx1Label.TabIndex = 2;
            this.tx1Label.Text = "TX1";
            this.tx1Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx2Label
            // 
            this.tx2Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx2Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx2Label.Appearance.Options.UseTextOptions = true;
            this.tx2Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx2Label.Location = new System.Drawing.Point(187, 3);
            this.tx2Label.Name = "tx2Label";
            this.tx2Label.Size = new System.Drawing.Size(45, 24);
            this.tx2Label.TabIndex = 3;
            this.tx2Label.Text = "TX2";
            this.tx2Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx3Label
            // 
            this.tx3Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx3Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx3Label.Appearance.Options.UseTextOptions = true;
            this.tx3Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx3Label.Location = new System.Drawing.Point(235, 3);
            this.tx3Label.Name = "tx3Label";
            this.tx3Label.Size = new System.Drawing.Size(45, 24);
            this.tx3Label.TabIndex = 4;
            this.tx3Label.Text = "TX3";
            this.tx3Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx4Label
            // 
            this.tx4Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx4Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx4Label.Appearance.Options.UseTextOptions = true;
            this.tx4Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx4Label.Location = new System.Drawing.Point(283, 3);
            this.tx4Label.Name = "tx4Label";
            this.tx4Label.Size = new System.Drawing.Size(45, 24);
            this.tx4Label.TabIndex = 5;
            this.tx4Label.Text = "TX4";
            this.tx4Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx5Label
            // 
            this.tx5Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx5Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx5Label.Appearance.Options.UseTextOptions = true;
            this.tx5Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx5Label.Location = new System.Drawing.Point(331, 3);
            this.tx5Label.Name = "tx5Label";
            this.tx5Label.Size = new System.Drawing.Size(45, 24);
            this.tx5Label.TabIndex = 6;
            this.tx5Label.Text = "TX5";
            this.tx5Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // tx6Label
            // 
            this.tx6Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tx6Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tx6Label.Appearance.Options.UseTextOptions = true;
            this.tx6Label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.tx6Label.Location = new System.Drawing.Point(379, 3);
            this.tx6Label.Name = "tx6Label";
            this.tx6Label.Size = new System.Drawing.Size(45, 24);
            this.tx6Label.TabIndex = 7;
            this.tx6Label.Text = "TX6";
            this.tx6Label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            // 
            // dxpTXBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(427, 30);
            this.Controls.Add(this.pttLabel);
            this.Controls.Add(this.inhibitLabel);
            this.Controls.Add(this.tx1Label);
            this.Controls.Add(this.tx2Label);
            this.Controls.Add(this.tx3Label);
            this.Controls.Add(this.tx4Label);
            this.Controls.Add(this.tx5Label);
            this.Controls.Add(this.tx6Label);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpTXBar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TX bar";
            this.TopMost = true;
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpTXBar_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
