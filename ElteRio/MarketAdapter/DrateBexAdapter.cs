/*
 * Follows one chart instrument held in chartInstrumentID and re-raises only that instrument's
 * ticks, trade details and depth updates through its own events. Start attaches handlers to the
 * static KnReceiveData events, and Dispose detaches them. A CUTINSTRUMENT message switches the
 * instrument: it moves this adapter's Guid registration, loads the instrument, market and depth
 * snapshots, raises OnReceiveInstrumentChange, subscribes depth and replays stored trade details.
 * Trade details turn cumulative volume into per-trade deltas using the shared volume and nowVolume
 * fields, and ReceiveMarketInfo forwards nowVolume with each tick. Login and sub-account callbacks
 * raise OnReceiveStartLevels with true only for non-Mirror accounts when depth market is enabled.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.CacheFile;
using ElteRio.ISM;
using ElteRio.TradeApi;
using IxveZa;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteRio.MarketAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 行情适配器
    /// </summary>
    public class DrateBexAdapter : KnIAdapter
    {
        /// <summary>
        /// Added to epoch-second times before integer division by DaySeconds, so two times share a
        /// day bucket only if they share a day at this offset; e.g. 57599 gives 86399/86400 = 0 and
        /// 57600 gives 86400/86400 = 1, which are different days.
        /// </summary>
        private const long UtcOffset = 28800L;
        private const long DaySeconds = 86400L;

        /// <summary>
        /// Fixed value returned by GetAdapterType; nothing in this class changes it.
        /// </summary>
        private KnAdapter adapterType = KnAdapter.ADAPTERHANDICAP;
        /// <summary>
        /// 切换合约事件委托
        /// </summary>
        /// <param name="instrument">合约信息</param>
        public delegate void ReceiveInstrumentChange(KNInstrumentField instrument, KNDtSrvMarketDataField market, KNMarketDepthField depthMarket);
        /// <summary>
        /// 切换合约事件委托
        /// </summary>
        public event ReceiveInstrumentChange OnReceiveInstrumentChange;

        /// <summary>
        /// 接收成交明细
        /// </summary>
        /// <param name="data">成交明细</param>
        public delegate void ReceiveTradeDetail(KNDtSrvRtnTradeDetailField data);
        /// <summary>
        /// 接收成交明细
        /// </summary>
        public event ReceiveTradeDetail OnReceiveTradeDetail;

        /// <summary>
        /// 接收行情
        /// </summary>
        /// <param name="data">行情信息</param>
        /// <param name="volume">成交量</param>
        public delegate void ReceiveTickMarket(KNDtSrvMarketDataField data, int volume);
        /// <summary>
        /// 接收行情
        /// </summary>
        public event ReceiveTickMarket OnReceiveTickMarket;

        /// <summary>
        /// 接收深度行情
        /// </summary>
        /// <param name="data">深度行情</param>
        public delegate void ReceiveDepthMarket(KNMarketDepthField data);
        /// <summary>
        /// 接收深度行情
        /// </summary>
        public event ReceiveDepthMarket OnReceiveDepthMarket;

        /// <summary>
        /// 接收开启抢单线程事件委托
        /// </summary>
        /// <param name="useLevels">档位信息</param>
        public delegate void ReceiveStartLevels(bool useLevels);
        /// <summary>
        /// 接收开启抢单线程
        /// </summary>
        public event ReceiveStartLevels OnReceiveStartLevels;

        /// <summary>
        /// 盘口设置风格
        /// </summary>
        /// <param name="style">深度行情风格</param>
        public delegate void SetStyle(DrateBexfactorStyle style);

        /// <summary>
        /// Raised by SendMessage with SETHANDICAPSTYLE, which casts sendParams[0] to the style.
        /// </summary>
        public event SetStyle OnSetStyle;

        /// <summary>
        /// 行情已经连接
        /// </summary>
        public delegate void ReciveDisconnected();
        /// <summary>
        /// 行情连接
        /// </summary>
        public event ReciveDisconnected OnReciveConnected;

        /// <summary>
        /// The only instrument whose ticks, trades and depth get past the handlers' filters; empty
        /// until a CUTINSTRUMENT succeeds and again after CLEARINSTRUMENT.
        /// </summary>
        private string chartInstrumentID = string.Empty;
        /// <summary>
        /// Last cumulative nVolume seen for the chart instrument; -1 means no trade since the last
        /// switch, so the next trade only sets this baseline.
        /// </summary>
        private int volume = -1;
        /// <summary>
        /// Volume of the latest trade as a delta of cumulative counts; -1 until the first tick or
        /// trade after a switch, and it is the volume passed with each tick.
        /// </summary>
        private int nowVolume = -1;
        private KNDtSrvRtnTradeDetailField lastTradeDetail = new KNDtSrvRtnTradeDetailField();
        /// <summary>
        /// Market snapshot of the chart instrument; its szUpdateTime is the reference for detecting
        /// a new day in trade details, and that check moves it forward.
        /// </summary>
        private KNDtSrvMarketDataField mdData = new KNDtSrvMarketDataField();
        /// <summary>
        /// Each handler is kept in a field so Dispose can remove the same delegate instance that
        /// Start added.
        /// </summary>
        private KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        private KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        private KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;
        private KnReceiveData.ReceiveRtnTradeDetailField onReceiveRtnTradeDetailField = null;
        private KnReceiveData.ReceiveHandicapTradeDetailField onReceiveHandicapTradeDetailField = null;
        private KnReceiveData.ReceiveMarketDepthField onReceiveMarketDepthField = null;
        private KnReceiveData.ReceiveTradeLogin onReceiveTradeLogin = null;
        private KnReceiveData.ReceiveSubAccountInfo onReceiveSubAccountInfo = null;

        /// <summary>
        /// 接收订阅交易账户信息
        /// </summary>
        /// <param name="subAccount">交易账户信息</param>
        public delegate void ReceiveSubAccountInfo(KNTSubAccountInfoChangedField subAccount);
        /// <summary>
        /// 接收订阅交易账户信息
        /// </summary>
        public event ReceiveSubAccountInfo OnReceiveSubAccountInfo;

        /// <summary>
        /// 开始行情数据获取
        /// </summary>
        public void Start()
        {
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(ReceiveMarketDisconnected);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(ReceiveMarketConnected);
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(ReceiveMarketInfo);
            onReceiveRtnTradeDetailField = new KnReceiveData.ReceiveRtnTradeDetailField(ReceiveRtnTradeDetailField);
            onReceiveHandicapTradeDetailField = new KnReceiveData.ReceiveHandicapTradeDetailField(ReceiveRspTradeDetailField);
            onReceiveMarketDepthField = new KnReceiveData.ReceiveMarketDepthField(ReceiveMarketDepthField);
            onReceiveTradeLogin = new KnReceiveData.ReceiveTradeLogin(ReceiveTradeLogin);
            onReceiveSubAccountInfo = new KnReceiveData.ReceiveSubAccountInfo(KnReceiveData_OnReceiveSubAccountInfo);

            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveRtnTradeDetailField += onReceiveRtnTradeDetailField;
            KnReceiveData.OnReceiveHandicapTradeDetailField += onReceiveHandicapTradeDetailField;
            KnReceiveData.OnReceiveMarketDepthField += onReceiveMarketDepthField;
            KnReceiveData.OnReceiveTradeLogin += onReceiveTradeLogin;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;

            // A trade login already stored in KnDataCenter is replayed through the login handler,
            // so OnReceiveStartLevels can fire without waiting for a new login event.
            KNTTradeLoginField loginField = new KNTTradeLoginField();

            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref loginField))
                ReceiveTradeLogin(loginField, new KNTRspInfoField());

        }

        /// <summary>
        /// 接收返回订阅交易账户信息
        /// </summary>
        /// <param name="data">订阅交易账户信息</param>
        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            // With no subscriber nothing is raised; otherwise the flag is true only for a
            // non-Mirror account with AppConfig.UseDepthMarket set, false in every other case.
            if (OnReceiveStartLevels == null) return;
            if (data.accountType != KNTAccountType.Mirror && KnDataCenter.AppConfig.UseDepthMarket)
                OnReceiveStartLevels(true);
            else OnReceiveStartLevels(false);
        }

        void ReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            // Failed logins (non-zero ErrorID) raise nothing; successful ones follow the same
            // account-type rule as sub-account changes.
            if (rspInfo.ErrorID != 0) return;
            if (OnReceiveStartLevels == null) return;
            if (loginField.accountType != KNTAccountType.Mirror && KnDataCenter.AppConfig.UseDepthMarket)
                OnReceiveStartLevels(true);
            else OnReceiveStartLevels(false);
        }

        public void Dispose()
        {
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveRtnTradeDetailField -= onReceiveRtnTradeDetailField;
            KnReceiveData.OnReceiveHandicapTradeDetailField -= onReceiveHandicapTradeDetailField;
            KnReceiveData.OnReceiveMarketDepthField -= onReceiveMarketDepthField;
            KnReceiveData.OnReceiveTradeLogin -= onReceiveTradeLogin;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;

            // Depth subscriptions for the current chart instrument are cancelled here even if it
            // is empty.
            KnMsApi.KNReqUnSubMarketDepth(chartInstrumentID);
            KnMsApi.KNReqUnSubHandicapMarketDepth(chartInstrumentID);
        }

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        /// <returns>适配器类型</returns>
        public KnAdapter GetAdapterType()
        {
            return adapterType;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            if (message == KnOperMessage.CUTINSTRUMENT)
            {
                // 切换合约
                if (sendParams.Count() == 0) // 参数错误
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[HandicapAdapter] 盘口切换合约时参数错误 :{0}", sendParams);
                    return;
                }
                IxveZa.Write(IxveZaEnum.INFO, "[HandicapAdapter] 盘口切换合约 :{0}", sendParams[0]);
                string instrumentID = sendParams[0].ToString();
                // Re-selecting the current instrument only re-registers it under this Guid; the
                // snapshots are still reloaded and the trade history replayed below.
                if (instrumentID == chartInstrumentID) // 当前已是切换到此合约
                {
                    KnDataCenter.AddHandicapInstrument(Guid, instrumentID);
                    IxveZa.Write(IxveZaEnum.ERROR, "[HandicapAdapter] 盘口图表当前已是切换合约！");
                }
                else
                {
                    // Moves this adapter's registration from the old instrument to the new one and
                    // drops the old instrument's depth subscription.
                    KnDataCenter.RemoveHandicapInstrument(Guid, chartInstrumentID);
                    KnDataCenter.AddHandicapInstrument(Guid, instrumentID);
                    KnMsApi.KNReqUnSubMarketDepth(chartInstrumentID);
                }

                KNInstrumentField info = new KNInstrumentField();
                bool isGetInstrument = KnDataCenter.GetInstrumentInfo(instrumentID, ref info);

                // A fresh object replaces the old snapshot, so a failed lookup leaves blank data
                // rather than the previous instrument's.
                mdData = new KNDtSrvMarketDataField();
                bool isGetMarket = KnDataCenter.GetMarketDataInfo(instrumentID, ref mdData);

                KNMarketDepthField depthMarketInfo = new KNMarketDepthField();
                bool isGetDepthmarket = KnDataCenter.GetDepthMarketDataInfo(instrumentID, ref depthMarketInfo);

                // Without instrument info the switch stops here: no event, no subscription, and
                // chartInstrumentID keeps its old value though the registration above has already
                // changed.
                if (!isGetInstrument)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[HandicapAdapter] 盘口切换合约时未找到合约信息！");
                    return;
                }

                // Missing market or depth data is only logged; the change event still carries the
                // empty structures.
                if (!isGetMarket)
                    IxveZa.Write(IxveZaEnum.ERROR, "[HandicapAdapter] 盘口切换合约时未找到行情信息！");

                if (!isGetDepthmarket)
                    IxveZa.Write(IxveZaEnum.ERROR, "[HandicapAdapter] 盘口切换合约时未找到深度行情信息！");

                OnReceiveInstrumentChange.Invoke(info, mdData, depthMarketInfo);

                // Depth for the new instrument is requested at 10 levels.
                KnMsApi.KNReqSubMarketDepth(instrumentID, 10, false);

                // The instrument is recorded and both volume counters reset before the replay, so
                // the first replayed trade becomes the new baseline.
                chartInstrumentID = instrumentID;
                volume = -1;
                nowVolume = -1;

                // Stored trade details go through the live handler, so subscribers receive them
                // with the same delta rules; the first one arrives with nVolume -1.
                List<KNDtSrvRtnTradeDetailField> srvTradeDetailTopTen = KnDataCenter.GetSrvTradeDetailTopTen(instrumentID);

                foreach (KNDtSrvRtnTradeDetailField data in srvTradeDetailTopTen)
                {
                    ReceiveRtnTradeDetailField(data);
                }

            }
            else if (message == KnOperMessage.SETHANDICAPSTYLE)
            {
                // sendParams[0] must be a DrateBexfactorStyle.
                if (OnSetStyle != null)
                    OnSetStyle((DrateBexfactorStyle)sendParams[0]);
            }
            else if (message == KnOperMessage.SUB)
            {
                // SUB and UNSUB act on the current chart instrument with the same 10 levels used
                // on a switch.
                KnInstrumentSubcriptionManager.Subcription(chartInstrumentID, SubcriptionType.MarketDepth, 10, false);
            }
            else if (message == KnOperMessage.UNSUB)
            {
                KnInstrumentSubcriptionManager.UnSubcription(chartInstrumentID, SubcriptionType.MarketDepth, 10, false);
            }
            else if (message == KnOperMessage.CLEARINSTRUMENT)
            {
                // Only forgets the instrument; no subscription or registration is removed.
                chartInstrumentID = string.Empty;
            }
        }

        /// <summary>
        /// 行情连接断开事件。
        /// </summary>
        private void ReceiveMarketDisconnected()
        {

        }

        /// <summary>
        /// 行情连接事件。
        /// </summary>
        private void ReceiveMarketConnected()
        {
            // A reconnect is passed on only while an instrument is charted.
            if (chartInstrumentID == string.Empty) return;
            if (OnReciveConnected != null)
                OnReciveConnected();
        }
        /// <summary>
        /// 接收行情。
        /// </summary>
        /// <param name="data">行情信息结构。</param>
        private void ReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            if (data.szInstrumentID == string.Empty) return;
            if (data.szInstrumentID != chartInstrumentID) return;

            // A tick arriving before any trade after a switch reports 0 instead of -1.
            if (nowVolume == -1)
                nowVolume = 0;

            // The volume sent is the last trade's delta, not a value taken from the tick.
            this.OnReceiveTickMarket(data, nowVolume);
        }

        /// <summary>
        /// 接收成交明细。
        /// </summary>
        /// <param name="data"></param>
        private void ReceiveRtnTradeDetailField(KNDtSrvRtnTradeDetailField data)
        {
            if (data.szInstrumentID == string.Empty) return;
            if (data.szInstrumentID != chartInstrumentID) return;

            // Delta of cumulative counts, e.g. baseline 1200 and new 1250 give 50; a zero or
            // negative difference is clamped to 0.
            nowVolume = data.nVolume - volume;
            if (nowVolume <= 0)
                nowVolume = 0;
            // A snapshot with no instrument ID is filled from the data center before the day
            // check.
            if (mdData.szInstrumentID == null)
                KnDataCenter.GetMarketDataInfo(data.szInstrumentID, ref mdData);
            // When both times are set and fall in different day buckets, the snapshot time moves
            // to the trade time and the whole cumulative count is taken as the delta.
            if (mdData.szUpdateTime != 0 && data.lTime != 0 && (data.lTime + UtcOffset) / DaySeconds != (mdData.szUpdateTime + UtcOffset) / DaySeconds)
            {
                mdData.szUpdateTime = data.lTime;
                nowVolume = data.nVolume;
            }

            // The forwarded record's nVolume is replaced: -1 for the baseline trade, otherwise the
            // delta, while the cumulative value is kept in volume.
            if (volume == -1)
            {
                volume = data.nVolume;
                data.nVolume = -1;
            }
            else
            {
                volume = data.nVolume;
                data.nVolume = nowVolume;
            }

            this.lastTradeDetail = data;
            this.OnReceiveTradeDetail(data);
        }

        /// <summary>
        /// 返回成交明细。
        /// </summary>
        /// <param name="data"></param>
        private void ReceiveRspTradeDetailField(KNDtSrvRtnTradeDetailField[] data, int requestID)
        {

        }

        /// <summary>
        /// 接收深度行情
        /// </summary>
        /// <param name="data">深度行情</param>
        private void ReceiveMarketDepthField(KNMarketDepthField data)
        {
            // Depth updates are matched on contractId and dropped when nobody listens.
            if (chartInstrumentID != data.contractId) return;
            if (OnReceiveDepthMarket == null) return;
            OnReceiveDepthMarket(data);
        }

        /// <summary>
        /// Created on first read and then kept; it keys this adapter in the handicap instrument
        /// registry and is returned for GETGUID.
        /// </summary>
        private Guid guid = Guid.Empty;
        public Guid Guid
        {
            get
            {
                if (guid == Guid.Empty)
                {
                    guid = Guid.NewGuid();
                }
                return guid;
            }
        }
        /// <summary>
        /// GETGUID returns the Guid (creating it if needed), GETINSTRUMENT the current instrument
        /// ID (empty when none), and any other message null.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.GETGUID:
                    return Guid;
                case KnOperMessage.GETINSTRUMENT:
                    return chartInstrumentID;
                default:
                    break;
            }
            return null;
        }
    }
}
