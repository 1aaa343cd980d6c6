/*
 * Drives the button panels, the tray band menu, the info bars and the About form through Program's
 * static state, on the single UI thread that Ui provides. Each test starts with Setup, which
 * resets that state and adds two button sets: a row set at the top with 40m and 20m groups, and a
 * column set at the left with a NONE group. Panels are built by Program.ChangeBand, either called
 * directly or triggered when the StandIn device process reports a band. The tests then read
 * colours, text, layout and stored positions off the frmButtons forms that result.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Forms;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Kept in static fields so a test can flip their TX flag after Setup and see the panel
        /// follow; Setup makes new ones each time.
        /// </summary>
        static Configuration.Button yagi, dipole;

        static Configuration.Button Btn(string name, int key) => new Configuration.Button { Active = true, Name = name, KeyCmdKey = key };

        static Configuration.ButtonGroup Group(string bands, params Configuration.Button[] buttons) => new Configuration.ButtonGroup { Bands = bands, Buttons = buttons.ToList() };

        /// <summary>
        /// The position string also names the set; column becomes Orientation, so true stacks the
        /// buttons and false lays them out in a row, as the first test checks.
        /// </summary>
        static void AddSet(string position, bool column, params Configuration.ButtonGroup[] groups) =>
            Program.Configuration.ButtonSets.Add(new Configuration.ButtonSet { Name = position, Position = position, Orientation = column, Size = 1, Active = true, Groups = groups.ToList() });

        /// <summary>A row set of a 40m and a 20m group, a column set of a NONE group.</summary>
        static void Setup(int template = 0)
        {
            // Reset comes first because it gives Program a new, empty Configuration, so these sets
            // do not pile onto those of an earlier test.
            Ui.Reset();
            yagi = Btn("Yagi", 1);
            // PTTTack 1 makes Yagi follow transmit: it turns red on TX and shows Inhibit when
            // inhibited, while Dipole, left at 0, turns green.
            yagi.PTTTack = 1;
            dipole = Btn("Dipole", 2);
            // Control+F5 is the key pair the hotkey test packs into its message.
            dipole.WinCmdKey = (int)Keys.F5;
            dipole.WinCmdMod = (int)KeyModifiers.Control;
            var row = Group("40m", yagi, dipole);
            // Template 0 by default; the TX states test passes 4 and expects SteelBlue buttons
            // with white text before any TX.
            row.ColorTemplate = template;
            // X holds the top edge and Y the left, so this group opens at Location (200, 100); a
            // drag stores the two values the same way round.
            row.X = 100; // Top
            row.Y = 200; // Left
            AddSet("Top", false, row, Group("20m", Btn("Loop", 3)));
            AddSet("Left", true, Group("NONE", Btn("Amp", 4), Btn("Filter", 5)));
        }

        /// <summary>
        /// ChangeBand rebuilds ButtonForms, so index 0 is the 40m row panel; a second call builds a
        /// new form from the group's stored X and Y.
        /// </summary>
        static frmButtons Show40()
        {
            Ui.Run(() => Program.ChangeBand(40, true));
            return Ui.Run(() => Program.ButtonForms[0]);
        }

        static string[] Panels() => Ui.Run(() => Program.ButtonForms.Select(f => f.ButtonGroup.Bands).ToArray());

        /// <summary>
        /// SetBand is private, so it is called by reflection with a new menu item whose text is the
        /// tray choice.
        /// </summary>
        static void SetBand(string item) => Ui.Invoke(typeof(Program), "SetBand", new ToolStripMenuItem(item), EventArgs.Empty);

        [Fact]
        public void PanelsOfTheBandAndNoneShowAtTheirPlace()
        {
            Setup();
            Ui.Run(() => Program.ChangeBand(40, true));

            Assert.Equal(new[] { "40m", "NONE" }, Panels());
            Ui.Run(() =>
            {
                frmButtons row = Program.ButtonForms[0], column = Program.ButtonForms[1];
                Assert.Equal(new Point(200, 100), row.Location);
                // The NONE group leaves X and Y unset and opens centred on the screen rather than
                // at a stored point.
                Assert.Equal(FormStartPosition.CenterScreen, column.StartPosition);
                // Row set: the header is docked on top and both buttons sit on one line, the first
                // left of the second. The column set below has its header on the left and its
                // buttons stacked.
                Assert.True(Ui.Get<Control>(row, "headerPanel").Dock == DockStyle.Top && row.Buttons[0].Top == row.Buttons[1].Top && row.Buttons[0].Right < row.Buttons[1].Left);
                Assert.True(Ui.Get<Control>(column, "headerPanel").Dock == DockStyle.Left && column.Buttons[0].Left == column.Buttons[1].Left && column.Buttons[0].Bottom < column.Buttons[1].Top);
            });
        }

        [Fact]
        public void ClickPressesTheButtonOnTheDeviceAndComesBackAsColours()
        {
            Setup();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                Ui.Run(() => { Program.SSCXLDevice.SetButton("1", "40m", yagi, 6); Program.SSCXLDevice.SetButton("1", "40m", dipole, 7); });
                dev.Send("band 40");
                Ui.WaitFor(() => Program.ButtonForms.Count == 2);
                Controls.Button button = Ui.Run(() => Program.ButtonForms[0].Buttons[0]);

                Ui.Run(() => button.PerformClick());
                // The click goes to the device, and the wait allows for the reply to colour the
                // button green.
                Ui.WaitFor(() => button.BackColor == Color.Green);

                dev.Send("ptt on");
                Ui.WaitFor(() => button.BackColor == Color.Red && button.Text == "Yagi");

                dev.Send("inhibit on");
                // With inhibit on, the track button turns Orange and shows the text Inhibit
                // instead of its name.
                Ui.WaitFor(() => button.BackColor == Color.Orange && button.Text == "Inhibit");

                dev.Send("ptt off");
                // Ending PTT brings back green and the name, although inhibit was never switched
                // off.
                Ui.WaitFor(() => button.BackColor == Color.Green && button.Text == "Yagi");
            }
        }

        [Fact]
        public void DragKeepsTopInXAndLeftInYForTheNextStart()
        {
            Setup();
            frmButtons panel = Show40();

            // HandleMouseMove, given the form's own handle as after a drag, writes the location
            // back into the group: Location (300, 150) becomes X 150 (top) and Y 300 (left), and
            // the next Show40 reads it back.
            Ui.Run(() => { panel.Location = new Point(300, 150); panel.HandleMouseMove(panel.Handle); });

            Assert.Equal(new Point(150, 300), new Point(panel.ButtonGroup.X, panel.ButtonGroup.Y));
            Assert.Equal(new Point(300, 150), Show40().Location);
        }

        [Fact]
        public void HotkeyMessageClicksTheButtonWithThatWindowsKey()
        {
            Setup();
            frmButtons panel = Show40();
            string clicked = "";
            // Every button appends its text on click, so the result shows which button the message
            // reached and that no other was clicked.
            Ui.Run(() => panel.Buttons.ForEach(b => b.Click += (s, e) => clicked += b.Text));

            // lParam carries the key code in the high 16 bits and the modifier flags in the low
            // 16, matching Dipole's WinCmdKey and WinCmdMod; WndProc is protected, hence
            // reflection.
            Message m = Ui.Run(() => Message.Create(panel.Handle, 0x0312, IntPtr.Zero, (IntPtr)(((int)Keys.F5 << 16) | (int)KeyModifiers.Control)));
            Ui.Invoke(panel, "WndProc", m);

            Assert.Equal("Dipole", clicked);
        }

        [Fact]
        public void TrayChangeBandSendsTheBandOrChangesPanelsWithNoDevice()
        {
            Setup();
            // With no device attached, the tray choice changes the panels itself: 40m shows 40m
            // and NONE, while NO BAND shows only NONE.
            SetBand("40m");
            Assert.Equal(new[] { "40m", "NONE" }, Panels());

            SetBand("NO BAND");
            Assert.Equal(new[] { "NONE" }, Panels());

            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                SetBand("20m");
                // With a device attached, the choice goes to the device, and the status band and
                // the panels change once it answers.
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20 && Panels().SequenceEqual(new[] { "20m", "NONE" }));

                // The device reports 40 before automatic mode is chosen; the wait checks that the
                // status ends at band 40 with AutoBand set.
                dev.Send("band 40");
                SetBand("Automatic - Device");
                Ui.WaitFor(() => Program.DeviceStatus.Band == 40 && Program.DeviceStatus.AutoBand);
            }
        }

        [Fact]
        public void BarsOpenFollowTheDeviceReopenAndClose()
        {
            Setup();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                dev.Send("station 2 band 20");
                dev.Send("station 2 tx on");
                Ui.Run(() =>
                {
                    // Attached is set directly, and the tray icon is given a menu of four items
                    // before the bar handlers run.
                    Program.DeviceStatus.Attached = true;
                    Program.TrayIcon.ContextMenuStrip = new ContextMenuStrip();
                    Program.TrayIcon.ContextMenuStrip.Items.AddRange(new[] { new ToolStripMenuItem(), new ToolStripMenuItem(), new ToolStripMenuItem(), new ToolStripMenuItem() });
                });
                Ui.WaitFor(() => Program.DeviceStatus.ActiveTX2);
                foreach (string bar in new[] { "ShowInfoBar", "ShowTXBar", "ShowStationsInfoBar" })
                    Ui.Invoke(typeof(Program), bar, new ToolStripMenuItem(), EventArgs.Empty);
                // Showing the TX bar records True under TXBarShown in Program.Registry.
                Assert.Equal("True", Program.Registry.GetValue("TXBarShown"));

                Ui.Invoke(Program.InfoBar, "interlockLabel_Click", null, EventArgs.Empty);
                Ui.WaitFor(() => Program.DeviceStatus.Interlock);
                // UpdateStatus repaints each bar from DeviceStatus: interlock green, TX2 red, and
                // a station 2 row on 20m with a red first label.
                Ui.Run(() => { Program.InfoBar.UpdateStatus(); Program.TXBar.UpdateStatus(); Program.StationsInfoBar.UpdateStatus(); });
                Assert.Equal(Color.Green, Ui.Run(() => Ui.Get<Label>(Program.InfoBar, "interlockLabel").BackColor));
                Assert.Equal(Color.Red, Ui.Run(() => Ui.Get<Label>(Program.TXBar, "tx2Label").BackColor));
                Control station = Ui.Run(() => Program.StationsInfoBar.Controls[0]);
                Assert.Equal("Station 2 20m Red", Ui.Run(() => string.Join(" ", station.Controls.Cast<Control>().Select(c => c.Text)) + " " + station.Controls[0].BackColor.Name));

                // Left open at the last start (the flag stays), a bar comes back with the next band.
                Ui.Run(() => { Program.TXBar.Close(); Program.TXBar = null; Program.ChangeBand(20, true); });
                Assert.True(Ui.Run(() => Program.TXBar != null && Program.TXBar.Visible));

                // Called again from the menu, the handler closes the bar, clears Program.TXBar and
                // stores False.
                Ui.Invoke(typeof(Program), "ShowTXBar", new ToolStripMenuItem(), EventArgs.Empty);
                Assert.Null(Program.TXBar);
                Assert.Equal("False", Program.Registry.GetValue("TXBarShown"));
            }
        }

        [Fact]
        public void AboutShowsProgramAndDeviceVersions()
        {
            Setup();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                Ui.Run(() => Program.MainWindow = new dxpMain());
                // Begin does not wait for the handler, which may not return while About is open;
                // Find then waits for the form to become visible.
                Ui.Begin(() => Ui.Invoke(Program.MainWindow, "aboutToolStripMenuItem_Click", null, EventArgs.Empty));
                dxpAbout about = Ui.Find<dxpAbout>();

                // dxpAbout.Form holds the open instance and is cleared when the form closes, as
                // the last wait checks.
                Assert.Same(about, dxpAbout.Form);
                Assert.Equal("Station Switching Controller Panel|Version " + typeof(dxpAbout).Assembly.GetName().Version + "|Device firmware: 2.4.1",
                    Ui.Run(() => string.Join("|", about.Controls.OfType<Label>().Select(l => l.Text))));

                Ui.Run(() => Ui.Get<System.Windows.Forms.Button>(about, "okButton").PerformClick());
                Ui.WaitFor(() => dxpAbout.Form == null);
            }
        }

        [Fact]
        public void TXStatesGiveTrackButtonsRedOrInhibitAndOthersGreen()
        {
            Setup(4);
            frmButtons panel = Show40();
            // look calls TXStates before reading, so each check reports "BackColor ForeColor Text"
            // per button for the current TX and inhibit state.
            Func<string> look = () => Ui.Run(() => { panel.TXStates(); return string.Join(", ", panel.Buttons.Select(b => b.BackColor.Name + " " + b.ForeColor.Name + " " + b.Text)); });
            Assert.Equal("SteelBlue White Yagi, SteelBlue White Dipole", look());

            yagi.TX = dipole.TX = true;
            Assert.Equal("Red White Yagi, Green White Dipole", look());

            Program.DeviceStatus.Inhibit = true;
            // Inhibit changes only the track button, which turns Orange with the text Inhibit.
            Assert.Equal("Orange White Inhibit, Green White Dipole", look());
        }
    }
}
