/*
 * Starts the real Program.Main on the UI thread and checks the tray menu, the main window, and
 * that exit saves the configuration; a second test writes a band report from the main window.
 * StartProgram first removes the tray icon and the connection that Ui.Reset made. It then moves
 * the data folder to a new temp path through XDG_DATA_HOME and points the registry connection
 * values at loopback, restoring those values once Main returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;

namespace ZalveRex.SSCXL.Panel.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The data folder of the current start; ConfigFiles looks for the saved XML under it.
        /// </summary>
        static string dataHome;
        static readonly string[] connection = { "Connection", "TCP_IP", "TCP_Port" };

        /// <summary>Runs Program.Main on the UI thread with a new data folder and no device; set once it returns.</summary>
        static ManualResetEvent StartProgram()
        {
            Ui.Reset();
            // Main makes its own tray icon and device, so the ones made by Reset are disposed and
            // stopped first.
            Ui.Run(() => { Program.TrayIcon.Dispose(); Program.TrayIcon = null; Program.SSCXLDevice.StopConnection(); });
            dataHome = Path.Combine(Path.GetTempPath(), "sscxl-start-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\BRATALIN Signature\SSCXLPanel");
            // Previous values are kept; any that was null is deleted again afterwards rather than
            // set.
            object[] saved = connection.Select(name => key.GetValue(name)).ToArray();
            key.SetValue("Connection", "TCP");
            key.SetValue("TCP_IP", "127.0.0.1");
            key.SetValue("TCP_Port", 9, RegistryValueKind.DWord);
            var ended = new ManualResetEvent(false);
            Ui.Begin(() =>
            {
                // Main blocks in its message loop until the program exits, so it runs through
                // Begin. The finally restores the registry and signals ended even when Main
                // throws.
                try { Ui.Invoke(typeof(Program), "Main"); }
                finally
                {
                    for (int i = 0; i < connection.Length; i++)
                        if (saved[i] == null) key.DeleteValue(connection[i], false); else key.SetValue(connection[i], saved[i]);
                    ended.Set();
                }
            });
            // Main has finished starting once its tray icon has a menu.
            Ui.WaitFor(() => Program.TrayIcon != null && Program.TrayIcon.ContextMenuStrip != null);
            return ended;
        }

        static string[] ConfigFiles() => Directory.GetFiles(Path.Combine(dataHome, "BRATALIN Signature", "SSCXL Panel"), "*.xml");

        /// <summary>
        /// Ampersands are stripped because they mark mnemonics in menu text.
        /// </summary>
        static ToolStripItem MenuItem(string text) => Ui.Run(() => Program.TrayIcon.ContextMenuStrip.Items.Cast<ToolStripItem>().First(it => it.Text.Replace("&", "") == text));

        /// <summary>Program.Main runs once per process (its named mutex stays taken), so start and exit share one test.</summary>
        [Fact]
        public void StartShowsTrayAndWindowAndExitSavesTheConfiguration()
        {
            ManualResetEvent ended = StartProgram();

            Assert.True(Ui.Run(() => Program.TrayIcon.Visible));
            // The empty strings are the separators.
            Assert.Equal(new[] { "Configuration panel", "Show information bar", "Show TX bar", "Show active stations", "", "Change band", "", "About", "Exit panel" },
                Ui.Run(() => Program.TrayIcon.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(it => it.Text.Replace("&", "")).ToArray()));
            Assert.Single(ConfigFiles());
            Assert.True(Ui.Run(() => Program.MainWindow != null && Program.MainWindow.Visible));

            // Closed, the window comes back from a double-click on the tray icon.
            Ui.Run(() => Program.MainWindow.Close());
            Ui.WaitFor(() => Program.MainWindow == null);
            // OnDoubleClick is protected on NotifyIcon, so reflection raises the DoubleClick event
            // as the mouse would.
            Ui.Run(() => typeof(NotifyIcon).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Program.TrayIcon, new object[] { EventArgs.Empty }));
            Assert.True(Ui.Run(() => Program.MainWindow != null && Program.MainWindow.Visible));

            // Added just before exit, so finding Band="20m" in the file shows that the
            // configuration is written at exit.
            Ui.Run(() => Program.Configuration.SplitSignals.Add(new Configuration.SplitSignal { Band = "20m", Line = "A" }));
            Ui.Run(() => ((ToolStripMenuItem)MenuItem("Exit panel")).PerformClick());

            // Set only after Main has returned.
            Assert.True(ended.WaitOne(5000));
            Assert.Contains("Band=\"20m\"", File.ReadAllText(ConfigFiles().Single()));
        }

        [Fact]
        public void BandReportListsTheSetsOfTheBandInNotepad()
        {
            Ui.Reset();
            var config = Program.Configuration;
            // Only this set has a 20m group, and the 80m set is left out of the report.
            // Orientation true prints as HORIZONTAL, Size 1 as NORMAL and PTTTack 1 as PTT Track.
            config.ButtonSets.Add(new Configuration.ButtonSet { Name = "Antennas", Orientation = true, Position = "Top", Size = 1, Active = true,
                Groups = new List<Configuration.ButtonGroup> { new Configuration.ButtonGroup { Bands = "20m,40m",
                    Buttons = new List<Configuration.Button> { new Configuration.Button { Name = "Yagi", KeyCmd = "3", KeyCmdKey = 3, LED = "05", PTTTack = 1 } } } } });
            config.ButtonSets.Add(new Configuration.ButtonSet { Name = "Other", Position = "Left", Size = 1.2M,
                Groups = new List<Configuration.ButtonGroup> { new Configuration.ButtonGroup { Bands = "80m", Buttons = new List<Configuration.Button>() } } });
            config.Save(Program.ConfigFile);
            string report = Path.Combine(Path.GetTempPath(), "20m Band report.txt");
            // Deleted first so the text read below comes from this click.
            File.Delete(report);

            Ui.Run(() => Program.MainWindow = new dxpMain());
            ToolStripMenuItem band20 = Ui.Get<ToolStripMenuItem>(Program.MainWindow, "report20mToolStripMenuItem");
            Ui.Run(() => band20.PerformClick());

            Assert.Equal(string.Join(Environment.NewLine, "BAND 20m", "", "GROUP: Antennas - Orientation HORIZONTAL, Header position TOP, Panel size NORMAL",
                "Yagi - Keyboard Key '3', LED M6, PTT Track", "", ""), File.ReadAllText(report));
        }
    }
}
