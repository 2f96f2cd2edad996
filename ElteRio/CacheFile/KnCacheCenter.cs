/*
 * Keeps a local SQLite cache of candlestick rows, with one file per instrument and unit in nested
 * folders under basePath. It answers queries from that cache where it can and forwards the rest to
 * KnMsApi. StartCacheCenter starts two background loops. QueryData drains queryBuffer, which
 * QueryCandlestickData fills, and reports cached and server parts through OnReceiveRequestID and
 * OnReceiveCandlestickData. WriteData drains writeBuffer, which fills when a server response
 * matches a request WeightQryData registered, and inserts only rows not already stored.
 * WeightQryData is an endless loop that uses the weights kept by WeightAdjust to pick instruments
 * and request their missing history. Every database helper opens its own connection under
 * readWriteLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DorriVik;
using IxveZa;
using KNPlugin;
using ElteRio.Entity;
using System.IO;
using System.Data.SQLite;
using System.Data;
using Newtonsoft.Json;

namespace ElteRio.CacheFile
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 缓存数据中心
    /// </summary>
    public static class KnCacheCenter
    {
        /// <summary>
        /// 缓存接收
        /// </summary>
        public delegate void ReceiveCandlestickData(KNDtSrvRspCandlestickDataField[] rspData, int requestID);
        /// <summary>
        /// Raised by QueryData with rows read from the cache in ascending UPDATE_TIME order. The
        /// rows are tagged with the cache request ID that was listed, with isCacheData true, in the
        /// OnReceiveRequestID call just before.
        /// </summary>
        public static ReceiveCandlestickData OnReceiveCandlestickData;

        /// <summary>
        /// 缓存接收requestID
        /// </summary>
        public delegate void ReceiveRequestID(int cacheRequestID, List<RequestMap> candlestickRequestID);
        /// <summary>
        /// Raised once per answered request with the ID that QueryCandlestickData returned and a
        /// list of RequestMap entries. An entry with isCacheData true holds the ID that the
        /// following OnReceiveCandlestickData call carries; entries with false hold IDs of requests
        /// sent to KnMsApi. When this has no subscriber, the forwarding branches in QueryData send
        /// no server request at all.
        /// </summary>
        public static ReceiveRequestID OnReceiveRequestID;

        /// <summary>
        /// Runs WriteData; DisposeCacheCenter stops it together with queryThread by calling Abort.
        /// </summary>
        private static System.Threading.Thread writeThread = null;

        /// <summary>
        /// 写缓存满足时间随机分布缓存
        /// </summary>
        private static List<CacheBuffer> writeBuffer = new List<CacheBuffer>();

        /// <summary>
        /// 查询存储队列
        /// </summary>
        private static System.Threading.Thread queryThread = null;

        /// <summary>
        /// 查询请求队列
        /// </summary>
        private static List<RspQryInfo> queryBuffer = new List<RspQryInfo>();

        /// <summary>
        /// 补足一分钟以下周期线程
        /// </summary>
        private static System.Threading.Thread dataComplementThread = null;

        /// <summary>
        /// 定时请求权重队列
        /// </summary>
        private static Dictionary<string, CompleteWeight> completeWeight = new Dictionary<string, CompleteWeight>();

        /// <summary>
        /// 权重接收队列
        /// </summary>
        private static Dictionary<int, KnCandlestickQueryField> candlestickQueryField = new Dictionary<int, KnCandlestickQueryField>();

        /// <summary>
        /// 缓存数据路径
        /// </summary>
        private static string basePath = ".\\CacheData";

        /// <summary>
        /// 缓存请求ID
        /// </summary>
        private static int RequestID
        {
            get
            {
                // Post-increment, so the first ID handed out is 0 and each read yields a new
                // value. Its only reader here is QueryCandlestickData, inside lock(queryBuffer),
                // so two reads cannot race on the increment.
                return requestID++;
            }
        }
        /// <summary>
        /// Backing counter for RequestID. It lives only in memory, so cache request IDs start again
        /// at 0 in each process.
        /// </summary>
        private static int requestID = 0;

        /// <summary>
        /// UPDATE_TIME is the primary key, so a table holds at most one row per timestamp and
        /// inserting an existing one fails. The filter methods below keep such rows out of an
        /// insert batch for this reason.
        /// </summary>
        private static string createTable = "CREATE TABLE candlestickData(UPDATE_TIME bigint(20) primary key, TRADE_TIME bigint(20), OPEN_PRICE double(20,10), CLOSE_PRICE double(20,10), HIGH_PRICE double(20,10), LOW_PRICE double(20,10), VOLUME bigint(20), POSITION bigint(20), UPLIMIT_PRICE double(20,10), DOWNLIMIT_PRICE double(20,10))";
        /// <summary>
        /// One-row table whose beginComplete value WeightQryData reads to stop asking for older
        /// history once WriteData has marked the file complete.
        /// </summary>
        private static string createFlagTable = "CREATE TABLE flag(beginComplete bool)";
        private static string selecateFlag = "SELECT * FROM flag";
        private static string updateFlag = "UPDATE flag SET beginComplete = @beginComplete";
        /// <summary>
        /// With MAX or MIN as the only aggregate, SQLite takes the bare TRADE_TIME column from the
        /// same row. On an empty table the single result row is all NULL, and
        /// SelectMaxMinUpdateTime turns that into 0.
        /// </summary>
        private static string selectMaxUpdateTime = "SELECT MAX(UPDATE_TIME),TRADE_TIME FROM candlestickData";
        private static string selectMinUpdateTime = "SELECT MIN(UPDATE_TIME),TRADE_TIME FROM candlestickData";
        private static string insertRwo = "INSERT INTO candlestickData VALUES(@updateTime,@tradeDay,@open,@close,@high,@low,@volume,@position,@uplimit,@downlimit)";

        //查询语句
        private static string qryCandlestickDataByTime = "SELECT * FROM candlestickData WHERE UPDATE_TIME >= @beginTime AND UPDATE_TIME <= @endTime ORDER BY UPDATE_TIME DESC";
        /// <summary>
        /// Same as the query above but with no upper bound; it is used when endTime is 0. Every
        /// read query here sorts newest first, and SelectCandlestickData walks the result
        /// backwards, so callers receive rows oldest first.
        /// </summary>
        private static string qryCandlestickDataByTimeToEnd = "SELECT * FROM candlestickData WHERE UPDATE_TIME >= @beginTime ORDER BY UPDATE_TIME DESC";
        private static string qryCandlestickDataByUnit = "SELECT * FROM candlestickData ORDER BY UPDATE_TIME DESC";
        private static string qryCnadlestickDataByCount = "SELECT * FROM candlestickData WHERE UPDATE_TIME <= @endTime ORDER BY UPDATE_TIME DESC LIMIT @count";
        private static string qryCnadlestickDataByCountToEnd = "SELECT * FROM candlestickData ORDER BY UPDATE_TIME DESC LIMIT @count";

        // 读写锁局部变量
        private static object readWriteLock = new object();

        /// <summary>
        /// Nothing queued through QueryCandlestickData or the response handler is processed until
        /// this has run. It creates the cache folder, starts the query and write loops as
        /// background threads that do not keep the process alive, and hooks the KnReceiveData
        /// events that deliver instrument info and server responses.
        /// </summary>
        public static void StartCacheCenter()
        {
            // basePath is relative, so the folder is created under the process's current working
            // directory.
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }

            writeThread = new Thread(WriteData);
            writeThread.IsBackground = true;
            writeThread.Start();

            queryThread = new Thread(QueryData);
            queryThread.IsBackground = true;
            queryThread.Start();

            //设置与市场服务接收转发事件
            KnReceiveData.OnReceiveInstrumentInfo += KnReceiveData_OnReceiveInstrumentInfo;
            // Every server candlestick response reaches this handler, but only those whose ID
            // WeightQryData registered are written to the cache.
            KnReceiveData.OnReceiveRspCandlestickData += KnReceiveData_OnReceiveRspCandlestickData;
        }

        /// <summary>
        /// Matches a server response to the query that WeightQryData recorded under the same
        /// request ID and queues the rows for WriteData. The entry is removed, so a second response
        /// with the same ID is ignored. QueryData does not register its own server requests, so
        /// their responses are not written here.
        /// </summary>
        public static void KnReceiveData_OnReceiveRspCandlestickData(KNDtSrvRspCandlestickDataField[] data, int requestID)
        {
            KnCandlestickQueryField request = null;
            // The lookup and removal happen under the lock because WeightQryData adds entries from
            // its own thread. The write itself is queued after the lock is released.
            lock (candlestickQueryField)
            {
                if (candlestickQueryField.ContainsKey(requestID))
                {
                    request = candlestickQueryField[requestID];
                    candlestickQueryField.Remove(requestID);
                }
            }
            // Unknown IDs are dropped without logging.
            if (request == null)
            {
                return;
            }
            WriteCandlestickData(request, data);
        }

        /// <summary>
        /// Hands each instrument's open/close time string to KnOpenClose.SetOpenClose, keyed by
        /// instrument and exchange ID. An empty array does nothing.
        /// </summary>
        public static void KnReceiveData_OnReceiveInstrumentInfo(KNInstrumentField[] data, int requestID)
        {
            for (int i = 0; i < data.Length; i++)
            {
                KnOpenClose.SetOpenClose(data[i].szInstrumentID, data[i].szExchangeID, data[i].szOpenCloseTime);
            }
        }

        /// <summary>
        /// Aborts the two loops started by StartCacheCenter and, when it has been set,
        /// dataComplementThread.
        /// </summary>
        public static void DisposeCacheCenter()
        {
            writeThread.Abort();
            queryThread.Abort();
            if (dataComplementThread != null)
            {
                dataComplementThread.Abort();
            }
        }

        /// <summary>
        /// Endless loop. On each pass it waits, then picks at most one weighted instrument/unit and
        /// sends at most one history request for it. index walks from 0 up to the total weight, and
        /// an entry is due when index is a multiple of its triggerValue. qryIndex remembers the
        /// entry served when several were due at the same index, so the next pass carries on after
        /// it. Each request sent is recorded in candlestickQueryField so that WriteData stores its
        /// response.
        /// </summary>
        public static void WeightQryData()
        {
            // Position in the weight cycle. It goes back to 0 when it reaches the sum of all
            // weights.
            int index = 0;
            // Key of the entry served last when more than one entry was due at the same index. It
            // is empty when the scan should start from the first key.
            string qryIndex = string.Empty;
            // Set to true only after a request into a file that already had rows. It makes the
            // next wait 10 seconds instead of 1.
            bool preQryFlag = true;
            while (true)
            {
                if (preQryFlag)
                {
                    //线程延时设置
                    Thread.Sleep(10 * 1000);
                }
                else
                {
                    Thread.Sleep(1 * 1000);
                }
                // While the market connection is down the loop only sleeps, and index and qryIndex
                // keep their values.
                if (!KnDataCenter.MarketConnectStatus)
                {
                    continue;
                }
                // The lock is held for the whole pass, database calls included, so WeightAdjust
                // and RemovePastInstrumentWeight block until the pass ends.
                lock (completeWeight)
                {
                    CompleteWeight complete = null;
                    int repeatCount = 0;
                    bool indexOver = false;
                    // When qryIndex is set, keys up to and including it are skipped, so entries
                    // already served at this index are not picked again.
                    foreach (string key in completeWeight.Keys)
                    {
                        if (qryIndex != string.Empty)
                        {
                            if (key == qryIndex && !indexOver)
                            {
                                indexOver = true;
                                continue;
                            }
                            if (!indexOver)
                            {
                                continue;
                            }
                        }
                        // Example: weights A=100 and B=1 give a total of 101, a triggerValue of 1
                        // for A and 101 for B. A is due at every index and B only at index 0. At
                        // index 0 both are due: the first in enumeration order is served on this
                        // pass and the other on the next.
                        if (index % completeWeight[key].triggerValue == 0)
                        {
                            if (complete == null)
                            {
                                complete = completeWeight[key];
                            }
                            repeatCount++;
                        }
                    }
                    // Nothing is due at this index, so the loop moves to the next index and waits
                    // only 1 second.
                    if (complete == null)
                    {
                        qryIndex = string.Empty;
                        index++;
                        if (index == completeWeight.Sum(i => i.Value.weight))
                        {
                            index = 0;
                        }
                        preQryFlag = false;
                        continue;
                    }
                    // With more than one entry due, index is stepped back here. The index++ at the
                    // end of the pass then repeats the same index, and qryIndex makes the next
                    // scan resume after this entry.
                    if (repeatCount > 1)
                    {
                        index--;
                        qryIndex = complete.exchangeID + complete.productID + complete.instrumentID + complete.unit;
                    }
                    else
                    {
                        qryIndex = string.Empty;
                    }
                    // Same folder layout that WriteData and QueryData build, but here built from
                    // the weight entry's own IDs instead of KnDataCenter's instrument record.
                    string exchange = basePath + "\\" + KnFuncHelp.EncodeString(complete.exchangeID);
                    string product = exchange + "\\" + KnFuncHelp.EncodeString(complete.productID);
                    string instrument = product + "\\" + KnFuncHelp.EncodeString(complete.instrumentID);
                    string unitFile = instrument + "\\" + KnFuncHelp.EncodeString(complete.unit.ToString()) + ".ly";
                    // Entries whose instrument is missing from KnDataCenter.InstrumentInfo are
                    // passed over without a request, and the cycle still advances.
                    if (!KnDataCenter.InstrumentInfo.ContainsKey(complete.instrumentID))
                    {
                        index++;
                        if (index == completeWeight.Sum(i => i.Value.weight))
                        {
                            index = 0;
                        }
                        preQryFlag = false;
                        continue;
                    }
                    // CreateDirectory also creates the exchange and product folders when they are
                    // missing.
                    if (!Directory.Exists(instrument))
                    {
                        Directory.CreateDirectory(instrument);
                    }
                    // Creates the candlestick and flag tables on first use. If that fails, this
                    // entry is skipped for the pass.
                    if (!CreateTable(unitFile))
                    {
                        index++;
                        if (index == completeWeight.Sum(i => i.Value.weight))
                        {
                            index = 0;
                        }
                        preQryFlag = false;
                        continue;
                    }
                    // All four values come back as 0 when the table is empty, and the branch below
                    // relies on that.
                    OldDataMessage oldData = new OldDataMessage();
                    SelectMaxMinUpdateTime(unitFile, selectMaxUpdateTime, ref oldData.maxUpdateTime, ref oldData.maxTradeTime);
                    SelectMaxMinUpdateTime(unitFile, selectMinUpdateTime, ref oldData.minUpdateTime, ref oldData.minTradeTime);
                    //判断是否需要做一年全量补足
                    bool dataComplete = false;
                    // dataComplete stays false when the flag row is missing or cannot be read,
                    // because SelectDataFlag writes it only when it finds a non-null value.
                    SelectDataFlag(unitFile, ref dataComplete);
                    // Defaults are type 1, count 0 and both times 0. The branches below override
                    // what they need, and the log line prints the final values.
                    int fIndex = 0;
                    byte qryType = 1;
                    int qryCount = 0;
                    long sTime = 0;
                    long eTime = 0;
                    // Empty file: ask for 1000 rows by count with no time bounds. preQryFlag keeps
                    // its previous value in this branch.
                    if (oldData.maxUpdateTime == 0 || oldData.minTradeTime == 0)
                    {
                        //行情服务器请求一年日线数据
                        qryType = 2;
                        qryCount = 1000;
                        fIndex = KnMsApi.KNReqQryCandlestickData(complete.instrumentID, complete.unit, qryType, qryCount, sTime, eTime);
                    }
                    else
                    {
                        long offset = 24 * 3600;
                        if (complete.unit == 1 || complete.unit == 7)
                        {
                            long time = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
                            // Days from the newest stored bar to now, counted inclusively; the two
                            // offsets cancel out. Example: a difference of 200000 s gives 200000 /
                            // 86400 = 2, plus 1 = 3.
                            int exchangeInterval = (int)(time + offset - (oldData.maxUpdateTime + offset)) / (24 * 3600) + 1;

                            // eTime is still 0 when it is passed here.
                            int unitCount = KnOpenClose.calculateUnitCount(complete.exchangeID, complete.instrumentID, complete.unit, eTime);
                            // If the gap in days times unitCount exceeds 2000, the loop fetches
                            // forward by time: a type 1 request from the newest stored bar to one
                            // day later. Otherwise the forward gap is left alone and older history
                            // is filled instead.
                            if (exchangeInterval * unitCount > 2000)
                            {
                                sTime = oldData.maxUpdateTime;
                                eTime = oldData.maxUpdateTime + 24 * 3600;
                                fIndex = KnMsApi.KNReqQryCandlestickData(complete.instrumentID, complete.unit, qryType, qryCount, sTime, eTime);
                            }
                            else
                            {
                                // The backward fill is already marked complete, so there is
                                // nothing to ask for this entry on this pass.
                                if (dataComplete)
                                {
                                    index++;
                                    if (index == completeWeight.Sum(i => i.Value.weight))
                                    {
                                        index = 0;
                                    }
                                    preQryFlag = false;
                                    continue;
                                }
                                else
                                {
                                    qryType = 2;
                                    qryCount = 100;
                                    // Requests the 100 bars that end 30 seconds before the oldest
                                    // stored bar. WriteData marks the file complete once such a
                                    // count request comes back with no rows.
                                    eTime = oldData.minUpdateTime - 30;
                                    fIndex = KnMsApi.KNReqQryCandlestickData(complete.instrumentID, complete.unit, qryType, qryCount, sTime, eTime);
                                }
                            }
                        }
                        else
                        {
                            // For other units this loop sends no forward time request; it only
                            // fills older history until the file is marked complete.
                            if (dataComplete)
                            {
                                index++;
                                if (index == completeWeight.Sum(i => i.Value.weight))
                                {
                                    index = 0;
                                }
                                preQryFlag = false;
                                continue;
                            }
                            else
                            {
                                qryType = 2;
                                qryCount = 100;
                                // For these units the end is taken from minTradeTime rather than
                                // minUpdateTime.
                                eTime = oldData.minTradeTime - 30;
                                fIndex = KnMsApi.KNReqQryCandlestickData(complete.instrumentID, complete.unit, qryType, qryCount, sTime, eTime);
                            }
                        }
                        // Only requests into a file that already had data reach this line, so only
                        // they lengthen the next wait to 10 seconds.
                        preQryFlag = true;
                    }
                    IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 权重补数据 合约号:{0},单位:{1},类型:{2},数量:{3},起始时间:{4},结束时间：{5}",
                                complete.instrumentID, complete.unit, qryType, qryCount, KnTimeHelper.StampToDateTime(sTime.ToString()), KnTimeHelper.StampToDateTime(eTime.ToString()));
                    //保存查询
                    lock (candlestickQueryField)
                    {
                        KnCandlestickQueryField candle = new KnCandlestickQueryField();
                        candle.instrumentID = complete.instrumentID;
                        candle.unit = complete.unit;
                        candle.type = qryType;
                        candle.count = qryCount;
                        candle.sTime = sTime;
                        candle.eTime = eTime;
                        candle.requestID = fIndex;
                        // Keyed by the ID that KnMsApi returned. Dictionary.Add throws if that ID
                        // is already present, so IDs must be unique while a response is
                        // outstanding.
                        candlestickQueryField.Add(candle.requestID, candle);
                    } 
                    // Advances the cycle and wraps it after a request was sent.
                    index++;
                    if (index == completeWeight.Sum(i => i.Value.weight))
                    {
                        index = 0;
                    }
                }
            }
        }
        
        /// <summary>
        /// Drops weight entries whose instrument is no longer in KnDataCenter.InstrumentInfo. The
        /// keys are collected first because a Dictionary cannot be modified while its keys are
        /// being enumerated.
        /// </summary>
        public static void RemovePastInstrumentWeight()
        {
            lock (completeWeight)
            {
                List<string> removeKeys = new List<string>();
                foreach(string key in completeWeight.Keys)
                {
                    if (!KnDataCenter.InstrumentInfo.ContainsKey(completeWeight[key].instrumentID))
                    {
                        removeKeys.Add(key);
                    }
                }
                for (int i = 0; i < removeKeys.Count; i++)
                {
                    completeWeight.Remove(removeKeys[i]);
                }
            }
        }
        /// <summary>
        /// Adds value to the weight of one instrument and unit (a trade adds 1, the market grid
        /// adds 100 for a shown instrument and takes it off again). An entry whose weight drops to
        /// 0 is removed. Every entry's triggerValue becomes total weight / its weight, so in one
        /// round of WeightQryData an entry is due about as often as its weight.
        /// </summary>
        public static void WeightAdjust(string exchangeID, string productID, string instrumentID, byte unit, int value)
        {
            lock (completeWeight)
            {
                // The key is the four parts joined with no separator. WeightAdjustExists and the
                // qryIndex value in WeightQryData build the same expression, so all three must
                // stay identical.
                string key = exchangeID + productID + instrumentID + unit.ToString();
                if (!completeWeight.ContainsKey(key))
                {
                    completeWeight.Add(key, new CompleteWeight() { exchangeID = exchangeID, productID = productID, instrumentID = instrumentID, unit = unit });
                }
                completeWeight[key].weight += value;
                // Removing entries at or below zero keeps every remaining weight positive, which
                // the division below needs. A new key given a non-positive value is added and
                // removed at once.
                if (completeWeight[key].weight <= 0)
                {
                    completeWeight.Remove(key);
                }
                int total = completeWeight.Sum(i => i.Value.weight);
                foreach (CompleteWeight item in completeWeight.Values)
                {
                    // Integer division with a floor of 1. Example: weights 100, 50 and 1 give a
                    // total of 151 and triggerValues of 1, 3 and 151.
                    item.triggerValue = Math.Max(1, total / item.weight);
                }
            }
        }

        /// <summary>
        /// Returns true when no entry exists or its weight is below 100. Returns false once the
        /// weight has reached 100 or more.
        /// </summary>
        public static bool WeightAdjustExists(string exchangeID, string productID, string instrumentID, byte unit)
        {
            lock (completeWeight)
            {
                string key = exchangeID + productID + instrumentID + unit.ToString();
                if (!completeWeight.ContainsKey(key) || completeWeight[key].weight < 100)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 查询请求
        /// </summary>
        /// <param name="count">请求数量</param>
        /// <param name="endTime">结束时间</param>
        public static int QueryCandlestickData(string instrumentID, byte unit, byte type, int count, long startTime, long endTime)
        {
            // Only queues the request; the lookup runs later on the QueryData thread. The returned
            // ID is the first argument of the matching OnReceiveRequestID call, which is how the
            // caller pairs the answer with its request.
            lock (queryBuffer)
            {
                RspQryInfo info = new RspQryInfo();
                info.instrumentID = instrumentID;
                info.unit = unit;
                info.type = type;
                info.count = count;
                info.startTime = startTime;
                info.endTime = endTime;
                //获取请求中缓存请求ID
                info.CacheQryRequestID = RequestID;
                queryBuffer.Add(info);
                return info.CacheQryRequestID;
            }
        }

        /// <summary>
        /// 写行情数据
        /// </summary>
        public static void WriteCandlestickData(KnCandlestickQueryField queryField, KNDtSrvRspCandlestickDataField[] rspData)
        {
            // Called from the response handler's thread. WriteData picks the entry up on its next
            // 100 ms pass.
            lock (writeBuffer)
            {
                CacheBuffer buffer = new CacheBuffer();
                buffer.queryField = queryField;
                buffer.rspData = rspData;
                writeBuffer.Add(buffer);
            }
        }

        /// <summary>
        /// 查询缓存数据
        /// </summary>
        public static void QueryData()
        {
            // Endless loop. A request is answered from the cache file where the file covers it;
            // otherwise it is forwarded unchanged to KnMsApi. When both happen, the ID list goes
            // out through OnReceiveRequestID before any cached rows go out through
            // OnReceiveCandlestickData.
            while (true)
            {
                // The 1 ms sleep keeps the loop from spinning the CPU while the queue is empty.
                Thread.Sleep(1);
                List<RspQryInfo> copyBuffer = new List<RspQryInfo>();

                // The queue is copied and cleared under the lock, so callers of
                // QueryCandlestickData are not blocked while files are read.
                lock (queryBuffer)
                {
                    foreach (RspQryInfo info in queryBuffer)
                    {
                        copyBuffer.Add(info);
                    }
                    queryBuffer.Clear();
                }
                foreach (RspQryInfo info in copyBuffer)
                {
                    //根据合约ID 去 KnDataCenter 里面查对应的合约信息
                    KNInstrumentField instrument = new KNInstrumentField();
                    // For an unknown instrument no folder can be derived, so the request goes to
                    // the server as it is.
                    if (!KnDataCenter.GetInstrumentInfo(info.instrumentID, ref instrument))
                    {
                        // The server request is sent only when someone is subscribed to receive
                        // its ID.
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                        continue;
                    }

                    // These units are always fetched from the server as a type 0 request for 1000
                    // rows with no time bounds, whatever the caller asked for.
                    if (info.unit == 3 || info.unit == 4 || info.unit == 5 || info.unit == 6)
                    {
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, 0, 1000, 0, 0);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                        continue;
                    }

                    //用Doc获取数据
                    string exchange = basePath + "\\" + KnFuncHelp.EncodeString(instrument.szExchangeID);
                    string product = exchange + "\\" + KnFuncHelp.EncodeString(instrument.szProductID);
                    string instruFile = product + "\\" + KnFuncHelp.EncodeString(instrument.szInstrumentID);
                    string unitFile = instruFile + "\\" + KnFuncHelp.EncodeString(info.unit.ToString()) + ".ly";
                    // No cache file yet for this instrument and unit, so the request is forwarded
                    // unchanged. This path does not create the file; only WriteData and
                    // WeightQryData do.
                    if (!File.Exists(unitFile))
                    {
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                        continue;
                    }
                    OldDataMessage oldData = new OldDataMessage();
                    // A read failure, such as a missing table, also forwards the request. On
                    // success an empty table yields 0 for all four values.
                    if (!SelectMaxMinUpdateTime(unitFile, selectMaxUpdateTime, ref oldData.maxUpdateTime, ref oldData.maxTradeTime))
                    {
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                        continue;
                    }
                    if (!SelectMaxMinUpdateTime(unitFile, selectMinUpdateTime, ref oldData.minUpdateTime, ref oldData.minTradeTime))
                    {
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                        continue;
                    }
                    // For type 0, unit 2 is served by calendar year; endTime 0 stands for the
                    // current time.
                    if (info.type == 0)
                    {
                        long endTime = info.endTime;
                        if (info.endTime == 0)
                        {
                            //如果等于0 返回当前最新时间
                            endTime = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
                        }
                        if (info.unit == 2)
                        {
                            // Example: for a cache spanning three stored years, a request ending
                            // in an earlier year is forwarded, one ending in any of the three is
                            // served from cache, and one ending in a later year is forwarded.
                            long minBeginTime = beginOfYear(oldData.minTradeTime);
                            long minEndTime = endOfYear(oldData.minTradeTime);

                            long maxBeginTime = beginOfYear(oldData.maxTradeTime);
                            long maxEndTime = endOfYear(oldData.maxTradeTime);

                            long beginTime = beginOfYear(endTime);

                            if (beginTime < minBeginTime)
                            {
                                //收到的日期数据在返回范围之前 发送服务器web请求
                                if (OnReceiveRequestID != null)
                                {
                                    int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                    OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                    {
                                        new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = requestIndex
                                        }
                                    });
                                }
                            }
                            else if (beginTime >= minBeginTime && beginTime <= maxEndTime)
                            {
                                // Holds the IDs reported to the subscriber: the cached reply
                                // first, then any server follow-up.
                                List<RequestMap> candlestickRequestID = new List<RequestMap>();
                                List<KNDtSrvRspCandlestickDataField> qryData = new List<KNDtSrvRspCandlestickDataField>();
                                // Passes info.endTime, which QryCandlestickDataByUnit also turns
                                // into the current time when it is 0, so it reads the same year
                                // that was compared above.
                                bool selectSuite = QryCandlestickDataByUnit(unitFile, info.endTime, info.unit, ref qryData);
                                // Taken from KnMsApi.ReqeustID. It tags the cached rows in
                                // OnReceiveCandlestickData and is listed with isCacheData true.
                                int cacheRequestID = KnMsApi.ReqeustID;
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = true,
                                    requestID = cacheRequestID
                                });
                                if (selectSuite && qryData.Count != 0)
                                {
                                    // When the requested year is the newest stored year, bars may
                                    // exist after the cache ends. A type 1 request from the last
                                    // cached trade day, with end 0, is added for them.
                                    if (beginTime == maxBeginTime)
                                    {
                                        //Log通知
                                        IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 查询K线数据本地响应 周期查询 日线 起始TradeDay:{0},结束TradeDay:{1}", KnTimeHelper.StampToDateTime(qryData.First().tradeDay.ToString()), KnTimeHelper.StampToDateTime(qryData.Last().tradeDay.ToString()));
                                        //从最后查询到的数据开始请求增量数据
                                        int serverRequestID1 = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, 1, 0, qryData.Last().tradeDay, 0);
                                        candlestickRequestID.Add(new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = serverRequestID1
                                        });
                                    }
                                }
                                // The ID list goes first, so the subscriber knows cacheRequestID
                                // before the rows that carry it arrive. The other branches keep
                                // the same order.
                                if (selectSuite && qryData.Count != 0)
                                {
                                    //先发送响应，再发送请求
                                    OnReceiveRequestID.Invoke(info.CacheQryRequestID, candlestickRequestID);
                                    OnReceiveCandlestickData(qryData.ToArray(), cacheRequestID);
                                }
                            }
                            else if (beginTime > maxEndTime)
                            {
                                //收到的日期数据在返回范围之后
                                if (OnReceiveRequestID != null)
                                {
                                    int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                    OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                    {
                                        new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = requestIndex
                                        }
                                    });
                                }
                            }
                        }
                        else if (info.unit == 3 || info.unit == 4 || info.unit == 5 || info.unit == 6)
                        {
                            //直接返回数据
                            List<RequestMap> candlestickRequestID = new List<RequestMap>();
                            List<KNDtSrvRspCandlestickDataField> qryData = new List<KNDtSrvRspCandlestickDataField>();
                            if (QryCandlestickDataByUnit(unitFile, info.endTime, info.unit, ref qryData) && qryData.Count != 0)
                            {
                                //Log通知
                                IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 查询K线数据本地响应 周期查询 日线以上 起始TradeDay:{0},结束TradeDay:{1}", KnTimeHelper.StampToDateTime(qryData.First().tradeDay.ToString()), KnTimeHelper.StampToDateTime(qryData.Last().tradeDay).ToString());
                                int cacheRequestID = KnMsApi.ReqeustID;
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = true,
                                    requestID = cacheRequestID
                                });
                                //从最后查询到的数据开始请求增量数据
                                int serverRequestID1 = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, 1, 0, qryData.Last().tradeDay, 0);
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = serverRequestID1
                                });
                                //先发送响应，再发送请求
                                OnReceiveRequestID.Invoke(info.CacheQryRequestID, candlestickRequestID);
                                OnReceiveCandlestickData(qryData.ToArray(), cacheRequestID);
                            }
                            else
                            {
                                //发送请求服务器
                                if (OnReceiveRequestID != null)
                                {
                                    int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                    OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                    {
                                        new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = requestIndex
                                        }
                                    });
                                }
                            }
                        }
                    }
                    else if (info.type == 1)
                    {
                        //时间区间请求 判断days是否满足最大返回数
                        List<RequestMap> candlestickRequestID = new List<RequestMap>();
                        // type 1 is a time-range request. It is served from cache, with server
                        // requests for any leading or trailing part the cache lacks.
                        List<KNDtSrvRspCandlestickDataField> qryData = new List<KNDtSrvRspCandlestickDataField>();
                        // Reads rows whose UPDATE_TIME lies in [startTime, endTime], or from
                        // startTime onward when endTime is 0.
                        if (QryCandlestickDataByTime(unitFile, info.startTime, info.endTime, info.unit, ref qryData) && qryData.Count != 0)
                        {
                            //Log通知
                            IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 查询K线数据本地响应 时间查询 起始UpdateTime:{0},结束UpdateTime:{1}", KnTimeHelper.StampToDateTime(qryData.First().updateTime.ToString()), KnTimeHelper.StampToDateTime(qryData.Last().updateTime.ToString()));
                            int cacheRequestID = KnMsApi.ReqeustID;
                            candlestickRequestID.Add(new RequestMap()
                            {
                                isCacheData = true,
                                requestID = cacheRequestID
                            });
                            // Rows are in ascending order, so First is the oldest cached bar in
                            // the range. If the caller's range starts earlier, the part up to that
                            // bar is requested from the server.
                            if (info.startTime < qryData.First().updateTime)
                            {
                                //time区间分时请求数据补数据
                                int serverRequestID1 = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, qryData.First().updateTime);
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = serverRequestID1
                                });
                            }
                            // Same for the part after the newest cached bar. An open end (0)
                            // always triggers this request.
                            if (info.endTime == 0 || info.endTime > qryData.Last().updateTime)
                            {
                                //time区间分时请求数据补数据
                                int serverRequestID2 = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, qryData.Last().updateTime, info.endTime);
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = serverRequestID2
                                });
                            }
                            if (OnReceiveRequestID != null)
                            {
                                //先请求，再发送
                                OnReceiveRequestID(info.CacheQryRequestID, candlestickRequestID);
                            }
                            // The rows go out after the ID list even when nobody is subscribed to
                            // it.
                            OnReceiveCandlestickData.Invoke(qryData.ToArray(), cacheRequestID);
                        }
                        else
                        {
                            if (OnReceiveRequestID != null)
                            {
                                int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                {
                                    new RequestMap()
                                    {
                                        isCacheData = false,
                                        requestID = requestIndex
                                    }
                                });
                            }
                        }
                    }
                    else if (info.type == 2)
                    {
                        // type 2 asks for the newest info.count bars at or before endTime; 0 means
                        // the current time.
                        long endTime = info.endTime;
                        long offset = 24 * 3600;
                        if (info.endTime == 0)
                        {
                            //如果等于0 返回当前最新时间
                            endTime = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
                        }

                        List<RequestMap> candlestickRequestID = new List<RequestMap>();

                        // Where endTime falls relative to the stored span [minUpdateTime,
                        // maxUpdateTime] decides whether the request is forwarded, served from
                        // cache, or served from cache with a forward request.
                        if (endTime < oldData.minUpdateTime)
                        {
                            //数量数据收到的日期数据在返回范围之前 发送服务器web请求
                            if (OnReceiveRequestID != null)
                            {
                                int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                {
                                    new RequestMap()
                                    {
                                        isCacheData = false,
                                        requestID = requestIndex
                                    }
                                });
                            }
                        }
                        else if (endTime >= oldData.minUpdateTime && endTime <= oldData.maxUpdateTime)
                        {
                            List<KNDtSrvRspCandlestickDataField> qryData = new List<KNDtSrvRspCandlestickDataField>();
                            // Passes info.endTime rather than the substituted current time; 0
                            // selects the query without an upper bound.
                            if (QryCandlestickDataByCount(unitFile, info.count, info.endTime, info.unit, ref qryData) && qryData.Count != 0)
                            {
                                //Log通知
                                IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 查询K线数据本地响应 起始UpdateTime:{0},结束UpdateTime:{1}", KnTimeHelper.StampToDateTime(qryData.First().updateTime.ToString()), KnTimeHelper.StampToDateTime(qryData.Last().updateTime.ToString()));
                                int cacheRequestID = KnMsApi.ReqeustID;
                                candlestickRequestID.Add(new RequestMap()
                                {
                                    isCacheData = true,
                                    requestID = cacheRequestID
                                });
                                // The cache returned fewer rows than requested, so the shortfall
                                // is requested, ending at the oldest cached bar qryData[0].
                                // Example: count 500 with 320 cached rows asks the server for 180.
                                if (qryData.Count < info.count)
                                {
                                    //count数据欠数据 点击time区间请求 行情通道向着未来方向请求缺少数量条
                                    int serverRequestID = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count - qryData.Count, info.startTime, qryData[0].updateTime);
                                    candlestickRequestID.Add(new RequestMap()
                                    {
                                        isCacheData = false,
                                        requestID = serverRequestID
                                    });
                                }
                                if (OnReceiveRequestID != null)
                                {
                                    OnReceiveRequestID(info.CacheQryRequestID, candlestickRequestID);
                                }
                                OnReceiveCandlestickData(qryData.ToArray(), cacheRequestID);
                            }
                            else
                            {
                                if (OnReceiveRequestID != null)
                                {
                                    int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                    OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                    {
                                        new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = requestIndex
                                        }
                                    });
                                }
                            }
                        }
                        else if (endTime > oldData.maxUpdateTime)
                        {
                            //数量收到的日期数据在返回范围之后
                            int exchangeInterval = (int)(endTime + offset - (oldData.maxUpdateTime + offset)) / (24 * 3600) + 1;
                            // Days from the newest stored bar to endTime, computed as in
                            // WeightQryData, times KnOpenClose.calculateUnitCount. Below 2000 the
                            // cache answers and a follow-up server request covers the rest;
                            // otherwise the whole request is forwarded.
                            int unitCount = KnOpenClose.calculateUnitCount(instrument.szExchangeID, instrument.szInstrumentID, info.unit, endTime);
                            if (exchangeInterval * unitCount < 2000)
                            {
                                //Log通知
                                List<KNDtSrvRspCandlestickDataField> qryData = new List<KNDtSrvRspCandlestickDataField>();
                                // Reads the newest info.count bars up to the newest stored one. A
                                // type 1 request from that bar onward, with end 0, then covers the
                                // time after it.
                                if (QryCandlestickDataByCount(unitFile, info.count, oldData.maxUpdateTime, info.unit, ref qryData) && qryData.Count != 0)
                                {
                                    IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] 查询K线数据本地响应 起始UpdateTime:{0},结束UpdateTime:{1}", KnTimeHelper.StampToDateTime(qryData.First().updateTime.ToString()), KnTimeHelper.StampToDateTime(qryData.Last().updateTime.ToString()));
                                    int cacheRequestID = KnMsApi.ReqeustID;
                                    candlestickRequestID.Add(new RequestMap()
                                    {
                                        isCacheData = true,
                                        requestID = cacheRequestID
                                    });
                                    //从最后查询到的数据开始请求增量数据
                                    int serverRequestID1 = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, 1, 0, qryData.Last().updateTime, 0);
                                    candlestickRequestID.Add(new RequestMap()
                                    {
                                        isCacheData = false,
                                        requestID = serverRequestID1
                                    });
                                    if (OnReceiveRequestID != null)
                                    {
                                        OnReceiveRequestID(info.CacheQryRequestID, candlestickRequestID);
                                    }
                                    OnReceiveCandlestickData.Invoke(qryData.ToArray(), cacheRequestID);
                                }
                                else
                                {
                                    if (OnReceiveRequestID != null)
                                    {
                                        int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                        OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                        {
                                            new RequestMap()
                                            {
                                                isCacheData = false,
                                                requestID = requestIndex
                                            }
                                        });
                                    }
                                }
                            }
                            else
                            {
                                if (OnReceiveRequestID != null)
                                {
                                    int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                                    OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                                    {
                                        new RequestMap()
                                        {
                                            isCacheData = false,
                                            requestID = requestIndex
                                        }
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other type value is forwarded unchanged.
                        if (OnReceiveRequestID != null)
                        {
                            int requestIndex = KnMsApi.KNReqQryCandlestickData(info.instrumentID, info.unit, info.type, info.count, info.startTime, info.endTime);
                            OnReceiveRequestID(info.CacheQryRequestID, new List<RequestMap>()
                            {
                                new RequestMap()
                                {
                                    isCacheData = false,
                                    requestID = requestIndex
                                }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        public static void WriteData()
        {
            // Endless loop that writes queued server responses into their cache files every 100
            // ms. A table that already has rows never receives a batch unfiltered:
            // DataFiterAndInsert keeps only rows outside the stored span, so the UPDATE_TIME key
            // is not violated.
            while (true)
            {
                Thread.Sleep(100);
                List<CacheBuffer> copyBuffer = new List<CacheBuffer>();
                // Entries are moved out through Copy() under the lock and the list is cleared, so
                // the response handler can keep queueing while files are written.
                lock (writeBuffer)
                {
                    foreach (CacheBuffer buffer in writeBuffer)
                    {
                        copyBuffer.Add(buffer.Copy());
                    }
                    writeBuffer.Clear();
                }

                foreach (CacheBuffer buffer in copyBuffer)
                {
                    KNInstrumentField instrument = new KNInstrumentField();
                    // Responses for instruments unknown to KnDataCenter are dropped, because the
                    // folder path comes from the instrument record.
                    if (!KnDataCenter.GetInstrumentInfo(buffer.queryField.instrumentID, ref instrument))
                    {
                        continue;
                    }

                    //消除需要写到查询周期大小
                    if (buffer.queryField.eTime == 0)
                    {
                        // When the request had no end time, the last element of the response is
                        // left out. A response with fewer than two elements writes nothing.
                        if (buffer.rspData.Count() < 2)
                        {
                            continue;
                        }
                        // Example: with 5 elements, elements 0 to 3 are kept and element 4 is
                        // discarded.
                        KNDtSrvRspCandlestickDataField[] data = new KNDtSrvRspCandlestickDataField[buffer.rspData.Count() - 1];
                        for (int i = 0; i < buffer.rspData.Count() - 1; i++)
                        {
                            data[i] = buffer.rspData[i];
                        }
                        buffer.rspData = data;
                    }

                    // Builds and creates each folder level in turn, giving the same path that
                    // QueryData and WeightQryData derive.
                    string exchange = basePath + "\\" + KnFuncHelp.EncodeString(instrument.szExchangeID);
                    if (!System.IO.Directory.Exists(exchange))
                    {
                        System.IO.Directory.CreateDirectory(exchange);
                    }
                    string product = exchange + "\\" + KnFuncHelp.EncodeString(instrument.szProductID);
                    if (!System.IO.Directory.Exists(product))
                    {
                        System.IO.Directory.CreateDirectory(product);
                    }
                    string instruFile = product + "\\" + KnFuncHelp.EncodeString(instrument.szInstrumentID);
                    if (!System.IO.Directory.Exists(instruFile))
                    {
                        System.IO.Directory.CreateDirectory(instruFile);
                    }
                    string unitFile = instruFile + "\\" + KnFuncHelp.EncodeString(buffer.queryField.unit.ToString()) + ".ly";

                    // Makes sure both tables exist. The flag row is seeded only when the flag
                    // table is new.
                    if (!CreateTable(unitFile))
                    {
                        continue;
                    }
                    //判断返回的请求数据是否是 一年分钟线数据结束标志。
                    //更改为，用请求类型为年，返回数据为空的情况为判断。
                    if (buffer.queryField.type == 2 && buffer.rspData.Count() == 0)
                    {
                        // An empty response to a count request marks the file complete, which
                        // stops WeightQryData from asking for older history for this file.
                        UpdateDataFlag(unitFile, true);
                    }
                    else if ((buffer.queryField.unit == 3 || buffer.queryField.unit == 4 || buffer.queryField.unit == 5
                        || buffer.queryField.unit == 6) && buffer.queryField.type == 0)
                    {
                        //更改只有分钟一年周期请求日周期以上大于Zero才标记。
                        UpdateDataFlag(unitFile, true);
                    }

                    // The span is read after the flag update and right before this batch, so the
                    // filters compare against what is stored now.
                    OldDataMessage oldData = new OldDataMessage();
                    //读取文件里的最值数据
                    if (!SelectMaxMinUpdateTime(unitFile, selectMaxUpdateTime, ref oldData.maxUpdateTime, ref oldData.maxTradeTime))
                    {
                        continue;
                    }
                    if (!SelectMaxMinUpdateTime(unitFile, selectMinUpdateTime, ref oldData.minUpdateTime, ref oldData.minTradeTime))
                    {
                        continue;
                    }
                    //如果本地数据为空，则新数据源等于目的源
                    if (oldData.maxUpdateTime == 0 && oldData.minUpdateTime == 0)
                    {
                        // Empty table: the batch is inserted as it is, without filtering. An empty
                        // batch makes InsertRows commit an empty transaction.
                        InsertRows(unitFile, buffer.rspData, buffer.rspData.Count());
                    }
                    else
                    {
                        //数据中继
                        long newUpdateTime, newTradeTime, endUpdateTime, endTradeTime;
                        newUpdateTime = newTradeTime = endUpdateTime = endTradeTime = 0;

                        // Nothing to merge into a non-empty table.
                        if (buffer.rspData.Count() == 0)
                        {
                            continue;
                        }
                        // The first and last elements are taken as the batch's oldest and newest,
                        // so the response is expected in ascending time order.
                        newUpdateTime = buffer.rspData[0].updateTime;
                        endUpdateTime = buffer.rspData.Last().updateTime;
                        newTradeTime = buffer.rspData[0].tradeDay;
                        endTradeTime = buffer.rspData.Last().tradeDay;

                        // A zero at either end of the batch skips it, since the range comparisons
                        // would be meaningless.
                        if (newUpdateTime == 0 || endUpdateTime == 0 || newTradeTime == 0 || endTradeTime == 0)
                        {
                            continue;
                        }
                        //Log通知
                        IxveZa.Write(IxveZaEnum.Trace,
                            "[KnCacheCenter] 数据写入本地 本地起始updateTime:{0} 本地起始tradeDay:{1} 本地结束updateTime:{2} 本地结束tradeday:{3} 插入起始updatetime:{4} 插入起始tradeday:{5} 插入结束updatetime:{6} 插入结束tradeday:{7}",
                            KnTimeHelper.StampToDateTime(oldData.minUpdateTime.ToString()),
                            KnTimeHelper.StampToDateTime(oldData.minTradeTime.ToString()),
                            KnTimeHelper.StampToDateTime(oldData.maxUpdateTime.ToString()),
                            KnTimeHelper.StampToDateTime(oldData.maxTradeTime.ToString()),
                            KnTimeHelper.StampToDateTime(newUpdateTime.ToString()),
                            KnTimeHelper.StampToDateTime(newTradeTime.ToString()),
                            KnTimeHelper.StampToDateTime(endUpdateTime.ToString()),
                            KnTimeHelper.StampToDateTime(endTradeTime.ToString()));
                        // Filters the batch by unit against the stored span, then inserts what is
                        // left.
                        DataFiterAndInsert(buffer.rspData, oldData, buffer.queryField.unit, unitFile, instrument);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to qryData, oldest first, the rows in [beginTime, endTime], or from beginTime
        /// onward when endTime is 0. Returns false only on a read error.
        /// </summary>
        private static bool QryCandlestickDataByTime(string unitFile, long beginTime, long endTime, byte unit, ref List<KNDtSrvRspCandlestickDataField> qryData)
        {
            //数据库查询
            long begin = beginTimeOfPeriod(beginTime, unit);
            string strSql = string.Empty;
            SQLiteParameter[] parameters;
            if (endTime != 0)
            {
                strSql = qryCandlestickDataByTime;
                parameters = new SQLiteParameter[] { new SQLiteParameter("@beginTime", beginTime), new SQLiteParameter("@endTime", endTime) };
            }
            else
            {
                strSql = qryCandlestickDataByTimeToEnd;
                parameters = new SQLiteParameter[] { new SQLiteParameter("@beginTime", beginTime) };
            }
            // An empty result still returns true, so callers also check qryData.Count.
            bool select = SelectCandlestickData(unitFile, ref qryData, strSql, parameters);
            if (!select)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns false without reading for units 0, 1 and 7. Unit 2 reads the calendar year that
        /// contains endTime; every other unit reads the whole table.
        /// </summary>
        private static bool QryCandlestickDataByUnit(string unitFile, long endTime, byte unit, ref List<KNDtSrvRspCandlestickDataField> qryData)
        {
            // 0 means the current time, as in QueryData.
            if (endTime == 0)
                endTime = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
            long begin = beginOfYear(endTime);
            long end = endOfYear(endTime);
            if (unit == 1 || unit == 0 || unit == 7)
                return false;

            //数据库查询
            string strSql = string.Empty;
            SQLiteParameter[] parameters;
            // The year bounds come from beginOfYear and endOfYear, which are inclusive at both
            // ends.
            if (unit == 2)
            {
                strSql = qryCandlestickDataByTime;
                parameters = new SQLiteParameter[] { new SQLiteParameter("@beginTime", begin), new SQLiteParameter("@endTime", end) };
            }
            else
            {
                strSql = qryCandlestickDataByUnit;
                parameters = new SQLiteParameter[0];
            }
            bool select = SelectCandlestickData(unitFile, ref qryData, strSql, parameters);
            if (!select)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Appends, oldest first, the newest count rows at or before endTime, or the newest count
        /// rows overall when endTime is 0.
        /// </summary>
        private static bool QryCandlestickDataByCount(string unitFile, int count, long endTime, byte unit, ref List<KNDtSrvRspCandlestickDataField> qryData)
        {
            //数据库查询
            string strSql = string.Empty;
            SQLiteParameter[] parameters;
            if (endTime != 0)
            {
                strSql = qryCnadlestickDataByCount;
                parameters = new SQLiteParameter[] { new SQLiteParameter("@endTime", endTime), new SQLiteParameter("@count", count) };
            }
            else
            {
                strSql = qryCnadlestickDataByCountToEnd;
                parameters = new SQLiteParameter[] { new SQLiteParameter("@count", count) };
            }
            bool select = SelectCandlestickData(unitFile, ref qryData, strSql, parameters);
            if (!select)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 返回时间戳对应周期起始点
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private static long beginTimeOfPeriod(long time, byte unit)
        {
            // Truncates a timestamp to the start of its period for the given unit. Any exception
            // returns the input unchanged.
            try
            {
                DateTime dt = KnTimeHelper.StampToDateTime(time.ToString());
                // Sunday is mapped to 7, so Monday is day 1 and weeks start on Monday.
                int weekDay = dt.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dt.DayOfWeek;
                switch (unit)
                {
                    case 1:
                        // Adding 8 hours before the modulo puts day boundaries at midnight UTC+8.
                        // For 60-second periods it changes nothing, because 28800 is a multiple of
                        // 60.
                        return time - (time + 8 * 3600) % 60;
                    case 2:
                        // Example: 1700000000 + 28800 = 1700028800, which leaves 22400 modulo
                        // 86400, so the day starts at 1699977600.
                        return time - (time + 8 * 3600) % (24 * 3600);
                    case 3:
                        // The day's start minus (weekday − 1) days gives the start of that week's
                        // Monday.
                        return time - (time + 8 * 3600) % (24 * 3600) - (weekDay - 1) * 24 * 3600;
                    case 4:
                    case 5:
                        // Units 4 and 5 both go to the first second of the month. This is done
                        // through DateTime fields, so the result follows KnTimeHelper's conversion
                        // in both directions.
                        dt = dt.AddDays(1 - dt.Day);
                        dt = dt.AddHours(0 - dt.Hour);
                        dt = dt.AddMinutes(0 - dt.Minute);
                        dt = dt.AddSeconds(0 - dt.Second);
                        return KnTimeHelper.ConvertDateTimeInt(dt);
                    case 6:
                        return beginOfYear(time);
                    // Start of the hour; the day itself is kept.
                    case 7:
                        dt = dt.AddMinutes(0 - dt.Minute);
                        dt = dt.AddSeconds(0 - dt.Second);
                        return KnTimeHelper.ConvertDateTimeInt(dt);
                    default:
                        return time - (time + 8 * 3600) % 60;
                }
            }
            catch (Exception ex)
            {
                return time;
            }
        }

        /// <summary>
        /// 返回时间戳对应当年起始位置
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private static long beginOfYear(long time)
        {
            // Zeroes the month, day, hour, minute and second in turn, giving midnight on day 1 of
            // month 1 of the same year. The DateTime.Now default is overwritten before it is used.
            DateTime dt = DateTime.Now;
            try
            {
                dt = KnTimeHelper.StampToDateTime(time.ToString());
                dt = dt.AddMonths(1 - dt.Month);
                dt = dt.AddDays(1 - dt.Day);
                dt = dt.AddHours(0 - dt.Hour);
                dt = dt.AddMinutes(0 - dt.Minute);
                dt = dt.AddSeconds(0 - dt.Second);

            }
            catch (Exception ex)
            {
                // On a conversion error the stamp is returned unchanged rather than a year
                // boundary.
                return time;
            }
            return KnTimeHelper.ConvertDateTimeInt(dt);
        }

        /// <summary>
        /// 返回时间戳对应当年结束位置
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        private static long endOfYear(long time)
        {
            // Moves to 23:59:59 on day 31 of month 12 of the same year. December always has 31
            // days, so AddMonths and then AddDays land on the 31st. Example: day 15 of month 3
            // becomes day 15 of month 12, then day 31.
            DateTime dt = DateTime.Now;
            try
            {
                dt = KnTimeHelper.StampToDateTime(time.ToString());
                dt = dt.AddMonths(12 - dt.Month);
                dt = dt.AddDays(31 - dt.Day);
                dt = dt.AddHours(23 - dt.Hour);
                dt = dt.AddMinutes(59 - dt.Minute);
                dt = dt.AddSeconds(59 - dt.Second);
            }
            catch (Exception ex)
            {
                return time;
            }
            return KnTimeHelper.ConvertDateTimeInt(dt);
        }

        /// <summary>
        /// 数据过滤存储
        /// </summary>
        /// <param name="sourceData"></param>
        /// <param name="oldData"></param>
        /// <param name="unit"></param>
        /// <param name="unitFile"></param>
        private static void DataFiterAndInsert(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, byte unit, string unitFile, KNInstrumentField instrument)
        {
            //筛选量，有多少行情是可用的
            KNDtSrvRspCandlestickDataField[] modifiedData = new KNDtSrvRspCandlestickDataField[sourceData.Count()];
            // Counts elements with at least one timestamp in the accepted range; an element is
            // left out only when both updateTime and tradeDay fail. The filters then take the
            // first modifiedSize elements of sourceData.
            int modifiedSize = 0;
            //for循环筛选，哪些行情部分是可用的，没有异常数据
            //可用数据量
            for (int i = 0; i < sourceData.Count(); i++)
            {
                if (!isValidUnixTimestamp(sourceData[i].updateTime) && !isValidUnixTimestamp(sourceData[i].tradeDay))
                {
                    continue;
                }

                //至少2条才合规
                modifiedSize++;
            }
            // With fewer than two such elements nothing is inserted.
            if (modifiedSize < 2)
            {
                return;
            }

            // Each filter returns the rows that lie outside the stored span. A unit with no branch
            // here leaves Data null, and nothing is inserted.
            KNDtSrvRspCandlestickDataField[] Data = null;
            if (unit == 1)
            {
                Data = MinDataFiter(sourceData, oldData, modifiedSize, instrument.szExchangeID, instrument.szInstrumentID);
            }
            else if (unit == 7)
            {
                Data = HoureDataFiter(sourceData, oldData, modifiedSize, instrument.szExchangeID, instrument.szInstrumentID);
            }
            else if (unit == 2)
            {
                Data = DayDataFiter(sourceData, oldData, modifiedSize);
            }
            else if (unit == 3)
            {
                Data = WeekDataFiter(sourceData, oldData, modifiedSize);
            }
            else if (unit == 4)
            {
                Data = MonthDataFiter(sourceData, oldData, modifiedSize);
            }
            else if (unit == 6)
            {
                Data = YearDataFiter(sourceData, oldData, modifiedSize);
            }

            if (Data == null || Data.Count() == 0)
            {
                return;
            }
            InsertRows(unitFile, Data, Data.Count());
        }

        /// <summary>
        /// Accepts stamps between the two bounds, inclusive at both ends.
        /// </summary>
        private static bool isValidUnixTimestamp(long time)
        {
            long minTime = 315504000; // 1980年的第一天的Unix时间戳
            long maxTime = 2524579200;// 2050年的Unix时间戳
            return time <= maxTime && time >= minTime;
        }
        /// <summary>
        /// For rows compared by minute: if the batch lies wholly after, or wholly before, the
        /// stored span on the same trading day and calculateIndex shows a gap of more than one
        /// period, the whole batch is dropped. Otherwise the minute buckets (updateTime / 60) at
        /// the batch ends are compared with the stored ends, and only rows outside the stored span
        /// are kept.
        /// </summary>
        private static KNDtSrvRspCandlestickDataField[] MinDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize, string exchangeID, string instrumentID)
        {
            int newBeginIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 1, sourceData.First().updateTime);
            int newEndIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 1, sourceData.Last().updateTime);
            int oldBeginIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 1, oldData.minUpdateTime);
            int oldEndIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 1, oldData.maxUpdateTime);
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            // Gap check for a batch that starts after the newest stored bar. When the trading days
            // differ, no gap check is made.
            if (sourceData.First().updateTime > oldData.maxUpdateTime)
            {
                //新头结点时间大于最大时间则另外的一种情况如下且需要加入周期连续判断
                if (isSameDay(oldData.maxTradeTime, sourceData.First().tradeDay))
                {
                    if ((newBeginIndex - oldEndIndex) > 1)
                    {
                        //如果收到数据之间的间隔大于1，则丢弃
                        modifiedSize = 0;
                        return Data.ToArray();
                    }
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime < oldData.minUpdateTime)
            {
                //头结点之前数据周期合法性否则回退不做处理。
                if (isSameDay(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay))
                {
                    if ((oldBeginIndex - newEndIndex) > 1)
                    {
                        modifiedSize = 0;
                        return Data.ToArray();
                    }
                }
            }
            // The batch starts in the same minute as the newest stored bar, so that first row is
            // skipped as a duplicate. Example: a stored max of 1700000040 and a first new row at
            // 1700000059 both give bucket 28333334.
            if (sourceData[0].updateTime / 60 == oldData.maxUpdateTime / 60)
            {
                //等于抛回头节点数据直接返回后面的数据
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[0].updateTime / 60 > oldData.maxUpdateTime / 60)
            {
                //大于头结点直接返回链接时间大于最大时间
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[0].updateTime / 60 > oldData.minUpdateTime / 60
                && sourceData[0].updateTime / 60 < oldData.maxUpdateTime / 60
                && sourceData[modifiedSize - 1].updateTime / 60 > oldData.maxUpdateTime / 60)
            {
                //头节点在中间且尾部大于才返回 交汇判断大于头节点数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    // The batch overlaps the newest end, so only rows in later minutes are kept.
                    if (sourceData[i].updateTime / 60 > oldData.maxUpdateTime / 60)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime / 60 == oldData.minUpdateTime / 60)
            {
                //等于尾部直接返回数据头部数据直接返回。
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    // The batch ends in the same minute as the oldest stored bar, so the last row
                    // is skipped.
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime / 60 < oldData.minUpdateTime / 60)
            {
                //头部数据小于头部直接返回数据尾部小于头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime / 60 > oldData.minUpdateTime / 60
                && sourceData[modifiedSize - 1].updateTime / 60 < oldData.maxUpdateTime / 60
                && sourceData[0].updateTime / 60 < oldData.minUpdateTime / 60)
            {
                //尾部数据在中间且头部数据小于旧头部数据返回头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    // The batch overlaps the oldest end, so only rows in earlier minutes are kept.
                    if (sourceData[i].updateTime / 60 < oldData.minUpdateTime / 60)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (sourceData[0].updateTime / 60 < oldData.minUpdateTime / 60
                     && sourceData[modifiedSize - 1].updateTime / 60 > oldData.maxUpdateTime / 60)
            {
                // The batch covers the whole stored span, so rows on both sides are kept. A batch
                // lying wholly inside the span matches none of the cases and returns empty.
                for (int i = 0; i < modifiedSize; i++)
                {
                    if (sourceData[i].updateTime / 60 < oldData.minUpdateTime / 60)
                    {
                        Data.Add(sourceData[i]);
                    }
                    if (sourceData[i].updateTime / 60 > oldData.maxUpdateTime / 60)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            return Data.ToArray();
        }

        /// <summary>
        /// Same scheme as MinDataFiter for rows indexed with unit 7. Duplicate ends are found with
        /// calculateIndex together with isSameDay on trade days; overlaps use raw updateTime or
        /// hour buckets. Adding 28800 before dividing by 3600 shifts every bucket equally, so it
        /// does not change which rows pass.
        /// </summary>
        private static KNDtSrvRspCandlestickDataField[] HoureDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize, string exchangeID, string instrumentID)
        {
            int newBeginIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 7, sourceData.First().updateTime);
            int newEndIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 7, sourceData.Last().updateTime);
            int oldBeginIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 7, oldData.minUpdateTime);
            int oldEndIndex = KnOpenClose.calculateIndex(exchangeID, instrumentID, 7, oldData.maxUpdateTime);
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            if (sourceData.First().updateTime > oldData.maxUpdateTime)
            {
                //新头结点时间大于最大时间则另外的一种情况如下且需要加入周期连续判断
                if (isSameDay(oldData.maxTradeTime, sourceData.First().tradeDay))
                {
                    if ((newBeginIndex - oldEndIndex) > 1)
                    {
                        return Data.ToArray();
                    }
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime < oldData.minUpdateTime)
            {
                //头结点之前数据周期合法性否则回退不做处理。
                if (isSameDay(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay))
                {
                    if ((oldBeginIndex - newEndIndex) > 1)
                    {
                        return Data.ToArray();
                    }
                }
            }
            // The first new row has the same period index and trading day as the newest stored
            // row, so it is skipped.
            if (newBeginIndex == oldEndIndex
                && isSameDay(oldData.maxTradeTime, sourceData[0].tradeDay))
            {
                //等于抛回头节点数据直接返回后面的数据
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[0].updateTime > oldData.maxUpdateTime)
            {
                //大于头结点直接返回链接时间大于最大时间
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[0].updateTime > oldData.minUpdateTime
                && sourceData[0].updateTime < oldData.maxUpdateTime
                && sourceData[modifiedSize - 1].updateTime > oldData.maxUpdateTime)
            {
                //头节点在中间且尾部大于才返回 交汇判断大于头节点数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    if (sourceData[i].updateTime > oldData.maxUpdateTime)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (newEndIndex == oldBeginIndex
                     && isSameDay(oldData.maxTradeTime, sourceData[0].tradeDay))
            {
                //等于尾部直接返回数据头部数据直接返回。
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime < oldData.minUpdateTime)
            {
                //头部数据小于头部直接返回数据尾部小于头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (sourceData[modifiedSize - 1].updateTime > oldData.minUpdateTime
                && sourceData[modifiedSize - 1].updateTime < oldData.maxUpdateTime
                && sourceData[0].updateTime < oldData.minUpdateTime)
            {
                //尾部数据在中间且头部数据小于旧头部数据返回头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    if ((sourceData[i].updateTime + 28800) / 3600 < (oldData.minUpdateTime + 28800) / 3600)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (sourceData[0].updateTime < oldData.minUpdateTime
                     && sourceData[modifiedSize - 1].updateTime > oldData.maxUpdateTime)
            {
                //交汇 比较交汇索引值小于头节点索引和大于尾部索引值返回
                for (int i = 0; i < modifiedSize; i++)
                {
                    if ((sourceData[i].updateTime + 28800) / 3600 < (oldData.minUpdateTime + 28800) / 3600)
                    {
                        Data.Add(sourceData[i]);
                    }
                    if ((sourceData[i].updateTime + 28800) / 3600 > (oldData.maxUpdateTime + 28800) / 3600)
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            return Data.ToArray();
        }

        private static KNDtSrvRspCandlestickDataField[] DayDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize)
        {
            int Offset = 8 * 3600;
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            // Day numbers are counted from tradeDay shifted to UTC+8, so days split at midnight
            // UTC+8. The inner overlap filters compare updateTime against the stored updateTime
            // span instead.
            long minIndex = (oldData.minTradeTime + Offset) / (24 * 3600);
            long maxIndex = (oldData.maxTradeTime + Offset) / (24 * 3600);
            long newBeginIndex = (sourceData[0].tradeDay + Offset) / (24 * 3600);
            long newEndIndex = (sourceData[modifiedSize - 1].tradeDay + Offset) / (24 * 3600);

            // Example with stored days 100 to 110: a batch of days 110 to 115 loses its first row;
            // 111 to 115 is kept whole; 105 to 115 keeps only days after 110; 103 to 108 matches
            // no case and is dropped.
            if (newBeginIndex == maxIndex)
            {
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (newBeginIndex > maxIndex)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (newBeginIndex > minIndex
                && newBeginIndex < maxIndex
                && newEndIndex > maxIndex)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    if ((sourceData[i].updateTime + Offset) / (24 * 3600) > (oldData.maxUpdateTime + Offset) / (24 * 3600))
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (newEndIndex == minIndex)
            {
                // The batch ends on the oldest stored day, so its last row is skipped.
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (newEndIndex < minIndex)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (newEndIndex > minIndex
                && newEndIndex < maxIndex
                && newBeginIndex < minIndex)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    if ((sourceData[i].updateTime + Offset) / (24 * 3600) < (oldData.minUpdateTime + Offset) / (24 * 3600))
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            else if (newBeginIndex < minIndex && newEndIndex > maxIndex)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    if ((sourceData[i].updateTime + Offset) / (24 * 3600) < (oldData.minUpdateTime + Offset) / (24 * 3600))
                    {
                        Data.Add(sourceData[i]);
                    }
                    if ((sourceData[i].updateTime + Offset) / (24 * 3600) > (oldData.maxUpdateTime + Offset) / (24 * 3600))
                    {
                        Data.Add(sourceData[i]);
                    }
                }
            }
            return Data.ToArray();
        }

        /// <summary>
        /// The week, month and year filters share one order of checks. A batch whose last row falls
        /// in the oldest stored period loses that row. One whose first row falls in the newest
        /// stored period loses that row. A batch wholly after or wholly before the stored span is
        /// kept. Anything else, any other overlap included, yields nothing.
        /// </summary>
        private static KNDtSrvRspCandlestickDataField[] WeekDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize)
        {
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            // This check comes first, so a batch that both ends in the oldest stored week and
            // starts in the newest one only loses its last row.
            if (isSameWeek(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay))
            {
                //等于尾部直接返回数据头部数据直接返回。
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (isSameWeek(oldData.maxTradeTime, sourceData[0].tradeDay))
            {
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameWeek(oldData.maxTradeTime, sourceData[0].tradeDay)
                && sourceData[0].tradeDay > oldData.maxTradeTime)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameWeek(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay)
                && sourceData[modifiedSize - 1].tradeDay < oldData.minTradeTime)
            {
                //头部数据小于头部直接返回数据尾部小于头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            return Data.ToArray();
        }

        private static KNDtSrvRspCandlestickDataField[] MonthDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize)
        {
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            // Example with months 1 to 6 stored: a batch covering months 6 to 9 starts in the
            // newest stored month, so it loses that first row, and months 7 to 9 are inserted.
            if (isSameMonth(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay))
            {
                //等于尾部直接返回数据头部数据直接返回。
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (isSameMonth(oldData.maxTradeTime, sourceData[0].tradeDay))
            {
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameMonth(oldData.maxTradeTime, sourceData[0].tradeDay)
                && sourceData[0].tradeDay > oldData.maxTradeTime)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameMonth(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay)
                && sourceData[modifiedSize - 1].tradeDay < oldData.minTradeTime)
            {
                //头部数据小于头部直接返回数据尾部小于头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            return Data.ToArray();
        }

        private static KNDtSrvRspCandlestickDataField[] YearDataFiter(KNDtSrvRspCandlestickDataField[] sourceData, OldDataMessage oldData, int modifiedSize)
        {
            List<KNDtSrvRspCandlestickDataField> Data = new List<KNDtSrvRspCandlestickDataField>();
            // Years are compared with isSameYear, using calendar years from
            // KnTimeHelper.StampToDateTime.
            if (isSameYear(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay))
            {
                //等于尾部直接返回数据头部数据直接返回。
                for (int i = 0; i < modifiedSize - 1; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (isSameYear(oldData.maxTradeTime, sourceData[0].tradeDay))
            {
                for (int i = 1; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameYear(oldData.maxTradeTime, sourceData[0].tradeDay)
                && sourceData[0].tradeDay > oldData.maxTradeTime)
            {
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            else if (!isSameYear(oldData.minTradeTime, sourceData[modifiedSize - 1].tradeDay)
                && sourceData[modifiedSize - 1].tradeDay < oldData.minTradeTime)
            {
                //头部数据小于头部直接返回数据尾部小于头部数据
                for (int i = 0; i < modifiedSize; i++)
                {
                    Data.Add(sourceData[i]);
                }
            }
            return Data.ToArray();
        }

        private static bool isSameDay(long oldTime, long newTime)
        {
            long Offset = 8 * 3600;
            // Both stamps become day numbers split at midnight UTC+8. Example: 1699977600 and
            // 1700000000 both give day 19676.
            long minIndex = (oldTime + Offset) / (24 * 3600);
            long maxIndex = (newTime + Offset) / (24 * 3600);
            return minIndex == maxIndex;
        }

        private static bool isSameWeek(long oldTime, long newTime)
        {
            DateTime stampTime = KnTimeHelper.StampToDateTime(oldTime.ToString());
            int oldWeekDay = (int)stampTime.DayOfWeek;
            long Offset = 8 * 3600;
            long beginTime = oldTime - ((oldTime + Offset) % (24 * 3600));
            // The window runs from the start of the Monday of oldTime's week, inclusive, to the
            // following Monday, exclusive. Example: for a day whose DayOfWeek is 3, it starts two
            // days before that day's start and ends five days after it.
            long preBeginTime = beginTime - (oldWeekDay - 1) * 24 * 3600;
            long postBeginTime = beginTime + (8 - oldWeekDay) * 24 * 3600;
            return newTime >= preBeginTime && newTime < postBeginTime;
        }

        private static bool isSameMonth(long oldTime, long newTime)
        {
            // Same month number in the same year, with both values taken from StampToDateTime.
            DateTime stampTime = KnTimeHelper.StampToDateTime(oldTime.ToString());
            int oldMonth = stampTime.Month;
            int oldYear = stampTime.Year;
            stampTime = KnTimeHelper.StampToDateTime(newTime.ToString());
            int newMonth = stampTime.Month;
            int newYear = stampTime.Year;
            return oldMonth == newMonth && oldYear == newYear;
        }

        private static bool isSameYear(long oldTime, long newTime)
        {
            // Same calendar year, with both values taken from StampToDateTime.
            DateTime stampTime = KnTimeHelper.StampToDateTime(oldTime.ToString());
            int oldYear = stampTime.Year;
            stampTime = KnTimeHelper.StampToDateTime(newTime.ToString());
            int newYear = stampTime.Year;
            return oldYear == newYear;
        }

        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static bool CreateTable(string filePath)
        {
            // Opens the SQLite file at filePath and makes sure both the candlestickData and flag
            // tables exist. Each table is looked up in sqlite_master, created if missing and
            // looked up again. Returns true only when both tables exist afterwards.
            try
            {
                lock (readWriteLock)
                {
                    // Opening a data source that does not exist creates an empty database file,
                    // which is how new cache files come into being.
                    SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                    try
                    {
                        con.Open();
                        if (con.State != ConnectionState.Open)
                        {
                            con.Open();
                        }
                        //创建k线数据表
                        SQLiteCommand cmdSelect = new SQLiteCommand();
                        cmdSelect.Connection = con;
                        cmdSelect.CommandText = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name = 'candlestickData'";
                        Int64 num = (Int64)cmdSelect.ExecuteScalar();
                        if (num != 1)
                        {
                            //插入数据表
                            SQLiteCommand insertCommand = new SQLiteCommand();
                            insertCommand.Connection = con;
                            insertCommand.CommandText = createTable;
                            insertCommand.ExecuteNonQuery();

                            //判断k线数据表是否创建成功
                            SQLiteCommand getKlineData = new SQLiteCommand();
                            getKlineData.Connection = con;
                            getKlineData.CommandText = "SELECT count(*) FROM sqlite_master WHERE type=\"table\" AND name = \"candlestickData\"";
                            num = (Int64)getKlineData.ExecuteScalar();
                            if (num != 1)
                            {
                                return false;
                            }
                        }

                        //判断是否是第一次查询1分钟数据表
                        SQLiteCommand cmdSelectflag = new SQLiteCommand();
                        cmdSelectflag.Connection = con;
                        cmdSelectflag.CommandText = "SELECT count(*) FROM sqlite_master WHERE type=\"table\" AND name = \"flag\"";
                        num = (Int64)cmdSelectflag.ExecuteScalar();
                        if (num != 1)
                        {
                            SQLiteCommand insertCommandFlag = new SQLiteCommand();
                            insertCommandFlag.Connection = con;
                            insertCommandFlag.CommandText = createFlagTable;
                            insertCommandFlag.ExecuteNonQuery();

                            //判断1分钟查询进度数据表是否创建成功
                            SQLiteCommand getOneMinFlagData = new SQLiteCommand();
                            getOneMinFlagData.Connection = con;
                            getOneMinFlagData.CommandText = "SELECT count(*) FROM sqlite_master WHERE type =\"table\" AND name = \"flag\"";
                            num = (Int64)getOneMinFlagData.ExecuteScalar();
                            if (num != 1)
                            {
                                return false;
                            }

                            SQLiteCommand insertCommandOneMinFlag = new SQLiteCommand();
                            insertCommandOneMinFlag.Connection = con;
                            // The flag row is seeded only together with a newly created flag
                            // table, and its value is the text form of false.
                            insertCommandOneMinFlag.CommandText = string.Format("INSERT INTO flag VALUES('{0}')", false);
                            insertCommandOneMinFlag.ExecuteNonQuery();

                            //Log通知
                            IxveZa.Write(IxveZaEnum.Trace, "[KnCacheCenter] CreateTable {0} 成功", filePath);
                        }
                        // The finally block closes the connection on every return path.
                        return true;
                    }
                    catch (Exception e)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[KnCacheCenter] " + e.ToString());
                        return false;
                    }
                    finally
                    {
                        con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try and writes them to the console rather
                // than the log.
                Console.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 获取表，获取updateTime大小
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="sql"></param>
        /// <param name="updateTime"></param>
        /// <returns></returns>
        private static bool SelectMaxMinUpdateTime(string filePath, string sql, ref long updateTime, ref long tradeTime)
        {
            // Runs sql (selectMaxUpdateTime or selectMinUpdateTime) and returns its two columns
            // through updateTime and tradeTime. Both are reset to 0 after the connection opens, so
            // an empty table yields 0 and true. An exception returns false; if Open itself throws,
            // both keep the values they came in with.
            lock (readWriteLock)
            {
                SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                try
                {
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }
                    updateTime = 0;
                    tradeTime = 0;

                    DataSet d = new DataSet();

                    SQLiteDataAdapter dapter = new SQLiteDataAdapter(sql, con);
                    dapter.Fill(d);
                    // The Int64 casts match the bigint columns. A NULL column leaves its 0 in
                    // place.
                    if (d.Tables[0].Rows.Count != 0)
                    {
                        if (d.Tables[0].Rows[0][0] != DBNull.Value)
                        {
                            updateTime = (Int64)d.Tables[0].Rows[0][0];
                        }
                        if (d.Tables[0].Rows[0][1] != DBNull.Value)
                        {
                            tradeTime = (Int64)d.Tables[0].Rows[0][1];
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// 通过doc和sql查询是否满足周期完成，请求全量补点补足本地一年日线数据
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="dataComplete"></param>
        /// <returns></returns>
        private static bool SelectDataFlag(string filePath, ref bool dataComplete)
        {
            // Reads beginComplete from the first flag row. Returns true when a row exists. When
            // the table is empty or an exception occurs, it returns false and leaves dataComplete
            // untouched.
            lock (readWriteLock)
            {
                SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                try
                {
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }

                    DataSet d = new DataSet();
                    SQLiteDataAdapter dapter = new SQLiteDataAdapter(selecateFlag, con);
                    dapter.Fill(d);
                    if (d.Tables[0].Rows.Count != 0)
                    {
                        if (d.Tables[0].Rows[0][0] != DBNull.Value)
                        {
                            dataComplete = (bool)d.Tables[0].Rows[0][0];
                        }
                        return true;
                    }
                    // No flag row, for example after ClearCache; WeightQryData then keeps
                    // dataComplete false.
                    return false;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Sets beginComplete on every flag row. With no rows, as after ClearCache, nothing changes
        /// and true is still returned.
        /// </summary>
        private static bool UpdateDataFlag(string filePath, bool dataComplete)
        {
            lock (readWriteLock)
            {
                SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                try
                {
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }
                    SQLiteCommand insertCommand = new SQLiteCommand();
                    insertCommand.Connection = con;
                    insertCommand.CommandText = updateFlag;
                    // The value is stored as the text form of the bool, the same form CreateTable
                    // seeds.
                    insertCommand.Parameters.AddWithValue("@beginComplete", dataComplete.ToString());
                    insertCommand.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// 删除本地数据缓存
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="unit"></param>
        public static void ClearCache(string instrumentID, byte unit)
        {
            // Empties both tables of one instrument/unit file in a single transaction and keeps
            // the file and the table definitions. readWriteLock is held throughout, so no other
            // cache read or write runs meanwhile. If the instrument or the file is unknown, it
            // returns without doing anything. Afterwards the flag table has no row, so
            // WeightQryData treats the backward fill as not complete.
            lock (readWriteLock)
            {
                KNInstrumentField instrument = new KNInstrumentField();
                if (!KnDataCenter.GetInstrumentInfo(instrumentID, ref instrument))
                {
                    //错误,合约信息没找到
                    return;
                }
                SQLiteConnection con = null;
                string unitFile = string.Empty;
                try
                {
                    string exchange = basePath + "\\" + KnFuncHelp.EncodeString(instrument.szExchangeID);
                    string product = exchange + "\\" + KnFuncHelp.EncodeString(instrument.szProductID);
                    string instruFile = product + "\\" + KnFuncHelp.EncodeString(instrument.szInstrumentID);
                    unitFile = instruFile + "\\" + KnFuncHelp.EncodeString(unit.ToString()) + ".ly";
                    // The path is built the same way as in WriteData, so it names the file that
                    // WriteData created.
                    if (!File.Exists(unitFile))
                    {
                        return;
                    }
                    con = new SQLiteConnection("data source=" + unitFile);
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }
                    SQLiteCommand insertCommand = new SQLiteCommand();
                    insertCommand.Connection = con;
                    // Disposing the transaction without Commit rolls back both deletes, so either
                    // both tables are emptied or neither is.
                    using (SQLiteTransaction transaction = con.BeginTransaction())
                    {
                        insertCommand.CommandText = "DELETE FROM [candlestickData]";
                        insertCommand.ExecuteNonQuery();
                        insertCommand.CommandText = "DELETE FROM [flag]";
                        insertCommand.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    insertCommand.Dispose();
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                }
                finally 
                {
                    if (con != null)
                    {
                        con.Close();
                        con.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// 插入行
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static bool InsertRows(string filePath, KNDtSrvRspCandlestickDataField[] data, int size)
        {
            // Inserts the first size elements of data in one transaction, reusing a single
            // command. A duplicate UPDATE_TIME, or any other failure, throws. The uncommitted
            // transaction is rolled back when it is disposed, so nothing from the batch is kept,
            // and the method returns false.
            lock (readWriteLock)
            {
                SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                try
                {
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }

                    SQLiteCommand insertCommand = new SQLiteCommand();
                    insertCommand.Connection = con;
                    using (SQLiteTransaction transaction = con.BeginTransaction())
                    {
                        insertCommand.CommandText = insertRwo;
                        for (int i = 0; i < size; i++)
                        {
                            // The parameters are cleared for each row because AddWithValue appends
                            // a new parameter rather than replacing the old one.
                            insertCommand.Parameters.Clear();
                            insertCommand.Parameters.AddWithValue("@updateTime", data[i].updateTime);
                            insertCommand.Parameters.AddWithValue("@tradeDay", data[i].tradeDay);
                            insertCommand.Parameters.AddWithValue("@open", data[i].open);
                            insertCommand.Parameters.AddWithValue("@close", data[i].close);
                            insertCommand.Parameters.AddWithValue("@high", data[i].high);
                            insertCommand.Parameters.AddWithValue("@low", data[i].low);
                            insertCommand.Parameters.AddWithValue("@volume", data[i].volume);
                            insertCommand.Parameters.AddWithValue("@position", data[i].position);
                            insertCommand.Parameters.AddWithValue("@uplimit", data[i].uplimit);
                            insertCommand.Parameters.AddWithValue("@downlimit", data[i].downlimit);
                            insertCommand.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }
        /// <summary>
        /// 拿到满足条件的数据集
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="qryString"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static bool SelectCandlestickData(string filePath, ref List<KNDtSrvRspCandlestickDataField> data, string qryString, params SQLiteParameter[] parameters)
        {
            // Runs qryString with the given parameters and appends one field per row to data,
            // which is not cleared first. Rows are walked from last to first, so the newest-first
            // SQL order becomes oldest first in data. Any exception returns false.
            lock (readWriteLock)
            {
                SQLiteConnection con = new SQLiteConnection("data source=" + filePath);
                try
                {
                    con.Open();
                    if (con.State != ConnectionState.Open)
                    {
                        con.Open();
                    }

                    DataSet d = new DataSet();
                    SQLiteDataAdapter dapter = new SQLiteDataAdapter(qryString, con);
                    // The Qry helpers always pass an array, sometimes an empty one for queries
                    // without placeholders.
                    if (parameters != null)
                    {
                        dapter.SelectCommand.Parameters.AddRange(parameters);
                    }
                    dapter.Fill(d);
                    for (int i = d.Tables[0].Rows.Count - 1; i >= 0; i--)
                    {
                        KNDtSrvRspCandlestickDataField message = new KNDtSrvRspCandlestickDataField();
                        message.updateTime = System.Convert.ToInt64(d.Tables[0].Rows[i]["UPDATE_TIME"]);
                        message.close = System.Convert.ToDouble(d.Tables[0].Rows[i]["CLOSE_PRICE"]);
                        message.downlimit = System.Convert.ToDouble(d.Tables[0].Rows[i]["DOWNLIMIT_PRICE"]);
                        message.high = System.Convert.ToDouble(d.Tables[0].Rows[i]["HIGH_PRICE"]);
                        message.low = System.Convert.ToDouble(d.Tables[0].Rows[i]["LOW_PRICE"]);
                        message.open = System.Convert.ToDouble(d.Tables[0].Rows[i]["OPEN_PRICE"]);
                        message.position = System.Convert.ToInt32(d.Tables[0].Rows[i]["POSITION"]);
                        message.tradeDay = System.Convert.ToInt64(d.Tables[0].Rows[i]["TRADE_TIME"]);
                        message.uplimit = System.Convert.ToDouble(d.Tables[0].Rows[i]["UPLIMIT_PRICE"]);
                        message.volume = System.Convert.ToInt32(d.Tables[0].Rows[i]["VOLUME"]);
                        data.Add(message);
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[CacheCenter] " + ex.ToString());
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }
    }
}
