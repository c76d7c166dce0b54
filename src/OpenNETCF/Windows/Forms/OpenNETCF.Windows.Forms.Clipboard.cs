using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace OpenNETCF.Windows.Forms
{
    /// <summary>
    /// Predefined clipboard format numbers passed to native clipboard calls; each value is fixed by
    /// the platform. There is no member for 3, so the numbers do not run in sequence.
    /// </summary>
    internal enum ClipboardFormats
    {
        Text            = 1,
        Bitmap          = 2,
        SymbolicLink    = 4,
        Dif             = 5,
        Tiff            = 6,
        OemText         = 7,
        Dib             = 8,
        Palette         = 9,
        PenData         = 10,
        Riff            = 11,
        WaveAudio       = 12,
        /// <summary>
        /// UTF-16 text; Text at 1 holds 8-bit characters, so reading the wrong one garbles
        /// non-ASCII text.
        /// </summary>
        UnicodeText     = 13,
    }

    /// <summary>
    /// Provides methods that you can use to implement a transfer mechanism
    /// </summary>
    public interface IDataObject
    {
        /// <summary>
        /// Retrieves the data associated with the specified class type format
        /// </summary>
        /// <param name="format">The Format representing the type of data to retrieve</param>
        /// <returns>The data associated with the specified format</returns>
        /// <exception cref="ExternalException">Clipboard format could not be found</exception>
        object GetData(string format);
        /// <summary>
        /// Determines whether data stored in this instance is associated with, or can be converted to, the specified format
        /// </summary>
        /// <param name="format">The Format representing the type of data to check for</param>
        /// <returns>true if data stored in this instance is associated with, or can be converted to, the specified format; otherwise, false</returns>
        bool GetDataPresent(string format);
        /// <summary>
        /// Stores the specified data and its blind format into this data object
        /// </summary>
        /// <param name="format">The format associated with the data</param>
        /// <param name="data">The data to store</param>
        void SetData(string format, object data);
    }
}
