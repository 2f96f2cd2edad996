/*
 * Turns trading, risk, chart and drawing-tool enum values into the Chinese text the UI shows, with
 * one switch per enum. Most methods are extension methods, so a value can be written as
 * side.ReflectionSide(). The methods share no state and can be called in any order. Two of them
 * take plain arguments instead: ReflectionUnit takes a period count and a unit, and
 * ReflectionQryType decodes a packed query byte. The same text appears in more than one enum (最新价
 * is in four of them), so text can only be mapped back within a single enum.
 */
using System;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;

namespace DorriVik
{
    /// <summary>
    /// Chinese display labels of the enums shown in grids, menus, dialogs and logs. Values that
    /// have no label give their member name. Grids compare cell text with these labels, so each
    /// value has exactly one label.
    /// </summary>
    public static class KnEnumReflection
    {
        /// <summary>
        /// Buy gives 买 and Sell gives 卖; KNProductParamDirection further down uses the same two
        /// characters and adds 买卖.
        /// </summary>
        public static string ReflectionDirection(this KNTDirection direction)
        {
            switch (direction)
            {
                case KNTDirection.Buy: return "买";
                case KNTDirection.Sell: return "卖";
            }
            // ToString gives the member name, or the digits for a number that no member defines;
            // every method here ends in the same fallback.
            return direction.ToString();
        }

        /// <summary>
        /// Full offset names for the order and trade grids; ReflectionOpenClose below gives the
        /// one-character form.
        /// </summary>
        public static string ReflectionOffset(this KNTOffset offset)
        {
            switch (offset)
            {
                case KNTOffset.Open: return "开仓";
                case KNTOffset.Close: return "平仓";
                case KNTOffset.ForceClose: return "强平";
                case KNTOffset.CloseToday: return "平今";
                case KNTOffset.CloseYesterday: return "平昨";
                case KNTOffset.ForceOff: return "强减";
                case KNTOffset.LocalForceClose: return "本地强平";
            }
            return offset.ToString();
        }

        /// <summary>
        /// Short form of the offset: 开 or 平.
        /// </summary>
        public static string ReflectionOpenClose(this KNTOffset offset)
        {
            // Only Open maps to 开. Every other value gives 平, including ForceClose, CloseToday,
            // CloseYesterday, ForceOff, LocalForceClose and any undefined number, because this
            // method has no ToString fallback.
            return offset == KNTOffset.Open ? "开" : "平";
        }

        /// <summary>
        /// KnFuncHelp.GetHedgeFlagByHedgeName loops over the KNTHedgeFlag values and compares this
        /// method's output with its input text. Changing a label here therefore changes which text
        /// parses back, and text that matches no label becomes Speculation there.
        /// </summary>
        public static string ReflectionHedgeFlag(this KNTHedgeFlag hedgeFlag)
        {
            switch (hedgeFlag)
            {
                case KNTHedgeFlag.Speculation: return "投机";
                case KNTHedgeFlag.Arbitrage: return "套利";
                case KNTHedgeFlag.Hedge: return "套保";
            }
            return hedgeFlag.ToString();
        }

        /// <summary>
        /// Bull is 多 (long) and Bear is 空 (short); KnFuncHelp converts between side and direction
        /// with Bull as Buy and Bear as Sell.
        /// </summary>
        public static string ReflectionSide(this KNTSide side)
        {
            switch (side)
            {
                case KNTSide.Bull: return "多";
                case KNTSide.Bear: return "空";
            }
            return side.ToString();
        }

        /// <summary>
        /// The labels split by queue state. PartTradedQueueing is still working and shows 部分成交,
        /// while PartTradedNotQueueing had its remainder cancelled and shows 部成部撤. The two no-trade
        /// states differ only by the added 不在队列.
        /// </summary>
        public static string ReflectionOrderStatus(this KNTOrderStatus status)
        {
            switch (status)
            {
                case KNTOrderStatus.AllTraded: return "全部成交";
                case KNTOrderStatus.PartTradedQueueing: return "部分成交";
                case KNTOrderStatus.PartTradedNotQueueing: return "部成部撤";
                case KNTOrderStatus.NoTradeQueueing: return "未成交";
                case KNTOrderStatus.NoTradeNotQueueing: return "未成交不在队列";
                case KNTOrderStatus.Canceled: return "已撤单";
                case KNTOrderStatus.Unknown: return "未知";
                // NotTouched and Touched show 尚未触发 and 已触发, i.e. not yet triggered and triggered.
                case KNTOrderStatus.NotTouched: return "尚未触发";
                case KNTOrderStatus.Touched: return "已触发";
                case KNTOrderStatus.Error: return "错单";
            }
            return status.ToString();
        }

