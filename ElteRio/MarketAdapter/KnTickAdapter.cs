/*
 * Binds one intraday minute chart to the shared market data: it tracks a single contract, builds
 * the minute axis from the contract's session string, requests minute history, merges live quotes
 * into per-minute volume and raises events the chart draws from. The host drives it through
 * SendMessage, mainly CUTINSTRUMENT to switch contracts. Start subscribes to the global quote,
 * history, position and condition feeds and starts a 60-second history poll, and Dispose undoes
 * both. Per-minute placeholders in KnDataCenter hold cumulative volume, so history and live quotes
 * both subtract the total of the last minute with data; a pending history request holds live
 * quotes back.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.Condition;
using ElteRio.Entity;
using ElteRio.TradeApi;
using IxveZa;
using KNPlugin;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace ElteRio.MarketAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 分时图表行情适配器
    /// </summary>
    public class KnTickAdapter : KnIAdapter
    {
        #region 内部变量
        /// <summary>
        /// Identifies this adapter to KnDataCenter: it is the owner key for contract registration
        /// and reference subscription, and is appended to the contract ID to key this chart's last
        /// history query time.
        /// </summary>
        private Guid Guid;
        /// <summary>
        /// Thread running TimingQuery; aborted in Dispose.
        /// </summary>
        private Thread tQuery = null;
        /// <summary>
        /// Contract currently shown; empty until the first successful switch, and TimingQuery and
        /// ReceiveMarketConnected request nothing while it is empty.
        /// </summary>
        private string chartInstrumentID = string.Empty;
        /// <summary>
        /// History requests still awaiting a response, keyed by the ID KnMsApi returned. While any
        /// entry remains, ReceiveMarketInfo drops live quotes. Writers lock the dictionary itself.
        /// </summary>
        private Dictionary<int, KnTickQueryField> tickQueryField = new Dictionary<int, KnTickQueryField>();
        /// <summary>
        /// Instrument record of the chart's contract, filled when the contract switches and re-sent
        /// unchanged when the same contract is requested again.
        /// </summary>
        private KNInstrumentField instData = new KNInstrumentField();
        /// <summary>
        /// False until a quote with a valid pre-settlement price is known, either from KnDataCenter
        /// on a switch or from ReceiveMarketInfo; until then live quotes get no per-minute volume
        /// work.
        /// </summary>
        private bool mdExists = false;
        /// <summary>
        /// Snapshot whose update time is the reference for ReceiveMarketInfo's trading-day check;
        /// replaced on each CUTINSTRUMENT and after a detected day change.
        /// </summary>
        private KNDtSrvMarketDataField mdData = new KNDtSrvMarketDataField();
        /// <summary>
        /// Seconds of day of the session's first minute (the night open where there is one), set
        /// by AnalysisOpenCloseTime; a trading day runs from there to the same time next day.
        /// </summary>
        private long sessionOpen = 0;
        /// <summary>
        /// Styles that arrive through SendMessage while no handler is attached to the matching
        /// event are kept here and replayed by Start.
        /// </summary>
        private KnTickStyle tickStyle = null;
        private KnPositionLineStyle positionLineStyle = null;
        private KnConditionLineStyle conditionLineStyle = null;
        #endregion
        /// <summary>
        /// A fresh Guid per instance keeps several charts on the same contract apart in
        /// KnDataCenter.
        /// </summary>
        public KnTickAdapter() { this.Guid = Guid.NewGuid(); }

        #region 事件委托定义
        /// <summary>
        /// 接收行情事件委托
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveTickMarket(KNDtSrvMarketDataField data);
        /// <summary>
        /// 接收历史分时行情
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveTickHistoryData(List<KNDtSrvRspHistoryDataField> data, string instrumentID);

        /// <summary>
        /// 接收合约变更事件委托
        /// </summary>
        /// <param name="instrument">合约对象</param>
        /// <param name="market">合约对应的行情对象</param>
        /// <param name="isExistence">合约是否存在</param>
        public delegate void ReceiveInstrumentChange(KNInstrumentField instrument, KNDtSrvMarketDataField market, bool isExistence);
        /// <summary>
        /// 接收显示时间范围委托
        /// </summary>
        /// <param name="timeAxisScale"></param>
        public delegate void ReceiveTimeAxisScale(List<string> timeAxisScale);
        /// <summary>
        /// 接收开始画线申请
        /// </summary>
        public delegate void ReciveDrawLineStart(int value,KNTDirection direction,KNTOffset offset);

        /// <summary>
        /// 接收画线结束
        /// </summary>
        public delegate void CancleDrawLine();

        /// <summary>
        /// 接收分时图表样式
        /// </summary>
        public delegate void ReceiveTickStyle(KnTickStyle tickStyle);

        /// <summary>
        /// 接收持仓数据
        /// </summary>
        /// <param name="position"></param>
        public delegate void ReceivePositionData(KNTPositionTotalField position);

        /// <summary>
        /// 接收条件单数据
        /// </summary>
        /// <param name="condition"></param>
        public delegate void ReceiveConditionData(KnCondition condition);

        /// <summary>
        /// 接收分时图表持仓价格样式
        /// </summary>
        public delegate void ReceivePositionLineStyle(KnPositionLineStyle positionLineStyle);

        /// <summary>
        /// 接收分时图表条件单价格样式
        /// </summary>
        public delegate void ReceiveConditionLineStyle(KnConditionLineStyle conditionLineStyle);

        /// <summary>
        /// 接收刷新
        /// </summary>
        public delegate void ReceiveRefresh();

        /// <summary>
        /// 接收滚动方向
        /// </summary>
        /// <param name="offset"></param>
        public delegate void ReceiveScrollScrool(int offset);

        /// <summary>
        /// 设置系统配置
        /// </summary>
        public delegate void ReceiveSetSysConfig();

        /// <summary>
        /// 清除所有画线
        /// </summary>
        public delegate void ClearAllLines();
        #endregion

        #region 颁发事件
        /// <summary>
        /// 接收行情事件
        /// </summary>
        public event ReceiveTickMarket OnReceiveTickMarket;
        /// <summary>
        /// 接收历史分时行情事件
        /// </summary>
        public event ReceiveTickHistoryData OnReceiveTickHistoryData;
        /// <summary>
        /// 接收合约变更事件
        /// </summary>
        public event ReceiveInstrumentChange OnReceiveInstrumentChange;
        /// <summary>
        /// 接收显示时间范围事件
        /// </summary>
        public event ReceiveTimeAxisScale OnReceiveTimeAxisScale;
        /// <summary>
        /// 接收开始画线申请
        /// </summary>
        public event ReciveDrawLineStart OnReciveDrawLineStart;

        /// <summary>
        /// 接收结束画线申请
        /// </summary>
        public event CancleDrawLine OnCancleDrawLine;

        /// <summary>
        /// 接收分时图表样式
        /// </summary>
        public event ReceiveTickStyle OnReceiveTickStyle;

        /// <summary>
        /// 接收持仓订阅数据
        /// </summary>
        public event ReceivePositionData OnReceivePositionData;

        /// <summary>
        /// 接收条件单订阅数据
        /// </summary>
        public event ReceiveConditionData OnReceiveConditionData;

        /// <summary>
        /// 接收分时图表持仓价格样式
        /// </summary>
        public event ReceivePositionLineStyle OnReceivePositionLineStyle;

        /// <summary>
        /// 接收分时图表条件单价格样式
        /// </summary>
        public event ReceiveConditionLineStyle OnReceiveConditionLineStyle;

        /// <summary>
        /// 接收刷新
        /// </summary>
        public event ReceiveRefresh OnReceiveRefresh;

        /// <summary>
        /// 接收滚动方向
        /// </summary>
        public event ReceiveScrollScrool OnReceiveScrollScrool;

        /// <summary>
        /// 设置系统配置
        /// </summary>
        public event ReceiveSetSysConfig OnReceiveSetSysConfig;

        /// <summary>
        /// 清除所有画线
        /// </summary>
        public event ClearAllLines OnClearAllLines;
        #endregion

        #region 接口实现
        #region GetAdapterType

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERTICKMAP;
        }
        #endregion
        #region GetAssignData
        /// <summary>
        /// GETTICKINSTRUMENT and GETINSTRUMENT both answer with the chart's contract ID; any
        /// message not listed returns null.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.GETTICKINSTRUMENT:
                    return GetInstrumentID();
                case KnOperMessage.GETGUID:
                    return Guid;
                case KnOperMessage.GETINSTRUMENT:
                    return GetInstrumentID();
                default:
                    return null;
            }
        }
        public string GetInstrumentID()
        {
            return chartInstrumentID;
        }
        #endregion
        #region SendMessage
        /// <summary>
        /// Each case either changes adapter state and talks to KnDataCenter, or relays the message
        /// to the chart through one of the events above; relayed messages are dropped when no
        /// handler is attached.
        /// </summary>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.CUTINSTRUMENT:
                    // An empty parameter array is logged and ignored. sendParams[0] is the
                    // contract ID, and an optional sendParams[1] forces a full switch even when
                    // the contract is unchanged.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 分时图切换合约时参数错误 :{0}", sendParams);
                        return;
                    }
                    else
                        IxveZa.Write(IxveZaEnum.INFO, "[TickAdapter] 分时图切换合约 :{0}", sendParams[0]);

                    string instrument = sendParams[0].ToString();
                    bool ignoreCheck = false;
                    if (sendParams.Count() >= 2)
                    {
                        // Convert.ToBoolean also accepts numbers and "True"/"False" strings; other
                        // strings throw FormatException.
                        ignoreCheck = Convert.ToBoolean(sendParams[1]);
                    }

                    // Fetched before either branch, so both report this snapshot in
                    // OnReceiveInstrumentChange; mdExists tells whether KnDataCenter had one.
                    mdData = new KNDtSrvMarketDataField();
                    mdExists = KnDataCenter.GetMarketDataInfo(instrument, ref mdData);

                    // Same contract without forcing leaves the axis as it is. The chart is told
                    // about the contract again, history is topped up from the stored query time,
                    // and conditions and positions are re-pushed.
                    if (ignoreCheck == false && instrument == chartInstrumentID)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 分时图表当前已是切换合约！");

                        if (OnReceiveInstrumentChange != null)
                            OnReceiveInstrumentChange(instData, mdData, mdExists);

                        long time = KnDataCenter.GetTickQueryTime(chartInstrumentID + Guid.ToString());
                        // A zero stored time means no history response has been recorded for this
                        // chart and contract, so no top-up is requested.
                        if (time != 0) TickQuery(chartInstrumentID, time, 0);

                        PushInstrumentData(instrument);
                    }
                    else
                    {
                        instData = new KNInstrumentField();
                        bool exists = KnDataCenter.GetInstrumentInfo(instrument, ref instData);
                        // An unknown contract ends the switch before the chart's contract or
                        // registration change.
                        if (!exists)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 分时图切换合约时未找到合约信息！");
                            return;
                        }

                        // The old contract's registration under this Guid is removed before the ID
                        // changes; on the first switch chartInstrumentID is still empty.
                        KnDataCenter.RemoveTickInstrument(Guid, chartInstrumentID);
                        chartInstrumentID = instrument;

                        // Rebuilding the axis also writes the minute placeholders and sessionOpen
                        // that the history and live paths read, so it comes before the first
                        // TickQuery below.
                        List<string> timeAxisScale = AnalysisOpenCloseTime(instData.szOpenCloseTime, instrument);

                        if (OnReceiveTimeAxisScale != null)
                            OnReceiveTimeAxisScale(timeAxisScale);
                        if (OnReceiveInstrumentChange != null)
                            OnReceiveInstrumentChange(instData, mdData, mdExists);
                        PushInstrumentData(instrument);

                        long start = 0;
                        start = KnDataCenter.GetTickQueryTime(instrument + Guid.ToString());
                        // Resumes from the time stored under contract plus Guid, so a contract
                        // this chart showed before is requested from its last received minute.
                        TickQuery(chartInstrumentID, start, 0);
                    }

                    // Both branches end here, registering the contract under this Guid before
                    // DiffSubscription runs; the early returns above skip both.
                    KnDataCenter.AddTickInstrument(Guid, chartInstrumentID);
                    KnDataCenter.DiffSubscription();
                    break;
                case KnOperMessage.SETTICKSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 设置分时图表样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    else
                    {
                        // With no handler yet, the style is kept for Start to replay; otherwise it
                        // goes straight to the chart and is not stored.
                        if (OnReceiveTickStyle == null)
                            tickStyle = ((KnTickStyle)sendParams[0]);
                        else OnReceiveTickStyle((KnTickStyle)sendParams[0]);
                    }
                    break;
                case KnOperMessage.SETPOSITIONLINESTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 设置分时图表持仓线样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    else
                    {
                        // Same store-or-forward rule as the tick style.
                        if (OnReceivePositionLineStyle == null)
                            positionLineStyle = ((KnPositionLineStyle)sendParams[0]);
                        else OnReceivePositionLineStyle((KnPositionLineStyle)sendParams[0]);
                    }
                    break;
                case KnOperMessage.SETCONDITIONLINESTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 设置分时图表条件单线样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    else
                    {
                        if (OnReceiveConditionLineStyle == null)
                            conditionLineStyle = ((KnConditionLineStyle)sendParams[0]);
                        else OnReceiveConditionLineStyle((KnConditionLineStyle)sendParams[0]);
                    }
                    break;
                case KnOperMessage.DRAWLINE:
                    // Needs value, direction and offset in that order; the unboxing casts throw
                    // InvalidCastException if a parameter has another type, including a boxed long
                    // given for the int.
                    if (sendParams.Count() < 3)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[TickAdapter] 设置画线下单参数错误 :{0}", sendParams);
                        return;
                    }
                    else
                    {
                        if (OnReciveDrawLineStart != null)
                            OnReciveDrawLineStart((int)sendParams[0],(KNTDirection)sendParams[1],(KNTOffset)sendParams[2]);
                    }
                    break;
                case KnOperMessage.CANCLEDRAWINGCUSTOMLINE:
                    if (OnCancleDrawLine != null)
                        OnCancleDrawLine();
                    break;

                case KnOperMessage.REFRESH:
                    if (OnReceiveRefresh != null)
                        OnReceiveRefresh();
                    break;

                case KnOperMessage.SCROLLCHARTSCROLL:
                    // Receives 0 from the Left key and 1 from the Right key via KEYBOARDEVENT.
                    if (OnReceiveScrollScrool != null)
                        OnReceiveScrollScrool((int)sendParams[0]);
                    break;
                case KnOperMessage.SETMODESUBSCRIPTION:

                    // No parameter means non-matrix mode, which adds reference subscriptions for
                    // this Guid; true calls ResultSubscriptionNoRef instead.
                    bool isMatrix = false;

                    if (sendParams != null && sendParams.Length > 0)
                    {
                        isMatrix = (bool)sendParams[0];
                    }

                    if (isMatrix)
                    {
                        KnDataCenter.ResultSubscriptionNoRef();
                    }
                    else
                    {
                        if (Guid == Guid.Empty)
                        { throw new ApplicationException("Guid为Empty"); }

                        KnDataCenter.AddRefInstrumentsl(Guid);
                    }

                    break;
                case KnOperMessage.INDIVIDUALCONFIGCHANGE:
                    if (OnReceiveSetSysConfig != null)
                        OnReceiveSetSysConfig();
                    break;
                case KnOperMessage.CLEARALLLINES:
                    if (OnClearAllLines != null)
                        OnClearAllLines();
                    break;
                case KnOperMessage.KEYBOARDEVENT:
                    // Only a WinForms KeyEventArgs in the first parameter is handled. Left and
                    // right arrows become scroll messages through a recursive SendMessage call;
                    // other keys are ignored.
                    KeyEventArgs keyArgs = sendParams.FirstOrDefault() as KeyEventArgs;
                    if (keyArgs != null)
                    {
                        switch (keyArgs.KeyCode)
                        {
                            case System.Windows.Forms.Keys.Left:
                                SendMessage(KnOperMessage.SCROLLCHARTSCROLL, 0);
                                break;

                            case System.Windows.Forms.Keys.Right:
                                SendMessage(KnOperMessage.SCROLLCHARTSCROLL, 1);
                                break;
                        }
                    }
                    break;
                case KnOperMessage.SUB:
                    // Same top-up as re-selecting the current contract, without the events or data
                    // pushes.
                    long time2 = KnDataCenter.GetTickQueryTime(chartInstrumentID + Guid.ToString());
                    if (time2 != 0) TickQuery(chartInstrumentID, time2, 0);
                    break;
            }
        }

        #region PushInstrumentData
        /// <summary>
        /// Sends a contract's stored conditions and then its positions to the chart. Both are sent
        /// only when GetFirstTradeLoginInfoKey returns a non-empty key, and positions are fetched
        /// for that login only.
        /// </summary>
        private void PushInstrumentData(string instrument)
        {
            string firKey = KnDataCenter.GetFirstTradeLoginInfoKey();

            if (OnReceiveConditionData != null && firKey != string.Empty)
            {
                List<KnCondition> conditions = new List<KnCondition>();
                if (KnConditionCenter.GetConditionByInstrument(instrument, ref conditions))
                {
                    foreach (KnCondition c in conditions)
                    {
                        OnReceiveConditionData(c);
                    }
                }
            }

            if (OnReceivePositionData != null && firKey != string.Empty)
            {
                List<KNTPositionTotalField> positions = KnDataCenter.GetPosition(firKey, instrument);

                foreach (KNTPositionTotalField p in positions)
                {
                    OnReceivePositionData(p);
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #region 内部函数

        #region TickQuery
        /// <summary>
        /// Sends a history request and records it as pending under the returned ID. The request is
        /// issued inside the lock, so a response handled on another thread waits in
        /// ReceiveHistoryTickData until the entry exists. Dictionary.Add throws ArgumentException
        /// if the same ID is still pending. The recorded eTime is always 0.
        /// </summary>
        private int TickQuery(string instrumentID, long sTickTime, long eTickTime)
        {
            int requestID = -1;
            lock (tickQueryField)
            {
                requestID = KnMsApi.KNReqQryTickData(instrumentID, sTickTime, eTickTime);

                KnTickQueryField field = new KnTickQueryField();
                field.instrumentID = instrumentID;
                field.sTime = sTickTime;
                field.eTime = 0;
                field.requestID = requestID;
                tickQueryField.Add(requestID, field);
            }
            return requestID;
        }
        #endregion
        #region AnalysisOpenCloseTime
        /// <summary>
        /// Turns a session string such as "21:00-02:30,09:00-10:15" into one HH:mm label per
        /// trading minute. Unless SetTickPerchInfo returns true, it also writes an empty
        /// placeholder for each minute into KnDataCenter. Segments without exactly one dash, or
        /// without hour:minute on both sides, are skipped; non-numeric parts make Convert.ToInt32
        /// throw FormatException. An empty string yields an empty axis and leaves sessionOpen
        /// unchanged.
        /// </summary>
        private List<string> AnalysisOpenCloseTime(string openCloseTime, string instrument)
        {
            List<string> timeAxisScale = new List<string>();

            bool isExist = KnDataCenter.SetTickPerchInfo(instrument);

            string[] strArr = openCloseTime.Split(',');
            for (int i = 0; i < strArr.Count(); i++)
            {
                string[] segment = strArr[i].Split('-');
                if (segment.Count() != 2) continue;

                string[] sTimes = segment[0].Split(':');
                string[] eTimes = segment[1].Split(':');
                if (sTimes.Count() != 2 || eTimes.Count() != 2) continue;

                // Minutes of day, e.g. "10:15" gives 10 * 60 + 15 = 615.
                int sT = Convert.ToInt32(sTimes[0]) * 60 + Convert.ToInt32(sTimes[1]);
                int eT = Convert.ToInt32(eTimes[0]) * 60 + Convert.ToInt32(eTimes[1]);
                // Only the first segment that reaches here with no labels yet sets sessionOpen, in
                // seconds; 21:00 gives 1260 * 60 = 75600.
                if (timeAxisScale.Count == 0) sessionOpen = sT * 60;
                // A start later than the end means the segment crosses midnight: 21:00-02:30 lists
                // 21:00 to 23:59, then 00:00 to 02:29.
                if (sT > eT)
                {
                    for (int t = sT; t < 1440; t++)
                    {
                        timeAxisScale.Add((t / 60).ToString("00") + ":" + (t % 60).ToString("00"));

                        // When SetTickPerchInfo reported true, the placeholders are left as they
                        // are and only the labels are built.
                        if (isExist)
                            continue;

                        // A placeholder starts with volume 0 and no data flag; the history and
                        // live paths later fill it with cumulative volume.
                        KnDataCenter.SetTickPerch(instrument, t, 0, false);
                    }
                    for (int t = 0; t < eT; t++)
                    {
                        bool lastS = false;
                        // On the final minute of the last segment, t is bumped, so the axis ends
                        // with the closing time as its label ("11:30" rather than "11:29") while
                        // the placeholder stays keyed to the minute before. The bump also ends the
                        // loop.
                        if (i == strArr.Count() - 1 && t == eT - 1)
                        {
                            t++;
                            lastS = true;
                        }
                        timeAxisScale.Add((t / 60).ToString("00") + ":" + (t % 60).ToString("00"));

                        if (isExist)
                            continue;

                        KnDataCenter.SetTickPerch(instrument, lastS ? t - 1 : t, 0, false);
                    }
                }
                else
                {
                    // Same-day segment: 09:00-10:15 adds 75 labels, 09:00 to 10:14, unless it is
                    // the last segment.
                    for (int t = sT; t < eT; t++)
                    {
                        bool lastS = false;
                        if (i == strArr.Count() - 1 && t == eT - 1)
                        {
                            t++;
                            lastS = true;
                        }
                        timeAxisScale.Add((t / 60).ToString("00") + ":" + (t % 60).ToString("00"));

                        if (isExist)
                            continue;

                        KnDataCenter.SetTickPerch(instrument, lastS ? t - 1 : t, 0, false);
                    }
                }
            }

            return timeAxisScale;
        }
        #endregion
        #endregion

        #region 生命周期
        #region Start
        /// <summary>
        /// Hooks this adapter into the global feeds and starts the minute poll. Styles stored
        /// earlier are replayed only to handlers attached by now, so handlers on this adapter's own
        /// events belong before Start. A style kept while no handler existed is not replayed later.
        /// </summary>
        public void Start()
        {
            // Delegates are created once and kept in fields, so Dispose can remove exactly the
            // instances added here.
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(ReceiveMarketDisconnected);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(ReceiveMarketConnected);
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(ReceiveMarketInfo);
            onReceiveHistoryTickData = new KnReceiveData.ReceiveHistoryTickData(ReceiveHistoryTickData);
            onReceivePositionTotal = new KnReceiveData.ReceivePositionTotal(ReceivePositionTotal);
            onReceiveAddCondition = new KnConditionCenter.ReceiveAddCondition(ReceiveAddCondition);
            onReceiveEditCondition = new KnConditionCenter.ReceiveEditCondition(ReceiveEditCondition);

            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveHistoryTickData += onReceiveHistoryTickData;
            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;
            KnConditionCenter.OnReceiveAddCondition += onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition += onReceiveEditCondition;

            // Background thread, so it does not keep the process alive.
            tQuery = new Thread(new ThreadStart(TimingQuery));
            tQuery.IsBackground = true;
            tQuery.Start();

            if (tickStyle != null && OnReceiveTickStyle != null)
            {
                OnReceiveTickStyle(tickStyle);
            }

            if (conditionLineStyle != null && OnReceiveConditionLineStyle != null)
            {
                OnReceiveConditionLineStyle(conditionLineStyle);
            }

            if (positionLineStyle != null && OnReceivePositionLineStyle != null)
            {
                OnReceivePositionLineStyle(positionLineStyle);
            }
        }
        KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;
        KnReceiveData.ReceiveHistoryTickData onReceiveHistoryTickData = null;
        KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;
        KnConditionCenter.ReceiveAddCondition onReceiveAddCondition = null;
        KnConditionCenter.ReceiveEditCondition onReceiveEditCondition = null;
        #endregion
        #region ReceivePositionTotal
        /// <summary>
        /// Positions from the shared feed reach the chart only when they belong to its current
        /// contract.
        /// </summary>
        private void ReceivePositionTotal(KNTPositionTotalField data)
        {
            if (OnReceivePositionData != null && chartInstrumentID == data.instrumentID)
            {
                OnReceivePositionData(data);
            }
        }
        #endregion
        #region ReceiveAddCondition
        private void ReceiveAddCondition(KnCondition condition)
        {
            if (chartInstrumentID != condition.ai_InstrumentID)
            { return; }

            if (OnReceiveConditionData != null)
            {
                OnReceiveConditionData(condition);
            }
        }
        #endregion
        #region ReceiveEditCondition
        /// <summary>
        /// As with add, only edits for the chart's contract are forwarded.
        /// </summary>
        private void ReceiveEditCondition(KnCondition condition)
        {
            if (chartInstrumentID != condition.ai_InstrumentID)
            { return; }

            if (OnReceiveConditionData != null)
            {
                OnReceiveConditionData(condition);
            }
        }
        #endregion
        #region TimingQuery
        /// <summary>
        /// Every 60 seconds, asks for history of the current contract from its stored query time.
        /// Nothing is requested while no contract is shown or while that time is zero. The loop
        /// ends only when Dispose aborts the thread.
        /// </summary>
        private void TimingQuery()
        {
            while (true)
            {
                Thread.Sleep(60 * 1000);
                if (chartInstrumentID == string.Empty) continue;
                long time = KnDataCenter.GetTickQueryTime(chartInstrumentID + Guid.ToString());
                if (time != 0) TickQuery(chartInstrumentID, time, 0);
            }
        }
        #endregion
        #region ReceiveMarketDisconnected
        private void ReceiveMarketDisconnected()
        {

        }
        #endregion
        #region ReceiveMarketConnected
        /// <summary>
        /// After a reconnect, pending requests are discarded. Their late responses are then only
        /// logged as unknown, and live quotes are no longer held back. History is requested again
        /// from the stored time, zero included, and subscriptions are re-diffed.
        /// </summary>
        private void ReceiveMarketConnected()
        {
            lock (tickQueryField)
            {
                tickQueryField.Clear();
            }

            if (chartInstrumentID == string.Empty) return;

            long time = KnDataCenter.GetTickQueryTime(chartInstrumentID + Guid.ToString());
            TickQuery(chartInstrumentID, time, 0);

            KnDataCenter.DiffSubscription();
        }
        #endregion
        #region ReceiveMarketInfo
        /// <summary>
        /// Merges a live quote of the chart's contract. The first valid quote is passed on as is.
        /// Later ones become per-minute volume: the quote's cumulative volume minus the cumulative
        /// stored at the last minute with data, clamped at zero. Quotes are dropped while a history
        /// request is pending, for minutes off the axis, with zero minute volume, or with an
        /// invalid last price.
        /// </summary>
        private void ReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            if (data.szInstrumentID == "" || data.szInstrumentID == null)
            { return; }
            if (data.szInstrumentID != chartInstrumentID) return;

            if (mdExists == false)
            {
                // The first quote is delivered only once its pre-settlement price passes
                // CheckDataValidity; until then every quote is dropped.
                if (!KnFuncHelp.CheckDataValidity(data.nPreSettlementPrice))
                {
                    return;
                }

                OnReceiveTickMarket(data);
                mdExists = true;
            }
            else
            {
                if (tickQueryField.Count != 0) return;
                // Adds 8 hours (28800 s) before taking the time of day; e.g. an update at 01:30
                // gives 09:30, ssTime 34200, minuteTime 570.
                long time = data.szUpdateTime + 28800;
                long ssTime = time % (3600 * 24);
                long minuteTime = ssTime / 60;

                // Volume in the quote is cumulative; the untouched total is kept for the
                // placeholder after data.Volume becomes this minute's volume.
                int lastAccountTotal = data.Volume;

                long backTime = 0;
                bool thisTimeExists = false;
                // thisTimeExists false means this minute is not on the session axis, so the quote is
                // ignored.
                bool exists = KnDataCenter.GetTickPerchBackTime(chartInstrumentID, minuteTime, out backTime, out thisTimeExists);
                if (!thisTimeExists)
                { return; }
                if (exists)
                {
                    // DataPushFront returns the cumulative total at the last earlier minute with
                    // data. E.g. minute 570 holds 1000, 571 and 572 are empty, and this quote at
                    // 573 carries 1300: 572 and 571 are filled with 1300, and the quote goes on
                    // with volume 300.
                    data.Volume = data.Volume - DataPushFront(chartInstrumentID, backTime, data.Volume);
                    if (data.Volume < 0)
                    {
                        data.Volume = 0;
                    }
                }
                // The current minute's placeholder now holds the latest cumulative total, which
                // quotes in the next minute subtract from.
                KnDataCenter.SetTickPerch(data.szInstrumentID, minuteTime, lastAccountTotal, true);

                // A quote that adds no volume is not forwarded and skips the trading-day check
                // below.
                if (data.Volume == 0) return;

                // The first merged quote becomes the day-check reference when KnDataCenter had no
                // snapshot for the contract.
                if (mdData.szInstrumentID == null) mdData = data;
                if (!KnFuncHelp.CheckDataValidity(data.nLastPrice))
                { return; }

                if (tickQueryField.Count == 0) OnReceiveTickMarket(data);

                // A change of trading day between the stored snapshot and this quote clears the
                // placeholders and forces a full switch to the same contract, which rebuilds the
                // axis and history. The day is counted from the session's open, so a night
                // session running past midnight stays on one trading day.
                if (mdData.szUpdateTime != 0 && data.szUpdateTime != 0
                    && (time - sessionOpen) / (60 * 60 * 24) != (mdData.szUpdateTime + 28800 - sessionOpen) / (60 * 60 * 24))
                {
                    // With a 21:00 open (sessionOpen 75600), quotes at 23:00 and at 01:00 next
                    // morning give the same day index, since 82800 - 75600 and 90000 - 75600 are
                    // both below 86400. A quote at 21:00 next evening moves to the next index.
                    KnDataCenter.RemoveInstrumentTickPerch(chartInstrumentID);
                    SendMessage(KnOperMessage.CUTINSTRUMENT, chartInstrumentID, true);
                    // Set after the switch, which had loaded KnDataCenter's snapshot into mdData,
                    // so the next comparison starts from this quote's day.
                    mdData = data;
                }
            }
        }
        #endregion
        #region DataPushFront
        /// <summary>
        /// Walks back from minute over empty placeholders, filling each with data (the current
        /// cumulative total) and marking it as having data. It returns the cumulative total of the
        /// first earlier minute that already has data. A minute unknown to KnDataCenter, or one
        /// that already has data, returns its stored value unchanged. If no earlier minute exists,
        /// the value read for the starting placeholder is returned.
        /// </summary>
        private int DataPushFront(string instrument, long minute, int data)
        {
            int addData = 0; bool hasData = false;

            if (!KnDataCenter.GetTickPerch(instrument, minute, out addData, out hasData))
            { return addData; }

            if (hasData)
            { return addData; }

            KnDataCenter.SetTickPerch(instrument, minute, data, true);

            long backTime = 0; bool thisTimeExists = false;
            bool exists = KnDataCenter.GetTickPerchBackTime(chartInstrumentID, minute, out backTime, out thisTimeExists);
            if (!exists)
            { return addData; }

            return RecursionFront(instrument, backTime, data);
        }
        /// <summary>
        /// Continues DataPushFront's walk one minute at a time. A minute unknown to KnDataCenter
        /// ends it with 0, so the full current total counts as new volume.
        /// </summary>
        private int RecursionFront(string instrument, long minute, int data)
        {
            int addData = 0; bool hasData = false;

            bool exists = KnDataCenter.GetTickPerch(instrument, minute, out addData, out hasData);
            if (!exists)
            { return 0; }

            if (hasData)
            { return addData; }

            KnDataCenter.SetTickPerch(instrument, minute, data, true);

            long backTime = 0; bool thisTimeExists = false;
            KnDataCenter.GetTickPerchBackTime(chartInstrumentID, minute, out backTime, out thisTimeExists);
            return RecursionFront(instrument, backTime, data);
        }
        #endregion
        #region ReceiveHistoryTickData
        /// <summary>
        /// Matches a history response to its pending request and turns the bars' cumulative volumes
        /// into per-minute volumes before passing them to the chart. Responses with unknown IDs are
        /// only logged. Responses for a contract the chart has since left, or with no bars, are
        /// dropped, but only after their request has left the pending table, so live quotes resume
        /// either way.
        /// </summary>
        private void ReceiveHistoryTickData(KNDtSrvRspHistoryDataField[] data, int requestID)
        {
            string instrument = string.Empty;
            KnTickQueryField field = null;

            lock (tickQueryField)
            {
                if (tickQueryField.ContainsKey(requestID))
                {
                    field = tickQueryField[requestID];
                    instrument = field.instrumentID;
                    tickQueryField.Remove(requestID);
                }
            }

            if (instrument == string.Empty) IxveZa.Write(IxveZaEnum.Trace, "[TickAdapter] 分时历史数据响应，但未找到请求编号:{0}", requestID);
            else
            {
                IxveZa.Write(IxveZaEnum.INFO, "[TickAdapter] 分时历史数据响应，请求{0}，接收到行情数据:{1}个", requestID, data.Count());

                if (instrument != chartInstrumentID)
                { return; }
                if (data.Count() == 0) return;

                // Same 8-hour shift as live quotes, reduced to minute of day; e.g. a dtpTime of
                // 3600 gives (3600 + 28800) % 86400 / 60 = 540, that is 09:00.
                long minute = ((data[0].dtpTime + 28800) % 86400 / 60);
                long backTime = 0;
                bool thisTimeExists = false;
                bool exists = KnDataCenter.GetTickPerchBackTime(chartInstrumentID, minute, out backTime, out thisTimeExists);
                int accTotal = 0;
                if (exists)
                {
                    // The baseline is the cumulative total of the last earlier minute with data,
                    // found by DataPushFront, which also back-fills empty minutes before the first
                    // bar with that bar's total.
                    accTotal = DataPushFront(chartInstrumentID, backTime, data[0].Volume);
                }

                List<KNDtSrvRspHistoryDataField> historyData = new List<KNDtSrvRspHistoryDataField>();
                for (int i = 0; i < data.Count(); i++)
                {
                    minute = ((data[i].dtpTime + 28800) % 86400 / 60);
                    // Bars outside the session axis are dropped and do not move the baseline.
                    bool exist = KnDataCenter.GetTickPerchThisTime(chartInstrumentID, minute);
                    if (!exist)
                    { continue; }

                    int totalData = data[i].Volume;
                    KnDataCenter.SetTickPerch(chartInstrumentID, minute, totalData, true);

                    // E.g. cumulative 100, 150, 150 from a baseline of 0 become 100, 50, 0.
                    int realVol = data[i].Volume - accTotal;
                    if (realVol < 0)
                    {
                        realVol = 0;
                    }
                    data[i].Volume = realVol;
                    accTotal = totalData;

                    // Bars older than the stored query time only update placeholders and the
                    // baseline. A bar stamped exactly at that time is kept, so the last minute of
                    // the previous response is sent again.
                    if (data[i].dtpTime < KnDataCenter.GetTickQueryTime(chartInstrumentID + Guid.ToString()))
                    {
                        continue;
                    }
                    historyData.Add(data[i]);
                }

                OnReceiveTickHistoryData(historyData, instrument);

                // The next poll starts at the last bar's time, even when that bar lay off the axis
                // and was not sent.
                KnDataCenter.SetTickQueryTime(instrument + Guid.ToString(), data[data.Length - 1].dtpTime);
            }
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Drops this chart's contract registration, unsubscribes the handlers added in Start and
        /// aborts the polling thread. Entries still in the pending table stay there, and their
        /// responses no longer reach this adapter.
        /// </summary>
        public void Dispose()
        {
            KnDataCenter.RemoveTickInstrument(Guid, chartInstrumentID);

            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveHistoryTickData -= onReceiveHistoryTickData;
            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;
            KnConditionCenter.OnReceiveAddCondition -= onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition -= onReceiveEditCondition;

            if (tQuery != null)
            {
                tQuery.Abort();
            }
        }
        #endregion

        #endregion

    }
}
