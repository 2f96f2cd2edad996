namespace ElteRio.Entity
{
    /// <summary>
    /// Messages queued to the intraday tick chart. Members are numbered by position, so only append
    /// new ones.
    /// </summary>
    public enum KnTickBufferEnum
    {

        /// <summary>
        /// 时间轴比例尺
        /// </summary>
        TimeAxisScale,
        /// <summary>
        /// 合约变更
        /// </summary>
        InstrumentChange,
        /// <summary>
        /// A batch of history ticks for the current instrument.
        /// </summary>
        HistoryData,
        /// <summary>
        /// 行情
        /// </summary>
        TickMarket,
        /// <summary>
        /// Tick显示类型
        /// </summary>
        TickStyle,
        /// <summary>
        /// 控件大小
        /// </summary>
        SizeChanged,
        /// <summary>
        /// Mouse input on the tick chart.
        /// </summary>
        MouseDown,
        /// <summary>
        /// 鼠标弹起
        /// </summary>
        MouseUp,
        MouseMove,
        /// <summary>
        /// Asks the tick chart to redraw.
        /// </summary>
        Paint,
        /// <summary>
        /// 持仓线
        /// </summary>
        PositionLine,
        /// <summary>
        /// 划线
        /// </summary>
        DrawLine,
        /// <summary>
        /// 取消划线
        /// </summary>
        CancleDrawLine,
        /// <summary>
        /// 条件单
        /// </summary>
        Condition,
        /// <summary>
        /// 持仓参考线样式
        /// </summary>
        PositionLineStyle,
        /// <summary>
        /// 划线参考线样式
        /// </summary>
        DrawLineStyle,
        /// <summary>
        /// Marks the tick chart to be rebuilt.
        /// </summary>
        Refresh,
        /// <summary>
        /// 十字参考线跟随事件
        /// </summary>
        ScrollCross,
        /// <summary>
        /// 单个窗口设置应用 的时候,下发
        /// </summary>
        IndividualConfigChange,
        /// <summary>
        /// 鼠标离开
        /// </summary>
        MouseLeave
        
    }
}
