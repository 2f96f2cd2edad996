/*
 * Drives an intraday price chart for one instrument. It creates a native chart through
 * ChartApi.KnIChart, feeds it history and pushed market data, and paints the price, average and
 * volume lines, the axes, position lines and conditional-order lines onto a Graphics.
 * SetInstrument and SetRectangle supply the state that CreateFactory uses to build the native
 * handle. CalculateAxisLength splits the control into title, main, assist and time-axis bands and
 * pushes their sizes to the native axes. Mouse, scroll and drag handlers turn pixels into axis
 * values through the native API, update the cross layer and the focus index, and change the
 * main/assist split. All of these share factoryHandle: methods that check it return early or fall
 * back when it is zero, and DestoryFactory sets it back to zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.ChartApi;
using ChartApi = ElteRio.ChartApi;
using ElteRio.Condition;
using ElteRio.TradeApi;
using KNTickMap.TickRealize;

namespace KNTickMap
{
    /// <summary>
    /// 分时实现工厂。
    /// </summary>
    internal class KnTickFactory
    {
        /// <summary>
        /// ExecuteDraw draws each head layer with the shared style, and CalculateAxisLength hands
        /// the main and assist head layers their rectangles.
        /// </summary>
        private KnTickTitleHeadLayer titleText = new KnTickTitleHeadLayer(); //标题栏
        private KnTickMainHeadLayer mainText = new KnTickMainHeadLayer(); //主图层标题栏
        private KnTickAssistHeadLayer assistText = new KnTickAssistHeadLayer(); //副图层标题栏
        /// <summary>
        /// Keyed by the side followed by the hedge flag, both as strings, so each side/hedge pair
        /// holds at most one line, which RecivePoinsition replaces on every update.
        /// </summary>
        private Dictionary<string, KnPositionLine> positionLine = new Dictionary<string, KnPositionLine>(); //持仓线
        /// <summary>
        /// Holds the line being placed with the mouse. While isStartOrEnd is set, placement is in
        /// progress and ExecuteDraw draws this line at mouseMovePoint.
        /// </summary>
        private KnDrawLineSingle drawLineSingle = new KnDrawLineSingle(); //条件触发线
        /// <summary>
        /// Conditional-order lines keyed by conditionID. ReceiveConditionData is the only method
        /// that adds or removes entries, and CreateFactory clears the dictionary.
        /// </summary>
        private Dictionary<string, KnDrawLineSingle> conditionList = new Dictionary<string, KnDrawLineSingle>();
        private KnPositionLineStyle postionStyle = new KnPositionLineStyle(); //持仓线样式 
        private KnConditionLineStyle conditionLineStyle = new KnConditionLineStyle(); //条件触发线样式
        private KnTimeCross cross = new KnTimeCross(); //十字线
       
        private KNDtSrvMarketDataField marketField; //行情数据
        private KNInstrumentField instrumentField; //合约基础数据
        /// <summary>
        /// Zero means no native chart exists: before CreateFactory, after DestoryFactory, or when
        /// KNCreateTickChart fails.
        /// </summary>
        private IntPtr factoryHandle = IntPtr.Zero; //分时算法接口生成的控制指针
        private KnTickStyle style = new KnTickStyle(); //分时样式
        private Rectangle rectangle; //分时控件的矩形
        /// <summary>
        /// Built from the price tick in SetInstrument and used to format the left price-axis
        /// labels.
        /// </summary>
        private string format = "0"; //当前合约的价格格式
        /// <summary>
        /// Labels of the time axis. CalculationOffset looks up the first bar's HH:mm in this list,
        /// and ExecuteDraw places its grid lines and labels by the list's indices and count.
        /// </summary>
        private List<String> timeAxisScale = new List<String>(); //分时时间轴数据
        /// <summary>
        /// Pixel shift added to every bar's x coordinate, so the first data bar lines up with its
        /// slot on the time axis.
        /// </summary>
        private float xDataOffset = 0f; //价格轴绘制的偏移量
        /// <summary>
        /// Index of the bar the cross points at. Mouse moves set it, TickScrollCross steps it, and
        /// ReceiveMarket compares it with the last index.
        /// </summary>
        private int focusDataIndex = 0; //焦点索引
        /// <summary>
        /// (0,0) means the pointer is not over the main plotting area. AreaMouseDownSignal reads
        /// the price for a new condition from this point, not from the click point.
        /// </summary>
        private Point mouseMovePoint = new Point(0, 0); //鼠标在主图层移动的坐标
        /// <summary>
        /// After a scroll step this holds the cross position. It becomes (-1,-1) once a mouse move
        /// lands on a bar.
        /// </summary>
        private Point scrollCrossPoint = new Point(); //十字坐标移动时的方格坐标
        /// <summary>
        /// SetRectangle replaces it with a bitmap of the control size, and ExecuteDraw returns this
        /// field on every path.
        /// </summary>
        private Bitmap bitmap = new Bitmap(10, 10); //多窗口小于100讲会报错

        /// <summary>
        /// CalculateAxisLength and MouseUp set both heights. An assistHeight of 0 hides the assist
        /// layer together with its grid, volume lines and head.
        /// </summary>
        private int mainHeight = 0; //主图层高度
        private int assistHeight = 0; //辅图层高度
        
        /// <summary>
        /// (0,0) means no guide line. Any other value makes ExecuteDraw draw a horizontal line at
        /// its Y while the split is being dragged.
        /// </summary>
        private Point mPoint = new Point(); //是否需要绘制副图层水平线

        /// <summary>
        /// 创建工厂。
        /// </summary>
        public void CreateFactory()
        {
            //清理持仓
            positionLine.Clear();
            //清理触发条件
            conditionList.Clear(); 
            //获取当前更新日期
            var day = KnTimeHelper.StampToDateTime(marketField.szUpdateTime.ToString()).ToString("yyyyMMdd");
            //创建分时图表
            factoryHandle = ChartApi.KnIChart.KNCreateTickChart(instrumentField.szInstrumentID, instrumentField.szOpenCloseTime,
                day, instrumentField.dbPriceTick, false, true, true);
            // Position and condition lines were cleared above, which CreateFactoryExcludeCP
            // doesn't do. If the native chart can't be created, the method stops before any axis
            // setup and factoryHandle stays zero, so later calls take their zero-handle paths.
            if (factoryHandle == IntPtr.Zero) return;
            // The reference price falls back through pre-settlement, pre-close, open and
            // settlement, taking the first that CheckData accepts, and stays 0.0 if none passes.
            // For example, a futures contract with pre-settlement 0 and pre-close 3500 uses 3500.
            var preSettlement = 0.0;
            //按照优先级获取上日结算价
            if (CheckData(marketField.nPreSettlementPrice))
            {
                preSettlement = marketField.nPreSettlementPrice;
            }
            else if (CheckData(marketField.nPreClosePrice))
            {
                preSettlement = marketField.nPreClosePrice;
            }
            else if (CheckData(marketField.nOpenPrice))
            {
                preSettlement = marketField.nOpenPrice;
            }
            else if (CheckData(marketField.nSettlementPrice))
            {
                preSettlement = marketField.nSettlementPrice;
            }
            //设置分时参数
            ChartApi.KnIChart.KNSetTickChartParam(factoryHandle,day,preSettlement,marketField.OpenInterest);
            //设置分时缓存数据
            ChartApi.KnIChart.KNSetTickChartDayCount(factoryHandle,1);
            //设置Y轴关于昨结算对称
            ChartApi.KnIChart.KNSetPriceAxisCenterSymmetry(factoryHandle,preSettlement,true);
            //计算绘制坐标
            CalculateAxisLength();
            //计算偏移量
            CalculationOffset();
        }

        /// <summary>
        /// 刷新分时时间轴线。
        /// </summary>
        public void CreateFactoryExcludeCP()
        {
            //获取当前更新日期
            var day = KnTimeHelper.StampToDateTime(marketField.szUpdateTime.ToString()).ToString("yyyyMMdd");
            //创建分时图表
            factoryHandle = ChartApi.KnIChart.KNCreateTickChart(instrumentField.szInstrumentID, instrumentField.szOpenCloseTime,
                day, instrumentField.dbPriceTick, false, true, true);
            // Same steps as CreateFactory, except that positionLine and conditionList are left
            // untouched, so Refresh rebuilds the chart and keeps the drawn position and condition
            // lines. A failed create leaves the handle at zero.
            if (factoryHandle == IntPtr.Zero) return;
            var preSettlement = 0.0;
            //按照优先级获取上日结算价
            if (CheckData(marketField.nPreSettlementPrice))
            {
                preSettlement = marketField.nPreSettlementPrice;
            }
            else if (CheckData(marketField.nPreClosePrice))
            {
                preSettlement = marketField.nPreClosePrice;
            }
            else if (CheckData(marketField.nOpenPrice))
            {
                preSettlement = marketField.nOpenPrice;
            }
            else if (CheckData(marketField.nSettlementPrice))
            {
                preSettlement = marketField.nSettlementPrice;
            }
            //设置分时参数
            ChartApi.KnIChart.KNSetTickChartParam(factoryHandle,day,preSettlement,marketField.OpenInterest);
            //设置分时缓存数据
            ChartApi.KnIChart.KNSetTickChartDayCount(factoryHandle,1);
            //设置Y轴关于昨结算对称
            ChartApi.KnIChart.KNSetPriceAxisCenterSymmetry(factoryHandle,preSettlement,true);
            //计算绘制坐标
            CalculateAxisLength();
            //计算偏移量
            CalculationOffset();
        }

        /// <summary>
        /// 校验价格数据。
        /// </summary>
        /// <returns></returns>
        private bool CheckData(double price)
        {
            // For stocks only the validity check applies, so a zero price is accepted. For any
            // other instrument type the price must pass that check and also be non-zero.
            if (instrumentField.fieldType == KNInstrumentFieldType.Stock)
            {
                return KnFuncHelp.CheckDataValidity2(price);
            }
            if (!KnFuncHelp.CheckDataValidity2(price) || KnFuncHelp.CheckDoubleZero(price))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 分时样式更新。
        /// </summary>
        /// <param name="_style"></param>
        public void SetTickStyle(KnTickStyle _style)
        {
            // The style object is replaced, not merged. Captions that the Set*Text methods wrote
            // into the previous style are not carried over, and the layout rectangles inside the
            // new style are rebuilt on the next CalculateAxisLength.
            style = _style;
        }

        /// <summary>
        /// 设置头部标题栏文本。
        /// </summary>
        public void SetTitleText(string capLastPrice, string capOpenPrice, string capHighPrice, string capLowPrice, string capPreSettlement)
        {
            // Captions are written into the current style object, which ExecuteDraw hands to the
            // title layer, so they show on the next paint.
            style.titleStyle.capLastPrice.Text = capLastPrice;
            style.titleStyle.capOpenPrice.Text = capOpenPrice;
            style.titleStyle.capHighPrice.Text = capHighPrice;
            style.titleStyle.capLowPrice.Text = capLowPrice;
            style.titleStyle.capPreSettlement.Text = capPreSettlement;
        }

        /// <summary>  
        /// 设置主图层标题栏文本。
        /// </summary>
        public void SetMainText(string capTickTrend, string capAvgLine)
        {
            // Stored in the main head style that the main head layer reads when it draws.
            style.mainHeadStyle.capTickTrend.Text = capTickTrend;
            style.mainHeadStyle.capAvgLine.Text = capAvgLine;
        }

        /// <summary>
        /// 设置标题栏文本。
        /// </summary>
        /// <param name="capTime"></param>
        /// <param name="capPrice"></param>
        /// <param name="capUpLow"></param>
        /// <param name="capRange"></param>
        /// <param name="capTrade"></param>
        /// <param name="capAvgPrice"></param>
        /// <param name="capPosition"></param>
        public void SetCrossText(string capTime, string capPrice, string capUpLow, string capRange, string capTrade, string capAvgPrice,
            string capPosition)
        {
            // Written into corssStyle, which is part of the style passed to cross.ExecuteDraw, so
            // the cross readout uses these captions on the next paint.
            style.corssStyle.timeText.Text = capTime;
            style.corssStyle.priceText.Text = capPrice;
            style.corssStyle.upLowText.Text = capUpLow;
            style.corssStyle.rangeText.Text = capRange;
            style.corssStyle.tradeText.Text = capTrade;
            style.corssStyle.avgPriceText.Text = capAvgPrice;
            style.corssStyle.positionText.Text = capPosition;
        }

        /// <summary>
        /// 设置副图层栏文本。
        /// </summary>
        public void SetAssistText(string capVolume)
        {
            style.assistHeadStyle.capVolume.Text = capVolume;
        }

        /// <summary>
        /// 计算主图轴、副图轴长度。
        /// </summary>
        private void CalculateAxisLength()
        {
            //总长度
            var height = rectangle.Height - style.titleStyle.rectangle.Height - style.buttonHeight;
            // The height left after the title bar and the time-axis band is split by
            // mainAxisHeightRate, a percentage. With a 600 px control, a 30 px title and a 20 px
            // time band, height is 550, and a rate of 70 gives mainHeight 385 and assistHeight
            // 165.
            mainHeight = (int) (height * style.mainAxisHeightRate / 100d);
            assistHeight = height - mainHeight;
            //计算宽度
            var width = rectangle.Width - style.leftTextWidth - style.rightTextWidth;
            //获取设置的差
            var priceAxis = mainHeight - style.mainHeadStyle.rectangle.Height;
            // The axis lengths passed to the native chart exclude each layer's head band. With a
            // 20 px assist head, 165 leaves a volumeAxis of 145.
            var volumeAxis = assistHeight - style.assistHeadStyle.rectangle.Height;

            // When less than 50 px would remain for the volume axis, the assist layer is dropped
            // and the main layer takes the whole height. A rate of 95 on a height of 550 gives
            // main 522, assist 28 and volumeAxis 8, so main becomes 550 and assist 0.
            if (volumeAxis < 50)
            {
                volumeAxis = 0;
                assistHeight = 0;
                mainHeight = height;
                priceAxis = mainHeight - style.mainHeadStyle.rectangle.Height;
            }
            
            //计算控件矩形
            style.titleStyle.rectangle = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width,
                style.titleStyle.rectangle.Height);
            //x=左侧文本宽度，y=标题栏高度
            var mainPoint = new Point(rectangle.X + style.leftTextWidth,
                rectangle.Y + style.titleStyle.rectangle.Height);
            //总宽度 - 右侧文本宽度
            var mainSize = new Size(rectangle.Width - style.leftTextWidth - style.rightTextWidth,
                style.mainHeadStyle.rectangle.Height);
            // Head rectangles are in control coordinates, shifted by rectangle.X and rectangle.Y,
            // and span the width between the left and right text columns. The head layers receive
            // the same rectangles.
            style.mainHeadStyle.rectangle = new Rectangle(mainPoint, mainSize);
            mainText.SetRectange(style.mainHeadStyle.rectangle);
            //计算主图层标题栏矩形
            //x=左侧文本宽度，y=标题栏高度+主图高度
            var assistPoint = new Point(rectangle.X + style.leftTextWidth,
                rectangle.Y + style.titleStyle.rectangle.Height + mainHeight);
            //总宽度 - 右侧文本宽度
            var assistSize = new Size(rectangle.Width - style.leftTextWidth - style.rightTextWidth,
                style.assistHeadStyle.rectangle.Height);
            // The assist head starts right below the main layer, so its Y follows mainHeight.
            style.assistHeadStyle.rectangle = new Rectangle(assistPoint, assistSize);
            assistText.SetRectange(style.assistHeadStyle.rectangle);
            //计算副图层标题栏矩形
            cross.SetRectange(new Rectangle(
                Offset(style.leftTextWidth, style.titleStyle.rectangle.Height), new Size(width, height)));
            //告诉指标价格轴长度
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }
            // The lengths are pushed only when a handle exists. Without one, the rectangles above
            // are still rebuilt, so hit tests and painting follow the control size.
            ChartApi.KnIChart.KNSetPriceAxisLength(factoryHandle, priceAxis);
            //告诉指标副图轴长度
            
            ChartApi.KnIChart.KNSetPositionAxisLength(factoryHandle, volumeAxis);
            // The position axis and the volume axis get the same length. ExecuteDraw measures both
            // in the assist layer, converting y_position and y_volume from assistTotal.
            ChartApi.KnIChart.KNSetVolumeAxisLength(factoryHandle, volumeAxis);
            //告诉指标时间轴宽度
            ChartApi.KnIChart.KNSetTimeAxisLength(factoryHandle, width);
        }

        /// <summary>
        /// 销毁工厂。
        /// </summary>
        public void DestoryFactory()
        {
            // Once the handle is zero, further calls do nothing, because the handle is reset right
            // after the native chart is destroyed.
            if (factoryHandle == IntPtr.Zero) return;
            ChartApi.KnIChart.KNDestoryTickChart(factoryHandle);
            // With the handle at zero, the other methods' zero-handle checks keep them from using
            // the destroyed chart.
            factoryHandle = IntPtr.Zero;
        }

        /// <summary>刷新数据</summary>
        public void Refresh()
        {
            // Tears down the native chart and rebuilds it from the stored instrument and market
            // data. SetInstrument runs again so that format and the title and cross layers are
            // refreshed, and CreateFactoryExcludeCP keeps the existing position and condition
            // lines. History data is not re-sent by this method.
            DestoryFactory();
            SetInstrument(instrumentField, marketField);
            CreateFactoryExcludeCP();
        }

        /// <summary>
        /// 行情推送时响应。
        /// </summary>
        /// <param name="data"></param>
        public unsafe void ReceiveMarket(KNDtSrvMarketDataField data)
        {
            // The title layer gets every push, even with no chart handle, so the head prices stay
            // current before the chart exists.
            marketField = data;
            titleText.SetMarketData(data);
            if (factoryHandle == IntPtr.Zero) return;
            // Only the five fields below are copied into the native tick record; its other members
            // keep their default values.
            KNTickChartField field = new KNTickChartField();
            field.AvgPrice = data.AveragePrice;
            field.dtpTime = data.szUpdateTime;
            field.Holdings = data.OpenInterest;
            field.NewPrice = data.nLastPrice;
            field.Volume = data.Volume;

            // The record is marshalled into unmanaged memory allocated for this call only, and
            // freed as soon as KNUpdateMarketLastData returns.
            int _size = Marshal.SizeOf(typeof(KNTickChartField));
            var ptr =(KNTickChartField*)(void*)Marshal.AllocHGlobal(_size);
            // Passing false means no earlier contents at the destination are released first, which
            // fits freshly allocated memory.
            Marshal.StructureToPtr(field, new IntPtr(ptr), false);
            ChartApi.KnIChart.KNUpdateMarketLastData(factoryHandle, ptr);
            Marshal.FreeHGlobal(new IntPtr(ptr));
            
            // When the cross sits on the last bar with data, its readout is refreshed from that
            // bar after the update, so it follows the live price; a cross on an earlier bar is
            // left alone. GetLastIndex(false) does not move the focus.
            if (GetLastIndex(false) == focusDataIndex)
            {
                var tmpHandle=ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, focusDataIndex);
                var tmpData = new KNTimeAxisField();
                if (tmpHandle != IntPtr.Zero)
                {
                    tmpData = (KNTimeAxisField) Marshal.PtrToStructure(tmpHandle, typeof(KNTimeAxisField));
                }
                // If the bar can't be read, a default record is passed along with a data flag of
                // false.
                cross.CrossUpdate(new Point(0,0),tmpHandle!=IntPtr.Zero,tmpData,tmpData.price,true);
            }
        }

        /// <summary>
        /// 设置合约。
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="market"></param>
        public void SetInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        {
            // Only stores the data and pushes it to the title and cross layers. The native chart
            // is built from these fields by a later CreateFactory or Refresh.
            instrumentField = instrument;
            marketField = market;
            // Recomputed for each instrument; ExecuteDraw formats the left-axis prices with it.
            format = KnFuncHelp.GetPriceFormat(instrument.dbPriceTick);
            titleText.SetInstrument(instrument, market);
            cross.SetInstrument(instrument, market);
        }

        /// <summary>
        /// 接收到一条持仓数据。
        /// </summary>
        /// <param name="data"></param>
        public void RecivePoinsition(KNTPositionTotalField data)
        {
            //持仓线不存在，绘制
            if (!positionLine.Keys.Contains(data.side.ToString() + data.hedgeFlag.ToString()))
            {
                //创建
                var line = new KnPositionLine
                {
                    avgPrice = data.avgPrice,
                    hedgeFlag = data.hedgeFlag,
                    direction = data.side == KNTSide.Bull ? KNTDirection.Buy : KNTDirection.Sell,
                    profitLoss = data.positionProfit,
                    volume = data.ydPosition + data.tdPosition
                };
                // A new line takes the current postionStyle. Its volume is ydPosition plus
                // tdPosition, so 3 + 2 gives 5, and Bull maps to Buy while any other side maps to
                // Sell.
                line.SetStyle(postionStyle);
                //赋值
                positionLine.Add(data.side.ToString() + data.hedgeFlag.ToString(),line);
            }
            //已经存在，处理数据
            else
            {
                // The replacing line gets the same style as a newly added one.
                positionLine[data.side.ToString() + data.hedgeFlag.ToString()] = new KnPositionLine
                {
                    avgPrice = data.avgPrice,
                    hedgeFlag = data.hedgeFlag,
                    direction = data.side == KNTSide.Bull ? KNTDirection.Buy : KNTDirection.Sell,
                    profitLoss = data.positionProfit,
                    volume = data.ydPosition + data.tdPosition
                };
                positionLine[data.side.ToString() + data.hedgeFlag.ToString()].SetStyle(postionStyle);
            }
        }

        /// <summary>
        /// 开始绘制触发条件线。
        /// </summary>
        public void StartDrawLine(int value,KNTDirection direction,KNTOffset offset)
        {
            // A fresh object replaces any line in progress and has no price yet. With isStartOrEnd
            // set, the next AreaMouseDownSignal goes into placement mode instead of passing the
            // click to the cross.
            drawLineSingle = new KnDrawLineSingle { volume = value,direction = direction,offset = offset,isStartOrEnd = true};
        }

        /// <summary>
        /// 条件单数据接收。
        /// </summary>
        /// <param name="condition"></param>
        public void ReceiveConditionData(KnCondition condition)
        {
            // Only running (untriggered, WaitComplete) conditions keep a line; any other status
            // removes the line with that ID, and an unknown ID is ignored.
            if (condition.conditionStatus == KnConditionStatus.WaitComplete)
            {
                // The line is drawn at ti_Value, the trigger price, and takes the current
                // conditionLineStyle.
                var dLineData = new KnDrawLineSingle
                {
                    direction = condition.ai_Direction,
                    offset = condition.ai_Offset,
                    price = condition.ti_Value,
                    volume = condition.ai_Volume,
                    conditionID = condition.conditionID
                };
                dLineData.SetStyle(conditionLineStyle);
                //存在赋值
                if (conditionList.Keys.Contains(condition.conditionID))
                {
                    // A repeated known ID replaces its line, so changes in price or volume show on
                    // the next paint.
                    conditionList[condition.conditionID] = dLineData;
                }
                //不存在绘制
                else
                {
                    conditionList.Add(condition.conditionID,dLineData);
                }
            }
            else
            {
               
                if (conditionList.Keys.Contains(condition.conditionID))
                {
                    //存在移除
                    conditionList.Remove(condition.conditionID);
                }
            }
        }
        
        /// <summary>
        /// 鼠标移动。
        /// </summary>
        public Cursor AreaMouseMoveSignal(Point point)
        {
            // After a scroll step the cross stands at scrollCrossPoint, and a pointer sharing its
            // x or its y is ignored so it doesn't pull the cross away. Once a mouse move finds a
            // bar, scrollCrossPoint becomes (-1,-1) and the test stops matching points inside the
            // control.
            if (point.X == scrollCrossPoint.X || point.Y == scrollCrossPoint.Y)
            {
                return Cursors.Default;
            }
            if (factoryHandle == IntPtr.Zero) return Cursors.Default;
            //如果在主副图中间，改变标尺
            var mainAssistRec = new Rectangle(0, style.titleStyle.rectangle.Height + mainHeight, rectangle.Width, 2);
            // The splitter is a 2 px band right below the main layer, measured down from the title
            // bar's bottom. Over it the resize cursor is returned and the cross is not updated.
            if (mainAssistRec.Contains(point))
            {
                return Cursors.SizeNS;
            }
            // execute is false when the pointer is outside both plotting areas, and it is passed
            // to CrossUpdate together with the value.
            var execute = true;
            //坐标取反
            var mainRec = new Rectangle(style.mainHeadStyle.rectangle.X,
                style.mainHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height,
                style.mainHeadStyle.rectangle.Width, mainHeight - style.mainHeadStyle.rectangle.Height);
            //如果位于鼠标移动区域主图层
            var asisRec = new Rectangle(style.assistHeadStyle.rectangle.X,
                style.assistHeadStyle.rectangle.Y + style.assistHeadStyle.rectangle.Height,
                style.assistHeadStyle.rectangle.Width, assistHeight);
            //副图层
            var value = 0.0;
            // mainRec covers the main layer below its head. asisRec starts below the assist head
            // and is assistHeight tall.
            if (mainRec.Contains(point))
            {
                
                mouseMovePoint = point;
                // The native price axis counts pixels up from the bottom of the main layer. The
                // pointer's y inside the control minus the title height is its depth in the main
                // layer, and subtracting that from mainHeight flips it. With mainHeight 385, a 30
                // px title and a pointer 130 px below the control top, the pixel passed is 385 -
                // 100 = 285.
                value = ChartApi.KnIChart.KNGetPriceAxisValueByPixel(factoryHandle,(float)(mainHeight-(ReversalOffset(point.X,point.Y).Y-
                                                                                                       style.titleStyle
                                                                                                       .rectangle
                                                                                                       .Height)));
            }
            else if (asisRec.Contains(point))
            {
                mouseMovePoint = new Point(0,0);
                // Volume pixels also count upward: the assist plotting height minus the pointer's
                // distance below asisRec's top. With assistHeight 165, a 20 px head and the
                // pointer 45 px below asisRec.Y, the pixel is 145 - 45 = 100.
                value = ChartApi.KnIChart.KNGetVolumeAxisValueByPixel(factoryHandle,
                    (float)(assistHeight - style.assistHeadStyle.rectangle.Height + asisRec.Y - point.Y));
            }
            else
            {
                mouseMovePoint=new Point(0,0);
                execute = false;
            }
            // The time axis is queried with x relative to the plotting area, with the left text
            // column and the first-bar shift removed, so the index matches the bar drawn under the
            // pointer.
            var i = ChartApi.KnIChart.KNGetTimeAxisValueByPixel(factoryHandle,
                ReversalOffset(point.X, point.Y).X - style.leftTextWidth - xDataOffset);

            var data = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, i);
            var axisData = new KNTimeAxisField();
            var pointF = new PointF(point.X,point.Y);
            var containPoint = false;
            // When a bar exists, the cross snaps to that bar's x while keeping the pointer's y,
            // and the focus index follows the bar.
            if (data != IntPtr.Zero)
            {
                containPoint = true;
                axisData = (KNTimeAxisField) Marshal.PtrToStructure(data, typeof(KNTimeAxisField));
                focusDataIndex = i;
                scrollCrossPoint = new Point(-1,-1);
                pointF = new PointF(axisData.x+style.leftTextWidth + xDataOffset,point.Y);
            }
            // When no bar was found, pointF still holds the raw pointer position, containPoint is
            // false and the record is a default one.
            cross.CrossUpdate(pointF,containPoint,axisData,value,execute);
            return Cursors.Default;
        }

        /// <summary>
        /// 获取最后一个索引。
        /// </summary>
        public int GetLastIndex(bool moveFocus)
        {
            //获取最后点坐标
            var xlast = ChartApi.KnIChart.KNGetTimeBarCount(factoryHandle);
            // Walks down from the value KNGetTimeBarCount returns until KNGetTimeAxisData yields
            // data. With a count of 240 and data only up to index 100, it returns 100. The loop
            // ends at the latest at index 0.
            while (true)
            {
                var data = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, xlast);
                // With moveFocus set, the focus is moved along with each step, so it ends on the
                // returned index.
                if (moveFocus)
                {
                    focusDataIndex = xlast;
                }
                if (data != IntPtr.Zero)
                {
                    return xlast;
                }

                // Index 0 is returned even when it has no data, so the result can point at an
                // empty slot.
                if (xlast == 0)
                {
                    return xlast;
                }
                xlast--;
            }
        }

        /// <summary>
        /// 改变方法返回用于聚焦触发条件的条件ID。
        /// </summary>
        /// <returns></returns>
        public string GetCondition(Point point)
        {
            // Each condition line gets a 5 px hit band starting 1 px above the line's screen y,
            // which is the main layer's bottom minus the native pixel for the price. The first
            // match in dictionary order wins, and string.Empty means no line was hit.
            var rectangle = new Rectangle();
            foreach (var condition in conditionList)
            {
                var ypoint = ChartApi.KnIChart.KNGetPriceAxisPixelByValue(factoryHandle, condition.Value.price);
                // The band's left edge comes from leftTextWidth and its width from the main head's
                // right edge.
                rectangle = new Rectangle(style.leftTextWidth,
                    mainHeight + style.mainHeadStyle.rectangle.Y - (int) ypoint - 1,
                    style.mainHeadStyle.rectangle.X + style.mainHeadStyle.rectangle.Width, 5);
                if (rectangle.Contains(point))
                {
                    return condition.Value.conditionID;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 绘制触发线标记。
        /// </summary>
        /// <returns></returns>
        public bool GetDrawLineFlag()
        {
            // True from StartDrawLine until the next mouse down or CancelDrawLine.
            return drawLineSingle.isStartOrEnd;
        }

        /// <summary>
        /// 改变方法返回bar间间隔。
        /// </summary>
        /// <returns></returns>
        public int GetBarsize()
        {
            // Without a chart the answer is 5. Otherwise it is the control width divided by the
            // bar count in integer division, for example 800 / 240 = 3.
            if (factoryHandle == IntPtr.Zero) return 5;
            var timecount = ChartApi.KnIChart.KNGetTimeBarCount(factoryHandle);
            return rectangle.Width / timecount;
        }

        /// <summary>
        /// 改变方法返回开始绘制的地方。
        /// </summary>
        /// <returns></returns>
        public int GetStartDraw()
        {
            // The main head's X, which already includes rectangle.X and the left text column.
            return style.mainHeadStyle.rectangle.X;
        }

        /// <summary>
        /// 滚动改变焦点位置。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Point TickScrollCross(int value,ref bool canMove)
        {
            // A value of 1 steps one bar right and stops at the last bar with data, setting
            // canMove to false and returning (0,0). Any other value steps one bar left.
            // GetTimeData then moves the cross and records its position.
            if (value == 1)
            {
                if (focusDataIndex == GetLastIndex(false))
                {
                    canMove = false;
                    return new Point();
                }
                focusDataIndex += 1;
            }
            else
            {
                focusDataIndex -= 1;
            }
            return GetTimeData(focusDataIndex);
        }

        /// <summary>
        /// 获取分时X轴指定k线数据。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Point GetTimeData(int index)
        {
            // The result stays (0,0) when the index has no data; the cross is still updated, with
            // the data flag false.
            var pointF = new PointF();
            var data = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, index);
            var axisData = new KNTimeAxisField();
            if (data != IntPtr.Zero)
            {
                axisData = (KNTimeAxisField) Marshal.PtrToStructure(data, typeof(KNTimeAxisField));
                // x gets the same shift used for drawing. y turns the bar's upward-counted price
                // pixel into a control y by subtracting it from the main layer's bottom: with
                // mainHeight 385, a head Y of 30 and a y_tick of 200, it is 215.
                pointF.X = axisData.x + style.leftTextWidth + xDataOffset;
                pointF.Y = mainHeight + style.mainHeadStyle.rectangle.Y - axisData.y_tick;
            }
            // Stored so that AreaMouseMoveSignal ignores later mouse moves on the same row or
            // column.
            scrollCrossPoint = new Point((int)pointF.X,(int)pointF.Y);
            cross.CrossUpdate(pointF,data!=IntPtr.Zero,axisData,axisData.price,true);
            
            return scrollCrossPoint;
        }

        /// <summary>
        /// 鼠标按下。
        /// </summary>
        public void AreaMouseDownSignal(Point point,int count,int flag)
        {
            //触发线绘制中，添加触发条件
            if (drawLineSingle.isStartOrEnd)
            {
                //初始状态重置
                drawLineSingle.isStartOrEnd = false;
                // The flag was cleared before this test, so a click outside the main plotting area
                // ends placement without adding a condition.
                var rec = new Rectangle(style.mainHeadStyle.rectangle.X,
                    style.mainHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height,
                    style.mainHeadStyle.rectangle.Width, mainHeight - style.mainHeadStyle.rectangle.Height);
                if (!rec.Contains(point)) return;
                // The price comes from mouseMovePoint, where the follow line was last drawn,
                // through the same upward-pixel conversion as AreaMouseMoveSignal, so the
                // condition is set at the line shown on screen.
                drawLineSingle.price = ChartApi.KnIChart.KNGetPriceAxisValueByPixel(factoryHandle,(float)(mainHeight - (ReversalOffset(mouseMovePoint.X,mouseMovePoint.Y).Y -
                                                                                                           style.titleStyle
                                                                                                               .rectangle
                                                                                                               .Height)));
                var kcondition = new KnCondition();
                kcondition.conditionTrigger = KnTrigger.Price;
                kcondition.conditionTime = DateTime.Now;
                kcondition.ai_SubAccountID = KnDataCenter.GetFirstTradeLoginInfoKey(); //子账户Key
                kcondition.ai_InstrumentID= instrumentField.szInstrumentID; //合約代碼
                kcondition.ai_HedgeFlag = KNTHedgeFlag.Speculation; //投機/套保標誌
                kcondition.ai_PriceType = KNTPriceType.LimitPrice; //委托價格類型 
                // The judge below compares with marketField.nLastPrice using a strict
                // greater-than: with a last price of 3500, a line at 3520 gives GTEQUALITY, and a
                // line at 3500 or lower gives LTEQUALITY.
                kcondition.ti_mPriceType = KNTMarketPrice.LastPrice; //對象價格類別
                // Trigger direction is set from where the line sits against the last price: a line
                // above the market waits for Greater, a line below for Less.
                kcondition.ti_Judge = drawLineSingle.price> marketField.nLastPrice? CompareResult1.GTEQUALITY: CompareResult1.LTEQUALITY; //條件邏輯
                kcondition.ti_Value = drawLineSingle.price;
                kcondition.fu_Cancel = false; //取消失敗是否重新下單
                kcondition.fu_AnewOrder = false; //下單失敗是否重新下單
                kcondition.ai_Direction = drawLineSingle.direction;
                kcondition.ai_Offset = drawLineSingle.offset;
                kcondition.ai_Volume = drawLineSingle.volume;
                kcondition.ti_Continuous = 1;
                // Nothing is added to conditionList here; a line appears only when
                // ReceiveConditionData gets the condition with status WaitComplete.
                KnConditionCenter.AddCondition(kcondition);
            }
            else cross.AreaMouseDownSignal(point,count,flag);
        }

        /// <summary>
        /// 取消绘制触发线。
        /// </summary>
        public void CancelDrawLine()
        {
            // Only the flag is cleared; the line object and its style stay until the next
            // StartDrawLine.
            drawLineSingle.isStartOrEnd = false;
        }

        /// <summary>
        /// 改变方法,返回十字线绘制的状态。
        /// </summary>
        /// <returns></returns>
        public bool GetDrawStatus()
        {
            return cross.GetDrawStatus();
        }

        /// <summary>
        /// 显示十字线。
        /// </summary>
        public void ShowCross()
        {
            cross.ShowCross();
        }

        /// <summary>
        /// 改变方法 返回坐标偏移量 在主副图中间滑动
        /// </summary>
        public Cursor MoveAndDown(Point downPoint,Point movePoint,int xMoveDistance,int yMoveDistance)
        {
            // Only a vertical drag that started on the 2 px splitter band is handled. It returns
            // the resize cursor and records movePoint in mPoint, so ExecuteDraw shows a guide
            // line.
            if (yMoveDistance != 0)
            {
                var mainAssistRec = new Rectangle(0, style.titleStyle.rectangle.Height + mainHeight, rectangle.Width, 2);
                if (mainAssistRec.Contains(downPoint))
                {
                    var mainRec = new Rectangle(style.mainHeadStyle.rectangle.X,
                        style.mainHeadStyle.rectangle.Y,
                        style.mainHeadStyle.rectangle.Width, mainHeight);
                    //如果位于鼠标移动区域主图层
                    var asisRec = new Rectangle(style.assistHeadStyle.rectangle.X,
                        style.assistHeadStyle.rectangle.Y,
                        style.assistHeadStyle.rectangle.Width, assistHeight);
                    // The allowed zone starts 100 px below the main layer's top, and its height is
                    // asisRec's bottom minus 200. A move outside it clears mPoint and returns the
                    // default cursor.
                    var rec=new Rectangle(mainRec.X,mainRec.Y+100,mainRec.Width,asisRec.Y+asisRec.Height-200);
                    if (!rec.Contains(movePoint))
                    {
                        mPoint=new Point(0,0);
                        return Cursors.Default;
                    }
                    mPoint = movePoint;
                    return Cursors.SizeNS;
                }
            }
            return Cursors.Default;
        }

        /// <summary>
        /// 鼠标弹起，主副图比例变化
        /// </summary>
        public void MouseUp(Point downPoint, Point upPoint, int yMoveDistance)
        {
            // A zero vertical distance is a click, not a drag, and leaves the split unchanged.
            if (yMoveDistance == 0)
            {
                return;
            }
            var mainAssistRec = new Rectangle(0, style.titleStyle.rectangle.Height + mainHeight, rectangle.Width, 2);
            if (mainAssistRec.Contains(downPoint))
            {
                var mainRec = new Rectangle(style.mainHeadStyle.rectangle.X,
                    style.mainHeadStyle.rectangle.Y,
                    style.mainHeadStyle.rectangle.Width, mainHeight);
                //如果位于鼠标移动区域主图层
                var asisRec = new Rectangle(style.assistHeadStyle.rectangle.X,
                    style.assistHeadStyle.rectangle.Y,
                    style.assistHeadStyle.rectangle.Width, assistHeight);
                // Same zone test as MoveAndDown, so a release outside the zone keeps the old
                // split.
                var rec=new Rectangle(mainRec.X,mainRec.Y+100,mainRec.Width,asisRec.Y+asisRec.Height-200);
                if (!rec.Contains(upPoint))
                {
                    return;
                }
                else
                {
                    // The drag distance moves the split, and the new rate is stored as a
                    // percentage of the height without title and time axis; CalculateAxisLength
                    // then rebuilds the layout from that rate.
                    mainHeight = mainHeight + yMoveDistance;
                    assistHeight = assistHeight - yMoveDistance;
                    // With a height of 550 and mainHeight 385 dragged down by 40, mainHeight
                    // becomes 425 and the rate 425 * 100 / 550 ≈ 77.27. CalculateAxisLength then
                    // recomputes both heights from that rate, including the 50 px collapse rule.
                    style.mainAxisHeightRate = mainHeight * 100f / (rectangle.Height - style.titleStyle.rectangle.Height - style.buttonHeight);
                    CalculateAxisLength();
                    mPoint=new Point(0,0);
                }
            }
        }
        /// <summary>
        /// 设置分时的时间轴文本。
        /// </summary>
        public void SetTimeAxisScale(List<String> _timeAxisScale)
        {
            // The list is kept by reference, not copied. CalculationOffset and ExecuteDraw read it
            // later, so it has to be set before CreateFactory or ReceiveHistoryData for the
            // first-bar offset to be found.
            timeAxisScale = _timeAxisScale;
        }

        /// <summary>
        /// 设置控件矩形。
        /// </summary>
        public void SetRectangle(Rectangle tempRect)
        {
            // Layout depends on the control size, so a resize has to come through here. The offset
            // uses only the width, and the axis lengths need the new heights.
            rectangle = tempRect;
            //计算偏移量
            CalculationOffset();
            CalculateAxisLength();
            // The bitmap is replaced by a new one of the current control size.
            bitmap = new Bitmap(tempRect.Width,tempRect.Height);
        }

        /// <summary>
        /// 设置触发条件样式。
        /// </summary>
        /// <param name="style"></param>
        public void SetDrawLineStyle(KnConditionLineStyle style)
        {
            // The style reaches the line currently held and every condition line received later;
            // condition lines already in conditionList keep the style they were given.
            drawLineSingle.SetStyle(style);
            conditionLineStyle = style;
        }

        /// <summary>
        /// 设置持仓线样式。
        /// </summary>
        /// <param name="style"></param>
        public void SetPositionStyle(KnPositionLineStyle style)
        {
            // Only lines created or replaced later by RecivePoinsition get this style; this method
            // does not touch stored lines.
            postionStyle = style;
        }

        /// <summary>
        /// 接收历史数据。
        /// </summary>
        /// <param name="data"></param>
        public void ReceiveHistoryData(List<KNDtSrvRspHistoryDataField> data,string instrumentID)
        {
            //添加历史数据
            var size = Marshal.SizeOf(typeof(KNDtSrvRspHistoryDataField));
            // Each record is serialised by KnMemHelper.StructToBytes into one contiguous byte
            // array, size bytes apiece, so the native side reads data.Count records back to back.
            // With a size of 64 and 3 records, the buffer is 192 bytes and record 2 starts at byte
            // 128.
            byte[] byteArr = new byte[size * data.Count];
            IntPtr bufPtr = Marshal.AllocHGlobal(byteArr.Length);
            for (var i = 0; i < data.Count; i++)
            {
                byte[] arr = KnMemHelper.StructToBytes(data[i], size);
                Array.Copy(arr, 0, byteArr, i * size, size);
            }
            Marshal.Copy(byteArr, 0, bufPtr, byteArr.Length);
            // Without a chart handle the data is dropped.
            if (factoryHandle == IntPtr.Zero)
            {
                Marshal.FreeHGlobal(bufPtr);
                return;
            }
            // The unmanaged buffer is freed once the native call returns, on this path as on the
            // no-handle path.
            ChartApi.KnIChart.KNUpdateMarketData(factoryHandle, bufPtr, data.Count);
            Marshal.FreeHGlobal(bufPtr);
            // New history can change which bar comes first, so the x shift is recalculated.
            CalculationOffset();
        }
        
        /// <summary>
        /// 计算偏移量。
        /// </summary>
        private void CalculationOffset()
        {
            //获取指针 当前合约分时为空
            if (factoryHandle == IntPtr.Zero) return;
            // The first bar's time, formatted as HH:mm, is looked up in timeAxisScale, and its
            // position times the width per bar gives the shift.
            var barCount = ChartApi.KnIChart.KNGetTimeBarCount(factoryHandle);
            var pointer = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, 0);
            if (pointer != IntPtr.Zero)
            {
                //返回指针指向的数据
                var firstTime =
                    (KNTimeAxisField) Marshal.PtrToStructure(pointer, typeof(KNTimeAxisField));
                //获取时间数据数据点的时间偏移值
                var stamp = firstTime.time;
                //时间偏移转时间
                var time = KnTimeHelper.StampToDateTime(stamp).ToString("HH:mm");
                //时间转可以用的时间
                var index = timeAxisScale.IndexOf(time);
                // For example, a plotting width of 680 px and 340 bars give 2 px per bar, so a
                // first bar at label index 15 shifts by 30 px. A time missing from timeAxisScale
                // makes IndexOf return -1, which gives a shift of minus one bar width.
                xDataOffset = index * ((rectangle.Width - style.leftTextWidth - style.rightTextWidth) / (float) barCount);
            }
        }
        
        /// <summary>
        /// 翻转副坐标。
        /// </summary>
        private Point ReversalOffset(int x, int y)
        {
            // Turns control-window coordinates into coordinates relative to the chart rectangle;
            // Offset and OffsetFloat do the reverse when drawing.
            return new Point(x - rectangle.X, y - rectangle.Y);
        }

        private Point Offset(int x, int y)
        {
            return new Point(x + rectangle.X, y + rectangle.Y);
        }

        private PointF OffsetFloat(float x, float y)
        {
            return new PointF(x + rectangle.X, y + rectangle.Y);
        }

        /// <summary>
        /// 输出绘制十字线图层。
        /// </summary>
        /// <param name="graphics"></param>
        public void ExecuteDrawCross(Graphics graphics)
        {
            // Draws only the cross layer, without repainting the chart below it.
            cross.ExecuteDraw(graphics,style);
        }

        /// <summary>
        /// 输出绘制。
        /// </summary>
        /// <param name="graphics"></param>
        public Bitmap ExecuteDraw(Graphics graphics)
        {
            // When there is no room between the left and right text columns, nothing is drawn at
            // all.
            if (rectangle.Width - style.leftTextWidth - style.rightTextWidth <= 0)
            {
                return bitmap;
            }

            // Frames and separators are drawn even without a chart handle, so an empty control
            // still shows its layout.
            graphics.Clear(style.backgroundColor);
            //头部与主图层绘制分割线
            graphics.DrawLine(style.backgroundStyle.borderPen,
                Offset(0, style.titleStyle.rectangle.Height), Offset(rectangle.Width, style.titleStyle.rectangle.Height));
            //绘制与控件底部的分割线
            graphics.DrawLine(style.backgroundStyle.borderPen,
                Offset(0, rectangle.Height - style.buttonHeight + 1), Offset(rectangle.Width, rectangle.Height - style.buttonHeight + 1));
            //左右分割线
            graphics.DrawLine(style.backgroundStyle.borderPen,
                Offset(style.leftTextWidth, style.titleStyle.rectangle.Height), Offset(style.leftTextWidth,
                    rectangle.Height - style.buttonHeight));
            graphics.DrawLine(style.backgroundStyle.borderPen,
                Offset(rectangle.Width - style.rightTextWidth, style.titleStyle.rectangle.Height), Offset(rectangle.Width - style.rightTextWidth,
                    rectangle.Height - style.buttonHeight));
            //主图层、副图层中间分割线
            graphics.DrawLine(style.backgroundStyle.mainAssistSplitPen,
                Offset(0, style.titleStyle.rectangle.Height + mainHeight+1), Offset(rectangle.Width, style.titleStyle.rectangle.Height + mainHeight+1));
            //绘制标题栏底部分割线
            var mainSplitY = (style.mainHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height);
            var mainSplitStart = Offset(style.mainHeadStyle.rectangle.X, mainSplitY);
            var mainSplitEnd = Offset(style.mainHeadStyle.rectangle.X + style.mainHeadStyle.rectangle.Width, mainSplitY);
            graphics.DrawLine(style.backgroundStyle.textSplitPen,
                mainSplitStart, mainSplitEnd);
            //绘制副图层标题栏底部分割线
            var assistSplitY = (style.assistHeadStyle.rectangle.Y + style.assistHeadStyle.rectangle.Height);
            var assistSplitStart = Offset(style.assistHeadStyle.rectangle.X, assistSplitY);
            var assistSplitEnd = Offset(style.assistHeadStyle.rectangle.X + style.assistHeadStyle.rectangle.Width,
                assistSplitY);
            graphics.DrawLine(style.backgroundStyle.textSplitPen,
                assistSplitStart, assistSplitEnd);
            if (factoryHandle == IntPtr.Zero)
            {
                return bitmap;
            }
            //获取当前Y轴刻度总数
            var pbarSize = ChartApi.KnIChart.KNGetPriceBarCount(factoryHandle);
            //获取Y轴中心坐标
            var centerPtr = ChartApi.KnIChart.KNGetPriceAxisData(factoryHandle, pbarSize / 2);
            // The tick at pbarSize / 2 is the reference for the price axis: its grid line uses the
            // settlement pen, and every label's colour and percentage are measured against its
            // value. If it can't be read, all later painting is skipped.
            if (centerPtr == IntPtr.Zero) return bitmap;
            var centerAxisData = (KNYAxisField)Marshal.PtrToStructure(centerPtr, typeof(KNYAxisField));
            //主图层绘制开始
            var dPointY = (mainHeight + style.mainHeadStyle.rectangle.Y); //坐标移动
            //遍历Y刻度
            for (var i = 0; i < pbarSize; i += 1)
            {
                //获取Y轴的值
                var tmp = ChartApi.KnIChart.KNGetPriceAxisData(factoryHandle, i);
                //返回指针指向的数据
                var axisData = (KNYAxisField)Marshal.PtrToStructure(tmp, typeof(KNYAxisField));
                //更正Y轴的X坐标
                axisData.position = (dPointY - axisData.position);
                //绘制不正确的Y轴坐标
                if (Math.Abs(axisData.position) >= dPointY - 10)
                {
                    // Native positions count up from the main layer's bottom, so dPointY minus the
                    // position gives a control y. A tick whose y is 10 px or less above that
                    // bottom, or further down, is skipped: with dPointY 415, a raw position of 5
                    // becomes 410 and is not drawn.
                    continue;
                }
                //绘制Y轴线条
                if (axisData.value == centerAxisData.value)
                {
                    // The reference tick's line is drawn one pixel higher, with the settlement
                    // pen.
                    graphics.DrawLine(style.backgroundStyle.settlementLinePen,
                        OffsetFloat(style.leftTextWidth, axisData.position-1),
                        OffsetFloat(rectangle.Width - style.rightTextWidth, axisData.position-1));
                }
                else
                {
                    graphics.DrawLine(style.backgroundStyle.axisPen,
                        OffsetFloat(style.leftTextWidth, axisData.position),
                        OffsetFloat(rectangle.Width - style.rightTextWidth, axisData.position));
                }
                //轴文本左侧
                var valueText = axisData.value.ToString(format);
                var textSize = graphics.MeasureString(valueText, style.backgroundStyle.priceAxisText.TextFont);
                // The brush colour depends on how the value compares with the reference, through
                // CompareDouble and GetULBrush.
                var brush = style.GetULBrush(KnFuncHelp.CompareDouble(axisData.value, centerAxisData.value));
                var textPoint = OffsetFloat(0, axisData.position - textSize.Height / 2);
                var textLeftSize = new SizeF(style.leftTextWidth, textSize.Height);
                var textLeftLc = new RectangleF(textPoint, textLeftSize);
                graphics.DrawString(valueText, style.backgroundStyle.priceAxisText.TextFont,
                    brush, textLeftLc, style.backgroundStyle.priceAxisText.TextFormat);
                //轴文本右侧
                var changePercent = ((axisData.value - centerAxisData.value) / centerAxisData.value *100);
                // The right label is the percent change from the reference, so 3535 against 3500
                // shows 1.00%. A zero reference gives infinity or NaN, which is shown as 0.00%.
                if (double.IsPositiveInfinity(changePercent) || double.IsNegativeInfinity(changePercent) || double.IsNaN(changePercent))
                {
                    changePercent = 0;
                }
              
                // Right labels are left-aligned in the right column, while left labels use the
                // style's text format.
                var textPointr = OffsetFloat(rectangle.Width - style.rightTextWidth,
                    axisData.position - (int)textSize.Height / 2);
                var textRightSize = new SizeF(style.rightTextWidth, textSize.Height);
                var textRightLc = new RectangleF(textPointr, textRightSize);
                var sf=new StringFormat();
                sf.Alignment=StringAlignment.Near;
                graphics.DrawString(changePercent.ToString("f2") + "%", style.backgroundStyle.priceAxisText.TextFont,
                    brush, textRightLc,sf);
            }
            //主图层绘制结束。
            //副图层绘制开始
            var assistTotal = 0;
            if (assistHeight != 0)
            {
                // assistTotal is the assist layer's bottom in control y, the base from which
                // volume and position pixels are flipped. It stays 0 when the layer is hidden.
                assistTotal = assistHeight + style.assistHeadStyle.rectangle.Y;
                //成交量绘制开始
                var vbarSize = ChartApi.KnIChart.KNGetVolumeBarCount(factoryHandle);
                for (var i = 0; i < vbarSize; i += 1)
                {
                    //获取Y轴的值
                    var tmp =
                        (KNYAxisField) Marshal.PtrToStructure(ChartApi.KnIChart.KNGetVolumeAxisData(factoryHandle, i),
                            typeof(KNYAxisField));
                    //更正Y轴的X坐标
                    tmp.position = (assistTotal - tmp.position);
                    //绘制不正确的Y轴坐标
                    if (Math.Abs(tmp.position) >= assistTotal - 10)
                    {
                        // Same flip and 10 px bottom cut as the price ticks, relative to
                        // assistTotal; volume labels appear on the left side only.
                        continue;
                    }
                    //绘制Y轴线条
                    graphics.DrawLine(style.backgroundStyle.axisPen,
                        OffsetFloat(style.leftTextWidth, tmp.position),
                        OffsetFloat(rectangle.Width - style.rightTextWidth, tmp.position));
                    //轴文本左侧
                    var textSize = graphics.MeasureString(tmp.value.ToString(),
                        style.backgroundStyle.voluemAxisText.TextFont);
                    var textPoint = OffsetFloat(0, tmp.position - (int) textSize.Height / 2);
                    var textLeftSize = new SizeF(style.leftTextWidth, textSize.Height);
                    var textLeftLc = new RectangleF(textPoint, textLeftSize);
                    graphics.DrawString(tmp.value.ToString(), style.backgroundStyle.voluemAxisText.TextFont,
                        style.backgroundStyle.voluemAxisText.TextBrush, textLeftLc,
                        style.backgroundStyle.voluemAxisText.TextFormat);
                }
            }
            //成交量绘制结束
            //绘制副图绘制结束
            //绘制时间轴开始
            if (timeAxisScale == null || timeAxisScale.Count == 0)
            {
                // Without time labels, the time axis, the bar lines and everything drawn after
                // them, head layers and cross included, are skipped.
                return bitmap;
            }
            // The first and last labels are always drawn here, each centred in a 60 px box at the
            // left or right edge of the plotting area.
            var startrec = new RectangleF(style.leftTextWidth - 30, rectangle.Height - style.buttonHeight, 60, style.buttonHeight);
            graphics.DrawString(timeAxisScale[0], style.backgroundStyle.timeAxisText.TextFont,
                style.backgroundStyle.timeAxisText.TextBrush, startrec, style.backgroundStyle.timeAxisText.TextFormat);
            //计算绘制刻度
            //默认的基础值，间隔最小为30倍
            var scaleNum = 30;
            //每一刻度相隔的X
            double scaleInterval =
                (rectangle.Width - style.leftTextWidth - style.rightTextWidth) / (double) timeAxisScale.Count;
            //默认绘制的点 不断累加判断是否符合规则
            while (scaleNum * scaleInterval <= 50)
            {
                // Grid lines fall on every 30th label, but a label is printed only on every
                // scaleNum-th one, where scaleNum is the first multiple of 30 whose span exceeds
                // 50 px. With 680 px and 272 labels the interval is 2.5 px, so 30 gives 75 px and
                // stays; with 1360 labels the interval is 0.5 px and scaleNum climbs to 120, which
                // spans 60 px.
                scaleNum += 30;
            }
            //第一个肯定不用绘制,所以默认为30
            var startPoint = 30;
            float pointx = 0;
            var mainTopY = (style.mainHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height);
            var startPointy = (style.mainHeadStyle.rectangle.Y + mainHeight);

            var assistTopY = (style.assistHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height);
            var assistBottomY = (style.assistHeadStyle.rectangle.Y + assistHeight);
            // startPoint walks the label indices in steps of 30 starting at 30, so index 0 gets no
            // grid line. Each step adds a vertical line in the main layer, and in the assist layer
            // when it is shown.
            while (startPoint < timeAxisScale.Count)
            {
                //x坐标+上文本偏移以实际点
                pointx = (float)(startPoint * scaleInterval + style.leftTextWidth);
                var p1 = OffsetFloat(pointx, mainTopY);
                var p2 = OffsetFloat(pointx, startPointy);
                graphics.DrawLine(style.backgroundStyle.axisPen, p1, p2);
                if (assistHeight != 0)
                {
                    //画副图
                    var vp1 = OffsetFloat(pointx, assistTopY);
                    var vp2 = OffsetFloat(pointx, assistBottomY);
                    graphics.DrawLine(style.backgroundStyle.axisPen, vp1, vp2);
                    //画副图结束
                }

                //如果在右侧滚动时把右侧的时间不绘制
                if (rectangle.Width - style.leftTextWidth - pointx <= 50)
                {
                    // Within 50 px of the width minus the left column, the grid line is still
                    // drawn but no label is printed, since the fixed last label sits there.
                    startPoint += 30;
                    continue;
                }
                if (startPoint % scaleNum == 0)
                {
                    //构建显示时间的范围
                    var recnow = new RectangleF(pointx - 30, rectangle.Height - style.buttonHeight, 60, style.buttonHeight);
                    graphics.DrawString(timeAxisScale[startPoint], style.backgroundStyle.timeAxisText.TextFont,
                        style.backgroundStyle.timeAxisText.TextBrush, recnow, style.backgroundStyle.timeAxisText.TextFormat);
                }
                startPoint += 30;
            }
            var endrec = new RectangleF(rectangle.Width - style.rightTextWidth - 30, rectangle.Height - style.buttonHeight, 60,
                style.buttonHeight);
            graphics.DrawString(timeAxisScale[timeAxisScale.Count - 1], style.backgroundStyle.timeAxisText.TextFont,
                style.backgroundStyle.timeAxisText.TextBrush, endrec, style.backgroundStyle.timeAxisText.TextFormat);
            var timecount = ChartApi.KnIChart.KNGetTimeBarCount(factoryHandle);
            //画时间轴的中间竖星  开始
            for (var i = 0; i < timecount; i += 1)
            {
                // Each bar is joined to the one before it. For i = 0 the previous index is -1, and
                // a segment is drawn only when KNGetTimeAxisData returns a non-zero pointer for
                // the previous index. Bars without data are skipped, which leaves gaps.
                var pre = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, i - 1);
                var current = ChartApi.KnIChart.KNGetTimeAxisData(factoryHandle, i);
                if (current == IntPtr.Zero) continue;
                var currentTime =
                    (KNTimeAxisField)Marshal.PtrToStructure(current,
                        typeof(KNTimeAxisField));
                // Native y values count upward, so price and average are flipped against dPointY
                // and volume and position against assistTotal; x gets the left column and the
                // first-bar shift.
                currentTime.x = (xDataOffset + currentTime.x + style.leftTextWidth);
                currentTime.y_avg = (dPointY - currentTime.y_avg);
                currentTime.y_position = (assistTotal - currentTime.y_position);
                currentTime.y_tick = (dPointY - currentTime.y_tick);
                currentTime.y_volume = (assistTotal - currentTime.y_volume);
                if (pre != IntPtr.Zero)
                {

                    // The average segment is drawn on every segment for stocks, and for other
                    // instruments only when both ends have a non-zero average price.
                    var preTime =
                        (KNTimeAxisField)Marshal.PtrToStructure(pre,
                            typeof(KNTimeAxisField));
                    preTime.x = (xDataOffset + preTime.x + style.leftTextWidth);
                    preTime.y_avg = (dPointY - preTime.y_avg);
                    preTime.y_position = (assistTotal - preTime.y_position);
                    preTime.y_tick = (dPointY - preTime.y_tick);
                    preTime.y_volume = (assistTotal - preTime.y_volume);
                    //绘制主力趋势线
                    graphics.DrawLine(style.tickTrendPen,
                        OffsetFloat(preTime.x, preTime.y_tick), OffsetFloat(currentTime.x, currentTime.y_tick));
                    //绘制均线
                    if (instrumentField.fieldType==KNInstrumentFieldType.Stock ||(!KnFuncHelp.CheckDoubleZero(currentTime.avgPrice) && !KnFuncHelp.CheckDoubleZero(preTime.avgPrice)))
                        graphics.DrawLine(style.avgLinePen,
                            OffsetFloat(preTime.x, preTime.y_avg), OffsetFloat(currentTime.x, currentTime.y_avg));
                }
                //绘制成交量
                if (assistHeight != 0)
                {
                    // Each volume bar is a vertical line from the top of the time-axis band up to
                    // the bar's volume y.
                    graphics.DrawLine(style.volumeLinePen,
                        OffsetFloat(currentTime.x, rectangle.Height - style.buttonHeight), OffsetFloat(currentTime.x, currentTime.y_volume));
                }
            }
            //绘制移动到副图层时一直显示水平线
            if (mPoint != new Point(0,0))
            {
                // The guide line runs from x 0 to the control's right edge at mPoint.Y, in the raw
                // coordinates MoveAndDown stored.
                var p1 = new Point(0,mPoint.Y);
                var p2 = new Point(rectangle.Width+rectangle.X,mPoint.Y);
                graphics.DrawLine(new Pen(new SolidBrush(Color.White)),p1,p2);
            }
            //绘制时间轴结束
            //绘制头部
            titleText.ExecuteDraw(graphics, style);
            //绘制主图层标题栏
            mainText.ExecuteDraw(graphics, style);
            //绘制副图层标题栏
            if (assistHeight != 0)
            {
                assistText.ExecuteDraw(graphics, style);
            }
            //绘制十字线，必须要最后绘制，置于层之前
            cross.ExecuteDraw(graphics, style);
            // Position, condition and follow lines are drawn only when their left end falls inside
            // the main plotting area below its head, so lines for prices off the visible axis are
            // left out.
            var rectangleLine = new Rectangle(style.mainHeadStyle.rectangle.X,
                style.mainHeadStyle.rectangle.Y + style.mainHeadStyle.rectangle.Height,
                style.mainHeadStyle.rectangle.Width, mainHeight - style.mainHeadStyle.rectangle.Height);
            //绘制持仓线
            if (KnDataCenter.IndividualConfig.EnablePositionLine)
            {
                foreach (var line in positionLine)
                {
                // The average price becomes a control y the same way as elsewhere, as the main
                // layer's bottom minus the native pixel. The EnablePositionLine setting in
                // KnDataCenter.IndividualConfig switches all position lines off at once.
                var ypoint = ChartApi.KnIChart.KNGetPriceAxisPixelByValue(factoryHandle, line.Value.avgPrice);
                var p1 = new Point(style.mainHeadStyle.rectangle.X, (int) (mainHeight + style.mainHeadStyle.rectangle.Y - ypoint));
                var p2 = new Point(style.mainHeadStyle.rectangle.X + style.mainHeadStyle.rectangle.Width, (int) 
                                                                                                              (mainHeight + style.mainHeadStyle.rectangle.Y - ypoint));
                    //判断当前线是否在可显示的范围内
                    if (!rectangleLine.Contains(p1))
                    {
                        continue;
                    }
                    line.Value.DrawLine(graphics, p1, p2);
                    line.Value.DrawString(graphics, p1,KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick));
                }
            }
            //绘制触发线
            foreach (var data in conditionList.Values)
            {
                    // Condition lines use the same placement and visibility test as position
                    // lines.
                    var ypoint = ChartApi.KnIChart.KNGetPriceAxisPixelByValue(factoryHandle, data.price);
                var p1 = new Point(style.mainHeadStyle.rectangle.X, (int) (mainHeight + style.mainHeadStyle.rectangle.Y -
                                                                           ypoint));
                var p2 = new Point(style.mainHeadStyle.rectangle.X + style.mainHeadStyle.rectangle.Width, (int) (mainHeight + style.mainHeadStyle.rectangle.Y -
                                                                                                                 ypoint));
                    //判断当前线是否在可显示的范围内
                    if (!rectangleLine.Contains(p1))
                    {
                        continue;
                    }
                    data.DrawLine(graphics, p1, p2);
                    data.DrawString(graphics, p1,KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick));
            }
            //绘制鼠标跟随线
            if (drawLineSingle.isStartOrEnd && mouseMovePoint != new Point(0,0))
            {
                // While a condition line is being placed, it follows the pointer's last y in the
                // main layer. When mouseMovePoint is (0,0), the pointer has left that area and
                // nothing is drawn.
                var p1 = new Point(style.mainHeadStyle.rectangle.X,mouseMovePoint.Y);
                var p2 = new Point(style.mainHeadStyle.rectangle.X + style.mainHeadStyle.rectangle.Width, mouseMovePoint.Y);
                if (rectangleLine.Contains(p1))
                {
                    drawLineSingle.DrawLine(graphics, p1, p2);
                    drawLineSingle.DrawString(graphics, p1,KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick));
                }
            }
            // The returned bitmap is the field sized in SetRectangle; all drawing in this method
            // goes to the Graphics passed in.
            return bitmap;
        }
    }
}
