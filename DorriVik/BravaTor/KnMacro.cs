using System;

namespace DorriVik.BravaTor
{
    /*下拉框类型*/
    public enum DropDownStyle
    {
        Simple,
        DropDown,
        DropDownList,
        DropDownSearch,
    }
    /*当前列筛选列状态*/
    public enum ColumnFiterStatus
    {
        No,
        MouseInColumn,
        MouseInFiter
    }

    /*列对齐方式*/
    public enum GridColumnAlignment
    {
        Left,       //靠左
        Middle,     //居中
        Right       //靠右
    }

    /*列值类型*/
    public enum GridColumnDataType
    {
        Number,  //数字
        String,  //字符
        Check,   //复选框 选中和反选 添加选中和反选项		
        Image,   //字体图片			
        Combox,  //连接选择 下拉框
        NumberUpDown//数字可变式(带加减按钮)

    }

    /*Grid分页查询方式*/
    public enum GridPushDataType
    {
        AddData,    //增加数据
        RemoveData, //移除数据
    }

    /*列固定枚举量*/
    public enum GridColumnFixed
    {
        NoFixed,    //不固定
        FixedLeft,  //左固定    
        FixedRight  //右固定
    }

    /*排序方式*/
    public enum GridSortType
    {
        No,     //不排序
        Ascend, //升序
        Descend //降序
    }
    /*页脚计算*/
    /*页脚计算方式*/
    public enum FooterType
    {
        Sum,
        Average,
        Number
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    /*按钮样式*/
    public enum EnumButtonStyle
    {
        Buy,
        Sell,
        Close,
        Operate
    }

    public enum DateTimeEditFormat
    {
        Date,
        Time,
        DateTime,
    }

    /// <summary>
    /// Members hold ASCII character codes, so Speculation is 49, not 1. Casting to char yields '1'.
    /// default(KNTHedgeFlag) is 0 and matches no member.
    /// </summary>
    public enum KNTHedgeFlag : byte
    {
        Speculation = (byte)'1',
        Arbitrage = (byte)'2',
        Hedge = (byte)'3'
    }

    /// <summary>
    /// //多空方向
    /// </summary>
    public enum KNTDirection : byte
    {
        Buy = (byte)'0',
        Sell = (byte)'1',
        None = 0//不限方向(查询条件)
    }
    /*交易的开平标志*/
    public enum KNTOffset : byte
    {
        Open = (byte)'0',
        Close = (byte)'1',
        ForceClose = (byte)'2',
        CloseToday = (byte)'3',
        CloseYesterday = (byte)'4',
        ForceOff = (byte)'5',
        LocalForceClose = (byte)'6',//本地强平
        Unknown = 0//不限开平(查询条件)
    }

    /*交易类型*/
    public enum KNTTradeType : byte
    {
        Common = (byte)'0',
        OptionsExecution = (byte)'1',
        OTC = (byte)'2',
        EFPDerived = (byte)'3',
        CombinationDerived = (byte)'4'
    }
    
    /// <summary>
    /// 订单状态
    /// </summary>
    public enum KNTOrderStatus : byte
    {
        AllTraded = (byte)'0',
        PartTradedQueueing= (byte)'1',
        PartTradedNotQueueing = (byte)'2',
        NoTradeQueueing = (byte)'3',
        NoTradeNotQueueing = (byte)'4',
        Canceled = (byte)'5',
        Unknown = (byte)'a',
        NotTouched = (byte)'b',
        Touched = (byte)'c',
        Error = (byte)'X',
    }

    /// <summary>
    /// /报单价格条件类型
    /// </summary>
    public enum KNTPriceType : byte
    {
        LimitPrice = (byte)'0',
        LastPrice = (byte)'1', 
        CompetitorsPrice = (byte)'2',
        ListPrice = (byte)'3',
        AnyPrice = (byte)'4',
        MarketPrice = (byte)'5',//市价
        MakerPrice = (byte)'6'//做市商价(期权账户)
    }

    /*交易权限*/
    public enum KNTTradeRight : byte
    {
        CanOpen = (byte)'0',
        ForbidOpen = (byte)'1'
    }

    /*套利买卖方向*/
    public enum KNTSide : byte
    {
        Bull = (byte)'2',
        Bear = (byte)'3'
    }

    /*行情权限*/
    public enum KNTMonitorTradeRight
    {
        CanOpen,
        ForbidOpen,
    }

    public enum ExchangeSizerType
    {
        Exchange,
        Combine
    }
    
    /// <summary>
    /// 网络连接通知枚举
    /// </summary>
    public enum KnDisconnectEnum
    {
        TRADEDISCONNECT = 0,
        TRADECONNECT = 1,
        MARKETDISCONNECT = 2,
        MARKETCONNECT = 3,
        ReconnectFail = 4,//重新连接失败
        CloseReconnectFail = 5//重新连接失败后关闭
    }

    /// <summary>
    /// This uses the same numbering as CompareResult, and EQUALITY is 2 in both. The first two
    /// members mean greater-or-equal and less-or-equal rather than strict comparisons.
    /// </summary>
    public enum CompareResult1
    {
        GTEQUALITY,
        LTEQUALITY,
        EQUALITY
    }

    //账户类型
    public enum KNTAccountType : byte
    {
        Real = (byte)'0',
        Simulation = (byte)'1',
        Mirror = (byte)'2',//镜像用户 规则推送使用
        SimulateArbitrage = (byte)'3',//模拟套利账户
        CFD = (byte)'4',//差价合约账户
        Option = (byte)'5'//期权账户
    }

