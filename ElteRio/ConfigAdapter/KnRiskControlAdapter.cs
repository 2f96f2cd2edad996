/*
 * Links a risk-settings view to one selected position and its instrument. A POSITIONINFO message
 * records the position key. Start subscribes to the global KnReceiveData market and position
 * feeds, raises the current position from KnDataCenter, and then forwards only the ticks and
 * position totals that match that key. Dispose removes both subscriptions. POSITIONINFO has to
 * arrive before Start, because the initial lookup reads positionInfo, which otherwise is the empty
 * default instance.
 */
using DorriVik;
using ElteRio.TradeApi;
using DorriVik.BravaTor;

namespace ElteRio.ConfigAdapter {
    /// <summary>
    /// These four values identify one position. They are used both to build the KnDataCenter lookup
    /// key and to filter incoming position totals.
    /// </summary>
    public class PositionInfo {
        public string subAccount;
        public string instrumentID;
        public KNTSide direction;
        public KNTHedgeFlag hedgeFlag;
    }

    public class KnRiskControlAdapter : KnIAdapter {

        public delegate void ShowRiskSet();

        public delegate void SetStyle(KnRiskSetStyle style);

        public delegate void MarketTick(KNDtSrvMarketDataField marketData);

        public delegate void PositionChange(KNTPositionTotalField data);

        public delegate void ReceiveInstrument(KNInstrumentField data);

        public delegate void ReceivePositionInfo(string subAccount, string instrumentID, KNTSide direction, KNTHedgeFlag headFlag);

        public event ShowRiskSet EventShowRiskSet;

        public event MarketTick EventMarketTick;

        public event SetStyle OnSetStyle;

        public event PositionChange EventPositionChange;

        public event ReceiveInstrument EventReceiveInstrument;

        public event ReceivePositionInfo EventReceivePositionInfo;

        /// <summary>
        /// Kept separately from positionInfo. Market ticks are filtered by this field alone, while
        /// position totals are checked against both it and positionInfo.
        /// </summary>
        string instrumentID = string.Empty;

        /// <summary>
        /// Holds the last position raised. It serves as the baseline for the unchanged-total check,
        /// and GetPositionField fills it by ref in Start.
        /// </summary>
        KNTPositionTotalField positionData = new KNTPositionTotalField();

        PositionInfo positionInfo = new PositionInfo();

        private KNInstrumentField instrumentField;

        /// <summary>
        /// The handler delegates are stored in fields so that Dispose can remove the exact
        /// instances Start added.
        /// </summary>
        KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;

        KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;

        public KnAdapter GetAdapterType() {

            return KnAdapter.ADAPTERRISKSET;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams) {

            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams) {

            switch (message) {
                case KnOperMessage.RISKSET:

                    if (EventShowRiskSet != null) {

                        EventShowRiskSet();
                    }

                    break;
                case KnOperMessage.POSITIONINFO:
                    // POSITIONINFO expects sub-account at [0], instrument at [1], a KNTSide at [2]
                    // and a KNTHedgeFlag at [3]. Fewer items throw IndexOutOfRangeException, and
                    // wrong types throw InvalidCastException.
                    instrumentID = sendParams[1].ToString();

                    positionInfo = new PositionInfo() {
                        subAccount = sendParams[0].ToString(),
                        instrumentID = sendParams[1].ToString(),
                        direction = (KNTSide)sendParams[2],
                        hedgeFlag = (KNTHedgeFlag)sendParams[3]
                    };

                    if (EventReceivePositionInfo != null) {
                        EventReceivePositionInfo(sendParams[0].ToString(), sendParams[1].ToString(), (KNTSide)sendParams[2], (KNTHedgeFlag)sendParams[3]);
                    }

                    break;

                case KnOperMessage.SETRISKSETSTYLE:

                    if (OnSetStyle != null) {
                        // The first parameter is cast without checks, so a missing or wrong-typed
                        // item throws, but only when a handler is attached.
                        OnSetStyle((KnRiskSetStyle)sendParams[0]);
                    }
                    break;
            }
        }

        public void Start() {

            //从数据中心订阅行情消息
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(KnReceiveData_OnReceiveMarketDataField);

            //接收持仓信息
            onReceivePositionTotal = new KnReceiveData.ReceivePositionTotal(KnReceiveData_OnReceivePositionTotal);

            // Market ticks are subscribed first. The position feed is attached only after the
            // initial snapshot has been raised.
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;

            // The lookup key joins sub-account, instrument, side name and hedge-flag name with no
            // separators. The event is raised only if GetPositionField reports that it found the
            // entry.
            if (KnDataCenter.GetPositionField(positionInfo.subAccount + positionInfo.instrumentID +
                                               positionInfo.direction.ToString() +
                                               positionInfo.hedgeFlag.ToString(), ref positionData)) {

                if (EventPositionChange != null) {
                    EventPositionChange(positionData);
                }
            }

            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;
        }

        /// <summary>
        /// Matches against the hedge flag, side and sub-account from the last POSITIONINFO, so
        /// updates still match when the initial lookup found nothing.
        /// </summary>
        private void KnReceiveData_OnReceivePositionTotal(KNTPositionTotalField data) {

            if (data.instrumentID != instrumentID) {
                return;
            }
            if (data.hedgeFlag != positionInfo.hedgeFlag) {
                return;
            }
            if (data.side != positionInfo.direction) {
                return;
            }
            if (data.subAccountID != positionInfo.subAccount) {
                return;
            }
            // Updates with the same total (yesterday plus today) as the stored position are
            // dropped. For example, stored yd 3 and td 2 make 5, so an incoming yd 0 and td 5 is
            // ignored even though the split changed.
            if (data.ydPosition + data.tdPosition == positionData.tdPosition + positionData.ydPosition) {
                return;
            }
            // The baseline is stored before the handler check, so it advances even when no one is
            // subscribed.
            positionData = data;

            if (EventPositionChange == null) {
                return;
            }

            EventPositionChange(data);
        }

        private void KnReceiveData_OnReceiveMarketDataField(KNDtSrvMarketDataField data) {

            // Ticks are matched on instrument only. Account, side and hedge flag play no part
            // here.
            if (instrumentID != data.szInstrumentID) {
                return;
            }

            if (EventMarketTick == null) {
                return;
            }

            EventMarketTick(data);
        }

        public void Dispose() {

            // If Start never ran, both fields are null, and removing a null delegate leaves the
            // events unchanged.
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;

            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;
        }
    }
}
