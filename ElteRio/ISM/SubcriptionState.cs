namespace ElteRio.ISM
{
    /// <summary>
    /// Life cycle of a subscription. The "ing" states are waiting for the server to reply.
    /// </summary>
    public enum SubcriptionState
    {
        /// <summary>
        /// 未订阅
        /// </summary>
        NotSubcription,
        /// <summary>
        /// 订阅中
        /// </summary>
        Subcriptbing,
        /// <summary>
        /// 退订中
        /// </summary>
        UnSubcriptbing,
        /// <summary>
        /// 已订阅
        /// </summary>
        SubcriptionSucess,
        /// <summary>
        /// 已退订
        /// </summary>
        UnSubcriptionSucess,
    }
}
