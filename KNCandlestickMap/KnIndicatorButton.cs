/*
 * Lays out, hit-tests and paints a one-row strip of chart indicator toggle buttons, drawn with
 * GDI+ rather than hosted as WinForms controls. InitIButton fills a dictionary keyed by button
 * text, with rectangles relative to the strip origin. SetButtonRect positions that strip, and
 * MouseMove and MouseClick shift form coordinates into it before testing. Clicks toggle selection
 * and raise EventButtonClick, while buttonSelected pushes the chart's current layer choice back
 * in, and the layer it records decides whether sub-layer buttons may be used. ExecuteDraw repaints
 * from this shared state, and SetOwner must run before any click that can open the prompt box.
 */
using System.Collections.Generic;

using System.Drawing;

using System.Windows.Forms;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using KNCandlestickMap.Ui;
using DorriVik;
using ElteRio.ChartApi;
using System;
using System.Linq;
namespace KNCandlestickMap
{
    
    /// <summary>
    /// Holds no controls of its own: callers forward mouse positions from their input handlers and
    /// a Graphics from their paint handler.
    /// </summary>
    public class KnIndicatorButton
    {
        /// <summary>
        /// Subscribers receive the clicked indicator, its state after the toggle, and whether it
        /// belongs to the main layer; the two label buttons never raise it.
        /// </summary>
        public delegate void ButtonClick(IndicatorEnum indicatorType, bool isSelected,bool isMainLayer);
        public event ButtonClick EventButtonClick;
        //按钮集合
        private Dictionary<string, IndicatorButton> iButton = new Dictionary<string, IndicatorButton>();
        /// <summary>
        /// Strip bounds in owner coordinates. Its X and Y offset every button Rect for hit tests
        /// and drawing, and its height places the bottom border and the tooltip. It stays empty
        /// until SetButtonRect is called.
        /// </summary>
        private Rectangle butRectangle = new Rectangle();
        /// <summary>
        /// Button under the cursor from the last MouseMove, or null; ExecuteDraw draws its tooltip.
        /// </summary>
        private  IndicatorButton moveToBtn = null;
        /// <summary>
        /// Form on whose UI thread the prompt box is created and closed; it must be set before
        /// MouseClick can reach the prompt path.
        /// </summary>
        private Form owner = null;
        /// <summary>
        /// Used only to style the prompt box; ExecuteDraw takes its own style argument instead.
        /// </summary>
        KnCandlestickStyle style = new KnCandlestickStyle();

