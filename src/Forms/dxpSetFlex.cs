/*
 * Lets the user choose one radio from those the FlexLib API has discovered, and stores its serial
 * in the registry. The constructor starts discovery if needed and fills the list once. After that
 * a 500 ms timer calls refreshTimer_Tick, which appends each newly seen radio to both the ListBox
 * and the serials list, so the two stay aligned by index. OK saves or deletes the value for the
 * selected index and then calls Program.InitializeFlex.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Flex.Smoothlake.FlexLib;
using ZalveRex.SSCXL.Panel.Properties;

namespace ZalveRex.SSCXL.Panel.Forms
{
    /// <summary>
    /// Picks the FlexRadio whose active slice sets the band. The choice is the registry value
    /// "FlexRadio" (the radio's serial); "None" removes it.
    /// </summary>
    public class dxpSetFlex : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl radiosLabel;
        private System.Windows.Forms.ListBox listRadios;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.Windows.Forms.Timer refreshTimer;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The serial of each list entry, by index; entry 0 is "None".
        /// </summary>
        private List<string> serials = new List<string> { null };

        public dxpSetFlex()
        {
            InitializeComponent();
            this.Icon = Resources.connect;

            // Discovery runs while the dialog is open, so radios appear as they announce.
            if (!API.Initialized)
                API.Init();

            // Selecting None first means it stays chosen unless the stored radio turns up in the
            // fill below.
            listRadios.SelectedIndex = 0;
            // Fills the list at once rather than waiting 500 ms for the first timer tick.
            refreshTimer_Tick(null, null);
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            string stored = (string)Program.Registry.GetValue("FlexRadio", null);

            foreach (Radio radio in API.RadioList)
            {
                // Skips radios already listed, so each tick only appends newcomers and existing
                // indexes never shift.
                if (serials.Contains(radio.Serial))
                    continue;

                serials.Add(radio.Serial);
                listRadios.Items.Add(string.Join(" ", new[] { radio.Model, radio.Nickname, "(" + radio.Serial + ")" }).Trim());

                // serials.Count - 1 is the index of the entry just added, matching its ListBox
                // position.
                if (radio.Serial == stored)
                    listRadios.SelectedIndex = serials.Count - 1;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Index 0 is None, whose serial slot is null, so only indexes above 0 have a serial to
            // save.
            if (listRadios.SelectedIndex > 0)
                Program.Registry.SetValue("FlexRadio", serials[listRadios.SelectedIndex]);
            else
                Program.Registry.DeleteValue("FlexRadio", false);

            // Called only after the registry value has been written or deleted.
            Program.InitializeFlex();

            // btnOK has no DialogResult in the designer, so it is set here before closing.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// components holds refreshTimer, so disposing it also stops the ticks.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.radiosLabel = new DevExpress.XtraEditors.LabelControl();
            this.listRadios = new System.Windows.Forms.ListBox();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // radiosLabel
            // 
            this.radiosLabel.Location = new System.Drawing.Point(12, 12);
            this.radiosLabel.Name = "radiosLabel";
            this.radiosLabel.Size = new System.Drawing.Size(220, 13);
            this.radiosLabel.TabIndex = 0;
            this.radiosLabel.Text = "Radio whose band the device follows:";
            // 
            // listRadios
            // 
            this.listRadios.FormattingEnabled = true;
            this.listRadios.Items.AddRange(new object[] {
            "None"});
            this.listRadios.Location = new System.Drawing.Point(12, 31);
            this.listRadios.Name = "listRadios";
            this.listRadios.Size = new System.Drawing.Size(296, 95);
            this.listRadios.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(152, 136);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(233, 136);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 500;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // dxpSetFlex
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 171);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listRadios);
            this.Controls.Add(this.radiosLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpSetFlex";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FlexRadio Systems";
            this.ResumeLayout(false);
        }
    }
}
