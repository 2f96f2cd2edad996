/*
 * Fixed-layout record carrying a sub-account ID with old and new password strings.
 */
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTUserPasswordUpdateField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
        /// <summary>
        /// Each password buffer has 41 slots, so at most 40 characters are kept and longer text is
        /// truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string oldPassword;
        /// <summary>
        /// 新密码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string newPassword;
    }
}
