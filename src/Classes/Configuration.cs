/*
 * Holds the panel's settings, a list of button sets (each made of button groups that hold buttons)
 * plus a list of split signals, and moves them to and from XML with XmlSerializer. Load reads a
 * file; on any failure it builds an empty configuration and writes it to Program.ConfigFile. Save
 * writes to a given path, and GetXML returns the same XML as a string. The two key checks walk
 * every set, group and button, and read Button.Parent and ButtonGroup.BandsArr. Parent is
 * XmlIgnore, so it must be assigned on the button being checked before either check is called.
 */
namespace ZalveRex.SSCXL.Panel.Classes
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    #endregion

    public class Configuration
    {
        #region Properties

        /// <summary>
        /// Backing fields for connection settings. Their properties are XmlIgnore, so these values
        /// are never written to the file and come back null or 0 after Load.
        /// </summary>
        private String _Connection;
        private String _TCP_IP;
        private Int32 _TCP_Port;

        [XmlIgnore]
        public String Connection { get { return _Connection; } set { _Connection = value; } }
        [XmlIgnore]
        public String TCP_IP { get { return _TCP_IP; } set { _TCP_IP = value; } }
        [XmlIgnore]
        public Int32 TCP_Port { get { return _TCP_Port; } set { _TCP_Port = value; } }

        /// <summary>
        /// IsKeyCmdUsed and IsWinCmdUsed iterate this list and each group's Buttons without null
        /// checks, so both lists need to exist before either check runs.
        /// </summary>
        private List<ButtonSet> _ButtonSets;
        [XmlArray]
        public List<ButtonSet> ButtonSets { get { return _ButtonSets; } set { _ButtonSets = value; } }

        private List<SplitSignal> _SplitSignals;
        [XmlArray]
        public List<SplitSignal> SplitSignals { get { return _SplitSignals; } set { _SplitSignals = value; } }

        #endregion
        #region Load/Save
        /// <summary>
        /// Any exception while opening or deserializing, such as a missing file or malformed XML,
        /// falls into the catch block. That block returns a fresh configuration with empty lists
        /// rather than null lists.
        /// </summary>
        public static Configuration Load(String fileName)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName);
                XmlSerializer deserializer = new XmlSerializer(typeof(Configuration));
                Configuration cfg = (Configuration)deserializer.Deserialize(sr);
                // Closed explicitly because there is no using block; the catch closes it too if
                // deserializing threw after the reader opened.
                sr.Close();
                return cfg;
            }
            catch 
            {
                #region If no config exists
                if (sr != null) sr.Close();
                Configuration config = new Configuration();

                config.ButtonSets = new List<ButtonSet>();
                config.SplitSignals = new List<SplitSignal>();

                // The fallback is written to Program.ConfigFile, and the path is not taken from
                // fileName.
                config.Save(Program.ConfigFile);
                return config;
                #endregion
            }
        }

        /// <summary>
        /// Errors are shown in a message box, with message and stack trace, and are not rethrown.
        /// It returns this in both cases, so the result does not tell a caller whether the write
        /// succeeded.
        /// </summary>
        public Configuration Save(String fileName)
        {
            try
            {
                // Creates the folder chain first so StreamWriter does not fail on a missing
                // directory. CreateDirectory does nothing when the folder already exists.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
                XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
                using (TextWriter tw = new StreamWriter(fileName))
                    serializer.Serialize(tw, this);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message + Environment.NewLine + Environment.NewLine + e.StackTrace);
            }
            return this;
        }

        public String GetXML()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                serializer.Serialize(ms, this);
                // GetBuffer returns the whole internal array, which can be larger than what was
                // written, so only the first Length bytes are decoded.
                String str = System.Text.Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length);
                ms.Close();
                return str;
            }
            catch { return null; }
        }
        #endregion

        #region Key Usage Check
        /// <summary>
        /// Reports whether any other button uses the same KeyCmdKey in a group that shares at least
        /// one band with skipButton's group. For example, if skipButton's group has Bands
        /// "20m,40m", a group tagged "40m" is searched and one tagged "80m" is not. skipButton is
        /// excluded by reference, because Button overrides Equals but not !=. A group matching on
        /// two bands is scanned twice, which leaves the result unchanged. skipButton.Parent, and
        /// Bands on every group it reaches, must be non-null, or BandsArr is null and the loop
        /// throws.
        /// </summary>
        public bool IsKeyCmdUsed(int keycode, Button skipButton)
        {
            bool used = false;

            foreach (ButtonSet bs in ButtonSets)
                foreach (ButtonGroup bg in bs.Groups)
                    foreach (string bgband in bg.BandsArr)
                        if (skipButton.Parent.BandsArr.Contains(bgband))
                            foreach (Button b in bg.Buttons)
                                if (b != skipButton && b.KeyCmdKey == keycode)
                                    used = true;
            return used;
        }

        /// <summary>
        /// Same scan as IsKeyCmdUsed, but matches key and modifier together. Groups tagged with
        /// the band "NONE" are also counted, whatever bands skipButton's group has.
        /// </summary>
        public bool IsWinCmdUsed(int keycode, int modcode, Button skipButton)
        {
            bool used = false;

            foreach (ButtonSet bs in ButtonSets)
                foreach (ButtonGroup bg in bs.Groups)
                    foreach (string bgband in bg.BandsArr)
                        if (skipButton.Parent.BandsArr.Contains(bgband) || bgband == "NONE")
                            foreach (Button b in bg.Buttons)
                                if (b != skipButton && b.WinCmdKey == keycode && b.WinCmdMod == modcode)
                                    used = true;
            return used;
        }
        #endregion
        
        #region ButtonSet Class
        /// <summary>
        /// Equality covers Name, Orientation, Position, Size and Active only; Groups is not
        /// compared. GetHashCode keeps object's per-instance hash.
        /// </summary>
        public class ButtonSet : IEquatable<ButtonSet>
        {
            #region Properties
            String _Name;
            [XmlAttribute]
            public String Name { get { return _Name; } set { _Name = value; } }

            Boolean _Orientation;
            [XmlAttribute]
            public Boolean Orientation { get { return _Orientation; } set { _Orientation = value; } }

            String _Position;
            [XmlAttribute]
            public String Position { get { return _Position; } set { _Position = value; } }

            Decimal _Size;
            [XmlAttribute]
            public Decimal Size { get { return _Size; } set { _Size = value; } }

            Boolean _Active;
            [XmlAttribute]
            public Boolean Active { get { return _Active; } set { _Active = value; } }

            List<ButtonGroup> _Groups;
            [XmlArray]
            public List<ButtonGroup> Groups { get { return _Groups; } set { _Groups = value; } }
            #endregion

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(Object obj)
            {
                return Equals(obj as ButtonSet);
            }

            public bool Equals(ButtonSet other)
            {
                return Name == other.Name &&
                    Orientation == other.Orientation &&
                    Position == other.Position &&
                    Size == other.Size &&
                    Active == other.Active;
            }
        }
        #endregion
        #region ButtonGroup Class
        /// <summary>
        /// Bands holds a comma-separated list of band names. Equality looks only at Bands and
        /// ColorTemplate, and ignores position and buttons.
        /// </summary>
        public class ButtonGroup : IEquatable<ButtonGroup>
        {
            #region Properties
            String _Bands;
            [XmlAttribute]
            public String Bands { get { return _Bands; } set { _Bands = value; } }

            /// <summary>
            /// Splits on every read, so each call returns a new array: "20m,40m" gives
            /// {"20m","40m"}. Items are not trimmed, and a null Bands gives null.
            /// </summary>
            public String[] BandsArr
            {
                get
                {
                    return Bands != null ? Bands.Split(',') : null;
                }
            }

            Int32 _ColorTemplate;
            [XmlAttribute]
            public Int32 ColorTemplate { get { return _ColorTemplate; } set { _ColorTemplate = value; } }

            Int32 _X;
            [XmlAttribute]
            public Int32 X { get { return _X; } set { _X = value; } }

            Int32 _Y;
            [XmlAttribute]
            public Int32 Y { get { return _Y; } set { _Y = value; } }

            List<Button> _Buttons;
            [XmlArray]
            public List<Button> Buttons { get { return _Buttons; } set { _Buttons = value; } }

            ButtonSet _Parent;
            [XmlIgnore]
            public ButtonSet Parent { get { return _Parent; } set { _Parent = value; } }
            #endregion
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(Object obj)
            {
                return Equals(obj as ButtonGroup);
            }

            public bool Equals(ButtonGroup other)
            {
                return Bands == other.Bands && ColorTemplate == other.ColorTemplate;
            }
        }
        #endregion
        #region Button Class
        public class Button : IEquatable<Button>
        {
            #region Properties
            Boolean _Active;
            [XmlAttribute]
            public Boolean Active { get { return _Active; } set { _Active = value; } }

            String _Name;
            [XmlAttribute]
            public String Name { get { return _Name; } set { _Name = value; } }

            String _WinCmd;
            [XmlAttribute]
            public String WinCmd { get { return _WinCmd; } set { _WinCmd = value; } }

            Int32 _WinCmdKey;
            [XmlAttribute]
            public Int32 WinCmdKey { get { return _WinCmdKey; } set { _WinCmdKey = value; } }

            Int32 _WinCmdMod;
            [XmlAttribute]
            public Int32 WinCmdMod { get { return _WinCmdMod; } set { _WinCmdMod = value; } }

            String _KeyCmd;
            [XmlAttribute]
            public String KeyCmd { get { return _KeyCmd; } set { _KeyCmd = value; } }

            Int32 _KeyCmdKey;
            [XmlAttribute]
            public Int32 KeyCmdKey { get { return _KeyCmdKey; } set { _KeyCmdKey = value; } }

            /// <summary>
            /// A KeyCmdKey of 0, which is also the value when the attribute is absent from the XML,
            /// or a negative value makes the button invalid.
            /// </summary>
            [XmlIgnore]
            public bool IsValid { get { return KeyCmdKey > 0; } }

            /// <summary>
            /// String form of the toggle flag. ToggleTrack reads it in preference to ToggleNew
            /// whenever it is non-null.
            /// </summary>
            [XmlAttribute]
            public String Toggle { get; set; }

            Byte _ToggleNew;
            [XmlAttribute]
            public Byte ToggleNew { get { return _ToggleNew; } set { _ToggleNew = value; } }

            public Byte ToggleTrack
            {
                get
                {
                    // If Toggle is "true" the result is 1. Any other non-null text, including
                    // "True", gives 0. If Toggle is null, ToggleNew is returned.
                    return (Toggle == null) ? ToggleNew : (byte)(Toggle == "true" ? 1 : 0);
                }
                set
                {
                    // Clears Toggle so that later reads take the value from ToggleNew.
                    // XmlSerializer omits a null attribute, so the next Save writes only
                    // ToggleNew.
                    Toggle = null;
                    ToggleNew = value;
                }
            }

            String _LED;
            [XmlAttribute]
            public String LED { get { return _LED; } set { _LED = value; } }

            /// <summary>
            /// Reads only the first two characters of LED. A first character of 0, 1 or 2 maps to
            /// M, X or Y, and the second digit is shown one higher: "05" gives "M6" and "13" gives
            /// "X4". It returns null for a null LED or any other first character, and also when LED
            /// is too short or the second character is not a digit, because the exception is
            /// caught.
            /// </summary>
            public String LEDName
            {
                get
                {
                    if (LED == null) return null;
                    try
                    {
                        String preStr = LED.Substring(0, 1);
                        if (preStr == "0") preStr = "M";
                        else if (preStr == "1") preStr = "X";
                        else if (preStr == "2") preStr = "Y";
                        else return null;
                        int iNr = int.Parse(LED.Substring(1, 1));

                        return preStr + (iNr + 1).ToString();
                    }
                    catch { return null; }
                }
            }

            Int32 _RelayBoard;
            [XmlAttribute]
            public Int32 RelayBoard { get { return _RelayBoard; } set { _RelayBoard = value; } }

            long _RelayNo;
            [XmlAttribute]
            public long RelayNo { get { return _RelayNo; } set { _RelayNo = value; } }

            long _RelayMb;
            [XmlAttribute]
            public long RelayMb { get { return _RelayMb; } set { _RelayMb = value; } }

            Byte _PTTTack;
            [XmlAttribute]
            public Byte PTTTack { get { return _PTTTack; } set { _PTTTack = value; } }

            /// <summary>
            /// RX and TX carry no Xml attribute, so XmlSerializer writes them as child elements
            /// rather than attributes.
            /// </summary>
            Boolean _RX;
            public Boolean RX { get { return _RX; } set { _RX = value; } }

            Boolean _TX;
            public Boolean TX { get { return _TX; } set { _TX = value; } }

            [XmlIgnore]
            public String Output
            {
                get
                {
                    // Joins the LED code, or "N0" when LED is null or empty, then "R", then the
                    // board and relay numbers with no separator. For example, LED "05", board 2
                    // and relay 13 give "05R213".
                    return ((LED != null && LED != "") ? LED : "N0") + "R" + RelayBoard + RelayNo;
                }
            }

            ButtonGroup _Parent;
            [XmlIgnore]
            public ButtonGroup Parent { get { return _Parent; } set { _Parent = value; } }
            #endregion

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(Object obj)
            {
                return Equals(obj as Button);
            }

            /// <summary>
            /// Compares a subset of the fields only; RelayBoard, RelayMb, WinCmd, KeyCmd, RX, TX
            /// and Toggle text are left out. It uses ToggleTrack, so Toggle "true" and ToggleNew 1
            /// count as equal.
            /// </summary>
            public bool Equals(Button other)
            {
                return Active == other.Active &&
                    Name == other.Name &&
                    WinCmdKey == other.WinCmdKey &&
                    WinCmdMod == other.WinCmdMod &&
                    KeyCmdKey == other.KeyCmdKey &&
                    ToggleTrack == other.ToggleTrack &&
                    LED == other.LED &&
                    RelayNo == other.RelayNo &&
                    PTTTack == other.PTTTack;
            }
        }
        #endregion
        #region SplitSignal Class
        /// <summary>
        /// Plain data record serialized as four attributes. It carries no parent link and takes no
        /// part in the key checks.
        /// </summary>
        public class SplitSignal
        {
            #region Properties
            String _Band;
            [XmlAttribute]
            public String Band { get { return _Band; } set { _Band = value; } }
            
            String _Line;
            [XmlAttribute]
            public String Line { get { return _Line; } set { _Line = value; } }

            Int64 _RelayNo;
            [XmlAttribute]
            public Int64 RelayNo { get { return _RelayNo; } set { _RelayNo = value; } }

            Int64 _RelayMb;
            [XmlAttribute]
            public Int64 RelayMb { get { return _RelayMb; } set { _RelayMb = value; } }
            #endregion
        }
        #endregion

        /// <summary>
        /// BandNONE is 1 and the members after it count up implicitly (6m = 2 through 40m = 9). 60m
        /// is then set to 12, and 80m and 160m are set to 10 and 11, so every member keeps a
        /// distinct value.
        /// </summary>
        internal enum Band {
            BandNONE = 1
            , Band6m, Band10m, Band12m, Band15m, Band17m, Band30m
            , Band20m, Band40m, Band60m = 12
            , Band80m = 10, Band160m = 11
        };
    }

}
