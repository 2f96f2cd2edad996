/*
 * Manages the user-drawn objects on one candlestick chart. It holds at most one drawing in
 * progress plus a dictionary of completed drawings keyed by ID, and routes mouse input either to
 * the in-progress drawing or to the completed ones, favouring whichever is selected. Finished,
 * copied, locked and deleted drawings are handed to KnCustomDrawCenter under configGuid. The
 * dictionary itself changes only through SetCustomDrawLine, ClearAllCustomDrawLine and the
 * ConfigGuid setter. Events raised by individual drawings are re-raised through this class's own
 * events. ExecuteDraw filters completed drawings by the current instrument and unit, and it throws
 * if no candlestick factory can be supplied to one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using KNCandlestickMap.LineTools;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap
{
    /// <summary>
    /// k线图自定义绘图工厂
    /// </summary>
    public class KnCustomDrawFactory
    {
        /// <summary>
        /// Key passed to every KnCustomDrawCenter call (SetCustomDraw, RemoveCustomDraw,
        /// GetCustomDrawData, Invalidate), so it selects which stored set of drawings this chart
        /// reads and writes.
        /// </summary>
        private Guid configGuid;
        /// <summary>
        /// 正在创建的自定义绘图
        /// </summary>
        private KnCustomDraw drawingCustom = null;
        /// <summary>
        /// 绘制中是否是拷贝
        /// </summary>
        private bool drawingIsCopy = false;
        /// <summary>
        /// 完成的自定义绘图
        /// </summary>
        private Dictionary<string, KnCustomDraw> completeCustom = new Dictionary<string, KnCustomDraw>();
        /// <summary>
        /// k线图对象
        /// </summary>
        private KnCandlestickFactory candlestickFactory = null;
        /// <summary>
        /// 合约ID,用于判断绘制直线与当前k线图是否对象,不对象就不绘制
        /// </summary>
        private String instrument = String.Empty;
        /// <summary>
        /// 时间单位
        /// </summary>
        private KNPeriodUnit unit = KNPeriodUnit.KN_PERIOD_MIN;
        /// <summary>
        /// 周期
        /// </summary>
        private int period = 1;
        /// <summary>
        /// 删除自定义图形状态
        /// </summary>
        private bool isDeleteLine = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="guid">配置ID</param>
        public KnCustomDrawFactory(Guid guid)
        {
            // Assigns the field rather than the property, so construction does not load anything
            // from KnCustomDrawCenter and completeCustom starts empty.
            configGuid = guid;
        }

        /// <summary>
        /// 配置ID,切换显示一起需要切换配置ID,这样才能对应同时更换自定义绘画列表
        /// </summary>
        public Guid ConfigGuid
        {
            get { return this.configGuid; }
            // Order matters: the new guid is stored first so the reload and the Invalidate call
            // both use it. ToDictionary builds a new dictionary, so later adds and removes here do
            // not change the center's collection, though both hold the same drawing objects.
            set
            {
                this.configGuid = value;
                this.ClearAllCustomDrawLine();
                // Drawings loaded here do not pass through SetCustomDrawLine, so no event handlers
                // are attached to them at this point; ExecuteDraw supplies a missing candlestick
                // factory lazily when it first draws them.
                this.completeCustom = KnCustomDrawCenter.GetCustomDrawData(this.configGuid).ToDictionary(x => x.Key, x => x.Value);
                //通知刷新绘图
                KnCustomDrawCenter.Invalidate(this.configGuid, false);
            }
        }

        /// <summary>
        /// 设置绘画中的标记 -- 画笔
        /// </summary>
        /// <param name="type"></param>
        public void SetDrawLineFlag(KnCustomDrawType type)
        {
            // Each case creates a fresh drawing of the chosen tool type. An unlisted type hits the
            // default return before any assignment, so an existing in-progress drawing and the
            // delete state are left unchanged.
            switch (type)
            {
                case KnCustomDrawType.Segment:
                    drawingCustom = new KnSegmentLine();
                    break;
                case KnCustomDrawType.Trend:
                    drawingCustom = new KnTendencyLine();
                    break;
                case KnCustomDrawType.Ray:
                    drawingCustom = new KnRayLine();
                    break;
                case KnCustomDrawType.Horizontal:
                    drawingCustom = new KnHorizontalLine();
                    break;
                case KnCustomDrawType.Vertical:
                    drawingCustom = new KnVerticalLine();
                    break;
                case KnCustomDrawType.Lead:
                    drawingCustom = new KnLeadLine();
                    break;
                case KnCustomDrawType.PassWay:
                    drawingCustom = new KnPassWayLine();
                    break;
                case KnCustomDrawType.Fold:
                    drawingCustom = new KnFoldLine();
                    break;
                case KnCustomDrawType.Rectangle:
                    drawingCustom = new KnRectangleLine();
                    break;
                case KnCustomDrawType.Triangle:
                    drawingCustom = new KnTriangleLine();
                    break;
                case KnCustomDrawType.Sine:
                    drawingCustom = new KnSineLine();
                    break;
                case KnCustomDrawType.ArcCircle:
                    drawingCustom = new KnArcCircleLine();
                    break;
                case KnCustomDrawType.Gann:
                    drawingCustom = new KnGannLine();
                    break;
                case KnCustomDrawType.ResistanceSpeed:
                    drawingCustom = new KnResistanceSpeedLine();
                    break;
                case KnCustomDrawType.Arc:
                    drawingCustom = new KnArcLine();
                    break;
                case KnCustomDrawType.Circle:
                    drawingCustom = new KnCircleLine();
                    break;
                case KnCustomDrawType.Ellipse:
                    drawingCustom = new KnEllipseLine();
                    break;
                case KnCustomDrawType.LinearRegression:
                    drawingCustom = new KnLinearRegressionLine();
                    break;
                case KnCustomDrawType.RegressionPass:
                    drawingCustom = new KnRegressionPassLine();
                    break;
                case KnCustomDrawType.GoldRate:
                    drawingCustom = new KnGoldRateLine();
                    break;
                case KnCustomDrawType.Rate:
                    drawingCustom = new KnRateLine();
                    break;
                case KnCustomDrawType.WaveRuler:
                    drawingCustom = new KnWaveRulerLine();
                    break;
                case KnCustomDrawType.MeasureTarget:
                    drawingCustom = new KnMeasureTargetLine();
                    break;
                case KnCustomDrawType.Period:
                    drawingCustom = new KnPeriodLine();
                    break;
                case KnCustomDrawType.FibonacciOrder:
                    drawingCustom = new KnFibonacciOrderLine();
                    break;
                case KnCustomDrawType.FibonacciExtrand:
                    drawingCustom = new KnFibonacciExtrandLine();
                    break;
                case KnCustomDrawType.Sign:
                    drawingCustom = new KnSignLine();
                    break;
                case KnCustomDrawType.Label:
                    drawingCustom = new KnLabel();
                    break;
                case KnCustomDrawType.Measure:
                    drawingCustom = new KnMeasure();
                    break;
                default:
                    return;
            }
            // The drawing is stamped with the current instrument and unit so that the filter in
            // ExecuteDraw matches it once completed, and with the shared defaults from
            // KnCustomLineStyle for line style, width and colour.
            drawingCustom.cdType = type;
            drawingCustom.cdBranchLines = KnCustomLineStyle.GetBranchLines(type);
            drawingCustom.cdInstrumentID = this.instrument;
            drawingCustom.cdUnit = (int)this.unit;
            drawingCustom.cdPeriod = this.period;
            drawingCustom.cdStyle = KnCustomLineStyle.dashStyle;
            drawingCustom.cdLineProportion = KnCustomLineStyle.dashArray;
            drawingCustom.cdSize = KnCustomLineStyle.lineWidth;
            drawingCustom.cdColor = KnCustomLineStyle.lineColor;
            // Clearing the copy flag makes MouseDown collect points through the drawing's own
            // MouseDown instead of committing it on the first click.
            drawingIsCopy = false;
            drawingCustom.InitUsePenBrush();
            drawingCustom.InitUseFont();
            drawingCustom.InitUseInstrument();
            // Passes whatever factory SetCandlestickFactory last stored, which is null if it was
            // never called.
            drawingCustom.SetFactory(candlestickFactory);
            // Only OnOpenLabelSet is wired on the in-progress drawing; the other handlers are
            // attached when it arrives through SetCustomDrawLine.
            drawingCustom.OnOpenLabelSet += new KnCustomDraw.OpenLabelSet(customDrawLine_OnOpenLabelSet);
            // Picking a tool leaves delete mode, so the next click draws rather than deletes.
            this.isDeleteLine = false;
        }

        /// <summary>
        /// 设置绘画中的标记 -- 图标
        /// </summary>
        public void SetDrawLineFlag(KnCustomDrawType type, SysbolToolType sysbolType, Color foreColor, Color lineColor)
        {
            // Symbol overload: it only acts for Sign and returns for any other type without
            // touching state. Setup matches the pen overload, plus the symbol type and two
            // colours, but OnOpenLabelSet is not wired here.
            if (type != KnCustomDrawType.Sign) return;
            drawingCustom = new KnSignLine();
            drawingCustom.cdType = type;
            drawingCustom.sysbolType = sysbolType ;
            drawingCustom.cdBranchLines = KnCustomLineStyle.GetBranchLines(type);
            drawingCustom.cdInstrumentID = this.instrument;
            drawingCustom.cdUnit = (int)this.unit;
            drawingCustom.cdPeriod = this.period;
            drawingCustom.cdStyle = KnCustomLineStyle.dashStyle;
            drawingCustom.cdLineProportion = KnCustomLineStyle.dashArray;
            drawingCustom.cdSize = KnCustomLineStyle.lineWidth;
            drawingCustom.cdColor = KnCustomLineStyle.lineColor;
            drawingIsCopy = false;
            drawingCustom.InitUsePenBrush();
            drawingCustom.InitUseFont();
            drawingCustom.InitUseInstrument();
            drawingCustom.SetFactory(candlestickFactory);
            // Colours are passed positionally as an object array, foreground first and line colour
            // second.
            drawingCustom.SetLineStyle(new object[] { foreColor, lineColor });
            this.isDeleteLine = false;
        }

        /// <summary>
        /// 设置k线图工厂
        /// </summary>
        /// <param name="factory"></param>
        public void SetCandlestickFactory(KnCandlestickFactory factory)
        {
            // Only stored for later use. Existing drawings keep their own factory, and ExecuteDraw
            // fills in only those whose factory is null.
            this.candlestickFactory = factory;
        }

        /// <summary>
        /// 设置是否是删除自定义绘图的状态
        /// </summary>
        /// <param name="status"></param>
        public void SetDeleteLineStatus(bool status)
        {
            // Switching delete mode on or off also abandons any drawing in progress, so a
            // half-drawn shape is not committed by the next click.
            this.isDeleteLine = status;
            this.drawingCustom = null;
        }

        /// <summary>
        /// 获取是否正在绘制自定义图形
        /// </summary>
        /// <returns></returns>
        public bool GetCustomDrawing()
        {
            // True while a drawing is in progress, or when any completed drawing has either its
            // selected or rateLineSelected flag set.
            return this.drawingCustom != null || this.completeCustom.Values.Where(i => i.selected || i.rateLineSelected).Count() > 0;
        }

        /// <summary>
        /// 取消绘制
        /// </summary>
        public void CancleCustomDrawing()
        {
            this.drawingCustom = null;
        }

        /// <summary>
        /// 获取选中的自定义绘图
        /// </summary>
        /// <returns></returns>
        public KnCustomDraw GetSelectedCustomDraw()
        {
            // Only the first selected entry in dictionary enumeration order is considered. It is
            // withheld (null returned) when it has a data point that is both selected and
            // allowReveiceAdjustByForm, which also stops delete mode in MouseDown from removing
            // it.
            List<KnCustomDraw> selectedCdList = completeCustom.Values.Where(i => i.selected || i.rateLineSelected).ToList();
            if (selectedCdList.Count > 0)
            {
                if (selectedCdList[0].cdData.Find(i => i.selected && i.allowReveiceAdjustByForm) == null)
                {//不允许其他窗体调整--不是自选合约数据异动窗体,那么这个就返回
                    return selectedCdList[0];
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// 更改周期单位
        /// </summary>
        /// <param name="period"></param>
        /// <param name="unit"></param>
        public void SetUnit(int period, KNPeriodUnit unit)
        {
            // The in-progress drawing was stamped with the old unit and period when the tool was
            // chosen, so it is dropped before the new values are stored. ExecuteDraw compares
            // instrument and unit, not period.
            this.CancleCustomDrawing();//修改周期提示终止
            this.period = period;
            this.unit = unit;
        }

        /// <summary>
        /// 更改合约
        /// </summary>
        /// <param name="instrument"></param>
        public void ChangeInstrument(String instrument)
        {
            // Same reason as SetUnit: an in-progress drawing carries the old instrument ID and is
            // discarded first.
            this.CancleCustomDrawing();//修改合约提示终止
            this.instrument = instrument;
        }

        /// <summary>
        /// 设置自定义绘图对象
        /// </summary>
        /// <param name="customDrawLine">绘图对象</param>
        /// <param name="action">0为添加,1为删除</param>
        public void SetCustomDrawLine(KnCustomDraw customDrawLine, int action)
        {
            // action 0 with a new ID adds the drawing, gives it this chart's factory, sets valid
            // to false, initialises pens, font and instrument, and wires four handlers. With an
            // existing ID the stored object is replaced. action 1 removes only a known ID. Any
            // other action value, or removing an unknown ID, does nothing.
            if (action == 0 && !completeCustom.ContainsKey(customDrawLine.cdID))
            {
                completeCustom.Add(customDrawLine.cdID, customDrawLine);
                customDrawLine.SetFactory(this.candlestickFactory);
                customDrawLine.valid = false;
                customDrawLine.InitUsePenBrush();
                customDrawLine.InitUseFont();
                customDrawLine.InitUseInstrument();
                customDrawLine.OnModifyLinePoint += new KnCustomDraw.ModifyLinePoint(customDrawLine_OnModifyLinePoint);
                customDrawLine.OnOpenLabelSet += new KnCustomDraw.OpenLabelSet(customDrawLine_OnOpenLabelSet);
                customDrawLine.OnCloseLineLocation += new KnCustomDraw.CloseLineLocation(customDrawLine_OnCloseLineLocation);
                customDrawLine.OnSetCustomDrawAttribute += new KnCustomDraw.SetCustomDrawAttribute(customDrawLine_OnSetCustomDrawAttribute);
            }
            else if (action == 0 && completeCustom.ContainsKey(customDrawLine.cdID))
            {
                // Example: adding a drawing with ID "A" twice first wires all four handlers, then
                // the second call wires only those the Check methods report as missing.
                // OnCloseLineLocation is not re-wired in this branch.
                if (customDrawLine.CheckBindEvent())
                {//没有绑定才绑定
                    customDrawLine.OnModifyLinePoint += new KnCustomDraw.ModifyLinePoint(customDrawLine_OnModifyLinePoint);
                }
                if (customDrawLine.CheckBindEventLabelSet())
                {//没有绑定才绑定
                    customDrawLine.OnOpenLabelSet += new KnCustomDraw.OpenLabelSet(customDrawLine_OnOpenLabelSet);
                }
                if (customDrawLine.CheckBindEventSetAttribute()) customDrawLine.OnSetCustomDrawAttribute += new KnCustomDraw.SetCustomDrawAttribute(customDrawLine_OnSetCustomDrawAttribute);
                // The passed object replaces the stored one under the same key, and the
                // initialisation is then rerun on it.
                completeCustom[customDrawLine.cdID] = customDrawLine;
                completeCustom[customDrawLine.cdID].InitUsePenBrush();
                completeCustom[customDrawLine.cdID].InitUseFont();
                completeCustom[customDrawLine.cdID].InitUseInstrument();
            }
            else if (action == 1 && completeCustom.ContainsKey(customDrawLine.cdID))
                completeCustom.Remove(customDrawLine.cdID);
        }
        /// <summary>
        /// 定位线消息处理
        /// </summary>
        void customDrawLine_OnCloseLineLocation()
        {
            // The null checks in these forwarding handlers let drawings raise events even when
            // nobody has subscribed to this factory.
            if (this.OnCloseLineLocation == null) return;
            this.OnCloseLineLocation();
        }

        /// <summary>
        /// 标签设置消息处理
        /// </summary>
        void customDrawLine_OnOpenLabelSet()
        {
            if (this.OnOpenLabelSet == null) return;
            this.OnOpenLabelSet();
        }

        /// <summary>
        /// 属性设置消息处理
        /// </summary>
        /// <param name="customDraw"></param>
        void customDrawLine_OnSetCustomDrawAttribute(KnCustomDraw customDraw)
        {
            if (this.OnSetCustomDrawAttribute == null) return;
            this.OnSetCustomDrawAttribute(customDraw);
        }

        /// <summary>
        /// 删除自定义绘画控件
        /// </summary>
        /// <param name="lineID"></param>
        public void DeleteCustomDrawLine(String lineID)
        {
            // Unknown IDs are ignored. Removal is requested from the center only, and this method
            // does not take the entry out of completeCustom itself.
            if (!completeCustom.ContainsKey(lineID)) return;
            KnCustomDrawCenter.RemoveCustomDraw(this.configGuid, completeCustom[lineID]);
        }

        /// <summary>
        /// 删除全部自定义绘画控件
        /// </summary>
        public void DeleteAllCustomDrawLine()
        {
            // Locked drawings are skipped, so after this call only locked entries have been left
            // untouched.
            foreach (KnCustomDraw node in completeCustom.Values)
            {
                if (node.isLock) continue;//锁定了自定义画图就不允许删除
                KnCustomDrawCenter.RemoveCustomDraw(this.configGuid, node);
            }
        }

        /// <summary>
        /// 锁定自定义绘图自控件
        /// </summary>
        /// <param name="lineID"></param>
        public void LockCustomDrawLine(String lineID)
        {
            if (!completeCustom.ContainsKey(lineID)) return;
            // Toggles rather than sets the lock, so calling twice restores the original state. The
            // change is then written back to the center.
            completeCustom[lineID].isLock = !completeCustom[lineID].isLock;
            KnCustomDrawCenter.SetCustomDraw(this.configGuid, completeCustom[lineID]);

        }

        /// <summary>
        /// 拷贝自定义绘图控件
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="copyStartPoint"></param>
        public void CopyCustomDrawLine(String lineID, Point copyStartPoint)
        {
            // Unknown IDs are ignored. The copy gets a cleared ID and new branch-line and data
            // lists filled with per-element copies, so the copy does not share those lists with
            // the original.
            if (!completeCustom.ContainsKey(lineID)) return;
            KnCustomDraw newCustomDraw = completeCustom[lineID].Copy();
            newCustomDraw.cdID = String.Empty;
            newCustomDraw.cdBranchLines = new List<BranchLine>();
            newCustomDraw.cdData = new List<KnCustomData>();
            foreach (BranchLine branchNode in completeCustom[lineID].cdBranchLines)
            {
                newCustomDraw.cdBranchLines.Add(branchNode.Copy());
            }
            foreach (KnCustomData dataNode in completeCustom[lineID].cdData)
            {
                newCustomDraw.cdData.Add(dataNode.Copy());
            }
            // In copy mode, the next MouseDown hands the copy to the center at once instead of
            // collecting points. DoneMouseLeftDown seeds it with the start point, and the
            // selection flags mirror the original.
            drawingIsCopy = true;
            drawingCustom = newCustomDraw;
            newCustomDraw.selected = completeCustom[lineID].selected;
            newCustomDraw.rateLineSelected = completeCustom[lineID].rateLineSelected;
            newCustomDraw.DoneMouseLeftDown(copyStartPoint);
        }

        /// <summary>
        /// 事件响应 -- 由自定义绘图对象的事件调用
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="data"></param>
        /// <param name="pointIndex"></param>
        private void customDrawLine_OnModifyLinePoint(String lineID, KnCustomData data, int pointIndex, String priceFormat)
        {
            // Re-raises a point change from a completed drawing with the same arguments, including
            // the price format string.
            if (OnModifyLinePoint != null)
            {
                OnModifyLinePoint(lineID, data, pointIndex, priceFormat);
            }
        }

        /// <summary>
        /// 修改自定义绘图指定的xy坐标
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="data"></param>
        /// <param name="pointIndex"></param>
        public void ModifyLinePointByIndex(String lineID, KnCustomData data, int pointIndex)
        {
            // Unknown IDs are ignored; otherwise the point at pointIndex of the stored drawing is
            // replaced by data.
            if (!completeCustom.ContainsKey(lineID)) return;
            completeCustom[lineID].ModifyPointByIndex(data, pointIndex);
        }

        /// <summary>
        /// 设置正在绘制的标签文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="useFrame"></param>
        /// <param name="font"></param>
        public void SetLabelText(String text, Boolean useFrame, Font font)
        {
            // Does nothing when no drawing is in progress. font is dereferenced, so it must not be
            // null.
            if (drawingCustom == null) return;
            drawingCustom.useFrame = useFrame;
            drawingCustom.cdFontName = font.Name;
            drawingCustom.cdFontSize = font.Size;
            drawingCustom.cdFontBold = font.Bold;
            drawingCustom.cdFontItalic = font.Italic;
            drawingCustom.InitUseFont();
            drawingCustom.SetText(text);
            // When setting the text completes the drawing, it is finalised, stored in the center
            // and released, just as when MouseDown finishes a drawing.
            if (drawingCustom.isDone)
            {
                drawingCustom.DoneFollowUp();
                KnCustomDrawCenter.SetCustomDraw(this.configGuid, drawingCustom);//添加自定义绘图
                drawingCustom = null;
            }
        }

        /// <summary>
        /// 清除缓存自定义绘图
        /// </summary>
        public void ClearAllCustomDrawLine()
        {
            // Empties only the local cache; nothing is removed from KnCustomDrawCenter.
            this.completeCustom.Clear();
        }

        /// <summary>
        /// k线图控件要调用用于判断是否绘画的函数
        /// </summary>
        /// <param name="point"></param>
        public void MouseDown(Point point, int count, int keyFlag)
        {
            // Delete mode is handled first but does not return, so the same click still continues
            // into the drawing or selection logic below.
            if (this.isDeleteLine)
            {//删除自定义画图
                KnCustomDraw selectedCustomDraw = this.GetSelectedCustomDraw();
                if (selectedCustomDraw == null)
                    this.isDeleteLine = false;//本次没有绘图,但是确认删除,那么下次单击就不会删除了
                else
                {//删除图线
                    this.DeleteCustomDrawLine(selectedCustomDraw.cdID);
                }
            }
            // While drawing, the click goes only to the in-progress drawing. A copy is committed
            // immediately, and a normal drawing is committed once it reports isDone.
            if (drawingCustom != null)
            {//绘图中就一直绘图
                if (drawingIsCopy)
                {
                    KnCustomDrawCenter.SetCustomDraw(this.configGuid, drawingCustom);//添加自定义绘图
                    drawingCustom = null;
                }
                else
                {
                    drawingCustom.MouseDown(point, count, keyFlag);
                    if (drawingCustom.isDone)
                    {
                        drawingCustom.DoneFollowUp();
                        KnCustomDrawCenter.SetCustomDraw(this.configGuid, drawingCustom);//添加自定义绘图
                        drawingCustom = null;
                    }
                }
            }
            else
            {
                // A blank placeholder gives the loop below a cdID to compare against even when
                // nothing is selected.
                bool onSelected = false;
                KnCustomDraw selCustomDraw = new KnCustomDraw();
                List<KnCustomDraw> selectedCustomDrawList = this.completeCustom.Values.Where(a => a.selected || a.rateLineSelected).ToList();
                if (selectedCustomDrawList.Count != 0)
                {//有选择值就只调用选择值的鼠标点击
                    selCustomDraw = selectedCustomDrawList[0];
                    selCustomDraw.MouseDown(point, count, keyFlag);
                    onSelected = true;
                }

                // With a selection, the first entry that does not match it hits the break, so no
                // other drawing receives the click. Without one, the click is passed to the
                // drawings in dictionary order.
                foreach (KnCustomDraw node in this.completeCustom.Values)
                {
                    if (node.cdID == selCustomDraw.cdID) continue;//跳过选择值
                    if (onSelected) break;//已经有选择值,跳出即可
                    node.MouseDown(point, count, keyFlag);
                }
            }
        }

        /// <summary>
        /// k线图控件要调用用于判断是否绘画的函数
        /// </summary>
        /// <param name="point"></param>
        public void MouseMove(Point point)
        {
            // An in-progress drawing receives every move and completed drawings receive none.
            if (drawingCustom != null)
            {//绘制就一直绘制
                drawingCustom.MouseMove(point);
            }
            else
            {
                bool onSelected = false;
                KnCustomDraw selCustomDraw = new KnCustomDraw();
                // A drawing that is already selected gets the move first and then keeps the
                // selection; the loop below clears the flags of every other drawing.
                List<KnCustomDraw> selectedCustomDrawList = this.completeCustom.Values.Where(a => a.selected || a.rateLineSelected).ToList();
                if (selectedCustomDrawList.Count != 0)
                {//有选择值就只调用选择值的鼠标点击
                    selCustomDraw = selectedCustomDrawList[0];
                    selCustomDraw.MouseMove(point);
                    onSelected = true;
                }

                // Example with A, B and C unselected and the pointer over B: A and B get
                // MouseMove, B becomes selected, and C has its flags and data-point selection
                // cleared without being hit-tested. Only selected is checked here, not
                // rateLineSelected.
                foreach (KnCustomDraw node in this.completeCustom.Values)
                {
                    if (node.cdID == selCustomDraw.cdID) continue;//跳过选择值
                    if (onSelected)
                    {//已经有选择值,在第一个选择值以后都取消所有选择
                        node.selected = false;
                        node.rateLineSelected = false;
                        node.SetCdDataSelected(false);//取消选择
                        continue;
                    }
                    node.MouseMove(point);
                    if (node.selected)
                    {//找到选择值,跳出
                        onSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// k线图控件要调用用于判断是否绘画的函数
        /// </summary>
        /// <param name="point"></param>
        public void MouseUp(Point point)
        {
            // Unlike MouseDown and MouseMove, the release reaches both the in-progress drawing and
            // every completed drawing.
            if (drawingCustom != null)
            {//绘制就一直绘制
                drawingCustom.MouseUp(point);
            }
            foreach (KnCustomDraw node in this.completeCustom.Values)
            {
                node.MouseUp(point);
            }
        }

        /// <summary>
        /// 点线别绘制
        /// </summary>
        /// <param name="g"></param>
        public void ExecuteDraw(Graphics g, Boolean isFill)
        {
            // Called once per fill pass, and isFill picks which drawings paint in that pass. The
            // in-progress drawing is not filtered by instrument or unit.
            if (drawingCustom != null && drawingCustom.isFill == isFill)
            {//绘制自定义控件
                drawingCustom.Draw(g);
            }
            foreach (KnCustomDraw node in this.completeCustom.Values)
            {
                // Example: a drawing stored with unit 1 for instrument X is skipped while the
                // chart shows another unit or instrument, and it reappears when they match again.
                if (node.cdInstrumentID != instrument || node.cdUnit != (int)unit) continue;//绘图对象与当前k线图对象不一致就不绘制
                if (node.isFill != isFill) continue;//还没有绘制到需要绘制的部分
                // Supplies a missing factory lazily, for example for drawings loaded by the
                // ConfigGuid setter. It throws ApplicationException when this chart has none
                // either.
                if (node.candlestickFactory == null)
                {//自定义绘图工厂一块为空
                    if (this.candlestickFactory == null)
                        throw new ApplicationException("candlestickFactory为空");
                    node.SetFactory(this.candlestickFactory);
                }
                node.Draw(g);
            }
        }

        /// <summary>
        /// 修改自定义绘图坐标点的委托
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="pointIndex">点下标</param>
        public delegate void ModifyLinePoint(String lineID, KnCustomData data, int pointIndex, String priceFormat);
        /// <summary>
        /// Raised only through drawings added via SetCustomDrawLine, which wires every new entry to
        /// customDrawLine_OnModifyLinePoint.
        /// </summary>
        public event ModifyLinePoint OnModifyLinePoint;

        /// <summary>
        /// 标签设置事件委托
        /// </summary>
        public delegate void OpenLabelSet();
        /// <summary>
        /// Raised by an in-progress drawing created by the pen overload of SetDrawLineFlag, or by
        /// completed drawings wired in SetCustomDrawLine.
        /// </summary>
        public event OpenLabelSet OnOpenLabelSet;

        /// <summary>
        /// 定位线事件委托
        /// </summary>
        public delegate void CloseLineLocation();
        /// <summary>
        /// Wired only when SetCustomDrawLine adds a drawing whose ID is not yet present.
        /// </summary>
        public event CloseLineLocation OnCloseLineLocation;

        /// <summary>
        /// 设置自定义图形属性的委托
        /// </summary>
        public delegate void SetCustomDrawAttribute(KnCustomDraw customDraw);
        /// <summary>
        /// Receives the drawing whose attributes are to be set, forwarded unchanged from that
        /// drawing's own event.
        /// </summary>
        public event SetCustomDrawAttribute OnSetCustomDrawAttribute;
    }
}
