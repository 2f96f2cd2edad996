using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.Entity;
using ElteRio.ISM;
using ElteRio.TradeApi;
using ElteRio.WebApi;
using IxveZa;
using KnVersion;

namespace ElteRio
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 全局数据中心，存储所有全局数据
    /// 保存共享数据和共享方法
    /// </summary>
    public static class KnDataCenter
    {
        /// <summary>
        /// Starts as true. It is changed only through SetCursorStatus and read only through
        /// GetCursorStatus, and neither method takes a lock.
        /// </summary>
        private static bool CursorStatus = true;

        #region 子账户资金

        public static void SetCursorStatus(bool status)
        {
            CursorStatus = status;
        }

        public static bool GetCursorStatus()
        {
            return CursorStatus;
        }

        /// <summary>
        /// Holds the latest fund snapshot per sub-account, keyed by the value GetSubAccountFundKey
        /// returns, which is subAccountID. The methods below lock on the dictionary itself. The
        /// field is public, so code that touches it directly bypasses that lock.
        /// </summary>
        public static Dictionary<string, KNTTradingAccountField> SubFundDetailInfo = new Dictionary<string, KNTTradingAccountField>();

        /// <summary>
        /// Insert-or-replace. A second call with the same key overwrites the earlier record, so
        /// each key holds only the most recent snapshot. A null key makes the Dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static void SetSubAccountFund(string key, KNTTradingAccountField fund)
        {
            lock (SubFundDetailInfo)
            {
                if (SubFundDetailInfo.ContainsKey(key))
                {
                    SubFundDetailInfo[key] = fund;
                }
                else
                {
                    SubFundDetailInfo.Add(key, fund);
                }
            }
        }

        public static string GetSubAccountFundKey(KNTTradingAccountField subAccountFund)
        {
            return subAccountFund.subAccountID;
        }

        /// <summary>
        /// When the key is missing, fund keeps whatever the caller passed in. Callers must test the
        /// return value rather than the contents of fund to tell a hit from a miss.
        /// </summary>
        public static bool GetSubAccountFund(string key, ref KNTTradingAccountField fund)
        {
            bool status = false;
            lock (SubFundDetailInfo)
            {
                if (SubFundDetailInfo.ContainsKey(key))
                {
                    fund = SubFundDetailInfo[key];
                    status = true;
                }
            }
            return status;
        }

        #endregion

        #region 登录成功标记

        /// <summary>
        /// Zero means no offset until the first SetTradeLoginField call computes one.
        /// </summary>
        public static long ServerLocationTimeDiff = 0;
        /// <summary>
        /// Set to true by SetTradeLoginField when a key logs in again with a different tradeDay.
        /// Nothing in this class sets it back to false.
        /// </summary>
        public static bool TradeDayIsChange = false;
        /// <summary>
        /// Raw tradeDay text of the most recent record passed to SetTradeLoginField. It is written
        /// before the lock is taken.
        /// </summary>
        public static string tradDay = string.Empty;

        /// <summary>
        /// A single global flag, kept separately from the per-account TradeLoginSuccessed
        /// dictionary. The two SetTradeLoginSuccessed overloads write to different stores and do
        /// not update each other.
        /// </summary>
        public static bool isTradeLoginSuccessed = false;

        /// <summary>
        /// 设置登录成功标记，成功或失败
        /// </summary>
        /// <param name="isSuccessed"></param>
        public static void SetTradeLoginSuccessed(bool isSuccessed)
        {
            isTradeLoginSuccessed = isSuccessed;
        }

        /// <summary>
        /// 获取登录成功标记
        /// </summary>
        /// <returns></returns>
        public static bool GetTradeLoginSuccessed()
        {
            return isTradeLoginSuccessed;
        }

        /// <summary>
        /// Per-account login flags. Keys appear only when set with a non-empty key. Unknown keys
        /// read as false through GetTradeLoginSuccessed(string).
        /// </summary>
        public static Dictionary<String, bool> TradeLoginSuccessed = new Dictionary<string, bool>();
        /// <summary>
        /// 设置所有登录交易账号的登录成功标记
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isSuccessed"></param>
        public static void SetTradeLoginSuccessed(string key, bool isSuccessed)
        {
            lock (TradeLoginSuccessed)
            {
                // A null or empty key resets every known account to false and ignores isSuccessed.
                // The keys are copied with ToList first so that the loop can write to the
                // dictionary. For example, {A:true, B:true} with key "" becomes {A:false,
                // B:false}, and no key is added.
                if (key == string.Empty || key == null)
                {
                    foreach (string k in TradeLoginSuccessed.Keys.ToList())
                    {
                        TradeLoginSuccessed[k] = false;
                    }
                }
                else if (TradeLoginSuccessed.ContainsKey(key))
                {
                    TradeLoginSuccessed[key] = isSuccessed;
                }
                else
                {
                    TradeLoginSuccessed.Add(key, isSuccessed);
                }
            }
        }

        /// <summary>
        /// 获取登录成功标记
        /// </summary>
        /// <returns></returns>
        public static bool GetTradeLoginSuccessed(string key)
        {
            // A null or empty key returns false before the lock is taken. A key that was never set
            // also returns false, so a miss and an explicit false look the same to the caller.
            if (key == string.Empty || key == null)
            {
                return false;
            }
            lock (TradeLoginSuccessed)
            {
                if (TradeLoginSuccessed.ContainsKey(key))
                {
                    return TradeLoginSuccessed[key];
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region 交易账户信息

        /// <summary>
        /// Login records keyed by subAccountID. Because SetTradeLoginField clears the dictionary
        /// before adding, it holds at most one entry after any call to that method.
        /// </summary>
        public static Dictionary<string, KNTTradeLoginField> TradeLoginField = new Dictionary<string, KNTTradeLoginField>();

        public static bool isConfirmSettlement = false;
        public static bool isQrySettlementConfirm = false;
        public static bool RspSettlementConfirm = false;

        /// <summary>
        /// 设置账户登录信息
        /// </summary>
        /// <param name="key">子加子账户编号</param>
        /// <param name="value">账户登录返回数据</param>
        public static void SetTradeLoginField(string key, KNTTradeLoginField value)
        {
            tradDay = value.tradeDay;
            // Expects tradeDay to be at least eight characters in yyyyMMdd form. It is rebuilt as
            // yyyy/MM/dd, and loginTime is appended after a space so that DateTime.TryParse can
            // read it. A shorter tradeDay makes Substring throw.
            string tmp = value.tradeDay.Substring(0, 4) + "/" + value.tradeDay.Substring(4, 2) + "/" + value.tradeDay.Substring(6, 2) + " " + value.loginTime;
            DateTime t = DateTime.Now;
            // On a failed parse, TryParse sets t to DateTime.MinValue, because an out argument is
            // always assigned. The DateTime.Now given to t above does not survive that case.
            DateTime.TryParse(tmp, out t);
            // This is server time minus local time, both in the units of
            // KnTimeHelper.ConvertDateTimeInt. A positive value means the server clock is ahead of
            // this machine. Every call overwrites it; the sub-account rename path restores the
            // previous value afterwards.
            ServerLocationTimeDiff = KnTimeHelper.ConvertDateTimeInt(t) - KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
            // The trade-day comparison must run before the Clear below, because Clear discards the
            // entry it compares against. A change is detected only when the same key logs in again
            // with a different tradeDay.
            // Locked like SetTradingSubAccountName, which writes a snapshot back from the status
            // thread: without it an older login could overwrite the one the trade thread sets.
            lock (TradeLoginField)
            {
                if (TradeLoginField.ContainsKey(key))
                {
                    if (TradeLoginField[key].tradeDay != value.tradeDay)
                    {
                        Console.WriteLine("交易日变更。");
                        TradeDayIsChange = true;
                    }
                }
                // After this step the dictionary holds only this key. A login under a different
                // sub-account replaces the previous account's record entirely.
                TradeLoginField.Clear();
                TradeLoginField.Add(key, value);
            }
        }

        /// <summary>
        /// 根据子账户ID获取账户登录信息
        /// </summary>
        /// <param name="key">子加子账户编号</param>
        /// <param name="tradeLogin">账户登录返回数据</param>
        public static bool GetTradeLoginField(string key, ref KNTTradeLoginField tradeLogin)
        {
            // Reads without the lock that the writers use. On a miss, tradeLogin is left as the
            // caller passed it.
            if (TradeLoginField.ContainsKey(key))
            {
                tradeLogin = TradeLoginField[key];
                return true;
            }
            return false;
        }

        /// <summary>
        /// 当前登录交易账户子账户名修改
        /// </summary>
        /// <param name="subAccountID">子加子账户编号</param>
        /// <param name="subAccountName">子账户名称</param>
        public static void SetTradingSubAccountName(string subAccountID, string subAccountName)
        {
            // The same thread enters the lock on TradeLoginField again inside SetTradeLoginField.
            // C# locks are re-entrant, so the nested call does not block. Values are collected
            // into tmp first because SetTradeLoginField clears and refills the dictionary, which
            // must not happen while its Keys are being enumerated.
            lock (TradeLoginField)
            {
                List<KNTTradeLoginField> tmp = new List<KNTTradeLoginField>();
                foreach (string key in TradeLoginField.Keys)
                {
                    KNTTradeLoginField value = TradeLoginField[key];
                    if (value.subAccountID == subAccountID)
                    {
                        value.subAccountName = subAccountName;
                    }
                    tmp.Add(value);
                }
                long timeDiff = ServerLocationTimeDiff;
                foreach (KNTTradeLoginField loginInfo in tmp)
                {
                    // The value goes back through SetTradeLoginField, so the rename also re-runs
                    // the trade-day check. ServerLocationTimeDiff is restored afterwards, since
                    // the stored loginTime no longer matches the current time.
                    SetTradeLoginField(GetTradeLoginInfoKey(loginInfo), loginInfo);
                }
                ServerLocationTimeDiff = timeDiff;
            }
        }

        /// <summary>
        /// 获取账户登录信息的Key
        /// </summary>
        /// <param name="loginInfo">账户登录返回数据</param>
        /// <returns>账户登录信息的Key</returns>
        public static string GetTradeLoginInfoKey(KNTTradeLoginField loginInfo)
        {
            // The key is the subAccountID alone. Every other TradeLoginField method looks records
            // up by this same value.
            return loginInfo.subAccountID;
        }

        /// <summary>
        /// 获取第一个登录账户Key
        /// </summary>
        /// <returns></returns>
        public static string GetFirstTradeLoginInfoKey()
        {
            // An empty string means no account has logged in, or the stored login was replaced by
            // nothing. Read under the lock SetTradeLoginField writes under.
            lock (TradeLoginField)
            {
                if (TradeLoginField.Count == 0)
                {
                    return "";
                }
                else
                {
                    // First() takes whichever entry enumerates first. Since SetTradeLoginField
                    // leaves at most one entry, that entry is the current login.
                    return TradeLoginField.First().Value.subAccountID;
                }
            }
        }

        public static void SetFirstTradeAccountType(KNTAccountType accountType)
        {
            // Only the single stored login is changed, and it is written back under its own key.
            // With no login, this call does nothing. Written under the lock GetFirstTradeLoginInfoKey
            // reads under, since that read enumerates the dictionary from other threads.
            lock (TradeLoginField)
            {
                if (TradeLoginField.Count != 0)
                {
                    // The record is read into a local variable, changed, and stored back under the
                    // same key. This way the change reaches the dictionary even if the record type
                    // is a value type.
                    KNTTradeLoginField login = TradeLoginField[TradeLoginField.First().Key];
                    login.accountType = accountType;
                    TradeLoginField[TradeLoginField.First().Key] = login;
                }
            }
        }

        #endregion

        #region 交易账户连接状态

        /// <summary>
        /// Connection flags per account key. Unknown keys read as false through
        /// GetAccountConnectStatus.
        /// </summary>
        public static Dictionary<string, bool> AccountConnectStatus = new Dictionary<string, bool>();

        public static void SetAccountConnectStatus(string key, bool value)
        {
            lock (AccountConnectStatus)
            {
                if (AccountConnectStatus.ContainsKey(key))
                {
                    AccountConnectStatus[key] = value;
                }
                else
                {
                    AccountConnectStatus.Add(key, value);
                }
            }

        }

        /// <summary>
        /// Changes only keys that already exist and adds none. The keys are copied to an array
        /// first so that the indexer writes in the loop do not interfere with enumeration.
        /// </summary>
        public static void SetAllAccountConnectStatus(bool value)
        {
            lock (AccountConnectStatus)
            {
                string[] keys = AccountConnectStatus.Keys.ToArray();
                for (int i = 0; i < keys.Length; i++)
                {
                    AccountConnectStatus[keys[i]] = value;
                }
            }
        }

        public static bool GetAccountConnectStatus(string key)
        {
            lock (AccountConnectStatus)
            {
                if (AccountConnectStatus.ContainsKey(key))
                {
                    return AccountConnectStatus[key];
                }
                return false;
            }
        }

        #endregion

        #region 下单记录

        /// <summary>
        /// Orders keyed by GetOrderFieldKey, which joins frontID, sessionID and requestID. Access
        /// here is under a lock on the dictionary.
        /// </summary>
        public static Dictionary<string, KNTOrderField> OrderField = new Dictionary<string, KNTOrderField>();

        public static void SetOrderField(string key, KNTOrderField order)
        {
            lock (OrderField)
            {
                if (OrderField.ContainsKey(key))
                {
                    OrderField[key] = order;
                }
                else
                {
                    OrderField.Add(key, order);
                }
            }
        }

        /// <summary>
        /// 报单记录修改
        /// </summary>
        /// <param name="subAccountID">子加子账户编号</param>
        /// <param name="subAccountName">子账户名称</param>
        public static void SetOrderSubAccountName(string subAccountID, string subAccountName)
        {
            // Follows the same two-pass pattern as SetTradingSubAccountName. Every order is
            // gathered under the lock, matching ones get the new name, and all are written back
            // through SetOrderField, whose nested lock is re-entrant.
            lock (OrderField)
            {
                List<KNTOrderField> tmp = new List<KNTOrderField>();
                foreach (string key in OrderField.Keys)
                {
                    KNTOrderField value = OrderField[key];
                    if (value.subAccountID == subAccountID)
                    {
                        value.subAccountName = subAccountName;
                    }
                    tmp.Add(value);
                }
                foreach (KNTOrderField order in tmp)
                {
                    // The key is rebuilt from the record, not taken from the entry it came from.
                    // An order replaces its old entry only if it was stored under the key
                    // GetOrderFieldKey produces.
                    SetOrderField(GetOrderFieldKey(order), order);
                }
            }
        }

        public static string GetOrderFieldKey(KNTOrderField order)
        {
            // The three numbers are turned into text and joined with no separator. For example,
            // frontID 1, sessionID 23 and requestID 4 give "1234".
            return order.frontID.ToString() + order.sessionID.ToString() + order.requestID.ToString();
        }

        /// <summary>
        /// 获取报单发送下标计数
        /// </summary>
        /// <returns></returns>
        public static int GetMaxOrderRequestID()
        {
            // Returns -1 when no orders are stored. Otherwise it returns the largest requestID
            // across all stored orders, whatever their front or session.
            int maxid = -1;
            lock (OrderField)
            {
                if (OrderField.Count > 0)
                {
                    maxid = OrderField.Values.Max(i => i.requestID);
                }
            }
            return maxid;
        }

        /// <summary>
        /// 报单状态判定
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public static bool DetectionOrderStatus(KNTOrderField order)
        {
            // True only for the four statuses in which an order is still open, partly traded or
            // untraded, whether queueing or not. Every other status, such as filled or cancelled,
            // returns false.
            if (order.orderStatus == KNTOrderStatus.PartTradedQueueing || order.orderStatus == KNTOrderStatus.PartTradedNotQueueing ||
                order.orderStatus == KNTOrderStatus.NoTradeQueueing || order.orderStatus == KNTOrderStatus.NoTradeNotQueueing)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据Key获取报单记录
        /// </summary>
        /// <param name="key">订单的Key</param>
        public static bool GetOrder(string key, ref KNTOrderField order)
        {
            bool status = false;
            lock (OrderField)
            {
                if (OrderField.ContainsKey(key))
                {
                    order = OrderField[key];
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Picks the key of the first order, in enumeration order, whose orderIndex equals the
        /// argument. Returns an empty string when none match. The filtering runs under the lock,
        /// and the choice is made on the copied list.
        /// </summary>
        public static string GetOrderKey(int orderindex)
        {
            List<string> orderids = new List<string>();
            lock (OrderField)
            {
                orderids = OrderField.Where(e => e.Value.orderIndex == orderindex).Select(e => e.Key).ToList();
            }
            string ids = string.Empty;
            if (orderids.Count != 0)
            {
                ids = orderids.First();
            }
            return ids;
        }

        /// <summary>
        /// Returns the orders on this instrument whose status passes DetectionOrderStatus. The
        /// result is a new list built under the lock, so callers can enumerate it freely.
        /// </summary>
        public static List<KNTOrderField> GetNotOrderByInstrumentId(string instrumentId)
        {
            List<KNTOrderField> orders = new List<KNTOrderField>();
            lock (OrderField)
            {
                orders = OrderField.Values.Where(i => i.instrumentID == instrumentId && DetectionOrderStatus(i)).ToList();
            }
            return orders;
        }

        #endregion

        #region 成交记录

        /// <summary>
        /// Trade details keyed by tradeID (see GetTradeDetailFieldKey), under a lock on the
        /// dictionary.
        /// </summary>
        public static Dictionary<string, KNTTradeField> TradeDetailField = new Dictionary<string, KNTTradeField>();

        public static void SetTradeDetailField(string key, KNTTradeField tradeDetail)
        {
            lock (TradeDetailField)
            {
                if (TradeDetailField.ContainsKey(key))
                {
                    TradeDetailField[key] = tradeDetail;
                }
                else
                {
                    TradeDetailField.Add(key, tradeDetail);
                }
            }
        }

        /// <summary>
        /// 成交记录修改
        /// </summary>
        /// <param name="subAccountID">子加子账户编号</param>
        /// <param name="subAccountName">子账户名称</param>
        public static void SetTradeDetailSubAccountName(string subAccountID, string subAccountName)
        {
            // Same two-pass rename as for orders. Records are collected under the lock and written
            // back through SetTradeDetailField under the key rebuilt from tradeID.
            lock (TradeDetailField)
            {
                List<KNTTradeField> tmp = new List<KNTTradeField>();
                foreach (string key in TradeDetailField.Keys)
                {
                    KNTTradeField value = TradeDetailField[key];
                    if (value.subAccountID == subAccountID)
                    {
                        value.subAccountName = subAccountName;
                    }
                    tmp.Add(value);
                }
                foreach (KNTTradeField trade in tmp)
                {
                    SetTradeDetailField(GetTradeDetailFieldKey(trade), trade);
                }
            }
        }

        public static string GetTradeDetailFieldKey(KNTTradeField trade)
        {
            return trade.tradeID;
        }

        /// <summary>
        /// Trade totals keyed by GetTradeTotalFieldKey. Unlike most sections, SetTradeTotalField
        /// takes no lock.
        /// </summary>
        public static Dictionary<string, KNTTradeTotalField> TradeTotalField = new Dictionary<string, KNTTradeTotalField>();
        public static void SetTradeTotalField(string key, KNTTradeTotalField tradeTotal)
        {
            if (TradeTotalField.ContainsKey(key))
            {
                TradeTotalField[key] = tradeTotal;
            }
            else
            {
                TradeTotalField.Add(key, tradeTotal);
            }
        }

        public static string GetTradeTotalFieldKey(KNTTradeTotalField tradeTotal)
        {
            // Five fields are joined by string concatenation with no separator. Each non-string
            // part is turned into text through its ToString.
            return tradeTotal.subAccountID + tradeTotal.instrumentID + tradeTotal.offsetFlag + tradeTotal.direction + tradeTotal.hedgeFlag;
        }

        #endregion

        #region 交易服务端发送的通知消息

        /// <summary>
        /// Notices are appended in arrival order. Duplicates are kept, and the list only shrinks
        /// through ClearNotice.
        /// </summary>
        public static List<KNTNoticeField> noticeList = new List<KNTNoticeField>();
        public static void SetNoticeField(KNTNoticeField data)
        {
            lock (noticeList)
            {
                noticeList.Add(data);
            }
        }

        public static List<KNTNoticeField> GetNoticeField()
        {
            // Copies the notices into a new list under the lock, so callers can enumerate the
            // result while other threads keep adding.
            List<KNTNoticeField> lstNotice = new List<KNTNoticeField>();
            lock (noticeList)
            {
                foreach (KNTNoticeField item in noticeList)
                {
                    lstNotice.Add(item);
                }
            }
            return lstNotice;
        }

        public static void ClearNotice()
        {
            lock (noticeList)
            {
                noticeList.Clear();
            }
        }

        #endregion

        #region 合约持仓汇总明细

        /// <summary>
        /// Aggregated positions keyed by GetPositionFieldKey. SetPositionField never stores a
        /// record whose tdPosition plus ydPosition is zero, so every stored entry has a non-zero
        /// total.
        /// </summary>
        public static Dictionary<string, KNTPositionTotalField> PositionField = new Dictionary<string, KNTPositionTotalField>();
        /// <summary>
        /// 设置持仓记录
        /// </summary>
        /// <param name="key">持仓记录的Key</param>
        /// <param name="position">持仓数据</param>
        public static void SetPositionField(string key, KNTPositionTotalField position)
        {
            lock (PositionField)
            {
                // There are four cases. An existing key with a zero new total is removed. An
                // existing key with a non-zero total is replaced, and a trace line is logged only
                // if the total changed. A new key with a zero total is ignored. A new key with a
                // non-zero total is added.
                if (PositionField.ContainsKey(key))
                {
                    if (position.tdPosition + position.ydPosition == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnDataCenter] 删除持仓记录 合约：{0} 持仓方向：{1} 投保：{2}", position.instrumentID, KnEnumReflection.ReflectionSide(position.side),
                        KnEnumReflection.ReflectionHedgeFlag(position.hedgeFlag));
                        PositionField.Remove(key);
                    }
                    else
                    {
                        // For example, stored td 2 and yd 1 give an old total of 3. New td 0 and
                        // yd 3 give a new total of 3. No change is logged, but the record is still
                        // replaced, so the td/yd split is updated.
                        int oldpo = PositionField[key].ydPosition + PositionField[key].tdPosition;
                        int newpo = position.ydPosition + position.tdPosition;
                        if (oldpo != newpo)
                        {
                            IxveZa.Write(IxveZaEnum.Trace, "[KnDataCenter] 持仓手数变化 合约：{0} 持仓方向：{1} 投保：{2} 之前持仓：{3} 改变之后持仓：{4}", position.instrumentID, KnEnumReflection.ReflectionSide(position.side),
                            KnEnumReflection.ReflectionHedgeFlag(position.hedgeFlag), oldpo, newpo);
                        }
                        PositionField[key] = position;
                    }
                }
                else
                {
                    if (position.tdPosition + position.ydPosition != 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnDataCenter] 新增持仓记录 合约:{0} 持仓方向：{1} 投保：{2} 持仓:{3} ", position.instrumentID, KnEnumReflection.ReflectionSide(position.side),
                            KnEnumReflection.ReflectionHedgeFlag(position.hedgeFlag), position.tdPosition + position.ydPosition);
                        PositionField.Add(key, position);
                    }
                }
            }
        }

        /// <summary>
        /// 持仓记录修改
        /// </summary>
        /// <param name="subAccountID">子加子账户编号</param>
        /// <param name="subAccountName">子账户名称</param>
        public static void SetPositionSubAccountName(string subAccountID, string subAccountName)
        {
            // Collects every position under the lock and renames the matching ones. Each is
            // written back through SetPositionField, which keeps every record because stored
            // totals are non-zero.
            lock (PositionField)
            {
                List<KNTPositionTotalField> tmp = new List<KNTPositionTotalField>();
                foreach (string key in PositionField.Keys)
                {
                    KNTPositionTotalField value = PositionField[key];
                    if (value.subAccountID == subAccountID)
                    {
                        value.subAccountName = subAccountName;
                    }
                    tmp.Add(value);
                }
                foreach (KNTPositionTotalField position in tmp)
                {
                    SetPositionField(GetPositionFieldKey(position), position);
                }
            }
        }

        public static bool GetPositionField(string key, ref KNTPositionTotalField position)
        {
            bool status = false;
            lock (PositionField)
            {
                if (PositionField.ContainsKey(key))
                {
                    position = PositionField[key];
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Copies the today and yesterday closable volumes. On a miss both are set to zero and
        /// false is returned, so a false result and two zero volumes can be told apart only by the
        /// return value.
        /// </summary>
        public static bool GetPositionCloseVolume(string key, out int tdVolume, out int ydVolume)
        {
            bool status = false;
            lock (PositionField)
            {
                if (PositionField.ContainsKey(key))
                {
                    tdVolume = PositionField[key].tdClosableVolume;
                    ydVolume = PositionField[key].ydClosableVolume;
                    status = true;
                }
                else
                {
                    tdVolume = 0;
                    ydVolume = 0;
                }
            }
            return status;
        }

        public static string GetPositionFieldKey(KNTPositionTotalField position)
        {
            // The lookup helpers below build this same string by hand from side.ToString() and
            // hedge.ToString(). String concatenation calls ToString, so the two forms match.
            return position.subAccountID + position.instrumentID + position.side.ToString() + position.hedgeFlag;
        }

        /// <summary>
        /// A linear scan that returns every stored record for the account and instrument, whatever
        /// its side and hedge flag.
        /// </summary>
        public static List<KNTPositionTotalField> GetPosition(string accountID, string instrumentID)
        {
            List<KNTPositionTotalField> list = new List<KNTPositionTotalField>();
            lock (PositionField)
            {
                foreach (KNTPositionTotalField item in PositionField.Values)
                {
                    if (item.instrumentID == instrumentID && item.subAccountID == accountID)
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public static bool GetPositionByAccountInstrument(string accountID, string instrumentID, ref KNTPositionTotalField position)
        {
            // Tries the Bull side first, then Bear, both with the Speculation hedge flag only. If
            // both exist, the Bull record is returned.
            string KeyBuy = accountID + instrumentID + KNTSide.Bull.ToString() + KNTHedgeFlag.Speculation.ToString();
            if (GetPositionField(KeyBuy, ref position))
            {
                return true;
            }
            string KeySell = accountID + instrumentID + KNTSide.Bear.ToString() + KNTHedgeFlag.Speculation.ToString();
            if (GetPositionField(KeySell, ref position))
            {
                return true;
            }
            return false;
        }

        public static bool GetPositionByAccountInstrument(string accountID, string instrumentID, KNTSide side, ref KNTPositionTotalField position)
        {
            string KeyBuy = accountID + instrumentID + side.ToString() + KNTHedgeFlag.Speculation.ToString();
            if (GetPositionField(KeyBuy, ref position))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With bSide true, only the given side is searched. Otherwise Bull is tried before Bear.
        /// With bHedge true, only the given hedge flag is tried. Otherwise Speculation, Arbitrage
        /// and Hedge are tried in that order. A found record with a zero total counts as not found.
        /// position may already be overwritten when false is returned.
        /// </summary>
        public static bool GetPositionBySideHedge(string accountID, string instrumentID, bool bSide, bool bHedge, KNTSide side, KNTHedgeFlag hedge, ref KNTPositionTotalField position)
        {
            if (bSide)
            {
                bool b = GetPositionByHedge(accountID, instrumentID, side, bHedge, hedge, ref position);
                if (b && (position.tdPosition + position.ydPosition) == 0)
                {
                    b = false;
                }
                return b;
            }
            // Bear is tried only if the Bull lookup returns false.
            if (GetPositionByHedge(accountID, instrumentID, KNTSide.Bull, bHedge, hedge, ref position))
            {
                if ((position.tdPosition + position.ydPosition) == 0)
                {
                    return false;
                }
                return true;
            }
            if (GetPositionByHedge(accountID, instrumentID, KNTSide.Bear, bHedge, hedge, ref position))
            {
                if ((position.tdPosition + position.ydPosition) == 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private static bool GetPositionByHedge(string accountID, string instrumentID, KNTSide side, bool bHedge, KNTHedgeFlag hedge, ref KNTPositionTotalField position)
        {
            if (bHedge)
            {
                string key = accountID + instrumentID + side.ToString() + hedge.ToString();
                if (GetPositionField(key, ref position))
                {
                    // A record found with a zero total stops the search and returns false. The
                    // later hedge flags in this branch are not tried.
                    if ((position.tdPosition + position.ydPosition) == 0)
                    {
                        return false;
                    }
                    return true;
                }
            }
            else
            {
                string key = accountID + instrumentID + side.ToString() + KNTHedgeFlag.Speculation.ToString();
                if (GetPositionField(key, ref position))
                {
                    if ((position.tdPosition + position.ydPosition) == 0)
                    {
                        return false;
                    }
                    return true;
                }

                key = accountID + instrumentID + side.ToString() + KNTHedgeFlag.Arbitrage.ToString();
                if (GetPositionField(key, ref position))
                {
                    if ((position.tdPosition + position.ydPosition) == 0)
                    {
                        return false;
                    }
                    return true;
                }

                key = accountID + instrumentID + side.ToString() + KNTHedgeFlag.Hedge.ToString();
                if (GetPositionField(key, ref position))
                {
                    if ((position.tdPosition + position.ydPosition) == 0)
                    {
                        return false;
                    }
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region 汇率

        /// <summary>
        /// Exchange rates keyed by the from-currency code followed by the to-currency code, for
        /// example "USD" and "CNY" give "USDCNY". Access takes no lock.
        /// </summary>
        public static Dictionary<string, KNTExchangeRateField> ExchangeRateField = new Dictionary<string, KNTExchangeRateField>();
        public static void SetExchangeRateField(string key, KNTExchangeRateField exchangeRate)
        {
            if (ExchangeRateField.ContainsKey(key))
            {
                ExchangeRateField[key] = exchangeRate;
            }
            else
            {
                ExchangeRateField.Add(key, exchangeRate);
            }
        }

        public static string GetExchangeRateFieldKey(KNTExchangeRateField exchangeRate)
        {
            return exchangeRate.fromCurrencyID + exchangeRate.toCurrencyID;
        }
        #endregion

        #region 交易所状态

        public static Dictionary<string, KNTExchangeStatusField> ExchangeStatusField = new Dictionary<string, KNTExchangeStatusField>();
        /// <summary>
        /// Keyed by exchangeID plus productID (see GetExchangeStatusFieldKey). Every call logs a
        /// warning line after the lock is released, whether or not the status changed.
        /// </summary>
        public static void SetExchangeStatusField(string key, KNTExchangeStatusField exchangeStatus)
        {
            lock (ExchangeStatusField)
            {
                if (ExchangeStatusField.ContainsKey(key))
                {
                    ExchangeStatusField[key] = exchangeStatus;
                }
                else
                {
                    ExchangeStatusField.Add(key, exchangeStatus);
                }
            }
            IxveZa.Write(IxveZaEnum.WARNING, "设置交易所状态 交易所：{0} 品种：{1} 合约：{2} 状态：{3}", exchangeStatus.exchangeID, exchangeStatus.productID, exchangeStatus.instrumentID, exchangeStatus.instrumentStatus);
        }
        /// <summary>
        /// Looks the instrument up in InstrumentInfo, then checks its exchange and product status.
        /// An unknown instrument returns false. A known instrument with no status record returns
        /// true.
        /// </summary>
        public static bool GetExchangeStatusByInstrument(string instrumentID)
        {
            KNInstrumentField instrumnt = new KNInstrumentField();
            if (GetInstrumentInfo(instrumentID, ref instrumnt))
            {
                return GetExchangeStatusByProduct(instrumnt.szExchangeID, instrumnt.szProductID);
            }
            return false;
        }
        /// <summary>
        /// With no recorded status for the exchange and product pair, the product is treated as
        /// tradable and true is returned.
        /// </summary>
        public static bool GetExchangeStatusByProduct(string exchangeID, string productID)
        {
            lock (ExchangeStatusField)
            {
                string key = exchangeID + productID;
                if (ExchangeStatusField.ContainsKey(key))
                {
                    return JudgeExchangeStatus(ExchangeStatusField[key]);
                }
                return true;
            }
        }
        public static string GetExchangeStatusFieldKey(KNTExchangeStatusField exchangeStatus)
        {
            return exchangeStatus.exchangeID + exchangeStatus.productID;
        }

        private static bool JudgeExchangeStatus(KNTExchangeStatusField exchangeStatus)
        {
            bool status = true;
            // 50 is the only instrumentStatus value treated as normal. Any other value logs a
            // warning and returns false.
            if (exchangeStatus.instrumentStatus != 50)
            {
                status = false;
                IxveZa.Write(IxveZaEnum.WARNING, "交易所状态异常 交易所：{0} 品种：{1} 状态：{2}", exchangeStatus.exchangeID, exchangeStatus.productID, exchangeStatus.instrumentStatus);
            }
            return status;
        }
        #endregion

        #region 监控线汇总数据

        /// <summary>
        /// Monitor-line summaries keyed by subAccountID, under a lock on the dictionary.
        /// </summary>
        public static Dictionary<string, KNTMonitorLineField> MonitorLineField = new Dictionary<string, KNTMonitorLineField>();
        public static void SetMonitorLineField(string key, KNTMonitorLineField monitorLine)
        {
            lock (MonitorLineField)
            {
                if (MonitorLineField.ContainsKey(key))
                {
                    MonitorLineField[key] = monitorLine;
                }
                else
                {
                    MonitorLineField.Add(key, monitorLine);
                }
            }
        }

        public static bool GetMonitorLine(string key, ref KNTMonitorLineField monitorLine)
        {
            bool result = false;
            lock (MonitorLineField)
            {
                if (MonitorLineField.ContainsKey(key))
                {
                    monitorLine = MonitorLineField[key];
                    result = true;
                }
            }
            return result;
        }

        public static string GetMonitorLineFieldKey(KNTMonitorLineField monitorLine)
        {
            return monitorLine.subAccountID;
        }

        #endregion

        #region 登录行情服务器成功标记

        public static bool MarketConnectStatus = false;
        public static string MarketServerName = string.Empty;
        public static string MarketServerAddress = string.Empty;
        /// <summary>
        /// Maps the text "&lt;resolved host&gt; &lt;port&gt;" to a server name. Both adding and
        /// lookup resolve the host through KnFuncHelp.DoMain2ip first, so a name and its resolved
        /// form lead to the same entry.
        /// </summary>
        private static Dictionary<string, string> MarketServerInfos = new Dictionary<string, string>();

        public static void AddMarketServerInfo(string host, int port, string serverName)
        {
            lock (MarketServerInfos)
            {
                // The host is resolved before the key is built. For a port of 9000, the key is the
                // resolved host, a space, then "9000".
                host = KnFuncHelp.DoMain2ip(host);
                string ip = host + " " + port;
                if (MarketServerInfos.ContainsKey(ip))
                {
                    MarketServerInfos[ip] = serverName;
                }
                else
                {
                    MarketServerInfos.Add(ip, serverName);
                }
            }
        }

        public static void ClearMarketServerInfos()
        {
            lock (MarketServerInfos)
            {
                MarketServerInfos.Clear();
            }
        }

        public static string GetMarketServerName(string host, int port)
        {
            // The host is resolved outside the lock, and the private overload then reads the
            // dictionary under it.
            host = KnFuncHelp.DoMain2ip(host);
            lock (MarketServerInfos)
            {
                return GetMarketServerName(host + " " + port);
            }
        }

        /// <summary>
        /// Must be called with the MarketServerInfos lock held. Returns an empty string when the
        /// key is not present.
        /// </summary>
        private static string GetMarketServerName(string ip)
        {
            if (!MarketServerInfos.ContainsKey(ip))
            {
                return string.Empty;
            }
            return MarketServerInfos[ip];
        }

        #endregion

        #region 交易所合约数据

        /// <summary>
        /// Exchanges keyed by szExchangeID. This whole reference-data section, including products
        /// and instruments, takes no locks. The GetAll methods return new list snapshots.
        /// </summary>
        public static Dictionary<string, KNDtSrvExchangeField> ExchangeInfo = new Dictionary<string, KNDtSrvExchangeField>();

        /// <summary>
        /// 取出所有交易所基础信息
        /// </summary>
        /// <returns></returns>
        public static List<KNDtSrvExchangeField> GetAllExchangeInfo()
        {
            return ExchangeInfo.Values.ToList();
        }

        /// <summary>
        /// 添加交易所基础信息
        /// </summary>
        /// <param name="data"></param>
        public static void AppendExchangeInfo(KNDtSrvExchangeField[] data)
        {
            foreach (KNDtSrvExchangeField exchange in data)
            {
                if (ExchangeInfo.ContainsKey(exchange.szExchangeID))
                {
                    ExchangeInfo[exchange.szExchangeID] = exchange;
                }
                else
                {
                    ExchangeInfo.Add(exchange.szExchangeID, exchange);
                }
            }
        }

        public static bool GetExchangeInfo(string key, ref KNDtSrvExchangeField data)
        {
            bool status = false;
            if (ExchangeInfo.ContainsKey(key))
            {
                data = ExchangeInfo[key];
                status = true;
            }
            return status;
        }

        public static Dictionary<string, KNDtSrvProductField> ProductInfo = new Dictionary<string, KNDtSrvProductField>();

        /// <summary>
        /// 取出商品基础信息
        /// </summary>
        /// <returns></returns>
        public static List<KNDtSrvProductField> GetAllProductInfo()
        {
            return ProductInfo.Values.ToList();
        }

        /// <summary>
        /// 添加交易所商品信息
        /// </summary>
        public static void AppendProductInfo(KNDtSrvProductField[] data)
        {
            // Products are keyed by GetProductInfoKey, which is szExchangeID plus szProductID.
            // Later entries with the same key replace earlier ones.
            foreach (KNDtSrvProductField product in data)
            {
                if (ProductInfo.ContainsKey(GetProductInfoKey(product)))
                {
                    ProductInfo[GetProductInfoKey(product)] = product;
                }
                else
                {
                    ProductInfo.Add(GetProductInfoKey(product), product);
                }
            }
        }
        public static bool GetProductInfo(string key, ref KNDtSrvProductField data)
        {
            bool status = false;
            if (ProductInfo.ContainsKey(key))
            {
                data = ProductInfo[key];
                status = true;
            }
            return status;
        }

        public static string GetProductInfoKey(KNDtSrvProductField data)
        {
            return data.szExchangeID + data.szProductID;
        }

        /// <summary>
        /// Becomes true the first time AppendInstrumentInfo sees a Combination instrument. Nothing
        /// in this class resets it.
        /// </summary>
        private static bool isHasCombination = false;

        /// <summary>
        /// Distinct exchange IDs that have at least one Combination instrument, in the order they
        /// were first seen by AppendInstrumentInfo.
        /// </summary>
        public static List<string> CombinationExchangeInfo = new List<string>();

        public static bool HasCombinationInstrument()
        {
            return isHasCombination;
        }

        /// <summary>
        /// Both SetInstrumentInfo and AppendInstrumentInfo key this dictionary by szInstrumentID
        /// alone.
        /// </summary>
        public static Dictionary<string, KNInstrumentField> InstrumentInfo = new Dictionary<string, KNInstrumentField>();

        /// <summary>
        /// Inserts or replaces a single instrument. Unlike AppendInstrumentInfo, it does not update
        /// the combination flag or CombinationExchangeInfo.
        /// </summary>
        public static void SetInstrumentInfo(KNInstrumentField data)
        {
            if (InstrumentInfo.ContainsKey(data.szInstrumentID))
            {
                InstrumentInfo[data.szInstrumentID] = data;
            }
            else
            {
                InstrumentInfo.Add(data.szInstrumentID, data);
            }
        }

        public static void AppendInstrumentInfo(KNInstrumentField[] data)
        {
            foreach (KNInstrumentField instrument in data)
            {
                if (InstrumentInfo.ContainsKey(instrument.szInstrumentID))
                {
                    InstrumentInfo[instrument.szInstrumentID] = instrument;
                }
                else
                {
                    InstrumentInfo.Add(instrument.szInstrumentID, instrument);
                }
                if (instrument.fieldType == KNInstrumentFieldType.Combination)
                {
                    isHasCombination = true;
                    if (!CombinationExchangeInfo.Contains(instrument.szExchangeID))
                    {
                        CombinationExchangeInfo.Add(instrument.szExchangeID);
                    }
                }
            }

        }
      
        /// <summary>
        /// Builds exchange, product and instrument IDs joined together. GetInstrumentInfo finds a
        /// record only with the key form used when storing, which in this class is szInstrumentID.
        /// </summary>
        public static string GetInstrumentInfoKey(KNInstrumentField data)
        {
            return data.szExchangeID + data.szProductID + data.szInstrumentID;
        }
        public static bool GetInstrumentInfo(string key, ref KNInstrumentField data)
        {
            bool status = false;
            if (InstrumentInfo.ContainsKey(key))
            {
                data = InstrumentInfo[key];
                status = true;
            }
            return status;
        }

        public static List<KNInstrumentField> GetInstrumentInfoByExchange(string exchangeID)
        {
            return InstrumentInfo.Values.Where(i => i.szExchangeID == exchangeID).ToList();
        }

        public static List<KNInstrumentField> GetInstrumentInfoByProduct(string productID)
        {
            return InstrumentInfo.Values.Where(i => i.szProductID == productID).ToList();
        }

        public static List<KNInstrumentField> GetInstrumentInfoByExchangeProduct(string exchangeID, string productID)
        {
            return InstrumentInfo.Values.Where(i => i.szExchangeID == exchangeID && i.szProductID == productID).ToList();
        }

        /// <summary>
        /// 取出所有组合合约信息
        /// </summary>
        /// <returns></returns>
        public static List<KNInstrumentField> GetCombinaInstrumentInfo()
        {
            return InstrumentInfo.Values.Where(i => i.fieldType == KNInstrumentFieldType.Combination).ToList();
        }

        public static List<KNInstrumentField> GetCombinaInstrumentInfoByExchange(string exchangeID)
        {
            return InstrumentInfo.Values.Where(i => i.szExchangeID == exchangeID && i.fieldType == KNInstrumentFieldType.Combination).ToList();
        }

        /// <summary>
        /// 取出所有合约的全局信息
        /// </summary>
        /// <returns></returns>
        public static List<KNInstrumentField> GetAllInstrumentInfo()
        {
            return InstrumentInfo.Values.ToList();
        }

        /// <summary>
        /// Each instrument is tested in two tiers. A case-insensitive substring hit on
        /// szInstrumentID adds it to idMatches. Otherwise a hit on the name, on the converted name,
        /// or on its upper-case initials adds it to nameMatches. Name matches are then filtered by
        /// CanSwitchToDetailInfo and appended after the ID matches. An empty str matches every ID,
        /// because Contains("") is true.
        /// </summary>
        public static List<KNInstrumentField> GetInstrumentByString(string str, string spell)
        {
            List<KNInstrumentField> idMatches = new List<KNInstrumentField>();
            List<KNInstrumentField> nameMatches = new List<KNInstrumentField>();
            foreach (KNInstrumentField knInstrumentField in KnDataCenter.InstrumentInfo.Values)
            {
                string spelledName = KnFuncHelp.ConvertChinase(knInstrumentField.szInstrumentName);
                List<char> charList = new List<char>();
                for (int index = 0; index < spelledName.Length; ++index)
                    charList.Add(spelledName[index]);
                string initials = string.Empty;
                foreach (char ch in charList)
                {
                    // initials collects only the upper-case characters of the converted name. It is
                    // compared against spell as given, with no case change.
                    if (char.IsUpper(ch))
                        initials += ch.ToString();
                }
                // spelledName is upper-cased but spell is not, so spell must already be upper case
                // for the spelled-name and initials tests to match.
                if (knInstrumentField.szInstrumentID.ToUpper().Contains(str.ToUpper()))
                    idMatches.Add(knInstrumentField);
                else if (knInstrumentField.szInstrumentName.ToUpper().Contains(str.ToUpper()) || spelledName.ToUpper().Contains(spell) || initials.Contains(spell))
                    nameMatches.Add(knInstrumentField);
            }
            // Only name matches are filtered by type. Combination instruments that match by ID
            // stay in the result.
            foreach (KNInstrumentField knInstrumentField in nameMatches)
            {
                if (!CanSwitchToDetailInfo(knInstrumentField.fieldType))
                    continue;
                idMatches.Add(knInstrumentField);
            }
            return idMatches;
        }
        #endregion

        #region 行情推送数据

        /// <summary>
        /// Latest market snapshot per szInstrumentID. A newer push for the same instrument
        /// overwrites the previous one.
        /// </summary>
        public static Dictionary<string, KNDtSrvMarketDataField> MarketDataInfo = new Dictionary<string, KNDtSrvMarketDataField>();

        public static void SetMarketDataInfo(KNDtSrvMarketDataField data)
        {
            lock (MarketDataInfo)
            {
                if (MarketDataInfo.ContainsKey(data.szInstrumentID))
                {
                    MarketDataInfo[data.szInstrumentID] = data;
                }
                else
                {
                    MarketDataInfo.Add(data.szInstrumentID, data);
                }
            }
        }
        public static bool GetMarketDataInfo(string key, ref KNDtSrvMarketDataField data)
        {
            bool status = false;
            lock (MarketDataInfo)
            {
                if (MarketDataInfo.ContainsKey(key))
                {
                    data = MarketDataInfo[key];
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Copies the values into a new list under the lock, so callers can enumerate it while
        /// pushes keep arriving.
        /// </summary>
        public static List<KNDtSrvMarketDataField> GetAllMarketDataInfo()
        {
            List<KNDtSrvMarketDataField> list = new List<KNDtSrvMarketDataField>();
            lock (MarketDataInfo)
            {
                list = MarketDataInfo.Values.ToList();
            }
            return list;
        }

        /// <summary>
        /// Latest depth snapshot per contractId, under a lock on the dictionary.
        /// </summary>
        public static Dictionary<string, KNMarketDepthField> DepthMarketInfo = new Dictionary<string, KNMarketDepthField>();

        public static void SetDepthMarketDataInfo(KNMarketDepthField data)
        {
            lock (DepthMarketInfo)
            {
                if (DepthMarketInfo.ContainsKey(data.contractId))
                {
                    DepthMarketInfo[data.contractId] = data;
                }
                else
                {
                    DepthMarketInfo.Add(data.contractId, data);
                }
            }
        }
        public static bool GetDepthMarketDataInfo(string key, ref KNMarketDepthField data)
        {
            bool status = false;
            lock (DepthMarketInfo)
            {
                if (DepthMarketInfo.ContainsKey(key))
                {
                    data = DepthMarketInfo[key];
                    status = true;
                }
            }
            return status;
        }

        #endregion

        #region K线及分笔推送

        /// <summary>
        /// 历史K线查询时间 主图及附图时间需一致  查询修改此处时间
        /// </summary>
        public static Dictionary<string, long> CandlestickQueryTime = new Dictionary<string, long>();
        /// <summary>
        /// Returns 0 for a key that has never been set or has been removed.
        /// </summary>
        public static long GetCandlestickQueryTime(string key)
        {
            long v = 0;
            lock (CandlestickQueryTime)
            {
                if (CandlestickQueryTime.ContainsKey(key)) v = CandlestickQueryTime[key];
            }
            return v;
        }
        public static void SetCandlestickQueryTime(string key, long value)
        {
            lock (CandlestickQueryTime)
            {
                if (CandlestickQueryTime.ContainsKey(key)) CandlestickQueryTime[key] = value;
                else CandlestickQueryTime.Add(key, value);
            }
        }

        public static void RemoveCandlestickQueryTime(string key)
        {
            lock (CandlestickQueryTime)
            {
                if (CandlestickQueryTime.ContainsKey(key))
                {
                    CandlestickQueryTime.Remove(key);
                }
            }
        }

        /// <summary>
        /// 历史K线查询时间是否为默认时间 主图及附图时间需一致  查询修改此处时间
        /// </summary>
        public static Dictionary<string, bool> CandlestickCallBackQueryFlag = new Dictionary<string, bool>();
        /// <summary>
        /// A missing key reads as true, the opposite default from most of the flag lookups in this
        /// class.
        /// </summary>
        public static bool GetCandlestickCallBackQueryFlag(string key)
        {
            bool v = true;
            lock (CandlestickCallBackQueryFlag)
            {
                if (CandlestickCallBackQueryFlag.ContainsKey(key)) v = CandlestickCallBackQueryFlag[key];
            }
            return v;
        }
        public static void SetCandlestickCallBackQueryFlag(string key, bool value)
        {
            lock (CandlestickCallBackQueryFlag)
            {
                if (CandlestickCallBackQueryFlag.ContainsKey(key)) CandlestickCallBackQueryFlag[key] = value;
                else CandlestickCallBackQueryFlag.Add(key, value);
            }
        }
        public static void RemoveCandlestickCallBackQueryFlag(string key)
        {
            lock (CandlestickCallBackQueryFlag)
            {
                if (CandlestickCallBackQueryFlag.ContainsKey(key))
                {
                    CandlestickCallBackQueryFlag.Remove(key);
                }
            }
        }

        /// <summary>
        /// 分时查询计时
        /// </summary>
        public static Dictionary<string, long> TickQueryTime = new Dictionary<string, long>();
        public static long GetTickQueryTime(string key)
        {
            long v = 0;
            lock (TickQueryTime)
            {
                if (TickQueryTime.ContainsKey(key)) v = TickQueryTime[key];
            }
            return v;
        }
        /// <summary>
        /// For an existing key, the stored time only moves forward. With 100 stored, a value of 90
        /// is ignored and 120 replaces it. A missing key accepts any value.
        /// </summary>
        public static void SetTickQueryTime(string key, long value)
        {
            lock (TickQueryTime)
            {
                if (TickQueryTime.ContainsKey(key))
                {
                    if (TickQueryTime[key] < value)
                    {
                        TickQueryTime[key] = value;
                    }
                }
                else
                {
                    TickQueryTime.Add(key, value);
                }
            }
        }

        /// <summary>
        /// 平仓线数据
        /// </summary>
        public static Dictionary<string, Dictionary<long, KnTickPerch>> TickPerchInfo = new Dictionary<string, Dictionary<long, KnTickPerch>>();

        /// <summary>
        /// volume and perch are zero and false on a miss. The return value tells whether the
        /// instrument and timeKey pair exists.
        /// </summary>
        public static bool GetTickPerch(string instrument, long timeKey, out int volume, out bool perch)
        {
            perch = false;
            volume = 0;
            bool result = false;
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument) && TickPerchInfo[instrument].ContainsKey(timeKey))
                {
                    perch = TickPerchInfo[instrument][timeKey].perch;
                    volume = TickPerchInfo[instrument][timeKey].volume;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the key just before timeKey in the inner dictionary's enumeration order, not in
        /// numeric order. With keys added as 10, 20, 30: asking for 30 gives 20 and true; asking
        /// for 10 gives false with thisTimeExists true; asking for 15 gives false and false.
        /// </summary>
        public static bool GetTickPerchBackTime(string instrument, long timeKey, out long backTimeKey, out bool thisTimeExists)
        {
            bool result = false;
            backTimeKey = 0;
            thisTimeExists = false;
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument) && TickPerchInfo[instrument].ContainsKey(timeKey))
                {
                    // Both IndexOf on the copied key list and ElementAt walk the keys, so the
                    // lookup costs time proportional to the number of stored times.
                    int index = TickPerchInfo[instrument].Keys.ToList().IndexOf(timeKey);
                    if (index == 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                        backTimeKey = TickPerchInfo[instrument].Keys.ElementAt(index - 1);
                    }
                    thisTimeExists = true;
                }
            }
            return result;
        }

        public static bool GetTickPerchThisTime(string instrument, long timeKey)
        {
            bool result = false;
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument) && TickPerchInfo[instrument].ContainsKey(timeKey))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing unless SetTickPerchInfo has already created the instrument's inner
        /// dictionary. An existing entry is changed in place, which compiles only because
        /// KnTickPerch is a reference type.
        /// </summary>
        public static void SetTickPerch(string instrument, long timeKey, int volume, bool perch)
        {
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument))
                {
                    if (TickPerchInfo[instrument].ContainsKey(timeKey))
                    {
                        TickPerchInfo[instrument][timeKey].volume = volume;
                        TickPerchInfo[instrument][timeKey].perch = perch;
                    }
                    else
                    {
                        KnTickPerch tickperch = new KnTickPerch();
                        tickperch.timeKey = timeKey;
                        tickperch.perch = perch;
                        tickperch.volume = volume;
                        TickPerchInfo[instrument].Add(timeKey, tickperch);
                    }
                }
            }
        }

        public static void RemoveInstrumentTickPerch(string instrument)
        {
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument))
                {
                    TickPerchInfo.Remove(instrument);
                }
            }
        }

        /// <summary>
        /// Returns true if the instrument already had an inner dictionary. Returns false when this
        /// call has just created an empty one.
        /// </summary>
        public static bool SetTickPerchInfo(string instrument)
        {
            bool result = false;
            lock (TickPerchInfo)
            {
                if (TickPerchInfo.ContainsKey(instrument))
                {
                    result = true;
                }
                else
                {
                    TickPerchInfo.Add(instrument, new Dictionary<long, KnTickPerch>());
                }
            }
            return result;
        }

        /// <summary>
        /// 成交
        /// </summary>
        public static Dictionary<string, List<KNDtSrvRtnTradeDetailField>> SrvTradeDetails = new Dictionary<string, List<KNDtSrvRtnTradeDetailField>>();

        /// <summary>
        /// Returns every stored trade for the instrument, as fresh copies, and an empty list unless
        /// the adjusted ID is subscribed for market data. Each copy's szInstrumentID is set to the
        /// ID the caller passed, not the adjusted one.
        /// </summary>
        public static List<KNDtSrvRtnTradeDetailField> GetSrvTradeDetailTopTen(string instrumentID)
        {
            List<KNDtSrvRtnTradeDetailField> list = new List<KNDtSrvRtnTradeDetailField>();
            string realInstrument = KnMsApi.AdjustInstrumentId(instrumentID);
            bool subscribed = false;
            subscribed = KnInstrumentSubcriptionManager.IsMarketDataSubscription(realInstrument);
            if (subscribed)
            {
                lock (SrvTradeDetails)
                {
                    if (SrvTradeDetails.ContainsKey(realInstrument))
                    {
                        foreach (KNDtSrvRtnTradeDetailField trade in SrvTradeDetails[realInstrument])
                        {
                            KNDtSrvRtnTradeDetailField t = new KNDtSrvRtnTradeDetailField();
                            t.cFlag = trade.cFlag;
                            t.dbPrice = trade.dbPrice;
                            t.lTime = trade.lTime;
                            t.nAddPosition = trade.nAddPosition;
                            t.nVolume = trade.nVolume;
                            t.szInstrumentID = instrumentID;
                            list.Add(t);
                        }
                    }
                }
            }
            return list;
        }

        #endregion

        #region 行情订阅合约维护

        public static List<string> SubMdInstrument = new List<string>();

        /// <summary>
        /// Per-owner sets of instrument IDs, keyed by Guid. Subscribe and unsubscribe calls are
        /// made according to what each owner's set holds.
        /// </summary>
        private static Dictionary<Guid, HashSet<string>> CommonInstrumentsList =
            new Dictionary<Guid, HashSet<string>>();

        /// <summary>
        /// Creates and registers an empty set on first use. Even methods that only read, such as
        /// ReleaseInstruments, leave an entry behind for a new Guid.
        /// </summary>
        private static HashSet<string> GetInstrumentList(Guid guid)
        {
            if (CommonInstrumentsList.ContainsKey(guid))
            {
                return CommonInstrumentsList[guid];
            }
            else
            {
                HashSet<string> list = new HashSet<string>();
                CommonInstrumentsList.Add(guid, list);
                return list;
            }
        }

        /// <summary>
        /// Subscribes only the first time this owner adds the ID, so repeated adds from the same
        /// owner make one Subcription call. Null or empty IDs are ignored.
        /// </summary>
        public static void AddTickInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                HashSet<string> list = GetInstrumentList(guid);
                if (!list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                    list.Add(instrumentID);
                }
            }
        }

        /// <summary>
        /// Unsubscribes only if this owner's set holds the ID, which keeps each owner's unsubscribe
        /// calls matched to its subscribe calls.
        /// </summary>
        public static void RemoveTickInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                HashSet<string> list = GetInstrumentList(guid);
                if (list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                    list.Remove(instrumentID);
                }
            }
        }

        /// <summary>
        /// 判断合约是否可退订
        /// </summary>
        /// <param name="instrument"></param>
        /// <returns></returns>
        public static bool CheckInstrumentUnsubable(string instrument)
        {
            if (string.IsNullOrEmpty(instrument))
            {
                return false;
            }

            // PositionInstruments holds adjusted IDs, so the argument is adjusted first and
            // callers may pass the unadjusted form.
            string realInstrument = KnMsApi.AdjustInstrumentId(instrument);
            if (PositionInstruments.Any(x => x.Value == realInstrument))
            {
                // 存在持仓不允许退订
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置行情盘口合约
        /// </summary>
        /// <param name="instrumentID"></param>
        public static void AddHandicapInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                // Unlike AddTickInstrument, this subscribes on every call even when the owner's
                // set already holds the ID. The set itself keeps only one copy.
                HashSet<string> list = GetInstrumentList(guid);
                KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                list.Add(instrumentID);
            }
        }

        public static void RemoveHandicapInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                // Unsubscribes on every call, whether or not the owner's set holds the ID.
                HashSet<string> list = GetInstrumentList(guid);
                KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                list.Remove(instrumentID);
            }
        }

        public static void AddCandlestickInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {

                HashSet<string> list = GetInstrumentList(guid);
                if (!list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                    list.Add(instrumentID);
                }
            }
        }

        public static void RemoveCandlestickInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {

                HashSet<string> list = GetInstrumentList(guid);
                if (list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                    list.Remove(instrumentID);
                }
            }
        }

        private static string InsertOrderInstrument = string.Empty;
        /// <summary>
        /// 设置报单合约
        /// </summary>
        /// <param name="instrumentID"></param>
        public static void SetInsertOrderInstrument(string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                // The previous instrument is unsubscribed before the new one is subscribed. On the
                // first call the previous value is the empty string, and that is what
                // UnSubcription receives.
                KnInstrumentSubcriptionManager.UnSubcription(InsertOrderInstrument, SubcriptionType.MarketData);
                KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                InsertOrderInstrument = instrumentID;
            }
        }
        
        /// <summary>
        /// Market-list instruments tracked without an owner Guid. Each ID is subscribed once while
        /// it stays in the list.
        /// </summary>
        private static List<string> MarketInstrumets = new List<string>();

        public static void AddMarketInstrument(string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                if (!MarketInstrumets.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                    MarketInstrumets.Add(instrumentID);
                }
            }
        }

        public static void RemoveMarketInstrument(string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                if (MarketInstrumets.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                    MarketInstrumets.Remove(instrumentID);
                }
            }
        }

        /// <summary>
        /// Unsubscribes every listed ID, then empties the list, so a later AddMarketInstrument
        /// subscribes again.
        /// </summary>
        public static void ClearMarketInstrument()
        {
            foreach (string item in MarketInstrumets)
            {
                KnInstrumentSubcriptionManager.UnSubcription(item, SubcriptionType.MarketData);
            }
            MarketInstrumets.Clear();
        }

        /// <summary>
        /// With subcription false, the ID is recorded without subscribing. RemoveOptionalInstrument
        /// and ClearOptionalInstrument still unsubscribe it.
        /// </summary>
        public static void AddOptionalInstrument(Guid guid, string instrumentID, bool subcription)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }

            else
            {
                HashSet<string> list = GetInstrumentList(guid);
                if (!list.Contains(instrumentID))
                {
                    if (subcription)
                    {
                        KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                    }
                    list.Add(instrumentID);
                }
            }
        }

        public static void RemoveOptionalInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                HashSet<string> list = GetInstrumentList(guid);
                if (list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.UnSubcription(instrumentID, SubcriptionType.MarketData);
                    list.Remove(instrumentID);
                }
            }
        }

        public static void ClearOptionalInstrument(Guid guid)
        {
            // Unsubscribes each ID, removes the owner's entry, then clears the set it held.
            HashSet<string> list = GetInstrumentList(guid);
            foreach (string item in list)
            {
                KnInstrumentSubcriptionManager.UnSubcription(item, SubcriptionType.MarketData);
            }
            CommonInstrumentsList.Remove(guid);
            list.Clear();
        }

        /// <summary>
        /// 窗体释放的时候合约的退订
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="clear"></param>
        public static void ReleaseInstruments(Guid guid, bool clear)
        {
            // Unsubscribes everything the owner holds. With clear false, the IDs stay recorded so
            // AddRefInstrumentsl can subscribe them again for the same Guid.
            HashSet<string> list = GetInstrumentList(guid);
            foreach (string item in list)
            {
                KnInstrumentSubcriptionManager.UnSubcription(item, SubcriptionType.MarketData);
            }

            if (clear)
            {
                list.Clear();
            }

        }
        /// <summary>
        /// Subscribes every ID recorded for the owner. This pairs with ReleaseInstruments called
        /// with clear false.
        /// </summary>
        public static void AddRefInstrumentsl(Guid guid)
        {
            HashSet<string> list = GetInstrumentList(guid);
            foreach (string item in list)
            {
                KnInstrumentSubcriptionManager.Subcription(item, SubcriptionType.MarketData);
            }
        }
        public static void AddInstrument(Guid guid, string instrumentID)
        {
            if (instrumentID == null || instrumentID == string.Empty) {  }
            else
            {
                HashSet<string> list = GetInstrumentList(guid);
                if (!list.Contains(instrumentID))
                {
                    KnInstrumentSubcriptionManager.Subcription(instrumentID, SubcriptionType.MarketData);
                    list.Add(instrumentID);
                }
            }
        }

        public static void RemoveInstrument(Guid guid, string instrumentID)
        {
            // instrumentID is not used. Every ID the owner holds is unsubscribed and the set is
            // emptied.
            HashSet<string> list = GetInstrumentList(guid);
            foreach (string item in list)
            {
                KnInstrumentSubcriptionManager.UnSubcription(item, SubcriptionType.MarketData);
            }

            list.Clear();
        }

        /// <summary>
        /// Maps a caller-chosen key to the adjusted instrument ID it subscribed, so removal
        /// unsubscribes the same ID.
        /// </summary>
        private static Dictionary<string, string> PositionInstruments = new Dictionary<string, string>();

        /// <summary>
        /// Returns false only for a null or empty ID. An existing key returns true without
        /// subscribing again. Two different keys for one instrument each subscribe once.
        /// </summary>
        public static bool AddPositionInstrument(string key, string instrumentID)
        {
            if (string.IsNullOrEmpty(instrumentID))
            {
                return false;
            }

            if (!PositionInstruments.ContainsKey(key))
            {
                string realInstrument = KnMsApi.AdjustInstrumentId(instrumentID);
                KnInstrumentSubcriptionManager.Subcription(realInstrument, SubcriptionType.MarketData);
                PositionInstruments.Add(key, realInstrument);
            }
            return true;
        }

        public static bool RemovePositionInstrument(string key, string instrumentID)
        {
            // instrumentID is only checked for null or empty. The ID that is unsubscribed is the
            // one stored under the key.
            if (string.IsNullOrEmpty(instrumentID))
            {
                return false;
            }
            if (PositionInstruments.ContainsKey(key))
            {
                string realInstrument = PositionInstruments[key];
                PositionInstruments.Remove(key);
                // UnSubcription receives the adjusted ID stored for the key, matching the
                // subscription made in AddPositionInstrument.
                KnInstrumentSubcriptionManager.UnSubcription(realInstrument, SubcriptionType.MarketData);
            }
            return true;
        }

        /// <summary>
        /// 重订阅缺失订阅的合约
        /// </summary>
        public static void DiffSubscription()
        {
        }

        /// <summary>
        /// 重订阅缺失订阅的合约没有引用计数
        /// </summary>
        public static void ResultSubscriptionNoRef()
        {
            KnInstrumentSubcriptionManager.ReSubcriptionNoAddRef();
        }
        #endregion

        #region 系统配置

        public static KnAppConfig AppConfig = new KnAppConfig();
        public static KnIndividualConfig IndividualConfig = new KnIndividualConfig();
        public static KnSystemParams sysConfig = new KnSystemParams();
        public static KnVersionResult version = null;
        public static string DecryptString = "PRODUCT_KEY_PLACEHOLDER";

        #endregion

        #region 图片资源

        public static Dictionary<string, Image> ImageMap = new Dictionary<string, Image>();

        /// <summary>
        /// A missing name returns a new 1×1 Bitmap on every call, and that bitmap is not stored in
        /// the map.
        /// </summary>
        public static Image GetImageMap(string imageName)
        {
            if (!ImageMap.ContainsKey(imageName))
            {
                return new Bitmap(1, 1);
            }
            return ImageMap[imageName];
        }

        public static void AddImageMap(string imageName, Image image)
        {
            if (ImageMap.ContainsKey(imageName))
            {
                ImageMap[imageName] = image;
            }
            else
                ImageMap.Add(imageName, image);
        }


        #endregion

        #region 最近操作记录

        /// <summary>
        /// 操作记录最多存储20个
        /// </summary>
        private static List<KnOperRecord> OperRecord = new List<KnOperRecord>();

        /// <summary>
        /// Keeps at most the last 20 records. Adding a 21st removes the oldest one.
        /// </summary>
        public static void AddOperRecord(KnAdapter adapter, KnOperMessage operMessage, object[] allParams)
        {

            KnOperRecord tmp = new KnOperRecord();
            tmp.adapter = adapter;
            tmp.operMessage = operMessage;
            tmp.allParams = allParams;

            OperRecord.Add(tmp);
            if (OperRecord.Count > 20)
            {
                OperRecord.RemoveAt(0);
            }
        }

        /// <summary>
        /// Removes the newest record and replays it. For the tab adapter with a non-empty first
        /// parameter, all tabs are deselected, then the recorded tab is selected. The record needs
        /// at least one parameter, and two for the tab case. A first parameter of "Market" or
        /// "Optional" then clears the whole history.
        /// </summary>
        public static void ReturnOperRecord()
        {
            if (OperRecord.Count == 0) return;
            KnOperRecord order = OperRecord.Last();
            if (order.adapter == KnAdapter.ADAPTERTAB && order.allParams[0].ToString() != string.Empty)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETALLTABSELECTED, false);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, order.allParams[0],order.allParams[1],false);
            }

            OperRecord.Remove(order);
            if(order.allParams[0].ToString() == "Market" || order.allParams[0].ToString() == "Optional")
            {
                OperRecord.Clear();
            }
        }


        public static void ClearOperRecord()
        {
            OperRecord.Clear();
        }

        #endregion

        #region 预执行合约

        /// <summary>
        /// Instrument ID per key. GetEnvironmentIns returns an empty string for a missing key.
        /// </summary>
        private static Dictionary<string, string> EnvironmentIns = new Dictionary<string, string>();

        public static void SetEnvironmentIns(string key, string value)
        {
            if (EnvironmentIns.ContainsKey(key))
            {
                EnvironmentIns[key] = value;
            }
            else
            {
                EnvironmentIns.Add(key, value);
            }
        }

        public static string GetEnvironmentIns(string key)
        {
            if (EnvironmentIns.ContainsKey(key))
            {
                return EnvironmentIns[key];
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the stored instrument for the key if there is one. Otherwise it moves the adapter
        /// to row 0 and reads the selected row back. The chosen ID is then sent to the order-insert
        /// adapter with fixed defaults: buy, open, speculation, price 0, the optional panels
        /// hidden, and "Market" as the source.
        /// </summary>
        public static void SizerChangeSetInstrument(string key, KnAdapter adapter)
        {
            string instrumentID = GetEnvironmentIns(key);
            if (instrumentID != string.Empty)
            {
                KnAdapters.SendMessage(adapter, KnOperMessage.CUTMARKETINSTRUMENT, instrumentID);
            }
            else
            {
                KnAdapters.SendMessage(adapter, KnOperMessage.CUTMARKETROW0);
                // The selected row is converted with ToString, so a null result from GetAssignData
                // throws here.
                instrumentID = KnAdapters.GetAssignData(adapter, KnOperMessage.GETSELECTEDROW, null).ToString();
            }

            KNTDirection direction = KNTDirection.Buy;
            bool IsMarketVisible = false;
            bool IsInstrumentVisible = false;
            bool IsCancelVisible = false;
            double price = 0;
            KNTOffset offset = KNTOffset.Open;

            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT, instrumentID, IsInstrumentVisible, IsMarketVisible,
                                    false, IsCancelVisible, offset, direction, KNTHedgeFlag.Speculation, price, "Market");
        }

        #endregion

        #region 窗体风格

        /// <summary>
        /// Stays null until GetFormSkin loads a file, and SaveFormSkin writes whatever this holds.
        /// </summary>
        public static KnFormStyle KnFormSkin = null;
        public static KnFormStyle KnDefaultSkin = new KnFormStyle();

        /// <summary>
        /// When the path fails verification, KnDefaultSkin is reset and KnFormSkin keeps its
        /// previous value.
        /// </summary>
        public static void GetFormSkin(string filePath)
        {
            if (!KnFileHelper.VerifyFilePath(filePath))
            {
                KnDefaultSkin = new KnFormStyle();
                return;
            }
            KnFormSkin = KnFileHelper.XmlDeserializeFromFile<KnFormStyle>(filePath);
        }

        public static void SaveFormSkin(string filePath)
        {
            KnFileHelper.XmlSerializeToFile(KnFormSkin, filePath);
        }

        public static void GetDefaultSkin(string filePath)
        {
            if (!KnFileHelper.VerifyFilePath(filePath))
            {
                KnDefaultSkin = new KnFormStyle();
                return;
            }
            KnDefaultSkin = KnFileHelper.XmlDeserializeFromFile<KnFormStyle>(filePath);
        }
        #endregion

        #region 共享内存开关

        public static IntPtr MemoryExchange = IntPtr.Zero;

        #endregion

        #region 多级标签

        /// <summary>
        /// Adds each tag to tempList in first-seen order. It skips the "国内" and "国际" labels, empty
        /// strings and tags already present.
        /// </summary>
        private static void ListAddArray(ref List<string> tempList, string[] tags)
        {
            foreach (string tag in tags)
            {
                if (tag == "国内" || tag == "国际")
                {
                    continue;
                }
                if (tag == string.Empty)
                {
                    continue;
                }
                if (tempList.Contains(tag))
                {
                    continue;
                }
                tempList.Add(tag);
            }
        }

        /// <summary>
        /// Returns an empty list when the exchange is not in ExchangeInfo, even if products with
        /// that exchange ID exist.
        /// </summary>
        public static List<KNDtSrvProductField> GetProductsByExchangeId(string exchangeId)
        {
            if (!ExchangeInfo.ContainsKey(exchangeId))
            {
                return new List<KNDtSrvProductField>();
            }
            List<KNDtSrvProductField> list = new List<KNDtSrvProductField>();
            foreach (KeyValuePair<string, KNDtSrvProductField> item in ProductInfo)
            {
                if (item.Value.szExchangeID != exchangeId)
                {
                    continue;
                }
                list.Add(item.Value);
            }
            return list;
        }

        /// <summary>
        /// Each product's tag is split on commas and merged through ListAddArray. Products with an
        /// empty tag are skipped, and a non-empty tag is expected for the rest.
        /// </summary>
        public static List<string> GetProductTagsByExchangeId(string exchangeId)
        {
            if (!ExchangeInfo.ContainsKey(exchangeId))
            {
                return new List<string>();
            }
            List<string> list = new List<string>();
            string[] tags;
            foreach (KeyValuePair<string, KNDtSrvProductField> item in ProductInfo)
            {
                if (item.Value.szExchangeID != exchangeId)
                {
                    continue;
                }
                if ("" == item.Value.tag)
                {
                    continue;
                }
                tags = item.Value.tag.Split(',');
                ListAddArray(ref list, tags);
            }
            return list;
        }

        /// <summary>
        /// Unlike the product version, null tags are skipped and the two region labels are kept.
        /// For example, the tag "a,,b" adds "a" and "b".
        /// </summary>
        public static List<string> GetIntstumentTagsByExchangeId(string exchangeId)
        {
            List<string> result;
            if (!ExchangeInfo.ContainsKey(exchangeId))
            {
                result = new List<string>();
            }
            else
            {
                List<string> tags = new List<string>();
                List<KNInstrumentField> instruments = GetInstrumentInfoByExchange(exchangeId);
                foreach (string str in instruments.Select(a => a.tag).ToList<string>())
                {
                    if(str  == null)
                    {
                        continue;
                    }
                    string[] parts = str.Split(',');
                    foreach (string tag in parts)
                    {
                        if (!tags.Contains(tag) && !(tag == string.Empty))
                        {
                            tags.Add(tag);
                        }
                    }
                }
                result = tags;
            }
            return result;
        }

        /// <summary>
        /// Selects products on the exchange whose comma-split tag contains productTag exactly, then
        /// gathers their instruments without duplicates. Every product's tag must be non-null here,
        /// since it is split before the exchange test.
        /// </summary>
        public static List<KNInstrumentField> GetInstrumentByProductTag(string exchangeID, string productTag)
        {
            List<KNInstrumentField> list = new List<KNInstrumentField>();
            foreach (KNDtSrvProductField product in from a in ProductInfo
                                                  where a.Value.tag.Split(',').Contains(productTag) && a.Value.szExchangeID == exchangeID
                                                  select a.Value)
            {
                foreach (KNInstrumentField item in GetInstrumentInfoByExchangeProduct(exchangeID, product.szProductID))
                {
                    if (!list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Instruments with a null tag are skipped before splitting. Duplicates are removed by
        /// list.Contains, which compares with Equals.
        /// </summary>
        public static List<KNInstrumentField> GetInstrumentByInstrumentTag(string exchangeID, string instrumentTag)
        {
            List<KNInstrumentField> list = new List<KNInstrumentField>();
            foreach (KNInstrumentField item in from a in InstrumentInfo
                                               where a.Value.tag != null && a.Value.tag.Split(',').Contains(instrumentTag) && a.Value.szExchangeID == exchangeID
                                               select a.Value)
            {
                if (!list.Contains(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        #endregion

        #region MessageBox窗体风格

        private static KnMessageBoxStyle MessageBoxStyle = new KnMessageBoxStyle();

        public static void SetMessageBoxStyle(KnMessageBoxStyle style)
        {
            MessageBoxStyle = style;
        }

        public static KnMessageBoxStyle GetMessageBoxStyle()
        {
            return MessageBoxStyle;
        }

        #endregion

        #region jsonHost地址缓存

        /// <summary>
        /// The address used as the key into jsonResult.configServer for both update and lookup.
        /// </summary>
        public static string TradeConnectAdress = string.Empty;

        public static ConfigServerWithTradeAddress jsonResult = null;

        /// <summary>
        /// An empty TradeConnectAdress only logs a warning and stores nothing. Otherwise the result
        /// is inserted or replaced. LoadJsonHostBuffer must have run first so that jsonResult is
        /// not null.
        /// </summary>
        public static void UpdateJsonHost(ConfigServerResult result)
        {
            if (TradeConnectAdress == string.Empty)
            {
                IxveZa.Write(IxveZaEnum.WARNING, "[KnDataCenter] UpdateJsonHost TradeConnectAdress为空");
            }
            else if (jsonResult.configServer.ContainsKey(TradeConnectAdress))
            {
                jsonResult.configServer[TradeConnectAdress] = result;
            }
            else
            {
                jsonResult.configServer.Add(TradeConnectAdress, result);
            }
        }

        /// <summary>
        /// Returns null when nothing is cached for the current address. Like UpdateJsonHost, it
        /// needs jsonResult to be loaded.
        /// </summary>
        public static ConfigServerResult GetJsonHost()
        {
            if (jsonResult.configServer.ContainsKey(TradeConnectAdress))
            {
                return jsonResult.configServer[TradeConnectAdress];
            }
            return null;
        }

        /// <summary>
        /// A relative path, resolved against the process's current directory.
        /// </summary>
        private static string JsonHostFilePath = "./DataConfig/JsonHostResult.dat";

        /// <summary>
        /// If the file is missing or cannot be loaded into an object, a new empty instance is used,
        /// so jsonResult is not null after this call.
        /// </summary>
        public static void LoadJsonHostBuffer()
        {
            if (System.IO.File.Exists(JsonHostFilePath))
            {
                jsonResult = KnDealBinaryFile.LoadBinaryFile<ConfigServerWithTradeAddress>(KnDataCenter.JsonHostFilePath);
            }
            if (jsonResult == null)
            {
                jsonResult = new ConfigServerWithTradeAddress();
            }
        }

        /// <summary>
        /// Does nothing before LoadJsonHostBuffer has set jsonResult.
        /// </summary>
        public static void SaveJsonHostBuffer()
        {
            if (jsonResult == null)
                return;
            KnDealBinaryFile.SaveBinaryFile<ConfigServerWithTradeAddress>(jsonResult, JsonHostFilePath);
        }

        #endregion

        #region 合约类型

        /// <summary>
        /// 判断是够为交易权限合约
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool JudgeTradeAuthority(KNInstrumentFieldType type)
        {
            // Normal and Continuous instruments return true. Dominant, Combination and any
            // unlisted type return false.
            switch (type)
            {
                case KNInstrumentFieldType.Normal:
                    return true;
                case KNInstrumentFieldType.Continuous:
                    return true;
                case KNInstrumentFieldType.Dominant:
                    return false;
                case KNInstrumentFieldType.Combination:
                    return false;
            }
            return false;
        }

        public static bool CanSwitchToDetailInfo(KNInstrumentFieldType type)
        {
            // Only Combination and unlisted types return false. GetInstrumentByString uses this
            // test to filter its name matches.
            switch (type)
            {
                case KNInstrumentFieldType.Normal:
                    return true;
                case KNInstrumentFieldType.Continuous:
                    return true;
                case KNInstrumentFieldType.Dominant:
                    return true;
                case KNInstrumentFieldType.Combination:
                    return false;
            }
            return false;
        }

        public static string ReflectionInstrumentType(KNInstrumentFieldType type)
        {
            // Returns the Chinese display name for each listed type, and an empty string for any
            // other value.
            switch (type)
            {
                case KNInstrumentFieldType.Normal:
                    return "普通合约";
                case KNInstrumentFieldType.Continuous:
                    return "月份连续合约";
                case KNInstrumentFieldType.Dominant:
                    return "主力连续合约";
                case KNInstrumentFieldType.Combination:
                    return "组合合约";
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
