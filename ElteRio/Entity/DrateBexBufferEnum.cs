namespace ElteRio.Entity
{
    /// <summary>
    /// Messages queued to the order-book (handicap) panel. Members are numbered by position, so
    /// only append new ones.
    /// </summary>
    public enum DrateBexBufferEnum
    {
             /// <summary>
        /// 初始化
        /// </summary>
        Initialize,
         /// <summary>
        /// 合约变更
        /// </summary>
        InstrumentChange,
        /// <summary>
        /// 行情
        /// </summary>
        TickMarket,
        /// <summary>
        /// 档位显示改变
        /// </summary>
        Levels,
        /// <summary>
        /// 成交明细
        /// </summary>
        TreadDetail,
        /// <summary>
        /// 控件大小
        /// </summary>
        SizeChanged,
        /// <summary>
        /// Mouse input on the panel.
        /// </summary>
        MouseDown,
        MouseMove,
        /// <summary>
        /// Asks the panel to redraw.
        /// </summary>
        Paint,
        /// <summary>
        /// 选中档数改变
        /// </summary>
        LevelsChange,
        /// <summary>
        /// 设置样式
        /// </summary>
        SetStyle,
        /// <summary>
        /// The connection came up and the panel may need to reload.
        /// </summary>
        Connected
    }
}
