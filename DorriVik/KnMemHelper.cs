using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DorriVik
{
    /// <summary>
    /// Copies between managed structs and the unmanaged memory the native libraries use.
    /// </summary>
    public static class KnMemHelper
    {
        /// <summary>
        /// The struct's marshalled bytes; size is Marshal.SizeOf of the struct.
        /// </summary>
        public static byte[] StructToBytes(object structObj, int size)
        {
            byte[] bytes = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structObj, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        /// <summary>
        /// Reads a UTF-8 text of at most length bytes at ptr + offset, ending at the first NUL (callers pass the field size first).
        /// </summary>
        public static string ByteChangeToUtf8(int length, int offset, IntPtr ptr)
        {
            if (ptr == IntPtr.Zero || length <= 0)
            {
                return string.Empty;
            }
            byte[] bytes = new byte[length];
            Marshal.Copy(IntPtr.Add(ptr, offset), bytes, 0, length);
            int end = Array.IndexOf(bytes, (byte)0);
            return Encoding.UTF8.GetString(bytes, 0, end < 0 ? length : end);
        }

        /// <summary>
        /// Reads the NUL-terminated UTF-8 text at ptr.
        /// </summary>
        public static string ByteChangeToUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return string.Empty;
            }
            int length = 0;
            while (Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
            byte[] bytes = new byte[length];
            Marshal.Copy(ptr, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
