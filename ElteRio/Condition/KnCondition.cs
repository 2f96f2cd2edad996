/*
 * Holds one conditional order's settings and status. Once started, it runs the order through a
 * background state machine: it places the order, waits for the replies, can cancel after a delay
 * and re-send the unfilled volume, and then settles on Complete or Error. Start hands a copy to
 * KnConditionCenter.ConditionTirggerAction, attaches three handlers to the static KnReceiveData
 * events, loads the login's front and session IDs, and launches TailStateMachine on a background
 * thread. The handlers and the worker thread share the stateMachine object. The handlers store
 * order and cancel replies in its tables, the worker polls those tables every millisecond, and
 * both lock on that object. Each status change is pushed to KnConditionCenter.EditCondition and
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRio.TradeApi;
using System.Threading;
using DorriVik.BravaTor;
using ElteRio.ISM;
using IxveZa;
using KNPlugin;

namespace ElteRio.Condition
{
    /// <summary>
    /// 条件单
    /// </summary>
    [Serializable()]
    public class KnCondition
    {
        /// <summary>
        /// Identifies the order in every log line the state machine writes; Copy carries it into
        /// the new instance.
        /// </summary>
        public string conditionID = string.Empty;
        /// <summary>
        /// 触发器
        /// </summary>
        public KnTrigger conditionTrigger;
        /// <summary>
        /// 条件单时间
        /// </summary>
        public DateTime conditionTime;
        /// <summary>
        /// 交易日
        /// </summary>
        public string conditionTradeDay;
        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime conditionTriggerTime;
        /// <summary>
        /// 条件单状态
        /// </summary>
        public KnConditionStatus conditionStatus = KnConditionStatus.WaitComplete;
        /// <summary>
        /// 状态描述
        /// </summary>
        public string conditionStatusMessage;

        /// <summary>
        /// Excluded from serialization and not changed anywhere in this class; Copy carries it into
        /// the new instance.
        /// </summary>
        [NonSerialized]
        public int ContinuousCount = 0;
        /// <summary>
        /// 报单--子账户ID
        /// </summary>
        public string ai_SubAccountID;
        /// <summary>
        /// 报单--合约号
        /// </summary>
        public string ai_InstrumentID;
        /// <summary>
        /// 报单--买卖指示
        /// </summary>
        public KNTDirection ai_Direction;
        /// <summary>
        /// 报单--开平指示
        /// </summary>
        public KNTOffset ai_Offset;
        /// <summary>
        /// 报单--投机套保指示
        /// </summary>
        public KNTHedgeFlag ai_HedgeFlag;
        /// <summary>
        /// 报单--报单类型
        /// </summary>
        public KNTPriceType ai_PriceType;
        /// <summary>
        /// 报单--委托价格
        /// </summary>
        public double ai_Price;
        /// <summary>
        /// 报单--超价跳数
        /// </summary>
        public int ai_OverPrice;
        /// <summary>
        /// 报单--手数
        /// </summary>
        public int ai_Volume;
        /// <summary>
        /// 触发器属性--指数类型
        /// </summary>
        public KNTMarketPrice ti_mPriceType;
        /// <summary>
        /// 触发器属性--连续时间
        /// </summary>
        public int ti_Continuous;
        /// <summary>
        /// 触发器属性--判断符
        /// </summary>
        public CompareResult1 ti_Judge;
        /// <summary>
        /// 触发器属性--数值
        /// </summary>
        public double ti_Value;
        /// <summary>
        /// 触发器属性--时间
        /// </summary>
        public DateTime ti_Time;
        /// <summary>
        /// 辅助功能--是否撤单
        /// </summary>
        public bool fu_Cancel;
        /// <summary>
        /// 辅助功能--撤单时间
        /// </summary>
        public int fu_CancelTime;
        /// <summary>
        /// 辅助功能--是否再次报单
        /// </summary>
        public bool fu_AnewOrder;
        /// <summary>
        /// 辅助功能--是否强制指定成交
        /// </summary>
        public bool fu_PointImpose;
        /// <summary>
        /// 辅助功能--强制指定成交点差
        /// </summary>
        public int fu_ImposeValue;
        
        /// <summary>
        /// Holds the request IDs of both orders and the reply tables, keyed by order key or order
        /// index. It is also the lock object shared by the worker thread and the three reply
        /// handlers. Copy does not carry it, so a copy starts with a fresh one from this
        /// initialiser.
        /// </summary>
        [NonSerialized]
        private KnConditionStateMachine stateMachine = new KnConditionStateMachine();
        /// <summary>
        /// Filled by Start from the first trade login. Its frontID and sessionID decide which order
        /// replies belong to this instance, and they form the start of the keys the worker looks
        /// up.
        /// </summary>
        [NonSerialized]
        private KNTTradeLoginField tradeLoginField = new KNTTradeLoginField();

        /// <summary>
        /// Set by SetIsStarted or at the end of a successful Start. While it is true, Start returns
        /// at once, so no handlers are attached and no worker thread runs for this instance.
        /// </summary>
        [NonSerialized]
        private bool IsStart = false;
        /// <summary>
        /// Makes the cancel delay happen only on the first pass through the WaitCancelOrder branch.
        /// </summary>
        [NonSerialized]
        private bool cancelTimeFlag = false;
        /// <summary>
        /// Counts passes of the worker loop across all states. It is never reset, so the limit
        /// checked in the loop covers the order's whole life rather than one state.
        /// </summary>
        [NonSerialized]
        private int statusMachineTimeOut = 0;
        //添加设置自启动的方法，防止条件已达成，在第一次发单时没有自启动运行的标志导致自己无法启动
        public void SetIsStarted()
        {
            IsStart = true;
        }
        public bool GetIsStarted()
        {
            return IsStart;
        }
        /// <summary>
        /// 条件单开始执行
        /// </summary>
        public  void Start()
        {
            // Once IsStart is set, later calls stop here, so the handlers are not attached twice
            // and no second worker thread starts.
            if (IsStart) return ;
            //最早检测触发器
            KnConditionCenter.ConditionTirggerAction(Copy());
            //触发时间
            conditionTriggerTime = DateTime.Now;

            //公共事件--报单响应
            KnReceiveData.OnReceiveOrder += new KnReceiveData.ReceiveOrder(KnReceiveData_OnReceiveOrder);    
            //公共事件--报单错误响应
            KnReceiveData.OnReceiveOrderInsert += new KnReceiveData.ReceiveOrderInsert(KnReceiveData_OnReceiveOrderInsert);
            //公共事件--撤单响应
            KnReceiveData.OnReceiveCancelOrderAction += new KnReceiveData.ReceiveCancelOrderAction(KnReceiveData_OnReceiveCancelOrderAction);
            
            // If the login field cannot be loaded, Start returns here without launching the worker
            // and without setting IsStart.
            if (!KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(),ref tradeLoginField))  return;

            // The worker runs until the order reaches Complete or Error or the timeout ends it; as
            // a background thread it does not keep the process alive when the application exits.
            Thread tailMachineThread = new Thread(TailStateMachine);
            //后面加密的启动，增加后台线程的设置
            tailMachineThread.IsBackground = true;
            tailMachineThread.Start();
            //加判断是否已自启动
            IsStart = true;
        }
        /// <summary>
        /// 状态机
        /// </summary>
        public  void  TailStateMachine()
        {

            // Each pass reads conditionStatus and runs the step for that state. A branch that
            // changes the status without breaking lets the next pass run the following step, and
            // each break ends the thread.
            while(true)
            {
                Thread.Sleep(1);//ms
                //状态机超时检测
                statusMachineTimeOut++;
                // Each pass sleeps at least 1 ms, so 500000 passes take at least about 500
                // seconds, and the whole cancel delay counts as a single pass. On timeout the
                // thread just stops: the status stays as it was and EditCondition is not called.
                if (statusMachineTimeOut >500000)
                {
                    IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 条件单超时！", conditionID);
                    break;
                }
                //等待报单 ,并行线程数据流问题，需要更新条件状态
                //引发条件单的行情可能同时进行处理两次操作，因而报单可能被处理两次
                if (conditionStatus == KnConditionStatus.WaitComplete)
                {
                    
                    List<int> requestLst=new List<int>();
                    IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] 条件单报单 ID:{0}", conditionID);
                    // A single call may split the volume into several requests. requestLst
                    // receives every request ID, and the response check waits for all of them.
                    // The reply handlers run on other threads and read firstReqeust under the same
                    // lock, so the order is sent and the list swapped in while holding it.
                    lock (stateMachine)
                    {
                        KnTradeApi.KNReqOrderInsertAuto(ai_InstrumentID, ai_Direction, ai_Offset, ai_HedgeFlag, ai_Volume, ai_PriceType, ai_Price, ai_OverPrice, out requestLst);
                        //第一次报单
                        stateMachine.firstReqeust = requestLst;                                                   
                    }
                    // Once the first order is sent, the instrument's market data subscription is
                    // released; no later state subscribes again.
                    KnInstrumentSubcriptionManager.UnSubcription(ai_InstrumentID, SubcriptionType.MarketData);
                    
                    //变更状态
                    conditionStatus = KnConditionStatus.WaitRspOrder;
                    conditionStatusMessage = "等待报单响应...";
                    // EditCondition receives this live instance, unlike the copy Start passes to
                    // the trigger check.
                    KnConditionCenter.EditCondition(this);

                    IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 条件单报单完成，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                }
                //等待报单响应
                else if (conditionStatus == KnConditionStatus.WaitRspOrder)
                {
                    // notHasFinish marks a request that has no reply yet. hasFail marks a reply
                    // whose status is Unknown, which this code treats as a failed order.
                    bool notHasFinish = false;
                    bool hasFail = false;
                    lock (stateMachine)
                    {
                        //是否所有报单都已响应（全响应 or 全未响应）
                        foreach (var requestID in stateMachine.firstReqeust)
                        {
                            // Builds the key the reply handlers store under through
                            // KnDataCenter.GetOrderFieldKey, by plain concatenation: frontID 1,
                            // sessionID 23 and request 4 give "1234". If the two keys ever differ,
                            // this lookup never succeeds and the state waits until the timeout.
                            string key = tradeLoginField.frontID+""+tradeLoginField.sessionID+""+requestID;
                            if (!stateMachine.firstRequestOrder.ContainsKey(key))
                            {
                                notHasFinish = true;
                            }
                            else
                            {
                                if (stateMachine.firstRequestOrder[key].orderStatus == KNTOrderStatus.Unknown)//失败
                                {
                                    hasFail = true;
                                }
                                //为什么有发单时判断是否还存在，分批成交存在剩余情况
                                if(!stateMachine.firstRequestOrder.ContainsKey(key))
                                {
                                    notHasFinish = true;
                                    break;
                                }
                            }
                        }
                    }
                    //必须是所有报单均已有响应
                    if (notHasFinish) continue;

                    //响应失败
                    if (hasFail)
                    {
                        // A single Unknown reply fails the whole order even when other requests
                        // were accepted, and the worker ends without cancelling those.
                        conditionStatus = KnConditionStatus.Error;
                        conditionStatusMessage = "第一次报单失败，条件单结束...";
                        KnConditionCenter.EditCondition(this);

                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 第一次报单已响应，报单失败，条件单结束:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                    else if(fu_Cancel)
                    {
                        // There is no break here, so the next pass enters the WaitCancelOrder
                        // branch and starts the cancel delay.
                        conditionStatus = KnConditionStatus.WaitCancelOrder;
                        conditionStatusMessage = "等待撤单...";
                      
                        KnConditionCenter.EditCondition(this);
                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 报单已响应，等待撤单，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                    }
                    else//确认已发送或已成交 不管部分成交全部成交还是未成交
                    {
                       
                        //变更状态
                        conditionStatus = KnConditionStatus.Complete;
                        conditionStatusMessage = "条件单完成：";

                        lock (stateMachine)
                        {
                            // Each stored reply adds its order index and status text, so two
                            // replies leave the message with two ",index:… status:…" parts.
                            foreach (var orderResponse in stateMachine.firstRequestOrder.Values)
                            {
                                conditionStatusMessage = conditionStatusMessage + ",index:" + orderResponse.orderIndex + " status:" + orderResponse.orderStatusMsg;            
                            }
                        }
                        KnConditionCenter.EditCondition(this);
                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 报单已响应，条件单完成，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                }
                //等待撤单--
                else if (conditionStatus == KnConditionStatus.WaitCancelOrder)
                {
                    //撤单倒计时
                    if(!cancelTimeFlag)
                    {
                        // fu_CancelTime is in seconds, and the sleep holds the worker for that
                        // whole time. Meanwhile replies keep arriving through the handlers and
                        // update the stored orders checked below.
                        Thread.Sleep(fu_CancelTime * 1000);
                        cancelTimeFlag = true;
                    }
                    bool hasCancel = false;
                    lock (stateMachine)
                    {
                        //是否有可撤的
                        foreach (var orderResponse in stateMachine.firstRequestOrder.Values)
                        {
                            // KnDataCenter.DetectionOrderStatus decides, for each stored reply,
                            // whether a cancel is sent for it. Each reply it accepts gets a cancel
                            // request and a false entry, keyed by order index, in both cancel
                            // tables.
                            if (KnDataCenter.DetectionOrderStatus(orderResponse))
                            {
                                hasCancel = true;
                                IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] 条件单撤单 ID:{0}", conditionID);
                                conditionStatusMessage = conditionStatusMessage + ",index:" + orderResponse.orderIndex + " status:" + orderResponse.orderStatusMsg;
                                KnTradeApi.KNReqCancelOrderAction(orderResponse.orderIndex);
                                // The entries are added inside the same lock the cancel handler
                                // needs, so a reply handled on another thread finds them in place
                                // and can mark them.
                                stateMachine.cancelResponse.Add(orderResponse.orderIndex, false);
                                stateMachine.cancelResult.Add(orderResponse.orderIndex, false);
                            }
                        }
                    }
                    //全部成交，无可撤单的，直接进入下一阶段等待是否二次报单
                    if (hasCancel)
                    {
                        //变更状态
                        conditionStatus = KnConditionStatus.WaitRspCancelOrder;
                        conditionStatusMessage = "等待撤单响应...";
                        
                        KnConditionCenter.EditCondition(this);

                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 撤单已发出，等待撤单响应，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                    }
                    else//报单已经成交完毕 
                    {
                        //变更状态
                        conditionStatus = KnConditionStatus.Complete;
                        conditionStatusMessage = "报单已全部成交，条件单完成！";
                        KnConditionCenter.EditCondition(this);
                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 报单已全部成交，条件单完成！，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                }
                //等待撤单响应
                else if (conditionStatus == KnConditionStatus.WaitRspCancelOrder)
                {
                    bool hasNotResponse = false;
                    bool hasFail = false;
                    lock (stateMachine)
                    {
                        // Both tables hold at least one entry here, because this state is entered
                        // only after a cancel was sent. Any unanswered cancel keeps the state
                        // waiting, and once all have answered, any rejected one fails the order.
                        hasNotResponse = stateMachine.cancelResponse.Values.Contains(false);//是否都已响应 
                        hasFail = stateMachine.cancelResult.Values.Contains(false);//是否有误
                    }
                    //一个都没响应 或者部分响应
                    if (hasNotResponse)
                    {
                        continue;
                    }
                    else if (hasFail)
                    {
                        conditionStatus = KnConditionStatus.Error;
                        conditionStatusMessage = "第一次撤单失败，条件单结束...";
                        
                        KnConditionCenter.EditCondition(this);
                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 第一次撤单已响应，撤单失败，条件单结束，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                    else
                    {
                        // Re-sending happens only after every cancel succeeded; with fu_AnewOrder
                        // off, the order ends as Complete.
                        if (fu_AnewOrder)
                        {
                            //变更状态
                            conditionStatus = KnConditionStatus.WaitAnewOrder;
                            conditionStatusMessage = "等待重新报单...";
                           
                            KnConditionCenter.EditCondition(this);
                            IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 撤单已响应，等待重新报单，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        }
                        else
                        {
                            //变更状态
                            conditionStatus = KnConditionStatus.Complete;
                            conditionStatusMessage = "已完成...";
                            KnConditionCenter.EditCondition(this);
                            IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 撤单已响应，条件单完成，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                            break;
                        }
                    }
                }
                //等待重新下单--发送第二次报单
                else if (conditionStatus == KnConditionStatus.WaitAnewOrder)
                {
                    List<int> requestLst = new List<int>();
                    IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] 条件单报单 ID:{0}", conditionID);

                    // The second order sends the part of ai_Volume the first order left unfilled,
                    // the quantity that was cancelled.
                    lock (stateMachine)
                    {
                        // Traded volume is summed over the first order's stored replies. With
                        // ai_Volume 10 and replies showing 3 and 4 lots traded, 3 lots are sent.
                        // Price, price type and over-price ticks stay the same as for the first
                        // order.
                        KnTradeApi.KNReqOrderInsertAuto(ai_InstrumentID, ai_Direction, ai_Offset, ai_HedgeFlag, ai_Volume - stateMachine.firstRequestOrder.Values.Sum(i => i.volumeTraded), ai_PriceType, ai_Price, ai_OverPrice, out requestLst);
                        //第二次报单
                        stateMachine.againReqeust = requestLst;                       
                    }
                    //变更状态
                    conditionStatus = KnConditionStatus.WaitRspAnewOrder;
                    conditionStatusMessage = "等待再次报单完成...";
                   
                    KnConditionCenter.EditCondition(this);
                    IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 再次报单已发出，等待报单响应，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                }
                //等待重新下单响应
                else if (conditionStatus == KnConditionStatus.WaitRspAnewOrder)
                {
                    // The same completion check as for the first order, run against the second
                    // order's request IDs and reply table.
                    bool notHasFinish = false;
                    bool hasFail = false;
                    lock (stateMachine)
                    {
                        foreach (var requestID in stateMachine.againReqeust)
                        {
                            // Keys are built the same way as for the first order and must match
                            // KnDataCenter.GetOrderFieldKey, or this state waits until the
                            // timeout.
                            string key = tradeLoginField.frontID + "" + tradeLoginField.sessionID + "" + requestID;
                            if (!stateMachine.againRequestOrder.ContainsKey(key))
                            {
                                notHasFinish = true;
                            }
                            else
                            {
                                if (stateMachine.againRequestOrder[key].orderStatus == KNTOrderStatus.Unknown)//失败
                                {
                                    hasFail = true;
                                }

                                if (!stateMachine.againRequestOrder.ContainsKey(key))
                                {
                                    notHasFinish = true;
                                    break;
                                }
                            }
                        }
                    }
                    //必须是所有报单均已有响应
                    if (notHasFinish) continue;
                    
                    //完成 
                    if(hasFail)
                    {
                        // Only the second order's replies decide the outcome here; the first
                        // order's fills are not checked again.
                        conditionStatus = KnConditionStatus.Error;
                        conditionStatusMessage = "第二次报单失败，条件单结束...";
                        
                        KnConditionCenter.EditCondition(this);

                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 第二次报单已响应，报单失败，条件单结束:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                    else
                    {
                        //变更状态
                        conditionStatus = KnConditionStatus.Complete;
                        conditionStatusMessage = "已完成...";
                        KnConditionCenter.EditCondition(this);
                        IxveZa.IxveZa.Write(IxveZaEnum.WARNING, "[ConditionCenter] ID:{0} 再次报单已响应，条件单完成，状态变更为:{1}", conditionID, KnConditionEnumReflection.ReflectionConditionStatus(conditionStatus));
                        break;
                    }
                    
                }
            }
        }
        /// <summary>
        /// 报单错误响应
        /// </summary>
        /// <param name="data"></param>
        private  void KnReceiveData_OnReceiveOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo)
        {
            // Runs from KnReceiveData's static event, so it sees order replies for every
            // condition. A reply is kept only when its front and session match this instance's
            // login and its request ID is in one of this order's request lists. A later reply for
            // the same key replaces the earlier one, so each table holds the latest state of each
            // order.
            lock (stateMachine)
            {
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && stateMachine.firstReqeust.Contains(data.requestID))
                {
                    if (!stateMachine.firstRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)))
                    {
                        stateMachine.firstRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        stateMachine.firstRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
                // Checked separately from the first list, so a request ID present in both lists
                // would be stored in both tables.
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && stateMachine.againReqeust.Contains(data.requestID))
                {
                    if (!stateMachine.againRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)))
                    {
                        stateMachine.againRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        stateMachine.againRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
            }
        }
        /// <summary>
        /// 报单响应
        /// </summary>
        /// <param name="data"></param>
        private  void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            // Uses the same filtering and upsert as the insert-error handler, for the normal order
            // reply; the worker only sees replies that pass through one of these two handlers.
            lock (stateMachine)
            {
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && stateMachine.firstReqeust.Contains(data.requestID))
                {
                    if (!stateMachine.firstRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)))
                    {
                        stateMachine.firstRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        stateMachine.firstRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
                if (data.frontID == tradeLoginField.frontID && data.sessionID == tradeLoginField.sessionID && stateMachine.againReqeust.Contains(data.requestID))
                {
                    if (!stateMachine.againRequestOrder.ContainsKey(KnDataCenter.GetOrderFieldKey(data)))
                    {
                        stateMachine.againRequestOrder.Add(KnDataCenter.GetOrderFieldKey(data), data);
                    }
                    else
                    {
                        stateMachine.againRequestOrder[KnDataCenter.GetOrderFieldKey(data)] = data;
                    }
                }
            }
        }
        /// <summary>
        /// 报撤响应事件
        /// </summary>
        /// <param name="data"></param>
        /// <param name="requestID"></param>
        private  void KnReceiveData_OnReceiveCancelOrderAction(KNTCancelOrderRespField cancelData ,KNTRspInfoField data, int requestID)
        {
            // Matches cancel replies by order index only, with no front or session check; indexes
            // the worker did not enter in the tables are ignored.
            lock (stateMachine)
            {
                if (stateMachine.cancelResponse.ContainsKey(cancelData.orderIndex))
                {
                    stateMachine.cancelResponse[cancelData.orderIndex] = true;
                }
                if (stateMachine.cancelResult.ContainsKey(cancelData.orderIndex))
                {
                    // ErrorID 0 counts as success. Any other value makes the worker end the order
                    // as Error once all cancels have answered.
                    stateMachine.cancelResult[cancelData.orderIndex] = data.ErrorID == 0 ? true : false;
                }
            }
        }
        /// <summary>
        /// 生成纯数据对象
        /// </summary>
        /// <returns></returns>
        public KnCondition Copy()
        {
            // Builds a new instance whose order, trigger and helper settings, status, trade day,
            // IsStart and ContinuousCount match this one. The cancel-delay flag and the timeout
            // counter keep their defaults. The state machine and login field come fresh from the
            // field initialisers, so the copy holds none of this order's reply tables and has no
            // handlers attached.
            KnCondition cdt = new KnCondition();
            cdt.conditionID = conditionID;
            cdt.conditionTime = conditionTime;
            cdt.conditionTrigger = conditionTrigger;
            cdt.conditionTriggerTime = conditionTriggerTime;
            cdt.ai_Direction = ai_Direction;
            cdt.ai_HedgeFlag = ai_HedgeFlag;
            cdt.ai_InstrumentID = ai_InstrumentID;
            cdt.ai_Offset = ai_Offset;
            cdt.ai_OverPrice = ai_OverPrice;
            cdt.ai_PriceType = ai_PriceType;
            cdt.ai_SubAccountID = ai_SubAccountID;
            cdt.ai_Volume = ai_Volume;
            cdt.ti_Continuous = ti_Continuous;
            cdt.ti_Judge = ti_Judge;
            cdt.ti_mPriceType = ti_mPriceType;
            cdt.ti_Time = ti_Time;
            cdt.ti_Value = ti_Value;
            cdt.fu_AnewOrder = fu_AnewOrder;
            cdt.fu_Cancel = fu_Cancel;
            cdt.fu_CancelTime = fu_CancelTime;
            cdt.fu_ImposeValue = fu_ImposeValue;
            cdt.fu_PointImpose = fu_PointImpose;
            cdt.ai_Price = ai_Price;
            cdt.conditionStatus = conditionStatus;
            cdt.conditionStatusMessage = conditionStatusMessage;
            // IsStart is copied, so a copy of a started order returns at once from its own Start.
            cdt.IsStart = IsStart;
            cdt.ContinuousCount = ContinuousCount;
            cdt.conditionTradeDay = conditionTradeDay;

            return cdt;
        }

    }
}
