namespace KNOrderInsert
{
    /// <summary>
    /// 下单板模式
    /// </summary>
    public enum KnOrderChannelType
    {
        /// <summary>
        /// Normal entry. Load restores it when UseTradingTool is 2.
        /// </summary>
        Key1,   //普通下单
        Key2,   //两键下单
        Key3    //三键下单
    }
}
