/*
 * Declares entry points of the native KN_Encrypt.dll, called with cdecl and ANSI strings; each
 * passes a source string with its length and a StringBuilder destination.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ElteRio
{
    public static class KnEncryptInterface
    {
        /// <summary>
        /// A StringBuilder parameter is marshaled as a writable ANSI buffer of its capacity, so
        /// callers create it large enough before calling.
        /// </summary>
        [DllImport("KN_Encrypt.dll", EntryPoint = "KN_LocalEncrypt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KN_LocalEncrypt(string szSrc, int nSrc, StringBuilder szDest);

        [DllImport("KN_Encrypt.dll", EntryPoint = "KN_LocalDecrypt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KN_LocalDecrypt(string szSrc, int nSrc, StringBuilder szDest);

        /// <summary>
        /// The seeded pair also takes a seed string and its length.
        /// </summary>
        [DllImport("KN_Encrypt.dll", EntryPoint = "KN_Encrypt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KN_Encrypt(string szSrc, int nSrc, string szSeed, int nSeed, StringBuilder szDest);

        [DllImport("KN_Encrypt.dll", EntryPoint = "KN_Decrypt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KN_Decrypt(string szSrc, int nSrc, string szSeed, int nSeed, StringBuilder szDest);
    }
}