        public void SetCandlestickStyle(KnCandlestickStyle style)
        {
            this.style = style;
        }
        /// <summary>
        /// Builds the fixed button row. Buttons are keyed by Text, so a second call on the same
        /// instance throws on the first Add unless Destory has emptied the dictionary first. The
        /// config must contain a KnMainlayer entry, because its indicatorList is read directly.
        /// Main-layer buttons listed there start selected; every sub-layer button starts
        /// unselected.
        /// </summary>
        public void InitIButton(KnCandlesTickConfig config)
        {
            var indicatorTypeList = config.layerList.Where(e => e.layerNma == LayerMapType.KnMainlayer).FirstOrDefault().indicatorList.Select(e=>e.indicatorType).ToList();

            // Start with the main layer active, so sub-layer clicks show the prompt until
            // buttonSelected reports another layer.
            selectLayerType = LayerMapType.KnMainlayer;

            // Label button, not an indicator: it carries the candlestick type, which MouseClick
            // ignores, and it has no prompt text.
            IndicatorButton main = new IndicatorButton();
            main.Text = "主图：";
            main.indicatorType = IndicatorEnum.KnIndicatorCandlestick;
            main.Rect = new Rectangle(0, 0, 60, 20);
            iButton.Add(main.Text, main);

            IndicatorButton ma = new IndicatorButton();
            ma.Text = "MA";
            ma.promptText = "组合移动平均线";
            ma.indicatorType = IndicatorEnum.KnIndicatorMA;
            ma.IsMainLayer = true;
            if (indicatorTypeList.Contains(ma.indicatorType))
            { ma.Selected = true; }
            // Each button starts at the previous one's X plus its width: MA covers 60–100, EMA
            // 100–140, BOLL 140–180 and BBI 180–220, all relative to butRectangle.
            ma.Rect = new Rectangle(main.Rect.X + 60, 0, 40, 20);
            iButton.Add(ma.Text, ma);

            IndicatorButton ema = new IndicatorButton();
            ema.Text = "EMA";
            ema.promptText = "指数加权移动平均线";
            ema.indicatorType = IndicatorEnum.KnIndicatorEMA;
            ema.IsMainLayer = true;
            if (indicatorTypeList.Contains(ema.indicatorType))
            { ema.Selected = true; }
            ema.Rect = new Rectangle(ma.Rect.X + 40, 0, 40, 20);
            iButton.Add(ema.Text, ema);

            IndicatorButton boll = new IndicatorButton();
            boll.Text = "BOLL";
            boll.promptText = "布林通道";
            boll.indicatorType = IndicatorEnum.KnIndicatorBOLL;
            boll.IsMainLayer = true;
            if (indicatorTypeList.Contains(boll.indicatorType))
            { boll.Selected = true; }
            boll.Rect = new Rectangle(ema.Rect.X + 40, 0, 40, 20);
            iButton.Add(boll.Text, boll);

            IndicatorButton bbi = new IndicatorButton();
            bbi.Text = "BBI";
            bbi.promptText = "多空指数";
            bbi.indicatorType = IndicatorEnum.KnIndicatorBBI;
            bbi.IsMainLayer = true;
            if (indicatorTypeList.Contains(bbi.indicatorType))
            { bbi.Selected = true; }
            bbi.Rect = new Rectangle(boll.Rect.X + 40, 0, 40, 20);
            iButton.Add(bbi.Text, bbi);

            //副图
            IndicatorButton layer = new IndicatorButton();
            layer.Text = "副图：";
            layer.indicatorType = IndicatorEnum.KnIndicatorCandlestick;
            // The sub-layer label is pinned at X 240 rather than chained, which leaves a 20-pixel
            // gap after BBI.
            layer.Rect = new Rectangle(240, 0, 50, 20);
            iButton.Add(layer.Text, layer);

            IndicatorButton vol = new IndicatorButton();
            vol.Text = "VOL";
            vol.promptText = "成交量";
            vol.indicatorType = IndicatorEnum.KnIndicatorVOL;
            // Sub-layer buttons are never preselected from the config.
            vol.IsMainLayer = false;
            vol.Rect = new Rectangle(layer.Rect.X + 50, 0, 40, 20);
            iButton.Add(vol.Text, vol);


            IndicatorButton macd = new IndicatorButton();
            macd.Text = "MACD";
            macd.promptText = "平滑移动平均线";
            macd.indicatorType = IndicatorEnum.KnIndicatorMACD;
            macd.IsMainLayer = false;
            // MACD is 50 wide, so KDJ starts at 380. The chain then runs in 40-pixel steps and
            // ends with PSY at 700–740.
            macd.Rect = new Rectangle(vol.Rect.X + 40, 0, 50, 20);
            iButton.Add(macd.Text, macd);

            IndicatorButton kdj = new IndicatorButton();
            kdj.Text = "KDJ";
            kdj.promptText = "随机指标";
            kdj.indicatorType = IndicatorEnum.KnIndicatorKDJ;
            kdj.IsMainLayer = false;
            kdj.Rect = new Rectangle(macd.Rect.X + 50, 0, 40, 20);
            iButton.Add(kdj.Text, kdj);


            IndicatorButton rsi = new IndicatorButton();
            rsi.Text = "RSI";
            rsi.promptText = "相对强弱指标";
            rsi.indicatorType = IndicatorEnum.KnIndicatorRSI;
            rsi.IsMainLayer = false;
            rsi.Rect = new Rectangle(kdj.Rect.X + 40, 0, 40, 20);
            iButton.Add(rsi.Text, rsi);

            IndicatorButton bias = new IndicatorButton();
            bias.Text = "BIAS";
            bias.promptText = "乖离率";
            bias.indicatorType = IndicatorEnum.KnIndicatorBIAS;
            bias.IsMainLayer = false;
            bias.Rect = new Rectangle(rsi.Rect.X + 40, 0, 40, 20);
            iButton.Add(bias.Text, bias);

            IndicatorButton obv = new IndicatorButton();
            obv.Text = "OBV";
            obv.promptText = "能量潮指标";
            obv.indicatorType = IndicatorEnum.KnIndicatorOBV;
            obv.IsMainLayer = false;
            obv.Rect = new Rectangle(bias.Rect.X + 40, 0, 40, 20);
            iButton.Add(obv.Text, obv);

            IndicatorButton wr = new IndicatorButton();
            wr.Text = "WR";
            wr.promptText = "威廉指标";
            wr.indicatorType = IndicatorEnum.KnIndicatorWR;
            wr.IsMainLayer = false;
            wr.Rect = new Rectangle(obv.Rect.X + 40, 0, 40, 20);
            iButton.Add(wr.Text, wr);

            IndicatorButton dma = new IndicatorButton();
            dma.Text = "DMA";
            dma.promptText = "平均线差";
            dma.indicatorType = IndicatorEnum.KnIndicatorDMA;
            dma.IsMainLayer = false;
            dma.Rect = new Rectangle(wr.Rect.X + 40, 0, 40, 20);
            iButton.Add(dma.Text, dma);

            IndicatorButton cci = new IndicatorButton();
            cci.Text = "CCI";
            cci.promptText = "顺势指标";
            cci.indicatorType = IndicatorEnum.KnIndicatorCCI;
            cci.IsMainLayer = false;
            cci.Rect = new Rectangle(dma.Rect.X + 40, 0, 40, 20);
            iButton.Add(cci.Text, cci);

            IndicatorButton cr = new IndicatorButton();
            cr.Text = "CR";
            cr.promptText = "能量指标";
            cr.indicatorType = IndicatorEnum.KnIndicatorCR;
            cr.IsMainLayer = false;
            cr.Rect = new Rectangle(cci.Rect.X + 40, 0, 40, 20);
            iButton.Add(cr.Text, cr);

            IndicatorButton psy = new IndicatorButton();
            psy.Text = "PSY";
            psy.promptText = "心里线指标";
            psy.indicatorType = IndicatorEnum.KnIndicatorPSY;
            psy.IsMainLayer = false;
            psy.Rect = new Rectangle(cr.Rect.X + 40, 0, 40, 20);
            iButton.Add(psy.Text, psy);

        }
        /// <summary>
        /// Call this before hit tests or drawing; both use whichever rectangle is current.
        /// </summary>
        public void SetButtonRect(Rectangle btnRect)
        {
            butRectangle = btnRect;
        }
        public void SetOwner(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// 获取按钮集合最小矩形区域
        /// </summary>
        /// <returns></returns>
        public Rectangle GetButtonRect()
        {
            return butRectangle;
        }

        /// <summary>
        /// 鼠标移动按钮效果
        /// </summary>
        /// <param name="point"></param>
        public void MouseMove(Point point)
        {
            // Converts the form point into strip-local coordinates. For example, with the strip at
            // (100, 30), a move to (165, 40) becomes (65, 10), which lies inside MA's (60, 0, 40,
            // 20). Rectangle.Contains excludes the right edge and the buttons do not overlap, so
            // at most one button matches.
            IndicatorButton btn = iButton.Where(e => e.Value.Rect.Contains(new Point(point.X - butRectangle.X, point.Y - butRectangle.Y))).Select(e => e.Value).FirstOrDefault();
            // Only the tooltip target changes here and nothing is invalidated, so the caller must
            // repaint to show the change.
            if (btn != null)
            {
                moveToBtn = btn;
            }
            else
            {
                moveToBtn = null;
            }
        }

        /// <summary>
        /// 鼠标点击按钮事件
        /// </summary>
        /// <param name="point"></param>
        public bool MouseClick(Point point)
        {
            // Returns true only when the click lands on a sub-layer indicator while the main layer
            // is active, whether a prompt is opened now or one is already showing. Every other
            // outcome, including a normal toggle, returns false.
            IndicatorButton btn = iButton.Where(e => e.Value.Rect.Contains(new Point(point.X - butRectangle.X, point.Y - butRectangle.Y))).Select(e => e.Value).FirstOrDefault();
            if (btn != null)
            {
                // Label buttons are inert.
                if (btn.indicatorType == IndicatorEnum.KnIndicatorCandlestick)
                {
                    return false;
                }
                //主图无法加载副图指标
                if (!btn.IsMainLayer )
                {
                    // selectLayerType comes from InitIButton or from the latest buttonSelected
                    // call.
                    if (selectLayerType == LayerMapType.KnMainlayer)
                    {
                        // Only one prompt may exist at a time; box_FormClosing clears the field
                        // when that prompt closes.
                        if (popup != null)
                        {
                            return true;
                        }
                        // Invoke runs the delegate on the owner's UI thread and waits for it, so
                        // popup is already assigned when this method returns true.
                        owner.Invoke(new Action(() =>
                            {
                                // The prompt is shown modelessly on the owner's UI thread, so
                                // Show does not block the caller. ClosePopup closes it on that
                                // thread too.
                                popup = new Ui.KnPromptBox("副图指标需要选中副图才可使用！");
                                popup.Owner = owner;
                                // Clearing popup on close lets the next disallowed click open a
                                // fresh prompt.
                                popup.FormClosing += box_FormClosing;
                                popup.SetStyle(style.PromptBoxStyle);
                                popup.Show();
                            }));
                        return true;
                    }
                    //复图互斥性
                    if (btn.Selected)
                    {
                        // Sub-layer indicators are mutually exclusive and cannot be switched off
                        // by clicking: a repeat click on the selected one does nothing and raises
                        // no event.
                        return false;
                    }
                    else
                    {
                        // Deselect every other sub-layer button first, so that after the toggle
                        // below this is the only selected one among them.
                        foreach (var c in iButton.Values)
                        {
                            if (c != btn && !c.IsMainLayer)
                                c.Selected = false;
                        }
                    }
                 
                }

                
                // Main-layer buttons toggle freely, so several can be on at once. A sub-layer
                // button that reaches this point was unselected and now becomes selected.
                btn.Selected = !btn.Selected;
                if (EventButtonClick != null)
                    EventButtonClick(btn.indicatorType, btn.Selected,btn.IsMainLayer);         
            }
            return false;
        }

        /// <summary>
        /// Runs on the UI thread whenever the prompt closes, including through ClosePopup.
        /// </summary>
        private void box_FormClosing(object sender, FormClosingEventArgs e)
        {
            popup = null;
        }
        /// <summary>
        /// Sets the state without raising EventButtonClick or clearing other buttons, so sub-layer
        /// exclusivity is not enforced here. Unknown types are ignored. The two label buttons share
        /// one type, so only the first one found is changed.
        /// </summary>
        public void SetBtnSelected(IndicatorEnum indicatorType, bool selected)
        {
            if (iButton.Values.Select(e => e.indicatorType).Contains(indicatorType))
            {
                IndicatorButton button = iButton.Values.Where(e => e.indicatorType == indicatorType).First();
                button.Selected = selected;
            }
        }

        /// <summary>
        /// The outer check skips the cross-thread call when no prompt is open. The inner check
        /// repeats it on the UI thread, because the prompt may have closed in the meantime.
        /// </summary>
        public void ClosePopup()
        {
            if (popup != null)
                owner.Invoke(new Action(() => { if (popup != null) popup.Close(); }));
        
        }

        /// <summary>
        /// Layer currently reported as active; MouseClick blocks sub-layer indicators while it is
        /// KnMainlayer.
        /// </summary>
        private LayerMapType selectLayerType;
        /// <summary>
        /// Syncs button state with a layer or indicator choice made elsewhere, and raises no event.
        /// For the main layer it clears all sub-layer selections and selects the matching main
        /// button, leaving other main buttons as they were. For any other layer, the candlestick
        /// type clears all sub-layer selections, and any other known type becomes the only selected
        /// sub-layer button. A type with no button changes only the recorded layer.
        /// </summary>
        public void buttonSelected(IndicatorEnum indicatorTyp,LayerMapType layerType)
        {
            selectLayerType = layerType;
            if (layerType == LayerMapType.KnMainlayer)
            {
                foreach (var tmp in iButton.Values)
                {
                    if (!tmp.IsMainLayer)
                    {
                        tmp.Selected = false;
                    }
                    else
                    {
                        if (indicatorTyp == tmp.indicatorType)
                        {
                            tmp.Selected = true;
                        }
                    }
                }
            }
            else
            {
                var tmpButton = iButton.Values.Where(e => e.indicatorType == indicatorTyp).FirstOrDefault();
                if (tmpButton == null)
                {
                    return;
                }
                if (tmpButton.indicatorType == IndicatorEnum.KnIndicatorCandlestick)
                {
                    foreach (var tmp in iButton.Values)
                    {
                        if (!tmp.IsMainLayer)
                        {
                            tmp.Selected = false;
                        }
                    }
                }
                else
                {
                    foreach (var tmp in iButton.Values)
                    {
                        // Every button with this type is selected, main-layer ones included; other
                        // main-layer buttons are skipped and keep their state.
                        if (tmp.indicatorType == indicatorTyp)
                        {
                            tmp.Selected = true;
                        }
                        else
                        {
                            if (tmp.IsMainLayer)
                                continue;
                            tmp.Selected = false;
                        }

                    }
                }
               
            }

           
        }
        /// <summary>
        /// Paints every button, then the strip's bottom border, and the hover tooltip last so that
        /// it sits on top.
        /// </summary>
        public void ExecuteDraw(Graphics graphics, KnCandlestickStyle style)
        {
            foreach (var button in iButton.Values)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                // X is shifted by the strip origin, but Y is fixed at the strip top plus 1. One
                // pixel is trimmed from the width so the separator lands on the button's right
                // edge. For example, MA with the strip at X 100 draws at X 160 with width 39, and
                // its separator falls at 199.
                Rectangle m_BtnRect = new Rectangle(button.Rect.X + butRectangle.X, butRectangle.Y + 1, button.Rect.Width - 1, button.Rect.Height);
                //绘制按钮区域填充
                if (button.Selected || button.MoveTo)
                {
                    graphics.FillRectangle(style.ButtonStyle.ButtonSelected, m_BtnRect);
                }

                //绘制按钮文本
                graphics.DrawString(button.Text, style.ButtonStyle.ButtonFont, style.ButtonStyle.ButtonBrush, m_BtnRect, stringFormat);

                //绘制button之间分割线
                graphics.DrawLine(style.ButtonStyle.ButtonPen, new Point(m_BtnRect.X + m_BtnRect.Width, m_BtnRect.Y), new Point(m_BtnRect.X + m_BtnRect.Width, m_BtnRect.Y + m_BtnRect.Height));

            }

            //绘制指标按钮下边框
            Point btn_Start = new Point(butRectangle.X, butRectangle.Y + butRectangle.Height + 1);
            Point btn_End = new Point(butRectangle.Width - 2, btn_Start.Y);
            graphics.DrawLine(style.ButtonStyle.ButtonPen, btn_Start, btn_End);

            if (moveToBtn != null)
            {
                // The tooltip is anchored under the hovered button's left edge, two pixels below
                // the strip's bottom and one below the border line.
                PointF pointF = (PointF)new Point(moveToBtn.Rect.Location.X + butRectangle.X, butRectangle.Y + butRectangle.Height + 2);

                // The backing rectangle is sized to the measured text, so the fill covers just the
                // prompt.
                SizeF size = KnFontHelper.CalculateTextSize(graphics, moveToBtn.promptText, style.ButtonStyle.ButtonFont);
                Rectangle rect = new Rectangle((int)pointF.X, (int)pointF.Y, (int)size.Width, (int)size.Height);
                graphics.FillRectangle(style.ButtonStyle.ButtonBackBrush, rect);
                graphics.DrawString(moveToBtn.promptText, style.ButtonStyle.ButtonFont, style.ButtonStyle.PromptBtnBrush,rect);
            }

        }

