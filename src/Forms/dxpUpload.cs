/*
 * Modal progress window that pushes a Configuration to the device on a BackgroundWorker started
 * once the form is shown. The worker sends split signals and counts every active valid button once
 * per band of its group. It then clears the device for that count and reports the count so the UI
 * thread can set the bar maximum. Next it sends each button per band, reporting one step after
 * each. The form refuses to close until the worker completes, and then closes itself.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZalveRex.SSCXL.Panel.Classes;
using static ZalveRex.SSCXL.Panel.Classes.Configuration;
using ZalveRex.SSCXL.Panel.Properties;

namespace ZalveRex.SSCXL.Panel.Forms
{
    public class dxpUpload : DevExpress.XtraEditors.XtraForm
    {
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.ComponentModel.IContainer components = null;

        private Configuration Configuration { get; set; }
        
        /// <summary>
        /// Set only in the completed handler, so user attempts to close are cancelled while the
        /// upload runs.
        /// </summary>
        private bool canClose = false;

        public dxpUpload(Configuration configuration)
        {
            Configuration = configuration;
            InitializeComponent();
            this.Icon = Resources.connect;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            backgroundWorker.RunWorkerAsync();
        }

        private void dxpUpload_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !canClose;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.canClose = true;
            Close();
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Null state means one button was sent.
            if (e.UserState == null)
                progressBar1.PerformStep();
            // A byte state carries the total, e.g. 2 bands with 3 valid buttons gives Maximum 6.
            if (e.UserState is byte)
                progressBar1.Maximum = (byte)e.UserState;
        }
        
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Program.SSCXLDevice.SetSplitSignals(Configuration);

            byte count = 0;
            foreach (var buttonSet in Configuration.ButtonSets)
            {
                foreach (var buttonGroup in buttonSet.Groups)
                {
                    foreach (var band in buttonGroup.BandsArr)
                    {
                        // The same button is counted once for each band, matching the send loop
                        // below.
                        foreach (var button in buttonGroup.Buttons.Where(it => it.Active && it.IsValid))
                        {
                            count++;
                        }
                    }
                }
            }
            Program.SSCXLDevice.ClearButtons(count);
            this.backgroundWorker.ReportProgress(0, count);
            
            Thread.Sleep(50);
            // Incremented before each send, so the first button goes out with stage 6, the second
            // with 7.
            byte stage = 5;
            foreach (var buttonSet in Configuration.ButtonSets)
            {
                foreach (var buttonGroup in buttonSet.Groups)
                {
                    foreach (var band in buttonGroup.BandsArr)
                    {
                        foreach (var button in buttonGroup.Buttons.Where(it => it.Active && it.IsValid))
                        {
                            stage++;
                            // The set number is its 1-based index as text, e.g. "1" for the first
                            // set. A false result ends the work early, and the completed handler
                            // still closes the form.
                            if (!Program.SSCXLDevice.SetButton((Configuration.ButtonSets.IndexOf(buttonSet) + 1).ToString(), band, button, stage)) return;
                            this.backgroundWorker.ReportProgress(0);
                        }
                    }
                }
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dxpUpload));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(408, 31);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 0;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // dxpUpload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 55);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dxpUpload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Uploading settings";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dxpUpload_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
