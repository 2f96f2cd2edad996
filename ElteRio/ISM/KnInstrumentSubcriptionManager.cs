using System;
using System.Collections.Generic;
using System.Linq;
using IxveZa;

namespace ElteRio.ISM
{
    using IxveZa = global::IxveZa.IxveZa;

    /// <summary>
    /// Reference-counted market subscriptions. Windows, adapters and the condition centre each
    /// subscribe and unsubscribe what they show; the server is asked to subscribe only when the
    /// first user comes and to unsubscribe when the last one goes. A subscription is keyed by
    /// instrument and type, candlesticks also by unit (depth levels are kept from the first
    /// subscription). While the market server is disconnected nothing is sent; reconnecting
    /// re-sends every subscription still in use (ReSubcriptionNoAddRef).
    /// </summary>
    public static class KnInstrumentSubcriptionManager
    {
        private class SubcriptionItem
        {
            public string InstrumentID;
            public SubcriptionType Type;
            public int Unit;
            public int Levels;
            public bool Level1;
            public int RefCount;
            public SubcriptionState State = SubcriptionState.NotSubcription;
        }

        private static readonly Dictionary<string, SubcriptionItem> subcriptions = new Dictionary<string, SubcriptionItem>();

        /// <summary>
        /// Adds one user of a subscription. args: the unit for CandlestickData, the levels and
        /// level-1 flag for MarketDepth, nothing for MarketData.
        /// </summary>
        public static void Subcription(string instrumentID, SubcriptionType type, params object[] args)
        {
            if (string.IsNullOrEmpty(instrumentID)) return;
            lock (subcriptions)
            {
                string key = GetKey(instrumentID, type, args);
                SubcriptionItem item;
                if (!subcriptions.TryGetValue(key, out item))
                {
                    item = new SubcriptionItem() { InstrumentID = instrumentID, Type = type, Unit = GetUnit(type, args) };
                    if (type == SubcriptionType.MarketDepth)
                    {
                        item.Levels = args != null && args.Length > 0 ? Convert.ToInt32(args[0]) : 10;
                        item.Level1 = args != null && args.Length > 1 && Convert.ToBoolean(args[1]);
                    }
                    subcriptions.Add(key, item);
                }
                item.RefCount++;
                Recorder.Record(RecordType.RefCountChanged, key, item.RefCount);
                if (item.State != SubcriptionState.SubcriptionSucess)
                {
                    DoSub(key, item);
                }
            }
        }

        /// <summary>
        /// Removes one user of a subscription; the last one unsubscribes it at the server.
        /// </summary>
        public static void UnSubcription(string instrumentID, SubcriptionType type, params object[] args)
        {
            if (string.IsNullOrEmpty(instrumentID)) return;
            lock (subcriptions)
            {
                string key = GetKey(instrumentID, type, args);
                SubcriptionItem item;
                if (!subcriptions.TryGetValue(key, out item)) return;
                if (item.RefCount > 0)
                {
                    item.RefCount--;
                    Recorder.Record(RecordType.RefCountChanged, key, item.RefCount);
                }
                if (item.RefCount == 0)
                {
                    // a dominant id and its bound instrument are one subscription at the server:
                    // it stays while the other name is still in use
                    if (item.State == SubcriptionState.SubcriptionSucess && !SharedAtServer(item))
                    {
                        DoUnsub(key, item);
                    }
                    subcriptions.Remove(key);
                }
            }
        }

        /// <summary>
        /// Whether market data of the instrument is in use and subscribed.
        /// </summary>
        public static bool IsMarketDataSubscription(string instrumentID)
        {
            if (string.IsNullOrEmpty(instrumentID)) return false;
            lock (subcriptions)
            {
                SubcriptionItem item;
                return subcriptions.TryGetValue(GetKey(instrumentID, SubcriptionType.MarketData, null), out item)
                    && item.RefCount > 0 && item.State == SubcriptionState.SubcriptionSucess;
            }
        }

