/*
 * Fixed-layout reply record carrying a confirm day and a sub-account ID as inline strings.
 */
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTConfirmSettlementInfoRespField
    {
        /// <summary>
        /// Nine slots hold at most 8 characters plus a terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string confirmDay;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
    }
}
