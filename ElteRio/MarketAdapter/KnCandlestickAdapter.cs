/*
 * Adapts one candlestick chart view to the market data layer. UI commands passed to SendMessage
 * become history queries, subscription changes and chart events, and market, position, condition
 * and candlestick data for the chart's current instrument go back out through public events.
 * History is requested through CandlestickQuery, which gets a cache request ID from the cache
 * center. The cache center later reports the real request IDs through ReceiveRequestID, and each
 * answer reaches ReceiveRspCandlestickData under those IDs. Three dictionaries tie these stages
 * together: a live candlestick subscription is requested only after every pending ID of a
 * subscribing query has answered, and real-time bars are dropped while any history query is
 * outstanding.
 */
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio.CacheFile;
using ElteRio.Condition;
using ElteRio.Entity;
using ElteRio.ISM;
using ElteRio.TradeApi;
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
    /// Holds one chart's state: instrument, unit and period, the request bookkeeping, and the
    /// handlers registered with the data, condition and cache centers. The UI side supplies this
    /// adapter's identity through OnRequestGuid and receives everything through the public events.
    /// Events are raised directly, so handlers run on whichever thread called SendMessage or raised
    /// the underlying callback, including the timer thread and the centers' callbacks.
    /// </summary>
    public class KnCandlestickAdapter : KnIAdapter
    {
        #region 变量

        /// <summary>
        /// 标识guid
        /// </summary>
        Guid guid = Guid.Empty;

        #region 蜡烛图表
        /// <summary>
        /// 蜡烛图表适配器类型
        /// </summary>
        KnAdapter adapterType = KnAdapter.ADAPTERCHART;

        /// <summary>
        /// 蜡烛图表合约ID
        /// </summary>
        string chartInstrumentID = string.Empty;

        /// <summary>
        /// 蜡烛图表剩余时间
        /// </summary>
        long chartRemainTime = 0;

        /// <summary>
        /// 蜡烛图表当前周期
        /// </summary>
        int chartPeriod = 1;

        /// <summary>
        /// 蜡烛图表当前单位
        /// </summary>
        int chartUnit = 1;

        /// <summary>
        /// 实际订阅单位
        /// </summary>
        int chartDataUnit = 1;
        /// <summary>
        /// 关闭子窗体操作事件
        /// </summary>
        public CloseChildForm OnCloseChildForm;
        /// <summary>
        /// 蜡烛图表请求id
        /// </summary>
        int knChartRequestID = -1;

        /// <summary>
        /// 图表查询缓存  -1为初始化值，  0为没有任何缓存的全新查询  需要知道是否有缓存
        /// </summary>
        int knChartCacheRequestID = -1;
        #endregion


        /// <summary>
        /// 历史数据请求集合
        /// </summary>
        Dictionary<int, KnCandlestickQueryField> candlestickQueryField = new Dictionary<int, KnCandlestickQueryField>();


        /// <summary>
        /// 缓存查询请求集合
        /// </summary>
        Dictionary<int, KnCandlestickQueryCacheField> candlestickQueryCacheField = new Dictionary<int, KnCandlestickQueryCacheField>();


        /// <summary>
        /// 历史数据请求ID获取结果集合
        /// </summary>
        Dictionary<int, KnSubCandlestickRequst> subCandlestickRequsts = new Dictionary<int, KnSubCandlestickRequst>();
        // Set by REFRESH when it drops a live subscription still waiting for its history answer.
        bool refreshNeedSub = false;

        /// <summary>
        /// 蜡烛图样式
        /// </summary>
        KnCandlestickStyle candlestickStyle;

        /// <summary>
        /// 蜡烛图持仓线样式
        /// </summary>
        KnPositionLineStyle positionLineStyle = null;

        /// <summary>
        /// 蜡烛图条件单线样式
        /// </summary>
        KnConditionLineStyle conditionLineStyle = null;

        /// <summary>
        /// 断开连接时是否已经收到过行情
        /// </summary>
        bool mdExists = false;

        /// <summary>
        /// 尝试查询定时器
        /// </summary>
        Thread tQuery = null;

        /// <summary>
        /// 注册到数据中心的回调实例
        /// </summary>
        KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        /// <summary>
        /// Each callback is held in a field so that Dispose can remove the same delegate instance
        /// that Start added; all of them stay null until Start runs.
        /// </summary>
        KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;
        KnReceiveData.ReceiveRtnCandlestickData onReceiveRtnCandlestickData = null;
        KnReceiveData.ReceiveRspCandlestickData onReceiveRspCandlestickData = null;
        KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;
        KnConditionCenter.ReceiveAddCondition onReceiveAddCondition = null;
        KnConditionCenter.ReceiveEditCondition onReceiveEditCondition = null;
        /// <summary>
        /// Two cache-center callbacks: one delivers cached candlestick rows, and the other reports
        /// which request IDs a cache request was split into (see ReceiveRequestID).
        /// </summary>
        KnCacheCenter.ReceiveCandlestickData onReceiveCandlestickData = null;
        KnCacheCenter.ReceiveRequestID onReceiveRequestID = null;

        #endregion

        #region 委托集合

        /// <summary>
        /// 切换合约的委托
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="mdExists"></param>
        /// <param name="market"></param>
        /// <param name="unit"></param>
        /// <param name="period"></param>
        public delegate void ReceiveInstrumentChange(KNInstrumentField instrument, bool mdExists, KNDtSrvMarketDataField market, int unit, int period);

        /// <summary>
        /// 切换合约的事件
        /// </summary>
        public event ReceiveInstrumentChange OnReceiveInstrumentChange;

        /// <summary>
        /// 发送GUID的委托
        /// </summary>
        /// <returns></returns>
        public delegate Guid RequestGuid();

        /// <summary>
        /// 发送GUID的事件
        /// </summary>
        public event RequestGuid OnRequestGuid;

        /// <summary>
        /// 接收实时蜡烛数据的委托
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveCandlestickData(KNDtSrvCandlestickDataField data);

        /// <summary>
        /// 接收实时蜡烛数据的事件
        /// </summary>
        public event ReceiveCandlestickData OnReceiveCandlestickData;

        /// <summary>
        /// 接收历史蜡烛数据的委托
        /// </summary>
        /// <param name="data"></param>
        /// <param name="instrumentID"></param>
        /// <param name="unit"></param>
        public delegate void ReceiveCandlestickHistoryData(KNDtSrvRspCandlestickDataField[] data, string instrumentID, int unit);


        /// <summary>
        /// 接收历史蜡烛数据的事件
        /// </summary>
        public event ReceiveCandlestickHistoryData OnReceiveCandlestickHistoryData;

        /// <summary>
        /// 接收修改蜡烛周期或单位的委托
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="unit"></param>
        /// <param name="period"></param>
        public delegate void ReceiveChangePeriodUnit(string instrumentID, int unit, int period);

        /// <summary>
        /// 接收修改蜡烛周期或单位的事件
        /// </summary>
        public event ReceiveChangePeriodUnit OnReceiveChangePeriodUnit;

        /// <summary>
        /// 接收平移蜡烛图的委托
        /// </summary>
        /// <param name="offset"></param>
        public delegate void ReceiveScrollChart(int offset);

        /// <summary>
        /// 接收平移蜡烛图的事件
        /// </summary>
        public event ReceiveScrollChart OnReceiveScrollChart;

        /// <summary>
        /// 接收切换指标的委托
        /// </summary>
        /// <param name="indicatorName">指定 MA EMA BBI 布林指标</param>
        public delegate void ReciveChangeIndicator(string indicatorName);

        /// <summary>
        /// 接收切换指标的事件
        /// </summary>
        public event ReciveChangeIndicator OnReciveChangeIndicator;

        /// <summary>
        /// 接收区间统计操作委托
        /// </summary>
        /// <param name="isStart"></param>
        public delegate void ReceiveStatistics(bool isStart);

        /// <summary>
        /// 接收区间统计操作事件
        /// </summary>
        public event ReceiveStatistics OnReceiveStatistics;

        /// <summary>
        /// 接收缩放蜡烛图的委托
        /// </summary>
        /// <param name="value"></param>
        public delegate void ReceiveZoomChart(int value);

        /// <summary>
        /// 接收缩放蜡烛图的事件
        /// </summary>
        public event ReceiveZoomChart OnReceiveZoomChart;

        /// <summary>
        /// 接收蜡烛图行情数据的委托
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveCandlestickMarket(KNDtSrvMarketDataField data);

        /// <summary>
        /// 接收蜡烛图行情数据的事件
        /// </summary>
        public event ReceiveCandlestickMarket OnReceiveCandlestickMarket;

        /// <summary>
        /// 接收蜡烛图样式的委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void ReceiveCandlestickStyle(KnCandlestickStyle style);

        /// <summary>
        /// 接收蜡烛图样式的事件
        /// </summary>
        public event ReceiveCandlestickStyle OnReceiveCandlestickStyle;

        /// <summary>
        /// 接收持仓数据的委托
        /// </summary>
        /// <param name="position"></param>
        public delegate void ReceivePositionData(KNTPositionTotalField position);

        /// <summary>
        /// 接收持仓数据的事件
        /// </summary>
        public event ReceivePositionData OnReceivePositionData;

        /// <summary>
        /// 接收条件单数据的委托
        /// </summary>
        /// <param name="condition"></param>
        public delegate void ReceiveConditionData(KnCondition condition);

        /// <summary>
        /// 接收条件单数据的事件
        /// </summary>
        public event ReceiveConditionData OnReceiveConditionData;

        /// <summary>
        /// 接收画线操作开始的委托
        /// </summary>
        /// <param name="value">决定这个线是开平操作的 1为开仓，0为平仓</param>
        /// <param name="direction">方向 "多"，"空"</param>
        /// <param name="offset">开平</param>
        public delegate void ReciveDrawLineStart(int value, KNTDirection direction, KNTOffset offset);

        /// <summary>
        /// 接收画线操作开始的事件
        /// </summary>
        public event ReciveDrawLineStart OnReciveDrawLineStart;

        /// <summary>
        /// 接收持仓线样式的委托
        /// </summary>
        /// <param name="positionLineStyle"></param>
        public delegate void ReceivePositionLineStyle(KnPositionLineStyle positionLineStyle);

        /// <summary>
        /// 接收持仓线样式的事件
        /// </summary>
        public event ReceivePositionLineStyle OnReceivePositionLineStyle;

        /// <summary>
        /// 接收条件单线样式的委托
        /// </summary>
        /// <param name="conditionLineStyle"></param>
        public delegate void ReceiveConditionLineStyle(KnConditionLineStyle conditionLineStyle);

        /// <summary>
        /// 接收条件单线样式的事件
        /// </summary>
        public event ReceiveConditionLineStyle OnReceiveConditionLineStyle;

        /// <summary>
        /// 接收清空所有自定义绘图的委托
        /// </summary>
        public delegate void ReceiveClearAllCustomDraw();

        /// <summary>
        /// 接收清空所有自定义绘图的事件
        /// </summary>
        public event ReceiveClearAllCustomDraw OnReceiveClearAllCustomDraw;


        /// <summary>
        /// 接收释放的委托
        /// </summary>
        public delegate void ReceiveDispose();

        /// <summary>
        /// 接收释放的事件
        /// </summary>
        public event ReceiveDispose OnReceiveDispose;

        /// <summary>
        /// 接收刷新的委托
        /// </summary>
        public delegate void ReceiveRefresh();

        /// <summary>
        /// 接收刷新的事件
        /// </summary>
        public event ReceiveRefresh OnReceiveRefresh;


        /// <summary>
        /// 显示自定义周期的委托
        /// </summary>
        public delegate void ShowCustonCycle();

        /// <summary>
        /// 显示自定义周期的事件
        /// </summary>
        public event ShowCustonCycle OnShowCustonCycle;

        /// <summary>
        /// 增加和删除当前面板的委托
        /// </summary>
        /// <param name="flag">0是增加，1是删除</param>
        public delegate void AddOrDelLayer(int flag);

        /// <summary>
        /// 增加和删除当前面板的事件
        /// </summary>
        public event AddOrDelLayer OnAddOrDelLayer;

        /// <summary>
        /// 显示隐蔽盘的委托
        /// </summary>
        public delegate void HandicapVisible();

        /// <summary>
        /// 显示隐蔽盘的事件
        /// </summary>
        public event HandicapVisible OnHandicapVisible;

        /// <summary>
        /// 接收显示图表加载窗体的委托
        /// </summary>
        /// <param name="drawFlag"></param>
        public delegate void ReceiveDrawLoading(bool drawFlag);

        /// <summary>
        /// 接收显示图表加载窗体的事件
        /// </summary>
        public event ReceiveDrawLoading OnReceiveDrawLoading;

        /// <summary>
        /// 接收个性化配置更改的委托
        /// </summary>
        public delegate void ReceiveSetSysConfig();

        /// <summary>
        /// 接收个性化配置更改的事件
        /// </summary>
        public event ReceiveSetSysConfig OnReceiveSetSysConfig;

        /// <summary>
        /// 接收画线类型的委托
        /// </summary>
        public delegate void ReceiveDrawLineType(DorriVik.KnCandlestick.KnCustomDrawType lineType);

        /// <summary>
        /// 接收画线类型的事件
        /// </summary>
        public event ReceiveDrawLineType OnReceiveDrawLineType;

        /// <summary>
        /// 接收画线功能按钮的委托
        /// </summary>
        /// <param name="buttonType"></param>
        public delegate void ReceiveDrawLineFuncButton(DorriVik.KnCandlestick.KnDrawLineFuncButton buttonType);

        /// <summary>
        /// 接收画线功能按钮的事件
        /// </summary>
        public event ReceiveDrawLineFuncButton OnReceiveDrawLineFuncButton;

        /// <summary>
        /// 关闭画线工具的委托
        /// </summary>
        public delegate void CloseDrawLineTools();

        /// <summary>
        /// 关闭画线工具的事件
        /// </summary>
        public event CloseDrawLineTools OnCloseDrawLineTools;

        /// <summary>
        /// 关闭子窗体的委托
        /// </summary>
        public delegate void CloseChildForm();


        /// <summary>
        /// 清除画线的委托
        /// </summary>
        public delegate void ClearAllLines();

        /// <summary>
        /// 清除所有线的事件
        /// </summary>
        public event ClearAllLines OnClearAllLines;


        /// <summary>
        /// 取消正在绘制的划线的委托
        /// </summary>
        public delegate void CancleDrawingCustomLine();

        /// <summary>
        /// 取消正在绘制的划线的事件
        /// </summary>
        public event CancleDrawingCustomLine OnCancleDrawingCustomLine;

        /// <summary>
        /// 断开连接的委托
        /// </summary>
        /// <returns></returns>
        public delegate bool MarketDisconnected();

        /// <summary>
        /// 断开连接的事件
        /// </summary>
        public event MarketDisconnected OnMarketDisconnected;


        #endregion

        #region 声明

        /// <summary>
        /// 这个标识要初始化次函数启动时获取
        /// </summary>
        private Guid Guid
        {
            // Reads the identity lazily from OnRequestGuid and caches it, because Guid text is
            // part of every stored-time and callback-flag key this adapter builds.
            get
            {
                // The handler check comes before the cache check, so this getter throws whenever
                // no handler is attached, even if a value was cached earlier.
                if (OnRequestGuid == null)
                {
                    throw new Exception("必须确保GUID是从界面注册的委托回调获取的。");
                }
                // If the handler returned Guid.Empty, nothing is really cached and the next read
                // calls the handler again.
                if (guid == Guid.Empty)
                {
                    guid = OnRequestGuid();
                }
                return guid;
            }
        }

        /// <summary>
        /// 已响应的请求ID集合
        /// </summary>
        List<int> requests = new List<int>();

        #endregion

        #region 启动

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            // The delegates are built once and kept in fields, then attached to the static events
            // below. Start must therefore run before any market, cache or condition data can reach
            // this adapter.
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(ReceiveMarketDisconnected);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(ReceiveMarketConnected);
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(ReceiveMarketInfo);
            onReceiveRtnCandlestickData = new KnReceiveData.ReceiveRtnCandlestickData(ReceiveRtnCandlestickData);
            onReceiveRspCandlestickData = new KnReceiveData.ReceiveRspCandlestickData(ReceiveRspCandlestickData);
            onReceivePositionTotal = new KnReceiveData.ReceivePositionTotal(ReceivePositionTotal);
            onReceiveAddCondition = new KnConditionCenter.ReceiveAddCondition(ReceiveAddCondition);
            onReceiveEditCondition = new KnConditionCenter.ReceiveEditCondition(ReceiveEditCondition);
            // Cache-center rows are bound to the same ReceiveRspCandlestickData as network
            // replies. Answers served from cache files and answers from the server are therefore
            // matched against the same request dictionaries.
            onReceiveCandlestickData = new KnCacheCenter.ReceiveCandlestickData(ReceiveRspCandlestickData);
            onReceiveRequestID = new KnCacheCenter.ReceiveRequestID(ReceiveRequestID);

            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveRtnCandlestickData += onReceiveRtnCandlestickData;
            KnReceiveData.OnReceiveRspCandlestickData += onReceiveRspCandlestickData;
            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;
            KnConditionCenter.OnReceiveAddCondition += onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition += onReceiveEditCondition;
            KnCacheCenter.OnReceiveCandlestickData += onReceiveCandlestickData;
            KnCacheCenter.OnReceiveRequestID += onReceiveRequestID;

            #region 定时查询
            // A background thread, so it does not keep the process alive; TimingQuery loops
            // without an exit condition until Dispose aborts the thread.
            tQuery = new Thread(TimingQuery);
            tQuery.IsBackground = true;
            tQuery.Start();
            #endregion

            #region 发送初始化时注册的蜡烛图样式
            // SendMessage stores a style in a field only while no style handler is attached.
            // Stored styles are replayed here, so the UI must attach OnReceiveCandlestickStyle and
            // the two line-style events before calling Start for the replay to reach them.
            if (OnReceiveCandlestickStyle != null && candlestickStyle != null)
            {
                OnReceiveCandlestickStyle(candlestickStyle);
            }
            #endregion

            #region 发送初始化时注册的条件线样式
            // Same replay rule for the condition-line style stored by SETCONDITIONLINESTYLE.
            if (conditionLineStyle != null && OnReceiveConditionLineStyle != null)
            {
                OnReceiveConditionLineStyle(conditionLineStyle);
            }
            #endregion

            #region 发送初始化时注册的持仓线样式
            // Same replay rule for the position-line style stored by SETPOSITIONLINESTYLE.
            if (positionLineStyle != null && OnReceivePositionLineStyle != null)
            {
                OnReceivePositionLineStyle(positionLineStyle);
            }
            #endregion
        }

        #region 接收方法
        #region 接收请求ID
        /// <summary>
        /// Called by the cache center with the request IDs a cache request was split into, each
        /// marked with whether it is served from cache. It fills two things: the pending list of a
        /// subscription entry, and one query record per ID that ReceiveRspCandlestickData needs
        /// before it accepts an answer.
        /// </summary>
        private void ReceiveRequestID(int cacheRequestID, List<RequestMap> candlestickRequestID)
        {
            lock (subCandlestickRequsts)
            {
                // Only cache requests registered by a subscribing CandlestickQuery have an entry
                // here. The entry's pending list is replaced by the new IDs, and
                // ReceiveRspCandlestickData removes them one by one as answers arrive.
                if (subCandlestickRequsts.ContainsKey(cacheRequestID))
                {
                    subCandlestickRequsts[cacheRequestID].queryRequstID.Clear();
                    for (int i = 0; i < candlestickRequestID.Count; i++)
                    {
                        subCandlestickRequsts[cacheRequestID].queryRequstID.Add(candlestickRequestID[i].requestID);
                        IxveZa.Write(IxveZaEnum.Trace, "cacheRequestID:" + cacheRequestID + " requestID:" + candlestickRequestID[i].requestID);
                    }
                }
            }

            // The lock on candlestickQueryField also covers candlestickQueryCacheField here. This
            // matches CandlestickQuery, which adds to the cache dictionary while holding the same
            // lock.
            lock (candlestickQueryField)
            {
                // A cache request unknown here, for example one issued before REFRESH or a
                // reconnect cleared the dictionaries, yields no query records, so its answers are
                // ignored by ReceiveRspCandlestickData.
                if (candlestickQueryCacheField.ContainsKey(cacheRequestID))
                {
                    for (int i = 0; i < candlestickRequestID.Count; i++)
                    {
                        // Each returned ID gets its own record that copies the original query
                        // parameters and adds whether that part comes from cache.
                        // ReceiveRspCandlestickData uses isCacheQuery to decide whether to write
                        // the answer into the cache file.
                        KnCandlestickQueryField queryField = new KnCandlestickQueryField();
                        queryField.instrumentID = candlestickQueryCacheField[cacheRequestID].instrumentID;
                        queryField.unit = candlestickQueryCacheField[cacheRequestID].unit;
                        queryField.type = candlestickQueryCacheField[cacheRequestID].type;
                        queryField.count = candlestickQueryCacheField[cacheRequestID].count;
                        queryField.sTime = candlestickQueryCacheField[cacheRequestID].sTime;
                        queryField.eTime = candlestickQueryCacheField[cacheRequestID].eTime;
                        queryField.requestID = candlestickRequestID[i].requestID;
                        queryField.isCacheQuery = candlestickRequestID[i].isCacheData;
                        // Dictionary.Add throws if an ID is reported while an earlier record with
                        // the same ID is still pending.
                        candlestickQueryField.Add(queryField.requestID, queryField);

                        // Only the network part of the latest older-data request from LibCallBack
                        // becomes knChartRequestID. An empty answer to that ID later turns off
                        // library callback queries for this instrument and unit.
                        if (cacheRequestID == knChartCacheRequestID && !queryField.isCacheQuery)
                        {
                            knChartRequestID = queryField.requestID;
                        }

                        // The loading indicator is switched on once per returned ID;
                        // ReceiveRspCandlestickData switches it off when the query dictionary
                        // becomes empty.
                        if (OnReceiveDrawLoading != null)
                        {
                            OnReceiveDrawLoading(true);
                        }
                    }
                }
            }
        }
        #endregion 
        #region 持仓修改
        /// <summary>
        /// Positions for other instruments are dropped, and a position is forwarded only when a
        /// position handler is attached.
        /// </summary>
        private void ReceivePositionTotal(KNTPositionTotalField data)
        {
            if (OnReceivePositionData != null && data.instrumentID == chartInstrumentID)
                OnReceivePositionData(data);
        }
        #endregion

        #region 条件单
        /// <summary>
        /// Added and edited condition orders are handled alike: each is forwarded only when its
        /// instrument matches the chart's instrument.
        /// </summary>
        private void ReceiveAddCondition(KnCondition condition)
        {
            if (OnReceiveConditionData != null && condition.ai_InstrumentID == chartInstrumentID)
            {
                OnReceiveConditionData(condition);
            }
        }

        private void ReceiveEditCondition(KnCondition condition)
        {
            if (OnReceiveConditionData != null && condition.ai_InstrumentID == chartInstrumentID)
            {
                OnReceiveConditionData(condition);
            }
        }
        #endregion
        #endregion

        #endregion

        #region 释放

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Unit 5 is unsubscribed as 4, the same mapping CandlestickQuery applies, so the
            // unsubscribe targets the unit that was actually requested. Guid is read on the next
            // line, so Dispose throws if OnRequestGuid is no longer attached.
            KnMsApi.KNUnsubCandletickData(chartInstrumentID, (byte)(chartUnit == 5 ? 4 : chartUnit));
            KnDataCenter.RemoveCandlestickInstrument(Guid, chartInstrumentID);


            // Detaches exactly the delegate instances Start attached. After this, no new center
            // callback reaches this adapter.
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveRtnCandlestickData -= onReceiveRtnCandlestickData;
            KnReceiveData.OnReceiveRspCandlestickData -= onReceiveRspCandlestickData;
            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;
            KnConditionCenter.OnReceiveAddCondition -= onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition -= onReceiveEditCondition;
            KnCacheCenter.OnReceiveCandlestickData -= onReceiveCandlestickData;
            KnCacheCenter.OnReceiveRequestID -= onReceiveRequestID;
            // TimingQuery never leaves its loop on its own, so aborting the thread is what stops
            // it; tQuery is null if Start never ran.
            if (tQuery != null)
            {
                tQuery.Abort();
            }
            //后续操作
            if (OnReceiveDispose != null)
            {
                // Raised last, after every callback has been detached from the centers and the
                // timer thread has been aborted.
                OnReceiveDispose();
            }
        }

        #endregion

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            return adapterType;
        }

        /// <summary>
        /// 获取适配器的合约ID
        /// </summary>
        /// <returns></returns>
        public string GetInstrumentID()
        {
            return chartInstrumentID;
        }

        /// <summary>
        /// 获取当前周期
        /// </summary>
        /// <returns></returns>
        public int GetPeriod()
        {
            return chartPeriod;
        }

        /// <summary>
        /// 获取当前单位
        /// </summary>
        /// <returns></returns>
        public int GetUnit()
        {
            // Returns the unit as selected, not the queried unit: with chartUnit 5 this returns 5,
            // while GetAssignData(GETUNIT) returns chartDataUnit 4.
            return chartUnit;
        }

        /// <summary>
        /// 库回调查询历史数据
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="unit"></param>
        /// <param name="time"></param>
        /// <param name="quantity"></param>
        /// <param name="direction"></param>
        public void LibCallBack(IntPtr factoryHandle, string instrumentID, int unit, long time, int quantity, int direction)
        {
            IxveZa.Write(IxveZaEnum.INFO, "库回调查询  合约：{0},单位:{1},时间：{2}，数量：{3}，查询方向：{4}", new object[] { instrumentID, KnEnumReflection.ReflectionUnit(0, (KNPeriodUnit)(unit)), KnTimeHelper.StampToDateTime(time), quantity, direction == 0 ? "查询新数据" : "查询旧数据" });

            // Newer data (direction 0) uses type 1. Older data uses type 2 for units 1 and 7 and
            // type 0 otherwise, the same values GetCandlestickQueryTypePeriodNum gives. Example:
            // direction 1 with unit 7 gives type 2, and direction 1 with unit 3 gives type 0.
            byte type = (byte)(direction == 0 ? 1 : (unit == 1 || unit == 7) ? 2 : 0);
            // Newer data starts at time with an open end; older data ends at time with sTime 0.
            // Example: direction 1 with time T gives sTime 0 and eTime T, and CandlestickQuery
            // then replaces the zero sTime with the current time.
            long sTime = direction == 0 ? time : 0;
            long eTime = direction == 0 ? 0 : time;
            int requestID;
            // The flag key is the instrument ID, the unit and the Guid text concatenated. Once
            // ReceiveRspCandlestickData sets it to false after an empty answer, library callbacks
            // for that key return here; REFRESH removes the flag entry.
            if (!KnDataCenter.GetCandlestickCallBackQueryFlag(instrumentID + unit + Guid.ToString())) return;
            else if (direction == 0 && sTime == 0)
            {
                #region 当蜡烛图上没数据时只请求一条（当该合约的K线数据从没请求过时，双击划线价不为交易价）
                // A newer-data request without a start time means the chart has no bars to extend,
                // so nothing is queried.
                return;
                #endregion
            }
            #region 添加查询请求
            requestID = -1;
            // Only older-data requests store their cache request ID in knChartCacheRequestID.
            // ReceiveRequestID compares against it to find the network request whose empty answer
            // ends these callbacks.
            if (direction == 1)//查询旧数据
            {
                knChartCacheRequestID = CandlestickQuery(instrumentID, unit, type, quantity, sTime, eTime, false, true);
                requestID = knChartCacheRequestID;
            }
            else
            {
                // Both branches pass isLibCallBack, so library-driven queries never create a
                // subscription entry and never lead to a new live subscription.
                requestID = CandlestickQuery(instrumentID, unit, type, quantity, sTime, eTime, false, true);
            }
            #endregion
        }

        /// <summary>
        /// 获取指定单位下的数据查询类型(用数量来查询)
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private int GetCandlestickQueryTypePeriodNum(int unit)
        {
            // Count-based query type: units 1 and 7 give 2, and every other unit gives 0. Used
            // together with quantity 1000 and no start time when nothing is stored for the key.
            switch (unit)
            {
                case 1:
                case 7: return 2;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取指定单位下的数据查询类型(用时间来查询)
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private int GetCandlestickQueryTypePeriodTime(int unit)
        {
            // Time-based query type: units 1 and 7 give 1, and others give 0. For units other than
            // 1 and 7, count-based and time-based loads therefore differ only in the quantity and
            // start time passed.
            switch (unit)
            {
                case 1:
                case 7: return 1;
                default: return 0;
            }
        }

        #region 定时查询
        /// <summary>
        /// 定时查询
        /// </summary>
        private void TimingQuery()
        {
            while (true)
            {
                // Every 60 seconds the loop tops up unit-1 data from the stored time for the
                // current instrument.
                Thread.Sleep(60000);
                // No instrument selected yet: wait for the next round.
                if (chartInstrumentID == string.Empty) continue;
                // The key is the instrument, the literal unit 1 and the Guid, e.g. instrument X
                // gives "X1" followed by the Guid text. This class stores that key's time only
                // while the chart itself shows unit 1, and when no time is stored the loop skips
                // the round.
                long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + 1 + Guid);
                if (time == 0) continue;
                // Passes isTimingQuery, so CandlestickQuery adds no subscription entry; the answer
                // still goes through ReceiveRspCandlestickData and may update the stored time.
                CandlestickQuery(chartInstrumentID, 1, 1, 0, time, 0, true);//一分钟查询
            }
        }
        #endregion

        #region 移除订阅请求
        /// <summary>
        /// Keys are collected first and removed afterwards, because a Dictionary cannot be changed
        /// while it is being enumerated. The lock can be re-entered by the same thread, so
        /// ReceiveRspCandlestickData can call this while already holding it.
        /// </summary>
        private void RemoveRequst(string instrumentID, byte unit)
        {
            lock (subCandlestickRequsts)
            {
                List<int> removeIndexs = new List<int>();
                foreach (KeyValuePair<int, KnSubCandlestickRequst> p in subCandlestickRequsts)
                {
                    // An entry matches only on both instrument and unit; entries for other units
                    // of the same instrument stay.
                    if (p.Value.instrumentID == instrumentID && p.Value.unit == unit)
                    {
                        removeIndexs.Add(p.Key);
                    }
                }
                if (removeIndexs.Count != 0)
                {
                    foreach (int item in removeIndexs)
                    {
                        subCandlestickRequsts.Remove(item);
                    }
                }
            }
        }
        #endregion

        #region 查询历史数据
        /// <summary>
        /// 查询蜡烛明细
        /// </summary>
        /// <param name="instrumentID">对象 合约ID</param>
        /// <param name="unit">对象 单位</param>
        /// <param name="quantity">对象 数量</param>
        /// <param name="sTime">对象 时间1</param>
        /// <param name="eTime">对象 时间2</param>
        /// <returns>请求ID</returns>
        private int CandlestickQuery(string instrumentID, int unit, byte type, int quantity, long sTime, long eTime, bool isTimingQuery = false, bool isLibCallBack = false, bool isNeedSub = true)
        {
            // Returns -1 without contacting the cache center when no instrument is given, e.g. a
            // SUB or timer round before any instrument was chosen.
            if (string.IsNullOrEmpty(instrumentID))
                return -1;

            // Held across the cache-center call and both dictionary updates, so ReceiveRequestID
            // running on another thread waits on the same lock and cannot miss the cache record
            // added below.
            lock (candlestickQueryField)
            {
                // Unit 5 is queried as unit 4 and every other unit passes through unchanged, e.g.
                // 5 becomes 4 and 7 stays 7. The subscription entry and the cache record both
                // store the mapped value.
                unit = unit == 5 ? 4 : unit;

                // A zero start time becomes the current time, so count-based loads (sTime 0,
                // quantity 1000) reach the cache center with the current time as sTime.
                if (sTime == 0)
                {
                    sTime = KnTimeHelper.ConvertDateTimeInt(System.DateTime.Now);
                }

                //查询缓存 ： 只是可以为Kline补数据了
                int cacheRequestId = KnCacheCenter.QueryCandlestickData(instrumentID, (byte)unit, type, quantity, sTime, eTime);

                //订阅逻辑
                if (!isTimingQuery && !isLibCallBack && isNeedSub)
                {
                    // Only user-driven queries with isNeedSub register a subscription entry. Its
                    // pending list starts empty, and ReceiveRequestID fills it with the request
                    // IDs whose answers must all arrive before the live subscription is requested.
                    lock (subCandlestickRequsts)
                    {
                        // If the cache center returns an ID that already has an entry, the entry's
                        // pending IDs are cleared instead of adding a second key.
                        if (subCandlestickRequsts.ContainsKey(cacheRequestId))
                        {
                            subCandlestickRequsts[cacheRequestId].queryRequstID.Clear();
                        }
                        else
                        {
                            subCandlestickRequsts.Add(cacheRequestId, new KnSubCandlestickRequst()
                            {
                                cacheRequstID = cacheRequestId,
                                instrumentID = instrumentID,
                                unit = (byte)unit,
                                queryRequstID = new List<int>()
                            });

                        }
                    }
                }

                #region 添加记录
                // Keeps the query parameters under the cache request ID so ReceiveRequestID can
                // copy them into one record per real request ID. Add throws if an ID is still
                // present; entries leave this dictionary only when REFRESH, a connect or a
                // disconnect clears it.
                KnCandlestickQueryCacheField cacheField = new KnCandlestickQueryCacheField();
                cacheField.instrumentID = instrumentID;
                cacheField.unit = (byte)unit;
                cacheField.type = type;
                cacheField.count = quantity;
                cacheField.sTime = sTime;
                cacheField.eTime = eTime;
                cacheField.cacheRequestID = cacheRequestId;
                candlestickQueryCacheField.Add(cacheRequestId, cacheField);
                #endregion
                // This is the cache request ID, not a network request ID; answers arrive under the
                // IDs that ReceiveRequestID reports later.
                return cacheRequestId;
            }
        }
        #endregion

        #region 发送消息
        /// <summary>
        /// 解析可选参数
        /// </summary>
        /// <param name="sendParams"></param>
        private void ParseOptionalParams(object[] sendParams)
        {
            // Unit and period are taken from parameters 1 and 2 only when there are exactly three
            // parameters and both parse as integers; otherwise all three fields keep their values.
            // Example: {"X", "5", "1"} sets chartUnit 5, chartPeriod 1 and chartDataUnit 4.
            int unit = chartUnit, period = chartPeriod;
            if (sendParams.Count() == 3 && int.TryParse(sendParams[1].ToString(), out unit) && int.TryParse(sendParams[2].ToString(), out period))
            {
                chartUnit = unit;
                chartPeriod = period;
                chartDataUnit = unit == 5 ? 4 : unit;
            }
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="param"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Dispatches UI commands by message. Cases that unbox sendParams elements directly
            // require exactly the stated types and counts; a mismatch throws an invalid cast or
            // index error.
            switch (message)
            {
                #region 合约切换
                case KnOperMessage.CUTINSTRUMENT:
                    {
                        // The instrument ID must come first; unit and period may follow as the
                        // second and third parameters.
                        if (sendParams.Count() == 0)//2合约ID
                        {
                            IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 蜡烛图切换合约时参数错误 :{0}", sendParams);
                            return;
                        }
                        ParseOptionalParams(sendParams);
                        string instrumentId = sendParams[0].ToString();//合约ID默认为第一个参数

                        #region 相同合约判断
                        // Re-selecting the current instrument resets no state. It may re-register
                        // the instrument and then queries only from the stored time.
                        if (instrumentId == chartInstrumentID)
                        {
                            IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 蜡烛图表当前已是切换合约！");

                            // The default chart adapter keeps its subscription and registration.
                            // Any other adapter drops them here and re-adds the registration after
                            // the branch.
                            if (!(this == KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART)))
                            {
                                KnMsApi.KNUnsubCandletickData(chartInstrumentID, (byte)(chartUnit == 5 ? 4 : chartUnit));
                                RemoveRequst(chartInstrumentID, (byte)chartUnit);
                                KnDataCenter.RemoveCandlestickInstrument(Guid, chartInstrumentID);
                            }

                            #region 发送查询请求
                            // The stored-time key is instrument plus unit plus Guid text, e.g.
                            // instrument X and unit 3 give "X3" followed by the Guid. With no
                            // stored time (0), nothing is queried in this branch.
                            long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                            if (time != 0)
                                CandlestickQuery(chartInstrumentID, chartUnit, 1, 0, time, 0);
                            #endregion
                        }
                        #endregion 
                        else
                        {
                            IxveZa.Write(IxveZaEnum.INFO, "[CandlestickAdapter] 蜡烛图切换合约， 参数 :{0}", sendParams[0]);

                            #region 检查参数合法性
                            // Instrument info is required but market data is not: a missing
                            // instrument returns before anything changes, while missing market
                            // data only logs and is passed on as mdExists false.
                            KNInstrumentField instrument = new KNInstrumentField();
                            bool instrumentExists = KnDataCenter.GetInstrumentInfo(instrumentId, ref instrument);
                            KNDtSrvMarketDataField market = new KNDtSrvMarketDataField();
                            // mdExists is stored in the field, so ReceiveMarketInfo sees false
                            // until the first valid quote for the new instrument arrives.
                            mdExists = KnDataCenter.GetMarketDataInfo(instrumentId, ref market);

                            if (!instrumentExists)
                            {
                                IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 蜡烛图切换合约时未找到合约信息！");
                                return;
                            }

                            if (!mdExists)
                            {
                                IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 蜡烛图切换合约时未找到行情信息！");
                            }
                            #endregion

                            #region 取消旧订阅
                            // The old instrument's live subscription, subscription entries and
                            // registration are dropped before the fields switch, because these
                            // calls read chartInstrumentID and chartUnit.
                            KnMsApi.KNUnsubCandletickData(chartInstrumentID, (byte)(chartUnit == 5 ? 4 : chartUnit));
                            RemoveRequst(chartInstrumentID, (byte)chartUnit);
                            KnDataCenter.RemoveCandlestickInstrument(Guid, chartInstrumentID);
                            #endregion

                            #region 改变参数
                            chartInstrumentID = instrumentId;
                            chartRemainTime = KnTimeHelper.ConvertDateTimeInt(System.DateTime.Now);
                            // Reset so that no request ID of the previous chart is treated as the
                            // current older-data request.
                            knChartRequestID = -1;
                            #endregion

                            #region 委托处理
                            if (OnReceiveInstrumentChange != null)
                            {
                                // Handlers receive the unit and period as already updated by
                                // ParseOptionalParams.
                                OnReceiveInstrumentChange(instrument, mdExists, market, chartUnit, chartPeriod);
                            }

                            if (OnReceiveDrawLoading != null)
                            {
                                // Loading is switched off here; it switches on again once
                                // ReceiveRequestID registers the new query's request IDs.
                                OnReceiveDrawLoading(false);
                            }
                            #endregion

                            #region 处理条件单
                            // Conditions and positions are replayed only when a trade login key
                            // exists; an empty key skips both.
                            string instrumentKey = KnDataCenter.GetFirstTradeLoginInfoKey();
                            if (OnReceiveConditionData != null && instrumentKey != string.Empty)
                            {
                                List<KnCondition> conditionList = new List<KnCondition>();
                                if (KnConditionCenter.GetConditionByInstrument(instrumentId, ref conditionList))
                                {
                                    foreach (KnCondition condition in conditionList)
                                    {
                                        OnReceiveConditionData(condition);
                                    }
                                }
                            }
                            #endregion

                            #region 处理持仓
                            if (OnReceivePositionData != null && instrumentKey != string.Empty)
                            {
                                List<KNTPositionTotalField> positionList = KnDataCenter.GetPosition(instrumentKey, instrumentId);
                                foreach (KNTPositionTotalField position in positionList)
                                {
                                    OnReceivePositionData(position);
                                }
                            }
                            #endregion

                            // The key uses the new instrument. With no stored time the first load
                            // asks for 1000 bars by count, otherwise it continues from the stored
                            // time. Example: unit 1 with no stored time queries type 2, quantity
                            // 1000.
                            long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                            #region 发送查询请求
                            if (time == 0)
                            {
                                CandlestickQuery(instrumentId, chartUnit, (byte)GetCandlestickQueryTypePeriodNum(chartUnit), 1000, 0, 0);
                            }
                            else
                            {
                                CandlestickQuery(instrumentId, chartUnit, (byte)GetCandlestickQueryTypePeriodTime(chartUnit), 0, time, 0, false, false, true);
                            }
                            #endregion
                        }

                        // Runs after either branch: the instrument is registered under this
                        // adapter's Guid, and DiffSubscription is called once the registrations
                        // have changed.
                        KnDataCenter.AddCandlestickInstrument(Guid, chartInstrumentID);
                        KnDataCenter.DiffSubscription();
                    }
                    break;
                #endregion
                #region 查询蜡烛图数据
                // Queries with isNeedSub set to false, so this reload creates no second live
                // subscription, unless REFRESH dropped one that was still waiting.
                case KnOperMessage.SELECTCANLESTICKDATA:
                    // refreshNeedSub keeps its value after this query; it changes only at the next
                    // REFRESH.
                    long time1 = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                    #region 发送查询请求
                    if (time1 == 0)
                    {
                        CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodNum(chartUnit), 1000, 0, 0, false, false, refreshNeedSub);
                    }
                    else
                    {
                        CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodTime(chartUnit), 0, time1, 0, false, false, refreshNeedSub);
                    }
                    #endregion
                    break;
                #endregion
                #region 切换周期单位
                case KnOperMessage.CUTPERIODUNIT:
                    {
                        // Parameter 0 is parsed as the unit and parameter 1 as the period. A
                        // failed parse only logs and processing goes on; TryParse sets its out
                        // value to 0 on failure, so a parameter that fails to parse is carried on
                        // as 0.
                        int unit = chartUnit, period = chartPeriod;
                        if (!(sendParams.Count() >= 2 && int.TryParse(sendParams[0].ToString(), out unit) && int.TryParse(sendParams[1].ToString(), out period)))//0周期 1单位
                        {
                            IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 切换蜡烛周期时参数错误 :{0}", sendParams);
                        }

                        // Same unit and period: the instrument is re-registered, and a time-based
                        // query with isNeedSub false fills the gap since the stored time without a
                        // new subscription entry.
                        if (chartUnit == unit && chartPeriod == period)
                        {
                            IxveZa.Write(IxveZaEnum.INFO, "[CandlestickAdapter] 当前图表已是当前周期 参数:{0},{1}", sendParams[0], sendParams[1]);
                            KnDataCenter.AddCandlestickInstrument(Guid, chartInstrumentID);
                            #region 发送查询请求
                            long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                            if (time != 0)
                                CandlestickQuery(chartInstrumentID, chartUnit, 1, 0, time, 0, false, false, false);
                            #endregion
                        }
                        else
                        {
                            IxveZa.Write(IxveZaEnum.INFO, "[CandlestickAdapter] 切换蜡烛周期 参数:{0},{1}", sendParams[0], sendParams[1]);

                            #region 委托处理
                            // Raised before the fields change, so during the handler GetUnit and
                            // GetPeriod still return the old values while the arguments carry the
                            // new ones.
                            if (OnReceiveChangePeriodUnit != null)
                            {
                                OnReceiveChangePeriodUnit(chartInstrumentID, unit, period);
                            }
                            #endregion

                            #region 取消订阅旧信息
                            // True whenever this branch runs, since the branch is entered only
                            // when unit or period differs. Even a pure period change drops the
                            // subscription, and the query below leads to it being requested again.
                            if (chartUnit != unit || chartPeriod != period)
                            {
                                KnMsApi.KNUnsubCandletickData(chartInstrumentID, (byte)(chartUnit == 5 ? 4 : chartUnit));
                                #region 改变蜡烛图单位
                                chartUnit = unit;
                                chartDataUnit = unit == 5 ? 4 : unit;
                                chartRemainTime = KnTimeHelper.ConvertDateTimeInt(System.DateTime.Now);
                                #endregion
                            }
                            #endregion

                            #region 改变蜡烛图周期
                            chartPeriod = period;
                            #endregion

                            // The key uses the new unit, so each unit keeps its own stored time
                            // and its own choice between count-based and time-based loading.
                            long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());

                            #region 发送查询请求
                            if (time == 0)
                            {
                                CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodNum(chartUnit), 1000, 0, 0);
                            }
                            else
                            {
                                CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodTime(chartUnit), 0, time, 0);
                            }
                            #endregion

                            //触发加载完毕的委托
                            Action<KnIAdapter> adapterHandler = KnAdapters.GetEventHandler(KnOperMessage.CUTPERIODUNIT);
                            // The handler registered with KnAdapters for CUTPERIODUNIT runs right
                            // after the queries are sent, not after their answers arrive.
                            if (adapterHandler != null)
                            {
                                adapterHandler(this);
                            }
                        }
                    }
                    break;
                #endregion
                #region 增加或删除当前面板
                case KnOperMessage.ADDORDELLAYER:
                    #region 委托处理
                    if (OnAddOrDelLayer != null)
                    {
                        // Parameter 0 is unboxed directly as int, so a string or long throws; the
                        // Insert and Delete keys send 0 and 1 through this case.
                        OnAddOrDelLayer((int)sendParams[0]);
                    }
                    #endregion
                    break;
                #endregion
                #region 自定义周期
                case KnOperMessage.CUSTOMCYCLE:
                    #region 委托处理
                    if (OnShowCustonCycle == null) return;
                    OnShowCustonCycle();
                    #endregion
                    break;
                #endregion
                #region 切换指标
                case KnOperMessage.CUTINDICATOR:
                    if (sendParams.Count() != 1)//0指标名
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] K线切换指标参数错误 :{0}", sendParams);
                    }
                    IxveZa.Write(IxveZaEnum.INFO, "[CandlestickAdapter] K线切换指标  参数:{0}", sendParams);

                    #region 委托处理
                    if (OnReciveChangeIndicator == null) return;
                    OnReciveChangeIndicator(sendParams[0].ToString());
                    #endregion
                    break;
                #endregion
                #region 蜡烛图平移
                case KnOperMessage.SCROLLCHART:
                    // The offset defaults to 0 when missing or unparsable and is still forwarded.
                    // The Left and Right arrow keys send 0 and 1.
                    int offset = 0;
                    if (sendParams.Count() < 1 || !int.TryParse(sendParams[0].ToString(), out offset))//0偏移，负值向右   整数n表示平移n根 左在分时图里 默认是左移
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 平移蜡烛图时参数错误 :{0}", sendParams);
                    }
                    #region 委托处理
                    if (OnReceiveScrollChart != null)
                    {
                        OnReceiveScrollChart(offset);
                    }
                    #endregion
                    break;
                #endregion
                #region 键盘事件处理
                case KnOperMessage.KEYBOARDEVENT:
                    // Parameter 0 is the KeyEventArgs and parameter 1 a boxed bool that tells
                    // key-down from key-up. On key-down only Shift acts, starting interval
                    // statistics; its key-up stops them, so statistics run while Shift is held.
                    KeyEventArgs e = sendParams[0] as KeyEventArgs;
                    bool isKeyDown = (bool)sendParams[1];
                    if (isKeyDown)
                    {
                        if (e.KeyCode == Keys.ShiftKey)
                        {
                            SendMessage(KnOperMessage.INTERVALSTATISTICS, true);
                        }
                    }
                    else
                    {
                        // Key-up actions re-enter SendMessage: Up and Down zoom by +5 and -5, Left
                        // and Right scroll with 0 and 1, and Insert and Delete add or remove a
                        // panel. Select, Print, Execute and Snapshot do nothing.
                        switch (e.KeyCode)
                        {
                            case Keys.Up:
                                SendMessage(KnOperMessage.ZOOMCHART, 5);
                                break;
                            case Keys.Down:
                                SendMessage(KnOperMessage.ZOOMCHART, -5);
                                break;
                            case Keys.Left:
                                SendMessage(KnOperMessage.SCROLLCHART, 0);
                                break;
                            case Keys.Right:
                                SendMessage(KnOperMessage.SCROLLCHART, 1);
                                break;
                            case Keys.ShiftKey:
                                SendMessage(KnOperMessage.INTERVALSTATISTICS, false);
                                break;
                            case Keys.Delete:
                                SendMessage(KnOperMessage.ADDORDELLAYER, 1);
                                break;
                            case Keys.Insert:
                                SendMessage(KnOperMessage.ADDORDELLAYER, 0);
                                break;
                            case Keys.Select:
                                break;
                            case Keys.Print:
                                break;
                            case Keys.Execute:
                                break;
                            case Keys.Snapshot:
                                break;
                        }
                    }
                    break;
                #endregion
                #region 蜡烛图缩放
                case KnOperMessage.ZOOMCHART:
                    // The value defaults to 0 when missing or unparsable and is still forwarded.
                    int value = 0;
                    if (sendParams.Count() < 1 || !int.TryParse(sendParams[0].ToString(), out value))//0缩放值   整数表示放大 负数表示缩小
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 缩放蜡烛图时参数错误 :{0}", sendParams);
                    }
                    #region 委托处理
                    if (OnReceiveZoomChart != null)
                    {
                        OnReceiveZoomChart(value);
                    }
                    #endregion
                    break;
                #endregion
                #region 蜡烛图样式
                case KnOperMessage.SETCANDLESTICKSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 设置蜡烛图样式失败 :{0}", sendParams);
                        return;
                    }
                    // While no style handler is attached, the style is stored and Start replays
                    // it. Once a handler exists the style goes straight to it, and the stored
                    // field is not updated.
                    if (OnReceiveCandlestickStyle == null)
                    {
                        candlestickStyle = (KnCandlestickStyle)sendParams[0];
                    }
                    else
                    {
                        OnReceiveCandlestickStyle((KnCandlestickStyle)sendParams[0]);
                    }
                    break;
                #endregion
                #region 区间统计值启动和停止指令
                case KnOperMessage.INTERVALSTATISTICS:
                    #region 委托处理
                    if (OnReceiveStatistics != null)
                    {
                        OnReceiveStatistics((bool)sendParams[0]);
                    }
                    #endregion
                    break;
                #endregion
                #region 蜡烛图持仓线样式
                case KnOperMessage.SETPOSITIONLINESTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 设置蜡烛图表持仓线样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    // Same store-or-forward rule as the candlestick style.
                    if (OnReceivePositionLineStyle == null)
                    {
                        positionLineStyle = (KnPositionLineStyle)sendParams[0];
                    }
                    else
                    {
                        OnReceivePositionLineStyle((KnPositionLineStyle)sendParams[0]);
                    }
                    break;
                #endregion
                #region 蜡烛图条件单线样式
                case KnOperMessage.SETCONDITIONLINESTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 设置蜡烛图表条件单线样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    // Same store-or-forward rule as the candlestick style.
                    if (OnReceiveConditionLineStyle == null)
                    {
                        conditionLineStyle = (KnConditionLineStyle)sendParams[0];
                    }
                    else
                    {
                        OnReceiveConditionLineStyle((KnConditionLineStyle)sendParams[0]);
                    }
                    break;
                #endregion
                #region 开平仓
                case KnOperMessage.DRAWLINE:
                    #region 委托处理
                    if (OnReciveDrawLineStart != null)
                    {
                        // Three parameters are unboxed directly, in this order: an int, a
                        // KNTDirection and a KNTOffset.
                        OnReciveDrawLineStart((int)sendParams[0], (KNTDirection)sendParams[1], (KNTOffset)sendParams[2]);
                    }
                    #endregion
                    break;
                #endregion
                #region 蜡烛图表刷新 - 清空数据并重新加载
                case KnOperMessage.REFRESH:
                    // Empties all three request dictionaries, so answers to queries sent before
                    // the refresh are ignored by ReceiveRspCandlestickData. Real-time bars, which
                    // are suppressed while queries are pending, are forwarded again.
                    lock (candlestickQueryField)
                    {
                        candlestickQueryField.Clear();
                    }
                    lock (candlestickQueryCacheField)
                    {
                        candlestickQueryCacheField.Clear();
                    }
                    lock (subCandlestickRequsts)
                    {
                        // Records whether any subscription entry was still waiting. Only in that
                        // case does the next SELECTCANLESTICKDATA query register a subscription
                        // entry again.
                        refreshNeedSub = subCandlestickRequsts.Count != 0;
                        subCandlestickRequsts.Clear();
                    }
                    // Removes the cached rows, the stored query time and the callback flag for
                    // this instrument and unit. Later loads therefore no longer start from the old
                    // time, and library callbacks are no longer blocked by an earlier empty
                    // answer.
                    KnCacheCenter.ClearCache(chartInstrumentID, (byte)chartUnit);
                    KnDataCenter.RemoveCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                    KnDataCenter.RemoveCandlestickCallBackQueryFlag(chartInstrumentID + chartUnit + Guid.ToString());
                    if (OnReceiveRefresh != null)
                    {
                        OnReceiveRefresh();
                    }
                    break;
                #endregion
                #region 切换订阅模式
                case KnOperMessage.SETMODESUBSCRIPTION:
                    // With no parameter the mode defaults to false, which selects the
                    // reference-counting subscription for this adapter's Guid.
                    bool subscriptionModel = false;
                    if (sendParams != null && sendParams.Length != 0)
                    {
                        subscriptionModel = (bool)sendParams[0];
                    }

                    if (subscriptionModel)
                    {
                        #region 结果订阅
                        KnDataCenter.ResultSubscriptionNoRef();
                        #endregion
                    }
                    else
                    {
                        #region 引用计数订阅
                        // Reading Guid already throws if OnRequestGuid is not attached; this check
                        // catches a handler that returned Guid.Empty.
                        if (Guid == Guid.Empty)
                        {
                            throw new ApplicationException("Guid为Empty");
                        }
                        KnDataCenter.AddRefInstrumentsl(Guid);
                        #endregion
                    }
                    break;
                #endregion
                #region 显示隐蔽盘
                case KnOperMessage.SETHANDICAPVISIBLE:
                    #region 委托处理
                    if (OnHandicapVisible != null)
                    {
                        OnHandicapVisible();
                    }
                    #endregion 
                    break;
                #endregion
                #region 个性化配置改变
                case KnOperMessage.INDIVIDUALCONFIGCHANGE:
                    #region 委托处理
                    if (OnReceiveSetSysConfig != null)
                    {
                        OnReceiveSetSysConfig();
                    }
                    #endregion
                    break;
                #endregion
                #region 画线类型
                case KnOperMessage.RECEIVEDRAWLINETYPE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 接收画线类型时参数错误 :{0}", sendParams);
                        return;
                    }
                    #region 委托处理
                    // Returns before the cast when no handler is attached, so a parameter of the
                    // wrong type throws only when a handler exists.
                    if (OnReceiveDrawLineType == null) return;
                    DorriVik.KnCandlestick.KnCustomDrawType lineType = (DorriVik.KnCandlestick.KnCustomDrawType)sendParams[0];
                    OnReceiveDrawLineType(lineType);
                    #endregion
                    break;
                #endregion
                #region 画线功能按钮
                case KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[CandlestickAdapter] 接收画线功能按钮时参数错误 :{0}", sendParams);
                        return;
                    }
                    #region 委托处理
                    // Same order as the line-type case: the handler check comes first, then the
                    // direct cast of parameter 0.
                    if (OnReceiveDrawLineFuncButton == null) return;
                    DorriVik.KnCandlestick.KnDrawLineFuncButton buttonType = (DorriVik.KnCandlestick.KnDrawLineFuncButton)sendParams[0];
                    OnReceiveDrawLineFuncButton(buttonType);
                    #endregion
                    break;
                #endregion
                #region 关闭画线工具
                case KnOperMessage.CLOSEDRAWLINETOOLS:
                    #region 委托处理
                    if (OnCloseDrawLineTools == null) return;
                    OnCloseDrawLineTools();
                    #endregion
                    break;
                #endregion
                #region 关闭子窗体
                case KnOperMessage.CLOSECHILDFORM:
                    #region 委托处理
                    if (OnCloseChildForm == null) return;
                    OnCloseChildForm();
                    #endregion
                    break;
                #endregion
                #region 清除所有划线
                case KnOperMessage.CLEARALLLINES:
                    #region 委托处理
                    if (OnClearAllLines == null) return;
                    OnClearAllLines();
                    #endregion
                    break;
                #endregion
                #region 取消绘制的划线
                case KnOperMessage.CANCLEDRAWINGCUSTOMLINE:
                    #region 委托处理
                    if (OnCancleDrawingCustomLine == null) return;
                    OnCancleDrawingCustomLine();
                    #endregion
                    break;
                #endregion              
                #region 暂停图表请求
                case KnOperMessage.UNSUB:
                    #region 取消订阅 不用统计计数
                    // Unsubscribes through the subscription manager with the mapped chartDataUnit,
                    // without reference counting; the query and request dictionaries are left as
                    // they are.
                    KnInstrumentSubcriptionManager.UnSubcription(chartInstrumentID, SubcriptionType.CandlestickData, chartDataUnit);
                    #endregion
                    break;
                #endregion
                #region 开始订阅
                case KnOperMessage.SUB:
                    #region 发送查询请求
                    // Re-subscribing is indirect: the query below registers a subscription entry,
                    // and the live subscription is requested once all its answers have arrived.
                    long time5 = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
                    if (time5 == 0)
                    {
                        CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodNum(chartUnit), 1000, 0, 0);
                    }
                    else
                    {
                        CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodTime(chartUnit), 0, time5, 0, false, false, true);
                    }
                    #endregion
                    break;
                    #endregion
            }
        }
        #endregion
        #region 收到行情断开连接
        /// <summary>
        /// 收到行情断开连接
        /// </summary>
        private void ReceiveMarketDisconnected()
        {
            // A disconnect drops every pending query and subscription entry, so answers for them
            // that arrive later are discarded, and then closes the connection through
            // KNDisconnect.
            lock (candlestickQueryField)
            {
                candlestickQueryCacheField.Clear();
                candlestickQueryField.Clear();
            }
            lock (subCandlestickRequsts)
            {
                subCandlestickRequsts.Clear();
            }
            KnMsApi.KNDisconnect();
        }
        #endregion

        #region 收到行情连接成功
        /// <summary>
        /// 收到行情连接成功
        /// </summary>
        private void ReceiveMarketConnected()
        {
            // Clears the same bookkeeping on connect and then hides the loading indicator, because
            // no earlier query will be answered into these dictionaries.
            lock (candlestickQueryField)
            {
                candlestickQueryCacheField.Clear();
                candlestickQueryField.Clear();
            }
            lock (subCandlestickRequsts)
            {
                subCandlestickRequsts.Clear();
            }
            if (OnReceiveDrawLoading != null)
            {
                OnReceiveDrawLoading(false);
            }
            // No instrument chosen yet, so there is nothing to reload.
            if (chartInstrumentID == string.Empty) return;
            bool needQuery = false;
            // The OnMarketDisconnected handler decides whether to reload; without a handler
            // needQuery stays false and nothing is queried.
            if (OnMarketDisconnected != null)
            {
                needQuery = OnMarketDisconnected();
            }
            if (!needQuery) return;
            #region 发送查询请求
            // Reload follows the usual rule: 1000 bars by count when no time is stored, otherwise
            // from the stored time, with a subscription entry in both cases.
            long time = KnDataCenter.GetCandlestickQueryTime(chartInstrumentID + chartUnit + Guid.ToString());
            if (time == 0)
            {
                CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodNum(chartUnit), 1000, 0, 0);
            }
            else
            {
                CandlestickQuery(chartInstrumentID, chartUnit, (byte)GetCandlestickQueryTypePeriodTime(chartUnit), 0, time, 0);
            }
            #endregion
        }
        #endregion
        #region 收到行情信息
        /// <summary>
        /// 收到行情信息
        /// </summary>
        void ReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            // Quotes are forwarded only for the chart's instrument and only when CheckDataValidity
            // accepts the last price; the first forwarded quote also sets mdExists.
            if (data.szInstrumentID == string.Empty) return;
            if (data.szInstrumentID != chartInstrumentID) return;
            if (!KnFuncHelp.CheckDataValidity(data.nLastPrice)) return;
            if (!mdExists)
            {
                OnReceiveCandlestickMarket(data);
                mdExists = true;
            }
            else
            {
                OnReceiveCandlestickMarket(data);
            }
        }
        #endregion

        #region 收到实时蜡烛交易数据
        /// <summary>
        /// 收到实时蜡烛交易数据
        /// </summary>
        /// <param name="data"></param>
        void ReceiveRtnCandlestickData(KNDtSrvCandlestickDataField data)
        {
            // Real-time bars for other instruments, or with an empty instrument, are dropped.
            if (data.instrumentId == string.Empty) return;
            if (data.instrumentId != chartInstrumentID) return;
            if (candlestickQueryField.Count != 0) return;//在查询历史数据的过程中，会返回和历史数据重复的单位
            OnReceiveCandlestickData(data);
        }
        #endregion

        #region 收到历史蜡烛交易数据
        /// <summary>
        /// 收到历史蜡烛交易数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="requestID"></param>
        void ReceiveRspCandlestickData(KNDtSrvRspCandlestickDataField[] data, int requestID)
        {
            // Answers are matched by request ID. IDs missing from candlestickQueryField, such as
            // answers to queries cleared by REFRESH or a reconnect, return at once without
            // touching the subscription entries.
            KnCandlestickQueryField queryField = null;
            bool isQuery = true;

            #region 处理订阅字典
            lock (candlestickQueryField)
            {
                if (candlestickQueryField.ContainsKey(requestID))
                {
                    lock (requests)
                    {
                        // Answered IDs are appended to requests under that list's own lock.
                        requests.Add(requestID);
                    }
                    queryField = candlestickQueryField[requestID];

                    candlestickQueryField.Remove(requestID);
                }
                else return;
                if (candlestickQueryField.Count == 0)//如果图表查询字典=0了，说明这个图表在查询请求的队列中没有这次操作，那么图表常在播放动画和显示等待框
                {
                    // isQuery false means this was the last outstanding answer; it makes the code
                    // below hide the loading indicator.
                    isQuery = false;
                }
            }
            #endregion

            int removeKey = -1;
            string instrumentID = string.Empty;
            byte unit = 0;
            bool isNeedSub = false;
            lock (subCandlestickRequsts)
            {
                // Finds the entry whose pending list holds this ID, removes the ID and sets
                // isNeedSub when the list becomes empty. Example: pending {11, 12}; answer 11
                // leaves {12}, and answer 12 empties the list and triggers the subscription.
                foreach (KeyValuePair<int, KnSubCandlestickRequst> k in subCandlestickRequsts)
                {
                    if (k.Value.queryRequstID.Count == 0) continue;
                    List<int> list = k.Value.queryRequstID.Where(a => a == requestID).ToList();
                    if (list.Count != 0)
                    {
                        removeKey = k.Key;
                        instrumentID = k.Value.instrumentID;
                        unit = k.Value.unit;
                        k.Value.queryRequstID = k.Value.queryRequstID.Where(a => a != requestID).ToList();
                        isNeedSub = k.Value.queryRequstID.Count == 0;
                        break;
                    }
                }
                if (isNeedSub && removeKey != -1 && subCandlestickRequsts.ContainsKey(removeKey))
                {
                    // The matching entries are removed from the dictionary in place, so every entry
                    // for this instrument and unit is dropped once the last pending query ID for one
                    // subscription has answered, not only the entry that matched.
                    RemoveRequst(instrumentID, unit);
                }
            }
            // The live subscription is requested only if the chart still shows that instrument and
            // unit, compared through the mapped chartDataUnit: chartUnit 5 matches an entry stored
            // with unit 4.
            if (isNeedSub && instrumentID != string.Empty && chartInstrumentID == instrumentID && chartDataUnit == unit)
            {
                KnMsApi.KNReqSubCandlestickData(instrumentID, unit);
            }

            if (queryField == null)//在蜡烛图表查询字典里没找到 == 此次查询是一来就被取消掉的，只是补足功能
            {
                #region 蜡烛图表线程处理等待框
                if (OnReceiveDrawLoading != null)
                {
                    OnReceiveDrawLoading(false);
                }
                #endregion
            }
            else
            {
                #region 写入缓存
                if (!queryField.isCacheQuery)
                {//如果汇总的数据来自于缓存文件，不用重新写入文件，如果是网络请求，那么写入缓存文件
                    KnCacheCenter.WriteCandlestickData(queryField, data);
                }
                #endregion

                #region 查询数据响应时，响应数据合约与当前图表合约不一致
                // Rows for an instrument the chart has since left have already been written to
                // cache above, but they are not passed to the chart.
                if (queryField.instrumentID != chartInstrumentID)
                {
                    #region 蜡烛图表线程处理等待框
                    if (OnReceiveDrawLoading != null)
                    {
                        OnReceiveDrawLoading(false);
                    }
                    #endregion
                    IxveZa.Write(IxveZaEnum.WARNING, "查询数据响应时，响应数据合约与当前图表合约不一致，抛除{0} 当前合约{1}", queryField.instrumentID, chartInstrumentID);
                    return;
                }
                #endregion

                #region 查询响应成功，处理字典
                // An empty answer to the network part of the current older-data request sets the
                // callback flag to false, so LibCallBack stops querying older data for this
                // instrument and unit.
                if (requestID == knChartRequestID && data.Count() == 0)
                {
                    KnDataCenter.SetCandlestickCallBackQueryFlag(queryField.instrumentID + queryField.unit + Guid.ToString(), false);
                }
                #endregion

                #region 委托
                // History is forwarded with the mapped unit, e.g. a query for unit 5 arrives as
                // unit 4.
                OnReceiveCandlestickHistoryData(data, queryField.instrumentID, queryField.unit);
                #endregion

                #region 蜡烛图表未请求完
                if (!isQuery)
                {
                    #region 蜡烛图表线程处理等待框
                    if (OnReceiveDrawLoading != null)
                    {
                        OnReceiveDrawLoading(false);
                    }
                    #endregion
                }
                #endregion

                #region 蜡烛图无数据返回
                if (data.Count() == 0) return;
                #endregion

                #region 判断是否是订阅数据
                // Returns before the stored time is written, so the time for unit 1 advances only
                // while the chart itself shows unit 1.
                if (chartUnit != 1 && queryField.unit == 1)
                {
                    return;
                }
                #endregion

                if (data.Length > 1)
                {
                    #region 处理查询时间
                    // Stores the update time of the second-to-last row, e.g. rows at t1, t2, t3
                    // store t2, so the next time-based load starts there and fetches the last row
                    // again. Answers with a single row leave the stored time unchanged.
                    KnDataCenter.SetCandlestickQueryTime(queryField.instrumentID + queryField.unit + Guid.ToString(), data[data.Length - 2].updateTime);
                    #endregion
                }
            }
        }
        #endregion
        #region 获取数据
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="message"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // GETCANDLESTICKINSTRUMENT and GETINSTRUMENT both return the chart instrument ID,
            // GETUNIT returns the mapped data unit, and any other message returns null.
            if (message == KnOperMessage.GETCANDLESTICKINSTRUMENT)
            {
                return GetInstrumentID();
            }
            else if (message == KnOperMessage.GETINSTRUMENT)
            {
                return GetInstrumentID();
            }
            else if (message == KnOperMessage.GETPERIODUNIT)
            {
                // chartUnit is cast to KNPeriodUnit, so the returned text depends on how that
                // enum's values line up with the stored unit.
                return GetPeriodUnit(chartPeriod, (KNPeriodUnit)chartUnit);
            }
            else if (message == KnOperMessage.GETGUID)
            {
                // Throws if OnRequestGuid is not attached.
                return Guid;
            }
            else if (message == KnOperMessage.GETUNIT)
            {
                return chartDataUnit;
            }
            else
            {
                return null;
            }
        }
        #region 获取当前周期单位
        /// <summary>
        /// Only fixed period and unit pairs have names, and every other pair returns "Custom".
        /// Example: period 15 with minutes gives "FifteenMinutes", while period 2 with hours gives
        /// "Custom".
        /// </summary>
        private string GetPeriodUnit(int period, KNPeriodUnit unit)
        {
            if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_DAY)
            {
                return "Day";
            }
            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_WEEK)
            {
                return "Week";
            }
            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_MONTH)
            {
                return "Month";
            }
            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_QUARTER)
            {
                return "Season";
            }
            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_YEAR)
            {
                return "Year";
            }
            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_MIN)
            {
                return "OneMinutes";
            }
            else if (period == 3 && unit == KNPeriodUnit.KN_PERIOD_MIN)
            {
                return "ThreeMinutes";
            }

            else if (period == 5 && unit == KNPeriodUnit.KN_PERIOD_MIN)
            {
                return "FiveMinutes";
            }
            else if (period == 15 && unit == KNPeriodUnit.KN_PERIOD_MIN)
            {
                return "FifteenMinutes";
            }
            else if (period == 30 && unit == KNPeriodUnit.KN_PERIOD_MIN)
            {
                return "ThirtyMinutes";
            }

            else if (period == 1 && unit == KNPeriodUnit.KN_PERIOD_HOUR)
            {
                return "OneHour";
            }
            else if (period == 4 && unit == KNPeriodUnit.KN_PERIOD_HOUR)
            {
                return "FourHour";
            }
            else
            {
                return "Custom";
            }
        }
        #endregion
        #endregion
    }
}
