/*
 * Base class for one drawing tool on a candlestick chart (segments, channels, shapes, labels and
 * so on), handling its persisted settings, its anchor points and its mouse interaction. Persisted
 * fields hold style, font, instrument and the ordered anchor list cdData, where each point keeps a
 * time, a value, a candle index and a screen point; NonSerialized fields hold the pen, brush,
 * font, factory, layer, selection and drag state, and are rebuilt at runtime. Before isDone, each
 * press appends a point that candlestickFactory resolves into time and value; after isDone, a left
 * press snapshots the points and MouseMove shifts them by whole bars and by a price difference
 * until MouseUp. UpdateData maps stored time and value back to screen points on the current layer
 * and sets valid. CopyToSerializable and CopySerializableToThis convert to and from
 * KnSerializableCustomDraw, and the restore path rebuilds the pen, brush, font and instrument
 * format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using DorriVik.KnCandlestick;
using System.Drawing;
using DorriVik;
using System.Drawing.Text;
using System.Windows.Forms;
using ElteRio;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 需要序列化对象的CustomDraw基类
    /// </summary>
    [Serializable]
    public class KnCustomDraw
    {
        #region 外部绑定事件相关易变
        /// <summary>
        /// 可调整画线坐标值点的委托.
        /// </summary>
        /// <param name="lineID">线段ID</param>
        /// <param name="data">节点修改数据</param>
        /// <param name="pointIndex">节点修改下标</param>
        /// <param name="priceFormat">数据坐标价格小数格式</param>
        public delegate void ModifyLinePoint(string lineID, KnCustomData data, int pointIndex, string priceFormat);
        /// <summary>
        /// 可调整画线坐标值点的事件类型.
        /// </summary>
        public event ModifyLinePoint OnModifyLinePoint;
        /// <summary>
        /// 打开OnOpenLabelSet的委托.
        /// </summary>
        public delegate void OpenLabelSet();
        /// <summary>
        /// 激活文本编辑框的事件类型.
        /// </summary>
        public event OpenLabelSet OnOpenLabelSet;
        /// <summary>
        /// 关闭画线定位的委托.
        /// </summary>
        public delegate void CloseLineLocation();
        /// <summary>
        /// 本地图不画线的事件类型.
        /// </summary>
        public event CloseLineLocation OnCloseLineLocation;
        /// <summary>
        /// 关闭画线属性的委托
        /// </summary>
        /// <param name="customDraw">画线对象</param>
        public delegate void SetCustomDrawAttribute(KnCustomDraw customDraw);
        /// <summary>
        /// 激活画线属性的事件类型
        /// </summary>
        public event SetCustomDrawAttribute OnSetCustomDrawAttribute;
        #endregion
        #region 构造函数
        /// <summary>
        /// Fields start at their declared defaults; pen, brush and font stay null until
        /// InitUsePenBrush and InitUseFont run, and the factory and layer stay null until
        /// SetFactory, SetLayer or UpdateData supply them.
        /// </summary>
        public KnCustomDraw() { }
        #endregion
        #region 公共方法
        /// <summary>
        /// 验证是否到达线所在的范围
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public virtual bool VerifyInScop(Point p)
        {
            // The base hit test always reports a miss. MouseMove calls it while the drawing is
            // done, valid and not being dragged, and ignores the return value.
            return false;
        }
        /// <summary>
        /// 制造线段对象的副本
        /// </summary>
        /// <returns>线段对象的副本</returns>
        public virtual KnCustomDraw Copy()
        {
            // The base returns null. KnCustomDrawCenter stores and hands out Copy() results, so
            // each drawing type kept there depends on its own override.
            return null;
        }
        /// <summary>
        /// 重新初始化画笔，画笔和画刷属于不能序列化的对象
        /// </summary>
        public void InitUsePenBrush()
        {
            // Pen and brush are NonSerialized GDI+ objects, so they must be rebuilt after
            // deserialization and after any change to cdColor, cdSize, cdStyle or
            // cdLineProportion.
            pen = new Pen(cdColor, cdSize);
            pen.DashStyle = cdStyle;
            // The custom dash lengths apply only to non-solid styles. With the defaults (Dash, {8,
            // 4}), the pen gets the 8-on, 4-off pattern; with Solid, cdLineProportion is ignored.
            if (pen.DashStyle != DashStyle.Solid)
                pen.DashPattern = cdLineProportion;
            // A solid brush is made in the same color as the pen, so both follow cdColor.
            ay = new SolidBrush(cdColor);
        }
        /// <summary>
        /// 重新初始化字体
        /// </summary>
        public void InitUseFont()
        {
            // The font settings go to KnFontHelper.GetFont as four strings in the order name,
            // size, bold, italic. For example, the defaults produce a size of "12" and "False" for
            // both flags.
            string[] paramArr = new string[] { cdFontName, Convert.ToString(cdFontSize), Convert.ToString(cdFontBold), Convert.ToString(cdFontItalic) };
            font = KnFontHelper.GetFont(paramArr);
        }
        /// <summary>
        /// 重新初始化当前产品
        /// </summary>
        public void InitUseInstrument()
        {
            // The instrument is looked up by cdInstrumentID into cdUseInstrument. Only on success
            // is cdStrFormat recomputed from the price tick; on failure it keeps its previous
            // value, initially "0", which is the format later sent through OnModifyLinePoint.
            if (KnDataCenter.GetInstrumentInfo(cdInstrumentID, ref cdUseInstrument))
            {
                // 重新获取数值格式
                cdStrFormat = KnFuncHelp.GetPriceFormat(cdUseInstrument.dbPriceTick);
            }

        }
        /// <summary>
        /// 把该类对象转换成序列化的对象
        /// </summary>
        /// <returns>可序列化的CustomDraw对象</returns>
        public KnSerializableCustomDraw CopyToSerializable()
        {
            // Each anchor goes through KnCustomData.Copy into a new list, so the snapshot does not
            // share the drawing's list.
            List<KnCustomData> tempData = new List<KnCustomData>();
            foreach (KnCustomData item in this.cdData)
            {
                tempData.Add(item.Copy());
            }
            // Only the persisted fields are carried over; runtime state such as valid, selection,
            // pen, layer and factory is left behind. cdBranchLines and cdLineProportion are
            // reference types assigned directly, so the snapshot shares them with this object.
            return new KnSerializableCustomDraw()
            {
                cdColor = this.cdColor,
                cdBranchLines = this.cdBranchLines,
                cdData = tempData,
                cdID = this.cdID,
                cdIndicatorName = this.cdIndicatorName,
                cdInstrumentID = this.cdInstrumentID,
                cdNameType = this.cdNameType,
                cdPeriod = this.cdPeriod,
                cdSize = this.cdSize,
                cdStyle = this.cdStyle,
                cdType = this.cdType,
                cdUnit = this.cdUnit,
                isDone = this.isDone,
                isLock = this.isLock,
                cdSpeciality = this.cdSpeciality,
                lineStyle = this.lineStyle,
                ascent = this.ascent,
                isAutoExtend = this.isAutoExtend,
                isFill = this.isFill,
                isReversal = this.isReversal,
                isShowFirstPeriodIndex = this.isShowFirstPeriodIndex,
                cdLineProportion = this.cdLineProportion,
                cdFontName = this.cdFontName,
                cdFontSize = this.cdFontSize,
                cdFontBold = this.cdFontBold,
                cdFontItalic = this.cdFontItalic,
                sysbolType = this.sysbolType,
                text = this.text,
                useFrame = this.useFrame
            };
        }


        /// <summary>
        /// 设置线段的样式
        /// </summary>
        /// <param name="paramsList">样式参数</param>
        public virtual void SetLineStyle(params object[] paramsList)
        {

        }
        /// <summary>
        /// 把CustomDraw的基本信息拷贝给当前自定义对象
        /// </summary>
        /// <param name="serializableData">CustomDraw的可序列化对象</param>
        /// <returns>false初始化失败</returns>
        public static KnCustomDraw CopySerializableToThis(KnSerializableCustomDraw serializableData)
        {
            // The concrete subclass is chosen from cdType, and the saved fields are then copied
            // onto it. A type with no matching case leaves temp null, and null is returned.
            KnCustomDraw temp = null;
            // The switch compares integer casts of the enum, so only the enum's numeric value
            // picks the branch.
            switch ((int)serializableData.cdType)
            {
                case (int)KnCustomDrawType.Segment:
                    temp = new KnSegmentLine();
                    break;
                case (int)KnCustomDrawType.Trend:
                    temp = new KnTendencyLine();
                    break;
                case (int)KnCustomDrawType.Ray:
                    temp = new KnRayLine();
                    break;
                case (int)KnCustomDrawType.Horizontal:
                    temp = new KnHorizontalLine();
                    break;
                case (int)KnCustomDrawType.Vertical:
                    temp = new KnVerticalLine();
                    break;
                case (int)KnCustomDrawType.Lead:
                    temp = new KnLeadLine();
                    break;
                // 线性管道
                case (int)KnCustomDrawType.PassWay:
                    temp = new KnPassWayLine();
                    break;
                // 折线
                case (int)KnCustomDrawType.Fold:
                    temp = new KnFoldLine();
                    break;
                // 矩形线
                case (int)KnCustomDrawType.Rectangle:
                    temp = new KnRectangleLine();
                    break;
                // 三角形线
                case (int)KnCustomDrawType.Triangle:
                    temp = new KnTriangleLine();
                    break;
                // 正弦线
                case (int)KnCustomDrawType.Sine:
                    temp = new KnSineLine();
                    break;
                // 圆弧线
                case (int)KnCustomDrawType.ArcCircle:
                    temp = new KnArcCircleLine();
                    break;

                case (int)KnCustomDrawType.Gann:
                    temp = new KnGannLine();
                    break;

                case (int)KnCustomDrawType.ResistanceSpeed:
                    temp = new KnResistanceSpeedLine();
                    break;

                case (int)KnCustomDrawType.Arc:
                    temp = new KnArcLine();

                    break;
                case (int)KnCustomDrawType.Circle:
                    temp = new KnCircleLine();

                    break;
                case (int)KnCustomDrawType.Ellipse:
                    temp = new KnEllipseLine();
                    break;
                //回归线
                case (int)KnCustomDrawType.LinearRegression:
                    temp = new KnLinearRegressionLine();
                    break;
                //线性回归通道
                case (int)KnCustomDrawType.RegressionPass:
                    temp = new KnRegressionPassLine();
                    break;
                //黄金线
                case (int)KnCustomDrawType.GoldRate:
                    temp = new KnGoldRateLine();
                    break;
                //百分比线
                case (int)KnCustomDrawType.Rate:
                    temp = new KnRateLine();
                    break;
                //波浪尺
                case (int)KnCustomDrawType.WaveRuler:
                    temp = new KnWaveRulerLine();
                    break;
                //量度目标线
                case (int)KnCustomDrawType.MeasureTarget:
                    temp = new KnMeasureTargetLine();
                    break;
                //时间线
                case (int)KnCustomDrawType.Period:
                    temp = new KnPeriodLine();
                    break;
                //斐波拉契序列线
                case (int)KnCustomDrawType.FibonacciOrder:
                    temp = new KnFibonacciOrderLine();
                    break;
                //斐波拉契扩展线
                case (int)KnCustomDrawType.FibonacciExtrand:
                    temp = new KnFibonacciExtrandLine();
                    break;
                // 自定义符号
                case (int)KnCustomDrawType.Sign:
                    temp = new KnSignLine();
                    break;
                // Label对象
                case (int)KnCustomDrawType.Label:
                    temp = new KnLabel();
                    break;
                // 测量工具
                case (int)KnCustomDrawType.Measure:
                    temp = new KnMeasure();
                    break;
                // Any type not listed above, including one added to the enum later, lands here and
                // leaves temp null.
                default:
                    break;
            }
            // The result is null for an unknown type; KnCustomDrawCenter.StartCustomDrawCenter
            // stores this result as-is in its dictionary.
            if (temp == null)
                return temp;
            temp.cdColor = serializableData.cdColor;
            temp.cdBranchLines = serializableData.cdBranchLines;
            // The saved point list is taken by reference, not copied, so the new drawing and the
            // serializable object share the same cdData list, unlike CopyToSerializable.
            temp.cdData = serializableData.cdData;
            temp.cdID = serializableData.cdID;
            temp.cdIndicatorName = serializableData.cdIndicatorName;
            temp.cdInstrumentID = serializableData.cdInstrumentID;
            temp.cdNameType = serializableData.cdNameType;
            temp.cdPeriod = serializableData.cdPeriod;
            temp.cdSize = serializableData.cdSize;
            temp.cdStyle = serializableData.cdStyle;
            temp.cdType = serializableData.cdType;
            temp.cdUnit = serializableData.cdUnit;
            temp.isDone = serializableData.isDone;
            temp.isLock = serializableData.isLock;
            temp.cdSpeciality = serializableData.cdSpeciality;
            temp.lineStyle = serializableData.lineStyle;
            temp.ascent = serializableData.ascent;
            temp.isAutoExtend = serializableData.isAutoExtend;
            temp.isFill = serializableData.isFill;
            temp.isReversal = serializableData.isReversal;
            temp.isShowFirstPeriodIndex = serializableData.isShowFirstPeriodIndex;
            temp.cdLineProportion = serializableData.cdLineProportion;
            temp.cdFontName = serializableData.cdFontName;
            temp.cdFontSize = serializableData.cdFontSize;
            temp.cdFontBold = serializableData.cdFontBold;
            temp.cdFontItalic = serializableData.cdFontItalic;
            temp.sysbolType = serializableData.sysbolType;
            temp.text = serializableData.text;
            temp.useFrame = serializableData.useFrame;
            // These calls must come after the field copies, because the font, pen, brush and
            // instrument format are built from the values just assigned. Runtime state such as
            // valid stays false until UpdateData runs.
            temp.InitUseFont();
            temp.InitUsePenBrush();
            temp.InitUseInstrument();
            return temp;
        }
        /// <summary>
        /// 控制线段绘制的方法
        /// </summary>
        /// <param name="g">图像对象</param>
        public virtual void Draw(Graphics g)
        {
        }
        /// <summary>
        /// 对K线工厂设置
        /// </summary>
        /// <param name="factory">K线工厂对象</param>
        public virtual void SetFactory(object factory)
        {
            // The argument must be a KnCandlestickFactory; any other type throws
            // InvalidCastException, and null leaves the drawing with no factory, which
            // NotDoneMouseLeftDown and CheckPointValid then dereference.
            candlestickFactory = (KnCandlestickFactory)factory;
        }
        /// <summary>
        /// 检查可调整画线坐标值点的委托是否绑定.
        /// </summary>
        /// <returns>true未绑定</returns>
        public bool CheckBindEvent()
        {
            // The sense is inverted: true means no handler is subscribed. The same holds for the
            // two checks below.
            return OnModifyLinePoint == null;
        }
        /// <summary>
        /// 检查激活文本编辑框的委托是否绑定.
        /// </summary>
        /// <returns>true未绑定</returns>
        public bool CheckBindEventLabelSet()
        {
            return this.OnOpenLabelSet == null;
        }
        /// <summary>
        /// 检查激活文本属性框的委托是否绑定.
        /// </summary>
        /// <returns>true未绑定</returns>
        public bool CheckBindEventSetAttribute()
        {
            return this.OnSetCustomDrawAttribute == null;
        }
        /// <summary>
        /// 向外面发射激活文本编辑框的事件.
        /// </summary>
        public void SendOpenLabelSet()
        {
            // Raising the event with no subscriber would throw a NullReferenceException, so the
            // call is skipped when nobody listens.
            if (OnOpenLabelSet == null)
                return;
            OnOpenLabelSet();
        }
        /// <summary>
        /// 向外面发射激活画线属性的事件.
        /// </summary>
        public void SendSetCustomDrawAttribute()
        {
            if (OnSetCustomDrawAttribute == null)
                return;
            // The handler receives this live instance, not a copy, so changes it makes act on the
            // drawing directly.
            OnSetCustomDrawAttribute(this);
        }
        /// <summary>
        /// 设置标签的文本
        /// </summary>
        /// <param name="text"></param>
        public virtual void SetText(String text)
        {

        }
        /// <summary>
        /// 设置层对象
        /// </summary>
        /// <param name="layer">层</param>
        public virtual void SetLayer(object layer)
        {
            // The argument is cast to KnMapLayer. MouseMove does nothing while the layer is null,
            // and CheckPointValid and UpdateData rely on it.
            this.layer = (KnMapLayer)layer;
        }
        /// <summary>
        /// 调用右键完成事件
        /// </summary>
        public virtual void RightDownComplement()
        {

        }
        /// <summary>
        /// 修改点通过下标
        /// </summary>
        /// <param name="data">调整的数据结构</param>
        /// <param name="index">节点下标</param>
        public void ModifyPointByIndex(KnCustomData data, int index)
        {
            // An index past the end is ignored. For example, with two points, index 2 gives 2 < 3
            // and the method returns. Otherwise the point is replaced by a copy of the caller's
            // data, and the subclass is told through DataPointChange.
            if (cdData.Count < index + 1)
                return;
            cdData[index] = data.Copy();
            DataPointChange(index);
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 鼠标右键消息
        /// </summary>
        /// <param name="point">点击位置</param>
        /// <param name="count">鼠标点击次数</param>
        void MouseRightDown(Point point, int count)
        {
            // 如果线段还没完成的情况下
            if (!isDone)
            {
                // A right click on an unfinished drawing first adds a point exactly as a left
                // click would, then gives the subclass its right-click completion hook.
                NotDoneMouseLeftDown(point);
                RightDownComplement();
            }
            else
            {
                // 还是选中状态下
                KnCustomData selectData = null;
                // The first selected anchor is located; pointIndex is its position in cdData and
                // stays -1 if none is selected.
                int pointIndex = -1;
                for (int i = 0; i < this.cdData.Count; ++i)
                {
                    if (!cdData[i].selected)
                        continue;
                    pointIndex = i;
                    selectData = cdData[i];
                    break;
                }
                // With no selected anchor, a right click on a finished drawing does nothing.
                if (selectData == null)
                    return;
                // 如果可以触发事件，并且没锁定情况下
                if (OnModifyLinePoint != null && !isLock && selectData.allowReveiceAdjustByForm)
                {
                    // The point editor is raised only when it has a subscriber, the drawing is
                    // unlocked, and that anchor allows form edits. It receives a copy, the cdData
                    // index that ModifyPointByIndex accepts back, and the instrument's price
                    // format.
                    OnModifyLinePoint(cdID, selectData.Copy(), pointIndex, this.cdStrFormat);
                }
            }
        }
        /// <summary>
        /// 鼠标左键消息
        /// </summary>
        /// <param name="point">点击位置</param>
        /// <param name="count">鼠标点击次数</param>
        void MouseLeftDown(Point point, int count)
        {
            // 如果线段还没完成的情况下
            if (!isDone)
            {
                // Before completion a left click adds an anchor; after completion it may start a
                // drag.
                NotDoneMouseLeftDown(point);
            }
            else
            {
                // After completion a left press may start a drag, but only when the drawing or its
                // rate line is selected and the drawing is not locked.
                DoneMouseLeftDown(point);
            }
        }
        /// <summary>
        /// 如果线段完成的情况
        /// </summary>
        /// <param name="point"></param>
        public void DoneMouseLeftDown(Point point)
        {
            // 未锁定和选中的情况下，可以执行移动
            if (!selected && !rateLineSelected)
                return;
            // Locked drawings never enter the drag state, so MouseMove never moves them.
            if (isLock) return;
            // downFlag and downPoint mark the start of a drag for MouseMove; MouseUp clears both.
            downFlag = true;
            downPoint = point;
            // 执行锁定
            downTempData.Clear();
            // The anchors are snapshotted at press time. MouseMove recomputes every position from
            // this snapshot plus the total offset since the press, so repeated moves do not
            // accumulate rounding.
            foreach (KnCustomData item in cdData)
            {
                downTempData.Add(item.Copy());
            }
            return;
            }
        /// <summary>
        /// 重写区分鼠标左键的触发事件
        /// </summary>
        /// <param name="point">点击的位置</param>
        public void NotDoneMouseLeftDown(Point point)
        {
            // For the first anchor, the factory resolves the clicked layer, indicator, time and
            // value in one call. Because the layer is passed by ref, the drawing becomes bound to
            // the layer under the click.
            if (cdData.Count == 0)
            {
                // 第一点，获取指标层
                IndicatorEnum indicatorType = IndicatorEnum.KnIndicatorCandlestick;
                long xTime = 0;
                double yValue = 0;
                // A click that the factory cannot map to chart data adds no point.
                if (!candlestickFactory.GetDataByPoint(point, ref layer, ref indicatorType, ref xTime, ref yValue))
                    return;
                KnCustomData firstData = new KnCustomData
                {
                    candlestickIndex = 0,
                    candlestickIsReady = false,
                    xTime = xTime,
                    yValue = yValue,
                    virtualPoint = point
                };
                cdData.Add(firstData);
                // The indicator is stored as enum text; UpdateData parses it back with
                // Enum.TryParse to find the layer again.
                cdIndicatorName = indicatorType.ToString();
                // CheckedDone runs after every added point, so the subclass can judge whether it
                // now has enough anchors to set isDone.
                CheckedDone();
                DataPointChange(0);
            }
            else
            {
                // 先验证点是否大于K线最大值垂直坐标
                if (!CheckPointValid(ref point))
                    return;
                // Later anchors start with zero time and value; the screen point has already been
                // clamped between the first and last candle by CheckPointValid.
                cdData.Add(new KnCustomData
                {
                    candlestickIndex = 0,
                    candlestickIsReady = false,
                    xTime = 0,
                    yValue = 0,
                    virtualPoint = point
                });
                // When the subclass asks for this, the new anchor keeps zero time and value, and
                // no DataPointChange is raised here.
                if (GetPointIsNeedCheck())
                {
                    CheckedDone();
                }
                else
                {
                    // For example, with two anchors, currentIndex is 1 and lastIndex is 0. The
                    // factory recomputes both the previous and the new anchor from their screen
                    // points on the same layer.
                    int currentIndex = cdData.Count - 1;
                    int lastIndex = cdData.Count - 2;
                    // The ref arguments write straight into the stored anchor objects. This only
                    // compiles because KnCustomData is a class, so list elements are not copied.
                    candlestickFactory.GetDataByPoint(cdData[lastIndex].virtualPoint, point, layer, ref cdData[lastIndex].xTime, ref cdData[lastIndex].yValue,
                        ref cdData[currentIndex].xTime, ref cdData[currentIndex].yValue);
                    CheckedDone();

                    DataPointChange(currentIndex);
                }

            }
        }
        /// <summary>
        /// 设置修改数据的选中状态
        /// </summary>
        /// <param name="isSelected">选中状态</param>
        public void SetCdDataSelected(bool isSelected)
        {
            // Every anchor gets the same selection flag; MouseRightDown and MouseMove use the
            // per-anchor flag to decide which anchor is edited or dragged.
            foreach (KnCustomData item in cdData)
            {
                item.selected = isSelected;
            }
        }
        /// <summary>
        /// 确认可以配置的数据
        /// </summary>
        public virtual bool GetPointIsNeedCheck()
        {
            // The base returns false, so by default each new anchor after the first gets its time
            // and value resolved immediately.
            return false;
        }
        #endregion
        #region 公共实例方法
        /// <summary>
        /// 鼠标点击之后的消息
        /// </summary>
        /// <param name="point">鼠标点击处的位置</param>
        public virtual void MouseDown(Point point, int count, int keyFlag)
        {
            // Every press first tells listeners through OnCloseLineLocation, before the press is
            // routed by button.
            if (this.OnCloseLineLocation != null)
                OnCloseLineLocation();
            // Only keyFlag 1 is treated as a right press; every other value goes to the left-press
            // handling.
            if (keyFlag == 1)
                MouseRightDown(point, count);
            else
                MouseLeftDown(point, count);
        }
        /// <summary>
        /// 检查线段已完成
        /// </summary>
        public virtual void CheckedDone()
        {
        }
        /// <summary>
        /// 线段完成之后的程序处理
        /// </summary>
        public virtual void DoneFollowUp()
        {
        }
        /// <summary>
        /// 数据改变的通知消息
        /// </summary>
        /// <param name="index">下标索引</param>
        public virtual void DataPointChange(int index)
        {
        }
        /// <summary>
        /// 检查点是否有效
        /// </summary>
        /// <param name="point">点引用</param>
        private bool CheckPointValid(ref Point point)
        {
            // The x coordinate is clamped to the span from the first to the last candle in view;
            // false means the factory could not supply either candle and the point must be
            // dropped. This requires the layer and factory to be set.
            Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
            int lastIndex = 0;
            KNCandlestickData lastCandlestickData = new KNCandlestickData();
            // The right limit uses the candle one before the index the factory reports as last.
            // For example, if the last index is 100, candle 99's high.x is the limit.
            if (!candlestickFactory.GetLastCandlestickDataIndex(ref lastIndex))
                return false;
            // 要转换成绝对的坐标偏移
            if (!candlestickFactory.GetCandlestickDataByIndexValid(lastIndex - 1, ref lastCandlestickData))
                return false;
            point = KnFuncHelp.GetRectanglePoint(point, rectangle);
            // Candle x values are offset by the layer's rectangle.X. For example, with rectangle.X
            // 50 and high.x 400 the limit is 450, so x 480 becomes 450. An x clamped here returns
            // at once, without the left-side check.
            if (lastCandlestickData.high.x + rectangle.X < point.X)
            {
                point.X = lastCandlestickData.high.x + rectangle.X;
                return true;
            }
            int beginIndex = 0;
            KNCandlestickData firstCandlestickData = new KNCandlestickData();
            if (!candlestickFactory.GetBeginCandlestickDataIndex(ref beginIndex))
                return false;
            // 要转换成绝对的坐标偏移
            if (!candlestickFactory.GetCandlestickDataByIndexValid(beginIndex, ref firstCandlestickData))
                return false;
            point = KnFuncHelp.GetRectanglePoint(point, rectangle);
            // For example, with rectangle.X 50 and the first candle's high.x 10, the limit is 60,
            // so x 40 becomes 60.
            if (firstCandlestickData.high.x + rectangle.X > point.X)
            {
                point.X = firstCandlestickData.high.x + rectangle.X;
            }
            // True is also returned when no clamping was needed, so callers use the point either
            // way.
            return true;
        }
        /// <summary>
        /// 鼠标移动的消息
        /// </summary>
        /// <param name="point">当前点</param>
        public virtual void MouseMove(Point point)
        {
            // Without a layer, movement is ignored entirely, including the hover test.
            if (layer == null) return;
            // 绑定虚拟点便是当前鼠标的点
            virtualPoint = point;
            // 没有完成的情况下
            if (!isDone && cdData.Count > 0)
            {
                // 先验证点是否大于K线最大值垂直坐标
                if (!CheckPointValid(ref point))
                    return;
                // While a drawing is being placed, the preview point follows the clamped mouse
                // position; if clamping data is unavailable, the previous preview point is kept.
                virtualPoint = point;
            }
            // 如果是完成的情况下，并且选中 和锁状态下
            if (isDone && valid && selected && downFlag && !passWayLineSelected)
            {
                // 计算有几个K线单位
                int keyPx = point.X - downPoint.X;
                // The vertical drag works in price rather than pixels: both y positions are
                // converted through the layer's axis, and their difference is added to each
                // snapshot value.
                double keyPrice = layer.CoordinateAxisGetValueByPx(downPoint.Y);
                double lindPrice = layer.CoordinateAxisGetValueByPx(point.Y);


                int barSize = candlestickFactory.GetBarsize();
                // Integer division truncates toward zero. With a bar size of 8, a drag of 20 px
                // moves 2 bars, -20 px moves -2 bars, and 7 px moves 0 bars, so the time stays put
                // until a whole bar is crossed. The bar size must be nonzero.
                int backKeyCount = keyPx / barSize;
                double priceDis = lindPrice - keyPrice;

                bool hasSelected = false;
                List<KNCandlestickData> resultTempData = new List<KNCandlestickData>();
                // 在此之前，先判断K线是否到达最大值与最小值
                // 执行XTIme拖拽
                bool isAllValid = true;
                // For each snapshot anchor, the target candle is its saved index plus the bar
                // shift; for example, 40 + 2 = 42. A target equal to the first or last index, or
                // one the factory cannot look up, is recorded as an empty candle and clears
                // isAllValid.
                for (int i = 0; i < downTempData.Count; ++i)
                {
                    int calculateIndex = downTempData[i].candlestickIndex + backKeyCount;
                    int lastIndex = 0;
                    KNCandlestickData temp = new KNCandlestickData();
                    if (!candlestickFactory.GetLastCandlestickDataIndex(ref lastIndex) || lastIndex == calculateIndex)
                    {
                        resultTempData.Add(temp);
                        isAllValid = false;
                        continue;
                    }
                    int firstIndex = 0;
                    if (!candlestickFactory.GetBeginCandlestickDataIndex(ref firstIndex) || firstIndex == calculateIndex)
                    {
                        resultTempData.Add(temp);
                        isAllValid = false;
                        continue;
                    }
                    if (!candlestickFactory.GetCandlestickDataByIndex(calculateIndex, ref temp))
                    {
                        resultTempData.Add(temp);
                        isAllValid = false;
                        continue;
                    }
                    resultTempData.Add(temp);
                    // hasSelected becomes true only for a selected anchor whose target candle was
                    // found.
                    hasSelected = hasSelected || downTempData[i].selected;
                }
                // 出去相同情况外，都是可以执行的
                if (!hasSelected && !isAllValid)
                    return;
                // 取出副本值，执行Xtime与yValue的双重计算
                for (int i = 0; i < cdData.Count; ++i)
                {
                    // If some anchor is selected, only selected anchors move (a handle drag);
                    // otherwise the whole drawing moves, and the check above abandons a
                    // whole-drawing move when any target was invalid. resultTempData runs parallel
                    // to downTempData, and both are indexed by the same position as cdData.
                    if (hasSelected && !cdData[i].selected)
                        continue;

                    // Each moved anchor takes the target candle's time and its snapshot value plus
                    // the price difference. Clearing candlestickIsReady makes UpdateData
                    // re-resolve it by time instead of by its stale candle index.
                    cdData[i].xTime = resultTempData[i].value.updateTime;
                    cdData[i].yValue = downTempData[i].yValue + priceDis;
                    cdData[i].candlestickIsReady = false;

                    DataPointChange(i);
                }
            }
            else if (isDone && valid && selected && downFlag && passWayLineSelected)
            {
                // A selected channel drag is handed to the subclass in place of the generic move
                // above.
                PassWayLineMouseMove(point);
            }
            else if (isDone && rateLineSelected && valid && downFlag)
            {
                // After a rate line drag, the attribute event is raised so its listener receives
                // the updated drawing.
                RateLineMouseMove(point);
                SendSetCustomDrawAttribute();
            }
            // 验证是否在线段范围内
            if (isDone && valid && !downFlag)
            {

                // The hover test runs only while no drag is in progress.
                VerifyInScop(point);
            }
        }
        /// <summary>
        ///  鼠标抬起之后的消息
        /// </summary>
        /// <param name="point">当前点</param>
        public virtual void MouseUp(Point point)
        {
            // Releasing the mouse ends the drag. The anchor snapshot in downTempData is kept until
            // the next press refills it.
            downFlag = false;
            downPoint = new Point(0, 0);
        }
        /// <summary>
        /// 执行数据刷新
        /// </summary>
        public virtual void UpdateData()
        {
            // The drawing is rebound to the layer of its stored indicator, and every anchor's
            // screen point is recomputed; valid tells the rest of the class whether the drawing
            // can be dragged or hit-tested.
            IndicatorEnum indicatorType = IndicatorEnum.KnIndicatorCandlestick;
            // If the stored indicator name does not parse, the method returns with valid and the
            // layer left as they were.
            if (!Enum.TryParse<IndicatorEnum>(this.cdIndicatorName, out indicatorType))
                return;
            KnMapLayer newLayer = candlestickFactory.GetLayerByIndicator(indicatorType);
            // 如果为空，意味着不可见状态
            if (newLayer == null)
            {
                // A null layer from the factory leaves the drawing invalid, which blocks dragging
                // and hover testing in MouseMove.
                valid = false;
                return;
            }
            layer = newLayer;
            foreach (var item in cdData)
            {
                // A resolved anchor is placed by its cached candle index; an unresolved one is
                // placed by time, which also refreshes its candle index. Either result becomes the
                // new ready flag.
                if (item.candlestickIsReady)
                {
                    item.candlestickIsReady = candlestickFactory.GetPointByData(newLayer, item.candlestickIndex, item.yValue, ref item.virtualPoint);
                }
                else
                {
                    item.candlestickIsReady = candlestickFactory.GetPointByData(indicatorType, item.xTime, item.yValue,
                        ref item.virtualPoint, ref newLayer, ref item.candlestickIndex);
                }
                    
                // The first anchor that cannot be placed stops the loop: valid becomes false, and
                // later anchors keep their old screen points.
                if (!item.candlestickIsReady)
                {
                    valid = false;
                    return;
                }
            }
            // Valid is set only when every anchor resolved; a drawing with no anchors also ends up
            // valid.
            valid = true;
        }
        /// <summary>
        /// 虚拟的百分比线移动函数
        /// </summary>
        public virtual void RateLineMouseMove(Point point)
        {
        }
        /// <summary>
        /// 虚拟的线性管道移动函数
        /// </summary>
        public virtual void PassWayLineMouseMove(Point point)
        {
        }
        #endregion
        #region 公共属于
        /// <summary>
        /// 产品ID.
        /// </summary>
        public string cdInstrumentID = string.Empty;
        /// <summary>
        /// K线度量单位.
        /// </summary>
        public int cdUnit = 1;
        /// <summary>
        /// KN度量周期单位.
        /// </summary>
        public int cdPeriod = 1;
        /// <summary>
        /// 所依附的指标名称.
        /// </summary>
        public string cdIndicatorName = string.Empty;
        /// <summary>
        /// 该线段的标识.
        /// </summary>
        public string cdID = string.Empty;
        /// <summary>
        /// 线段的方式
        /// </summary>
        public KnCustomDrawType cdType = KnCustomDrawType.Segment;
        /// <summary>
        /// 线段标注类型
        /// </summary>
        public SysbolToolType sysbolType = SysbolToolType.Up;
        /// <summary>
        /// 线段名称类型
        /// </summary>
        public KnCustomDrawNameType cdNameType = KnCustomDrawNameType.TrendType;
        /// <summary>
        /// 线段虚线样式.
        /// </summary>
        public DashStyle cdStyle = DashStyle.Dash;
        /// <summary>
        /// 线段大小
        /// </summary>
        public float cdSize = 1.0F;
        /// <summary>
        /// 线段的颜色.
        /// </summary>
        public Color cdColor = Color.White;
        /// <summary>
        /// 线段虚线样式的占比例
        /// </summary>
        public float[] cdLineProportion = new float[] { 8, 4 };
        /// <summary>
        /// 画线时，用户自定义的字体名称
        /// </summary>
        public string cdFontName = "宋体";
        /// <summary>
        /// 画线时，用户自定义的字体大小
        /// </summary>
        public float cdFontSize = 12.0F;
        /// <summary>
        /// 画线是否为粗体
        /// </summary>
        public bool cdFontBold = false;
        /// <summary>
        /// 画线是否为斜体
        /// </summary>
        public bool cdFontItalic = false;
        /// <summary>
        /// 一切派生自线的分支线数据
        /// </summary>
        public List<BranchLine> cdBranchLines = new List<BranchLine>();
        /// <summary>
        /// 线段坐标点的定位列表.
        /// </summary>
        public List<KnCustomData> cdData = new List<KnCustomData>();
        /// <summary>
        /// 这个为特殊属性，比如百分比线里面的多根数据，周期线的多根虚线等.
        /// </summary>
        public int cdSpeciality = 0;
        /// <summary>
        /// 线段的样式，比如黄金线，回归线.
        /// </summary>
        public LineStyle lineStyle = LineStyle.Tendency;
        /// <summary>
        /// 角度百分比，这个为角度的时候使用.
        /// </summary>
        public float ascent = 0.0F;
        /// <summary>
        /// 线段是否自动延伸.
        /// </summary>
        public bool isAutoExtend = false;
        /// <summary>
        /// 还段是否被填充
        /// </summary>
        public bool isFill = false;
        /// <summary>
        /// 线段是否为反转类型的.
        /// </summary>
        public bool isReversal = false;
        /// <summary>
        /// 线段是否显示单位时间周期数值.
        /// </summary>
        public bool isShowFirstPeriodIndex = false;
        /// <summary>
        /// 是否已经完成鼠标关闭，不激活状态的WaveRule is null 消息.
        /// </summary>
        public bool isDone = false;
        /// <summary>
        /// 线段是否锁定.
        /// </summary>
        public bool isLock = false;
        /// <summary>
        /// 标签的文本.
        /// </summary>
        public string text = String.Empty;
        /// <summary>
        /// 标签模式，true 显示框，false 不显示边框
        /// </summary>
        public bool useFrame = true;
        /// <summary>
        /// 无需保存的实时虚拟线段起始点.
        /// </summary>
        [NonSerialized]
        protected Point virtualPoint = new Point(0, 0);
        /// <summary>
        /// 该线段对象是否有效的状态.
        /// </summary>
        [NonSerialized]
        public bool valid = false;
        /// <summary>
        /// 选中状态.
        /// </summary>
        [NonSerialized]
        public bool selected = false;
        /// <summary>
        /// 百分比线选中状态.
        /// </summary>
        [NonSerialized]
        public bool rateLineSelected = false;
        /// <summary>
        /// 线形管道选中状态.
        /// </summary>
        [NonSerialized]
        public bool passWayLineSelected = false;
        /// <summary>
        /// 鼠标按下的位置.
        /// </summary>
        [NonSerialized]
        protected Point downPoint = new Point(0, 0);
        /// <summary>
        /// 鼠标按下状态.
        /// </summary>
        [NonSerialized]
        protected bool downFlag = false;
        /// <summary>
        /// 鼠标开始时候的位置.
        /// </summary>
        [NonSerialized]
        protected List<KnCustomData> downTempData = new List<KnCustomData>();
        /// <summary>
        /// 画笔
        /// </summary>
        [NonSerialized]
        protected Pen pen = null;
        /// <summary>
        /// 画刷.
        /// </summary>
        [NonSerialized]
        protected SolidBrush ay = null;
        /// <summary>
        /// 画线时的字体
        /// </summary>
        [NonSerialized]
        protected Font font = null;
        /// <summary>
        /// 派生类的工厂类.
        /// </summary>
        [NonSerialized]
        protected internal KnCandlestickFactory candlestickFactory = null;
        /// <summary>
        /// 当前图层对象.
        /// </summary>
        [NonSerialized]
        protected KnMapLayer layer = null;
        /// <summary>
        /// 当前操作的产品
        /// </summary>
        [NonSerialized]
        protected KNInstrumentField cdUseInstrument;
        /// <summary>
        /// 当前产品的有效数值格式
        /// </summary>
        [NonSerialized]
        protected string cdStrFormat = "0";
        #endregion
    }
}
