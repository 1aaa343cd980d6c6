/*
 * Shows one button group as a borderless, always-on-top panel with a header and a row or column of
 * buttons, sized and coloured from the group's parent settings. The constructor applies the colour
 * template, then fillButtons rebuilds the buttons, asks resetHeader for the form size and the
 * first button's offset, and registers a global hotkey per button. WndProc turns those hotkey
 * messages back into button clicks. Dragging the header moves the window and stores its position
 * in the group. RXStates and TXStates repaint the buttons from each button's RX/TX data, and the
 * form refuses to close until CanClose is set.
 */
namespace ZalveRex.SSCXL.Panel.Forms
{
    using DevExpress.XtraEditors;
    using ZalveRex.SSCXL.Panel.Classes;
    using static ZalveRex.SSCXL.Panel.Classes.Configuration;
    using ZalveRex.SSCXL.Panel.Controls;
    using ZalveRex.SSCXL.Panel.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Button = ZalveRex.SSCXL.Panel.Controls.Button;

    /// <summary>
    /// A preview instance lays buttons out the same way but registers no hotkeys, cannot be
    /// dragged, does not save its position and hands activation back to the main window.
    /// </summary>
    public class frmButtons : XtraForm
    {
        /// <summary>
        /// Win32 non-client left-button-down message and the caption hit-test code; sending both
        /// makes Windows start a title-bar drag on this borderless form.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xa1;
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// Message Windows sends to the registering window when a hotkey from RegisterHotKey is
        /// pressed.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Panel headerPanel;
        private DevExpress.XtraEditors.LabelControl headerLabel;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The header panel and the header label share one MouseMove handler, so a drag works
        /// whichever of the two is under the cursor; the label fills the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerLabel = new DevExpress.XtraEditors.LabelControl();
            this.buttonsPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.BackColor = System.Drawing.Color.LemonChiffon;
            this.buttonsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.buttonsPanel.Controls.Add(this.headerPanel);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonsPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Padding = new System.Windows.Forms.Padding(5);
            this.buttonsPanel.Size = new System.Drawing.Size(182, 262);
            this.buttonsPanel.TabIndex = 0;
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.Color.Transparent;
            this.headerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(5, 5);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(170, 40);
            this.headerPanel.TabIndex = 0;
            this.headerPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.headerPanel_MouseMove);
            // 
            // headerLabel
            // 
            this.headerLabel.Appearance.BackColor = System.Drawing.Color.DarkOrange;
            this.headerLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
            this.headerLabel.Appearance.ForeColor = System.Drawing.SystemColors.Info;
            this.headerLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.headerLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.headerLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.headerLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.headerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerLabel.Location = new System.Drawing.Point(0, 0);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(168, 38);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "labelControl1";
            this.headerLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.headerLabel_Paint);
            this.headerLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.headerPanel_MouseMove);
            // 
            // frmButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(182, 262);
            this.ControlBox = false;
            this.Controls.Add(this.buttonsPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmButtons";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "dxpButtons";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmButtons_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmButtons_FormClosed);
            this.buttonsPanel.ResumeLayout(false);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region dynamic size

        /// <summary>
        /// Pixel size of one button and the gap between buttons; resetTemplate overwrites width and
        /// height from the parent's size factor, while the margin stays 5.
        /// </summary>
        public int BTN_WIDTH = 170;
        public int BTN_HEIGHT = 40;
        public int BTN_MARGIN = 5;

        #endregion

        #region preview

        private bool preview;

        public bool Preview
        {
            get { return preview; }
            private set { preview = value; }
        }

        #endregion

        #region fields

        /// <summary>
        /// Configuration this window shows; its Parent supplies the name, size factor, header
        /// position and orientation.
        /// </summary>
        private ButtonGroup buttonGroup;
        /// <summary>
        /// Controls created by fillButtons, in the order of the group's shown buttons; both layout
        /// offsets and hotkey dispatch walk this list.
        /// </summary>
        private List<Button> buttons;

        public ButtonGroup ButtonGroup
        {
            get { return buttonGroup; }
            set { buttonGroup = value; }
        }

        public List<Button> Buttons
        {
            get { return buttons; }
            private set { buttons = value; }
        }

        /// <summary>
        /// Checked by FormClosing; while false every close request is cancelled.
        /// </summary>
        public bool CanClose = false;
        public bool CatchTX = false;
        /// <summary>
        /// Off-screen focus sink: buttons pass focus here and its KeyDown suppresses every key, so
        /// typed keys are swallowed instead of acting on a focused button.
        /// </summary>
        private TextBox fakeBox = new TextBox() { Top = -100 };

        /// <summary>
        /// Static, so hotkey ids stay unique across all open panels; incremented with Interlocked
        /// before each registration.
        /// </summary>
        private static int _id = 0;
        /// <summary>
        /// Ids registered by this form, kept so they can be unregistered when the buttons are
        /// rebuilt or the form closes.
        /// </summary>
        private List<int> hotKeys = new List<int>();

        /// <summary>
        /// Special insert-after handles for SetWindowPos.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private static readonly IntPtr HWND_TOP = new IntPtr(0);
        private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);

        #endregion

        #region constructor

        /// <summary>
        /// InitializeComponent must run before resetTemplate and fillButtons, which use the panels
        /// and label it creates.
        /// </summary>
        public frmButtons(ButtonGroup buttonGroup, bool preview = false)
        {
            ButtonGroup = buttonGroup;
            Buttons = new List<Button>();
            Preview = preview;
            InitializeComponent();
            // The window title comes from the parent's name, which the header also shows in most
            // layouts.
            this.Text = ButtonGroup.Parent.Name;
            this.Icon = Resources.connect;

            fakeBox.KeyDown += (ss, ee) =>
            {
                ee.SuppressKeyPress = true;
            };
            Controls.Add(fakeBox);

            resetTemplate();
            fillButtons();

            if (!Preview)
            {
                // A stored position of (0,0) centres the form; otherwise the stored X is used as
                // Top and Y as Left, clamped to the virtual screen. With X = 1000, Height = 100
                // and a 1080-pixel-high screen, Top becomes 980; a negative value becomes 0.
                if (ButtonGroup.X == 0 && ButtonGroup.Y == 0)
                    this.StartPosition = FormStartPosition.CenterScreen;
                else
                {
                    this.StartPosition = FormStartPosition.Manual;
                    this.Top = ButtonGroup.X + Height > SystemInformation.VirtualScreen.Height ? SystemInformation.VirtualScreen.Height - Height : ButtonGroup.X < 0 ? 0 : ButtonGroup.X;
                    this.Left = ButtonGroup.Y + Width > SystemInformation.VirtualScreen.Width ? SystemInformation.VirtualScreen.Width - Width : ButtonGroup.Y < 0 ? 0 : ButtonGroup.Y;
                }
            }
        }

        /// <summary>
        /// A preview window hands activation straight back to the main window so it never keeps
        /// focus.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (Preview)
                Program.MainWindow.Activate();
        }

        /// <summary>
        /// Scales the button size by the parent's Size factor, truncating: a factor of 1.5 gives
        /// 225 by 52. ColorTemplate 1 to 4 pick fixed panel and header colours; any other value
        /// falls back to system colours. Existing buttons are repainted but not resized, so a size
        /// change also needs fillButtons.
        /// </summary>
        public void resetTemplate()
        {
            BTN_WIDTH = (int)(150 * ButtonGroup.Parent.Size);
            BTN_HEIGHT = (int)(35 * ButtonGroup.Parent.Size);

            switch (ButtonGroup.ColorTemplate)
            {
                case 1:
                    buttonsPanel.BackColor = Color.White;
                    headerLabel.BackColor = SystemColors.GrayText;
                    break;

                case 2:
                    buttonsPanel.BackColor = Color.LemonChiffon;
                    headerLabel.BackColor = Color.DarkOrange;
                    break;

                case 3:
                    buttonsPanel.BackColor = Color.FromArgb(238, 238, 238);
                    headerLabel.BackColor = Color.Green;
                    break;

                case 4:
                    buttonsPanel.BackColor = Color.FromArgb(214, 227, 243);
                    headerLabel.BackColor = Color.Red;
                    break;

                default:
                    buttonsPanel.BackColor = SystemColors.GradientInactiveCaption;
                    headerLabel.BackColor = SystemColors.HotTrack;
                    break;
            }

            foreach (Button b in Buttons)
                b.Refresh();
        }

        #endregion

        #region buttons

        /// <summary>
        /// Rebuilds everything from ButtonGroup.Buttons and can be called again on a live form.
        /// Only active buttons are shown, and of those only valid ones unless this is a preview.
        /// </summary>
        public void fillButtons()
        {
            foreach (Button b in Buttons)
                buttonsPanel.Controls.Remove(b);

            Buttons.Clear();

            // When called from the constructor, reading Handle creates the window handle, so the
            // hotkeys registered below have a window to be delivered to.
            foreach (int id in hotKeys)
                UnregisterHotKey(this.Handle, id);
            hotKeys.Clear();

            // With nothing to show, CanClose is raised so FormClosing lets the close through.
            if (ButtonGroup.Buttons.Where(it => it.Active && (it.IsValid || Preview)).Count() == 0)
            {
                CanClose = true;
                Close();
            }

            buttonsPanel.SuspendLayout();

            int left, top;
            // resetHeader sets the form size and returns the first button's offset, which lies
            // past the header when the header sits at the top or the left.
            resetHeader(out left, out top);

            foreach (Classes.Configuration.Button cb in ButtonGroup.Buttons.Where(it => it.Active && (it.IsValid || Preview)))
            {
                // Links each configuration button back to its group before a control is built from
                // it.
                cb.Parent = ButtonGroup;
                Button btn = new Button(cb)
                {
                    Text = cb.Name,
                    Width = BTN_WIDTH,
                    Height = BTN_HEIGHT,
                    Anchor = AnchorStyles.Left | AnchorStyles.Right,
                    Font = new Font(this.Font.FontFamily, (Control.DefaultFont.Size + 2f) * (float)ButtonGroup.Parent.Size)
                };

                // Orientation false lays buttons in a row, true in a column; each step is one
                // button plus the margin. With left 5, width 150 and margin 5, the third button
                // (two already added) goes at 5 + 2 × 155 = 315.
                if(ButtonGroup.Parent.Orientation == false)
                {
                    btn.Left = left + Buttons.Count() * (BTN_WIDTH + BTN_MARGIN);
                    btn.Top = top;
                }
                else if(ButtonGroup.Parent.Orientation == true)
                {
                    btn.Left = left;
                    btn.Top = top + Buttons.Count() * (BTN_HEIGHT + BTN_MARGIN);
                }

                // Sends focus on to fakeBox so no button keeps keyboard focus.
                btn.GotFocus += (ss, ee) => {
                    fakeBox.Focus();
                };

                // Global hotkeys are registered only for live panels and only for buttons with a
                // key configured.
                if (!Preview && cb.WinCmdKey > 0)
                {
                    int id = Interlocked.Increment(ref _id);
                    // NoRepeat is added to the configured modifiers so the hotkey does not repeat
                    // while held; the stored WinCmdMod stays without it, and WndProc compares that
                    // stored value against the modifiers reported by the message.
                    RegisterHotKey(this.Handle, id, (uint)((int)KeyModifiers.NoRepeat | cb.WinCmdMod), (uint)cb.WinCmdKey);
                    hotKeys.Add(id);
                }

                Buttons.Add(btn);
                buttonsPanel.Controls.Add(btn);
            }

            buttonsPanel.ResumeLayout();
        }

        [DllImport("user32", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// The hotkey lParam carries the modifiers in its low word and the virtual key in its high
        /// word. The first button whose stored modifiers and key both match is clicked and the
        /// message is consumed; unmatched messages go to the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_HOTKEY)
            {
                uint lParam = (uint)m.LParam.ToInt64();
                Keys key = (Keys)((lParam & 0xFFFF0000) >> 16);
                KeyModifiers modifiers = (KeyModifiers)(lParam & 0x0000FFFF);

                foreach (Button b in Buttons)
                {
                    if (b.Data.WinCmdMod == (int)modifiers && b.Data.WinCmdKey == (int)key)
                    {
                        b.PerformClick();
                        return;
                    }
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// The form size is taken from the group's count, not from Buttons, so it can run before
        /// the list is filled. For Top with a row layout, 3 buttons of 150 by 35 and margin 5:
        /// Width = 3 × 155 + 5 + 2 = 472, Height = 70 + 15 + 2 = 87, and buttons start at top 45.
        /// An unknown Position leaves both offsets at 0 and the size unchanged.
        /// </summary>
        public void resetHeader(out int left, out int top)
        {
            left = 0;
            top = 0;

            int btnCount = ButtonGroup.Buttons.Where(it => it.Active && (it.IsValid || Preview)).Count();

            switch (ButtonGroup.Parent.Position)
            {
                case "Top":
                    top = BTN_HEIGHT + 2 * BTN_MARGIN;
                    left = BTN_MARGIN;
                    if (ButtonGroup.Parent.Orientation == false)
                    {
                        Width = btnCount * (BTN_WIDTH + BTN_MARGIN) + BTN_MARGIN + 2;
                        Height = 2 * BTN_HEIGHT + 3 * BTN_MARGIN + 2;
                    }
                    else if (ButtonGroup.Parent.Orientation == true)
                    {
                        Width = BTN_WIDTH + 2 * BTN_MARGIN + 2;
                        Height = BTN_HEIGHT + 2 * BTN_MARGIN + (btnCount) * (BTN_HEIGHT + BTN_MARGIN) + 2;
                    }
                    headerPanel.Height = BTN_HEIGHT;
                    headerPanel.Dock = DockStyle.Top;
                    headerLabel.Text = ButtonGroup.Parent.Name;
                    break;

                case "Bottom":
                    top = BTN_MARGIN;
                    left = BTN_MARGIN;
                    if (ButtonGroup.Parent.Orientation == false)
                    {
                        Width = btnCount * (BTN_WIDTH + BTN_MARGIN) + BTN_MARGIN + 2;
                        Height = 2 * BTN_HEIGHT + 3 * BTN_MARGIN + 2;
                    }
                    else if (ButtonGroup.Parent.Orientation == true)
                    {
                        Width = BTN_WIDTH + 2 * BTN_MARGIN + 2;
                        Height = BTN_HEIGHT + 2 * BTN_MARGIN + (btnCount) * (BTN_HEIGHT + BTN_MARGIN) + 2;
                    }
                    headerPanel.Height = BTN_HEIGHT;
                    headerPanel.Dock = DockStyle.Bottom;
                    headerLabel.Text = ButtonGroup.Parent.Name;
                    break;

                // Left and Right put the header beside the buttons; in a column layout the header
                // is only one button-height wide.
                case "Left":
                    if (ButtonGroup.Parent.Orientation == false)
                    {
                        top = BTN_MARGIN;
                        left = BTN_WIDTH + 2 * BTN_MARGIN;
                        Width = BTN_WIDTH + 2 * BTN_MARGIN + btnCount * (BTN_WIDTH + BTN_MARGIN) + 2;
                        Height = BTN_HEIGHT + 2 * BTN_MARGIN + 2;
                        headerPanel.Width = BTN_WIDTH;
                        headerLabel.Text = ButtonGroup.Parent.Name;
                    }
                    else if (ButtonGroup.Parent.Orientation == true)
                    {
                        top = BTN_MARGIN;
                        left = BTN_HEIGHT + 2 * BTN_MARGIN;
                        Width = BTN_HEIGHT + 2 * BTN_MARGIN + (BTN_WIDTH + BTN_MARGIN) + 2;
                        Height = (btnCount) * (BTN_HEIGHT + BTN_MARGIN) + BTN_MARGIN + 2;
                        headerPanel.Width = BTN_HEIGHT;
                        // The narrow side header shows no label text; headerLabel_Paint draws the
                        // name rotated instead.
                        headerLabel.Text = "";
                    }
                    headerPanel.Dock = DockStyle.Left;
                    break;

                case "Right":
                    top = BTN_MARGIN;
                    left = BTN_MARGIN;
                    if (ButtonGroup.Parent.Orientation == false)
                    {
                        Width = BTN_WIDTH + 2 * BTN_MARGIN + btnCount * (BTN_WIDTH + BTN_MARGIN) + BTN_MARGIN;
                        Height = BTN_HEIGHT + 2 * BTN_MARGIN + 2;
                        headerPanel.Width = BTN_WIDTH + 2;
                        headerLabel.Text = ButtonGroup.Parent.Name;
                    }
                    else if (ButtonGroup.Parent.Orientation == true)
                    {
                        Width = BTN_WIDTH + 2 * BTN_MARGIN + BTN_HEIGHT + BTN_MARGIN + 2;
                        Height = (btnCount) * (BTN_HEIGHT + BTN_MARGIN) + BTN_MARGIN + 2;
                        headerPanel.Width = BTN_HEIGHT;
                        headerLabel.Text = "";
                    }
                    headerPanel.Dock = DockStyle.Right;
                    break;

                default:
                    break;
            }

            headerLabel.Refresh();
        }

        /// <summary>
        /// A left-button drag on a live panel starts a window move; otherwise the cursor returns to
        /// the default.
        /// </summary>
        private void headerPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !Preview)
            {
                headerLabel.Cursor = System.Windows.Forms.Cursors.NoMove2D;
                HandleMouseMove(this.Handle);
            }
            else
                headerLabel.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Releasing capture and sending a caption mouse-down makes Windows run its own move loop.
        /// SendMessage waits for that loop to end, so Top and Left read afterwards are the final
        /// position; they are stored as X and Y, the same way round the constructor reads them
        /// back.
        /// </summary>
        public void HandleMouseMove(IntPtr handle)
        {
            ReleaseCapture();
            SendMessage(handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);

            if (!Preview)
            {
                ButtonGroup.X = Top;
                ButtonGroup.Y = Left;
            }
        }

        /// <summary>
        /// Hotkeys are tied to this window's handle, so they are released here.
        /// </summary>
        private void frmButtons_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Preview)
                Program.PreviewWindow = null;

            foreach (int id in hotKeys)
                UnregisterHotKey(this.Handle, id);
        }

        /// <summary>
        /// Runs only for a column layout with the header at a side: the origin moves to the
        /// header's centre and the name is drawn centred there in white, turned 270 degrees on the
        /// left so it reads upward and 90 degrees on the right so it reads downward.
        /// </summary>
        private void headerLabel_Paint(object sender, PaintEventArgs e)
        {
            if (ButtonGroup.Parent.Orientation && (headerPanel.Dock == DockStyle.Left || headerPanel.Dock == DockStyle.Right))
            {
                Rectangle rect = headerLabel.DisplayRectangle;

                e.Graphics.TranslateTransform(headerPanel.Width / 2, headerPanel.Height / 2);
                e.Graphics.RotateTransform(headerPanel.Dock == DockStyle.Left ? 270 : 90);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(ButtonGroup.Parent.Name, headerLabel.Font, Brushes.White, new Point(0, 0), format);
                format.Dispose();
            }
        }

        /// <summary>
        /// Cancels every close, including one requested by the system, until CanClose is true.
        /// </summary>
        private void frmButtons_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !CanClose;
        }

        /// <summary>
        /// Receiving buttons turn green with white bold text; the others go back to their own
        /// background and a regular font, with white text kept for inverse buttons. The name is
        /// restored, replacing any Inhibit label set by TXStates.
        /// </summary>
        public void RXStates()
        {
            foreach (Button b in Buttons)
            {
                b.BackColor = (b.Data.RX ? Color.Green : b.Background());
                b.ForeColor = (b.Data.RX || b.Inverse) ? Color.White : Color.Black;
                // A new Font is created on every state update rather than changing the style of
                // the existing one, which is then disposed.
                Font font = b.Font;
                b.Font = (b.Data.RX ? new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Bold) : new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Regular));
                font.Dispose();
                b.Text = b.Data.Name;
            }
        }

        /// <summary>
        /// Buttons with a nonzero PTTTack show transmit as red, or orange labelled Inhibit while
        /// the device reports inhibit, and stay bold while either RX or TX is set. Other buttons
        /// show transmit as green and bold. The replaced font is disposed after each update.
        /// </summary>
        internal void TXStates()
        {                                  
            foreach (Button b in Buttons)
            {
                Font font = b.Font;
                if (b.Data.PTTTack != 0)
                {
                    b.BackColor = b.Data.TX ? (Program.DeviceStatus.Inhibit ? Color.Orange : Color.Red) : b.Background();
                    b.Text = Program.DeviceStatus.Inhibit && b.Data.TX ? "Inhibit" : b.Data.Name;
                    b.ForeColor = (b.Data.TX || b.Inverse) ? Color.White : Color.Black;
                    b.Font = (b.Data.RX || b.Data.TX ? new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Bold) : new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Regular));
                }
                else
                {
                    b.BackColor = b.Data.TX ? Color.Green : b.Background();
                    b.ForeColor = (b.Data.TX || b.Inverse) ? Color.White : Color.Black;
                    b.Font = (b.Data.TX ? new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Bold) : new Font(b.Font.FontFamily, b.Font.Size, FontStyle.Regular));
                }
                font.Dispose();
            }
        }

        public void MoveTo(int x, int y)
        {
            // HWND_TOP is passed as the insert-after window and SWP_NOACTIVATE is set, so moving
            // the panel keeps the current focus.
            PInvoke.SetWindowPos(this.Handle, HWND_TOP, x, y, this.Width, this.Height, PInvoke.SetWindowPosFlags.SWP_NOACTIVATE);
        }

        /// <summary>
        /// Used with ReleaseCapture by HandleMouseMove to start the drag.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        #endregion
    }
}
