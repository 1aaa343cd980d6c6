/*
 * Runs a tray-resident control panel for an SSC XL device. Main allows a single instance through a
 * named mutex, loads the XML configuration, opens a registry key, picks a USB or TCP device,
 * builds the tray menu, and starts a 100 ms timer that keeps the attach state and info bars
 * current. Static properties hold the state that the forms share: configuration, device, status,
 * registry key, radio, slice and the open button forms. Band choices flow through SetBand,
 * ChangeBand and a slice frequency handler, which either send a band to the device or, when it is
 * detached, rebuild the button forms. CheckKonf and the upload and download methods keep the
 * configuration in step with the device while holding the USBSync lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalveRex.SSCXL.Panel.Classes;
using ZalveRex.SSCXL.Panel.Forms;
using Microsoft.Win32;
using System.Threading;
using System.IO;
using Flex.Smoothlake.FlexLib;
using ZalveRex.SSCXL.Panel.Interfaces;

namespace ZalveRex.SSCXL.Panel
{
    /// <summary>
    /// Holds application-wide state in static fields behind plain get/set properties, so any form
    /// can read or replace them. The properties add no logic or locking; device transfers that must
    /// not overlap take USBSync themselves.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Full path built in Main under LocalApplicationData, with the file named after the
        /// running executable.
        /// </summary>
        private static string _configFile;
        /// <summary>
        /// In-memory configuration, replaced whenever a file is loaded or a configuration is
        /// downloaded from the device.
        /// </summary>
        private static Configuration _configuration;
        /// <summary>
        /// Writable key opened in Main; it stores the connection settings, the radio serial and
        /// whether each bar was left shown.
        /// </summary>
        private static RegistryKey _registry;
        /// <summary>
        /// Created only after CheckKonf and ReadFirmwareVersion have run; both exit handlers hide
        /// and dispose it.
        /// </summary>
        private static NotifyIcon _trayIcon;

        /// <summary>
        /// Each bar reference is non-null only while that bar is open; the status timer closes and
        /// nulls it when the device detaches.
        /// </summary>
        private static dxpInfoBar _infoBar;
        private static dxpTXBar _txBar;
        private static dxpStationInfoBar _stationsInfoBar;
        /// <summary>
        /// Created lazily by ShowMainWindow and then kept; while it is non-null, ChangeBand no
        /// longer rebuilds the button forms.
        /// </summary>
        private static dxpMain _mainWindow;
        /// <summary>
        /// Raised before the main window in ShowMainWindow, so the main window ends up on top of
        /// it.
        /// </summary>
        private static frmButtons _previewWindow;
        /// <summary>
        /// Button forms now on screen; ShowButtons appends to this list and CloseButtons empties
        /// it.
        /// </summary>
        private static List<frmButtons> _buttonForms;
        /// <summary>
        /// Every button from every group of the active sets, rebuilt on each ShowButtons call,
        /// including groups not shown for the current band.
        /// </summary>
        private static List<Configuration.Button> _activeButtons;
        /// <summary>
        /// Lock object used with Monitor around device configuration transfers.
        /// </summary>
        private static object _usbSync;
        /// <summary>
        /// Created first in Main with AutoBand true, before any menu or timer reads it.
        /// </summary>
        private static DeviceData _deviceStatus;
        private static IDevice _device;
        /// <summary>
        /// Radio whose serial matches the registry value; set by SetFlexRadio and cleared by
        /// InitializeFlex.
        /// </summary>
        private static Radio _flexRadio;
        /// <summary>
        /// Active slice of that radio; while it is non-null, the radio-driven automatic band entry
        /// can be enabled.
        /// </summary>
        private static Slice _flexRadioSlice;

        public static string ConfigFile
        {
            get { return _configFile; }
            set { _configFile = value; }
        }

        public static Configuration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public static RegistryKey Registry
        {
            get { return _registry; }
            set { _registry = value; }
        }

        public static NotifyIcon TrayIcon
        {
            get { return _trayIcon; }
            set { _trayIcon = value; }
        }

        public static dxpInfoBar InfoBar
        {
            get { return _infoBar; }
            set { _infoBar = value; }
        }

        public static dxpTXBar TXBar
        {
            get { return _txBar; }
            set { _txBar = value; }
        }

        public static dxpStationInfoBar StationsInfoBar
        {
            get { return _stationsInfoBar; }
            set { _stationsInfoBar = value; }
        }

        public static dxpMain MainWindow
        {
            get { return _mainWindow; }
            set { _mainWindow = value; }
        }

        public static frmButtons PreviewWindow
        {
            get { return _previewWindow; }
            set { _previewWindow = value; }
        }

        public static List<frmButtons> ButtonForms
        {
            get { return _buttonForms; }
            set { _buttonForms = value; }
        }

        public static List<Configuration.Button> ActiveButtons
        {
            get { return _activeButtons; }
            set { _activeButtons = value; }
        }

        public static object USBSync
        {
            get { return _usbSync; }
            set { _usbSync = value; }
        }

        public static DeviceData DeviceStatus
        {
            get { return _deviceStatus; }
            set { _deviceStatus = value; }
        }

        public static IDevice SSCXLDevice
        {
            get { return _device; }
            set { _device = value; }
        }

        public static Radio FlexRadio
        {
            get { return _flexRadio; }
            set { _flexRadio = value; }
        }

        public static Slice FlexRadioSlice
        {
            get { return _flexRadioSlice; }
            set { _flexRadioSlice = value; }
        }

        private static string _debugData;

        public static string DebugData
        {
            get { return _debugData; }
            set { _debugData = value; }
        }

        /// <summary>
        /// Mutable snapshot of device state, refreshed from outside; only the Attached setter
        /// carries logic.
        /// </summary>
        public class DeviceData
        {
            /// <summary>
            /// Starts false so the first true assignment from the timer counts as an attach
            /// transition.
            /// </summary>
            private bool _attached = false;
            private bool _autoBand;
            /// <summary>
            /// Null means no band. ShowButtons compares Band + "m", so a null band yields "m" and
            /// only groups listing "NONE" match.
            /// </summary>
            private int? _band;
            private bool _ptt;
            private bool _inhibit;
            private string _ipAddress;
            private short _deviceGroup;
            private short _deviceNo;
            private bool _interlock;
            private short _priority;
            private bool _inBandMode;
            private bool _isServer;
            private bool _activeTX1;
            private bool _activeTX2;
            private bool _activeTX3;
            private bool _activeTX4;
            private bool _activeTX5;
            private bool _activeTX6;
            private bool _autoIP;
            private byte _bandTX1;
            private byte _bandTX2;
            private byte _bandTX3;
            private byte _bandTX4;
            private byte _bandTX5;
            private byte _bandTX6;

            public bool Attached
            {
                get { return _attached; }
                set
                {
                    // Acts only on a false-to-true transition while the band follows the radio
                    // (AutoBand false) and a slice is tracked. The band is then derived from the
                    // slice frequency and sent if it differs from the stored Band: Band 20 with a
                    // slice at 7.1 gives DetectBand 40 and SetBand(40). A frequency outside every
                    // range gives null, which is sent as 111.
                    if (_attached == false && value == true && Program.FlexRadioSlice != null && !AutoBand)
                    {
                        int? lastBand = Band;
                        int? currentBand = DetectBand(Program.FlexRadioSlice.Freq);

                        if (lastBand != currentBand)
                        {
                            // Stored before SetBand so the flag is already true while SetBand
                            // runs.
                            _attached = value;
                            Program.SSCXLDevice.SetBand(currentBand ?? 111);
                        }
                    }

                    // Stores the value in every case, so repeated identical writes from the timer
                    // cause no further action.
                    _attached = value;
                }
            }

            public bool AutoBand
            {
                get { return _autoBand; }
                set { _autoBand = value; }
            }

            public int? Band
            {
                get { return _band; }
                set { _band = value; }
            }

            public bool PTT
            {
                get { return _ptt; }
                set { _ptt = value; }
            }

            public bool Inhibit
            {
                get { return _inhibit; }
                set { _inhibit = value; }
            }

            public string IP_Address
            {
                get { return _ipAddress; }
                set { _ipAddress = value; }
            }

            public short DeviceGroup
            {
                get { return _deviceGroup; }
                set { _deviceGroup = value; }
            }

            public short DeviceNo
            {
                get { return _deviceNo; }
                set { _deviceNo = value; }
            }

            public bool Interlock
            {
                get { return _interlock; }
                set { _interlock = value; }
            }

            public short Priority
            {
                get { return _priority; }
                set { _priority = value; }
            }

            public bool InBandMode
            {
                get { return _inBandMode; }
                set { _inBandMode = value; }
            }

            public bool IsServer
            {
                get { return _isServer; }
                set { _isServer = value; }
            }

            public bool ActiveTX1
            {
                get { return _activeTX1; }
                set { _activeTX1 = value; }
            }

            public bool ActiveTX2
            {
                get { return _activeTX2; }
                set { _activeTX2 = value; }
            }

            public bool ActiveTX3
            {
                get { return _activeTX3; }
                set { _activeTX3 = value; }
            }

            public bool ActiveTX4
            {
                get { return _activeTX4; }
                set { _activeTX4 = value; }
            }

            public bool ActiveTX5
            {
                get { return _activeTX5; }
                set { _activeTX5 = value; }
            }

            public bool ActiveTX6
            {
                get { return _activeTX6; }
                set { _activeTX6 = value; }
            }

            public bool AutoIP
            {
                get { return _autoIP; }
                set { _autoIP = value; }
            }

            public byte BandTX1
            {
                get { return _bandTX1; }
                set { _bandTX1 = value; }
            }

            public byte BandTX2
            {
                get { return _bandTX2; }
                set { _bandTX2 = value; }
            }

            public byte BandTX3
            {
                get { return _bandTX3; }
                set { _bandTX3 = value; }
            }

            public byte BandTX4
            {
                get { return _bandTX4; }
                set { _bandTX4 = value; }
            }

            public byte BandTX5
            {
                get { return _bandTX5; }
                set { _bandTX5 = value; }
            }

            public byte BandTX6
            {
                get { return _bandTX6; }
                set { _bandTX6 = value; }
            }
        }

        /// <summary>
        /// Win32 call used to bring a window of this process, or of the already running instance,
        /// to the foreground.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [STAThread]
        static void Main()
        {
            // Visual style and text-rendering settings must be applied before any window is
            // created, so they come first.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle("Office 2013");

            // Created before any other setup because the Attached setter, the menus and ChangeBand
            // all read it.
            DeviceStatus = new DeviceData
            {
                AutoBand = true
            };

            // Unhandled UI-thread exceptions are shown in a message box instead of ending the
            // process.
            Application.ThreadException += Application_ThreadException;

            // For an executable named Panel.exe this gives <LocalAppData>\<vendor folder>\SSCXL
            // Panel\Panel.xml.
            ConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + @"BRATALIN Signature" + Path.DirectorySeparatorChar + @"SSCXL Panel" + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".xml";

            bool firstInstance;
            // firstInstance is false when another process already created this mutex. The using
            // block keeps the mutex alive until Application.Run returns, so it is held for the
            // whole session.
            using (Mutex mutex = new Mutex(true, "4O3ASSCXLPanel", out firstInstance))
            {
                if (firstInstance)
                {
                    // Loaded before the device is created so that CheckKonf can compare it and
                    // rebuild forms from it.
                    Configuration = Configuration.Load(ConfigFile);

                    // try to create registry
                    Registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                    // Each level is created if it is missing, then reopened writable so that later
                    // SetValue calls persist under Software\<vendor>\SSCXLPanel.
                    Registry.CreateSubKey("BRATALIN Signature");
                    Registry = Registry.OpenSubKey("BRATALIN Signature", true);
                    Registry.CreateSubKey("SSCXLPanel");
                    Registry = Registry.OpenSubKey("SSCXLPanel", true);

                    // initialize lists
                    ButtonForms = new List<frmButtons>();
                    ActiveButtons = new List<Configuration.Button>();

                    // init usb sync
                    USBSync = new object();

                    // Starts with PTT off regardless of the last session.
                    DeviceStatus.PTT = false;

                    // get interface
                    Configuration.Connection = Registry.GetValue("Connection", "USB").ToString();
                    // Missing values fall back to "USB", the given address and port 9005. Any
                    // Connection value other than exactly "USB" selects the TCP device.
                    Configuration.TCP_IP = Registry.GetValue("TCP_IP", "10.0.0.10").ToString();
                    Configuration.TCP_Port = (int) Registry.GetValue("TCP_Port", 9005);

                    // The cast lets both device types share one conditional expression typed as
                    // IDevice.
                    SSCXLDevice = (Configuration.Connection == "USB") ? (IDevice) new DeviceUSB() : new DeviceTCP();

                    // Both exit paths hide and dispose the tray icon. The handlers read TrayIcon
                    // when they run, so attaching them before the icon exists is fine.
                    Application.ThreadExit += delegate(object ss, EventArgs ee)
                    {
                        TrayIcon.Visible = false;
                        TrayIcon.Dispose();
                    };
                    Application.ApplicationExit += delegate(object ss, EventArgs ee)
                    {
                        TrayIcon.Visible = false;
                        TrayIcon.Dispose();
                    };

                    // Runs before the tray icon and menu exist, so any download prompt is a plain
                    // message box and any rebuilt button forms appear before the menu does.
                    CheckKonf();

                    SSCXLDevice.ReadFirmwareVersion();

                    // The icon appears as soon as Visible is set; double-clicking it opens the
                    // main window.
                    TrayIcon = new NotifyIcon
                    {
                        Icon = Properties.Resources.connect,
                        Visible = true,
                        Text = "BRATALIN SSC XL Configuration Panel"
                    };
                    TrayIcon.DoubleClick += ShowMainWindow;

                    // Item order is relied on elsewhere: 0 configuration, 1 info bar, 2 TX bar, 3
                    // stations, 4 separator, 5 band menu, 6 separator, 7 about, 8 exit. The
                    // opening handler, the timer and ChangeBand use indexes 1, 2, 3 and 5, so
                    // inserting items shifts them.
                    ContextMenuStrip contextMenu = new ContextMenuStrip();
                    contextMenu.Items.Add("&Configuration panel", Properties.Resources.icon_configure, ShowMainWindow);
                    // Bold marks the configuration panel as the default action, matching the
                    // double-click behavior.
                    contextMenu.Items[0].Font = new System.Drawing.Font(contextMenu.Items[0].Font, System.Drawing.FontStyle.Bold);

                    contextMenu.Items.Add("&Show information bar", null, ShowInfoBar);
                    contextMenu.Items.Add("&Show TX bar", null, ShowTXBar);
                    contextMenu.Items.Add("&Show active stations", null, ShowStationsInfoBar);
                    contextMenu.Items.Add(new ToolStripSeparator());

                    // Submenu order is relied on: 0 device-automatic, 1 radio-automatic, 2
                    // separator, 3 NO BAND, 4 separator, then the bands. Band texts must be
                    // "<number>m" because SetBand parses them and the opening handler matches them
                    // against Band.
                    ToolStripMenuItem bandMenu = new ToolStripMenuItem("&Change band", Properties.Resources.icon_antenna);

                    bandMenu.DropDownItems.Add("Automatic - Device", null, SetBand);
                    bandMenu.DropDownItems.Add("Automatic - FlexRadio", null, SetBand);
                    bandMenu.DropDownItems.Add(new ToolStripSeparator());
                    bandMenu.DropDownItems.Add("NO BAND", null, SetBand);
                    bandMenu.DropDownItems.Add(new ToolStripSeparator());
                    bandMenu.DropDownItems.Add("6m", null, SetBand);
                    bandMenu.DropDownItems.Add("10m", null, SetBand);
                    bandMenu.DropDownItems.Add("12m", null, SetBand);
                    bandMenu.DropDownItems.Add("15m", null, SetBand);
                    bandMenu.DropDownItems.Add("17m", null, SetBand);
                    bandMenu.DropDownItems.Add("20m", null, SetBand);
                    bandMenu.DropDownItems.Add("30m", null, SetBand);
                    bandMenu.DropDownItems.Add("40m", null, SetBand);
                    bandMenu.DropDownItems.Add("60m", null, SetBand);
                    bandMenu.DropDownItems.Add("80m", null, SetBand);
                    bandMenu.DropDownItems.Add("160m", null, SetBand);

                    ((ToolStripMenuItem)bandMenu.DropDownItems[0]).Checked = true;

                    contextMenu.Items.Add(bandMenu);

                    contextMenu.Items.Add(new ToolStripSeparator());
                    // The static dxpAbout.Form reference lets a second click focus the open dialog
                    // instead of creating another; ShowDialog blocks until it closes, then the
                    // dialog is disposed.
                    contextMenu.Items.Add("&About", Properties.Resources.icon_about1, delegate
                    {
                        if (dxpAbout.Form != null)
                        {
                            dxpAbout.Form.Focus();
                            return;
                        }

                        dxpAbout about = new dxpAbout();
                        dxpAbout.Form = about;
                        about.ShowDialog();
                        about.Dispose();
                    });
                    contextMenu.Items.Add("&Exit panel", Properties.Resources.icon_exit, ExitApplication);

                    TrayIcon.ContextMenuStrip = contextMenu;

                    // Recomputes enablement and checks of the band submenu each time the menu
                    // opens, so the state is never stored on the items.
                    contextMenu.Opening += delegate(object ss, System.ComponentModel.CancelEventArgs ee)
                    {
                        // Items[5] is the band submenu.
                        ToolStripItemCollection collection = ((ToolStripMenuItem)TrayIcon.ContextMenuStrip.Items[5]).DropDownItems;

                        ((ToolStripMenuItem)collection[1]).Enabled = Registry.GetValue("FlexRadio", null) != null;

                        // OfType skips separators. Each item is unchecked, then the one whose text
                        // minus "m" equals Band is checked: Band 20 gives "20", matching "20m". A
                        // null Band gives "", which matches no item.
                        foreach (ToolStripMenuItem item in collection.OfType<ToolStripMenuItem>())
                        {
                            item.Checked = false;

                            // IndexOf uses positions in the full collection, so this covers the
                            // two automatic entries (indexes 0 and 1); index 2 is a separator and
                            // is not enumerated.
                            if (collection.IndexOf(item) <= 2)
                                item.Enabled = DeviceStatus.Attached;

                            if (item.Text.Replace("m", "") == DeviceStatus.Band.ToString())
                                item.Checked = true;
                        }

                        ((ToolStripMenuItem)collection[1]).Enabled = DeviceStatus.Attached && FlexRadioSlice != null;
                        // When the device picks the band or a slice exists, the automatic entries
                        // show the mode. Otherwise NO BAND is checked whenever no band is stored.
                        if (DeviceStatus.AutoBand || FlexRadioSlice != null)
                        {
                            ((ToolStripMenuItem)collection[0]).Checked = DeviceStatus.Attached && DeviceStatus.AutoBand;
                            ((ToolStripMenuItem)collection[1]).Checked = !DeviceStatus.AutoBand && FlexRadioSlice != null;

                            // With the device detached and no band, NO BAND is checked in place of
                            // the automatic entries.
                            if (!DeviceStatus.Attached && !DeviceStatus.Band.HasValue)
                                ((ToolStripMenuItem)collection[3]).Checked = true;
                        }
                        else
                        {
                            if (!DeviceStatus.Band.HasValue)
                                ((ToolStripMenuItem)collection[3]).Checked = true;
                        }
                    };

                    // check flex
                    InitializeFlex();

                    // A WinForms timer ticks on the UI thread, so the menu and bar updates here
                    // need no cross-thread marshaling.
                    System.Windows.Forms.Timer status = new System.Windows.Forms.Timer
                    {
                        Interval = 100
                    };
                    status.Tick += delegate
                    {
                        try
                        {
                            ToolStripItem toggleInfoBar = TrayIcon.ContextMenuStrip.Items[1];
                            ToolStripItem toggleTXBar = TrayIcon.ContextMenuStrip.Items[2];
                            // The chained assignment runs right to left: the device's Attached
                            // value goes through the DeviceData setter, which may push a band on
                            // reattach, and then enables the info and TX bar items.
                            toggleTXBar.Enabled = toggleInfoBar.Enabled = DeviceStatus.Attached = SSCXLDevice.Attached;
                            ((ToolStripMenuItem)TrayIcon.ContextMenuStrip.Items[1]).Checked = InfoBar != null;
                            ((ToolStripMenuItem)TrayIcon.ContextMenuStrip.Items[2]).Checked = TXBar != null;
                            ((ToolStripMenuItem)TrayIcon.ContextMenuStrip.Items[3]).Checked = StationsInfoBar != null;

                            // A bar cannot stay open without an attached device; otherwise it is
                            // refreshed on every tick.
                            if (InfoBar != null && !DeviceStatus.Attached)
                            {
                                InfoBar.Close();
                                InfoBar = null;
                            }
                            else if (InfoBar != null)
                                InfoBar.UpdateStatus();

                            if (TXBar != null && !DeviceStatus.Attached)
                            {
                                TXBar.Close();
                                TXBar = null;
                            }
                            else if (TXBar != null)
                                TXBar.UpdateStatus();

                            if (StationsInfoBar != null && !DeviceStatus.Attached)
                            {
                                StationsInfoBar.Close();
                                StationsInfoBar = null;
                            }
                            else if (StationsInfoBar != null)
                                StationsInfoBar.UpdateStatus();
                        }
                        catch
                        {
                        }
                    };
                    // Started before Application.Run; ticks begin once the message loop runs.
                    status.Start();

                    // With no sets or no active set there would be no button forms, so the main
                    // window is shown at startup.
                    if (Configuration.ButtonSets == null || Configuration.ButtonSets.Where(it => it.Active).Count() == 0)
                        ShowMainWindow(null, null);

                    // Sets Band to null, builds the button forms and reopens the bars left shown
                    // last time; jump suppresses the balloon.
                    ChangeBand(null, true);

                    // Runs the message loop with no main form until ExitApplication calls Exit and
                    // ExitThread.
                    Application.Run();
                }
                else
                {
                    // A second instance looks for another process with the same name, raises its
                    // main window and then leaves, releasing its own mutex handle.
                    Process process = Process.GetCurrentProcess();

                    Process[] processes = Process.GetProcessesByName(process.ProcessName);
                    for (int i = 0; i < processes.Length; i++)
                    {
                        Process prs = processes[i];
                        if (prs.Id == process.Id) continue;

                        SetForegroundWindow(prs.MainWindowHandle);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// With a radio serial stored in the registry, discovery is started once through the API
        /// and RadioAdded routes each radio to SetFlexRadio; if the API is already running, the
        /// known radios are rescanned. Without a stored serial, the session is closed and the radio
        /// and slice are dropped.
        /// </summary>
        public static void InitializeFlex()
        {
            if (Registry.GetValue("FlexRadio", null) != null)
            {
                if (API.Initialized == false)
                {
                    // The RadioAdded handler is attached only on the first initialization, so
                    // repeated calls do not stack handlers.
                    API.RadioAdded += delegate(Radio radio) { SetFlexRadio(radio); };
                    API.Init();
                }
                else
                {
                    foreach (Radio radio in API.RadioList)
                        SetFlexRadio(radio);
                }
            }
            else
            {
                if (API.Initialized)
                    API.CloseSession();

                // The slice is cleared before disconnecting so that its frequency handler, which
                // checks FlexRadioSlice, stops sending bands.
                FlexRadioSlice = null;
                if (FlexRadio != null)
                {
                    // Disconnect errors are ignored; the reference is dropped either way.
                    try
                    {
                        FlexRadio.Disconnect();
                    }
                    catch
                    {
                    }
                }
                FlexRadio = null;
            }
        }

        /// <summary>
        /// Only the radio whose Serial equals the stored registry value is adopted. A previously
        /// held radio is disconnected first, then the slice handler is attached and the new radio
        /// is connected.
        /// </summary>
        private static void SetFlexRadio(Radio radio)
        {
            if (radio.Serial == Registry.GetValue("FlexRadio", "").ToString())
            {
                if (FlexRadio != null)
                {
                    try
                    {
                        FlexRadio.Disconnect();
                    }
                    catch
                    {
                    }
                }
                FlexRadio = radio;
                FlexRadio.SliceAdded += delegate(Slice slice)
                {
                    // The handler captures `radio` and checks it against FlexRadio, so events from
                    // a radio that has since been replaced are ignored. Only the active slice is
                    // tracked, and only once: setting the radio again adds another of these
                    // handlers, and only the first to see a slice subscribes to it.
                    if (radio == FlexRadio && slice == radio.ActiveSlice && slice != FlexRadioSlice)
                    {
                        FlexRadioSlice = slice;

                        // Each frequency change re-sends the band while the band follows the radio
                        // and the device is attached; out-of-range frequencies send 111.
                        slice.PropertyChanged += delegate(object value, System.ComponentModel.PropertyChangedEventArgs property)
                        {
                            if (FlexRadioSlice != null && FlexRadioSlice == slice && property.PropertyName == "Freq")
                            {
                                if (!DeviceStatus.AutoBand && DeviceStatus.Attached)
                                    Program.SSCXLDevice.SetBand(Program.DetectBand(slice.Freq) ?? 111);
                            }
                        };

                        // Applies the band as soon as the slice is adopted instead of waiting for
                        // the first frequency change.
                        if (!DeviceStatus.AutoBand && DeviceStatus.Attached)
                            Program.SSCXLDevice.SetBand(Program.DetectBand(slice.Freq) ?? 111);
                    }
                };

                // Connect is called after the SliceAdded subscription, so slices announced while
                // connecting are seen.
                FlexRadio.Connect();
            }
        }

        /// <summary>
        /// Maps a frequency to a band number using inclusive ranges. For example, 14.074 falls in
        /// 14.0 to 14.45 and gives 20, and exactly 7.3 still gives 40. Values in the gaps, such as
        /// 3.45, give null.
        /// </summary>
        private static int? DetectBand(double freq)
        {
            if (freq >= 1.8d && freq <= 2.0d) return 160;     //160
            else if (freq >= 3.5d && freq <= 4.0d) return 80; //80
            else if (freq >= 5.0d && freq <= 6.0d) return 60; //60
            else if (freq >= 7.0d && freq <= 7.3d) return 40; //40
            else if (freq >= 10.0d && freq <= 10.5d) return 30; //30
            else if (freq >= 14.0d && freq <= 14.45d) return 20; //20
            else if (freq >= 18.0d && freq <= 18.5d) return 17; //17
            else if (freq >= 21.0d && freq <= 21.45d) return 15; //15
            else if (freq >= 24.0d && freq <= 25.0d) return 12; //12
            else if (freq >= 28.0d && freq <= 29.5d) return 10; //10
            else if (freq >= 50.0d && freq <= 52.0d) return 6; //6

            else return null;
        }

        /// <summary>
        /// Shows the message and stack trace; the application keeps running after the box is
        /// dismissed.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message + Environment.NewLine + Environment.NewLine + e.Exception.StackTrace);
        }

        // icon handlers
        static void ShowMainWindow(object sender, EventArgs e)
        {
            // The configuration is saved, and Configuration is reassigned to Save's return value,
            // before the main window is shown. The button forms are then closed while the main
            // window is up.
            Configuration = Configuration.Save(ConfigFile);

            // Reused once created, which also switches ChangeBand out of rebuilding button forms.
            if (MainWindow == null) MainWindow = new dxpMain();

            CloseButtons();

            MainWindow.Show();
            MainWindow.Focus();
            // Setting Normal restores the window if it was minimized; the foreground calls then
            // raise the preview window first and the main window last.
            MainWindow.WindowState = FormWindowState.Normal;
            if (PreviewWindow != null)
            {
                try
                {
                    SetForegroundWindow(PreviewWindow.Handle);
                }
                catch
                {
                }
            }

            try
            {
                SetForegroundWindow(MainWindow.Handle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles the info bar. It opens only while the device is attached, and closing it records
        /// InfoBarShown as false so it is not reopened next time. A click while detached still
        /// flips the check, which the timer corrects from InfoBar on its next tick.
        /// </summary>
        static void ShowInfoBar(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            menuItem.Checked = !menuItem.Checked;
            if (InfoBar == null)
            {
                if (DeviceStatus.Attached)
                {
                    InfoBar = new dxpInfoBar();
                    InfoBar.Show();
                }
            }
            else
            {
                Registry.SetValue("InfoBarShown", false);
                InfoBar.Close();
                InfoBar = null;
            }
        }

        /// <summary>
        /// Same toggle pattern for the TX bar, using the TXBarShown registry value.
        /// </summary>
        static void ShowTXBar(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            menuItem.Checked = !menuItem.Checked;
            if (TXBar == null)
            {
                if (DeviceStatus.Attached)
                {
                    TXBar = new dxpTXBar();
                    TXBar.Show();
                }
            }
            else
            {
                Registry.SetValue("TXBarShown", false);
                TXBar.Close();
                TXBar = null;
            }
        }

        /// <summary>
        /// Same toggle pattern for the stations bar, using the StationsInfoBarShown registry value.
        /// </summary>
        static void ShowStationsInfoBar(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            menuItem.Checked = !menuItem.Checked;
            if (StationsInfoBar == null)
            {
                if (DeviceStatus.Attached)
                {
                    StationsInfoBar = new dxpStationInfoBar();
                    StationsInfoBar.Show();
                }
            }
            else
            {
                Registry.SetValue("StationsInfoBarShown", false);
                StationsInfoBar.Close();
                StationsInfoBar = null;
            }
        }

        /// <summary>
        /// Raises the main window if it exists; failures from the handle or the Win32 call are
        /// ignored.
        /// </summary>
        public static void FocusMainWindow()
        {
            if (MainWindow != null)
            {
                try
                {
                    SetForegroundWindow(MainWindow.Handle);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Turns the clicked item's text into a band number. "Automatic - Device" gives 111 and
        /// sets AutoBand; the radio entry gives the detected band or 0; "40m" parses to 40; "NO
        /// BAND" becomes "0" and parses to 0.
        /// </summary>
        static void SetBand(object sender, EventArgs e)
        {
            ToolStripMenuItem bandMenu = (ToolStripMenuItem)sender;

            int band = 0;

            switch (bandMenu.Text)
            {
                case "Automatic - Device":
                    band = 111;
                    DeviceStatus.AutoBand = true;
                    break;
                case "Automatic - FlexRadio":
                    // Reachable only when the opening handler enabled this item, which requires
                    // FlexRadioSlice to be non-null.
                    band = DetectBand(FlexRadioSlice.Freq) ?? 0;
                    DeviceStatus.AutoBand = false;
                    break;
                default:
                    band = int.Parse(bandMenu.Text.Replace("NO BAND", "0").Replace("m", ""));
                    DeviceStatus.AutoBand = false;
                    break;
            }

            // An attached device receives the number directly. Otherwise the band is only recorded
            // through ChangeBand, with 0 mapped to null and no balloon; for example, "Automatic -
            // Device" while detached records 111.
            if (SSCXLDevice.Attached)
                SSCXLDevice.SetBand(band);
            else
                ChangeBand(band != 0 ? (int?)band : null, true);
        }

        /// <summary>
        /// Stores the band and, while the main window has never been created, rebuilds the button
        /// forms for it. Example: with Band 20, ChangeBand(40) stores 40, rebuilds the forms and
        /// shows "40m"; a second ChangeBand(40) changes nothing and only rechecks the bars. jump
        /// forces the rebuild and suppresses the balloon.
        /// </summary>
        public static void ChangeBand(int? band, bool jump = false)
        {
            int? lastBand = DeviceStatus.Band;

            if (lastBand != band || jump)
            {
                DeviceStatus.Band = band;

                if (MainWindow == null)
                {
                    CloseButtons();
                    ShowButtons();
                }

                if (!jump)
                    TrayIcon.ShowBalloonTip(3000, "Band change", "Band has been changed to " + (band == null ? "NO BAND" : band + "m"), ToolTipIcon.Info);
            }

            try
            {
                // GetValue(name) with no default returns null for a missing value; ToString then
                // throws and the catch treats it as "not shown". Each bar is reopened if it was
                // left open when the program last ran.
                if (InfoBar == null && Registry.GetValue("InfoBarShown").ToString() == "True" && DeviceStatus.Attached)
                    ShowInfoBar(TrayIcon.ContextMenuStrip.Items[1], null);
            }
            catch
            {
            }

            try
            {
                // Same registry-driven reopen for the TX bar.
                if (TXBar == null && Registry.GetValue("TXBarShown").ToString() == "True" && DeviceStatus.Attached)
                    ShowTXBar(TrayIcon.ContextMenuStrip.Items[2], null);
            }
            catch
            {
            }

            try
            {
                // Same registry-driven reopen for the stations bar.
                if (StationsInfoBar == null && Registry.GetValue("StationsInfoBarShown").ToString() == "True" && DeviceStatus.Attached)
                    ShowStationsInfoBar(TrayIcon.ContextMenuStrip.Items[3], null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks every active set and group, collecting all their buttons and showing a form for
        /// each group that matches the current band and has a usable button. Example: with Band 40,
        /// a group whose BandsArr holds "40m" or "NONE" is shown. Returns whether ButtonForms holds
        /// any form, which also counts forms not closed beforehand.
        /// </summary>
        internal static bool ShowButtons()
        {
            ActiveButtons = new List<Configuration.Button>();

            foreach (Configuration.ButtonSet set in Configuration.ButtonSets)
            {
                if (set.Active)
                {
                    foreach (Configuration.ButtonGroup group in set.Groups)
                    {
                        // The back-reference to the set is refreshed on every call.
                        group.Parent = set;

                        ActiveButtons.AddRange(group.Buttons);

                        // conditions
                        bool canShow = false;

                        // bands
                        bool bandOK = false;
                        // A group matches when one of its bands equals Band plus "m" or is "NONE";
                        // the first match ends the scan.
                        foreach (string band in group.BandsArr)
                        {
                            if (band == DeviceStatus.Band + "m" || band == "NONE")
                            {
                                bandOK = true;
                                break;
                            }
                        }

                        // Empty groups and groups for other bands get no form, but their buttons
                        // are already in ActiveButtons.
                        if (group.Buttons.Count == 0 || !bandOK)
                            continue;
                        else
                        {
                            // The loop only sets canShow, so a group is shown when at least one of
                            // its buttons is both Active and IsValid.
                            foreach(Configuration.Button btn in group.Buttons.Where(it => it.Active && it.IsValid))
                                canShow = true;

                            if (canShow)
                            {
                                frmButtons button = new frmButtons(group, false);
                                // Registered before Show so that CloseButtons can find and close
                                // it later.
                                ButtonForms.Add(button);

                                button.Show();
                            }
                        }

                    }
                }
            }

            return ButtonForms.Count > 0;
        }

        /// <summary>
        /// Sets CanClose on each form before closing it, then disposes it and empties the list.
        /// ShowButtons appends to the same list, so callers close first to avoid duplicate forms.
        /// </summary>
        internal static void CloseButtons()
        {
            foreach (frmButtons form in Program.ButtonForms)
            {
                form.CanClose = true;
                form.Close();
                form.Dispose();
            }
            ButtonForms.Clear();
        }

        /// <summary>
        /// Closes the main window, then ends the message loop. Exit and ExitThread return to this
        /// handler, so the configuration save at the end still runs.
        /// </summary>
        static void ExitApplication(object sender, EventArgs e)
        {
            if (MainWindow != null)
                MainWindow.Close();

            Application.Exit();
            Application.ExitThread();

            Configuration.Save(ConfigFile);
        }

        /// <summary>
        /// The string is written to a temporary text file and read back as bytes, then
        /// gzip-compressed into fileName. The compressed file is then read back and returned; the
        /// temporary file is deleted, while fileName is left for the caller.
        /// </summary>
        public static byte[] CompressStringToFile(string fileName, string value)
        {
            // Write string to temporary file.
            string temp = Path.GetTempFileName();
            File.WriteAllText(temp, value);

            // Read file into byte array buffer.
            byte[] b;
            using (FileStream f = new FileStream(temp, FileMode.Open))
            {
                b = new byte[f.Length];
                // A single Read of the whole length fills the buffer sized to the file.
                f.Read(b, 0, (int)f.Length);
            }

            // Use GZipStream to write compressed bytes to target file.
            using (FileStream f2 = new FileStream(fileName, FileMode.Create))
            using (System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(f2, System.IO.Compression.CompressionMode.Compress, false))
            {
                gz.Write(b, 0, b.Length);
            }

            FileStream f3 = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(f3);
            // The length is taken from the finished file after the gzip stream was disposed, so
            // the returned array holds the complete compressed data.
            byte[] b2 = reader.ReadBytes((int)new FileInfo(fileName).Length);
            reader.Close();
            File.Delete(temp);

            return b2;
        }

        /// <summary>
        /// Decompresses a gzip byte array entirely in memory and returns the decompressed bytes.
        /// </summary>
        public static byte[] DecompressBytes(byte[] data)
        {
            MemoryStream file = new MemoryStream(data);
            using (System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(file, System.IO.Compression.CompressionMode.Decompress, false))
            {
                MemoryStream mem = new MemoryStream();
                gz.CopyTo(mem);
                return mem.ToArray();
            }
        }

        /// <summary>
        /// Under the USBSync lock, asks the device whether its configuration hash matches. On a
        /// mismatch the user may download the device copy; a match or a null result is only written
        /// to the console.
        /// </summary>
        public static bool CheckKonf()
        {
            // Enter is called before the try, so the finally releases the lock only once it is
            // held.
            System.Threading.Monitor.Enter(USBSync);
            try
            {
                bool? matches = SSCXLDevice.CheckHash();

                if (matches == false)
                {
                    DialogResult dialogResult = MessageBox.Show("Configuration on your PC is different then the one on SSCXL device. \n\nWould you like to download configuration from the SSCXL device?",
                        "SSC XL Configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
                    {
                        byte[] b = SSCXLDevice.DownloadXMLFromDevice();
                        System.Console.Write("Zavrsio download konfiguracije sa SSCXL-a.");

                        // The downloaded bytes replace the configuration file as they are.
                        using (FileStream f = new FileStream(ConfigFile, FileMode.Create))
                        {
                            f.Write(b, 0, b.Length);
                        }

                        // An open main window reloads the file itself. Otherwise the file is
                        // loaded here, the button forms are rebuilt and the configuration is saved
                        // again.
                        if (MainWindow != null)
                            MainWindow.reloadConfiguration(ConfigFile, false);
                        else
                        {
                            Configuration = Configuration.Load(ConfigFile);
                            CloseButtons();
                            ShowButtons();
                            Configuration.Save(ConfigFile);
                        }
                    }
                }
                else if (matches == true)
                {
                    System.Console.WriteLine("Your configuration matches the one on your the SAC XL device.");
                }
                else
                {
                    System.Console.WriteLine("Not connected");
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(USBSync);
            }

            return false;
        }

        /// <summary>
        /// Builds the configuration XML and compresses it to a temporary file while holding
        /// USBSync. The upload itself runs after the lock is released, and its result is returned.
        /// </summary>
        public static bool uploadCurrentConfigurationToDevice()
        {
            System.Threading.Monitor.Enter(USBSync);
            byte[] b;
            try
            {
                System.Console.WriteLine("uploadCurrentConfigurationToDevice()");

                // GetTempFileName creates an empty file; CompressStringToFile overwrites it with
                // FileMode.Create, and it is deleted once the bytes are in memory.
                string tempFile = Path.GetTempFileName();
                string xml = Configuration.GetXML();
                b = CompressStringToFile(tempFile, xml);
                File.Delete(tempFile);
            }
            finally
            {
                System.Threading.Monitor.Exit(USBSync);
            }

            return SSCXLDevice.UploadXMLToDevice(b);
        }

        /// <summary>
        /// Downloads the device configuration under the lock and writes it to fromDevice.xml, a
        /// path relative to the current working directory. It then loads that file, saves it as
        /// ConfigFile and reloads it into the main window, which must exist here.
        /// </summary>
        public static void downloadConfigurationFromDevice()
        {
            System.Threading.Monitor.Enter(USBSync);
            try
            {
                byte[] b = SSCXLDevice.DownloadXMLFromDevice();
                System.Console.Write("Zavrsio");

                using (FileStream f = new FileStream("fromDevice.xml", FileMode.Create))
                {
                    f.Write(b, 0, b.Length);
                }

                Configuration = Configuration.Load("fromDevice.xml");
                Configuration.Save(ConfigFile);
                MainWindow.reloadConfiguration(ConfigFile, false);

                // The button forms are rebuilt from the new configuration using the currently
                // stored band.
                CloseButtons();
                ShowButtons();
            }
            finally
            {
                System.Threading.Monitor.Exit(USBSync);
            }
        }
    }
}
