/*
 * Bridges the order-entry panel and the trading data layer: UI commands arrive through
 * SendMessage, and pushes from KnReceiveData are filtered and re-raised as this class's own
 * events. The instrumentID field, set when the panel switches instrument, filters market data,
 * available-volume replies, orders, trades and closable volumes, and tradeVisible also gates the
 * order and trade handlers. Start subscribes the handlers and replays cached positions, and
 * Dispose removes the same delegates. A switch to a new instrument, or a visible order or trade on
 * it with a known quote, sends an available-open-volume query, and available-volume pushes are
 * clamped before OnReceiveAvailableVolume is raised.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DorriVik;
using DorriVik.BravaTor;
using IxveZa;
using ElteRio.TradeApi;

namespace ElteRio.TradeAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 下单 适配器
    /// </summary>
    public class KnOrderInsertAdapter : KnIAdapter
    {
        /// <summary>
        /// 接收默认可开等数据
        /// </summary>
        public event ReceiveAvailableOpenVolume OnReceiveAvailableVolume;

        /// <summary>
        /// 接收可平持仓量
        /// </summary>
        public event ReceiveAvailableCloseVolume OnReceiveAvailableCloseVolume;

        /// <summary>
        /// 接收订单行情
        /// </summary>
        public event ReceiveMarketData OnReceiveMarketData;

        /// <summary>
        /// 设置系统参数
        /// </summary>
        public event SetSystemParams OnSetSystemParams;

        /// <summary>
        /// 设置合约品种参数
        /// </summary>
        public event SetProductParams OnSetProductParams;

        /// <summary>
        /// 设置下单板样式
        /// </summary>
        public event SetOrderPlateStyle OnSetOrderPlateStyle;

        /// <summary>
        /// 设置下单合约
        /// </summary>
        public event SetOrderInsertInstrument OnSetOrderInsertInstrument;

        /// <summary>
        /// 发送快捷键
        /// </summary>
        public event SendShortcut OnSendShortcut;

        /// <summary>
        /// 接收账户信息
        /// </summary>
        public event ReceivePositionTotal OnReceivePositionTotal;

        /// <summary>
        /// 接收交易子账户名变更
        /// </summary>
        public event ReceiveSubAccountInfo OnReceiveSubAccountInfo;

        /// <summary>
        /// 交易登录
        /// </summary>
        public event ReceiveTradeLogin OnReceiveTradeLogin;

        #region 变量定义

        /// <summary>
        /// 注册合约的行情数据
        /// </summary>
        private SetInstrumentField setInstrumentField = new SetInstrumentField();

        /// <summary>
        /// 合约ID
        /// </summary>
        public string instrumentID = string.Empty;

        /// <summary>
        /// 交易面板是否可见
        /// </summary>
        public bool tradeVisible = false;

        /// <summary>
        /// 是否启动快速下单(交易筛选用）
        /// </summary>
        public bool startQuick = false;

        /// <summary>
        /// 委托单回调
        /// </summary>
        private KnReceiveData.ReceiveOrder onReceiveOrder = null;

        /// <summary>
        /// 成交单回调
        /// </summary>
        private KnReceiveData.ReceiveTradeDetail onReceiveTradeDetail = null;

        /// <summary>
        /// 账户信息回调
        /// </summary>
        private KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;

        /// <summary>
        /// 默认可开持仓回调
        /// </summary>
        private KnReceiveData.ReceiveAvailableOpenVolume onReceiveAvailableOpenVolume = null;

        /// <summary>
        /// 行情推送回调
        /// </summary>
        private KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;

        /// <summary>
        /// 子账户信息变化回调
        /// </summary>
        private KnReceiveData.ReceiveSubAccountInfo onReceiveSubAccountInfo = null;

        /// <summary>
        /// 交易登录回调
        /// </summary>
        private KnReceiveData.ReceiveTradeLogin onReceiveTradeLogin = null;

        #endregion 变量定义

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // Fixed tag that tells this adapter apart from the position and trade-detail adapters,
            // which return ADAPTERPOSITION and ADAPTERTRADEDETAIL.
            return KnAdapter.ADAPTERORDERINSERT;
        }

        /// <summary>
        /// 获取适配器数据
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendParams"></param>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Only ORDERINSERTQUICK has an answer, the startQuick flag boxed as a bool; sendParams
            // is never read, and every other message returns null.
            if (message == KnOperMessage.ORDERINSERTQUICK)
            {
                return startQuick;
            }
            return null;
        }

        /// <summary>
        /// 接收UI传入的消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendParams"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Cases that read sendParams check its count first; a short list writes a Trace log
            // and breaks, so the message is dropped without raising any event.
            switch (message)
            {
                case KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT://下单面板切换合约操作
                    // A fresh field is created before parsing, so after a rejected message
                    // setInstrumentField holds defaults plus whatever was parsed before the
                    // failing check, not the previous instrument's data.
                    setInstrumentField = new SetInstrumentField();
                    // Expected layout: [0] instrument ID, [1]-[4] the bOffset, bDirection, bHedge
                    // and bPrice flags, [5]-[7] offset, direction and hedge enum names, [8] price,
                    // [9] source tag. Every item goes through ToString, so a bool true parses back
                    // from "True" and an enum value from its name; a price of 3500.5 becomes
                    // "3500.5" and parses back to 3500.5. Fewer than 10 items, or the first failed
                    // parse, ends the case here.
                    if (sendParams.Count() < 10 ||
                        !Boolean.TryParse(sendParams[1].ToString(),out setInstrumentField.bOffset)||
                        !Boolean.TryParse(sendParams[2].ToString(), out setInstrumentField.bDirection) ||
                        !Boolean.TryParse(sendParams[3].ToString(), out setInstrumentField.bHedge) ||
                        !Boolean.TryParse(sendParams[4].ToString(), out setInstrumentField.bPrice) ||
                        !Enum.TryParse(sendParams[5].ToString(),out setInstrumentField.offset) ||
                        !Enum.TryParse(sendParams[6].ToString(), out setInstrumentField.direction) ||
                        !Enum.TryParse(sendParams[7].ToString(), out setInstrumentField.hedge) ||
                        !double.TryParse(sendParams[8].ToString(), out setInstrumentField.price))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnOrderInsertAdapter] 下单板切换合约参数异常 :{0}", sendParams);
                        break;
                    }
                    // This local shadows the field; it is compared with this.instrumentID below
                    // and only copied into the field at the end, so until then the field still
                    // holds the previous instrument.
                    string instrumentID = sendParams[0].ToString();
                    setInstrumentField.fromSource = sendParams[9].ToString();

                    // The instrument must be known to KnDataCenter; GetInstrumentInfo fills
                    // instrumentData by ref, and a false return drops the switch with no event and
                    // no change to this.instrumentID.
                    bool productStatus = KnDataCenter.GetInstrumentInfo(instrumentID, ref setInstrumentField.instrumentData);
                    if (!productStatus)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 切换合约异常，合约未找到 : {0}", new object[] { instrumentID });
                        break;
                    }

                    // A missing quote is not fatal: mdExists records whether marketData was
                    // filled, so subscribers can tell a switch that has no quote yet, and the
                    // switch carries on.
                    setInstrumentField.mdExists = KnDataCenter.GetMarketDataInfo(instrumentID, ref setInstrumentField.marketData);
                    if (!setInstrumentField.mdExists)
                    {
                        if (OnSetOrderInsertInstrument != null)
                        {
                            OnSetOrderInsertInstrument(setInstrumentField);
                        }
                        IxveZa.Write(IxveZaEnum.WARNING,"[KnOrderInsertAdapter] 切换合约异常，行情未找到：{0}", new object[] { instrumentID });
                    }
                    
                    // A price that CheckDataValidity rejects is replaced by 0 before the field is
                    // published.
                    setInstrumentField.price = KnFuncHelp.CheckDataValidity(setInstrumentField.price) ? setInstrumentField.price : 0;
                    if (OnSetOrderInsertInstrument != null)
                    {
                        OnSetOrderInsertInstrument(setInstrumentField);
                    }
                    // 合约切换 更新可开手数
                    if (instrumentID != this.instrumentID)
                    {
                        // 根据配置项，发送可开持仓数量查询
                        KnTradeApi.KNReqQryAvailableOpenVolume(instrumentID, KNTHedgeFlag.Speculation);
                        // Only a real change of instrument sends the available-open query, always
                        // with the Speculation hedge flag, and registers the instrument in
                        // KnDataCenter; resending the current instrument just raises
                        // OnSetOrderInsertInstrument again.
                        KnDataCenter.SetInsertOrderInstrument(instrumentID);
                    }
                    // Set last so the comparison above sees the old value; from here on every push
                    // handler filters on this ID.
                    this.instrumentID = instrumentID;
                    break;
                // Accepted and ignored by this adapter, as are ORDERINSERTCUTINSTRUMENT,
                // CUTMARKETINSTRUMENT and CUTMARKETROW0 below.
                case KnOperMessage.POSITIONCUTINSTRUMENT://持仓面板切换合约操作
                    break;
                case KnOperMessage.SETSYSTEMPARAMS://系统参数
                    // Only sendParams[0] is read, and it must be a KnSystemParams; a value of
                    // another type makes the cast throw InvalidCastException instead of being
                    // logged.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 设置系统参数失败:{0}", sendParams);
                        break;
                    }
                    KnSystemParams systemParams = (KnSystemParams)sendParams[0];
                    if (OnSetSystemParams != null)
                    {
                        OnSetSystemParams(systemParams);
                    }
                    break;
                // Same pattern as the system parameters: one KnProductParams at [0], forwarded
                // unchanged.
                case KnOperMessage.SETPRODUCTPARAMS://设置合约品种参数
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 设置合约品种参数失败:{0}", sendParams);
                        break;
                    }
                    KnProductParams productParams = (KnProductParams)sendParams[0];
                    if (OnSetProductParams != null)
                    {
                        OnSetProductParams(productParams);
                    }
                    break;
                // One KnOrderPlateStyle at [0], forwarded to OnSetOrderPlateStyle.
                case KnOperMessage.SETORDERPLATESTYLE://设置下单板样式
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 设置下单板样式失败:{0}", sendParams);
                        break;
                    }
                    KnOrderPlateStyle orderStyle = (KnOrderPlateStyle)sendParams[0];
                    if (OnSetOrderPlateStyle != null)
                    {
                        OnSetOrderPlateStyle(orderStyle);
                    }
                    break;
                case KnOperMessage.SHORTCUTTOSETORDERINSERT://发送快捷键操作
                    // Needs three items: [0] an event name turned into a string, [1] the sender
                    // passed through as it is, [2] a KeyEventArgs; extra items are ignored.
                    if (sendParams.Count() < 3)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 发送快捷键异常 :{0}", sendParams);
                        break;
                    }

                    if (OnSendShortcut != null)
                    {
                        OnSendShortcut(sendParams[0].ToString(), sendParams[1], (KeyEventArgs)sendParams[2]);
                    }
                    break;
                case KnOperMessage.SETTRADEVISIBLE://设置交易面板可见状态
                    if (sendParams.Count() < 1)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnOrderInsertAdapter] 交易面板隐藏消息异常 :{0}", sendParams);
                        break;
                    }
                    // Convert.ToBoolean accepts a bool or a "True"/"False" string; while the flag
                    // is false, the order and trade handlers return early and send no
                    // available-volume query.
                    tradeVisible = Convert.ToBoolean(sendParams[0]);
                    break;
                case KnOperMessage.ORDERINSERTCUTINSTRUMENT:
                    // 用于下单面板，行情和合约发生变化时
                    break;
                case KnOperMessage.CUTMARKETINSTRUMENT:
                    // 用于行情面板，行情和合约发生变化时
                    break;
                case KnOperMessage.CUTMARKETROW0:
                    // 用于行情面板，行0行情和合约发生变化时
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 适配器开始动作
        /// </summary>
        public void Start()
        {
            // 回调申请
            onReceiveOrder = KnReceiveData_OnReceiveOrder;
            onReceiveTradeDetail = KnReceiveData_OnReceiveTradeDetail;
            onReceivePositionTotal = KnReceiveData_OnReceivePositionTotal;
            onReceiveAvailableOpenVolume = KnReceiveData_OnReceiveAvailableOpenVolume;
            onReceiveMarketInfo = KnReceiveData_OnReceiveMarketInfo;
            onReceiveSubAccountInfo = KnReceiveData_OnReceiveSubAccountInfo;
            onReceiveTradeLogin = KnReceiveData_OnReceiveTradeLogin;

            // The handlers are attached before the cached positions are replayed below, and the
            // delegates stored in the fields are the ones Dispose removes.
            KnReceiveData.OnReceiveOrder += onReceiveOrder;
            KnReceiveData.OnReceiveTradeDetail += onReceiveTradeDetail;
            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;
            KnReceiveData.OnReceiveAvailableOpenVolume += onReceiveAvailableOpenVolume;
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;
            KnReceiveData.OnReceiveTradeLogin += onReceiveTradeLogin;

            // 资金更新后，添加到持仓的补发动作，防止有持仓数据，然后成交数据不再补发导致的持仓未显示出来
            lock (KnDataCenter.PositionField)
            {
                // Each cached position goes through the live handler, so OnReceivePositionTotal
                // fires for every one and OnReceiveAvailableCloseVolume fires only for the current
                // instrument; subscribers run while the PositionField lock is held.
                foreach (KNTPositionTotalField info in KnDataCenter.PositionField.Values)
                {
                    KnReceiveData_OnReceivePositionTotal(info);
                }
            }
        }

        /// <summary>
        /// 接收行情数据
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            // Only quotes for the instrument on the panel pass; before the first switch the ID is
            // empty.
            if (data.szInstrumentID != this.instrumentID) return;
            // With no subscriber the quote is dropped before setInstrumentField.marketData is
            // updated, so the stored quote is refreshed only while someone listens.
            if (OnReceiveMarketData == null)
            {
                return;
            }
            // 将当前行情数据 赋值至setInstrumentField 变量
            setInstrumentField.marketData = data;

            OnReceiveMarketData(data);
        }

        /// <summary>
        /// 接收子账户信息变化
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            if (OnReceiveSubAccountInfo == null)
            {
                return;
            }

            OnReceiveSubAccountInfo(data);
        }

        /// <summary>
        /// 接收交易登录
        /// </summary>
        /// <param name="loginField"></param>
        /// <param name="rspInfo"></param>
        public void KnReceiveData_OnReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            // A login with a non-zero ErrorID is not forwarded; loginField reaches subscribers
            // only on success.
            if (rspInfo.ErrorID != 0)
            {
                return;
            }
            if (OnReceiveTradeLogin == null)
            {
                return;
            }

            OnReceiveTradeLogin(loginField);
        }

        /// <summary>
        /// 接收可开持仓量
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        public void KnReceiveData_OnReceiveAvailableOpenVolume(KNTAvailableOpenVolume data, KNTRspInfoField rspInfo)
        {
            // Replies for any other instrument are ignored, so a late reply for an instrument the
            // panel has left does not overwrite the display.
            if (data.instrumentID != this.instrumentID) return;
            if (OnReceiveAvailableVolume == null)
            {
                return;
            }

            // A failed reply zeroes both volumes instead of being dropped, and negative values are
            // then clamped to 0. Example: buy -3 and sell 5 with ErrorID 0 become buy 0 and sell
            // 5; with any non-zero ErrorID they become 0 and 0.
            if (rspInfo.ErrorID != 0)
            {
                data.buyOpenVolume = 0;
                data.sellOpenVolume = 0;
            }

            if (data.buyOpenVolume < 0)
            {
                data.buyOpenVolume = 0;
            }
            if (data.sellOpenVolume < 0)
            {
                data.sellOpenVolume = 0;
            }

            OnReceiveAvailableVolume(data);
        }

        /// <summary>
        /// 接收账户信息
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceivePositionTotal(KNTPositionTotalField data)
        {
            // Every position is forwarded whatever its instrument; only the closable-volume event
            // below is limited to the current one.
            if (OnReceivePositionTotal != null)
            {
                OnReceivePositionTotal(data);
            }

            if (this.instrumentID != data.instrumentID)
            {
                return;
            }
            if (OnReceiveAvailableCloseVolume != null)
            {
                // GetDirectionBySide turns the position side into a KNTDirection, and
                // closableVolume is passed as the volume for that direction.
                OnReceiveAvailableCloseVolume(data.instrumentID, KnFuncHelp.GetDirectionBySide(data.side), data.closableVolume);
            }
        }

        /// <summary>
        /// 接收成交单
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveTradeDetail(KNTTradeField data)
        {
            if (data.instrumentID != this.instrumentID) return;//2018.11.08 加入合约判断逻辑
            // While the panel is hidden, trades on the current instrument send no query.
            if (!tradeVisible)
            {
                return;
            }

            KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
            // The query is sent only when KnDataCenter has a quote for the instrument, and
            // marketData is not used beyond that check. The trade's own hedge flag is passed, not
            // the Speculation flag that the switch path uses.
            bool mdStatus = KnDataCenter.GetMarketDataInfo(data.instrumentID, ref marketData);
            if (mdStatus)
            {
                // 取成交对应明细
                KnTradeApi.KNReqQryAvailableOpenVolume(data.instrumentID, data.hedgeFlag);
            }
        }

        /// <summary>
        /// 接收委托单
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            if (data.instrumentID != this.instrumentID) return;//2018.11.08 加入合约判断逻辑
            if (!tradeVisible)
            {
                return;
            }

            // Rejected orders do not change open volume, so they send no query; a cancel frees
            // what the order froze, so it does.
            if (data.orderStatus == KNTOrderStatus.Error)
            {
                return;
            }

            // Same rule as for trades: a quote must exist, and the order's own hedge flag is
            // passed to the query.
            KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
            bool mdStatus = KnDataCenter.GetMarketDataInfo(data.instrumentID, ref marketData);
            if (mdStatus)
            {
                // 取成交对应明细
                KnTradeApi.KNReqQryAvailableOpenVolume(data.instrumentID, data.hedgeFlag);
            }
        }

        /// <summary>
        /// 释放所有需要释放的资源
        /// </summary>
        public void Dispose()
        {
            // Removes the delegates Start stored; if Start never ran the fields are null, and
            // removing null leaves the events unchanged.
            KnReceiveData.OnReceiveOrder -= onReceiveOrder;
            KnReceiveData.OnReceiveTradeDetail -= onReceiveTradeDetail;
            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;
            KnReceiveData.OnReceiveAvailableOpenVolume -= onReceiveAvailableOpenVolume;
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;
            KnReceiveData.OnReceiveTradeLogin -= onReceiveTradeLogin;
        }

        #region 委托

        /// <summary>
        /// 接收可开持仓委托
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveAvailableOpenVolume(KNTAvailableOpenVolume data);

        /// <summary>
        /// 接收可平持仓量委托
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <param name="volume"></param>
        public delegate void ReceiveAvailableCloseVolume(string instrumentID, KNTDirection direction, int volume);

        /// <summary>
        /// 接收订单行情
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveMarketData(KNDtSrvMarketDataField data);

        /// <summary>
        /// 设置系统参数委托
        /// </summary>
        /// <param name="systemParams"></param>
        public delegate void SetSystemParams(KnSystemParams systemParams);

        /// <summary>
        /// 设置合约品种参数委托
        /// </summary>
        /// <param name="productParams"></param>
        public delegate void SetProductParams(KnProductParams productParams);

        /// <summary>
        /// 设置下单板样式委托
        /// </summary>
        /// <param name="orderStyle"></param>
        public delegate void SetOrderPlateStyle(KnOrderPlateStyle orderStyle);

        /// <summary>
        /// 设置下单合约委托
        /// </summary>
        /// <param name="setInstrumentField"></param>
        public delegate void SetOrderInsertInstrument(SetInstrumentField setInstrumentField);

        /// <summary>
        /// 发送快捷键委托
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void SendShortcut(string eventName, Object sender, KeyEventArgs e);

        /// <summary>
        /// 接收交易账户信息
        /// </summary>
        /// <param name="position"></param>
        public delegate void ReceivePositionTotal(KNTPositionTotalField position);

        /// <summary>
        /// 接收子账户信息变化
        /// </summary>
        /// <param name="subAccount"></param>
        public delegate void ReceiveSubAccountInfo(KNTSubAccountInfoChangedField subAccount);

        /// <summary>
        /// 接收交易登录
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveTradeLogin(KNTTradeLoginField data);

        #endregion 委托
    }
}
