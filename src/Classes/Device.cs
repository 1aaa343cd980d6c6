namespace ZalveRex.SSCXL.Panel.Classes
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using ZalveRex.SSCXL.Panel.Forms;
    using ZalveRex.SSCXL.Panel.Interfaces;

    /// <summary>
    /// The device protocol, the same over USB and TCP/IP; the subclasses only open the stream. Both
    /// sides send UTF-8 text lines of tab-separated fields. A request "COMMAND\tfield..." is answered
    /// by one line "OK\tCOMMAND\tresult..." or "ERR\tCOMMAND\treason"; at any time in between the
    /// device pushes its state as "*STATE\tkey=value...", on every change and once a second. A
    /// reader thread splits the two, keeps Attached current and reconnects by itself.
    /// </summary>
    public abstract class Device : IDevice
    {
        protected const int ReplyTimeout = 1500;
        /// <summary>
        /// The device pushes its state once a second, so a silent line for this long is a lost device.
        /// </summary>
        protected const int KeepAliveTimeout = 3000;

        private readonly SynchronizationContext ui;
        private readonly object requestSync = new object();
        private readonly object streamSync = new object();
        private readonly BlockingCollection<string[]> replies = new BlockingCollection<string[]>();
        private volatile Thread reader;
        private volatile Stream stream;
        private LineReader lines;
        private volatile bool attached;
        private string firmwareVersion;

        /// <summary>
        /// Runs on the UI thread, where pushed states are applied; the first connection attempt is
        /// made at once, so Attached is known when the constructor returns.
        /// </summary>
        protected Device()
        {
            ui = new WindowsFormsSynchronizationContext();
            StartConnection();
        }

        public bool Attached
        {
            get { return attached; }
        }

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
        }

        /// <summary>
        /// The open streams on which the device may answer; the first that answers the identify
        /// request is used, the others are closed.
        /// </summary>
        protected abstract IEnumerable<Stream> OpenStreams();

        #region connection

        public void StartConnection()
        {
            StopConnection();
            Thread thread = new Thread(Run) { IsBackground = true, Name = "Device reader" };
            reader = thread;
            Connect(thread);
            thread.Start();
        }

        public void StopConnection()
        {
            Stream current;
            lock (streamSync)
            {
                reader = null;
                current = stream;
            }
            if (current != null)
                Disconnect(current);
        }

        private bool Connect(Thread owner)
        {
            try
            {
                foreach (Stream candidate in OpenStreams())
                {
                    LineReader answered = Identify(candidate);
                    if (answered == null)
                        continue;
                    lock (streamSync)
                    {
                        // A StopConnection or StartConnection in the meantime made this reader stale.
                        if (reader != owner)
                        {
                            candidate.Close();
                            return false;
                        }
                        stream = candidate;
                        lines = answered;
                        attached = true;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        private void Disconnect(Stream old)
        {
            lock (streamSync)
            {
                if (stream == old)
                {
                    stream = null;
                    attached = false;
                }
            }
            try
            {
                old.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The reader that goes on reading the stream when the device answered on it, else null
        /// (and the stream is closed).
        /// </summary>
        private LineReader Identify(Stream candidate)
        {
            try
            {
                Write(candidate, "ID");
                LineReader answered = new LineReader(candidate);
                DateTime end = DateTime.Now.AddMilliseconds(ReplyTimeout);
                string line;
                while (DateTime.Now < end && (line = answered.ReadLine()) != null)
                {
                    if (line == "OK\tID\tSSCXL")
                        return answered;
                    // The device pushes its state as soon as the line opens.
                    if (line.StartsWith("*STATE\t"))
                        PostState(line.Split('\t'));
                }
            }
            catch (Exception)
            {
            }
            candidate.Close();
            return null;
        }

        private void Run()
        {
            Thread self = Thread.CurrentThread;
            while (reader == self)
            {
                Stream current;
                LineReader currentLines;
                lock (streamSync)
                {
                    current = stream;
                    currentLines = lines;
                }
                if (current == null)
                {
                    if (!Connect(self))
                        Thread.Sleep(1000);
                    continue;
                }

                try
                {
                    string line;
                    while ((line = currentLines.ReadLine()) != null)
                    {
                        string[] fields = line.Split('\t');
                        if (fields[0] == "*STATE")
                            PostState(fields);
                        else
                            replies.Add(fields);
                    }
                }
                catch (Exception)
                {
                    // A read timeout (no keep-alive), a closed port or a closed connection.
                }
                Disconnect(current);
            }
        }

        private static void Write(Stream target, string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            target.Write(bytes, 0, bytes.Length);
            target.Flush();
        }

        /// <summary>
        /// Sends one request and waits for its reply; null when detached, on no answer in time or
        /// on ERR. Late replies to earlier requests are dropped.
        /// </summary>
        private string[] Request(params object[] fields)
        {
            lock (requestSync)
            {
                Stream current = stream;
                if (current == null)
                    return null;

                string[] reply;
                while (replies.TryTake(out reply))
                {
                }

                string command = fields[0].ToString();
                try
                {
                    Write(current, string.Join("\t", fields));
                }
                catch (Exception)
                {
                    return null;
                }

                DateTime end = DateTime.Now.AddMilliseconds(ReplyTimeout);
                while (replies.TryTake(out reply, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
                {
                    if (reply.Length > 1 && reply[1] == command)
                        return reply[0] == "OK" ? reply : null;
                }
                return null;
            }
        }

        private void PostState(string[] fields)
        {
            Dictionary<string, string> state = new Dictionary<string, string>();
            foreach (string field in fields.Skip(1))
            {
                int split = field.IndexOf('=');
                if (split > 0)
                    state[field.Substring(0, split)] = field.Substring(split + 1);
            }
            ui.Post(delegate { ApplyState(state); }, null);
        }

        /// <summary>
        /// On the UI thread. A device that has been replaced applies nothing; neither is anything
        /// applied before Main has made the tray icon (ChangeBand shows its balloon there), the next
        /// push brings the state again.
        /// </summary>
        private void ApplyState(Dictionary<string, string> state)
        {
            if (Program.SSCXLDevice != this || Program.TrayIcon == null)
                return;

            Program.DeviceData status = Program.DeviceStatus;

            int band = int.Parse(state["band"]);
            int? newBand = band == 0 ? null : (int?)band;
            // ChangeBand rebuilds the panels only for a new band; called on every push, it also reopens
            // the bars that were left open once the device is attached.
            Program.ChangeBand(newBand);

            status.PTT = state["ptt"] == "1";
            status.Inhibit = state["inhibit"] == "1";
            status.Interlock = state["interlock"] == "1";
            status.Priority = short.Parse(state["priority"]);
            status.InBandMode = state["inband"] == "1";
            status.IsServer = state["server"] == "1";
            status.AutoIP = state["autoip"] == "1";
            status.IP_Address = state["ip"];
            status.DeviceGroup = short.Parse(state["group"]);
            status.DeviceNo = short.Parse(state["no"]);

            string[] active = state["active"].Split(',');
            string[] bands = state["bands"].Split(',');
            for (int i = 0; i < 6; i++)
            {
                status.GetType().GetProperty("ActiveTX" + (i + 1)).SetValue(status, active[i] == "1", null);
                status.GetType().GetProperty("BandTX" + (i + 1)).SetValue(status, byte.Parse(bands[i]), null);
            }

            // The device reports the keypad keys whose buttons are selected (RX) and transmitting (TX)
            // on its current band.
            string[] rx = state["rx"].Split(',');
            string[] tx = state["tx"].Split(',');
            foreach (frmButtons form in Program.ButtonForms)
            {
                foreach (Controls.Button b in form.Buttons)
                {
                    b.Data.RX = rx.Contains(b.Data.KeyCmdKey.ToString());
                    b.Data.TX = tx.Contains(b.Data.KeyCmdKey.ToString());
                }
                // While transmitting, TXStates shows the transmitting buttons over the selection.
                form.RXStates();
                if (status.PTT)
                    form.TXStates();
            }
        }

        /// <summary>
        /// Reads lines from a stream through its own buffer.
        /// </summary>
        private class LineReader
        {
            private readonly Stream source;
            private readonly byte[] buffer = new byte[4096];
            private int position, length;

            public LineReader(Stream source)
            {
                this.source = source;
            }

            /// <summary>
            /// Null at the end of the stream.
            /// </summary>
            public string ReadLine()
            {
                MemoryStream line = new MemoryStream();
                while (true)
                {
                    if (position == length)
                    {
                        length = source.Read(buffer, 0, buffer.Length);
                        position = 0;
                        if (length <= 0)
                            return null;
                    }
                    byte next = buffer[position++];
                    if (next == '\n')
                        return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
                    line.WriteByte(next);
                }
            }
        }

        #endregion

        #region buttons

        public void ClearButtons(byte number)
        {
            Request("CLEAR", number);
        }

        /// <summary>
        /// Sends what the device acts on: the set number, the band, the keypad key, the LED, the
        /// relay outputs, toggle, PTT track and name. The upload's step number is not needed.
        /// </summary>
        public bool SetButton(string group, string band, Configuration.Button button, int no)
        {
            return Request("BUTTON", group, band.Trim(), button.KeyCmdKey, ExtractLed(button.LED), button.RelayBoard,
                button.RelayNo, button.RelayMb, button.ToggleTrack, button.PTTTack, button.Name) != null;
        }

        /// <summary>
        /// The device acts as if the button's keypad key was pressed, and pushes the new RX/TX.
        /// </summary>
        public void PushButton(Configuration.Button button)
        {
            Request("PUSH", button.KeyCmdKey);
        }

        public void SetSplitSignals(Configuration configuration)
        {
            Request("SPLITS");
            foreach (Configuration.SplitSignal split in configuration.SplitSignals)
                Request("SPLIT", split.Band, split.Line, split.RelayNo, split.RelayMb);
        }

        /// <summary>
        /// The LED is two hex digits, for example "30" gives 0x30 and "05" (M6) gives 5; no LED gives 0.
        /// </summary>
        public byte ExtractLed(string led)
        {
            return string.IsNullOrEmpty(led) ? (byte)0 : Convert.ToByte(led, 16);
        }

        #endregion

        #region configuration

        /// <summary>
        /// Detached, nothing is uploaded and true is returned. Attached, the upload window sends the
        /// split signals and buttons, and then the configuration XML is sent.
        /// </summary>
        public bool UploadToDevice(Configuration configuration)
        {
            if (!Attached)
                return true;

            using (dxpUpload upload = new dxpUpload(configuration))
                upload.ShowDialog();
            return Program.uploadCurrentConfigurationToDevice();
        }

        public void UploadToDeviceStartup(Configuration configuration)
        {
            UploadToDevice(configuration);
        }

        /// <summary>
        /// Stores the compressed XML on the device with the hash of the plain XML, which CheckHash
        /// compares.
        /// </summary>
        public bool UploadXMLToDevice(byte[] configuration)
        {
            return Request("XML", Hash(Program.DecompressBytes(configuration)), Convert.ToBase64String(configuration)) != null;
        }

        /// <summary>
        /// The plain XML the device holds (empty when it holds none); null on no answer.
        /// </summary>
        public byte[] DownloadXMLFromDevice()
        {
            string[] reply = Request("GETXML");
            if (reply == null)
                return null;
            return reply[2] == "" ? new byte[0] : Program.DecompressBytes(Convert.FromBase64String(reply[2]));
        }

        public bool? CheckHash()
        {
            if (!Attached)
                return null;

            string[] reply = Request("HASH");
            if (reply == null)
                return null;
            return reply[2] == Hash(Encoding.UTF8.GetBytes(Program.Configuration.GetXML()));
        }

        private static string Hash(byte[] xml)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(xml)).Replace("-", "");
        }

        #endregion

        #region settings

        public int? GetPTTDelay()
        {
            string[] reply = Request("GETDELAY");
            return reply == null ? null : (int?)int.Parse(reply[2]);
        }

        public bool SetPTTDelay(int delay)
        {
            return Request("SETDELAY", delay) != null;
        }

        public DeviceIP GetIP()
        {
            string[] reply = Request("GETIP");
            if (reply == null)
                return null;
            return new DeviceIP
            {
                Automatic = reply[2] == "1",
                IP = reply[3],
                Mask = reply[4],
                Gateway = reply[5],
                DNS1 = reply[6],
                DNS2 = reply[7],
                Master = reply[8]
            };
        }

        /// <summary>
        /// 111 is automatic band: the device follows its own band input again.
        /// </summary>
        public void SetBand(int bandID)
        {
            Request("BAND", bandID);
        }

        public void InterlockToggle()
        {
            Request("INTERLOCK");
        }

        public void PriorityToggle()
        {
            Request("PRIORITY");
        }

        public void InBandToggle()
        {
            Request("INBAND");
        }

        public void ReadFirmwareVersion()
        {
            string[] reply = Request("VERSION");
            firmwareVersion = reply == null ? null : reply[2];
        }

        #endregion
    }
}
