/*
 * Keeps a 40-byte buffer laid out as a bitmap info header, where each property reads or writes one
 * field at a fixed byte offset through BitConverter, which uses the machine's byte order. Data
 * returns that same buffer, so property writes appear in it and edits to it appear in the
 * properties. A new instance is all zeros, Size included, so callers must set every field they
 * need.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace OpenNETCF.Win32
{
    public class BitmapInfoHeader
    {
        /// <summary>
        /// Backing store for every property. Offsets run 0 to 39, with 32-bit fields apart from the
        /// two 16-bit ones at 12 and 14.
        /// </summary>
        byte[] data;

        public BitmapInfoHeader()
        {
            // Fixed at 40 bytes: the last field, ClrImportant, ends at offset 36 + 4.
            data = new byte[40];
        }

        public int Size
        {
            get { return BitConverter.ToInt32(data, 0); }
            set { BitConverter.GetBytes(value).CopyTo(data, 0); }
        }
        public int Width
        {
            get { return BitConverter.ToInt32(data, 4); }
            set { BitConverter.GetBytes(value).CopyTo(data, 4); }
        }
        public int Height
        {
            get { return BitConverter.ToInt32(data, 8); }
            set { BitConverter.GetBytes(value).CopyTo(data, 8); }
        }
        /// <summary>
        /// Only 16 bits wide, so BitCount starts two bytes later at 14 rather than four.
        /// </summary>
        public Int16 Planes
        {
            get { return BitConverter.ToInt16(data, 12); }
            set { BitConverter.GetBytes(value).CopyTo(data, 12); }
        }
        public Int16 BitCount
        {
            get { return BitConverter.ToInt16(data, 14); }
            set { BitConverter.GetBytes(value).CopyTo(data, 14); }
        }
        public int Compression
        {
            get { return BitConverter.ToInt32(data, 16); }
            set { BitConverter.GetBytes(value).CopyTo(data, 16); }
        }
        public int SizeImage
        {
            get { return BitConverter.ToInt32(data, 20); }
            set { BitConverter.GetBytes(value).CopyTo(data, 20); }
        }
        public int XPelsPerMeter
        {
            get { return BitConverter.ToInt32(data, 24); }
            set { BitConverter.GetBytes(value).CopyTo(data, 24); }
        }
        public int YPelsPerMeter
        {
            get { return BitConverter.ToInt32(data, 28); }
            set { BitConverter.GetBytes(value).CopyTo(data, 28); }
        }
        public int ClrUsed
        {
            get { return BitConverter.ToInt32(data, 32); }
            set { BitConverter.GetBytes(value).CopyTo(data, 32); }
        }
        public int ClrImportant
        {
            get { return BitConverter.ToInt32(data, 36); }
            set { BitConverter.GetBytes(value).CopyTo(data, 36); }
        }

        /// <summary>
        /// Returns the live array rather than a copy, and there is no setter, so the buffer cannot
        /// be replaced.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }
    }
}
