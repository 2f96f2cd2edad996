/*
 * Relays data arriving from the trading and market servers to application code through static
 * events. ServerData holds one server message with its message kind, payload, error payload and
 * request ID, and its Copy method builds a new instance that points at the same payload objects.
 * KnReceiveData pairs each delegate type with a static event and a Push method that callers use to
 * raise that event. A Push method runs the attached handlers synchronously, or does nothing if
 * none are attached. The market-quote pushes add their own steps: PushMarketInfo and
 * PushMarketDepthField store the record in KnDataCenter before notifying, and the depth and
 * market-data pushes drop records that have no contract ID.
 */
using ElteRio.TradeApi;

namespace ElteRio
{
    //服务器上来的数据对象
    public class ServerData
    {
        public KnDataMessage message;//请求类型
        /// <summary>
        /// Typed as object, so consumers must cast it themselves; nothing in this class checks or
        /// limits its runtime type.
        /// </summary>
        public object data;//数据对象
        public object errorData;//错误数据对象
        public int requestID;//请求ID

        /// <summary>
        /// Shallow copy: requestID is copied by value, while data and errorData in the copy refer
        /// to the same objects as the original, so changing a payload object through either
        /// instance shows in both; only reassigning a field on the copy leaves the original
        /// untouched.
        /// </summary>
        public ServerData Copy()
        {
            ServerData servData = new ServerData()
            {
                message = message,
                data = data,
                errorData = errorData,
                requestID = requestID,
            };
            return servData;
        }
    }


    //提供给API的数据对象
    public static class KnReceiveData
    {
        #region TradeConnect

        /// <summary>
        /// Every group below follows one pattern: a delegate type fixes the handler signature, a
        /// static event of that type holds the handlers, and a Push method raises it. Because the
        /// class is static, each event is shared by the whole process and a handler stays attached
        /// until it is removed with -=.
        /// </summary>
        public delegate void ReceiveTradeConnected();//交易服务器连接

        public static event ReceiveTradeConnected OnReceiveTradeConnected;

        public static void PushTradeConnected()
        {
            // The null-conditional invoke reads the event once, so with no handlers the call just
            // returns. With handlers attached, they run synchronously on the caller's thread in
            // subscription order, and an exception from one handler propagates to the caller and
            // skips the handlers after it.
            OnReceiveTradeConnected?.Invoke();
        }
        public delegate void ReceiveTradeDisConnected();//交易服务器断开

        public static event ReceiveTradeDisConnected OnReceiveTradeDisConnected;

        public static void PushTradeDisConnected()
        {
            OnReceiveTradeDisConnected?.Invoke();
        }

        #endregion TradeConnect

        #region TradeLogin

        public delegate void ReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo);//交易登录相应

        public static event ReceiveTradeLogin OnReceiveTradeLogin;