        public static string ReflectionPriceType(this KNTPriceType priceType)
        {
            switch (priceType)
            {
                case KNTPriceType.LimitPrice: return "限价";
                case KNTPriceType.LastPrice: return "最新价";
                case KNTPriceType.CompetitorsPrice: return "对手价";
                case KNTPriceType.ListPrice: return "挂单价";
                case KNTPriceType.AnyPrice: return "任意价";
                case KNTPriceType.MarketPrice: return "市价";
            }
            return priceType.ToString();
        }

        /// <summary>
        /// Price types as echoed in responses, including tick offsets. For example,
        /// LastPricePlusTwoTicks shows 最新价+2Ticks, and BidPrice1PlusThreeTicks shows 买一价+3Ticks.
        /// AnyPrice, LimitPrice and LastPrice share their text with KNTPriceType.
        /// </summary>
        public static string ReflectionRspOrderPriceType(this KNTRspOrderPriceType priceType)
        {
            switch (priceType)
            {
                case KNTRspOrderPriceType.AnyPrice: return "任意价";
                case KNTRspOrderPriceType.LimitPrice: return "限价";
                case KNTRspOrderPriceType.BestPrice: return "最优价";
                case KNTRspOrderPriceType.LastPrice: return "最新价";
                case KNTRspOrderPriceType.LastPricePlusOneTicks: return "最新价+1Ticks";
                case KNTRspOrderPriceType.LastPricePlusTwoTicks: return "最新价+2Ticks";
                case KNTRspOrderPriceType.LastPricePlusThreeTicks: return "最新价+3Ticks";
                case KNTRspOrderPriceType.AskPrice1: return "卖一价";
                case KNTRspOrderPriceType.AskPrice1PlusOneTicks: return "卖一价+1Ticks";
                case KNTRspOrderPriceType.AskPrice1PlusTwoTicks: return "卖一价+2Ticks";
                case KNTRspOrderPriceType.AskPrice1PlusThreeTicks: return "卖一价+3Ticks";
                case KNTRspOrderPriceType.BidPrice1: return "买一价";
                case KNTRspOrderPriceType.BidPrice1PlusOneTicks: return "买一价+1Ticks";
                case KNTRspOrderPriceType.BidPrice1PlusTwoTicks: return "买一价+2Ticks";
                case KNTRspOrderPriceType.BidPrice1PlusThreeTicks: return "买一价+3Ticks";
            }
            return priceType.ToString();
        }

        public static string ReflectionTradeType(this KNTTradeType tradeType)
        {
            switch (tradeType)
            {
                case KNTTradeType.Common: return "普通成交";
                case KNTTradeType.OptionsExecution: return "期权执行";
                case KNTTradeType.OTC: return "OTC成交";
                case KNTTradeType.EFPDerived: return "期转现衍生成交";
                case KNTTradeType.CombinationDerived: return "组合衍生成交";
            }
            return tradeType.ToString();
        }

        public static string ReflectionAccountType(this KNTAccountType accountType)
        {
            switch (accountType)
            {
                case KNTAccountType.Real: return "实盘";
                case KNTAccountType.Simulation: return "模拟";
                case KNTAccountType.Mirror: return "镜像";
                case KNTAccountType.SimulateArbitrage: return "模拟套利";
            }
            return accountType.ToString();
        }

        public static string ReflectionAdjustPosition(this KNTAdjustPosition adjustPosition)
        {
            switch (adjustPosition)
            {
                case KNTAdjustPosition.Nothing: return "不调整";
                case KNTAdjustPosition.ClearPosition: return "清仓";
            }
            return adjustPosition.ToString();
        }

        public static string ReflectionMonitorTradeRight(this KNTMonitorTradeRight tradeRight)
        {
            switch (tradeRight)
            {
                case KNTMonitorTradeRight.CanOpen: return "可开仓";
                case KNTMonitorTradeRight.ForbidOpen: return "禁止开仓";
            }
            return tradeRight.ToString();
        }

