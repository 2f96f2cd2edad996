/*
 * Fixed-layout record pairing a sub-account ID with an order index.
 */
using DorriVik.BravaTor;
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    /// <summary>
    /// Pack = 1 adds no padding, so orderIndex sits right after the 16-byte string.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTCancelOrderRespField
    {
        /// <summary>
        /// 子账号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subAccountID;
        public int orderIndex;
    }
}
