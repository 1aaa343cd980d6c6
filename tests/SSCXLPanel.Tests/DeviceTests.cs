using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Forms;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// Builds the smallest configuration the device tests need: one active top set named by the
        /// caller, holding one 40m group with one active button "A". Only the set name differs
        /// between calls, so a name is enough to tell two of these configurations apart.
        /// </summary>
        static Configuration Config(string name)
        {
            var button = new Configuration.Button { Active = true, Name = "A", KeyCmdKey = 3, PTTTack = 1 };
            var group = new Configuration.ButtonGroup { Bands = "40m", Buttons = new List<Configuration.Button> { button } };
            var set = new Configuration.ButtonSet { Name = name, Active = true, Orientation = true, Position = "Top", Size = 1, Groups = new List<Configuration.ButtonGroup> { group } };
            return new Configuration
            {
                ButtonSets = new List<Configuration.ButtonSet> { set },
                SplitSignals = new List<Configuration.SplitSignal>()
            };
        }

        // The device holds "Device set", the PC "PC set".
        static void DeviceHoldsAnother() => Ui.Run(() =>
        {
            // Save returns the configuration, so the saved copy becomes Program.Configuration
            // before it is uploaded. The PC set is saved only after the upload, so the file and
            // the device end up holding different configurations.
            Program.Configuration = Config("Device set").Save(Program.ConfigFile);
            Program.uploadCurrentConfigurationToDevice();
            Program.Configuration = Config("PC set").Save(Program.ConfigFile);
        });

        [Fact]
        public void StatusReadsConnectedOverUsbAndNotConnectedAfterUnplug()
        {
            Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("libptyioctl"), "run by tests/run (LD_PRELOAD)");
            Ui.Reset();
            using (var dev = StandIn.Start(usb: true))
            {
                var main = Ui.Run(() =>
                {
                    // The current device's connection is stopped before Program.SSCXLDevice is
                    // replaced, so the window built next finds only the USB device.
                    Program.SSCXLDevice.StopConnection();
                    Program.SSCXLDevice = new DeviceUSB();
                    return new dxpMain();
                });
                var status = Ui.Get<ToolStripMenuItem>(main, "statusToolStrip");
                Ui.WaitFor(() => status.Text == "CONNECTED");
                dev.Send("unplug");
                Ui.WaitFor(() => status.Text == "NOT CONNECTED");
            }
        }

        [Fact]
        public void TcpConnectionDialogConnectsAndUsbConnectionGoesBack()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                var main = Ui.Run(() => new dxpMain());
                // A single click handler serves both connection items, and it is handed the menu
                // item itself as sender, so the handler can tell them apart by the sender.
                Action<string> connection = item => Ui.Invoke(main, "ConnectionToolStripMenuItem_Click", Ui.Get<ToolStripMenuItem>(main, item), EventArgs.Empty);
                // The TCP item opens a modal dialog, so it is started with Begin, and the dialog
                // is then found and filled from the test thread.
                Ui.Begin(() => connection("tCPIPConnectionToolStripMenuItem"));
                var dialog = Ui.Find<dxpTCPConnection>();
                Ui.Run(() =>
                {
                    Ui.Get<TextEdit>(dialog, "txtIP").Text = "127.0.0.1";
                    Ui.Get<NumericUpDown>(dialog, "numPort").Value = dev.Port;
                    Ui.Get<SimpleButton>(dialog, "btnOK").PerformClick();
                });
                Ui.WaitFor(() => Program.SSCXLDevice is DeviceTCP && Program.SSCXLDevice.Attached);

                // The USB item is invoked directly and opens no dialog, so the device type can be
                // checked immediately afterwards.
                connection("uSBConnectionToolStripMenuItem");
                Assert.IsType<DeviceUSB>(Program.SSCXLDevice);
            }
        }

        [Fact]
        public void StartupCheckOffersTheDevicesConfigurationOnMismatch()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                DeviceHoldsAnother();

                // The first check finds the mismatch and asks a question that mentions
                // "different". Answering No must leave the PC file untouched.
                Ui.Begin(() => Program.CheckKonf());
                Assert.Contains("different", Ui.Answer("No"));
                Assert.Contains("PC set", Ui.Run(() => File.ReadAllText(Program.ConfigFile)));

                // Running the check a second time and answering Yes loads the device's
                // configuration into memory and also writes it to the configuration file.
                Ui.Begin(() => Program.CheckKonf());
                Ui.Answer("Yes");
                Ui.WaitFor(() => Program.Configuration.ButtonSets[0].Name == "Device set");
                Assert.Contains("Device set", File.ReadAllText(Program.ConfigFile));
            }
        }

        [Fact]
        public void SaveAndUploadSendsButtonsAndXmlToTheDevice()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                dev.Send("band 40");
                StandIn.Connect(dev);
                var main = Ui.Run(() =>
                {
                    // Each band numbers its own LED slots; a button on two bands takes one free on both.
                    Configuration config = Config("Set");
                    // Two more copies of the 40m group are added, set to 20m and then to 20m+60m,
                    // which gives three groups in the order 40m, 20m, 20m+60m.
                    foreach (string bands in new[] { "20m", "20m,60m" })
                    {
                        var more = Config("Set").ButtonSets[0].Groups[0];
                        more.Bands = bands;
                        config.ButtonSets[0].Groups.Add(more);
                    }
                    Program.Configuration = config.Save(Program.ConfigFile);
                    Program.MainWindow = new dxpMain();
                    Program.MainWindow.Show();
                    return Program.MainWindow;
                });
                // Save & upload closes the main window once it is done, so the null MainWindow is
                // the sign to wait for before checking the results.
                Ui.Begin(() => Ui.Invoke(main, "saveConfigurationToolStripMenuItem_Click", null, EventArgs.Empty));
                Ui.WaitFor(() => Program.MainWindow == null);

                Assert.Contains("LED=\"30\"", File.ReadAllText(Program.ConfigFile));
                // The expected LEDs trace as follows: the 40m group gets slot 30 on 40m, and the
                // 20m group gets slot 30 on 20m. The 20m+60m group needs a slot free on both
                // bands, and 30 is already taken on 20m, so it gets 31.
                Assert.Equal(new[] { "30", "30", "31" }, Ui.Run(() => Program.Configuration.ButtonSets[0].Groups.Select(it => it.Buttons[0].LED).ToArray()));
                // After the upload, the hash the device holds matches the PC configuration.
                Assert.True(Ui.Run(() => Program.SSCXLDevice.CheckHash()));

                // The button is on the device: a click on the panel presses it there, RX comes back.
                var panel = Ui.Run(() => Program.ButtonForms.Single());
                Ui.Run(() => panel.Buttons[0].PerformClick());
                Ui.WaitFor(() => panel.Buttons[0].Data.RX && panel.Buttons[0].BackColor == System.Drawing.Color.Green);
            }
        }

        [Fact]
        public void SaveAndUploadWithoutDeviceOnlySaves()
        {
            Ui.Reset();
            var main = Ui.Run(() => new dxpMain());
            Ui.Begin(() => Ui.Invoke(main, "saveConfigurationToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.Equal("Configuration saved!", Ui.Answer("OK"));
        }

        [Fact]
        public void GetConfigurationFromDeviceLoadsWindowAndPanels()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                dev.Send("band 40");
                StandIn.Connect(dev);
                DeviceHoldsAnother();
                var main = Ui.Run(() => Program.MainWindow = new dxpMain());

                // The handler is invoked directly and raises no question. Once it returns, both
                // the window's configuration and the panels show the device's set, and the
                // device's 40m band makes that set's single 40m panel appear.
                Ui.Invoke(main, "downloadXMLToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("Device set", Ui.Run(() => main.Configuration.ButtonSets[0].Name));
                Assert.Equal("Device set", Ui.Run(() => Program.ButtonForms.Single().ButtonGroup.Parent.Name));
            }
        }

        [Fact]
        public void DeviceSettingsShowDelayAndNetworkAndSaveTheDelay()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                var main = Ui.Run(() => new dxpMain());
                Ui.Begin(() => Ui.Invoke(main, "configurePTTDelayToolStripMenuItem_Click", null, EventArgs.Empty));
                var form = Ui.Find<dxpDeviceSettings>();
                Assert.Equal(50m, Ui.Run(() => Ui.Get<NumericUpDown>(form, "numDelay").Value));
                Assert.Equal("192.168.1.50", Ui.Run(() => Ui.Get<TextEdit>(form, "txtIP").Text));

                Ui.Run(() =>
                {
                    Ui.Get<NumericUpDown>(form, "numDelay").Value = 120;
                    Ui.Get<SimpleButton>(form, "btnSave").PerformClick();
                });
                // Saving writes the new delay to the device, and reading it back from the device
                // gives 120.
                Assert.Equal(120, Ui.Run(() => Program.SSCXLDevice.GetPTTDelay()));
            }
        }

        [Fact]
        public void BandFromTheDeviceChangesPanelsAndShowsBalloon()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                Ui.Run(() => Program.Configuration = Config("Set"));
                StandIn.Connect(dev);
                dev.Send("band 40");
                // The 40m band from the device opens the panel of the one 40m group and shows a
                // balloon form titled with the band.
                Ui.WaitFor(() => Program.ButtonForms.Count == 1);
                Ui.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Band has been changed to 40m"));
            }
        }

        [Fact]
        public void RepliesAreTakenApartFromPushedStates()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                // The device pushes its new state before it answers BAND.
                Ui.Run(() => Program.SSCXLDevice.SetBand(20));
                // The pushed band state arrives before the BAND reply, yet the next query still
                // receives its own answer, the delay of 50. The pushed state still updates
                // DeviceStatus.
                Assert.Equal(50, Ui.Run(() => Program.SSCXLDevice.GetPTTDelay()));
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20);
            }
        }

        [Fact]
        public void UnpluggedDeviceDetachesGivesNoHashAndReattachesWhenPlugged()
        {
            Ui.Reset();
            using (var dev = StandIn.Start())
            {
                StandIn.Connect(dev);
                Assert.False(Ui.Run(() => Program.SSCXLDevice.CheckHash()));
                dev.Send("unplug");
                Ui.WaitFor(() => !Program.SSCXLDevice.Attached);
                Assert.Null(Ui.Run(() => Program.SSCXLDevice.CheckHash()));
                dev.Send("plug");
                Ui.WaitFor(() => Program.SSCXLDevice.Attached);
            }
        }
    }
}
