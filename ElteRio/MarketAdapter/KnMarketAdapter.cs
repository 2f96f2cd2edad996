/*
 * KnMarketAdapter sits between the data feed and one market-list or optional-list grid. It
 * subscribes to KnReceiveData's static events and forwards exchange and instrument records at
 * once. Market ticks are first folded into a per-instrument buffer, which a background thread
 * flushes every 50 ms through OnReceiveMarketData. Commands from the host arrive as KnOperMessage
 * values in SendMessage, which raises the matching UI event or calls KnDataCenter; several
 * commands replay cached snapshots between OnStartSendCacheData and OnFinishSendCacheData while
 * sendCacheData pauses the flush thread. Set the adapter type before the row and visible-range
 * calls, because those calls branch on it, and attach handlers before Start.
 */
using DorriVik.BravaTor;
using IxveZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ElteRio.MarketAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// Each instance is one grid's adapter; its Guid is the key KnDataCenter uses for this grid's
    /// optional instruments and its referenced subscriptions.
    /// </summary>
    public class KnMarketAdapter : KnIAdapter
    {
        #region param
        /// <summary>
        /// Raised once per exchange record, synchronously on whatever thread KnReceiveData delivers
        /// on; these records are not buffered.
        /// </summary>
        public delegate void ReceiveExhcangeData(KNDtSrvExchangeField data);
        public event ReceiveExhcangeData OnReceiveExhcangeData;

        /// <summary>
        /// Raised from the flush thread for live ticks, and from the caller's thread during the
        /// snapshot replays in SendMessage.
        /// </summary>
        public delegate void ReceiveMarketData(KNDtSrvMarketDataField data);
        public event ReceiveMarketData OnReceiveMarketData;

        public delegate void ReceiveInstrument(KNInstrumentField instrument);
        public event ReceiveInstrument OnReceiveInstrument;

        /// <summary>
        /// When a handler is attached, its result answers GETOPTIONALINSTRUMENTS in place of the
        /// locally stored list.
        /// </summary>
        public delegate List<string> RequestInstruments();
        public event RequestInstruments OnRequestInstruments;

        public delegate void HScrollValueChange(float value);
        public event HScrollValueChange OnHScrollValueChange;

        /// <summary>
        /// The second argument is a string: CHANGEEXCHANGE passes the caller's second parameter
        /// text, and CHANGESIZERTYPE always passes "TRUE".
        /// </summary>
        public delegate void ChangeExchange(string exchangeID, string activeSelectExchange, ExchangeSizerType sizerType);
        public event ChangeExchange OnChangeExchange;

        /// <summary>
        /// Receives the instrument list chosen by SELECTPRODUCTSIZER before that list's market data
        /// is replayed.
        /// </summary>
        public delegate void ChangeProduct(List<KNInstrumentField> instruments);
        public event ChangeProduct OnChangeProduct;

        public delegate void ChangeSelectedRow(int rowIndex);
        public event ChangeSelectedRow OnChangeSelectedRow;

        public delegate void ChangeSelectedRowKey(string instrumentId);
        public event ChangeSelectedRowKey OnChangeSelectedRowKey;

        /// <summary>
        /// Raised by CUTMARKETROW0, which takes no parameters.
        /// </summary>
        public delegate void ChangeSelectedRow0();
        public event ChangeSelectedRow0 OnChangeSelectedRow0;

        /// <summary>
        /// The bool is true for ADDMARKETOPTIONAL and false for REMOVEMARKETOPTIONAL.
        /// </summary>
        public delegate void DealInstrumentOptional(string instrumentId, bool isAdd);
        public event DealInstrumentOptional OnDealInstrumentOptional;

        public delegate void SetMarketGridStyle(KnGridStyle style);
        public event SetMarketGridStyle OnSetMarketGridStyle;

        public delegate void SetGridStyleFormStyle(KnSetGridStyleFormStyle style);
        public event SetGridStyleFormStyle OnSetGridStyleFormStyle;

        public delegate void OpenSetColumnStyle();
        public event OpenSetColumnStyle OnOpenSetColumnStyle;

        /// <summary>
        /// Start and finish bracket a synchronous replay of cached market records, so a grid can
        /// hold off redrawing until the whole batch has arrived.
        /// </summary>
        public delegate void StartSendCacheData();
        public event StartSendCacheData OnStartSendCacheData;

        public delegate void FinishSendCacheData();
        public event FinishSendCacheData OnFinishSendCacheData;

        public delegate void AllowRefreshMarketGrid();
        public event AllowRefreshMarketGrid OnAllowRefreshMarketGrid;

        public delegate void SetSystemParams(KnSystemParams systemParams);
        public event SetSystemParams OnSetSystemParams;

        public delegate void CutTabToSetOrderInsert(string instrumentId);
        public event CutTabToSetOrderInsert OnCutTabToSetOrderInsert;

        public delegate void ClearRowFiter(bool refreshGridFlag);
        public event ClearRowFiter OnClearRowFiter;

        public delegate void SetNeedRefresh(string tabName);
        public event SetNeedRefresh OnSetNeedRefresh;

        /// <summary>
        /// Query callbacks: GetAssignData returns their result when they are attached, instead of
        /// the adapter's own state.
        /// </summary>
        public delegate string RequestDefaultRow();
        public event RequestDefaultRow OnRequestDefaultRow;

        public delegate string RequestSelectRow();
        public event RequestSelectRow OnRequestSelectRow;

        /// <summary>
        /// Set once in the constructor and never changed. SETMODESUBSCRIPTION refuses to register
        /// references under Guid.Empty.
        /// </summary>
        Guid Guid;
        KnAdapter adapterType;
        /// <summary>
        /// Fallback answer for GETSELECTEDROW when nothing handles OnRequestSelectRow; it is
        /// updated by SetActivateRow.
        /// </summary>
        string activateRow = "";
        string defaultRow = null;
        /// <summary>
        /// Private copy made by SetOptionalInstruments; OPTIONALREFERDATA replays exactly this
        /// list.
        /// </summary>
        List<string> optionalInstruments = new List<string>();
        /// <summary>
        /// Holds the exchange ID after CHANGEEXCHANGE, or exchange plus sizer after
        /// SELECTPRODUCTSIZER. It keys the market grid's stored active row and is what
        /// GETENVIRONMENTKEY returns.
        /// </summary>
        string environmentKey = string.Empty;
        /// <summary>
        /// The last valid parameters for these three commands, kept so that Start can re-send them
        /// to handlers attached after the commands first arrived.
        /// </summary>
        object[] changeExchangeParams = null;
        object[] setGridHScrollValueParams = null;
        object[] changeSelectedRowParams = null;
        Thread marketBufferThread;
        /// <summary>
        /// While true, the flush thread skips its turn so that live ticks do not interleave with a
        /// snapshot replay. The ticks stay buffered and are delivered on a later pass.
        /// </summary>
        bool sendCacheData = false;
        #endregion

        #region KnAdapter
        public KnMarketAdapter()
        {
            Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Start first re-sends the remembered commands, then builds the feed delegates, starts the
        /// flush thread, and only then subscribes to the feed.
        /// </summary>
        public void Start()
        {
            // Replays go through SendMessage, so they reach whichever handlers are attached at
            // this moment.
            if (changeExchangeParams != null)
            {
                SendMessage(KnOperMessage.CHANGEEXCHANGE, changeExchangeParams);
            }
            if (setGridHScrollValueParams != null)
            {
                SendMessage(KnOperMessage.SETGRIDHSCROLLVALUE, setGridHScrollValueParams);
            }
            if (changeSelectedRowParams != null)
            {
                SendMessage(KnOperMessage.CHANGESELECTEDROW, changeSelectedRowParams);
            }

            // The delegate instances are kept in fields so that Dispose can unsubscribe these
            // exact instances.
            onReceiveExchangeInfo = new KnReceiveData.ReceiveExchangeInfo(KnReceiveData_OnReceiveExchangeInfo);
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(KnReceiveData_OnReceiveMarketInfo);
            onReceiveInstrumentInfo = new KnReceiveData.ReceiveInstrumentInfo(KnReceiveData_OnReceiveInstrumentInfo);

            // The flush thread starts before the subscriptions, so it is already draining when the
            // first tick lands in the buffer.
            StartMarketThread();

            KnReceiveData.OnReceiveExchangeInfo += onReceiveExchangeInfo; ;
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveInstrumentInfo += onReceiveInstrumentInfo;
        }

        /// <summary>
        /// Every 50 ms the loop drains the buffer into a local list under the lock, then raises
        /// events outside the lock. A slow grid handler therefore never blocks the feed thread that
        /// is writing to marketBuffer.
        /// </summary>
        private void StartMarketThread()
        {
            marketBufferThread = new Thread(new ThreadStart(() =>
                {
                    while (true)
                    {
                        // Coalescing: if one instrument ticks five times within a 50 ms window,
                        // only the fifth tick reaches the grid.
                        Thread.Sleep(50);
                        if (sendCacheData)
                        {
                            continue;
                        }

                        // A snapshot is taken and the dictionary cleared in one locked step, so a
                        // tick that arrives during delivery waits for the next pass rather than
                        // being lost.
                        List<KNDtSrvMarketDataField> market = new List<KNDtSrvMarketDataField>();
                        lock (marketBuffer)
                        {
                            foreach (var item in marketBuffer.Values)
                            {
                                market.Add(item);
                            }

                            marketBuffer.Clear();
                        }

                        foreach (var item in market)
                        {
                            // The handler is read into a local first, so an unsubscribe between
                            // the null check and the call cannot null it out.
                            ReceiveMarketData handler = OnReceiveMarketData;
                            if (handler != null) handler(item);
                        }
                    }
                }));

            // As a background thread it does not keep the process alive when the UI exits.
            marketBufferThread.IsBackground = true;
            marketBufferThread.Start();
        }

        private KnReceiveData.ReceiveExchangeInfo onReceiveExchangeInfo = null;

        private KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;

        private KnReceiveData.ReceiveInstrumentInfo onReceiveInstrumentInfo = null;

        /// <summary>
        /// Keyed by szInstrumentID and holding only the newest record per instrument; the
        /// dictionary also serves as its own lock object.
        /// </summary>
        Dictionary<string, KNDtSrvMarketDataField> marketBuffer = new Dictionary<string, KNDtSrvMarketDataField>();

        /// <summary>
        /// Runs on the feed's thread. It overwrites any pending record for the same instrument, so
        /// the buffer never grows beyond one entry per instrument.
        /// </summary>
        void KnReceiveData_OnReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            lock (marketBuffer)
            {
                if (marketBuffer.ContainsKey(data.szInstrumentID))
                {
                    marketBuffer[data.szInstrumentID] = data;
                }
                else
                {
                    marketBuffer.Add(data.szInstrumentID, data);
                }
            }
        }

        /// <summary>
        /// Forwards every exchange record in array order; requestID is not used.
        /// </summary>
        void KnReceiveData_OnReceiveExchangeInfo(KNDtSrvExchangeField[] data, int requestID)
        {
            foreach (var item in data)
            {
                OnReceiveExhcangeData(item);
            }
        }

        /// <summary>
        /// Forwards every instrument record in array order; requestID is not used.
        /// </summary>
        void KnReceiveData_OnReceiveInstrumentInfo(KNInstrumentField[] data, int requestID)
        {
            foreach (var item in data)
            {
                OnReceiveInstrument(item);
            }
        }

        public void SetAdapterType(KnAdapter _adapterType)
        {
            adapterType = _adapterType;
        }

        public KnAdapter GetAdapterType()
        {
            return adapterType;
        }

        /// <summary>
        /// Optional grids store the selection under the fixed key "Optional". Market grids store it
        /// under the current environmentKey, so each exchange or product filter remembers its own
        /// row. Other adapter types only keep it locally.
        /// </summary>
        public void SetActivateRow(string instrumentID)
        {
            activateRow = instrumentID;
            if (adapterType == KnAdapter.ADAPTEROPTIONAL)
            {
                KnDataCenter.SetEnvironmentIns("Optional", instrumentID);
            }
            else if (adapterType == KnAdapter.ADAPTERMARKETGRID)
            {
                KnDataCenter.SetEnvironmentIns(environmentKey, instrumentID);
            }
        }

        public void SetOptionalInstruments(List<string> instruments)
        {
            // ToList copies the list, so later edits to the caller's list do not change what
            // OPTIONALREFERDATA replays. A null argument makes ToList throw ArgumentNullException.
            optionalInstruments = instruments.ToList();
        }

        /// <summary>
        /// isRange true adds the instrument to the visible set and false removes it. Market grids
        /// use a shared set, while optional grids track entries per Guid along with controlVisible.
        /// DiffSubscription runs on every call, whatever the adapter type.
        /// </summary>
        public void SetVisbleRangeInstrument(string instrumentID, bool isRange,bool controlVisible)
        {
            if (isRange)
            {
                if (adapterType == KnAdapter.ADAPTERMARKETGRID)
                {
                    KnDataCenter.AddMarketInstrument(instrumentID);
                }
                else if (adapterType == KnAdapter.ADAPTEROPTIONAL)
                {
                    KnDataCenter.AddOptionalInstrument(Guid, instrumentID,controlVisible);
                }
            }
            else
            {
                if (adapterType == KnAdapter.ADAPTERMARKETGRID)
                {
                    KnDataCenter.RemoveMarketInstrument(instrumentID);
                }
                else if (adapterType == KnAdapter.ADAPTEROPTIONAL)
                {
                    KnDataCenter.RemoveOptionalInstrument(Guid, instrumentID);
                }
            }

            KnDataCenter.DiffSubscription();
        }

        /// <summary>
        /// Answers queries without side effects. Attached request handlers win over local state,
        /// and any message not listed here returns null.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            if (message == KnOperMessage.GETSELECTEDROW)
            {
                if (OnRequestSelectRow != null)
                {
                    return OnRequestSelectRow();
                }
                return activateRow;
            }
            else if (message == KnOperMessage.GETDEFAULTROW)
            {
                // With no OnRequestDefaultRow handler, this falls out of the if-chain and returns
                // null.
                if (OnRequestDefaultRow != null)
                {
                    return OnRequestDefaultRow();
                }
            }
            else if (message == KnOperMessage.GETOPTIONALINSTRUMENTS)
            {
                if (OnRequestInstruments != null)
                {
                    return OnRequestInstruments();
                }
                return optionalInstruments;
            }
            else if (message == KnOperMessage.GETDEFAULTSKINSTYLE)
            {
                // Only ADAPTERMARKETGRID gets the market grid skin; every other adapter type gets
                // the optional grid skin.
                return adapterType == KnAdapter.ADAPTERMARKETGRID ? KnDataCenter.KnDefaultSkin.marketGridStyle.Copy() : KnDataCenter.KnDefaultSkin.optionalGridStyle.Copy();
            }
            else if (message == KnOperMessage.GETENVIRONMENTKEY)
            {
                return environmentKey;
            }
            else if (message == KnOperMessage.GETGUID)
            {
                return this.Guid;
            }
            return null;
        }

        /// <summary>
        /// Dispatches one command. Missing or unparsable parameters are passed to IxveZa.Write at
        /// ERROR level and the command is dropped. Unknown messages are ignored.
        /// </summary>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.CHANGEEXCHANGE:
                    {
                        // This stays false unless a second parameter parses as a bool, and only a
                        // true value turns on the start and finish bracketing below.
                        bool isShowAll = false;
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 行情列表模块更改交易所错误 :{0}", sendParams);
                            break;
                        }
                        IxveZa.Write(IxveZaEnum.Trace, "[MarketAdapter] 行情列表模块更改交易所:{0}", sendParams[0]);

                        // The exchange ID becomes the environment key that SetActivateRow uses for
                        // market grids.
                        environmentKey = sendParams[0].ToString();
                        changeExchangeParams = sendParams;
                        sendCacheData = true;

                        // OnChangeExchange is raised only when a second parameter exists and
                        // parses as bool. For example, "True" raises it and brackets the replay,
                        // while "abc" raises nothing but the snapshot is still sent.
                        if (sendParams.Length > 1)
                        {
                            if (OnChangeExchange != null)
                            {
                                if (Boolean.TryParse(sendParams[1].ToString(),out isShowAll))
                                {
                                    OnChangeExchange(sendParams[0].ToString(), sendParams[1].ToString(), ExchangeSizerType.Exchange);
                                }
                            }
                        }

                        if (OnStartSendCacheData != null && isShowAll) OnStartSendCacheData();
                        // Every instrument of the exchange gets one record: cached market data if
                        // KnDataCenter has any, otherwise a blank record carrying only the
                        // instrument ID and exchange ID, so that a grid row still exists.
                        foreach (KNInstrumentField item in KnDataCenter.GetInstrumentInfoByExchange(sendParams[0].ToString()))
                        {
                            KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
                            if (!KnDataCenter.GetMarketDataInfo(item.szInstrumentID,ref marketData))
                            {
                                marketData.szInstrumentID = item.szInstrumentID;
                                marketData.szExchangeID = sendParams[0].ToString();
                            }
                            OnReceiveMarketData(marketData);
                        }
                        if (OnFinishSendCacheData != null && isShowAll) OnFinishSendCacheData();
                        // Resumes the flush thread once the replay is done.
                        sendCacheData = false;
                        break;
                    }
                // Expects an exchange ID and an ExchangeSizerType; the second parameter is cast
                // directly and no count is checked. The replay covers GetCombinaInstrumentInfo,
                // which takes no exchange argument, and is always bracketed.
                case KnOperMessage.CHANGESIZERTYPE:
                        {
                            
                            if (OnChangeExchange != null)
                            {
                                OnChangeExchange(sendParams[0].ToString(), "TRUE", (ExchangeSizerType)sendParams[1]);
                            }
                            sendCacheData = true;
                           
                            if (OnStartSendCacheData != null)  OnStartSendCacheData();
                            foreach (KNInstrumentField item in KnDataCenter.GetCombinaInstrumentInfo())
                            {
                                KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
                                if (!KnDataCenter.GetMarketDataInfo(item.szInstrumentID,ref marketData))
                                {
                                    marketData.szInstrumentID = item.szInstrumentID;
                                    marketData.szExchangeID = sendParams[0].ToString();
                                }
                                OnReceiveMarketData(marketData);
                            }
                            if (OnFinishSendCacheData != null)  OnFinishSendCacheData();
                            sendCacheData = false;
                            
                            break;
                        }
                case KnOperMessage.SETGRIDHSCROLLVALUE:
                    {
                        float value = 0;
                        // Both a missing parameter and a non-numeric one are rejected before
                        // anything is stored.
                        if (sendParams.Count() == 0 || !float.TryParse(sendParams[0].ToString(), out value))
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 设置滚动条错误 :{0}", sendParams);
                            break;
                        }
                        // Stored only after parsing succeeds, so Start never replays an invalid
                        // value.
                        setGridHScrollValueParams = sendParams;
                        if (OnHScrollValueChange == null)
                        {
                            break;
                        }
                        OnHScrollValueChange(value);
                        break;
                    }
                case KnOperMessage.CHANGESELECTEDROW:
                    {
                        int row = 0;
                        // The value is passed through as an int. KEYBOARDEVENT sends -1 and 1
                        // here.
                        if (sendParams.Count() == 0 || !int.TryParse(sendParams[0].ToString(), out row))
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 改变选中行错误 :{0}", sendParams);
                            break;
                        }
                        // POSITIONCUTINSTRUMENT and ORDERINSERTCUTINSTRUMENT also write this
                        // field, so Start re-sends whichever of these commands came last, under
                        // CHANGESELECTEDROW.
                        changeSelectedRowParams = sendParams;
                        if (OnChangeSelectedRow == null)
                        {
                            break;
                        }
                        OnChangeSelectedRow(row);
                        break;
                    }
                // Notifies the optional list, then pushes one record so the new row shows data at
                // once. With no OnDealInstrumentOptional handler, nothing is pushed.
                case KnOperMessage.ADDMARKETOPTIONAL:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 添加到自选合约错误 :{0}", sendParams);
                            break;
                        }
                        if (OnDealInstrumentOptional == null)
                        {
                            break;
                        }
                        if (sendParams.Length != 0) OnDealInstrumentOptional(sendParams[0].ToString(), true);

                        KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
                        // The ID is assigned before the lookup, unlike in the other replays, and
                        // the lookup's result is not checked.
                        marketData.szInstrumentID = sendParams[0].ToString();
                        KnDataCenter.GetMarketDataInfo(sendParams[0].ToString(),ref marketData);
                        OnReceiveMarketData(marketData);
                        break;
                    }
                // Removing only notifies the handler; no market record is sent.
                case KnOperMessage.REMOVEMARKETOPTIONAL:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 从自选合约中删除错误:{0}", sendParams);
                            break;
                        }
                        if (OnDealInstrumentOptional == null)
                        {
                            break;
                        }
                        if (sendParams.Length != 0) OnDealInstrumentOptional(sendParams[0].ToString(), false);
                        break;
                    }
                // Selects the row by instrument ID and remembers the parameters in the same slot
                // as CHANGESELECTEDROW.
                case KnOperMessage.POSITIONCUTINSTRUMENT:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 持仓切换合约错误 :{0}", sendParams);
                            break;
                        }
                        changeSelectedRowParams = sendParams;
                        if (OnChangeSelectedRowKey == null)
                        {
                            break;
                        }
                        OnChangeSelectedRowKey(sendParams[0].ToString());
                        break;
                    }
                // Same handling as POSITIONCUTINSTRUMENT, with its own log text.
                case KnOperMessage.ORDERINSERTCUTINSTRUMENT:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 下单板切换合约错误 :{0}", sendParams);
                            break;
                        }
                        changeSelectedRowParams = sendParams;
                        if (OnChangeSelectedRowKey == null)
                        {
                            break;
                        }
                        OnChangeSelectedRowKey(sendParams[0].ToString());
                        break;
                    }
                // Like the two cases above, except that the parameters are not remembered for
                // Start.
                case KnOperMessage.CUTMARKETINSTRUMENT:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 切换合约错误 :{0}", sendParams);
                            break;
                        }
                        if (OnChangeSelectedRowKey == null)
                        {
                            break;
                        }
                        OnChangeSelectedRowKey(sendParams[0].ToString());
                        break;
                    }
                case KnOperMessage.CUTMARKETROW0:
                    if (OnChangeSelectedRow0 == null)
                    {
                        break;
                    }
                    OnChangeSelectedRow0();
                    break;
                // The first parameter must be a KnGridStyle, or the cast throws
                // InvalidCastException. With no handler, the method returns.
                case KnOperMessage.SETMARKETGRIDSTYLE:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 设置表格样式错误:{0}", sendParams);
                            break;
                        }
                        KnGridStyle style = (KnGridStyle)sendParams[0];
                        if (OnSetMarketGridStyle == null) return;
                        OnSetMarketGridStyle(style);
                        break;
                    }
                // Same pattern as SETMARKETGRIDSTYLE, for a KnSetGridStyleFormStyle.
                case KnOperMessage.SETMARKETGRIDFORMSTYLE:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 设置表格样式错误:{0}", sendParams);
                            break;
                        }
                        KnSetGridStyleFormStyle style = (KnSetGridStyleFormStyle)sendParams[0];
                        if (OnSetGridStyleFormStyle == null) return;
                        OnSetGridStyleFormStyle(style);
                        break;
                    }
                case KnOperMessage.OPENSETCOLUMNSTYLE:
                    {
                        if (OnOpenSetColumnStyle == null)
                        {
                            break;
                        }
                        OnOpenSetColumnStyle();
                        break;
                    }
                // This is the only case that tolerates null sendParams. A first parameter of true
                // calls ResultSubscriptionNoRef; a missing or false one registers references under
                // this adapter's Guid. A first parameter that is not a bool throws
                // InvalidCastException.
                case KnOperMessage.SETMODESUBSCRIPTION:
                    {
                        bool noRef = false;
                        if (sendParams != null && sendParams.Length != 0)
                        {
                            noRef = (bool)sendParams[0];

                        }
                        if (noRef)
                        {
                            KnDataCenter.ResultSubscriptionNoRef();
                        }
                        else
                        {
                            if (Guid == Guid.Empty)
                            {
                                throw new ApplicationException("Guid为Empty");
                            }
                            KnDataCenter.AddRefInstrumentsl(Guid);
                        }
                    }
                    break;
                // The first parameter is cast to KnSystemParams and forwarded when a handler is
                // attached.
                case KnOperMessage.SETMARKETSYSTEMPARAMS:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 设置系统参数失败:{0}", sendParams);
                            break;
                        }

                        KnSystemParams systemParams = (KnSystemParams)sendParams[0];
                        if (OnSetSystemParams != null)
                        {
                            OnSetSystemParams(systemParams);
                        }
                        break;
                    }
                // Forwards the instrument ID as text when a handler is attached.
                case KnOperMessage.CUTTABTOSETORDERINSERT:
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 切换Tab时 设置下单板合约失败:{0}", sendParams);
                            break;
                        }
                        if (OnCutTabToSetOrderInsert != null)
                        {
                            OnCutTabToSetOrderInsert(sendParams[0].ToString());
                        }
                        break;
                    }
                case KnOperMessage.MARKETGRIDCLEARFITER:
                    {
                        bool refreshGridFlag = false;
                        // Convert.ToString turns a null parameter into an empty string, which
                        // fails TryParse and is logged instead of throwing.
                        if (sendParams.Count() == 0 || !Boolean.TryParse(Convert.ToString(sendParams[0]),out refreshGridFlag))
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 清除行情表格行筛选字段失败:{0}", sendParams);
                            break;
                        }

                        if (OnClearRowFiter != null)
                        {
                            OnClearRowFiter(refreshGridFlag);
                        }
                        break;
                    }
                // Takes no parameters and only raises the event.
                case KnOperMessage.ALLOWREFRESHOPTIONAL:
                    {
                        if (OnAllowRefreshMarketGrid != null) OnAllowRefreshMarketGrid();
                        break;
                    }
                // Replays the local optionalInstruments list, not OnRequestInstruments.
                // Instruments without cached data are sent with an empty exchange ID. Afterwards
                // DiffSubscription brings subscriptions into line.
                case KnOperMessage.OPTIONALREFERDATA:
                    {
                        if (OnStartSendCacheData != null)  OnStartSendCacheData();
                        sendCacheData = true;
                        foreach (string marketInstruemntID in optionalInstruments)
                        {
                            KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
                            if (KnDataCenter.GetMarketDataInfo(marketInstruemntID,ref marketData))
                            {
                                if (OnReceiveMarketData != null)
                                {
                                    OnReceiveMarketData(marketData);
                                }
                            }
                            else
                            {
                                marketData.szInstrumentID = marketInstruemntID;
                                marketData.szExchangeID = string.Empty;
                                if (OnReceiveMarketData != null)
                                {
                                    OnReceiveMarketData(marketData);
                                }
                            }
                        }
                        if (OnFinishSendCacheData != null)  OnFinishSendCacheData();
                        sendCacheData = false;
                        KnDataCenter.DiffSubscription();
                        break;
                    }
                // Parameters are the sizer text, the exchange ID and a ProductSizerType, in that
                // order; fewer than three is an error.
                case KnOperMessage.SELECTPRODUCTSIZER:
                    {
                        if (sendParams.Count() < 3)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] 选择品种筛选时参数出错:{0}", sendParams);
                            break;
                        }

                        string sizer = sendParams[0].ToString();
                        string exchange = sendParams[1].ToString();

                        // Re-selecting the current filter does nothing. For example, exchange "X"
                        // with sizer "a" gives the key "Xa", and a second identical request stops
                        // here. After CHANGEEXCHANGE the key is just "X", so the same sizer runs
                        // again.
                        if (environmentKey == exchange + sizer)
                        {
                            break;
                        }

                        environmentKey = exchange + sizer;
                        sendCacheData = true;
                        ProductSizerType sizerType = (ProductSizerType)sendParams[2];
                        // The grid receives the new instrument list before any market data, then
                        // one record per instrument inside the bracket.
                        List<KNInstrumentField> instruments = GetInstrumentsByProductSizer(sizer, exchange, sizerType);
                        if (OnChangeProduct != null)
                        {
                            OnChangeProduct(instruments);
                        }
                        if (OnStartSendCacheData != null)  OnStartSendCacheData();
                        foreach (KNInstrumentField item in instruments)
                        {
                            KNDtSrvMarketDataField marketData = new KNDtSrvMarketDataField();
                            if (!KnDataCenter.GetMarketDataInfo(item.szInstrumentID,ref marketData))
                            {
                                marketData.szInstrumentID = item.szInstrumentID;
                                marketData.szExchangeID = exchange;
                            }
                            OnReceiveMarketData(marketData);
                        }
                        if (OnFinishSendCacheData != null)  OnFinishSendCacheData();
                        sendCacheData = false;
                        break;
                    }
                // Forwards the first parameter as a tab name when a handler is attached.
                case KnOperMessage.SETMARKETNEEDREFRESH:
                    {
                        if (sendParams.Count() < 1)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[MarketAdapter] SETMARKETNEEDREFRESH 设置行情列表或者自选列表的参数参数出错:{0}", sendParams);
                            break;
                        }
                        if (OnSetNeedRefresh == null)
                        {
                            break;
                        }
                        OnSetNeedRefresh(sendParams[0].ToString());
                    }
                    break;
                // Expects a KeyEventArgs followed by a bool. When the bool is true, nothing
                // happens. Otherwise Up or PageUp (Keys.Prior) selects by -1 and Down or PageDown
                // (Keys.Next) by 1, routed back through SendMessage so the value is also
                // remembered for Start.
                case KnOperMessage.KEYBOARDEVENT:
                    {
                        KeyEventArgs e = sendParams[0] as KeyEventArgs;
                        bool isControll = (bool)sendParams[1];
                        if (isControll)
                        {
                        }
                        else
                        {
                            switch (e.KeyCode)
                            {
                                case Keys.Prior:
                                case Keys.Up:
                                    this.SendMessage(KnOperMessage.CHANGESELECTEDROW, -1);
                                    break;
                                case Keys.Next:
                                case Keys.Down:
                                    this.SendMessage(KnOperMessage.CHANGESELECTEDROW, 1);
                                    break;
                                case Keys.Enter:
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the KnDataCenter lookup for the filter kind. The Exchange kind ignores sizer, and
        /// any other value returns an empty list.
        /// </summary>
        public List<KNInstrumentField> GetInstrumentsByProductSizer(string sizer, string exchangeID, ProductSizerType sizerType)
        {
            List<KNInstrumentField> instruments = new List<KNInstrumentField>();
            switch (sizerType)
            {
                case ProductSizerType.Product:
                    instruments = KnDataCenter.GetInstrumentInfoByExchangeProduct(exchangeID, sizer);
                    break;
                case ProductSizerType.ProductTag:
                    instruments = KnDataCenter.GetInstrumentByProductTag(exchangeID, sizer);
                    break;
                case ProductSizerType.InstrumentTag:
                    instruments = KnDataCenter.GetInstrumentByInstrumentTag(exchangeID, sizer);
                    break;
                case ProductSizerType.Exchange:
                    instruments = KnDataCenter.GetCombinaInstrumentInfoByExchange(exchangeID);
                    break;
                default:
                    break;
            }
            return instruments;
        }


        /// <summary>
        /// Clears this Guid's optional entries and unsubscribes the same delegate instances that
        /// Start attached. If Start ran, it also aborts the flush thread.
        /// </summary>
        public void Dispose()
        {
            KnDataCenter.ClearOptionalInstrument(Guid);
            KnReceiveData.OnReceiveExchangeInfo -= onReceiveExchangeInfo;
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveInstrumentInfo -= onReceiveInstrumentInfo;
            if (marketBufferThread != null)
            {
                marketBufferThread.Abort();
            }
        }
    }
    #endregion
}
