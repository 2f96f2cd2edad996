/*
 * Fixed-layout reply record with a confirmation flag character, a confirm day and a sub-account
 * ID.
 */
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTQryConfirmSettlementInfoRespField
    {
        /// <summary>
        /// Marshaled as a single byte under the default ANSI layout.
        /// </summary>
        public char isConfirm;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string confirmDay;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
    }
}