        public static void PushTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            // Both arguments are forwarded unchanged; nothing here inspects rspInfo for an error,
            // so each handler must check it itself.
            OnReceiveTradeLogin?.Invoke(loginField, rspInfo);
        }

        public delegate void ReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage);//登录状态查询响应

        public static event ReceiveTradeLoginStatus OnReceiveTradeLoginStatus;

        public static void PushTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            // Values pass through as given; no range is enforced on percent and statusMessage may
            // be whatever the caller supplied, including null.
            OnReceiveTradeLoginStatus?.Invoke(isCompleted, percent, statusMessage);
        }

        #endregion TradeLogin

        #region TradeOrder

        public delegate void ReceiveOrder(KNTOrderField data);//报单通知

        public static event ReceiveOrder OnReceiveOrder;

        public static void PushOrder(KNTOrderField data)
        {
            OnReceiveOrder?.Invoke(data);
        }

        public delegate void ReceiveCancelOrderAction(KNTCancelOrderRespField data, KNTRspInfoField rspInfo, int requestID);//撤单操作回调

        public static event ReceiveCancelOrderAction OnReceiveCancelOrderAction;

        public static void PushCancelOrderAction(KNTCancelOrderRespField data, KNTRspInfoField rspInfo, int requestID)
        {
            // requestID is forwarded untouched alongside the response, so a handler can compare it
            // with the ID of the call it issued.
            OnReceiveCancelOrderAction?.Invoke(data, rspInfo, requestID);
        }

        #endregion TradeOrder

        #region TradeInfo

        public delegate void ReceiveTradeDetail(KNTTradeField data); //成交通知

        public static event ReceiveTradeDetail OnReceiveTradeDetail;

        public static void PushTradeDetail(KNTTradeField data)
        {
            OnReceiveTradeDetail?.Invoke(data);
        }

        public delegate void ReceiveTradeTotal(KNTTradeTotalField data);//成交统计响应

        public static event ReceiveTradeTotal OnReceiveTradeTotal;
        public static void PushTradeTotal(KNTTradeTotalField data)
        {
            OnReceiveTradeTotal?.Invoke(data);
        }

        public delegate void ReceivePositionTotal(KNTPositionTotalField data);//隔夜持仓修改

        public static event ReceivePositionTotal OnReceivePositionTotal;

        public static void PushPositionTotal(KNTPositionTotalField data)
        {
            OnReceivePositionTotal?.Invoke(data);
        }

        public delegate void ReceiveNotice(KNTNoticeField data);//交易风控通知

        public static event ReceiveNotice OnReceiveNotice;

        public static void PushNotice(KNTNoticeField data)
        {
            OnReceiveNotice?.Invoke(data);
        }

        public delegate void ReceiveRspInfoField(KNTRspInfoField rspData);//响应通知

        public static event ReceiveRspInfoField OnReceiveRspInfoField;

        public static void PushRspInfoField(KNTRspInfoField rspData)
        {
            OnReceiveRspInfoField?.Invoke(rspData);
        }

        public delegate void ReceiveMonitorLine(KNTMonitorLineField data);//卖价追单推送通知

        public static event ReceiveMonitorLine OnReceiveMonitorLine;

        public static void PushMonitorLine(KNTMonitorLineField data)
        {
            OnReceiveMonitorLine?.Invoke(data);
        }

        public delegate void ReceiveOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo);//报单响应

        public static event ReceiveOrderInsert OnReceiveOrderInsert;

        public static void PushOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo)
        {
            // This event is separate from OnReceiveOrder; raising one never raises the other, so a
            // handler that wants both kinds of order data must subscribe to each.
            OnReceiveOrderInsert?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveOrderAction(KNTRspInfoField rspInfo);//下单和撤单失败回调

        public static event ReceiveOrderAction OnReceiveOrderAction;

        public static void PushOrderAction(KNTRspInfoField rspInfo)
        {
            // Only the response info is delivered here, with no order record and no request ID.
            OnReceiveOrderAction?.Invoke(rspInfo);
        }

        public delegate void ReceiveModifyPassword(KNTUserPasswordUpdateField data, KNTRspInfoField rspInfo);

        public static event ReceiveModifyPassword OnReceiveModifyPassword;

        public static void PushModifyPassword(KNTUserPasswordUpdateField data, KNTRspInfoField rspInfo)
        {
            OnReceiveModifyPassword?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveAvailableOpenVolume(KNTAvailableOpenVolume data, KNTRspInfoField rspInfo);

        public static event ReceiveAvailableOpenVolume OnReceiveAvailableOpenVolume;

        public static void PushAvailableOpenVolume(KNTAvailableOpenVolume data, KNTRspInfoField rspInfo)
        {
            OnReceiveAvailableOpenVolume?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveQryConfirmSettlementInfo(KNTQryConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo);

        public static event ReceiveQryConfirmSettlementInfo OnReceiveQryConfirmSettlementInfo;

        public static void PushQryConfirmSettlementInfo(KNTQryConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            OnReceiveQryConfirmSettlementInfo?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo);

        public static event ReceiveSettlementInfo OnReceiveSettlementInfo;

        public static void PushSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            OnReceiveSettlementInfo?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveConfirmSettlementInfo(KNTConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo);

        public static event ReceiveConfirmSettlementInfo OnReceiveConfirmSettlementInfo;

        public static void PushConfirmSettlementInfo(KNTConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            OnReceiveConfirmSettlementInfo?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveSubFundDetail(KNTTradingAccountField data);

        public static event ReceiveSubFundDetail OnReceiveSubFundDetail;

        public static void PushSubFund(KNTTradingAccountField data)
        {
            // Raises OnReceiveSubFundDetail even though the method is named PushSubFund;
            // PushRspSubAccountFund further down carries the same KNTTradingAccountField type on a
            // separate event, and neither push raises the other.
            OnReceiveSubFundDetail?.Invoke(data);
        }

        public delegate void ReceiveSubAccountInfo(KNTSubAccountInfoChangedField data);

        public static event ReceiveSubAccountInfo OnReceiveSubAccountInfo;

        public static void PushSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            OnReceiveSubAccountInfo?.Invoke(data);
        }

        #endregion TradeInfo

        #region TradeSrv

        public delegate void ReceiveExchangeRate(KNTExchangeRateField data, KNTRspInfoField rspInfo);

        public static event ReceiveExchangeRate OnReceiveExchangeRate;

        public static void PushExchangeRate(KNTExchangeRateField data, KNTRspInfoField rspInfo)
        {
            OnReceiveExchangeRate?.Invoke(data, rspInfo);
        }

        public delegate void ReceiveExchangeStatus(KNTExchangeStatusField data);

        public static event ReceiveExchangeStatus OnReceiveExchangeStatus;

        public static void PushExchangeStatus(KNTExchangeStatusField data)
        {
            OnReceiveExchangeStatus?.Invoke(data);
        }

        public delegate void ReceiveRspSubAccountFund(KNTTradingAccountField data);

        public static event ReceiveRspSubAccountFund OnReceiveRspSubAccountFund;

        public static void PushRspSubAccountFund(KNTTradingAccountField data)
        {
            OnReceiveRspSubAccountFund?.Invoke(data);
        }

        #endregion TradeSrv

        #region MarketLogin

        public delegate void ReceiveMarketServerInfo(KNServerInfomation[] data);

        public static event ReceiveMarketServerInfo OnReceiveMarketServerInfo;

        /// <summary>
        /// The array reference itself is handed to every handler, so an element changed by one
        /// handler is seen by the handlers after it and by the caller.
        /// </summary>
        public static void PushMarketServerInfo(KNServerInfomation[] data)
        {
            OnReceiveMarketServerInfo?.Invoke(data);
        }

        public delegate void ReceiveMarketDisconnected();

        public static event ReceiveMarketDisconnected OnReceiveMarketDisconnected;

        public static void PushMarketDisconnected()
        {
            OnReceiveMarketDisconnected?.Invoke();
        }

        public delegate void ReceiveMarketConnected();

        public static event ReceiveMarketConnected OnReceiveMarketConnected;

        public static void PushMarketConnected()
        {
            OnReceiveMarketConnected?.Invoke();
        }

        public delegate void ReceiveMarketConnectedInfo(string host, int port);//获取当前行情服务器连接信息

        public static event ReceiveMarketConnectedInfo OnReceiveMarketConnectedInfo;

        public static void PushMarketConnectedInfo(string host, int port)
        {
            // host and port are forwarded without validation, so handlers receive whatever values
            // the caller passed.
            OnReceiveMarketConnectedInfo?.Invoke(host, port);
        }
        #endregion

        #region MarketInfo

        public delegate void ReceiveExchangeInfo(KNDtSrvExchangeField[] data, int requestID);//获取某个交易所信息回调

        public static event ReceiveExchangeInfo OnReceiveExchangeInfo;

        public static void PushExchangeInfo(KNDtSrvExchangeField[] data, int requestId)
        {
            // The parameter is spelled requestId here but is passed into the delegate's requestID
            // slot unchanged.
            OnReceiveExchangeInfo?.Invoke(data, requestId);
        }

        public delegate void ReceiveProductInfo(KNDtSrvProductField[] data, int requestID);//获取品种基础信息回调

        public static event ReceiveProductInfo OnReceiveProductInfo;

        public static void PushProductInfo(KNDtSrvProductField[] data, int requestID)
        {
            OnReceiveProductInfo?.Invoke(data, requestID);
        }

        public delegate void ReceiveInstrumentInfo(KNInstrumentField[] data, int requestID);//获取合约信息回调

        public static event ReceiveInstrumentInfo OnReceiveInstrumentInfo;

        public static void PushInstrumentInfo(KNInstrumentField[] data, int requestID)
        {
            OnReceiveInstrumentInfo?.Invoke(data, requestID);
        }
        #endregion

        #region MarketQuotationInfo

        public delegate void ReceiveMarketInfo(KNDtSrvMarketDataField data);//获取合约行情数据回调

        public static event ReceiveMarketInfo OnReceiveMarketInfo;

        public static void PushMarketInfo(KNDtSrvMarketDataField data)
        {
            // The data center is updated before subscribers are notified, so a handler runs after
            // the store call has returned; if SetMarketDataInfo throws, no subscriber is notified
            // for this record.
            KnDataCenter.SetMarketDataInfo(data);
            OnReceiveMarketInfo?.Invoke(data);
        }

        public delegate void ReceiveHistoryTickData(KNDtSrvRspHistoryDataField[] data, int requestID);//获取历史tick回调

        public static event ReceiveHistoryTickData OnReceiveHistoryTickData;

        public static void PushHistoryTickData(KNDtSrvRspHistoryDataField[] data, int requestID)
        {
            // Neither a null nor an empty array is rejected; handlers must cope with both.
            OnReceiveHistoryTickData?.Invoke(data, requestID);
        }

        public delegate void ReceiveRtnCandlestickData(KNDtSrvCandlestickDataField data);//获取实时K线数据回调

        public static event ReceiveRtnCandlestickData OnReceiveRtnCandlestickData;

        public static void PushRtnCandlestickData(KNDtSrvCandlestickDataField data)
        {
            // Real-time candles arrive one record per call, unlike PushRspCandlestickData, which
            // delivers an array tagged with a request ID.
            OnReceiveRtnCandlestickData?.Invoke(data);
        }

        public delegate void ReceiveRspCandlestickData(KNDtSrvRspCandlestickDataField[] data, int requestID);//获取历史k线数据回调

        public static event ReceiveRspCandlestickData OnReceiveRspCandlestickData;

        public static void PushRspCandlestickData(KNDtSrvRspCandlestickDataField[] data, int requestID)
        {
            OnReceiveRspCandlestickData?.Invoke(data, requestID);
        }

        public delegate void ReceiveRtnTradeDetailField(KNDtSrvRtnTradeDetailField data);//获取实时分笔成交记录回调

        public static event ReceiveRtnTradeDetailField OnReceiveRtnTradeDetailField;

        public static void PushRtnTradeDetailField(KNDtSrvRtnTradeDetailField data)
        {
            OnReceiveRtnTradeDetailField?.Invoke(data);
        }

        public delegate void ReceiveHandicapTradeDetailField(KNDtSrvRtnTradeDetailField[] data, int requestID);//获取历史分笔成交记录回调

        public static event ReceiveHandicapTradeDetailField OnReceiveHandicapTradeDetailField;

        public static void PushHandicapTradeDetailField(KNDtSrvRtnTradeDetailField[] data, int requestID)
        {
            // Delivers the same record type as PushRtnTradeDetailField, but as a batch with a
            // request ID instead of one record per call.
            OnReceiveHandicapTradeDetailField?.Invoke(data, requestID);
        }


        public delegate void ReceiveMarketDepthField(KNMarketDepthField data);//深度行情数据回调

        public static event ReceiveMarketDepthField OnReceiveMarketDepthField;
        /// <summary>
        /// Filters before storing: a record is logged and discarded when it has no contract ID or
        /// when both sides of the book have zero depth; only records that pass both checks reach
        /// KnDataCenter and the event.
        /// </summary>
        public static void PushMarketDepthField(KNMarketDepthField data)
        {
            // Equivalent to string.IsNullOrEmpty, so an ID made only of whitespace still passes
            // this check.
            if (data.contractId == null || data.contractId == string.Empty)
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "深度行情价格推送合约ID为空，已抛掉");
                return;
            }
            // Dropped only when both depths are zero: askDepth 0 with bidDepth 5 passes, askDepth
            // 0 with bidDepth 0 is discarded.
            if (data.askDepth == 0 && data.bidDepth == 0)//买卖深度均为0时行情没有实际意义
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "深度行情价格推送深度为0，已抛掉");
                return;
            }

            // Store first, then notify; a discarded record never updates KnDataCenter, so the data
            // center keeps the last accepted depth for that contract.
            KnDataCenter.SetDepthMarketDataInfo(data);
            OnReceiveMarketDepthField?.Invoke(data);
        }

        public delegate void ReceiveMarketDataField(KNMarketDataField data);//行情数据回调

        public static event ReceiveMarketDataField OnReceiveMarketDataField;
        /// <summary>
        /// Applies only the contract-ID check; unlike the depth push there is no depth test and no
        /// KnDataCenter update, so every record with an ID goes straight to the handlers.
        /// </summary>
        public static void PushMarketDataField(KNMarketDataField data)
        {
            if (data.contractId == null || data.contractId == string.Empty)
            {
                // The log text names depth quotes even though this path handles KNMarketDataField
                // records, so searching the log for this message matches drops from both pushes.
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "深度行情推送合约ID为空，已抛掉");
                return;
            }

            OnReceiveMarketDataField?.Invoke(data);
        }



        #endregion MarketQuotationInfo
    }
}
