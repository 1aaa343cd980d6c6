/*
 * The About form reads the product name and version from the assembly that defines it. It reads
 * the firmware version from the current device when the box is built. The static Form property
 * holds the open box and the FormClosed handler clears it. An opener can therefore test it for
 * null, and otherwise call Focus on the box already shown.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalveRex.SSCXL.Panel.Classes;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// The About box: product name, program version and the device's firmware version. Form holds
    /// the open box, so the tray menu brings it forward instead of opening a second one.
    /// </summary>
    public class dxpAbout : XtraForm
    {
        private static dxpAbout _form;

        public static dxpAbout Form
        {
            get { return _form; }
            set { _form = value; }
        }

        private DevExpress.XtraEditors.LabelControl productLabel;
        private DevExpress.XtraEditors.LabelControl versionLabel;
        private DevExpress.XtraEditors.LabelControl firmwareLabel;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private System.ComponentModel.IContainer components = null;

        public dxpAbout()
        {
            InitializeComponent();

            // The program's own assembly, whichever program hosts the box.
            Assembly assembly = typeof(dxpAbout).Assembly;
            productLabel.Text = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            versionLabel.Text = "Version " + assembly.GetName().Version;

            // The device in use now: the connection may have changed, or the device gone, since the start.
            Device device = Program.SSCXLDevice as Device;
            // When Program.SSCXLDevice is not a Device, device is null, so both calls are skipped
            // and the label reads "not connected". A Device whose FirmwareVersion is still null
            // after the read shows the same.
            device?.ReadFirmwareVersion();
            string firmware = device?.FirmwareVersion;
            firmwareLabel.Text = "Device firmware: " + (firmware ?? "not connected");
        }

        private void dxpAbout_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The box clears its static reference so the next open builds a fresh box instead of
            // focusing a closed one.
            Form = null;
        }

        /// <summary>
        /// A second About click in the tray focuses the open box; it comes forward too.
        /// </summary>
        public new bool Focus()
        {
            BringToFront();
            return base.Focus();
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
            this.productLabel = new DevExpress.XtraEditors.LabelControl();
            this.versionLabel = new DevExpress.XtraEditors.LabelControl();
            this.firmwareLabel = new DevExpress.XtraEditors.LabelControl();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // productLabel
            // 
            this.productLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.productLabel.Appearance.Options.UseFont = true;
            this.productLabel.Location = new System.Drawing.Point(20, 20);
            this.productLabel.Name = "productLabel";
            this.productLabel.TabIndex = 0;
            this.productLabel.Text = "Product";
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(20, 55);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Version";
            // 
            // firmwareLabel
            // 
            this.firmwareLabel.Location = new System.Drawing.Point(20, 78);
            this.firmwareLabel.Name = "firmwareLabel";
            this.firmwareLabel.TabIndex = 2;
            this.firmwareLabel.Text = "Device firmware";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(225, 110);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            // 
            // dxpAbout
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(320, 150);
            this.Controls.Add(this.productLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.firmwareLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dxpAbout_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
