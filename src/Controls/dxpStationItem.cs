/*
 * A station row built from two DevExpress labels: the name label fills the row, and the band label
 * sits in an 80 px strip docked to the right. Both sit inside a 5 px dim-gray padding. The
 * constructor sets the band through Band so the band label's text follows it. It then calls
 * SetState(false), so every new row starts in the idle colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalveRex.SSCXL.Panel.Controls
{
    /// <summary>
    /// One row of the station bar: the station's name and its band, red while it transmits. The
    /// 5 px frame is shared with the next row, which the bar overlaps by 5 px.
    /// </summary>
    public class dxpStationItem : UserControl
    {
        public DevExpress.XtraEditors.LabelControl nameLabel;
        private DevExpress.XtraEditors.LabelControl bandLabel;
        private System.ComponentModel.IContainer components = null;

        private int _station;
        private byte _band;

        public dxpStationItem(int station, string name, byte band)
        {
            InitializeComponent();

            Station = station;
            nameLabel.Text = name;
            Band = band;
            SetState(false);
        }

        public int Station
        {
            get { return _station; }
            set { _station = value; }
        }

        /// <summary>
        /// The band in metres as the device reports it; 0 is no band.
        /// </summary>
        public byte Band
        {
            get { return _band; }
            set
            {
                _band = value;
                // Band 20 shows as "20m", while 0 shows "NO BAND", the same text the designer puts
                // in the label.
                bandLabel.Text = value == 0 ? "NO BAND" : value + "m";
            }
        }

        public void SetState(bool transmit)
        {
            // Both labels take one colour pair, so the whole row turns red on transmit while the
            // dim-gray padding around them stays as the frame.
            nameLabel.BackColor = bandLabel.BackColor = transmit ? Color.Red : Color.FromArgb(214, 227, 243);
            nameLabel.ForeColor = bandLabel.ForeColor = transmit ? Color.White : Color.Black;
        }

        private void bandLabel_MouseMove(object sender, MouseEventArgs e)
        {
            // The band label covers part of the row; a drag there works as on the row itself.
            OnMouseMove(e);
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
            this.nameLabel = new DevExpress.XtraEditors.LabelControl();
            this.bandLabel = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Bold);
            this.nameLabel.Appearance.Options.UseFont = true;
            this.nameLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.nameLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.nameLabel.Appearance.Options.UseTextOptions = true;
            this.nameLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.nameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nameLabel.Location = new System.Drawing.Point(5, 5);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.nameLabel.Size = new System.Drawing.Size(190, 30);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Station";
            // 
            // bandLabel
            // 
            this.bandLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 11f, System.Drawing.FontStyle.Bold);
            this.bandLabel.Appearance.Options.UseFont = true;
            this.bandLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bandLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.bandLabel.Appearance.Options.UseTextOptions = true;
            this.bandLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.bandLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.bandLabel.Location = new System.Drawing.Point(195, 5);
            this.bandLabel.Name = "bandLabel";
            this.bandLabel.Size = new System.Drawing.Size(80, 30);
            this.bandLabel.TabIndex = 1;
            this.bandLabel.Text = "NO BAND";
            this.bandLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bandLabel_MouseMove);
            // 
            // dxpStationItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.bandLabel);
            this.Name = "dxpStationItem";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(280, 40);
            this.ResumeLayout(false);
        }
    }
}
