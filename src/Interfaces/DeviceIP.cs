/*
 * Holds a device's network settings: an automatic flag and six strings for address, mask, gateway,
 * two DNS servers and master. The properties read and write their fields with no checks or
 * conversion, so values are kept exactly as given, including null.
 */
using System.Windows.Forms;

namespace ZalveRex.SSCXL.Panel.Interfaces
{
    public class DeviceIP
    {
        /// <summary>
        /// Until they are set, the fields keep their defaults: false for the flag and null for the
        /// strings.
        /// </summary>
        bool automatic;
        string ip, mask, gateway, dns1, dns2, master;

        public bool Automatic
        {
            get { return automatic; }
            set { automatic = value; }
        }

        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }

        public string Mask
        {
            get { return mask; }
            set { mask = value; }
        }
        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }
        public string DNS1
        {
            get { return dns1; }
            set { dns1 = value; }
        }
        public string DNS2
        {
            get { return dns2; }
            set { dns2 = value; }
        }
        public string Master
        {
            get { return master; }
            set { master = value; }
        }
    }
}