        /// <summary>
        /// RiskPrice shows 止损价, the stop price; the other four members reuse the exact KNTPriceType
        /// wording (最新价, 对手价, 挂单价, 任意价).
        /// </summary>
        public static string ReflectionRiskInsertOrderType(this KnRiskInsertOrderType type)
        {
            switch (type)
            {
                case KnRiskInsertOrderType.RiskPrice: return "止损价";
                case KnRiskInsertOrderType.LastPrice: return "最新价";
                case KnRiskInsertOrderType.CompetitorsPrice: return "对手价";
                case KnRiskInsertOrderType.ListPrice: return "挂单价";
                case KnRiskInsertOrderType.AnyPrice: return "任意价";
            }
            return type.ToString();
        }

        /// <summary>
        /// Two quote sources: LastPrice shows 最新价, and AskBidPrice shows 买一卖一价, the best bid and
        /// ask.
        /// </summary>
        public static string ReflectionRiskMarketPriceType(this KnRiskMarketPriceType type)
        {
            switch (type)
            {
                case KnRiskMarketPriceType.LastPrice: return "最新价";
                case KnRiskMarketPriceType.AskBidPrice: return "买一卖一价";
            }
            return type.ToString();
        }

        public static string ReflectionRiskPointSetFlag(this KnRiskPointSetFlag flag)
        {
            switch (flag)
            {
                case KnRiskPointSetFlag.Stop: return "停止";
                case KnRiskPointSetFlag.TakeEffect: return "生效";
            }
            return flag.ToString();
        }

        /// <summary>
        /// Unlike KNTDirection this enum has All, shown as 买卖 to mean both buy and sell.
        /// </summary>
        public static string ReflectionProductParamDirection(this KNProductParamDirection direction)
        {
            switch (direction)
            {
                case KNProductParamDirection.Buy: return "买";
                case KNProductParamDirection.Sell: return "卖";
                case KNProductParamDirection.All: return "买卖";
            }
            return direction.ToString();
        }

        /// <summary>
        /// QuickInsert shows 快速委托, the same text RefOperationType gives for OperationQuick, and
        /// OrderInsert shows 下单界面.
        /// </summary>
        public static string ReflectionOverPriceScop(this KnOverPriceScop scop)
        {
            switch (scop)
            {
                case KnOverPriceScop.QuickInsert: return "快速委托";
                case KnOverPriceScop.OrderInsert: return "下单界面";
                case KnOverPriceScop.All: return "全部";
            }
            return scop.ToString();
        }

        /// <summary>
        /// This method and RefOrderInsterType both label their OperationList member 报价, so the text
        /// alone does not tell the two enums apart.
        /// </summary>
        public static string RefOperationType(this KnOperationEnum operation)
        {
            switch (operation)
            {
                case KnOperationEnum.OperationOrder: return "下单";
                case KnOperationEnum.OperationList: return "报价";
                case KnOperationEnum.OperationQuick: return "快速委托";
            }
            return operation.ToString();
        }

        /// <summary>
        /// OperationOrderInster and OperationOrderInsterAuto are told apart only as 下单 and 自动下单;
        /// the other five members each name one order action.
        /// </summary>
        public static string RefOrderInsterType(this KnOrderInsterType type)
        {
            switch (type)
            {
                case KnOrderInsterType.OperationOrderInster: return "下单";
                case KnOrderInsterType.OperationList: return "报价";
                case KnOrderInsterType.OperationCancel: return "撤单";
                case KnOrderInsterType.OperationBackHand: return "反手";
                case KnOrderInsterType.OperationLockOrder: return "锁仓";
                case KnOrderInsterType.OperationOrderInsterAuto: return "自动下单";
                case KnOrderInsterType.OperationClosePosition: return "平仓";
            }
            return type.ToString();
        }

        /// <summary>
        /// Each of the trade and market-data servers has a connected text and a disconnected text.
        /// </summary>
        public static string ReflectionDisconnect(this KnDisconnectEnum disconnect)
        {
            switch (disconnect)
            {
                case KnDisconnectEnum.TRADEDISCONNECT: return "交易服务器断开";
                case KnDisconnectEnum.TRADECONNECT: return "交易服务器已连接";
                case KnDisconnectEnum.MARKETDISCONNECT: return "行情服务器断开";
                case KnDisconnectEnum.MARKETCONNECT: return "行情服务器已连接";
            }
            return disconnect.ToString();
        }

