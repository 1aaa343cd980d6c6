/*
 * The bar fills its labels from the Program.DeviceStatus snapshot each time UpdateStatus runs. The
 * constructor runs UpdateStatus once after marking the bar as shown in the registry and restoring
 * its saved position. Having no border, the bar is moved by dragging its background or a
 * display-only label, which share one MouseMove handler. The three clickable labels only send
 * toggle commands and leave their colours to the next UpdateStatus.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Borderless top-most bar with the device state from Program.DeviceStatus. The interlock,
    /// priority and in-band items toggle those settings on the device.
    /// </summary>
    public class dxpInfoBar : System.Windows.Forms.Form
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// These are the Win32 message for a left press in the non-client area and the hit-test
        /// code for the caption.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private static readonly Color OffColor = Color.FromArgb(64, 64, 64);

        private DevExpress.XtraEditors.LabelControl bandLabel;
        private DevExpress.XtraEditors.LabelControl pttLabel;
        private DevExpress.XtraEditors.LabelControl inhibitLabel;
        private DevExpress.XtraEditors.LabelControl interlockLabel;
        private DevExpress.XtraEditors.LabelControl priorityLabel;
        private DevExpress.XtraEditors.LabelControl inBandLabel;
        private DevExpress.XtraEditors.LabelControl deviceLabel;
        private System.ComponentModel.IContainer components = null;

        public dxpInfoBar()
        {
            InitializeComponent();

            Program.Registry.SetValue("InfoBarShown", true);

            // A missing or malformed saved position keeps the centred start position.
            try
            {
                string[] loc = Program.Registry.GetValue("InfoBarLocation").ToString().Split(',');

                // For a saved "120,40", the split gives "120" and "40", so Left becomes 120 and
                // Top 40. StartPosition turns Manual only after both parse, so a throw in either
                // parse leaves the bar centred.
                this.Left = int.Parse(loc[0]);
                this.Top = int.Parse(loc[1]);
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }
            catch { }

            UpdateStatus();
        }

        public void UpdateStatus()
        {
            Program.DeviceData status = Program.DeviceStatus;

            // Band 40 with AutoBand set reads "40m AUTO". With no band it reads "NO BAND", or "NO
            // BAND AUTO" when AutoBand is set.
            bandLabel.Text = (status.Band.HasValue ? status.Band + "m" : "NO BAND") + (status.AutoBand ? " AUTO" : "");
            pttLabel.BackColor = status.PTT ? Color.Red : OffColor;
            inhibitLabel.BackColor = status.Inhibit ? Color.Orange : OffColor;
            interlockLabel.BackColor = status.Interlock ? Color.Green : OffColor;
            // Any non-zero Priority value counts as on.
            priorityLabel.BackColor = status.Priority != 0 ? Color.Green : OffColor;
            inBandLabel.BackColor = status.InBandMode ? Color.Green : OffColor;
            // A DHCP server in group 2 as device 3 reads "SERVER ", then its address, then "
            // (DHCP)  G2/3".
            deviceLabel.Text = (status.IsServer ? "SERVER " : "CLIENT ") + status.IP_Address + (status.AutoIP ? " (DHCP)" : "") + "  G" + status.DeviceGroup + "/" + status.DeviceNo;

            // Saved on every refresh, in the "X,Y" form the constructor reads.
            Program.Registry.SetValue("InfoBarLocation", this.Location.X + "," + this.Location.Y);
        }

        private void dxpInfoBar_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves made with no button or another button pressed pass through without starting a
            // drag.
            if (e.Button != MouseButtons.Left)
                return;

            // Hands the drag to the window system as a press on the caption.
            ReleaseCapture();
            SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
        }

        private void interlockLabel_Click(object sender, EventArgs e)
        {
            Program.SSCXLDevice.InterlockToggle();
        }

        private void priorityLabel_Click(object sender, EventArgs e)
        {
            Program.SSCXLDevice.PriorityToggle();
        }

        private void inBandLabel_Click(object sender, EventArgs e)
        {
            Program.SSCXLDevice.InBandToggle();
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
            this.pttLabel = new DevExpress.XtraEditors.LabelControl();
            this.inhibitLabel = new DevExpress.XtraEditors.LabelControl();
            this.interlockLabel = new DevExpress.XtraEditors.LabelControl();
            this.priorityLabel = new DevExpress.XtraEditors.LabelControl();
            this.inBandLabel = new DevExpress.XtraEditors.LabelControl();
            this.deviceLabel = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // bandLabel
            // 
            this.bandLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bandLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.bandLabel.Appearance.Options.UseTextOptions = true;
            this.bandLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.bandLabel.Location = new System.Drawing.Point(3, 3);
            this.bandLabel.Name = "bandLabel";
            this.bandLabel.Size = new System.Drawing.Size(110, 24);
            this.bandLabel.TabIndex = 0;
            this.bandLabel.Text = "NO BAND";
            this.bandLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpInfoBar_MouseMove);
            // 
            // pttLabel
            // 
            this.pttLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.pttLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.pttLabel.Appearance.Options.UseTextOptions = true;
            this.pttLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.pttLabel.Location = new System.Drawing.Point(116, 3);
            this.pttLabel.Name = "pttLabel";
            this.pttLabel.Size = new System.Drawing.Size(50, 24);
            this.pttLabel.TabIndex = 1;
            this.pttLabel.Text = "PTT";
            this.pttLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpInfoBar_MouseMove);
            // 
            // inhibitLabel
            // 
            this.inhibitLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.inhibitLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.inhibitLabel.Appearance.Options.UseTextOptions = true;
            this.inhibitLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.inhibitLabel.Location = new System.Drawing.Point(169, 3);
            this.inhibitLabel.Name = "inhibitLabel";
            this.inhibitLabel.Size = new System.Drawing.Size(70, 24);
            this.inhibitLabel.TabIndex = 2;
            this.inhibitLabel.Text = "INHIBIT";
            this.inhibitLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpInfoBar_MouseMove);
            // 
            // interlockLabel
            // 
            this.interlockLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.interlockLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.interlockLabel.Appearance.Options.UseTextOptions = true;
            this.interlockLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.interlockLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.interlockLabel.Location = new System.Drawing.Point(242, 3);
            this.interlockLabel.Name = "interlockLabel";
            this.interlockLabel.Size = new System.Drawing.Size(90, 24);
            this.interlockLabel.TabIndex = 3;
            this.interlockLabel.Text = "INTERLOCK";
            this.interlockLabel.Click += new System.EventHandler(this.interlockLabel_Click);
            // 
            // priorityLabel
            // 
            this.priorityLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.priorityLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.priorityLabel.Appearance.Options.UseTextOptions = true;
            this.priorityLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.priorityLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.priorityLabel.Location = new System.Drawing.Point(335, 3);
            this.priorityLabel.Name = "priorityLabel";
            this.priorityLabel.Size = new System.Drawing.Size(80, 24);
            this.priorityLabel.TabIndex = 4;
            this.priorityLabel.Text = "PRIORITY";
            this.priorityLabel.Click += new System.EventHandler(this.priorityLabel_Click);
            // 
            // inBandLabel
            // 
            this.inBandLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.inBandLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.inBandLabel.Appearance.Options.UseTextOptions = true;
            this.inBandLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.inBandLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.inBandLabel.Location = new System.Drawing.Point(418, 3);
            this.inBandLabel.Name = "inBandLabel";
            this.inBandLabel.Size = new System.Drawing.Size(75, 24);
            this.inBandLabel.TabIndex = 5;
            this.inBandLabel.Text = "IN-BAND";
            this.inBandLabel.Click += new System.EventHandler(this.inBandLabel_Click);
            // 
            // deviceLabel
            // 
            this.deviceLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.deviceLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.deviceLabel.Appearance.Options.UseTextOptions = true;
            this.deviceLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.deviceLabel.Location = new System.Drawing.Point(496, 3);
            this.deviceLabel.Name = "deviceLabel";
            this.deviceLabel.Size = new System.Drawing.Size(250, 24);
            this.deviceLabel.TabIndex = 6;
            this.deviceLabel.Text = "CLIENT";
            this.deviceLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpInfoBar_MouseMove);
            // 
            // dxpInfoBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(749, 30);
            this.Controls.Add(this.bandLabel);
            this.Controls.Add(this.pttLabel);
            this.Controls.Add(this.inhibitLabel);
            this.Controls.Add(this.interlockLabel);
            this.Controls.Add(this.priorityLabel);
            this.Controls.Add(this.inBandLabel);
            this.Controls.Add(this.deviceLabel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpInfoBar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Info bar";
            this.TopMost = true;
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dxpInfoBar_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
