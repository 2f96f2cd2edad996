namespace ElteRio.Condition
{
    /// <summary>
    /// States of a conditional order. The Wait* members track an order, cancel or resubmit that is
    /// waiting for its reply.
    /// </summary>
    public enum KnConditionStatus
    {
        /// <summary>
        /// 完成
        /// </summary>
        Complete,
        /// <summary>
        /// 等待完成
        /// </summary>
        WaitComplete,
        /// <summary>
        /// 失效
        /// </summary>
        LoseEfficacy,
        /// <summary>
        /// 移除任务
        /// </summary>
        Remove,
        /// <summary>
        /// 暂停
        /// </summary>
        Suspend,
        /// <summary>
        /// 启动
        /// </summary>
        Start,
        /// <summary>
        /// 等待响应报单
        /// </summary>
        WaitRspOrder,
        /// <summary>
        /// 等待撤单
        /// </summary>
        WaitCancelOrder,
        /// <summary>
        /// 等待响应撤单
        /// </summary>
        WaitRspCancelOrder,
        /// <summary>
        /// 等待重提
        /// </summary>
        WaitAnewOrder,
        /// <summary>
        /// 等待响应重提
        /// </summary>
        WaitRspAnewOrder,
        /// <summary>
        /// 交易报错
        /// </summary>
        Error,
    }
}
