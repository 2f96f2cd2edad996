namespace ElteRio.RiskControl
{
    /// <summary>
    /// States of a risk-control rule. Members are numbered by position, so only append new ones;
    /// the order here differs from KnConditionStatus, so values must not be cast between the two
    /// enums.
    /// </summary>
    public enum KnRiskStatus
    {
        /// <summary>
        /// 挂起
        /// </summary>
        Suspended,
        /// <summary>
        /// 可用
        /// </summary>
        Available,
        /// <summary>
        /// 启动
        /// </summary>
        Start,
        /// <summary>
        /// Waiting for the reply to the risk order.
        /// </summary>
        WaitRspOrder,
        /// <summary>
        /// Waiting to cancel the order.
        /// </summary>
        WaitCancelOrder,
        /// <summary>
        /// The rule has run to completion.
        /// </summary>
        Complete,
        /// <summary>
        /// 等待响应撤单
        /// </summary>
        WaitRspCancelOrder,
        /// <summary>
        /// Waiting to resubmit, then waiting for the reply to the resubmit.
        /// </summary>
        WaitAnewOrder,
        WaitRspAnewOrder,
        /// <summary>
        /// The trade reported an error.
        /// </summary>
        Error,
    }
}
