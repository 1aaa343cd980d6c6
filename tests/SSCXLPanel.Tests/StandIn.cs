/*
 * Starts the device.py script with python3 on a free loopback port, optionally with --usb, and
 * queues each line it writes to standard output. The constructor waits for a line starting with
 * ready. Each Send writes one line to the script's input and waits for a line starting with ok, so
 * answers are consumed in the order they were asked for. Connect points Program at the process
 * over TCP, and Dispose ends the process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZalveRex.SSCXL.Panel.Classes;

namespace ZalveRex.SSCXL.Panel.Tests
{
    /// <summary>
    /// Runs the device stand-in (stubs/device/device.py) on a free loopback port for one test;
    /// Send types a hardware event on its standard input and returns once the device has applied it.
    /// </summary>
    public class StandIn : IDisposable
    {
        readonly Process process;
        readonly BlockingCollection<string> output = new BlockingCollection<string>();

        public int Port { get; private set; }

        StandIn(int port, bool usb)
        {
            Port = port;
            string dir = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "device", "device.py")))
                dir = Path.GetDirectoryName(dir);
            // -u turns off Python's output buffering, so each answer reaches the line reader as
            // soon as it is printed.
            process = Process.Start(new ProcessStartInfo("python3", "-u stubs/device/device.py --port " + port + (usb ? " --usb" : ""))
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Add(e.Data); };
            process.BeginOutputReadLine();
            Expect("ready");
        }

        public static StandIn Start(bool usb = false)
        {
            // Port 0 lets the system choose a free port; the listener is stopped again so the
            // script can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new StandIn(port, usb);
        }

        public void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
            Expect("ok");
        }

        void Expect(string word)
        {
            string line;
            // Fails the test if no line arrives within 5 seconds; StartsWith lets an answer carry
            // more text after its word.
            Assert.True(output.TryTake(out line, 5000), "device stand-in did not answer");
            Assert.StartsWith(word, line);
        }

        /// <summary>
        /// Points the program at the stand-in over TCP and waits until the new device is attached.
        /// </summary>
        public static void Connect(StandIn dev)
        {
            Ui.Run(() =>
            {
                Program.Configuration.TCP_IP = "127.0.0.1";
                Program.Configuration.TCP_Port = dev.Port;
                // The old connection is stopped before the new DeviceTCP is made, so only the new
                // one talks to the process.
                Program.SSCXLDevice.StopConnection();
                Program.SSCXLDevice = new DeviceTCP();
            });
            Ui.WaitFor(() => Program.SSCXLDevice.Attached);
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.Close();
                // Closing standard input lets the script end by itself; it is killed after 3
                // seconds, and InvalidOperationException from a process already gone is ignored.
                if (!process.WaitForExit(3000)) process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
