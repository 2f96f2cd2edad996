namespace ElteRio.Entity
{
    /// <summary>
    /// Messages queued to the candlestick chart. No values are given, so members are numbered by
    /// position, and inserting one in the middle renumbers every member after it, including in any
    /// stored numbers.
    /// </summary>
    public enum KnCandlestickBufferEnum
    {
        /// <summary>
        /// 合约变更
        /// </summary>
        InstrumentChange,
        /// <summary>
        /// 历史数据
        /// </summary>
        HistoryData,
        /// <summary>
        /// 切换K线周期
        /// </summary>
        SwitchPeriodUnit,
        /// <summary>
        /// 行情
        /// </summary>
        CandlestickTickMarket,
        /// <summary>
        /// 均线Tick
        /// </summary>
        CandlestickTickData,
        /// <summary>
        /// 控件大小
        /// </summary>
        SizeChanged,
        /// <summary>
        /// 鼠标滚轮
        /// </summary>
        MouseWheel,
        /// <summary>
        /// 鼠标移动
        /// </summary>
        MouseMove,
        /// <summary>
        /// 鼠标按下
        /// </summary>
        MouseDown,
        /// <summary>
        /// 鼠标弹起
        /// </summary>
        MouseUp,
        /// <summary>
        /// 鼠标离开
        /// </summary>
        MouseLeave,
        /// <summary>
        /// 十字显示
        /// </summary>
        CrossShow,
        /// <summary>
        /// 缩放图表
        /// </summary>
        ZoomChart,
        /// <summary>
        /// 平移交易
        /// </summary>
        ScrollChart,
        /// <summary>
        /// 添加辅助层
        /// </summary>
        AddAssisLayerMap,
        /// <summary>
        /// 保存配置
        /// </summary>
        SaveConfig,
        /// <summary>
        /// 删除辅助层
        /// </summary>
        DelAssisLayerMap,
        /// <summary>
        /// 指标参数设置
        /// </summary>
        SetIndicatorParams,
        /// <summary>
        /// 切换停止统计
        /// </summary>
        EndStatistics,
        /// <summary>
        /// 开始|结束统计
        /// </summary>
        StartOrCloseStastistics,
        /// <summary>
        /// 显示统计
        /// </summary>
        ShowStatistics,
        /// <summary>
        /// 统计区间滚动
        /// </summary>
        StatisticsMove,
        /// <summary>
        /// 图表样式
        /// </summary>
        SetCandlestickStyle,
        /// <summary>
        /// Asks the chart to redraw from its current state.
        /// </summary>
        Paint,
        /// <summary>
        /// Switches the indicator shown on the main chart.
        /// </summary>
        SwitchIndicator,//切换主图指标
        /// <summary>
        /// 绘制划线单条件画线
        /// </summary>
        DrawLineCondition,
        /// <summary>
        /// Sends a conditional order to the chart so that it can be drawn.
        /// </summary>
        PushCondition,
        /// <summary>
        /// 持仓线样式
        /// </summary>
        SetPositionLineStyle,
        /// <summary>
        /// 划线条件样式
        /// </summary>
        SetDrawLineConditionStyle,
        /// <summary>
        /// Marks the chart to be rebuilt on the next paint.
        /// </summary>
        Refresh,
        /// <summary>
        /// 设置显示|隐藏盘口
        /// </summary>
        HandicapVisible,
        /// <summary>
        /// 添加、移除图层
        /// </summary>
        AddOrDelLayer,
        /// <summary>
        /// 是否加载中
        /// </summary>
        LoadingStatus,
        /// <summary>
        /// 设置持仓线
        /// </summary>
        PushPositionLine,
        /// <summary>
        /// 系统测试参数
        /// </summary>
        SystemConfigChange,
        /// <summary>
        /// 绘制自定义类型线
        /// </summary>
        PushCustomDraw,
        /// <summary>
        /// 开启自定义划线
        /// </summary>
        StartCustomDrawLine,
        /// <summary>
        /// 查看特殊符号
        /// </summary>
        DrawSysbolTool,
        /// <summary>
        /// 绘制文字标签
        /// </summary>
        DrawLabelText,
        /// <summary>
        /// 作设置划线属性
        /// </summary>
        SetDrawLineAttribute,
        /// <summary>
        /// 设置删除线状态
        /// </summary>
        SetDeleteLineStatus,
        /// <summary>
        /// 清空所有的自定义画线
        /// </summary>
        ClearAllCustomDraw,
        /// <summary>
        /// 修改画的线的坐标
        /// </summary>
        ModifyLinePoint,
        /// <summary>
        /// 锁定划线
        /// </summary>
        LockCustomLine,
        /// <summary>
        /// 复制划线
        /// </summary>
        CopyCustomLine,
        /// <summary>
        /// 删除划线
        /// </summary>
        DeleteCustomLine,
        /// <summary>
        /// 删除所有的相关合约的画线
        /// </summary>
        DeleteAllCustomLine,
        /// <summary>
        /// 取消画线
        /// </summary>
        CancleDrawingCustomLine,
    }
}