        /// <summary>
        /// The three grid sort states: No gives 不排序, Ascend gives 升序 and Descend gives 降序.
        /// </summary>
        public static string ReflectionSortType(this GridSortType sortType)
        {
            switch (sortType)
            {
                case GridSortType.No: return "不排序";
                case GridSortType.Ascend: return "升序";
                case GridSortType.Descend: return "降序";
            }
            return sortType.ToString();
        }

        /// <summary>
        /// menu true gives the footer menu item text, false the caption drawn before the value.
        /// </summary>
        public static string ReflectionFootType(this FooterType footerType, bool menu)
        {
            // For example, Sum gives 求和 with menu true and 合计 with false, Average gives 平均值 or 均值,
            // and Number gives 计数 or 个数. Any other value ignores menu and falls back to ToString.
            switch (footerType)
            {
                case FooterType.Sum: return menu ? "求和" : "合计";
                case FooterType.Average: return menu ? "平均值" : "均值";
                case FooterType.Number: return menu ? "计数" : "个数";
            }
            return footerType.ToString();
        }

        /// <summary>
        /// Unit label put after the period count ("5" + "分钟").
        /// </summary>
        public static string ReflectionUnit(int period, KNPeriodUnit unit)
        {
            // The switch reads only unit, so the text is the same for every count: KN_PERIOD_DAY
            // gives 日 whether period is 1 or 30.
            switch (unit)
            {
                case KNPeriodUnit.KN_PERIOD_SECOND: return "秒";
                case KNPeriodUnit.KN_PERIOD_MIN: return "分钟";
                case KNPeriodUnit.KN_PERIOD_HOUR: return "小时";
                case KNPeriodUnit.KN_PERIOD_DAY: return "日";
                case KNPeriodUnit.KN_PERIOD_WEEK: return "周";
                case KNPeriodUnit.KN_PERIOD_MONTH: return "月";
                case KNPeriodUnit.KN_PERIOD_QUARTER: return "季";
                case KNPeriodUnit.KN_PERIOD_YEAR: return "年";
            }
            return unit.ToString();
        }

        /// <summary>
        /// Candlestick query type: 0 older data before a time, 1 newer data after a time, 2 by
        /// count; 0x08 marks a combination instrument.
        /// </summary>
        public static string ReflectionQryType(byte type)
        {
            string text;
            // The low three bits pick the query kind, and bit 0x08 is tested on its own after the
            // switch. For example, 0x09 masks to 1 (查询新数据) and then gains the suffix, giving
            // 查询新数据(组合). Bits from 0x10 up are dropped by both masks, so 0x10 reads as 0, 查询旧数据.
            switch (type & 0x07)
            {
                case 0: text = "查询旧数据"; break;
                case 1: text = "查询新数据"; break;
                case 2: text = "按数量查询"; break;
                // Kinds 3 to 7 have no label and show the masked number, not the whole byte: 0x0D
                // shows 5(组合), not 13.
                default: text = (type & 0x07).ToString(); break;
            }
            // The suffix is added after the switch, so it also applies to kinds that are shown as
            // a number.
            return (type & 0x08) != 0 ? text + "(组合)" : text;
        }

        /// <summary>
        /// Five drawing-tool categories: trend, space, time, space-time and general tools.
        /// </summary>
        public static string ReflectionCustomDrawNameType(this KnCustomDrawNameType nameType)
        {
            switch (nameType)
            {
                case KnCustomDrawNameType.TrendType: return "趋势类";
                case KnCustomDrawNameType.SpaceType: return "空间类";
                case KnCustomDrawNameType.TimeType: return "时间类";
                case KnCustomDrawNameType.SpaceTimeType: return "时空类";
                case KnCustomDrawNameType.ToolType: return "工具类";
            }
            return nameType.ToString();
        }

