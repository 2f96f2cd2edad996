using System.Runtime.InteropServices;
using DorriVik.BravaTor;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Native layout: funds for one subaccount in one currency. The fields are values computed on
    /// the native side and are not recomputed here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTTradingAccountField
    {
        /// <summary>
        /// 子账户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]//mulit-subaccount
        public string subAccountID;
        /// <summary>
        /// 子账户名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string subAccountName;
        /// <summary>
        /// 入金金额
        /// </summary>
        public double deposit;

        /// <summary>
        /// 出金金额
        /// </summary>
        public double withdraw;

        /// <summary>
        /// 冻结的保证金
        /// </summary>
        public double frozenMargin;

        /// <summary>
        /// 冻结的手续费
        /// </summary>
        public double frozenCommission;

        /// <summary>
        /// 当前保证金总额
        /// </summary>
        public double currMargin;

        /// <summary>
        /// 手续费
        /// </summary>
        public double commission;

        /// <summary>
        /// 平仓盈亏
        /// </summary>
        public double closeProfit;

        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public double positionProfit;

        /// <summary>
        /// 可用资金
        /// </summary>
        public double available;

        /// <summary>
        /// 可取资金
        /// </summary>
        public double withdrawQuota;

        /// <summary>
        /// 当日静态权益
        /// </summary>
        public double totayStaticFund;

        /// <summary>
        /// 当日动态权益
        /// </summary>
        public double totayDynamicFund;

        /// <summary>
        /// 风险度
        /// </summary>
        public double riskRate;
        /// <summary>
        /// 交易权限
        /// </summary>
        public KNTTradeRight tradeRight;
        /// <summary>
        /// 币种代码
        /// 多个子账户可能存在 同名的境内和境外分户
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string currencyID;
        /// <summary>
        /// 上次结算准备信息
        /// </summary>
		public double preBalance;
        /// <summary>
        /// 上次信用额度
        /// </summary>
        public double preCredit;
        /// <summary>
        /// 信用额度
        /// </summary>
        public double credit;
    }
}
