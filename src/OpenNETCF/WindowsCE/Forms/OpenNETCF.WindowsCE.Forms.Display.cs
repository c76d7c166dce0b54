using System;

namespace OpenNETCF.WindowsCE.Forms
{
    /// <summary>
    /// Additional fields in the Device Mode structure
    /// </summary>
    [Flags]
    internal enum DM : int
    {
        /// <summary>
        /// Bits for the device-mode field mask, which tells the native call which members are
        /// filled in; combine with |.
        /// </summary>
        ORIENTATION           = 0x00000001,
        PAPERSIZE             = 0x00000002,
        PRINTQUALITY          = 0x00000400,
        COLOR                 = 0x00000800,
        BITSPERPEL            = 0x00040000,
        PELSWIDTH             = 0x00080000,
        PELSHEIGHT            = 0x00100000,
        DISPLAYORIENTATION    = 0x00800000,
        /// <summary>
        /// Asks which rotations the display supports instead of applying DISPLAYORIENTATION.
        /// </summary>
        DISPLAYQUERYORIENTATION = 0x01000000,
    }

    /// <summary>
    /// The direction of a specific rotation
    /// </summary>
    /// <remarks>Minimum US 6.0 to use rotations other than 180 degrees</remarks>
    public enum ScreenOrientation : short
    {
        /// <summary>
        /// 0 degrees. The normal orientation.
        /// </summary>
        Angle0   = 0,
        /// <summary>
        /// 90 degree rotation
        /// </summary>
        /// <remarks>Minimum US 6.0 to use rotation</remarks>
        Angle90  = 1,
        /// <summary>
        /// 180 degree rotation
        /// </summary>
        Angle180 = 2,
        /// <summary>
        /// 270 degree rotation
        /// </summary>
        /// <remarks>Minimum US 6.0 to use rotation</remarks>
        Angle270 = 4,
    }
}
