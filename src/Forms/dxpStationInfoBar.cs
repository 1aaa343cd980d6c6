/*
 * Shows a borderless, always-on-top bar with one row for each of the six transmitter slots whose
 * band value is not 255. Device state is read by reflection through properties named "BandTX<n>"
 * and "ActiveTX<n>". The constructor marks the bar as shown, restores a saved "x,y" position and
 * builds the rows. UpdateStatus rebuilds the rows when the set of used slots changes, refreshes
 * each row's band and transmit state, and saves the window position. Dragging a row with the left
 * button moves the whole bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

using ZalveRex.SSCXL.Panel;

using ZalveRex.SSCXL.Panel.Controls;

namespace ZalveRex.SSCXL.Panel.Forms
{
    public class dxpStationInfoBar : System.Windows.Forms.Form
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as a click on a
        /// title bar and run its own move loop, though this form has no border.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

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
            this.SuspendLayout();
            // dxpStationInfoBar
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 230);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dxpStationInfoBar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Station Info bar";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;

        public dxpStationInfoBar()
        {
            InitializeComponent();

            // This is stored before the position is read, so it is set even when restoring the
            // position fails.
            Program.Registry.SetValue("StationsInfoBarShown", true);

            // If reading or parsing the saved location throws, for example on text without a comma
            // or with non-numeric parts, the empty catch keeps the CenterScreen start.
            try
            {
                string location = Program.Registry.GetValue("StationsInfoBarLocation").ToString();

                string[] loc = location.Split(',');

                this.Left = int.Parse(loc[0]);
                this.Top = int.Parse(loc[1]);

                // Without Manual, CenterScreen would override Left and Top when the form is shown.
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            }
            catch { }

            InitializeStations();
        }

        private void InitializeStations()
        {
            // Removes and disposes the old items so the whole bar is rebuilt from the current device
            // state.
            foreach (Control item in new ArrayList(this.Controls))
                item.Dispose();
            this.Controls.Clear();

            Dictionary<byte, dxpStationItem> stations = new Dictionary<byte, dxpStationItem>();

            for (int i = 0; i < 6; i++)
            {
                // A band value of 255 marks a slot that gets no row.
                byte value = (byte)Program.DeviceStatus.GetType().GetProperty("BandTX" + (i + 1).ToString()).GetValue(Program.DeviceStatus, null);

                if (value != 255)
                    stations.Add((byte)(i + 1), new dxpStationItem(i + 1, (string)Program.Registry.GetValue("StationName" + (i + 1), "Station " + (i + 1)), value));
            }

            // Each item is 40 px high and overlaps the one before by its 5 px border.

            this.Height = (stations.Count * 40) - ((stations.Count - 1) * 5);
            this.Width = 280;

            // Dragging an item moves the bar.

            foreach (KeyValuePair<byte, dxpStationItem> item in stations)
            {
                // The item is added before Top is set, so Controls.Count - 1 is this row's
                // zero-based index.
                this.Controls.Add(item.Value);

                // Each row starts 35 px below the one before it. With three rows, the third starts
                // at 70 and ends at 110, which matches a height of 3*40 - 2*5.
                item.Value.Top = ((this.Controls.Count - 1) * 40) - ((this.Controls.Count - 1) * 5);

                item.Value.MouseMove += new MouseEventHandler(Value_MouseMove);
                // The label is hooked as well, because mouse events over the label go to the label
                // and not to its parent item.
                item.Value.nameLabel.MouseMove += new MouseEventHandler(Value_MouseMove);
            }
        }

        void Value_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            HandleMouseMove(this.Handle);
        }

        public void HandleMouseMove(IntPtr handle)
        {
            // The row still holds mouse capture from the button press. Releasing it lets the
            // window manager take over the drag.
            ReleaseCapture();
            SendMessage(handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
        }

        public void UpdateStatus()
        {
            // Both sets are built as digit strings in ascending slot order. For example, "135"
            // against "13" means the used slots changed.
            string available = "";
            string active = "";

            foreach (object o in this.Controls)
            {
                // The cast holds because InitializeStations adds only dxpStationItem controls.
                dxpStationItem item = (dxpStationItem)o;

                available += item.Station.ToString();
            }

            for (int i = 0; i < 6; i++)
            {
                byte value = (byte)Program.DeviceStatus.GetType().GetProperty("BandTX" + (i + 1).ToString()).GetValue(Program.DeviceStatus, null);

                if (value != 255)
                    active += (i + 1).ToString();
            }

            if (!available.Equals(active))
            {
                // The rebuild replaces every row, and the loop below then fills in the new rows.
                InitializeStations();
            }

            foreach (object o in this.Controls)
            {
                dxpStationItem item = (dxpStationItem)o;

                item.Band = (byte)Program.DeviceStatus.GetType().GetProperty("BandTX" + item.Station).GetValue(Program.DeviceStatus, null);

                bool transmit = (bool)Program.DeviceStatus.GetType().GetProperty("ActiveTX" + item.Station).GetValue(Program.DeviceStatus, null);

                item.SetState(transmit);
            }

            // The position is saved on every update so that the constructor can restore it next
            // time.
            Program.Registry.SetValue("StationsInfoBarLocation", this.Location.X + "," + this.Location.Y);
        }
    }
}
