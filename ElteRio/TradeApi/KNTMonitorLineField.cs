using DorriVik.BravaTor;
using System.Runtime.InteropServices;

namespace ElteRio.TradeApi
{
    /// <summary>
    /// 监控线结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTMonitorLineField
    {
        /// <summary>
        /// 子账户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]//mulit-subaccount
        public string subAccountID;
        /// <summary>
        /// 监控线
        /// </summary>
        public double monitorLine;
        /// <summary>
        /// 平仓控制
        /// </summary>
        public KNTAdjustPosition adjustPosition;
        /// <summary>
        /// 禁止交易
        /// </summary>
        public KNTMonitorTradeRight forbidOpen;
    }
}
