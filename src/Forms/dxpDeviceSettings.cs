/*
 * The dialog reads the PTT delay and the network settings from Program.SSCXLDevice once, in its
 * constructor, and fills its controls from them. Only the delay can be edited: the DHCP box is
 * disabled and every address field is read-only. Save writes back only the delay and closes with
 * OK once the device accepts it. Cancel closes through its DialogResult and sends nothing.
 */
using System;
using System.Windows.Forms;
using ZalveRex.SSCXL.Panel.Interfaces;
using ZalveRex.SSCXL.Panel.Properties;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// The device's PTT delay, which Save sends to the device, and its network settings, shown
    /// read-only.
    /// </summary>
    public class dxpDeviceSettings : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl labelDelay;
        private System.Windows.Forms.NumericUpDown numDelay;
        private System.Windows.Forms.GroupBox groupNetwork;
        private DevExpress.XtraEditors.CheckEdit chkDHCP;
        private DevExpress.XtraEditors.LabelControl labelIP;
        private DevExpress.XtraEditors.TextEdit txtIP;
        private DevExpress.XtraEditors.LabelControl labelMask;
        private DevExpress.XtraEditors.TextEdit txtMask;
        private DevExpress.XtraEditors.LabelControl labelGateway;
        private DevExpress.XtraEditors.TextEdit txtGateway;
        private DevExpress.XtraEditors.LabelControl labelDNS1;
        private DevExpress.XtraEditors.TextEdit txtDNS1;
        private DevExpress.XtraEditors.LabelControl labelDNS2;
        private DevExpress.XtraEditors.TextEdit txtDNS2;
        private DevExpress.XtraEditors.LabelControl labelMaster;
        private DevExpress.XtraEditors.TextEdit txtMaster;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        public dxpDeviceSettings()
        {
            InitializeComponent();
            this.Icon = Resources.connect;

            // A null delay leaves the spinner at its default of 0. A value below 0 or above the
            // 10000 maximum would make the NumericUpDown Value setter throw.
            int? delay = Program.SSCXLDevice.GetPTTDelay();
            if (delay != null)
                numDelay.Value = delay.Value;

            DeviceIP ip = Program.SSCXLDevice.GetIP();
            // With no network data, every field stays empty and the DHCP box stays unchecked.
            if (ip != null)
            {
                chkDHCP.Checked = ip.Automatic;
                txtIP.Text = ip.IP;
                txtMask.Text = ip.Mask;
                txtGateway.Text = ip.Gateway;
                txtDNS1.Text = ip.DNS1;
                txtDNS2.Text = ip.DNS2;
                txtMaster.Text = ip.Master;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The cast loses nothing because the spinner shows no decimal places. If the device
            // refuses the delay, the dialog stays open with the value kept, so the user can retry
            // or cancel.
            if (Program.SSCXLDevice.SetPTTDelay((int)numDelay.Value))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
                MessageBox.Show("The device did not take the PTT delay.", "Device settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
            this.labelDelay = new DevExpress.XtraEditors.LabelControl();
            this.numDelay = new System.Windows.Forms.NumericUpDown();
            this.groupNetwork = new System.Windows.Forms.GroupBox();
            this.chkDHCP = new DevExpress.XtraEditors.CheckEdit();
            this.labelIP = new DevExpress.XtraEditors.LabelControl();
            this.txtIP = new DevExpress.XtraEditors.TextEdit();
            this.labelMask = new DevExpress.XtraEditors.LabelControl();
            this.txtMask = new DevExpress.XtraEditors.TextEdit();
            this.labelGateway = new DevExpress.XtraEditors.LabelControl();
            this.txtGateway = new DevExpress.XtraEditors.TextEdit();
            this.labelDNS1 = new DevExpress.XtraEditors.LabelControl();
            this.txtDNS1 = new DevExpress.XtraEditors.TextEdit();
            this.labelDNS2 = new DevExpress.XtraEditors.LabelControl();
            this.txtDNS2 = new DevExpress.XtraEditors.TextEdit();
            this.labelMaster = new DevExpress.XtraEditors.LabelControl();
            this.txtMaster = new DevExpress.XtraEditors.TextEdit();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).BeginInit();
            this.groupNetwork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDHCP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMask.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGateway.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDNS1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDNS2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaster.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDelay
            // 
            this.labelDelay.Location = new System.Drawing.Point(12, 15);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(90, 13);
            this.labelDelay.TabIndex = 0;
            this.labelDelay.Text = "PTT delay (ms):";
            // 
            // numDelay
            // 
            this.numDelay.Location = new System.Drawing.Point(112, 12);
            this.numDelay.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDelay.Name = "numDelay";
            this.numDelay.Size = new System.Drawing.Size(80, 20);
            this.numDelay.TabIndex = 1;
            // 
            // groupNetwork
            // 
            this.groupNetwork.Controls.Add(this.chkDHCP);
            this.groupNetwork.Controls.Add(this.txtIP);
            this.groupNetwork.Controls.Add(this.labelIP);
            this.groupNetwork.Controls.Add(this.txtMask);
            this.groupNetwork.Controls.Add(this.labelMask);
            this.groupNetwork.Controls.Add(this.txtGateway);
            this.groupNetwork.Controls.Add(this.labelGateway);
            this.groupNetwork.Controls.Add(this.txtDNS1);
            this.groupNetwork.Controls.Add(this.labelDNS1);
            this.groupNetwork.Controls.Add(this.txtDNS2);
            this.groupNetwork.Controls.Add(this.labelDNS2);
            this.groupNetwork.Controls.Add(this.txtMaster);
            this.groupNetwork.Controls.Add(this.labelMaster);
            this.groupNetwork.Location = new System.Drawing.Point(12, 44);
            this.groupNetwork.Name = "groupNetwork";
            this.groupNetwork.Size = new System.Drawing.Size(276, 210);
            this.groupNetwork.TabIndex = 2;
            this.groupNetwork.TabStop = false;
            this.groupNetwork.Text = "Network settings";
            // 
            // chkDHCP
            // 
            this.chkDHCP.Enabled = false;
            this.chkDHCP.Location = new System.Drawing.Point(10, 22);
            this.chkDHCP.Name = "chkDHCP";
            this.chkDHCP.Properties.Caption = "Automatic (DHCP)";
            this.chkDHCP.Size = new System.Drawing.Size(160, 19);
            this.chkDHCP.TabIndex = 0;
            // 
            // labelIP
            // 
            this.labelIP.Location = new System.Drawing.Point(10, 52);
            this.labelIP.Name = "labelIP";
            this.labelIP.Size = new System.Drawing.Size(80, 13);
            this.labelIP.TabIndex = 1;
            this.labelIP.Text = "IP address:";
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(100, 49);
            this.txtIP.Name = "txtIP";
            this.txtIP.ReadOnly = true;
            this.txtIP.Size = new System.Drawing.Size(160, 20);
            this.txtIP.TabIndex = 2;
            // 
            // labelMask
            // 
            this.labelMask.Location = new System.Drawing.Point(10, 78);
            this.labelMask.Name = "labelMask";
            this.labelMask.Size = new System.Drawing.Size(80, 13);
            this.labelMask.TabIndex = 3;
            this.labelMask.Text = "Subnet mask:";
            // 
            // txtMask
            // 
            this.txtMask.Location = new System.Drawing.Point(100, 75);
            this.txtMask.Name = "txtMask";
            this.txtMask.ReadOnly = true;
            this.txtMask.Size = new System.Drawing.Size(160, 20);
            this.txtMask.TabIndex = 4;
            // 
            // labelGateway
            // 
            this.labelGateway.Location = new System.Drawing.Point(10, 104);
            this.labelGateway.Name = "labelGateway";
            this.labelGateway.Size = new System.Drawing.Size(80, 13);
            this.labelGateway.TabIndex = 5;
            this.labelGateway.Text = "Gateway:";
            // 
            // txtGateway
            // 
            this.txtGateway.Location = new System.Drawing.Point(100, 101);
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.ReadOnly = true;
            this.txtGateway.Size = new System.Drawing.Size(160, 20);
            this.txtGateway.TabIndex = 6;
            // 
            // labelDNS1
            // 
            this.labelDNS1.Location = new System.Drawing.Point(10, 130);
            this.labelDNS1.Name = "labelDNS1";
            this.labelDNS1.Size = new System.Drawing.Size(80, 13);
            this.labelDNS1.TabIndex = 7;
            this.labelDNS1.Text = "DNS 1:";
            // 
            // txtDNS1
            // 
            this.txtDNS1.Location = new System.Drawing.Point(100, 127);
            this.txtDNS1.Name = "txtDNS1";
            this.txtDNS1.ReadOnly = true;
            this.txtDNS1.Size = new System.Drawing.Size(160, 20);
            this.txtDNS1.TabIndex = 8;
            // 
            // labelDNS2
            // 
            this.labelDNS2.Location = new System.Drawing.Point(10, 156);
            this.labelDNS2.Name = "labelDNS2";
            this.labelDNS2.Size = new System.Drawing.Size(80, 13);
            this.labelDNS2.TabIndex = 9;
            this.labelDNS2.Text = "DNS 2:";
            // 
            // txtDNS2
            // 
            this.txtDNS2.Location = new System.Drawing.Point(100, 153);
            this.txtDNS2.Name = "txtDNS2";
            this.txtDNS2.ReadOnly = true;
            this.txtDNS2.Size = new System.Drawing.Size(160, 20);
            this.txtDNS2.TabIndex = 10;
            // 
            // labelMaster
            // 
            this.labelMaster.Location = new System.Drawing.Point(10, 182);
            this.labelMaster.Name = "labelMaster";
            this.labelMaster.Size = new System.Drawing.Size(80, 13);
            this.labelMaster.TabIndex = 11;
            this.labelMaster.Text = "Master:";
            // 
            // txtMaster
            // 
            this.txtMaster.Location = new System.Drawing.Point(100, 179);
            this.txtMaster.Name = "txtMaster";
            this.txtMaster.ReadOnly = true;
            this.txtMaster.Size = new System.Drawing.Size(160, 20);
            this.txtMaster.TabIndex = 12;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(132, 266);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(213, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // dxpDeviceSettings
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 301);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupNetwork);
            this.Controls.Add(this.numDelay);
            this.Controls.Add(this.labelDelay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpDeviceSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Device Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDHCP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMask.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGateway.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDNS1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDNS2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaster.Properties)).EndInit();
            this.groupNetwork.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