        /// <summary>
        /// Sends again every subscription in use that is not subscribed (after a reconnect),
        /// leaving the reference counts as they are.
        /// </summary>
        public static void ReSubcriptionNoAddRef()
        {
            lock (subcriptions)
            {
                foreach (var pair in subcriptions.Where(x => x.Value.RefCount > 0 && x.Value.State != SubcriptionState.SubcriptionSucess).ToList())
                {
                    Recorder.Record(RecordType.NetworkConnectedSub, pair.Key, pair.Value.RefCount);
                    DoSub(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// The market server is gone and with it every subscription: all are marked unsubscribed,
        /// their users stay counted.
        /// </summary>
        public static void SetUnsubAll()
        {
            lock (subcriptions)
            {
                foreach (var pair in subcriptions)
                {
                    pair.Value.State = SubcriptionState.NotSubcription;
                    Recorder.Record(RecordType.NetworkDisconnected, pair.Key, pair.Value.RefCount);
                }
            }
        }

        /// <summary>
        /// Forgets the candlestick subscriptions; the charts subscribe again once they have
        /// queried their history.
        /// </summary>
        public static void ClearCandlestickSubcription()
        {
            lock (subcriptions)
            {
                foreach (var pair in subcriptions.Where(x => x.Value.Type == SubcriptionType.CandlestickData).ToList())
                {
                    subcriptions.Remove(pair.Key);
                    Recorder.Record(RecordType.Reset, pair.Key, 0);
                }
            }
        }

        private static string GetKey(string instrumentID, SubcriptionType type, object[] args)
        {
            return type == SubcriptionType.CandlestickData ? type + ":" + instrumentID + ":" + GetUnit(type, args) : type + ":" + instrumentID;
        }

        private static int GetUnit(SubcriptionType type, object[] args)
        {
            return type == SubcriptionType.CandlestickData && args != null && args.Length > 0 ? Convert.ToInt32(args[0]) : 0;
        }

        private static bool SharedAtServer(SubcriptionItem item)
        {
            string bound = KnMsApi.AdjustInstrumentId(item.InstrumentID);
            return subcriptions.Values.Any(x => x != item && x.Type == item.Type && x.Unit == item.Unit && x.RefCount > 0
                && x.State == SubcriptionState.SubcriptionSucess && KnMsApi.AdjustInstrumentId(x.InstrumentID) == bound);
        }

        private static void DoSub(string key, SubcriptionItem item)
        {
            if (!KnDataCenter.MarketConnectStatus)
            {
                item.State = SubcriptionState.NotSubcription;
                return;
            }
            item.State = SubcriptionState.Subcriptbing;
            switch (item.Type)
            {
                case SubcriptionType.MarketData:
                    KnMsApi.MarketDataSubImpl(item.InstrumentID);
                    break;
                case SubcriptionType.CandlestickData:
                    KnMsApi.KNReqSubCandlestickDataImpl(item.InstrumentID, (byte)item.Unit);
                    break;
                case SubcriptionType.MarketDepth:
                    KnMsApi.KNReqSubMarketDepthImpl(item.InstrumentID, item.Levels, item.Level1);
                    break;
            }
            item.State = SubcriptionState.SubcriptionSucess;
            Recorder.Record(RecordType.DoSub, key, item.RefCount);
        }

        private static void DoUnsub(string key, SubcriptionItem item)
        {
            item.State = SubcriptionState.UnSubcriptbing;
            switch (item.Type)
            {
                case SubcriptionType.MarketData:
                    KnMsApi.MarketDataUnSubImpl(item.InstrumentID);
                    break;
                case SubcriptionType.CandlestickData:
                    KnMsApi.KNUnsubCandletickDataImpl(item.InstrumentID, (byte)item.Unit);
                    break;
                case SubcriptionType.MarketDepth:
                    KNInstrumentField instrument = new KNInstrumentField();
                    KnDataCenter.GetInstrumentInfo(KnMsApi.AdjustInstrumentId(item.InstrumentID), ref instrument);
                    KnMsApi.KNReqUnSubMarketDepthImpl(item.InstrumentID, instrument.szExchangeID);
                    break;
            }
            item.State = SubcriptionState.UnSubcriptionSucess;
            Recorder.Record(RecordType.DoUnsub, key, item.RefCount);
        }
    }
}
