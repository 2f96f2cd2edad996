/*
 * Keeps the shared table of conditional orders, loads it from an XML file on the first successful
 * trade login, and saves it back on shutdown. Callers add, edit, suspend, remove or manually run
 * entries. Each change updates the table under lock(conditions), and copies are then reported
 * through the add and edit events after the lock is released. Two background threads started by
 * StartConditionCenter fire entries: one checks time-triggered entries each second, the other
 * drains a queue of market ticks filled by the feed callback and counts consecutive price matches.
 * BindConditionCenterEvent must run before login for the saved entries to load, and
 * StartConditionCenter must run before DestoryConditionCenter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.ISM;
using ElteRio.Properties;
using ElteRio.TradeApi;
using IxveZa;

namespace ElteRio.Condition
{
    using IxveZa = global::IxveZa.IxveZa;
    public static class KnConditionCenter
    {

        public delegate void ReceiveAddCondition(KnCondition condition);
        /// <summary>
        /// Raised with a Copy() of each entry newly stored by AddCondition, loaded at login, or
        /// replayed by AgainSendAll.
        /// </summary>
        public static event ReceiveAddCondition OnReceiveAddCondition;

        public delegate void ReceiveEditCondition(KnCondition condition);
        /// <summary>
        /// Raised with copies after suspend, unsuspend, edit, remove and loss of validity, each
        /// copy taken after the status change.
        /// </summary>
        public static event ReceiveEditCondition OnReceiveEditCondition;

        public delegate void ReceiveTriggerCondition(KnCondition condition);
        /// <summary>
        /// Raised only through ConditionTirggerAction, which passes the caller's object without
        /// copying it.
        /// </summary>
        public static event ReceiveTriggerCondition OnReceiveTriggerCondition;

        /// <summary>
        /// Every condition keyed by conditionID, across all sub-accounts and statuses. No method
        /// here deletes entries; they only get a new status, so removed and expired entries are
        /// still saved and replayed. The dictionary itself is the lock object shared by callers and
        /// both trigger threads.
        /// </summary>
        static Dictionary<string, KnCondition> conditions = new Dictionary<string, KnCondition>();

        //行情数据队列
        static List<KNDtSrvMarketDataField> markets = new List<KNDtSrvMarketDataField>();

        /// <summary>
        /// Sequence number within one timestamp value; it is reset to 0 whenever the timestamp
        /// changes.
        /// </summary>
        private static int locationMaxID = 0;
        /// <summary>
        /// Timestamp of the last allocated ID; it starts at 0, so the first call normally takes the
        /// reset branch.
        /// </summary>
        private static long backUnixTimestamp = 0;
        /// <summary>
        /// Builds an ID from the current timestamp, the per-timestamp counter and a trailing 1.
        /// Example: a first call at stamp T gives T + "0" + "1", a second call with the same stamp
        /// gives T + "1" + "1", and a later stamp U restarts at U + "0" + "1". AddCondition calls
        /// this while holding lock(conditions).
        /// </summary>
        public static string AllocationRiskControlID()
        {
            long unixTimeMilliseconds = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
            if (unixTimeMilliseconds == backUnixTimestamp)
            {
                locationMaxID++;
            }
            else
            {
                locationMaxID = 0;
                backUnixTimestamp = unixTimeMilliseconds;
            }
            return unixTimeMilliseconds.ToString() + locationMaxID.ToString() + "1";//添加1为止损属性
        }

        /// <summary>
        /// Replays the add event for every stored entry, whatever its status. Copies are taken
        /// under the lock, and the events are raised only after it is released, so handlers run
        /// without blocking the trigger threads.
        /// </summary>
        public static void AgainSendAll()
        {
            List<KnCondition> cpList = new List<KnCondition>();
            lock (conditions)
            {
                foreach (KnCondition item in conditions.Values)
                {
                    cpList.Add(item.Copy());
                }
            }
            if (OnReceiveAddCondition == null)
            {
                return;
            }
            foreach (KnCondition item in cpList)
            {
                OnReceiveAddCondition(item);
            }
        }

        private static Thread ConditionTime = null;
        private static Thread ConditionMarket = null;

        /// <summary>
        /// Subscribes the four feed handlers and keeps each delegate in a field, so
        /// DestoryConditionCenter can remove the same instances.
        /// </summary>
        public static void BindConditionCenterEvent()
        {
            onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(KnReceiveData_OnReceiveMarketInfo);
            onReceiveTradeDisConnected = new KnReceiveData.ReceiveTradeDisConnected(KnReceiveData_OnReceiveTradeDisConnected);
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(KnReceiveData_OnReceiveMarketDisconnected);
            onReceiveTradeLogin = new KnReceiveData.ReceiveTradeLogin(KnReceiveData_OnReceiveTradeLogin);
            KnReceiveData.OnReceiveMarketInfo += onReceiveMarketInfo;
            KnReceiveData.OnReceiveTradeDisConnected += onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveTradeLogin += onReceiveTradeLogin;
        }

        /// <summary>
        /// Set after the first successful login load, so any later login skips reloading the file.
        /// </summary>
        private static bool conditionCenterDataReady = false;
        static KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;
        static KnReceiveData.ReceiveTradeDisConnected onReceiveTradeDisConnected = null;
        static KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        static KnReceiveData.ReceiveTradeLogin onReceiveTradeLogin = null;

        /// <summary>
        /// Loads saved entries once per process after a successful login. Only entries of the
        /// logged-in sub-account and the current trade day are taken, and IDs already in the table
        /// are skipped. Entries saved as WaitComplete come back as LoseEfficacy, so neither trigger
        /// thread fires them.
        /// </summary>
        private static void KnReceiveData_OnReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            if (rspInfo.ErrorID != 0)
            {
                return;
            }
            if (conditionCenterDataReady == true)
            {
                return;
            }
            List<KnCondition> tempConditions = new List<KnCondition>();
            // A missing file leaves the list empty, and a null result from the deserializer is
            // also replaced by an empty list below.
            if (File.Exists(Resources.Condition))
            {
                tempConditions = KnFileHelper.XmlDeserializeFromFile<List<KnCondition>>(Resources.Condition);
            }
            if (tempConditions == null)
            {
                tempConditions = new List<KnCondition>();
            }
            foreach (KnCondition item in tempConditions)
            {
                if (item.ai_SubAccountID != loginField.subAccountID)
                {
                    continue;
                }
                // This status change is made on the deserialized object before the duplicate and
                // trade-day checks, so it is what gets copied into the table and sent in the
                // event.
                if (item.conditionStatus == KnConditionStatus.WaitComplete)
                {
                    item.conditionStatus = KnConditionStatus.LoseEfficacy;
                }
                lock (conditions)
                {
                    if (conditions.ContainsKey(item.conditionID))
                    {
                        // This continue moves to the next saved entry, so a skipped entry gets
                        // neither the add event nor the log line.
                        continue;
                    }
                    if (item.conditionTradeDay != KnDataCenter.tradDay)
                    {
                        continue;
                    }
                    // The table gets its own copy, separate from the one handed to the event
                    // below.
                    conditions.Add(item.conditionID, item.Copy());
                }
                if (OnReceiveAddCondition != null)
                {
                    OnReceiveAddCondition(item.Copy());
                }

                // A non-positive converted trigger time is logged as not yet triggered instead of
                // the raw value.
                long time = KnTimeHelper.ConvertDataTimeToLong(item.conditionTriggerTime);
                IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 登陆加载条件单 -> ID：{0}，触发方式：{1}，录入时间：{2}，触发时间：{3}，状态：{4}，信息：{5}  |  账户：{6}，合约：{7}，方向：{8}，开平：{9}，投保：{10}，价格类型：{11}，价格：{12}，超点：{13}，手数：{14}  |  行情价格类型：{15}，连续次数：{16}，比较方式：{17}，参考值：{18}  |  待触发时间：{19}  |  撤单：{20}，撤单时间：{21}，重新下单：{22}，点位控制：{23}，点位：{24}", item.conditionID, KnConditionEnumReflection.ReflectionTrigger(item.conditionTrigger), item.conditionTime, (time <= 0 ? "未触发" : item.conditionTriggerTime.ToString()), KnConditionEnumReflection.ReflectionConditionStatus(item.conditionStatus), item.conditionStatusMessage, item.ai_SubAccountID, item.ai_InstrumentID, KnEnumReflection.ReflectionDirection(item.ai_Direction), KnEnumReflection.ReflectionOffset(item.ai_Offset), KnEnumReflection.ReflectionHedgeFlag(item.ai_HedgeFlag), KnEnumReflection.ReflectionPriceType(item.ai_PriceType), item.ai_Price, item.ai_OverPrice, item.ai_Volume, item.ti_mPriceType, item.ti_Continuous, item.ti_Judge, item.ti_Value, item.ti_Time, item.fu_Cancel, item.fu_CancelTime, item.fu_AnewOrder, item.fu_PointImpose, item.fu_ImposeValue);
            }
            conditionCenterDataReady = true;
        }

        /// <summary>
        /// Starts the time and market trigger threads as background threads, so they do not keep
        /// the process alive on exit.
        /// </summary>
        public static void StartConditionCenter()
        {
            ConditionTime = new Thread(TimeTrigger);
            ConditionTime.IsBackground = true;
            ConditionTime.Start();
            ConditionMarket = new Thread(MarketTirgger);
            ConditionMarket.IsBackground = true;
            ConditionMarket.Start();
        }

        /// <summary>
        /// Shuts down in this order: unhook the feed so no new ticks or logins arrive, abort both
        /// trigger threads, then write the whole table (all sub-accounts and statuses) to the file
        /// read at login. Both thread fields are dereferenced, so StartConditionCenter must have
        /// run first.
        /// </summary>
        public static void DestoryConditionCenter()
        {
            KnReceiveData.OnReceiveMarketInfo -= onReceiveMarketInfo;
            KnReceiveData.OnReceiveTradeDisConnected -= onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveTradeLogin -= onReceiveTradeLogin;
            ConditionTime.Abort();
            ConditionMarket.Abort();
            KnFileHelper.XmlSerializeToFile(conditions.Values.ToList(), Resources.Condition);
        }

        /// <summary>
        /// Stores the given object itself, not a copy, so later changes the caller makes to it
        /// affect the stored entry; handlers get a copy. Market data for the instrument is
        /// subscribed before the duplicate check. The log line is written even when the ID already
        /// exists and nothing is added.
        /// </summary>
        public static void AddCondition(KnCondition condition)
        {
            bool flag = false;
            string instrumentID = condition.ai_InstrumentID;
            KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
            lock (conditions)
            {
                // An empty ID is replaced here, inside the lock, so on this path the allocator's
                // static counters are only updated while the lock is held.
                if(condition.conditionID == string.Empty)
                {
                    condition.conditionID = AllocationRiskControlID();
                }
                // A duplicate ID leaves the existing entry in place and suppresses the add event.
                if (conditions.ContainsKey(condition.conditionID) == false)
                {
                    conditions.Add(condition.conditionID, condition);
                    flag = true;
                }
            }


            long time = KnTimeHelper.ConvertDataTimeToLong(condition.conditionTriggerTime);
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 添加条件单 -> ID：{0}，触发方式：{1}，录入时间：{2}，触发时间：{3}，状态：{4}，信息：{5}  |  账户：{6}，合约：{7}，方向：{8}，开平：{9}，投保：{10}，价格类型：{11}，价格：{12}，超点：{13}，手数：{14}  |  行情价格类型：{15}，连续次数：{16}，比较方式：{17}，参考值：{18}  |  待触发时间：{19}  |  撤单：{20}，撤单时间：{21}，重新下单：{22}，点位控制：{23}，点位：{24}", condition.conditionID, KnConditionEnumReflection.ReflectionTrigger(condition.conditionTrigger), condition.conditionTime, (time <= 0 ? "未触发" : condition.conditionTriggerTime.ToString()), KnConditionEnumReflection.ReflectionConditionStatus(condition.conditionStatus), condition.conditionStatusMessage, condition.ai_SubAccountID, condition.ai_InstrumentID, KnEnumReflection.ReflectionDirection(condition.ai_Direction), KnEnumReflection.ReflectionOffset(condition.ai_Offset), KnEnumReflection.ReflectionHedgeFlag(condition.ai_HedgeFlag), KnEnumReflection.ReflectionPriceType(condition.ai_PriceType), condition.ai_Price, condition.ai_OverPrice, condition.ai_Volume, condition.ti_mPriceType, condition.ti_Continuous, condition.ti_Judge, condition.ti_Value, condition.ti_Time, condition.fu_Cancel, condition.fu_CancelTime, condition.fu_AnewOrder, condition.fu_PointImpose, condition.fu_ImposeValue);
            if (flag == true && OnReceiveAddCondition != null)
            {
                OnReceiveAddCondition(condition.Copy());
            }
        }

        /// <summary>
        /// Appends copies of the WaitComplete entries for the instrument to the caller's list
        /// without clearing it first. It returns true if at least one copy was appended; suspended,
        /// removed and expired entries are left out.
        /// </summary>
        public static bool GetConditionByInstrument(string instrumentID, ref List<KnCondition> tempConditions)
        {
            bool found = false;
            lock (conditions)
            {
                foreach (KnCondition item in conditions.Values)
                {
                    if (item.ai_InstrumentID != instrumentID)
                    {
                        continue;
                    }
                    if (item.conditionStatus != KnConditionStatus.WaitComplete)
                    {
                        continue;
                    }
                    tempConditions.Add(item.Copy());
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Moves a WaitComplete entry to Suspend. Any other status or an unknown ID changes nothing
        /// and raises no event, though the log line is still written. Both trigger threads, the
        /// remove methods and disconnect handling act only on WaitComplete, so they all skip a
        /// suspended entry.
        /// </summary>
        public static void SuspendCondition(string conditionID)
        {
            bool found = false;
            KnCondition knCondition = null;
            lock (conditions)
            {
                if (conditions.ContainsKey(conditionID) && conditions[conditionID].conditionStatus == KnConditionStatus.WaitComplete)
                {
                    conditions[conditionID].conditionStatus = KnConditionStatus.Suspend;
                    knCondition = conditions[conditionID].Copy();
                    found = true;
                }
            }
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 挂起条件单 -> ID：{0}", conditionID);
            if (found == true && OnReceiveEditCondition != null)
            {
                OnReceiveEditCondition(knCondition);
            }
        }

        /// <summary>
        /// Returns an entry from Suspend to WaitComplete, and only from Suspend, after which both
        /// trigger threads consider it again.
        /// </summary>
        public static void UnSuspendCondition(string conditionID)
        {
            bool found = false;
            KnCondition knCondition = null;
            lock (conditions)
            {
                if (conditions.ContainsKey(conditionID) && conditions[conditionID].conditionStatus == KnConditionStatus.Suspend)
                {
                    conditions[conditionID].conditionStatus = KnConditionStatus.WaitComplete;
                    knCondition = conditions[conditionID].Copy();
                    found = true;
                }
            }
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 解除挂起条件单 -> ID：{0}", conditionID);
            if (found == true && OnReceiveEditCondition != null)
            {
                OnReceiveEditCondition(knCondition);
            }
        }

        /// <summary>
        /// Replaces the stored entry with a copy of the argument, whatever the stored entry's
        /// status. An unknown ID is neither inserted nor announced, but it is still logged.
        /// </summary>
        public static void EditCondition(KnCondition condition)
        {
            bool found = false;
            lock (conditions)
            {
                if (conditions.ContainsKey(condition.conditionID))
                {
                    conditions[condition.conditionID] = condition.Copy();
                    found = true;
                }
            }
            long time = KnTimeHelper.ConvertDataTimeToLong(condition.conditionTriggerTime);
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 编辑条件单 -> ID：{0}，触发方式：{1}，录入时间：{2}，触发时间：{3}，状态：{4}，信息：{5}  |  账户：{6}，合约：{7}，方向：{8}，开平：{9}，投保：{10}，价格类型：{11}，价格：{12}，超点：{13}，手数：{14}  |  行情价格类型：{15}，连续次数：{16}，比较方式：{17}，参考值：{18}  |  待触发时间：{19}  |  撤单：{20}，撤单时间：{21}，重新下单：{22}，点位控制：{23}，点位：{24}", condition.conditionID, KnConditionEnumReflection.ReflectionTrigger(condition.conditionTrigger), condition.conditionTime, (time <= 0 ? "未触发" : condition.conditionTriggerTime.ToString()), KnConditionEnumReflection.ReflectionConditionStatus(condition.conditionStatus), condition.conditionStatusMessage, condition.ai_SubAccountID, condition.ai_InstrumentID, KnEnumReflection.ReflectionDirection(condition.ai_Direction), KnEnumReflection.ReflectionOffset(condition.ai_Offset), KnEnumReflection.ReflectionHedgeFlag(condition.ai_HedgeFlag), KnEnumReflection.ReflectionPriceType(condition.ai_PriceType), condition.ai_Price, condition.ai_OverPrice, condition.ai_Volume, condition.ti_mPriceType, condition.ti_Continuous, condition.ti_Judge, condition.ti_Value, condition.ti_Time, condition.fu_Cancel, condition.fu_CancelTime, condition.fu_AnewOrder, condition.fu_PointImpose, condition.fu_ImposeValue);
            if (found == true && OnReceiveEditCondition != null)
            {
                OnReceiveEditCondition(condition.Copy());
            }
        }

        /// <summary>
        /// Marks a WaitComplete entry as Remove and drops the market data subscription that
        /// AddCondition made for its instrument; the entry stays in the table. Entries in any other
        /// status are left alone, so a suspended entry must be unsuspended before it can be
        /// removed.
        /// </summary>
        public static void RemoveCondition(string conditionID)
        {
            bool found = false;
            KnCondition knCondition = null;
            lock (conditions)
            {
                if (conditions.ContainsKey(conditionID) && conditions[conditionID].conditionStatus == KnConditionStatus.WaitComplete)
                {
                    conditions[conditionID].conditionStatus = KnConditionStatus.Remove;
                    knCondition = conditions[conditionID].Copy();
                    found = true;
                    string instrumentID = knCondition.ai_InstrumentID;
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                }
            }
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 移除条件单 -> ID：{0}", conditionID);
            if (found == true && OnReceiveEditCondition != null)
            {
                OnReceiveEditCondition(knCondition);
            }
        }

        /// <summary>
        /// Applies RemoveCondition's rule to every WaitComplete entry at once, unsubscribing once
        /// per removed entry. It then raises the edit event for each copy after leaving the lock.
        /// </summary>
        public static void RemoveAllCondition()
        {
            List<KnCondition> removeConditions = new List<KnCondition>();
            lock (conditions)
            {
                foreach (KnCondition item in conditions.Values)
                {
                    if (item.conditionStatus != KnConditionStatus.WaitComplete)
                    {
                        continue;
                    }
                    item.conditionStatus = KnConditionStatus.Remove;
                    removeConditions.Add(item.Copy());
                    string instrumentID = item.ai_InstrumentID;
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                }
            }
            if (OnReceiveEditCondition == null)
            {
                return;
            }
            foreach (KnCondition item in removeConditions)
            {
                OnReceiveEditCondition(item);
            }
        }

        /// <summary>
        /// Starts an entry by hand, the same way the trigger threads do: Start runs on a copy, and
        /// the stored entry is then marked started, so neither thread nor a second call starts it
        /// again. A non-WaitComplete entry returns from inside the lock without logging, and an
        /// unknown ID is only logged.
        /// </summary>
        public static void ExecuteCondition(string conditionID)
        {
            bool flag = false;
            KnCondition condition = null;
            lock (conditions)
            {
                if (conditions.ContainsKey(conditionID))
                {
                    condition = conditions[conditionID];
                    if (condition.conditionStatus != KnConditionStatus.WaitComplete)
                    {
                        return;
                    }
                    if (condition.GetIsStarted() == false)
                    {
                        condition.Copy().Start();
                        condition.SetIsStarted();
                    }
                }
            }
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 执行条件单 -> ID：{0}", conditionID);
            if (flag == true && OnReceiveEditCondition != null)
            {
                EditCondition(condition);
            }
        }

        /// <summary>
        /// Feed callback that drops ticks while the trade day is changing or the trade login has
        /// not succeeded. Otherwise it only appends the tick to the queue under its lock, leaving
        /// evaluation to MarketTirgger.
        /// </summary>
        private static void KnReceiveData_OnReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            if (KnDataCenter.TradeDayIsChange == true || KnDataCenter.GetTradeLoginSuccessed() == false)
            {
                return;
            }
            lock (markets)
            {
                markets.Add(data);
            }
        }

        /// <summary>
        /// Once per second, fires every WaitComplete time-triggered entry whose ti_Time has been
        /// reached. The thread ends for good as soon as TradeDayIsChange is seen set.
        /// </summary>
        private static void TimeTrigger()
        {
            while (true)
            {
                Thread.Sleep(1000);
                if (KnDataCenter.TradeDayIsChange == true)
                {
                    return;
                }
                // ServerLocationTimeDiff milliseconds are added to local time, and ti_Time is
                // compared against this adjusted clock. Example: with ti_Time at 09:30:00, a now
                // value of 09:29:59.5 gives -0.5 seconds and is skipped, while 09:30:00.2 gives
                // 0.2 and fires.
                DateTime dtNow = DateTime.Now.AddMilliseconds(KnDataCenter.ServerLocationTimeDiff);
                lock (conditions)
                {
                    foreach (KnCondition item in conditions.Values)
                    {
                        if (item.conditionStatus != KnConditionStatus.WaitComplete)
                        {
                            continue;
                        }
                        if (item.conditionTrigger != KnTrigger.Time)
                        {
                            continue;
                        }
                        if ((dtNow - item.ti_Time).TotalSeconds < 0)
                        {
                            continue;
                        }
                        IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 时间到达执行条件单 -> ID：{0}", item.conditionID);
                        // The started flag on the stored entry limits Start, which runs on a copy,
                        // to once per entry.
                        if (item.GetIsStarted() == false)
                        {
                            item.Copy().Start();
                            item.SetIsStarted();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every 10 ms, takes all queued ticks and evaluates them against price-triggered entries.
        /// </summary>
        private static void MarketTirgger()
        {
            while (true)
            {
                Thread.Sleep(10);
                List<KNDtSrvMarketDataField> tempData = new List<KNDtSrvMarketDataField>();
                // The queue is emptied under its own lock, which is released before evaluation, so
                // the feed callback is not held up by the condition checks.
                lock (markets)
                {
                    markets.ForEach(i => tempData.Add(i));
                    markets.Clear();
                }
                // With an empty table the drained ticks are simply discarded.
                if (conditions.Count == 0)
                {
                    continue;
                }
                foreach (KNDtSrvMarketDataField item in tempData)
                {
                    // The condition lock is taken once per tick, so other callers can get in
                    // between ticks.
                    lock (conditions)
                    {
                        foreach (KnCondition subItem in conditions.Values)
                        {
                            if (subItem.ai_InstrumentID != item.szInstrumentID)
                            {
                                continue;
                            }
                            if (subItem.conditionStatus != KnConditionStatus.WaitComplete)
                            {
                                continue;
                            }
                            if (subItem.conditionTrigger != KnTrigger.Price)
                            {
                                continue;
                            }
                            //验证是否收到请求的合约
                            KNInstrumentField instrumentData = new KNInstrumentField();
                            // A tick for an instrument without loaded instrument info is skipped
                            // and does not change the match count.
                            if (KnDataCenter.GetInstrumentInfo(item.szInstrumentID, ref instrumentData) == false)
                            {
                                continue;
                            }
                            // A zero last price skips the tick, except for a combination
                            // instrument, whose tick passes this check.
                            if ((instrumentData.fieldType != KNInstrumentFieldType.Combination) && (KnFuncHelp.CheckDoubleZero(item.nLastPrice)))
                            {
                                continue;
                            }
                            //验证交易所状态
                            if (!KnDataCenter.GetExchangeStatusByProduct(instrumentData.szExchangeID, instrumentData.szProductID))
                            {
                                IxveZa.Write(IxveZaEnum.INFO, "条件单 因交易所状态而抛除行情 行情信息：交易所：{0} 品种：{1} 合约：{2} 更新时间：{3}", instrumentData.szExchangeID, instrumentData.szProductID, instrumentData.szInstrumentID, KnTimeHelper.StampToDateTime(item.szUpdateTime).ToString());
                                continue;
                            }
                            // basic stays 0 if ti_mPriceType is none of the three handled price
                            // types.
                            double basic = 0;
                            if (subItem.ti_mPriceType == KNTMarketPrice.AskPrice)
                            {
                                basic = item.AskPrice1;
                            }
                            else if (subItem.ti_mPriceType == KNTMarketPrice.BidPrice)
                            {
                                basic = item.BidPrice1;
                            }
                            else if (subItem.ti_mPriceType == KNTMarketPrice.LastPrice)
                            {
                                basic = item.nLastPrice;
                            }
                            // ContinuousCount counts consecutive qualifying ticks that match, and
                            // a tick that fails the comparison resets it to 0. Example with
                            // ti_Continuous 3: match, match, miss, match, match, match gives
                            // counts 1, 2, 0, 1, 2, 3, so the entry fires on the sixth tick.
                            if (KnFuncHelp.CompareDoubleInclusive(basic, subItem.ti_Value).Contains(subItem.ti_Judge))
                            {
                                subItem.ContinuousCount++;
                            }
                            else
                            {
                                subItem.ContinuousCount = 0;
                            }
                            // The test is equality, so it holds at the moment the count reaches
                            // ti_Continuous. Further matches keep raising the count, and the
                            // started flag stops any second Start.
                            if (subItem.ContinuousCount == subItem.ti_Continuous)
                            {
                                IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 行情满足条件执行条件单 -> ID：{0}", subItem.conditionID);
                                IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 条件单 {0} 触发点行情信息-> 最新价：{1}，买一价：{2}，卖一价：{3}", subItem.conditionID, item.nLastPrice, item.BidPrice1, item.AskPrice1);
                                if (subItem.GetIsStarted() == false)
                                {
                                    subItem.Copy().Start();
                                    subItem.SetIsStarted();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A market disconnect expires all pending entries through LoseEfficacyCondition.
        /// </summary>
        private static void KnReceiveData_OnReceiveMarketDisconnected()
        {
            LoseEfficacyCondition();
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 行情断开失效所有条件单。");
        }

        /// <summary>
        /// Forwards the given object to the trigger event unchanged, without copying it or taking
        /// the lock.
        /// </summary>
        public static void ConditionTirggerAction(KnCondition condition)
        {
            if (OnReceiveTriggerCondition != null)
            {
                OnReceiveTriggerCondition(condition);
            }
        }

        /// <summary>
        /// A trade disconnect has the same effect as a market disconnect.
        /// </summary>
        private static void KnReceiveData_OnReceiveTradeDisConnected()
        {
            LoseEfficacyCondition();
            IxveZa.Write(IxveZaEnum.INFO, "[ConditionCenter] 交易断开失效所有条件单。");
        }

        /// <summary>
        /// Turns every WaitComplete entry into LoseEfficacy and leaves entries in any other status
        /// untouched. Neither trigger thread fires an expired entry again. The edit event reports
        /// the copies after the lock is released.
        /// </summary>
        private static void LoseEfficacyCondition()
        {
            List<KnCondition> loseEfficacyConditions = new List<KnCondition>();
            lock (conditions)
            {
                foreach (KnCondition item in conditions.Values)
                {
                    if (item.conditionStatus != KnConditionStatus.WaitComplete)
                    {
                        continue;
                    }
                    item.conditionStatus = KnConditionStatus.LoseEfficacy;
                    loseEfficacyConditions.Add(item.Copy());
                }
            }
            if (OnReceiveEditCondition == null)
            {
                return;
            }
            foreach (KnCondition item in loseEfficacyConditions)
            {
                OnReceiveEditCondition(item);
            }
        }
    }
}