    /// <summary>
    /// 市场行情价格
    /// </summary>
    public enum KNTMarketPrice : byte
    {
        LastPrice = (byte)'0',
        BidPrice = (byte)'1',
        AskPrice = (byte)'2'
    }

    /// <summary>
    /// 比较结果
    /// </summary>
    public enum CompareResult
    {
        GT,
        LT,
        EQUALITY
    }

    /// <summary>
    /// 是否调整仓位
    /// </summary>
    public enum KNTAdjustPosition
    {
        Nothing,
        ClearPosition
    }

    //有效状态
    public enum KnRiskValidity
    {
        Intraday,       //日内有效
        Forever         //始终有效 预留接口
    }

    //委托报单价格
    public enum KnRiskInsertOrderType : byte
    {
        RiskPrice = (byte)'0',
        LastPrice = (byte)'1',
        CompetitorsPrice = (byte)'2',
        ListPrice = (byte)'3',
        AnyPrice =  (byte)'4',
    }

    //停止止损点 生效止损点 flag
    public enum KnRiskPointSetFlag : byte
    {
        Stop = 0,            //止损点
        TakeEffect = 1       //生效止损点 预留接口
    }

    //市场行情价格
    public enum KnRiskMarketPriceType : byte
    {
        LastPrice,                  //最新价
        AskBidPrice                 //买一卖一
    }

    /// <summary>
    /// 买卖类型
    /// </summary>
    public enum KNProductParamDirection : byte
    {
        Buy = (byte)'0',
        Sell = (byte)'1',
        All = (byte)'2',
    }

    /// <summary>
    /// 合约所有属性
    /// </summary>
    public enum ProductSizerType
    {
        Product,        //产品
        ProductTag,     //产品系列
        InstrumentTag,  //合约类型
        Exchange        //合约系列
    }

    /*超出价格界限类型*/
    public enum KnOverPriceScop
    {
        QuickInsert,    //快速委托
        OrderInsert,    //下单界面
        All,            //全部均不准超
    }

    /*委托方式*/
    public enum KnOrderInsterType
    {
        OperationOrderInster,   //下单
        OperationList,
        OperationCancel,        //撤单
        OperationBackHand,      //反手
        OperationLockOrder,      //锁单
        OperationOrderInsterAuto,   //自动下单
        OperationClosePosition      //组合平仓

    }
    /// <summary>
    /// 键盘枚举
    /// </summary>
    public enum KnKeyBoardEnum
    {
        InstremuntID,   //合约键盘
        Indicator       //指标
    }
    /// <summary>
    /// 操作枚举
    /// </summary>
    public enum KnOperationEnum
    {
        OperationOrder,     //下单
        OperationList,      //报价
        OperationQuick      //快速委托

    }
    /*划线类型*/
    public enum SetLineType
    {
        SetLineColor,		//线线颜色
        SetLineDash,		//线线虚
        SetLineWidth		//线线粗
    }
    /// <summary>
    /// 行情界面类型
    /// </summary>
    public enum KnlayerType
    {
        KnDetail, 	//内容页面
        KnHead,		//表头页面
        KnInfo,		//info页面
        Knlevels	//投击
    }
    /*市场类别*/
    public enum KnMarketType
    {
        ChinaMarket,//沪深
        ForeignMarket//港外
    }

    /*绘制焦点行类型*/
    public enum DrawFocuseRowType
    {
        DrawBackColor,			//再次绘制背景行 效果类似鼠标经过 30号偏黄色
        DrawRectangle,			//绘制矩形
    }

    /*委托报单价格*/
    public enum KNTRspOrderPriceType : byte
    {
        AnyPrice = (byte)'1',   //任意价 组合不能使用
        LimitPrice = (byte)'2',             //限价
        BestPrice = (byte)'3',              //最优
        LastPrice = (byte)'4',              //最新价
        LastPricePlusOneTicks = (byte)'5',  //最新价浮动一个点 显示 +1Ticks
        LastPricePlusTwoTicks = (byte)'6',  //最新价浮动二个点 显示 +2Ticks
        LastPricePlusThreeTicks = (byte)'7',//最新价浮动三个点 显示 +3Ticks
        AskPrice1 = (byte)'8',              //卖一价
        AskPrice1PlusOneTicks = (byte)'9',  //卖一价+1
        AskPrice1PlusTwoTicks = (byte)'A',  //卖一价+2
        AskPrice1PlusThreeTicks = (byte)'B',//卖一价+3
        BidPrice1 = (byte)'C',              //买一价
        BidPrice1PlusOneTicks = (byte)'D',  //买一价+1
        BidPrice1PlusTwoTicks = (byte)'E',  //买一价+2
        BidPrice1PlusThreeTicks = (byte)'F',//买一价+3
    }

    /*工具按钮一级菜单功能*/
    public enum ToolType
    {
        FUNC,			//功能
        KLINETIMESET,	//K线Z期
        OPERATE,		//操作
        DRAWLINETOOL,	//划线工具
    }

    /*工具按钮二级菜单功能*/
    public enum ToolGroup
    {
        Default,            	//快速委托无内容
        TabNoContent,       	//默认组内没有内容
        TabTickSelected,    	//分时图按下
        TabCandletickChartSelected,	//测摺Ka按下
        TabOptionalSelected,	//自选按下
        TabHandicapSelected,	//盘口按下
    }

}
