namespace ZalveRex.SSCXL.Panel.Properties
{
    using System.Drawing;

    /// <summary>
    /// Strongly typed access to the images and the icon in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("ZalveRex.SSCXL.Panel.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Icon connect { get { return (Icon)ResourceManager.GetObject("connect"); } }
        internal static Bitmap icon_about1 { get { return (Bitmap)ResourceManager.GetObject("icon_about1"); } }
        internal static Bitmap icon_antenna { get { return (Bitmap)ResourceManager.GetObject("icon_antenna"); } }
        internal static Bitmap icon_config { get { return (Bitmap)ResourceManager.GetObject("icon_config"); } }
        internal static Bitmap icon_configure { get { return (Bitmap)ResourceManager.GetObject("icon_configure"); } }
        internal static Bitmap icon_exit { get { return (Bitmap)ResourceManager.GetObject("icon_exit"); } }
        internal static Bitmap icon_flex { get { return (Bitmap)ResourceManager.GetObject("icon_flex"); } }
        internal static Bitmap icon_minus { get { return (Bitmap)ResourceManager.GetObject("icon_minus"); } }
        internal static Bitmap icon_new { get { return (Bitmap)ResourceManager.GetObject("icon_new"); } }
        internal static Bitmap icon_open { get { return (Bitmap)ResourceManager.GetObject("icon_open"); } }
        internal static Bitmap icon_plus { get { return (Bitmap)ResourceManager.GetObject("icon_plus"); } }
        internal static Bitmap icon_report { get { return (Bitmap)ResourceManager.GetObject("icon_report"); } }
        internal static Bitmap icon_save { get { return (Bitmap)ResourceManager.GetObject("icon_save"); } }
        internal static Bitmap icon_tcp { get { return (Bitmap)ResourceManager.GetObject("icon_tcp"); } }
        internal static Bitmap icon_upload { get { return (Bitmap)ResourceManager.GetObject("icon_upload"); } }
        internal static Bitmap icon_usb { get { return (Bitmap)ResourceManager.GetObject("icon_usb"); } }
    }
}
