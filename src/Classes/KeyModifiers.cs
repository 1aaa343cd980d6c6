using System;

namespace ZalveRex.SSCXL.Panel.Classes
{
    /// <summary>
    /// Special key (modifier) values
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        /// <summary>Either ALT key.</summary>
        Alt = 0x0001,

        /// <summary>Either CTRL key.</summary>
        Control = 0x0002,

        /// <summary>Either SHIFT key.</summary>
        Shift = 0x0004,

        /// <summary>Either WINDOWS key.</summary>
        Windows = 0x0008,

        /// <summary>No repeats if key is held.</summary>
        NoRepeat = 0x4000
    }
}
