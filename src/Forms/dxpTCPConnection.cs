using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ZalveRex.SSCXL.Panel.Properties;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// The device's TCP/IP address and port, kept in the registry as "TCP_IP" (string) and
    /// "TCP_Port" (int), where dxpMain reads them back after OK.
    /// </summary>
    public class dxpTCPConnection : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl labelIP;
        private DevExpress.XtraEditors.TextEdit txtIP;
        private DevExpress.XtraEditors.LabelControl labelPort;
        private System.Windows.Forms.NumericUpDown numPort;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        public dxpTCPConnection()
        {
            InitializeComponent();
            this.Icon = Resources.connect;

            // The same defaults as Program.Main.
            txtIP.Text = Program.Registry.GetValue("TCP_IP", "10.0.0.10").ToString();
            // numPort accepts only 1 to 65535, the range set in InitializeComponent.
            numPort.Value = (int)Program.Registry.GetValue("TCP_Port", 9005);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Program.Registry.SetValue("TCP_IP", txtIP.Text);
            // Stored as a DWord so the (int) cast in the constructor reads it back as an int.
            Program.Registry.SetValue("TCP_Port", (int)numPort.Value, RegistryValueKind.DWord);

            // btnOK has no DialogResult in InitializeComponent, so the result is set here after
            // both values are saved.
            this.DialogResult = DialogResult.OK;
            this.Close();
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
            this.labelIP = new DevExpress.XtraEditors.LabelControl();
            this.txtIP = new DevExpress.XtraEditors.TextEdit();
            this.labelPort = new DevExpress.XtraEditors.LabelControl();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.SuspendLayout();
            // 
            // labelIP
            // 
            this.labelIP.Location = new System.Drawing.Point(12, 15);
            this.labelIP.Name = "labelIP";
            this.labelIP.Size = new System.Drawing.Size(60, 13);
            this.labelIP.TabIndex = 0;
            this.labelIP.Text = "IP address:";
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(78, 12);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(150, 20);
            this.txtIP.TabIndex = 1;
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(12, 41);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(60, 13);
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = "Port:";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(78, 38);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(80, 20);
            this.numPort.TabIndex = 3;
            this.numPort.Value = new decimal(new int[] {
            9005,
            0,
            0,
            0});
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(72, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(153, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // dxpTCPConnection
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(240, 107);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.numPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.txtIP);
            this.Controls.Add(this.labelIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpTCPConnection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TCP/IP Connection";
            ((System.ComponentModel.ISupportInitialize)(this.txtIP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
