// Stands in for FlexRadio's FlexLib API, which is not available here. Radios are found from text
// datagrams on loopback UDP port 4992, one per announcement, of key=value pairs such as
// "serial=1234 freq=14.074 model=FLEX-6600 nickname=Shack" (serial required, freq in MHz).
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Flex.Smoothlake.FlexLib
{
    public delegate void RadioAddedEventHandler(Radio radio);

    public delegate void SliceAddedEventHandler(Slice slice);

    public static class API
    {
        private static UdpClient _listener;

        public static event RadioAddedEventHandler RadioAdded;

        public static bool Initialized { get; private set; }

        /// <summary>
        /// Replaced, never changed in place, so a caller can walk it while radios are being found.
        /// </summary>
        public static List<Radio> RadioList { get; private set; } = new List<Radio>();

        /// <summary>
        /// Starts discovery: radios are added and their frequencies followed on a background
        /// thread, which also raises the events.
        /// </summary>
        public static void Init()
        {
            UdpClient listener = new UdpClient();
            listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Client.Bind(new IPEndPoint(IPAddress.Loopback, 4992));
            _listener = listener;
            Initialized = true;

            Thread thread = new Thread(() => Listen(listener)) { IsBackground = true, Name = "FlexLib discovery" };
            thread.Start();
        }

        public static void CloseSession()
        {
            if (_listener != null)
                _listener.Close();
            _listener = null;
            RadioList = new List<Radio>();
            Initialized = false;
        }

        private static void Listen(UdpClient listener)
        {
            while (true)
            {
                byte[] data;
                try
                {
                    IPEndPoint from = null;
                    data = listener.Receive(ref from);
                }
                catch
                {
                    // closed by CloseSession
                    return;
                }

                if (listener != _listener)
                    return;

                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (string pair in Encoding.ASCII.GetString(data).Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        values[pair.Substring(0, eq).ToLowerInvariant()] = pair.Substring(eq + 1);
                }

                string serial;
                if (!values.TryGetValue("serial", out serial))
                    continue;

                Radio radio = RadioList.Find(it => it.Serial == serial);
                bool added = radio == null;
                if (added)
                    radio = new Radio(serial);

                string value;
                if (values.TryGetValue("model", out value))
                    radio.Model = value;
                if (values.TryGetValue("nickname", out value))
                    radio.Nickname = value;
                double freq;
                if (values.TryGetValue("freq", out value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out freq))
                    radio.Tune(freq);

                if (added)
                {
                    RadioList = new List<Radio>(RadioList) { radio };
                    RadioAddedEventHandler handler = RadioAdded;
                    if (handler != null)
                        handler(radio);
                }
            }
        }
    }

    public class Radio
    {
        private double _freq;
        private bool _connected;

        internal Radio(string serial)
        {
            Serial = serial;
        }

        public event SliceAddedEventHandler SliceAdded;

        public string Serial { get; private set; }

        public string Model { get; internal set; }

        public string Nickname { get; internal set; }

        public Slice ActiveSlice { get; private set; }

        /// <summary>
        /// Opens slice 0 at the last frequency heard and makes it the active slice.
        /// </summary>
        public void Connect()
        {
            // No connection is made in this stub: the slice is created and SliceAdded is raised at
            // once on the calling thread, whereas FlexLib connects to the radio over the network
            // and adds slices as the radio reports them.
            _connected = true;
            ActiveSlice = new Slice { Freq = _freq };

            SliceAddedEventHandler handler = SliceAdded;
            if (handler != null)
                handler(ActiveSlice);
        }

        public void Disconnect()
        {
            _connected = false;
            ActiveSlice = null;
        }

        internal void Tune(double freq)
        {
            _freq = freq;
            Slice slice = ActiveSlice;
            if (_connected && slice != null)
                slice.Freq = freq;
        }
    }

    public class Slice : INotifyPropertyChanged
    {
        private double _freq;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The slice frequency in MHz.
        /// </summary>
        public double Freq
        {
            get { return _freq; }
            // The setter is internal in this stub, so only discovery datagrams change the
            // frequency; in FlexLib, Slice.Freq can be set by the caller to tune the slice.
            internal set
            {
                if (_freq == value)
                    return;

                _freq = value;

                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("Freq"));
            }
        }
    }
}