        /// <summary>
        /// The labels within this enum are all distinct, but 趋势线, 线段 and 射线 also appear for
        /// LineStyle below, so a shown label does not say which enum it came from.
        /// </summary>
        public static string ReflectionCustomDrawType(this KnCustomDrawType drawType)
        {
            switch (drawType)
            {
                case KnCustomDrawType.Trend: return "趋势线";
                case KnCustomDrawType.Ray: return "射线";
                case KnCustomDrawType.Horizontal: return "水平线";
                case KnCustomDrawType.Vertical: return "垂直线";
                case KnCustomDrawType.Segment: return "线段";
                case KnCustomDrawType.Lead: return "引导线";
                case KnCustomDrawType.PassWay: return "通道线";
                case KnCustomDrawType.Fold: return "折线";
                case KnCustomDrawType.Rectangle: return "矩形";
                case KnCustomDrawType.Triangle: return "三角形";
                case KnCustomDrawType.Sine: return "正弦线";
                case KnCustomDrawType.ArcCircle: return "弧形环";
                case KnCustomDrawType.Gann: return "江恩角度线";
                case KnCustomDrawType.ResistanceSpeed: return "阻速线";
                case KnCustomDrawType.Arc: return "圆弧";
                case KnCustomDrawType.Circle: return "圆";
                case KnCustomDrawType.Ellipse: return "椭圆";
                case KnCustomDrawType.LinearRegression: return "线性回归";
                case KnCustomDrawType.RegressionPass: return "回归通道";
                case KnCustomDrawType.GoldRate: return "黄金分割";
                case KnCustomDrawType.Rate: return "百分比线";
                case KnCustomDrawType.WaveRuler: return "波浪尺";
                case KnCustomDrawType.MeasureTarget: return "量度目标";
                case KnCustomDrawType.Period: return "周期线";
                case KnCustomDrawType.FibonacciOrder: return "斐波那契周期";
                case KnCustomDrawType.FibonacciExtrand: return "斐波那契扩展";
                case KnCustomDrawType.Sign: return "符号";
                case KnCustomDrawType.Label: return "文字";
                case KnCustomDrawType.Measure: return "测量";
            }
            return drawType.ToString();
        }

        /// <summary>
        /// Three actions on drawn lines: open the line settings, delete one line, or delete all
        /// lines.
        /// </summary>
        public static string ReflectionDrawLineFuncButton(this KnDrawLineFuncButton button)
        {
            switch (button)
            {
                case KnDrawLineFuncButton.SetLine: return "设置画线";
                case KnDrawLineFuncButton.Delete: return "删除画线";
                case KnDrawLineFuncButton.DeleteAll: return "删除所有画线";
            }
            return button.ToString();
        }

        /// <summary>
        /// Tendency, Segment and Ray give the same text as KnCustomDrawType's Trend, Segment and
        /// Ray.
        /// </summary>
        public static string ReflectionDrawLineStyle(this LineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case LineStyle.Tendency: return "趋势线";
                case LineStyle.Segment: return "线段";
                case LineStyle.Ray: return "射线";
            }
            return lineStyle.ToString();
        }

        /// <summary>
        /// Six arrow directions (up, down, and the four diagonals) and two circles, one red and one
        /// blue.
        /// </summary>
        public static string ReflectionSysbolToolType(this SysbolToolType toolType)
        {
            switch (toolType)
            {
                case SysbolToolType.Up: return "向上";
                case SysbolToolType.UpRight: return "右上";
                case SysbolToolType.UpLeft: return "左上";
                case SysbolToolType.Down: return "向下";
                case SysbolToolType.DownRight: return "右下";
                case SysbolToolType.DownLeft: return "左下";
                case SysbolToolType.RedCircle: return "红色圆";
                case SysbolToolType.BlueCircle: return "蓝色圆";
            }
            return toolType.ToString();
        }

        /// <summary>
        /// Layer name: 主图 for the main layer, 副图N for the sub-layers.
        /// </summary>
        public static string GetChinese(this LayerMapType layerType)
        {
            // KnMainlayer is the main chart 主图. KnLayerOne to KnLayerSeven number the sub-charts
            // 副图1 to 副图7 in order, and KnLayerNull shows 无 (none).
            switch (layerType)
            {
                case LayerMapType.KnMainlayer: return "主图";
                case LayerMapType.KnLayerOne: return "副图1";
                case LayerMapType.KnLayerTwo: return "副图2";
                case LayerMapType.KnLayerThree: return "副图3";
                case LayerMapType.KnLayerFour: return "副图4";
                case LayerMapType.KnLayerFive: return "副图5";
                case LayerMapType.KnLayerSix: return "副图6";
                case LayerMapType.KnLayerSeven: return "副图7";
                case LayerMapType.KnLayerNull: return "无";
            }
            return layerType.ToString();
        }
    }
}