        /// <summary>
        ///  释放对象集合、事件
        /// </summary>
        public void Destory()
        {
            // Drops subscribers and buttons. Afterwards hit tests find nothing and InitIButton can
            // rebuild the row; the popup and owner references are left untouched.
            EventButtonClick = null;
            iButton.Clear();
        }

        /// <summary>
        /// 指标按钮
        /// </summary>
        public class IndicatorButton
        {
            /// <summary>
            /// 按钮显示文字
            /// </summary>
            public string Text;
            /// <summary>
            /// Tooltip text drawn under the strip while the button is hovered; label buttons leave
            /// it unset.
            /// </summary>
            public string promptText;
            public IndicatorEnum indicatorType;
            /// <summary>
            /// 选中状态
            /// </summary>
            public bool Selected;

            /// <summary>
            /// 鼠标移动状态
            /// </summary>
            public bool MoveTo;

            /// <summary>
            /// 按钮的矩形区域
            /// </summary>
            public Rectangle Rect;
            /// <summary>
            /// Decides the toggle rules in MouseClick and which buttons the layer sync clears.
            /// </summary>
            public bool IsMainLayer;//是否为主图

        }
        /// <summary>
        /// The open prompt box, or null; it is assigned and cleared on the owner's UI thread.
        /// </summary>
        private KnPromptBox popup = null;
    }
}
