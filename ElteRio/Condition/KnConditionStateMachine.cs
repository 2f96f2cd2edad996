/*
 * Holds per-order bookkeeping as public collections with no logic of its own: request IDs and
 * orders for first and repeat order placement, plus cancel response and result flags keyed by
 * Int32.
 */
using System;
using System.Collections.Generic;
using DorriVik;
using ElteRio.TradeApi;

namespace ElteRio.Condition
{
    /// <summary>
    /// 条件单状态机
    /// </summary>
    public class KnConditionStateMachine
    {
        //首次下单请求ID
        public List<Int32> firstReqeust = new List<Int32>();
        /// <summary>
        /// Order dictionaries are keyed by string, while the request lists hold Int32 IDs; nothing
        /// here links the two.
        /// </summary>
        public Dictionary<string, KNTOrderField> firstRequestOrder = new Dictionary<string, KNTOrderField>();

        //再次下单请求ID
        public List<Int32> againReqeust = new List<Int32>();
        public Dictionary<string, KNTOrderField> againRequestOrder = new Dictionary<string, KNTOrderField>();

        //撤单响应
        public Dictionary<Int32, Boolean> cancelResponse = new Dictionary<Int32, Boolean>();

        //撤单结果
        public Dictionary<Int32, Boolean> cancelResult = new Dictionary<Int32, Boolean>();
    }
}
