/*
 * Keeps stop-loss and take-profit items in memory and fires them from market quotes. Items are
 * keyed first by a group key built from account, instrument, side and hedge flag, and then by item
 * ID. The quote handler only appends to a queue; a background thread started by
 * StartRiskControlCenter drains it every 10 ms, counts consecutive hits against each Available
 * item, calls Start on triggered items and trails floating stops. Trade fills can create items
 * from auto-settings, position reports trim item volumes, and mutators recompute the group's
 * nearest prices and raise OnRiskLatelyChange. Parameters and auto-settings load from XML at
 * start, items load at the first successful login, and all three are written back on destroy;
 * handlers do nothing until SetRiskCenterRuning(true).
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.TradeApi;
using IxveZa;
using KNPlugin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ElteRio.RiskControl
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    ///  止损止盈中心类  管理止损止盈功能
    /// </summary>
    public class KnRiskControlCenter
    {
        #region 成员变量
        /// <summary>
        /// 全局止损止盈参数 
        /// </summary>
        static KnRiskControlParams riskParams = new KnRiskControlParams();

        /// <summary>
        /// 自动止损止盈项
        /// </summary>
        static KnAutoRiskControlList autoRiskList = new KnAutoRiskControlList();

        /// <summary>
        /// 止损止盈项
        /// </summary>
        static Dictionary<string, Dictionary<string, KnRiskControl>> riskControlList = new Dictionary<string, Dictionary<string, KnRiskControl>>();

        /// <summary>
        /// 行情索引
        /// </summary>
        static List<KNDtSrvMarketDataField> markets = new List<KNDtSrvMarketDataField>();

        /// <summary>
        /// 列表最近的止损止盈
        /// </summary>
        static Dictionary<string, KnRiskLately> riskLatelys = new Dictionary<string, KnRiskLately>();

        /// <summary>
        /// Sequence number within the current timestamp second, used by AllocationRiskControlID; it
        /// goes back to 0 whenever the timestamp changes.
        /// </summary>
        static int locationMaxID = 0;

        /// <summary>
        /// Timestamp seen by the previous AllocationRiskControlID call, compared with the current
        /// one to decide whether to increment or reset locationMaxID.
        /// </summary>
        static long backUnixTimestamp = 0;

        /// <summary>
        /// 止损止盈中心是否运行
        /// </summary>
        static bool riskCenterRuning = false;

        /// <summary>
        /// 风控中心数据是否准备完成
        /// </summary>
        static bool riskCenterDataReady = false;

        /// <summary>
        /// 排序时代替零价格的最大值
        /// </summary>
        const double maxStore = 10000000d;
        #endregion

        #region 线程

        /// <summary>
        /// Background thread running MarketTirgger, kept so DestoryRiskControlCenter can abort it.
        /// </summary>
        static Thread RiskMarket = null;

        #endregion

        #region 绑定事件

        /// <summary>
        /// The delegate instances are kept so that the exact same instances can be removed again in
        /// DestoryRiskControlCenter.
        /// </summary>
        static KnReceiveData.ReceiveMarketInfo onReceiveMarketInfo = null;
        static KnReceiveData.ReceiveTradeDetail onReceiveTradeDetail = null;
        static KnReceiveData.ReceiveTradeLogin onReceiveTradeLogin = null;
        static KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;
        /// <summary>
        /// 调整持仓持仓数量字典
        /// </summary>
        static Dictionary<string, int> positionVolumes = new Dictionary<string, int>();
        #endregion

        #region 事件

        /// <summary>
        /// Signature of OnRiskLatelyChange: the group key plus that group's recomputed nearest loss
        /// and profit prices and volumes. When the group has no Available items, only the identity
        /// fields of the snapshot are set.
        /// </summary>
        public delegate void RiskLatelyChange(string key, KnRiskLately riskLately);
        /// <summary>
        /// 当组的最近的止损止盈价格变化
        /// </summary>
        public static event RiskLatelyChange OnRiskLatelyChange;
        #endregion

        #region 设置止损止盈中心是否运行
        /// <summary>
        /// 设置止损止盈中心是否运行
        /// </summary>
        /// <param name="runing"></param>
        public static void SetRiskCenterRuning(bool runing)
        {
            // The quote, trade and position handlers all return early while this flag is false, so
            // it switches triggering and auto-creation on or off without unbinding events.
            riskCenterRuning = runing;

            //绑定持仓响应事件
            onReceivePositionTotal = new KnReceiveData.ReceivePositionTotal(KnReceiveData_OnReceivePositionTotal);
            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;

            // Current positions are replayed through the position handler under the data center's
            // position lock. This seeds positionVolumes with baseline volumes and trims any group
            // whose item volume exceeds the held position. When runing is false the handler
            // returns at once, so the replay has no effect.
            lock (KnDataCenter.PositionField)
            {
                foreach (KNTPositionTotalField pos in KnDataCenter.PositionField.Values)
                {
                    KnReceiveData_OnReceivePositionTotal(pos);
                }
            }

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 设置止损止盈中心运行状态：{0}", riskCenterRuning);
        }
        #endregion

        #region 止损止盈参数管理

        /// <summary>
        /// 设置止损止盈参数
        /// </summary>
        /// <param name="value"></param>
        public static void SetRiskParams(KnRiskControlParams value)
        {
            //千万要关闭引用不要存空间
            lock (riskParams)
            {
                // A copy is stored, so the caller can change its object later without altering the
                // parameters the trigger thread reads through GetRiskParams.
                riskParams = value.Copy();
            }
            IxveZa.Write(IxveZaEnum.Trace,
                "[RiskCenter] 设置止损止盈中心参数：连续 {0} 次行情 {1} 达到指定价格止损，连续 {2} 次行情 {3} 达到指定价格止盈，止盈报单价格类型：{4}，止损报单价格类型：{5}，买方向调整点位：（{6}，{7}），卖方向调整点位：（{8}，{9}），撤单动作（{10}，{11}），再次下单：{12}"
                , value.LossContinuousCount, KnEnumReflection.ReflectionRiskMarketPriceType(value.LossMarketPriceType), value.ProfitContinuousCount, KnEnumReflection.ReflectionRiskMarketPriceType(value.ProfitMarketPriceType),
                KnEnumReflection.ReflectionRiskInsertOrderType(value.ProfitPriceType), KnEnumReflection.ReflectionRiskInsertOrderType(value.LossPriceType)
                , value.BuyAdjustPrice, value.BuyAdjustOverTick, value.SellAdjustPrice, value.SellAdjustOverTick, value.NeedCancelOrder, value.CancelTime, value.NeedAgainInsert);
        }

        /// <summary>
        /// 获取风控参数
        /// </summary>
        /// <returns></returns>
        public static KnRiskControlParams GetRiskParams()
        {
            //千万要关闭引用不要存空间
            KnRiskControlParams newRiskParams = null;
            lock (riskParams)
            {
                // The copy is taken under the lock, so callers such as the trigger thread work on
                // a stable snapshot even if SetRiskParams replaces the field meanwhile.
                newRiskParams = riskParams.Copy();
            }
            return newRiskParams;
        }

        #endregion

        #region 自动止损止盈项管理

        /// <summary>
        /// 设置自动止损止盈设定
        /// </summary>
        /// <param name="value"></param>
        public static void SetAutoRiskList(KnAutoRiskControlList value)
        {
            //千万要关闭引用不要存空间
            lock (autoRiskList)
            {
                // Stored as a copy for the same reason as the parameters; the log below reads the
                // caller's list, which holds the same content at this point.
                autoRiskList = value.Copy();
            }
            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 设置止损止盈中心自动止损止盈项：");

            foreach (KnAutoRiskControl item in value.autoRiskControlList)
            {
                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 自动止损止盈项->合约：{0}，持仓方向：{1}，止损点数：{2}，止盈点数：{3}，状态：{4}"
                    , item.InstrumentID, KnEnumReflection.ReflectionDirection(item.Direction), item.LossPoint, item.ProfitPoint, KnEnumReflection.ReflectionRiskPointSetFlag(item.Status));
            }

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 设置止损止盈中心自动止损止盈项结束。");
        }

        /// <summary>
        /// 获取自动止损止盈设定
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static KnAutoRiskControlList GetAutoRiskList(KnAutoRiskControlList value)
        {
            KnAutoRiskControlList _autoRiskList = new KnAutoRiskControlList();
            // The result is a copy, so changes made by the caller do not reach the list the trade
            // handler searches.
            lock (autoRiskList)
            {
                //千万要关闭引用不要存空间
                _autoRiskList = autoRiskList.Copy();
            }
            return _autoRiskList;
        }

        #endregion

        #region 分配止损止盈ID
        /// <summary>
        /// 根据时间戳分配止损止盈项ID
        /// </summary>
        /// <returns></returns>
        public static string AllocationRiskControlID()
        {
            // An ID is the current Unix timestamp, then a per-second counter, then a trailing 0,
            // joined by string concatenation. With timestamp 12345, the first call in that second
            // gives "1234500" and the second gives "1234510"; when the second changes, the counter
            // restarts at 0.
            long currUnixTimestamp = DorriVik.KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
            if (currUnixTimestamp == backUnixTimestamp)
            {
                locationMaxID++;
            }
            else
            {
                locationMaxID = 0;
                backUnixTimestamp = currUnixTimestamp;
            }
            return currUnixTimestamp + locationMaxID.ToString() + 0;
        }
        #endregion

        #region 操作风控项
        /// <summary>
        /// 建立或删除风控项
        /// </summary>
        /// <param name="riskControl"></param>
        public static void SetRiskList(KnRiskControl riskControl)
        {
            // RecountRiskLately fills this on every path through the lock below, so the null
            // AccountID test after the lock only holds the event back when the item itself has no
            // account.
            KnRiskLately descLately = new KnRiskLately();
            string key = riskControl.GetGroupKey();
            lock (riskControlList)
            {
                // An item without a trading day takes the data center's current one. This matters
                // for Intraday items, which login handling drops when their trading day differs
                // from the login's.
                if (riskControl.TradingDay == string.Empty)
                {
                    riskControl.TradingDay = KnDataCenter.tradDay;
                }

                // A Complete status deletes the stored item instead of storing it. The group's
                // nearest prices are still recomputed, even when no such item was stored.
                if (riskControl.RiskStatus == KnRiskStatus.Complete)
                {
                    if (riskControlList.ContainsKey(key) && riskControlList[key].ContainsKey(riskControl.RiskControlID))
                    {
                        riskControlList[key].Remove(riskControl.RiskControlID);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 状态为完成，移除止损止盈项-> ID：{0}", riskControl.RiskControlID);
                    }
                    RecountRiskLately(riskControl, ref descLately);
                    return;
                }

                if (riskControlList.ContainsKey(key))
                {
                    if (riskControlList[key].ContainsKey(riskControl.RiskControlID))
                    {
                        // For an existing ID, the stored item is replaced by a copy, so the
                        // caller's object and the stored one stay separate. This is also how
                        // RiskFloatingAdjust writes its adjusted copy back.
                        riskControlList[key][riskControl.RiskControlID] = riskControl.Copy();
                    }
                    else
                    {
                        // The allocated ID is written to the caller's object before the copy is
                        // made, so the caller can see the new ID.
                        if (riskControl.RiskControlID == string.Empty)
                        {
                            riskControl.RiskControlID = AllocationRiskControlID();
                        }
                        riskControlList[key].Add(riskControl.RiskControlID, riskControl.Copy());
                    }
                }
                else
                {
                    // The first item of a new group creates the inner dictionary, keyed by item
                    // ID.
                    Dictionary<string, KnRiskControl> innerDic = new Dictionary<string, KnRiskControl>();

                    if (riskControl.RiskControlID == string.Empty)
                    {
                        riskControl.RiskControlID = AllocationRiskControlID();
                    }

                    innerDic.Add(riskControl.RiskControlID, riskControl.Copy());
                    riskControlList.Add(key, innerDic);
                }

                IxveZa.Write(IxveZaEnum.Trace
                    , "[RiskCenter] 止损止盈项变更-> ID：{0}，账号：{1}，合约：{2}，持仓方向：{3}，投保：{4}，手数：{5}，止损价：{6}，止盈价：{7}，浮动价：{8}，浮动基准：{9}，有效期：{10}，状态：{11}"
                    , riskControl.RiskControlID, riskControl.AccountID, riskControl.InstrumentID, KnEnumReflection.ReflectionSide(riskControl.Side), KnEnumReflection.ReflectionHedgeFlag(riskControl.HedgeFlag)
                    , riskControl.Volume, riskControl.LossPrice, riskControl.ProfitPrice, riskControl.FloatingPrice, riskControl.FloatingBasePrice
                    , riskControl.RiskValidity, KnRiskControlEnumReflection.ReflectionRiskStatus(riskControl.RiskStatus));

                // The recount runs while the lock is still held, because RecountRiskLately reads
                // riskControlList and writes riskLatelys without locking them itself.
                RecountRiskLately(riskControl, ref descLately);
            }

            //这里放外区是避免止损止盈执行时关闭单子建立组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && descLately.AccountID != null)
            {
                OnRiskLatelyChange(key, descLately);
            }
        }
        #endregion

        #region 获取风控项列表
        /// <summary>
        /// 获取某下单组的所有风控项   
        /// 组：由账户ID+合约ID+持仓方向+投机套保类型唯一确定
        /// </summary>
        /// <param name="groupKey"></param>
        public static Dictionary<string, KnRiskControl> GetRiskControlList(string groupKey)
        {
            //千万要关闭引用不要存空间
            Dictionary<string, KnRiskControl> _riskControlList = new Dictionary<string, KnRiskControl>();
            // Only Available items are returned, as copies in a new dictionary, so Suspended items
            // are hidden and the caller cannot change stored items through the result. An unknown
            // group key gives an empty dictionary.
            lock (riskControlList)
            {
                if (riskControlList.ContainsKey(groupKey))
                {
                    foreach (KnRiskControl item in riskControlList[groupKey].Values)
                    {
                        if (item.RiskStatus != KnRiskStatus.Available) continue;
                        _riskControlList.Add(item.RiskControlID, item.Copy());
                    }
                }
            }
            return _riskControlList;
        }

        /// <summary>
        /// 移除某下单组的风控项
        /// </summary>
        /// <param name="groupKey"></param>
        public static void RemoveRiskControlList(string groupKey)
        {
            lock (riskControlList)
            {
                if (riskControlList.ContainsKey(groupKey))
                {
                    // Drops the whole group without recomputing nearest prices or raising
                    // OnRiskLatelyChange, so any riskLatelys entry for this key is left as it was.
                    riskControlList.Remove(groupKey);
                }
            }
        }

        /// <summary>
        /// 获取风控项列表引用
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Dictionary<string, KnRiskControl>> GetAllRiskControlDic()
        {
            // Returns the live dictionary itself, not a copy, so any use of it must lock this same
            // object to stay consistent with the other methods.
            return riskControlList;
        }
        #endregion

        #region 重新计算最近止损止盈项
        /// <summary>
        /// 重算最近触发点
        /// </summary>
        static void RecountRiskLately(KnRiskControl riskControl, ref KnRiskLately needUpdate)
        {
            // Precondition: the caller holds the lock on riskControlList. The old entry is removed
            // first, so a group with no Available items ends up with no riskLatelys entry at all.
            string key = riskControl.GetGroupKey();
            if (riskLatelys.ContainsKey(key))
            {
                riskLatelys.Remove(key);
            }

            // The identity fields are set before any early return, so even an empty result carries
            // an AccountID, which callers use as the signal to raise OnRiskLatelyChange.
            KnRiskLately willUpdate = new KnRiskLately();

            //计算这个组的止损止盈
            willUpdate.AccountID = riskControl.AccountID;
            willUpdate.InstrumentID = riskControl.InstrumentID;
            willUpdate.Side = riskControl.Side;
            willUpdate.HedgeFlag = riskControl.HedgeFlag;

            if (!riskControlList.ContainsKey(key))
            {
                needUpdate = willUpdate;
                return;
            }

            // Only Available items take part; items in any other status are ignored when the
            // nearest prices are chosen.
            Dictionary<string, KnRiskControl> tempDic =
                riskControlList[key].Where(i => i.Value.RiskStatus == KnRiskStatus.Available).ToDictionary(i => i.Key, i => i.Value);
            if (tempDic.Count == 0)
            {
                needUpdate = willUpdate;
                return;
            }
            // The same object is both stored here and handed back through needUpdate, so the
            // values filled in below appear in both places.
            riskLatelys.Add(key, willUpdate);

            // The first item enumerated seeds both prices and both volumes, and each further item
            // is merged in by CompareRiskControl.
            bool first = true;
            foreach (var item in tempDic.Values)
            {
                if (first)
                {
                    willUpdate.LatelyLossPrice = item.LossPrice;
                    willUpdate.LatelyLossVolume = item.Volume;
                    willUpdate.LatelyProfitPrice = item.ProfitPrice;
                    willUpdate.LatelyProfitVolume = item.Volume;
                    first = false;
                }
                else
                    CompareRiskControl(willUpdate, item);
            }

            needUpdate = willUpdate;

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 重算距离触发最近的止损止盈项->账户：{0}，合约：{1}，持仓方向：{2}，投保：{3}，止损：{4}，止盈：{5}"
                , willUpdate.AccountID, willUpdate.InstrumentID, KnEnumReflection.ReflectionSide(willUpdate.Side), KnEnumReflection.ReflectionHedgeFlag(willUpdate.HedgeFlag),
                 willUpdate.LatelyLossPrice + "/" + willUpdate.LatelyLossVolume, willUpdate.LatelyProfitPrice + "/" + willUpdate.LatelyProfitVolume);
        }

        /// <summary>
        /// 比较风控项找出最近的
        /// </summary>
        /// <param name="descRiskControl"></param>
        /// <param name="srcRiskControl"></param>
        static void CompareRiskControl(KnRiskLately descRiskControl, KnRiskControl srcRiskControl)
        {
            // Merges one item into the running nearest prices. For a long, the nearest stop is the
            // highest non-zero loss price and the nearest target is the lowest non-zero profit
            // price; for a short, both are reversed. A zero price means unset: an unset item price
            // never replaces a value, and any non-zero item price replaces an unset running value.
            bool changeLoss = false;
            bool changeProfit = false;

            // Example for a long: with a running loss of 95 and volume 2, an item with loss 97 and
            // volume 1 sets changeLoss, so the result becomes 97/1. An item at 95 with volume 3
            // instead adds its volume, giving 95/5.
            if (descRiskControl.Side == KNTSide.Bull)
            {
                if (!KnFuncHelp.CheckDoubleZero(srcRiskControl.LossPrice))
                {
                    changeLoss = KnFuncHelp.CheckDoubleZero(descRiskControl.LatelyLossPrice) || descRiskControl.LatelyLossPrice < srcRiskControl.LossPrice;
                }

                if (!KnFuncHelp.CheckDoubleZero(srcRiskControl.ProfitPrice))
                {
                    changeProfit = KnFuncHelp.CheckDoubleZero(descRiskControl.LatelyProfitPrice) || descRiskControl.LatelyProfitPrice > srcRiskControl.ProfitPrice;
                }
            }
            else if (descRiskControl.Side == KNTSide.Bear)
            {
                if (!KnFuncHelp.CheckDoubleZero(srcRiskControl.LossPrice))
                {
                    changeLoss = KnFuncHelp.CheckDoubleZero(descRiskControl.LatelyLossPrice) || descRiskControl.LatelyLossPrice > srcRiskControl.LossPrice;
                }

                if (!KnFuncHelp.CheckDoubleZero(srcRiskControl.ProfitPrice))
                {
                    changeProfit = KnFuncHelp.CheckDoubleZero(descRiskControl.LatelyProfitPrice) || descRiskControl.LatelyProfitPrice < srcRiskControl.ProfitPrice;
                }
            }

            // This summing runs before the replacement below, so when an item becomes the new
            // nearest price, its volume overwrites any sum gathered at the old price. Two zero
            // prices also compare equal here, so volumes of items that have no price of this kind
            // are summed as well.
            if (KnFuncHelp.CompareDouble(descRiskControl.LatelyLossPrice, srcRiskControl.LossPrice) == CompareResult.EQUALITY)
            {
                descRiskControl.LatelyLossVolume += srcRiskControl.Volume;
            }

            if (KnFuncHelp.CompareDouble(descRiskControl.LatelyProfitPrice, srcRiskControl.ProfitPrice) == CompareResult.EQUALITY)
            {
                descRiskControl.LatelyProfitVolume += srcRiskControl.Volume;
            }

            if (changeLoss)
            {
                descRiskControl.LatelyLossPrice = srcRiskControl.LossPrice;
                descRiskControl.LatelyLossVolume = srcRiskControl.Volume;
            }

            if (changeProfit)
            {
                descRiskControl.LatelyProfitPrice = srcRiskControl.ProfitPrice;
                descRiskControl.LatelyProfitVolume = srcRiskControl.Volume;
            }
        }
        #endregion

        #region 移除风控项
        /// <summary>
        /// 移除风控项
        /// </summary>
        /// <param name="riskControl"></param>
        public static void RemoveRiskList(KnRiskControl riskControl)
        {
            // As in SetRiskList, AccountID stays null unless the item was found and removed, so
            // nothing is raised for an unknown ID.
            KnRiskLately willUpdate = new KnRiskLately();
            string key = riskControl.GetGroupKey();
            lock (riskControlList)
            {
                if (riskControlList.ContainsKey(key) && riskControlList[key].ContainsKey(riskControl.RiskControlID))
                {
                    riskControlList[key].Remove(riskControl.RiskControlID);

                    RecountRiskLately(riskControl, ref willUpdate);
                }
            }

            //这里放外区是避免止损止盈执行时关闭单子移除组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && willUpdate.AccountID != null)
            {
                OnRiskLatelyChange(key, willUpdate);
            }

            // Logged whether or not the item existed.
            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 移除止损止盈项-> ID:{0}", riskControl.RiskControlID);
        }
        #endregion

        #region 获取最近触发止损止盈
        /// <summary>
        /// 获取最近触发触发止损止盈
        /// </summary>
        /// <param name="key">组合键</param>
        public static KnRiskLately GetRiskLatelyData(string key)
        {
            KnRiskLately _riskLately = new KnRiskLately();
            // riskLatelys is guarded by the riskControlList lock rather than its own. The stored
            // object itself is returned, not a copy; a missing key gives a new empty one.
            lock (riskControlList)
            {
                if (riskLatelys.ContainsKey(key))
                {
                    _riskLately = riskLatelys[key];
                }
            }
            return _riskLately;
        }
        #endregion

        #region 挂起组合风控项目
        /// <summary>
        /// 挂起组合风控项目
        /// </summary>
        /// <param name="groupKey"></param>
        public static void SuspendRiskControl(string groupKey)
        {
            KnRiskLately willUpdate = new KnRiskLately();

            lock (riskControlList)
            {
                // An absent or empty group returns before any recount, so no event is raised.
                if (!riskControlList.ContainsKey(groupKey)) return;
                if (riskControlList[groupKey].Count == 0) return;

                // Only Available items change state; items already in other states keep them.
                foreach (KnRiskControl item in riskControlList[groupKey].Values)
                {
                    if (item.RiskStatus == KnRiskStatus.Available)
                    {
                        // After this loop no item in the group is Available, so the recount below
                        // removes the group's riskLatelys entry and the event carries a snapshot
                        // with only the identity fields set.
                        item.RiskStatus = KnRiskStatus.Suspended;
                    }
                }
                //挂起组肯定都操作同一账户 合约 持仓方向 投保
                RecountRiskLately(riskControlList[groupKey].Values.ElementAt(0), ref willUpdate);
            }

            //这里放外区是避免止损止盈执行时关闭单子挂起组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && willUpdate.AccountID != null)
            {
                OnRiskLatelyChange(groupKey, willUpdate);
            }

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 挂起组止损止盈-> GroupID:{0}", groupKey);
        }
        #endregion

        #region 解除挂起组合风控项目
        /// <summary>
        /// 解除挂起组合风控项目
        /// </summary>
        /// <param name="groupKey"></param>
        public static void UnSuspendRiskControl(string groupKey)
        {
            KnRiskLately willUpdate = new KnRiskLately();

            lock (riskControlList)
            {
                if (!riskControlList.ContainsKey(groupKey)) return;
                if (riskControlList[groupKey].Count == 0) return;

                foreach (KnRiskControl item in riskControlList[groupKey].Values)
                {
                    if (item.RiskStatus == KnRiskStatus.Suspended)
                    {
                        // Only Suspended items go back to Available; the recount then rebuilds the
                        // nearest prices from them and stores a fresh riskLatelys entry.
                        item.RiskStatus = KnRiskStatus.Available;
                    }
                }

                //挂起组肯定都操作同一账户 合约 持仓方向 投保
                RecountRiskLately(riskControlList[groupKey].Values.ElementAt(0), ref willUpdate);
            }

            //这里放外区是避止损止盈执行时关闭单子解除挂起组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && willUpdate.AccountID != null)
            {
                OnRiskLatelyChange(groupKey, willUpdate);
            }

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 解除挂起组止损止盈-> GroupID:{0}", groupKey);
        }
        #endregion

        #region 绑定止损止盈中心事件
        /// <summary>
        /// 绑定止损止盈中心事件
        /// </summary>
        public static void BindRiskCenterEvent()
        {
            // Binds the quote, trade-fill and login handlers; the position handler is bound
            // separately by SetRiskCenterRuning. Stored items load in the login handler, so this
            // must run before the trade login for them to load.
            KnRiskControlCenter.onReceiveMarketInfo = new KnReceiveData.ReceiveMarketInfo(KnReceiveData_OnReceiveMarketInfo);
            KnRiskControlCenter.onReceiveTradeDetail = new KnReceiveData.ReceiveTradeDetail(KnReceiveData_OnReceiveTradeDetail);
            KnRiskControlCenter.onReceiveTradeLogin = new KnReceiveData.ReceiveTradeLogin(KnReceiveData_OnReceiveTradeLogin);

            KnReceiveData.OnReceiveMarketInfo += KnRiskControlCenter.onReceiveMarketInfo;
            KnReceiveData.OnReceiveTradeDetail += KnRiskControlCenter.onReceiveTradeDetail;
            KnReceiveData.OnReceiveTradeLogin += KnRiskControlCenter.onReceiveTradeLogin;
        }
        #endregion

        #region 开始止损止盈中心

        /// <summary>
        /// 开始止损止盈中心
        /// </summary>
        public static void StartRiskControlCenter()
        {
            // Loads parameters and auto-settings from their XML files when present and keeps the
            // field defaults otherwise, then starts the trigger thread. Stored items are not
            // loaded here; that happens on the first successful trade login.
            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 初始化止损止盈中心。");

            #region 全局止损止盈参数初始化

            if (File.Exists(Properties.Resources.RiskParams))
            {
                // A null deserialization result falls back to fresh defaults instead of leaving
                // the field null, since lock statements on a null reference throw.
                riskParams = KnFileHelper.XmlDeserializeFromFile<KnRiskControlParams>(Properties.Resources.RiskParams);
                
                if (riskParams == null)
                {
                    riskParams = new KnRiskControlParams();
                }

                IxveZa.Write(IxveZaEnum.Trace,
                    "[RiskCenter] 初始化止损止盈中心参数：连续 {0} 次行情 {1} 达到指定价格止损，连续 {2} 次行情 {3} 达到指定价格止盈，止盈报单价格类型：{4}，止损报单价格类型：{5}，买方向调整点位：（{6}，{7}），卖方向调整点位：（{8}，{9}），撤单动作（{10}，{11}），再次下单：{12}"
                    , riskParams.LossContinuousCount, KnEnumReflection.ReflectionRiskMarketPriceType(riskParams.LossMarketPriceType), riskParams.ProfitContinuousCount, KnEnumReflection.ReflectionRiskMarketPriceType(riskParams.ProfitMarketPriceType),
                    KnEnumReflection.ReflectionRiskInsertOrderType(riskParams.ProfitPriceType), KnEnumReflection.ReflectionRiskInsertOrderType(riskParams.LossPriceType)
                    , riskParams.BuyAdjustPrice, riskParams.BuyAdjustOverTick, riskParams.SellAdjustPrice, riskParams.SellAdjustOverTick, riskParams.NeedCancelOrder, riskParams.CancelTime, riskParams.NeedAgainInsert);
            }
            #endregion

            #region 自动止损止盈项初始化
            if (File.Exists(Properties.Resources.AutoRiskList))
            {
                // Same fallback as for the parameters.
                autoRiskList = KnFileHelper.XmlDeserializeFromFile<KnAutoRiskControlList>(Properties.Resources.AutoRiskList);

                if (autoRiskList == null)
                {
                    autoRiskList = new KnAutoRiskControlList();
                }

                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 初始化止损止盈中心自动止损止盈项：");

                foreach (KnAutoRiskControl item in autoRiskList.autoRiskControlList)
                {
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 自动止损止盈项->合约：{0}，持仓方向：{1}，止损点数：{2}，止盈点数：{3}，状态：{4}"
                        , item.InstrumentID, KnEnumReflection.ReflectionDirection(item.Direction), item.LossPoint, item.ProfitPoint, KnEnumReflection.ReflectionRiskPointSetFlag(item.Status));
                }

                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 初始化止损止盈中心自动止损止盈项完成。");
            }
            #endregion

            #region 开启止损止盈行情执行线程

            RiskMarket = new Thread(new ThreadStart(MarketTirgger));
            // A background thread does not keep the process alive; DestoryRiskControlCenter also
            // aborts it explicitly.
            RiskMarket.IsBackground = true;
            RiskMarket.Start();
            #endregion
        }
        #endregion

        #region 交易登陆
        static void KnReceiveData_OnReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            // Logins that report an error are ignored.
            if (rspInfo.ErrorID != 0) return;

            // After the first successful login, later logins only purge: each Intraday item whose
            // trading day differs from the login's is deleted, and each affected group is
            // recomputed.
            if (riskCenterDataReady)
            {
                Dictionary<string, KnRiskLately> willUpdate = new Dictionary<string, KnRiskLately>();
                lock (riskControlList)
                {
                    // Deletions are collected first and applied afterwards, because removing from
                    // a dictionary while enumerating it throws.
                    List<KnRiskControl> deleteList = new List<KnRiskControl>();
                    foreach (string key in riskControlList.Keys)
                    {
                        foreach (KnRiskControl item in riskControlList[key].Values)
                        {
                            if (item.RiskValidity == KnRiskValidity.Intraday)
                            {
                                if (item.TradingDay != loginField.tradeDay)
                                {
                                    deleteList.Add(item);
                                }
                            }
                        }
                    }

                    foreach (KnRiskControl delItem in deleteList)
                    {
                        string groupKey = delItem.GetGroupKey();
                        if (riskControlList.ContainsKey(groupKey) && riskControlList[groupKey].ContainsKey(delItem.RiskControlID))
                        {
                            riskControlList[groupKey].Remove(delItem.RiskControlID);
                        }
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 移除止损止盈项-> ID:{0}", delItem.RiskControlID);
                        KnRiskLately riskLately = new KnRiskLately();
                        RecountRiskLately(delItem, ref riskLately);
                        // Results are keyed by group, so several deletions in one group yield a
                        // single event carrying the last recount.
                        willUpdate[groupKey] = riskLately;
                    }

                    //判断是否有风控项改变就去看最近价格变化
                    if (OnRiskLatelyChange != null)
                    {
                        // On this path the events are raised while the lock is still held.
                        foreach (string key in willUpdate.Keys)
                        {
                            if (willUpdate[key].AccountID == null) continue;
                            OnRiskLatelyChange(key, willUpdate[key]);
                        }
                    }
                }
            }
            else
            {
                //加载风控管理项 (暂时不考虑多账户)
                List<KnRiskControl> storeRiskControlList = new List<KnRiskControl>();

                // On the first login, stored items are read from the XML file; a missing file or a
                // null result gives an empty list.
                if (File.Exists(Properties.Resources.RiskControls))
                {
                    storeRiskControlList = KnFileHelper.XmlDeserializeFromFile<List<KnRiskControl>>(Properties.Resources.RiskControls);
                }

                if (storeRiskControlList == null)
                {
                    storeRiskControlList = new List<KnRiskControl>();
                }

                string groupKey = KnDataCenter.GetFirstTradeLoginInfoKey();

                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 账户{0}登陆加载止损止盈项", loginField.subAccountID);

                foreach (KnRiskControl item in storeRiskControlList)
                {
                    // Only items for the logged-in sub-account in Available status are restored,
                    // and Intraday items only when their trading day equals the login's. Each goes
                    // through SetRiskList, which keeps the stored ID, stores a copy and raises the
                    // group event.
                    if (item.AccountID != loginField.subAccountID) continue;
                    if (item.RiskStatus != KnRiskStatus.Available) continue;

                    if (item.RiskValidity == KnRiskValidity.Intraday)
                    {
                        if (item.TradingDay != loginField.tradeDay)
                        {
                            continue;
                        }
                    }

                    SetRiskList(item);
                }
                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 账户{0}登陆加载止损止盈项结束", loginField.subAccountID);

                // Set only after loading, so the next successful login takes the purge path
                // instead of reading the file again.
                riskCenterDataReady = true;
            }
        }
        #endregion

        #region 销毁止损止盈中心
        /// <summary>
        /// 销毁止损止盈中心
        /// </summary>
        public static void DestoryRiskControlCenter()
        {
            // Unbinds the stored delegates, aborts the trigger thread, then writes the parameters,
            // auto-settings and every stored item to their XML files, copying each under its lock
            // before writing.
            KnReceiveData.OnReceiveMarketInfo -= KnRiskControlCenter.onReceiveMarketInfo;
            KnReceiveData.OnReceiveTradeDetail -= KnRiskControlCenter.onReceiveTradeDetail;
            KnReceiveData.OnReceiveTradeLogin -= KnRiskControlCenter.onReceiveTradeLogin;
            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;

            if (RiskMarket != null) RiskMarket.Abort();

            KnRiskControlParams willSaveRiskParams = null;

            //千万要关闭引用不要存空间
            lock (riskParams)
            {
                willSaveRiskParams = riskParams.Copy();
            }

            KnFileHelper.XmlSerializeToFile(willSaveRiskParams, Properties.Resources.RiskParams);

            KnAutoRiskControlList willSaveAutoRiskList = null;

            lock (autoRiskList)
            {
                //千万要关闭引用不要存空间
                willSaveAutoRiskList = autoRiskList.Copy();
            }

            KnFileHelper.XmlSerializeToFile(willSaveAutoRiskList, Properties.Resources.AutoRiskList);

            List<KnRiskControl> willSaveRiskControlList = new List<KnRiskControl>();

            lock (riskControlList)
            {
                foreach (string key in riskControlList.Keys)
                {
                    foreach (KnRiskControl riskItem in riskControlList[key].Values)
                    {
                        // Items are saved whatever their status, but the first login after a
                        // restart restores only the Available ones.
                        willSaveRiskControlList.Add(riskItem.Copy());
                    }
                }
            }

            //千万要关闭引用不要存空间
            KnFileHelper.XmlSerializeToFile(willSaveRiskControlList, Properties.Resources.RiskControls);

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 注销止损止盈中心成功。");
        }
        #endregion

        #region 接受成交响应
        /// <summary>
        /// 成交回报事件
        /// </summary>
        /// <param name="data"></param>
        static void KnReceiveData_OnReceiveTradeDetail(KNTTradeField data)
        {
            // Items are created only for opening fills while the center runs, and only for orders
            // whose session and front IDs match the first trade login; fills from other sessions
            // are skipped.
            if (data.offsetFlag != KNTOffset.Open) return;
            if (!riskCenterRuning) return;
            KNTOrderField order = new KNTOrderField();
            string key = KnDataCenter.GetOrderKey(data.orderIndex);
            if (key == string.Empty) return;
            if (!KnDataCenter.GetOrder(key, ref order)) return;
            if (KnDataCenter.GetFirstTradeLoginInfoKey() == "") return;
            KNTTradeLoginField login = new KNTTradeLoginField();
            if (!KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref login)) return;
            if (order.sessionID != login.sessionID || order.frontID != login.frontID) return;
            KNInstrumentField instrument = new KNInstrumentField();
            // The tick size comes from the instrument record, so a fill for an unknown instrument
            // creates nothing.
            if (!KnDataCenter.GetInstrumentInfo(data.instrumentID, ref instrument)) return;

            //找自动止损止盈项
            KnAutoRiskControl autoRiskControl = new KnAutoRiskControl();
            lock (autoRiskList)
            {
                // A TakeEffect auto-setting for the same instrument and direction is required. It
                // is copied so the lock can be released before the prices are computed.
                KnAutoRiskControl localRisk = autoRiskList.autoRiskControlList.Find(i => i.InstrumentID == data.instrumentID && i.Direction == data.direction && i.Status == KnRiskPointSetFlag.TakeEffect);
                if (localRisk == null) return;
                autoRiskControl = localRisk.Copy();
            }

            //添加止损止盈项
            KnRiskControl riskControl = new KnRiskControl();
            riskControl.AccountID = data.subAccountID;
            riskControl.InstrumentID = data.instrumentID;
            // Items created here are always Speculation and Available, have no floating stop, and
            // take the default validity from the current parameters.
            riskControl.Side = KnFuncHelp.GetSideByDirection(data.direction);
            riskControl.FloatingBasePrice = 0;
            riskControl.FloatingPrice = 0;
            riskControl.HedgeFlag = KNTHedgeFlag.Speculation;
            riskControl.RiskStatus = KnRiskStatus.Available;
            riskControl.RiskValidity = riskParams.RiskDefaultValidity;
            riskControl.UpdateTime = DateTime.Now;
            riskControl.Volume = data.volume;

            //特别注意ID置空
            riskControl.RiskControlID = string.Empty;
            // Prices are a number of ticks away from the fill price, worked in decimal so tick
            // multiples pick up no binary rounding before the final conversion. For a buy at 3500
            // with tick 0.2, ProfitPoint 10 and LossPoint 5 give a profit price of 3502 and a loss
            // price of 3499; for a sell the signs flip. A point count of 0 leaves that price at 0,
            // meaning unset.
            if (autoRiskControl.ProfitPoint != 0)
                riskControl.ProfitPrice = (double)(data.direction == KNTDirection.Buy ? (decimal)data.price + (decimal)autoRiskControl.ProfitPoint * (decimal)instrument.dbPriceTick : (decimal)data.price - (decimal)autoRiskControl.ProfitPoint * (decimal)instrument.dbPriceTick);
            if (autoRiskControl.LossPoint != 0)
                riskControl.LossPrice = (double)(data.direction == KNTDirection.Buy ? (decimal)data.price - (decimal)autoRiskControl.LossPoint * (decimal)instrument.dbPriceTick : (decimal)data.price + (decimal)autoRiskControl.LossPoint * (decimal)instrument.dbPriceTick);

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 成交自动添加止损止盈项。");
            // The empty ID makes SetRiskList allocate a new one, so each fill adds a separate item
            // instead of replacing an existing one.
            SetRiskList(riskControl);
        }
        #endregion

        #region 持仓修正校对持仓手数
        /// <summary>
        /// 持仓回报事件
        /// </summary>
        /// <param name="data"></param>
        static void KnReceiveData_OnReceivePositionTotal(KNTPositionTotalField data)
        {
            if (!riskCenterRuning) return;

            string key = KnDataCenter.GetPositionFieldKey(data);
            // Today's and yesterday's positions together make up the held volume. The baseline is
            // updated before any check, so positions without items still keep a current entry for
            // the next comparison.
            int currentVolume = data.tdPosition + data.ydPosition;
            int oldVolume = 0;

            if (positionVolumes.ContainsKey(key))
            {
                oldVolume = positionVolumes[key];
            }

            if (positionVolumes.ContainsKey(key))
            {
                positionVolumes[key] = currentVolume;
            }
            else
            {
                positionVolumes.Add(key, currentVolume);
            }

            //这里就比较oldVolume和currentVolume了

            KnRiskLately lately = new KnRiskLately();

            lock (riskControlList)
            {
                if (!riskControlList.ContainsKey(key)) return;
                // Nothing is done unless the held volume changed since the last report.
                if (oldVolume == currentVolume) return;

                //如果止损止盈项总和小于持仓手数则不进行处理
                int allRiskControlVolume = riskControlList[key].Values.Where(i => ((!KnFuncHelp.CheckDoubleZero(i.LossPrice) || !KnFuncHelp.CheckDoubleZero(i.ProfitPrice)) && i.RiskStatus == KnRiskStatus.Available)).Sum(i => i.Volume);

                // Example: items of 3 and 2 lots give a total of 5. If the position drops to 3,
                // the excess of 2 is trimmed; at 5 or more, nothing changes.
                if (allRiskControlVolume == 0) return;
                if (currentVolume >= allRiskControlVolume) return;

                //按照顺序移除止损止盈项

                // Only the items counted above are trimmed.
                List<KnRiskControl> allRiskControl = riskControlList[key].Values.Where(i => ((!KnFuncHelp.CheckDoubleZero(i.LossPrice) || !KnFuncHelp.CheckDoubleZero(i.ProfitPrice)) && i.RiskStatus == KnRiskStatus.Available)).ToList();

                List<KnRiskControl> sortList = new List<KnRiskControl>();
                // Sets the trimming order. For a short, loss prices ascend, so unset (0) stops
                // come first, and ties take the highest profit target first, with an unset target
                // ranked as maxStore. For a long, loss prices descend with 0 ranked as maxStore,
                // so unset stops again come first, and ties take the lowest profit target first.
                if (data.side == KNTSide.Bear)
                {
                    sortList = allRiskControl.OrderBy(i => i.LossPrice).ThenByDescending(p => p.ProfitPrice == 0 ? maxStore : p.ProfitPrice).ToList();
                }
                else if (data.side == KNTSide.Bull)
                {
                    sortList = allRiskControl.OrderByDescending(i => i.LossPrice == 0 ? maxStore : i.LossPrice).ThenBy(p => p.ProfitPrice).ToList();
                }

                List<KnRiskControl> removeList = new List<KnRiskControl>();
                // allRiskControl holds the dictionary's own objects, so any partial trim in
                // RecursionRemove shrinks the stored item directly. Fully consumed items come back
                // in removeList and are deleted here.
                RecursionRemove(sortList, allRiskControlVolume - currentVolume, ref removeList);

                foreach (KnRiskControl item in removeList)
                {
                    riskControlList[key].Remove(item.RiskControlID);
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 移除止损止盈项-> ID:{0}", item.RiskControlID);
                }

                // allRiskControl[0] only supplies the group identity. It exists because the total
                // above was non-zero, and it works even if that item was just deleted, since only
                // its group fields are read.
                RecountRiskLately(allRiskControl[0], ref lately);

                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 持仓响应调整数量。");
            }

            //这里放外区是避止损止盈执行时关闭单子建立组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && lately.AccountID != null)
            {
                OnRiskLatelyChange(key, lately);
            }
        }

        /// <summary>
        /// 调整指定持仓的风控项
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool AdjustPositionTotal(string key)
        {
            // Looks up the position by key and applies the same trimming. Returns false, changing
            // nothing, when the position is unknown.
            KNTPositionTotalField position = new KNTPositionTotalField();
            bool result = KnDataCenter.GetPositionField(key, ref position);

            if (result)
            {
                AdjustPositionTotal(position);
            }

            return result;
        }

        /// <summary>
        /// 调整持仓
        /// </summary>
        /// <param name="data"></param>
        public static void AdjustPositionTotal(KNTPositionTotalField data)
        {
            // Same trimming as the position handler, except that it does not check
            // riskCenterRuning and does not log each removed ID.
            string key = KnDataCenter.GetPositionFieldKey(data);
            int currentVolume = data.tdPosition + data.ydPosition;
            int oldVolume = 0;

            if (positionVolumes.ContainsKey(key))
            {
                oldVolume = positionVolumes[key];
            }

            if (positionVolumes.ContainsKey(key))
            {
                positionVolumes[key] = currentVolume;
            }
            else
            {
                positionVolumes.Add(key, currentVolume);
            }

            //这里就比较oldVolume和currentVolume了

            KnRiskLately lately = new KnRiskLately();
            lock (riskControlList)
            {
                if (!riskControlList.ContainsKey(key)) return;
                if (oldVolume == currentVolume) return;

                //如果止损止盈项总和小于持仓手数则不进行处理
                int allRiskControlVolume = riskControlList[key].Values.Where(i => ((!KnFuncHelp.CheckDoubleZero(i.LossPrice) || !KnFuncHelp.CheckDoubleZero(i.ProfitPrice)) && i.RiskStatus == KnRiskStatus.Available)).Sum(i => i.Volume);

                if (allRiskControlVolume == 0) return;
                if (currentVolume >= allRiskControlVolume) return;

                //按照顺序移除止损止盈项

                // Only the items counted above are trimmed.
                List<KnRiskControl> allRiskControl = riskControlList[key].Values.Where(i => ((!KnFuncHelp.CheckDoubleZero(i.LossPrice) || !KnFuncHelp.CheckDoubleZero(i.ProfitPrice)) && i.RiskStatus == KnRiskStatus.Available)).ToList();

                List<KnRiskControl> sortList = new List<KnRiskControl>();
                if (data.side == KNTSide.Bear)
                {
                    sortList = allRiskControl.OrderBy(i => i.LossPrice).ThenByDescending(p => p.ProfitPrice == 0 ? maxStore : p.ProfitPrice).ToList();
                }
                else if (data.side == KNTSide.Bull)
                {
                    sortList = allRiskControl.OrderByDescending(i => i.LossPrice == 0 ? maxStore : i.LossPrice).ThenBy(p => p.ProfitPrice).ToList();
                }

                List<KnRiskControl> removeList = new List<KnRiskControl>();
                RecursionRemove(sortList, allRiskControlVolume - currentVolume, ref removeList);

                foreach (KnRiskControl item in removeList)
                {
                    riskControlList[key].Remove(item.RiskControlID);
                }

                RecountRiskLately(allRiskControl[0], ref lately);

                IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 加载止损止盈时，因持仓量不足而调整数量。");
            }
            //这里放外区是避免止损止盈执行时关闭单子调整组导致死锁 判断是否有风控项改变就去看最近价格变化
            if (OnRiskLatelyChange != null && lately.AccountID != null)
            {
                OnRiskLatelyChange(key, lately);
            }
        }

        /// <summary>
        /// 递归移除
        /// </summary>
        /// <param name="sortList"></param>
        /// <param name="volume"></param>
        /// <param name="removeList"></param>
        public static void RecursionRemove(List<KnRiskControl> sortList, int volume, ref List<KnRiskControl> removeList)
        {
            // Takes the excess volume from the front of the sorted list. Example with volumes 3,
            // 2, 4 and an excess of 4: the 3-lot item is removed, leaving 1, then the 2-lot item
            // is reduced to 1 and stays. An exact match removes the item and stops. The list must
            // not be empty, because First throws on an empty sequence.
            KnRiskControl first = sortList.First();

            if (first == null) return;

            if (first.Volume > volume)
            {
                first.Volume -= volume;
            }
            else if (first.Volume == volume)
            {
                sortList.Remove(first);
                removeList.Add(first);
            }
            else
            {
                int subVolume = volume - first.Volume;
                sortList.Remove(first);
                removeList.Add(first);
                RecursionRemove(sortList, subVolume, ref removeList);
            }
        }
        #endregion

        #region 处理行情响应

        #region 接收行情
        /// <summary>
        /// 行情回报事件
        /// </summary>
        /// <param name="data"></param>
        static void KnReceiveData_OnReceiveMarketInfo(KNDtSrvMarketDataField data)
        {
            // Quotes are queued only while the trading day is not changing, a trade login has
            // succeeded and the center runs. The handler only appends under the markets lock; all
            // evaluation happens on the trigger thread.
            if (KnDataCenter.TradeDayIsChange || !KnDataCenter.GetTradeLoginSuccessed()) return;
            if (!riskCenterRuning) return;

            lock (markets)
            {
                markets.Add(data);
            }
        }
        #endregion

        #region 止损止盈触发
        /// <summary>
        /// 止损止盈行情触发线程
        /// </summary>
        static void MarketTirgger()
        {
            while (true)
            {
                // Every 10 ms the queued quotes are moved into a local batch under the markets
                // lock, so the handler can keep queueing while the batch is evaluated.
                Thread.Sleep(10);

                List<KNDtSrvMarketDataField> tempData = new List<KNDtSrvMarketDataField>();
                lock (markets)
                {
                    markets.ForEach(i => tempData.Add(i));
                    markets.Clear();
                }

                // With no groups at all, the drained batch is dropped rather than kept for later.
                if (riskControlList.Count == 0) continue;

                foreach (KNDtSrvMarketDataField data in tempData)
                {
                    // Quotes with an invalid ask1, bid1 or last price, or for an unknown
                    // instrument, are skipped.
                    if (!KnFuncHelp.CheckDataValidity(data.AskPrice1) || !KnFuncHelp.CheckDataValidity(data.BidPrice1) || !KnFuncHelp.CheckDataValidity(data.nLastPrice)) continue;

                    KNInstrumentField instrument = new KNInstrumentField();
                    if (!KnDataCenter.GetInstrumentInfo(data.szInstrumentID, ref instrument)) continue;

                    // A parameter snapshot is taken for each quote, so a SetRiskParams call takes
                    // effect from the next quote.
                    KnRiskControlParams currRiskParams = GetRiskParams();

                    string subAccount = KnDataCenter.GetFirstTradeLoginInfoKey();

                    // Only the Speculation groups of the first trade login's account are
                    // evaluated; these keys must equal the items' group keys for anything to be
                    // found.
                    string longKey = subAccount + data.szInstrumentID + KNTSide.Bull.ToString() + KNTHedgeFlag.Speculation.ToString();
                    string shortKey = subAccount + data.szInstrumentID + KNTSide.Bear.ToString() + KNTHedgeFlag.Speculation.ToString();

                    List<KnRiskControl> updateList = new List<KnRiskControl>();

                    lock (riskControlList)
                    {

                        #region 处理多头风控
                        if (riskControlList.ContainsKey(longKey))
                        {
                            //lastPrice等于0或为空时组合不进行处理
                            if (instrument.fieldType != KNInstrumentFieldType.Combination && KnFuncHelp.CheckDoubleZero(data.nLastPrice))
                            {
                                // This continue moves on to the next quote, so the short group is
                                // not evaluated for this quote either; that group would face the
                                // same instrument and exchange checks.
                                continue;
                            }

                            // When the exchange status check for the product fails, the quote is
                            // dropped and logged.
                            if (!KnDataCenter.GetExchangeStatusByProduct(instrument.szExchangeID, instrument.szProductID))
                            {
                                IxveZa.Write(IxveZaEnum.Trace, "止损止盈 因交易所状态而抛除行情 行情信息：交易所：{0} 品种：{1} 合约：{2} 更新时间：{3}"
                                    , instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, DorriVik.KnTimeHelper.StampToDateTime(data.szUpdateTime).ToString());
                                continue;
                            }

                            foreach (KnRiskControl item in riskControlList[longKey].Values)
                            {
                                if (item.RiskStatus != KnRiskStatus.Available) continue;

                                //注意查看止损止盈触发方式
                                KnRiskTirggerWay tirggerWay = KnRiskTirggerWay.Loss;
                                // The hit counters live on the stored items, so each quote
                                // advances or resets them even when nothing triggers.
                                if (CheckRiskControlTirgger(item, data, instrument, currRiskParams, ref tirggerWay))
                                {
                                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 止损止盈项达到触发点-> ID：{0}，账号：{1}，合约：{2}，持仓方向：{3}，投保：{4}，手数：{5}，止损价：{6}，止盈价：{7}，浮动价：{8}，浮动基准：{9}，有效期：{10}"
                                        , item.RiskControlID, item.AccountID, item.InstrumentID, KnEnumReflection.ReflectionSide(item.Side), KnEnumReflection.ReflectionHedgeFlag(item.HedgeFlag)
                                        , item.Volume, item.LossPrice, item.ProfitPrice, item.FloatingPrice, item.FloatingBasePrice, item.RiskValidity);

                                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 止损止盈 {0} 触发点行情信息-> 最新价：{1}，买一价：{2}，卖一价：{3}，触发方式：{4}"
                                        , item.RiskControlID, data.nLastPrice, data.BidPrice1, data.AskPrice1, KnRiskControlEnumReflection.ReflectionRiskTirggerWay(tirggerWay));

                                    item.Start(riskParams, tirggerWay);
                                }
                                else
                                {
                                    // Untriggered items with a floating step are queued as copies
                                    // for trailing; an item with FloatingPrice 0 never trails.
                                    if (KnFuncHelp.CheckDoubleZero(item.FloatingPrice)) continue;
                                    updateList.Add(item.Copy());
                                }
                            }
                        }
                        #endregion

                        #region 处理空头风控
                        // Same handling as the long group, applied to the short key.
                        if (riskControlList.ContainsKey(shortKey))
                        {
                            //lastPrice等于0或为空时组合不进行处理
                            if (instrument.fieldType != KNInstrumentFieldType.Combination && KnFuncHelp.CheckDoubleZero(data.nLastPrice))
                            {
                                continue;
                            }

                            if (!KnDataCenter.GetExchangeStatusByProduct(instrument.szExchangeID, instrument.szProductID))
                            {
                                IxveZa.Write(IxveZaEnum.Trace, "止损止盈 因交易所状态而抛除行情 行情信息：交易所：{0} 品种：{1} 合约：{2} 更新时间：{3}"
                                    , instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, DorriVik.KnTimeHelper.StampToDateTime(data.szUpdateTime).ToString());
                                continue;
                            }

                            foreach (KnRiskControl item in riskControlList[shortKey].Values)
                            {
                                if (item.RiskStatus != KnRiskStatus.Available) continue;

                                //注意查看止损止盈触发方式
                                KnRiskTirggerWay tirggerWay = KnRiskTirggerWay.Loss;
                                if (CheckRiskControlTirgger(item, data, instrument, currRiskParams, ref tirggerWay))
                                {
                                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 止损止盈项达到触发点-> ID：{0}，账号：{1}，合约：{2}，持仓方向：{3}，投保：{4}，手数：{5}，止损价：{6}，止盈价：{7}，浮动价：{8}，浮动基准：{9}，有效期：{10}"
                                        , item.RiskControlID, item.AccountID, item.InstrumentID, KnEnumReflection.ReflectionSide(item.Side), KnEnumReflection.ReflectionHedgeFlag(item.HedgeFlag)
                                        , item.Volume, item.LossPrice, item.ProfitPrice, item.FloatingPrice, item.FloatingBasePrice, item.RiskValidity);

                                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 止损止盈 {0} 触发点行情信息-> 最新价：{1}，买一价：{2}，卖一价：{3}，更新时间：{4}，触发方式：{5}"
                                        , item.RiskControlID, data.nLastPrice, data.BidPrice1, data.AskPrice1, data.szUpdateTime, KnRiskControlEnumReflection.ReflectionRiskTirggerWay(tirggerWay));

                                    item.Start(riskParams, tirggerWay);
                                }
                                else
                                {
                                    if (KnFuncHelp.CheckDoubleZero(item.FloatingPrice)) continue;
                                    updateList.Add(item.Copy());
                                }
                            }
                        }
                        #endregion

                        // Adjustments run only after both groups have been enumerated, because
                        // RiskFloatingAdjust calls SetRiskList, which replaces entries in the
                        // dictionaries enumerated above. The lock taken again inside SetRiskList
                        // succeeds because Monitor locks are re-entrant on the same thread.
                        foreach (KnRiskControl item in updateList)
                        {
                            RiskFloatingAdjust(item, data, instrument);
                        }
                    }
                }
            }
        }
        #endregion

        #region 验证触发条件
        /// <summary>
        /// 验证止损止盈是否达到重新触发条件
        /// </summary>
        /// <param name="riskControl"></param>
        /// <param name="marketData"></param>
        /// <returns></returns>
        static bool CheckRiskControlTirgger(KnRiskControl riskControl, KNDtSrvMarketDataField marketData, KNInstrumentField instrument, KnRiskControlParams riskParams, ref KnRiskTirggerWay tirggerWay)
        {
            // Both hit counters are updated on every call, and loss is checked first, so if both
            // thresholds are reached on the same quote the trigger way is Loss. Example: with
            // LossContinuousCount 3, a long stop at 95 fires on the third consecutive quote below
            // 95, and any quote that is not a hit resets the count to 0. A zero price never counts
            // as a hit.
            double lossUsePrice = 0;
            double profitUsePrice = 0;

            //止损止盈项不满足触发连续计数次数
            GetRiskControlUsePrice(riskControl, marketData, riskParams, ref lossUsePrice, ref profitUsePrice);

            // For a long, a loss hit means LossPrice is above the use price; for a short, below
            // it. Loss hits use CompareDouble, while profit hits below use plain <= and >=.
            if (!KnFuncHelp.CheckDoubleZero(riskControl.LossPrice) &&
                (riskControl.Side == KNTSide.Bull ? KnFuncHelp.CompareDouble(riskControl.LossPrice, lossUsePrice) == CompareResult.GT
                : KnFuncHelp.CompareDouble(riskControl.LossPrice, lossUsePrice) == CompareResult.LT))
            {
                riskControl.HitLossCount++;
            }
            else
            {
                riskControl.HitLossCount = 0;
            }

            if (!KnFuncHelp.CheckDoubleZero(riskControl.ProfitPrice) &&
                (riskControl.Side == KNTSide.Bull ? riskControl.ProfitPrice <= profitUsePrice
                : riskControl.ProfitPrice >= profitUsePrice))
            {
                riskControl.HitProfitCount++;
            }
            else
            {
                riskControl.HitProfitCount = 0;
            }

            if (riskControl.HitLossCount >= riskParams.LossContinuousCount)
            {
                tirggerWay = KnRiskTirggerWay.Loss;
                return true;
            }

            if (riskControl.HitProfitCount >= riskParams.ProfitContinuousCount)
            {
                tirggerWay = KnRiskTirggerWay.Profit;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 计算止损止盈使用的价格
        /// </summary>
        /// <param name="riskControl"></param>
        /// <param name="marketData"></param>
        /// <param name="lossUsePrice"></param>
        /// <param name="profitUsePrice"></param>
        static void GetRiskControlUsePrice(KnRiskControl riskControl, KNDtSrvMarketDataField marketData, KnRiskControlParams riskParams, ref double lossUsePrice, ref double profitUsePrice)
        {
            // The loss use price follows LossMarketPriceType and the profit use price
            // ProfitMarketPriceType. HangPrice takes bid1 for longs and ask1 for shorts. Any other
            // combination leaves the price at 0.
            if (riskParams.LossMarketPriceType == KnRiskMarketPriceType.LastPrice)
            {
                lossUsePrice = marketData.nLastPrice;
            }
            else if (riskParams.LossMarketPriceType == KnRiskMarketPriceType.AskBidPrice && riskControl.Side == KNTSide.Bull)
            {
                lossUsePrice = marketData.BidPrice1;
            }
            else if (riskParams.LossMarketPriceType == KnRiskMarketPriceType.AskBidPrice && riskControl.Side == KNTSide.Bear)
            {
                lossUsePrice = marketData.AskPrice1;
            }

            if (riskParams.ProfitMarketPriceType == KnRiskMarketPriceType.LastPrice)
            {
                profitUsePrice = marketData.nLastPrice;
            }
            else if (riskParams.ProfitMarketPriceType == KnRiskMarketPriceType.AskBidPrice)
            {
                profitUsePrice = riskControl.Side == KNTSide.Bull ? marketData.BidPrice1 : marketData.AskPrice1;
            }
        }
        #endregion

        #region 浮动价格调整
        /// <summary>
        /// 浮动价格调整
        /// </summary>
        /// <param name="riskControl"></param>
        /// <param name="marketData"></param>
        static void RiskFloatingAdjust(KnRiskControl riskControl, KNDtSrvMarketDataField marketData, KNInstrumentField instrument)
        {
            // Trails the stop on an untriggered copy; items without a loss price are left alone. A
            // long moves only when the last price exceeds base plus step, and a short only when it
            // falls below base minus step.
            if (KnFuncHelp.CheckDoubleZero(riskControl.LossPrice)) return;

            double moveDiffer = 0;
            int multiInteger = 1;

            if (riskControl.Side == KNTSide.Bull && KnFuncHelp.CompareDouble(marketData.nLastPrice, riskControl.FloatingBasePrice + riskControl.FloatingPrice) == CompareResult.GT)
            {
                moveDiffer = marketData.nLastPrice - riskControl.FloatingBasePrice;
            }
            else if (riskControl.Side == KNTSide.Bear && KnFuncHelp.CompareDouble(marketData.nLastPrice, riskControl.FloatingBasePrice - riskControl.FloatingPrice) == CompareResult.LT)
            {
                moveDiffer = riskControl.FloatingBasePrice - marketData.nLastPrice;
                multiInteger = -1;
            }
            else
            {
                return;
            }

            //注意：调整的是止损触发价 考虑到还要调整浮动基数

            //余数不进行处理
            double remainderValue = Math.IEEERemainder(moveDiffer, riskControl.FloatingPrice);

            //那一档的价格之差
            double ticksDifference = Math.Ceiling(riskControl.FloatingPrice / instrument.dbPriceTick);

            //移动点差
            double movePointsDifference = moveDiffer / instrument.dbPriceTick;


            // The stop moves in whole steps measured in ticks. Example for a long: base 100, step
            // 2, tick 0.5, last 105 gives moveDiffer 5, a step of ceil(2/0.5)=4 ticks and a move
            // of 10 ticks; floor(10/4)=2 steps, so the loss price and the base both rise by 4 and
            // the base becomes 104. A short with base 100 and last 95 moves both down by 4, to 96.
            double moveValue = Math.Floor(movePointsDifference / ticksDifference) * riskControl.FloatingPrice * multiInteger;

            //浮动调整差价等于0不进行处理
            if (KnFuncHelp.CheckDoubleZero(moveValue)) return;

            // The stop and the base move together, so the next move is measured from the new base;
            // with base 104, a repeated 105 quote fails the 106 threshold and moves nothing.
            riskControl.LossPrice += moveValue;
            riskControl.FloatingBasePrice += moveValue;

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 浮动调整。");
            // Written back through SetRiskList because this is a copy. That replaces the stored
            // item by ID, recomputes the group's nearest prices and raises OnRiskLatelyChange.
            SetRiskList(riskControl);
            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 浮动调整结束。");
        }
        #endregion

        #endregion
    }
}
