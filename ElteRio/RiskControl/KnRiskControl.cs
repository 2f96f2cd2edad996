/*
 * Runs one stop-loss/take-profit order as a polling state machine on a background thread. It
 * submits a force-close order against Side and waits for every reply. It can then cancel what is
 * still working after a delay, and can resubmit the unfilled volume. Order, order-insert and
 * cancel replies arrive on other threads through static KnReceiveData events and are filed into
 * the shared stateMachine object under its lock, and the worker reads them under the same lock.
 * Every status change is pushed to KnRiskControlCenter.SetRiskList. Start must be called first,
 * because it supplies the parameters, subscriptions and login info the worker depends on.
 */
using IxveZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElteRio.TradeApi;
using DorriVik.BravaTor;

namespace ElteRio.RiskControl
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnRiskControl
    {
        public string RiskControlID = string.Empty;
        public string AccountID;
        public string InstrumentID;
        public string TradingDay = string.Empty;
        public KNTSide Side;
        public KNTHedgeFlag HedgeFlag;
        public DateTime UpdateTime;
        public int Volume;
        public double LossPrice;
        public double ProfitPrice;
        public double FloatingPrice;
        public double FloatingBasePrice;
        public KnRiskValidity RiskValidity;
        [NonSerialized]
        private bool IsStart = false;
        public KnRiskStatus RiskStatus;
        [NonSerialized]
        public int HitProfitCount = 0;
        [NonSerialized]
        public int HitLossCount = 0;
        [NonSerialized]
        private ElteRio.Condition.KnConditionStateMachine stateMachine = new ElteRio.Condition.KnConditionStateMachine();
        [NonSerialized]
        private KNTTradeLoginField tradeLoginField = new KNTTradeLoginField();
        [NonSerialized]
        private KnRiskControlParams riskParams = new KnRiskControlParams();
        [NonSerialized]
        private KnRiskTirggerWay riskTirggerWay = KnRiskTirggerWay.Loss;
        [NonSerialized]
        private int statusMachineTimeOut = 0;
        [NonSerialized]
        private bool cancelTimeFlag = false;

        /// <summary>
        /// The three handlers are subscribed before the login lookup. If that lookup fails they
        /// stay attached, but no worker thread starts and RiskStatus stays Start.
        /// </summary>
        public void Start(KnRiskControlParams tempRiskParams, KnRiskTirggerWay tempTirggerWay)
        {
            if (IsStart == true)
            {
                return;
            }

            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单启动", RiskControlID);
            this.riskParams = tempRiskParams.Copy();
            this.riskTirggerWay = tempTirggerWay;
            this.RiskStatus = KnRiskStatus.Start;
            KnReceiveData.OnReceiveOrder += new KnReceiveData.ReceiveOrder(KnReceiveData_OnReceiveOrder);
            KnReceiveData.OnReceiveOrderInsert += new KnReceiveData.ReceiveOrderInsert(KnReceiveData_OnReceiveOrderInsert);
            KnReceiveData.OnReceiveCancelOrderAction += new KnReceiveData.ReceiveCancelOrderAction(KnReceiveData_OnReceiveCancelOrderAction);

            // Replies are matched against the front and session IDs loaded here, so this must
            // succeed before any order is sent.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref this.tradeLoginField) == false)
            {
                return;
            }

            // As a background thread, the worker does not keep the process alive at exit.
            Thread thread = new Thread(TailStateMachine);
            thread.IsBackground = true;
            thread.Start();

        }

        /// <summary>
        /// Maps the configured insert type to an API price type and price. RiskPrice becomes
        /// LastPrice with LossPrice or ProfitPrice as the price, picked by riskTirggerWay; if the
        /// way is neither, price keeps the caller's value. Any other insert type is cast through
        /// byte straight to KNTPriceType with price 0, so those members must share numeric values
        /// with KNTPriceType.
        /// </summary>
        private KNTPriceType ChangePriceType(KnRiskInsertOrderType priceType, ref double price)
        {
            if (priceType == KnRiskInsertOrderType.RiskPrice)
            {
                if (riskTirggerWay == KnRiskTirggerWay.Loss)
                {
                    price = LossPrice;
                }
                else if (riskTirggerWay == KnRiskTirggerWay.Profit)
                {
                    price = ProfitPrice;
                }
                return KNTPriceType.LastPrice;
            }
            else
            {
                price = 0;
                return (KNTPriceType)(byte)priceType;
            }
        }

        private void TailStateMachine()
        {
            while (true)
            {
                // Each pass sleeps at least 1 ms, so the 500000-pass limit gives the whole run at
                // least about 500 seconds. On timeout the worker returns without changing
                // RiskStatus or calling SetRiskList.
                Thread.Sleep(1);
                this.statusMachineTimeOut++;
                if (statusMachineTimeOut > 500000)
                {
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单超时！", RiskControlID);
                    return;
                }
                if (RiskStatus == KnRiskStatus.Start)
                {
                    var price = 0.0;
                    var priceType = ChangePriceType((riskTirggerWay == KnRiskTirggerWay.Loss ? riskParams.LossPriceType : riskParams.ProfitPriceType), ref price);
                    // The close goes against Side: Bull sells and every other side buys, always
                    // with ForceClose and the full Volume.
                    var side = Side == KNTSide.Bull ? KNTDirection.Sell : KNTDirection.Buy;
                    var adjustOverTick = 0;
                    // Tick adjustment applies only to CompetitorsPrice and ListPrice. A Bull
                    // position, which closes by selling, takes the sell adjustment, and every
                    // other side takes the buy adjustment.
                    if (priceType == KNTPriceType.CompetitorsPrice || priceType == KNTPriceType.ListPrice)
                    {
                        adjustOverTick = (Side == KNTSide.Bull ? riskParams.SellAdjustOverTick : riskParams.BuyAdjustOverTick);
                    }
                    var requestIDs = new List<int>();
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单", RiskControlID);
                    lock (stateMachine)
                    {
                        // Sent and published under the lock the reply callbacks take on other
                        // threads, so a quick reply waits until its request IDs are listed.
                        KnTradeApi.KNReqOrderInsertAuto(InstrumentID, side, KNTOffset.ForceClose, HedgeFlag, Volume, priceType, price, adjustOverTick, out requestIDs);
                        stateMachine.firstReqeust = requestIDs;
                    }
                    RiskStatus = KnRiskStatus.WaitRspOrder;
                    KnRiskControlCenter.SetRiskList(this);
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                }
                else if (RiskStatus == KnRiskStatus.WaitRspOrder)
                {
                    var isChanged = false;
                    var isFail = false;
                    // If the API returned no request IDs, this loop does nothing and the state
                    // moves on as if every reply had arrived.
                    lock (stateMachine)
                    {
                        //只要当前请求号列表里面只要有一个请求没有回来，就等待
                        foreach (var requestId in stateMachine.firstReqeust)
                        {
                            // The key is frontID, sessionID and requestID joined as text, so 1, 23
                            // and 4 give "1234". It must equal what KnDataCenter.GetOrderFieldKey
                            // builds for the reply; otherwise the reply is never found and this
                            // state waits until the timeout.
                            var orderKey = tradeLoginField.frontID.ToString() + tradeLoginField.sessionID.ToString() + requestId.ToString();
                            if (!stateMachine.firstRequestOrder.ContainsKey(orderKey))
                            {
                                isChanged = true;
                                continue;
                            }
                            if (stateMachine.firstRequestOrder[orderKey].orderStatus == KNTOrderStatus.Error)
                            {
                                isFail = true;
                            }
                            if (!stateMachine.firstRequestOrder.ContainsKey(orderKey))
                            {
                                isChanged = true;
                                break;
                            }
                        }
                    }

                    // Waiting takes precedence over failure. While any reply is missing the worker
                    // polls again, even if another reply already reported Error.
                    if (isChanged == true)
                    {
                        //如果没有完成
                        continue;
                    }

                    // An Error on any first-order reply ends the run with no cancel or
                    // resubmission.
                    if (isFail == true)
                    {
                        this.RiskStatus = KnRiskStatus.Error;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 报单已响应，报单失败，止损止盈单结束:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }

                    // Without NeedCancelOrder, a fully answered first order counts as Complete
                    // whether or not it traded.
                    if (riskParams.NeedCancelOrder == true)
                    {
                        RiskStatus = KnRiskStatus.WaitCancelOrder;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单响应完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                    }
                    else
                    {
                        this.RiskStatus = KnRiskStatus.Complete;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单响应完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }

                }
                else if (RiskStatus == KnRiskStatus.WaitCancelOrder)
                {
                    if (!cancelTimeFlag)
                    {
                        // Blocks the worker for CancelTime seconds, and this long sleep counts as
                        // a single timeout pass. A CancelTime of 0 skips the wait.
                        Thread.Sleep(riskParams.CancelTime * 1000);
                        cancelTimeFlag = true;
                    }
                    var hasOrder = false;
                    lock (stateMachine)
                    {
                        foreach (var data in stateMachine.firstRequestOrder.Values)
                        {
                            // Only orders that KnDataCenter.DetectionOrderStatus accepts get a
                            // cancel request. When none qualify, the run completes and logs that
                            // everything traded.
                            if (!KnDataCenter.DetectionOrderStatus(data))
                            {
                                continue;
                            }
                            hasOrder = true;
                            IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] 止损止盈单撤单 ID:{0}", RiskControlID);
                            // The request is sent and registered under the same lock the cancel
                            // handler takes. A fast reply therefore waits until its orderIndex is
                            // present, because the handler ignores unknown indexes. Add throws if
                            // two orders share an orderIndex.
                            KnTradeApi.KNReqCancelOrderAction(data.orderIndex);
                            stateMachine.cancelResponse.Add(data.orderIndex, false);
                            stateMachine.cancelResult.Add(data.orderIndex, false);
                        }
                    }
                    if (hasOrder == true)
                    {
                        RiskStatus = KnRiskStatus.WaitRspCancelOrder;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单开始撤单，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                    }
                    else
                    {
                        this.RiskStatus = KnRiskStatus.Complete;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单已经全部成交，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }
                }
                else if (RiskStatus == KnRiskStatus.WaitRspCancelOrder)
                {
                    var isChanged = false;
                    var isFail = false;
                    lock (stateMachine)
                    {
                        // Every cancel must be answered before the outcome is judged. For example,
                        // with two cancels where one reply has ErrorID 0 and the other does not,
                        // cancelResult holds one false and the run ends in Error.
                        isChanged = stateMachine.cancelResponse.Values.Contains(false);
                        isFail = stateMachine.cancelResult.Values.Contains(false);
                    }
                    if (isChanged == true)
                    {
                        //如果没有完成
                        continue;
                    }
                    if (isFail == true)
                    {
                        this.RiskStatus = KnRiskStatus.Error;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 撤单已响应，撤单失败，止损止盈单结束，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }
                    // Resubmission is optional. Without it, the run completes with only the first
                    // order's fills.
                    if (riskParams.NeedAgainInsert == true)
                    {
                        RiskStatus = KnRiskStatus.WaitAnewOrder;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单撤单完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));

                    }
                    else
                    {
                        this.RiskStatus = KnRiskStatus.Complete;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单撤单完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }
                }
                else if (RiskStatus == KnRiskStatus.WaitAnewOrder)
                {
                    var side = Side == KNTSide.Bull ? KNTDirection.Sell : KNTDirection.Buy;
                    var requestIDs = new List<int>();
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单报单", RiskControlID);
                    // The re-submission sends what the first order left unfilled, using XDown with
                    // price and adjustment set to 0, ignoring the configured price types.
                    lock (stateMachine)
                    {
                        // The remaining volume is Volume minus volumeTraded summed over the latest
                        // first-order snapshots, e.g. 10 - (3 + 4) = 3.
                        KnTradeApi.KNReqOrderInsertAuto(InstrumentID, side, KNTOffset.ForceClose, HedgeFlag, Volume - stateMachine.firstRequestOrder.Values.Sum(i => i.volumeTraded), KNTPriceType.AnyPrice, 0, 0, out requestIDs);
                        stateMachine.againReqeust = requestIDs;
                    }
                    RiskStatus = KnRiskStatus.WaitRspAnewOrder;
                    KnRiskControlCenter.SetRiskList(this);
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单再次报单完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                }
                else if (RiskStatus == KnRiskStatus.WaitRspAnewOrder)
                {
                    var isFail = false;
                    var isChanged = false;
                    // Uses the same wait-then-judge check as the first order, but against
                    // againReqeust and againRequestOrder. Whether the resubmission succeeds or
                    // reports Error, its outcome always ends the run.
                    lock (stateMachine)
                    {
                        //只要当前请求号列表里面只要有一个请求没有回来，就等待
                        foreach (var requestId in stateMachine.againReqeust)
                        {
                            var orderKey = tradeLoginField.frontID.ToString() + tradeLoginField.sessionID.ToString() + requestId.ToString();
                            if (!stateMachine.againRequestOrder.ContainsKey(orderKey))
                            {
                                isChanged = true;
                                continue;
                            }
                            if (stateMachine.againRequestOrder[orderKey].orderStatus == KNTOrderStatus.Error)
                            {
                                isFail = true;
                            }
                            if (!stateMachine.againRequestOrder.ContainsKey(orderKey))
                            {
                                isChanged = true;
                                break;
                            }

                        }
                    }
                    if (isChanged == true)
                    {
                        //如果没有完成
                        continue;
                    }
                    if (isFail == true)
                    {
                        this.RiskStatus = KnRiskStatus.Error;
                        KnRiskControlCenter.SetRiskList(this);
                        IxveZa.Write(IxveZaEnum.Trace, "[ConditionCenter] ID:{0} 第二次报单已响应，报单失败，止损止盈单结束:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                        return;
                    }
                    RiskStatus = KnRiskStatus.Complete;
                    KnRiskControlCenter.SetRiskList(this);
                    IxveZa.Write(IxveZaEnum.Trace, "[RiskCenter] ID:{0} 止损止盈单再次报单响应完成，状态变更为:{1}", RiskControlID, KnRiskControlEnumReflection.ReflectionRiskStatus(RiskStatus));
                    return;

                }
            }
        }

        #region API获取相关数据

        /// <summary>
        /// Every subscribed instance receives every insert reply. Only replies from this login's
        /// front and session whose requestID this instance sent are kept. A newer reply replaces
        /// the older one under the same key, so the worker always sees the latest status and traded
        /// volume.
        /// </summary>
        void KnReceiveData_OnReceiveOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo)
        {
            lock (this.stateMachine)
            {
                //判断第一次请求是否返回
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && this.stateMachine.firstReqeust.Contains(data.requestID))
                {
                    if (this.stateMachine.firstRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)) == false)
                    {
                        this.stateMachine.firstRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        this.stateMachine.firstRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && this.stateMachine.againReqeust.Contains(data.requestID))
                {
                    if (this.stateMachine.againRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)) == false)
                    {
                        this.stateMachine.againRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        this.stateMachine.againRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Order updates are filed exactly like insert replies and into the same dictionaries, so
        /// either kind of message can complete a wait.
        /// </summary>
        void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            lock (this.stateMachine)
            {
                //判断第一次请求是否返回
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && this.stateMachine.firstReqeust.Contains(data.requestID))
                {
                    if (this.stateMachine.firstRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)) == false)
                    {
                        this.stateMachine.firstRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        this.stateMachine.firstRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && this.stateMachine.againReqeust.Contains(data.requestID))
                {
                    if (this.stateMachine.againRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)) == false)
                    {
                        this.stateMachine.againRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        this.stateMachine.againRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Matches only by orderIndex and ignores requestID; indexes not registered by
        /// WaitCancelOrder are dropped. A reply marks the cancel as answered, and as succeeded only
        /// when ErrorID is 0.
        /// </summary>
        void KnReceiveData_OnReceiveCancelOrderAction(KNTCancelOrderRespField cancelData, KNTRspInfoField data, int requestID)
        {
            lock (this.stateMachine)
            {
                if (this.stateMachine.cancelResponse.ContainsKey(cancelData.orderIndex))
                {
                    this.stateMachine.cancelResponse[cancelData.orderIndex] = true;
                }

                if (this.stateMachine.cancelResult.ContainsKey(cancelData.orderIndex))
                {
                    this.stateMachine.cancelResult[cancelData.orderIndex] = (data.ErrorID == 0);
                }
            }
        }


        #endregion

        /// <summary>
        /// Joins account, instrument and the names of Side and HedgeFlag without separators. A null
        /// AccountID or InstrumentID adds nothing, since string concatenation treats null as empty.
        /// </summary>
        public string GetGroupKey()
        {
            return AccountID + InstrumentID + Side.ToString()+HedgeFlag.ToString();
        }

        /// <summary>
        /// Makes a member-by-member copy that shares stateMachine with the original, so both see
        /// the same request IDs, replies and lock. The copy gets no event subscriptions and no
        /// worker thread of its own.
        /// </summary>
        public KnRiskControl Copy()
        {
            return new KnRiskControl()
            {
                RiskControlID = this.RiskControlID,
                UpdateTime = this.UpdateTime,
                Volume = this.Volume,
                LossPrice = this.LossPrice,
                ProfitPrice = this.ProfitPrice,
                FloatingPrice = this.FloatingPrice,
                RiskValidity = this.RiskValidity,
                IsStart = this.IsStart,
                FloatingBasePrice = this.FloatingBasePrice,
                AccountID = this.AccountID,
                Side = this.Side,
                riskParams = this.riskParams,
                RiskStatus = this.RiskStatus,
                HedgeFlag = this.HedgeFlag,
                HitLossCount = this.HitLossCount,
                HitProfitCount = this.HitProfitCount,
                InstrumentID = this.InstrumentID,
                riskTirggerWay = this.riskTirggerWay,
                stateMachine = this.stateMachine,
                statusMachineTimeOut = this.statusMachineTimeOut,
                tradeLoginField = this.tradeLoginField,
                TradingDay = this.TradingDay,
                cancelTimeFlag = this.cancelTimeFlag
            };
        }
    }
}
