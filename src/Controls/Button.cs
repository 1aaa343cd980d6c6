using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalveRex.SSCXL.Panel.Controls
{
    /// <summary>
    /// A panel button for one configured Button. Its colours follow the ColorTemplate of the
    /// button's group (Data.Parent); a click presses the button on the device.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        private Classes.Configuration.Button _data;

        public Classes.Configuration.Button Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// True when the template colour is dark, so the text is drawn white on it.
        /// </summary>
        public bool Inverse
        {
            get { return Background().GetBrightness() < 0.5f; }
        }

        public Button(Classes.Configuration.Button data)
        {
            Data = data;
            InitializeComponent();

            this.BackColor = Background();
            this.ForeColor = Inverse ? Color.White : Color.Black;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Button
            // 
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.UseVisualStyleBackColor = false;
            this.Click += new System.EventHandler(this.Button_Click);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The colour the button rests on: a shade of the panel colours frmButtons.resetTemplate
        /// gives each template (template 4 has dark buttons).
        /// </summary>
        public Color Background()
        {
            switch (Data.Parent.ColorTemplate)
            {
                case 1: return Color.FromArgb(238, 238, 238);
                case 2: return Color.FromArgb(255, 255, 153);
                case 3: return Color.White;
                case 4: return Color.SteelBlue;
                default: return Color.FromArgb(166, 202, 240);
            }
        }

        /// <summary>
        /// Redraws with the name the button has now (the configuration window renames it).
        /// </summary>
        public override void Refresh()
        {
            Text = Data.Name;
            base.Refresh();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            Program.SSCXLDevice.PushButton(Data);
        }
    }
}
