using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;
using ZalveRex.SSCXL.Panel.Forms;
using Config = ZalveRex.SSCXL.Panel.Classes.Configuration;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class FlexTests : IDisposable
    {
        /// <summary>No radio session stays open (and port 4992 bound) for the tests that follow.</summary>
        public void Dispose() => Ui.Run(() => { Program.Registry.DeleteValue("FlexRadio", false); Program.InitializeFlex(); });

        /// <summary>A radio's announcement, as the FlexLib stand-in hears it.</summary>
        static void Radio(string text)
        {
            using (var udp = new UdpClient())
            {
                // Announcements are plain text of "key=value" pairs. The tests always send serial
                // and freq, and sometimes model and nickname.
                byte[] data = Encoding.ASCII.GetBytes(text);
                udp.Send(data, data.Length, "127.0.0.1", 4992);
            }
        }

        /// <summary>Fresh state and the device stand-in attached.</summary>
        static StandIn Start()
        {
            Ui.Reset();
            var dev = StandIn.Start();
            StandIn.Connect(dev);
            // DeviceStatus learns of the attachment only through Poll, so it is called before any
            // band is expected to reach the device.
            Poll();
            return dev;
        }

        /// <summary>What Main's 100 ms status timer does with the device's state.</summary>
        static void Poll() => Ui.Run(() => Program.DeviceStatus.Attached = Program.SSCXLDevice.Attached);

        /// <summary>The stored radio at program start: Main calls InitializeFlex.</summary>
        static void Track(string freq)
        {
            // The serial is stored before InitializeFlex runs, so the first announcement carrying
            // that serial creates the slice.
            Ui.Run(() => { Program.Registry.SetValue("FlexRadio", "1234"); Program.InitializeFlex(); });
            Radio("serial=1234 freq=" + freq);
            Ui.WaitFor(() => Program.FlexRadioSlice != null);
        }

        /// <summary>Tray menu Change band > Automatic - FlexRadio.</summary>
        static void Automatic() => Ui.Invoke(typeof(Program), "SetBand", new ToolStripMenuItem("Automatic - FlexRadio"), EventArgs.Empty);

        /// <summary>Connection > FlexRadio Systems; radios announce while it is open.</summary>
        static dxpSetFlex Open(params string[] radios)
        {
            Ui.Run(() => { if (Program.MainWindow == null) (Program.MainWindow = new dxpMain()).Show(); });
            Ui.Begin(() => Ui.Invoke(Program.MainWindow, "flexRadioSystemsToolStripMenuItem_Click", null, EventArgs.Empty));
            var dialog = Ui.Find<dxpSetFlex>();
            foreach (string radio in radios)
                Radio(radio);
            // The list holds one entry more than the radios announced here, the None choice.
            // Waiting for more than radios.Length entries therefore waits until an announcement
            // has arrived.
            Ui.WaitFor(() => Ui.Get<ListBox>(dialog, "listRadios").Items.Count > radios.Length);
            return dialog;
        }

        static void Choose(dxpSetFlex dialog, string entry) => Ui.Run(() =>
        {
            var list = Ui.Get<ListBox>(dialog, "listRadios");
            // The entry is matched by a substring. A radio with model and nickname lists as
            // "FLEX-6600 Shack (2222)", and one without them lists as "(1234)".
            list.SelectedIndex = list.Items.Cast<string>().ToList().FindIndex(it => it.Contains(entry));
            Ui.Get<SimpleButton>(dialog, "btnOK").PerformClick();
        });

        [Fact]
        public void ChoosingARadioInTheDialogStartsTracking()
        {
            using (var dev = Start())
            {
                Choose(Open("serial=1111 freq=3.6", "serial=2222 freq=14.074 model=FLEX-6600 nickname=Shack"), "FLEX-6600 Shack (2222)");
                Ui.WaitFor(() => Program.FlexRadioSlice != null);

                Assert.Equal("2222", Program.Registry.GetValue("FlexRadio"));
                Assert.Equal("2222", Ui.Run(() => Program.FlexRadio.Serial));
                Automatic();
                // Once automatic mode is on, freq 14.074 sets the device to band 20.
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20);
            }
        }

        [Fact]
        public void SliceFrequencySetsTheDeviceBandAndPanelsFollow()
        {
            using (var dev = Start())
            {
                Ui.Run(() => Program.Configuration.ButtonSets.Add(new Config.ButtonSet { Name = "Set", Active = true, Orientation = true, Position = "Top", Size = 1M,
                    Groups = new List<Config.ButtonGroup> { new Config.ButtonGroup { Bands = "40m", Buttons = new List<Config.Button> { new Config.Button { Active = true, Name = "Beam", KeyCmdKey = 1 } } } } }));
                dev.Send("band 80");
                Ui.WaitFor(() => Program.DeviceStatus.Band == 80);
                Track("14.074");
                Automatic();
                // The only set is for 40m, so band 20 opens no panel, while 7.1 gives band 40 and
                // opens one panel.
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20 && Program.ButtonForms.Count == 0);

                Radio("serial=1234 freq=7.1");
                Ui.WaitFor(() => Program.DeviceStatus.Band == 40 && Program.ButtonForms.Count == 1);

                // 111: the device follows its own band input again
                Radio("serial=1234 freq=7.5");
                // The 80 here is the device's own band input, set at the start with "band 80".
                Ui.WaitFor(() => Program.DeviceStatus.Band == 80 && Program.ButtonForms.Count == 0);
            }
        }

        [Fact]
        public void ChoosingNoneStopsTrackingAndARadioCanBeChosenAgain()
        {
            using (var dev = Start())
            {
                Choose(Open("serial=1234 freq=14.074"), "(1234)");
                Ui.WaitFor(() => Program.FlexRadioSlice != null);
                Automatic();
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20);

                Choose(Open("serial=1234 freq=14.074"), "None");
                // Choosing None both clears the stored serial and drops the slice.
                Assert.Null(Program.Registry.GetValue("FlexRadio"));
                Assert.Null(Program.FlexRadioSlice);
                Radio("serial=1234 freq=7.1");
                // The test waits a fixed time, because what it checks is that nothing changes:
                // band 20 stays.
                Ui.Wait(500);
                Assert.Equal(20, Program.DeviceStatus.Band);

                // the band is still set by the PC, so the new slice sets it at once
                Choose(Open("serial=1234 freq=7.1"), "(1234)");
                Ui.WaitFor(() => Program.DeviceStatus.Band == 40);
            }
        }

        [Fact]
        public void ReplugTellsTheDeviceTheRadiosCurrentBand()
        {
            using (var dev = Start())
            {
                Track("14.074");
                Automatic();
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20);

                dev.Send("unplug");
                Ui.WaitFor(() => !Program.SSCXLDevice.Attached);
                // Polling while detached lets DeviceStatus see the unplug, so the later Poll after
                // the replug is seen as a new attachment.
                Poll();
                Radio("serial=1234 freq=7.1");
                Ui.WaitFor(() => Program.FlexRadioSlice.Freq == 7.1);

                dev.Send("plug");
                Ui.WaitFor(() => Program.SSCXLDevice.Attached, 10000);
                Poll();
                // The radio moved to 7.1 while the device was unplugged, and after the replug the
                // device is told band 40.
                Ui.WaitFor(() => Program.DeviceStatus.Band == 40);
            }
        }

        [Fact]
        public void BandEdgesBelongToTheBandAndGapsSendAutomatic()
        {
            using (var dev = Start())
            {
                dev.Send("band 80");
                Ui.WaitFor(() => Program.DeviceStatus.Band == 80);
                Track("14.074");
                Automatic();
                Ui.WaitFor(() => Program.DeviceStatus.Band == 20);

                // Each pair is a frequency and the band it should give. 7.0, 7.3, 14.45, 52.0 and
                // 1.8 fall inside bands. 7.31 and 1.79 fall in gaps, so the device goes back to
                // its own band input, 80.
                foreach (var step in new[] { Tuple.Create("7.0", 40), Tuple.Create("14.45", 20), Tuple.Create("7.3", 40),
                    Tuple.Create("7.31", 80), Tuple.Create("52.0", 6), Tuple.Create("1.8", 160), Tuple.Create("1.79", 80) })
                {
                    Radio("serial=1234 freq=" + step.Item1);
                    Ui.WaitFor(() => Program.DeviceStatus.Band == step.Item2);
                }
            }
        }

        [Fact]
        public void DialogPreselectsTheStoredRadioAndCancelKeepsIt()
        {
            using (var dev = Start())
            {
                Track("14.074");
                var dialog = Open("serial=5678 freq=7.1");
                // The stored radio 1234, the new 5678 and the None entry make three. Open's own
                // wait can end before 5678 arrives.
                Ui.WaitFor(() => Ui.Get<ListBox>(dialog, "listRadios").Items.Count == 3);

                Assert.Equal("(1234)", Ui.Run(() => Ui.Get<ListBox>(dialog, "listRadios").SelectedItem));
                Ui.Run(() => Ui.Get<SimpleButton>(dialog, "btnCancel").PerformClick());
                Ui.WaitFor(() => !dialog.Visible);
                // Cancel leaves both the stored serial and the running slice as they were.
                Assert.Equal("1234", Program.Registry.GetValue("FlexRadio"));
                Assert.NotNull(Program.FlexRadioSlice);
            }
        }
    }
}
