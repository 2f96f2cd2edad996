/*
 * Draws a horizontal strip of selectable tab buttons by hand and lets the user pick one with the
 * mouse. Callers add tabs with AppendButton at fixed locations in strip coordinates, and every
 * draw shifts those rectangles right by offsetX instead of moving them. When the summed tab width
 * exceeds the control width, the size-change and paint handlers mark the strip as overflowing and
 * show two arrow buttons at the edges. Arrow clicks or a mouse drag then change offsetX within
 * clamped bounds. A click that is not a drag selects the tab under the pointer, clears the rest
 * and raises OnSelectExchangeSizer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KNSizer
{
    /// <summary>
    /// A user control that paints all of its own content. Tabs are KnSizerButton records held in a
    /// dictionary, not child controls, so all hit testing and redrawing is done here.
    /// </summary>
    public class KnExchangeSizer : UserControl
    {
        /// <summary>
        /// Receives the tab that a mouse click has just selected, after its Selected flag and the
        /// last-selected name are already updated.
        /// </summary>
        public delegate void SelectExchangeSizer(KnSizerButton button);

        /// <summary>
        /// Raised from the mouse-up handler once for every tab whose rectangle contains the click
        /// point. It is not raised by ChangeButtonSelected or ChangeButtonAllSelected.
        /// </summary>
        public event SelectExchangeSizer OnSelectExchangeSizer;

        /// <summary>
        /// Holds the name of the tab most recently selected by a click or by
        /// ChangeButtonSelected(name, true). Empty means none. Deselecting keeps it, and only
        /// RemoveButton of that name clears it.
        /// </summary>
        private string lastSelectExChangeName = string.Empty;

        /// <summary>
        /// Keyed by tab name, so a name can appear only once. Enumeration order decides drawing
        /// order and which tabs the click loop visits first.
        /// </summary>
        private Dictionary<string, KnSizerButton> sizerButtons = new Dictionary<string, KnSizerButton>();

        /// <summary>
        /// The two scroll arrows. Their rectangles are rebuilt by IniOperateButton on every size
        /// change or paint, and they are visible only while the tabs overflow.
        /// </summary>
        private KnSizerButton leftButton = new KnSizerButton();
        private KnSizerButton rightButton = new KnSizerButton();

        /// <summary>
        /// True when the total tab width from GetAppendWidth is greater than the control width. It
        /// gates dragging, arrow clicks and the clipping of tabs.
        /// </summary>
        private bool isOverWidth = false;

        /// <summary>
        /// buttonWidth is the total tab width, and validWidth is the width left for tabs, which is
        /// Width minus both arrows while overflowing. offsetX is added to every tab's x when drawn
        /// and subtracted from click points. While overflowing it stays between validWidth -
        /// buttonWidth + OperateWidth and OperateWidth. For example, with Width 300, OperateWidth
        /// 20 and buttonWidth 400, the range is -120 to 20.
        /// </summary>
        private int buttonWidth = 0;
        private int validWidth = 0;
        private int offsetX = 0;

        /// <summary>
        /// Drag state. mouseDownPositon is compared with the release point to tell a drag from a
        /// click. mouseMovePosition is the last pointer position, used for incremental scroll
        /// deltas.
        /// </summary>
        private bool isMouseDown = false;
        private Point mouseDownPositon = new Point();
        private Point mouseMovePosition = new Point();

        /// <summary>
        /// Supplies every colour, font, margin and arrow size. SetSizerStyle replaces it as a
        /// whole.
        /// </summary>
        private KnSizerToolStyle sizerToolStyle = new KnSizerToolStyle();

        private IContainer components = null;

        /// <summary>
        /// UserPaint together with AllPaintingInWmPaint and DoubleBuffer lets the Paint handler
        /// draw the whole surface without flicker.
        /// </summary>
        public KnExchangeSizer()
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Mouse, paint and resize handlers are attached only here, so none of them runs before the
        /// Load event has fired.
        /// </summary>
        private void KnSizer_Load(object sender, EventArgs e)
        {
            this.BackColor = sizerToolStyle.SizerBackColor;

            this.MouseDown += KnExchangeSizer_MouseDown;
            this.MouseMove += KnExchangeSizer_MouseMove;
            this.MouseUp += KnExchangeSizer_MouseUp;
            this.MouseLeave += KnExchangeSizer_MouseLeave;
            this.Paint += KnExchangeSizer_Paint;
            this.SizeChanged += KnExchangeSizer_SizeChanged;
        }

        /// <summary>
        /// 设置外观样式
        /// </summary>
        public void SetSizerStyle(KnSizerToolStyle style)
        {
            // The control redraws at once with the new colours and fonts. Tab rectangles and text
            // points already built by AppendButton keep the margins of the style that was active
            // when they were added.
            sizerToolStyle = style;
            using (Graphics graphics = this.CreateGraphics()) DrawSizerControl(graphics);
        }

        /// <summary>
        /// 增加按钮
        /// </summary>
        public void AppendButton(string name, string text, Point location, Font font,
            ExchangeSizerType type = ExchangeSizerType.Exchange)
        {
            // A repeated name is ignored silently, and the first tab with that name keeps its text
            // and position.
            if (sizerButtons.ContainsKey(name))
            {
                return;
            }

            KnSizerButton button = new KnSizerButton();
            button.Name = name;
            button.Text = text;
            button.SizerType = type;

            SizeF textSize;
            // The text is measured with the font passed in, while drawing uses the style's normal
            // or selected font. The rectangle is as wide as the text plus TextMargin on each side
            // and three pixels shorter than the control.
            using (Graphics graphics = CreateGraphics()) textSize = KnFontHelper.CalculateTextSize(graphics, text, font);
            Size rectSize = new Size((int) textSize.Width + 2*sizerToolStyle.TextMargin, Height - 3);
            // Centres the text vertically inside the rectangle. For example, with Height 30 the
            // rectangle is 27 high, and a text height of 15 gives location.Y + (27 - 15 + 2) / 2 =
            // location.Y + 7.
            button.TextPoint = new Point(location.X + sizerToolStyle.TextMargin,
                location.Y + (int) (rectSize.Height - textSize.Height + 2)/2);

            button.Rect = new Rectangle(location, rectSize);

            // Nothing is redrawn and the overflow state is not recomputed here. That happens on
            // the next Paint or SizeChanged.
            sizerButtons.Add(name, button);
        }

        /// <summary>
        /// 外部标签按钮选中处理
        /// </summary>
        public void ChangeButtonSelected(string name, bool selected)
        {
            // An empty name stands for the last selected tab. Nothing happens when no tab has been
            // selected yet or the selected one was removed.
            if (name == string.Empty)
            {
                if (lastSelectExChangeName == string.Empty)
                {
                    return;
                }
                // Only that one tab is repainted, and lastSelectExChangeName itself does not
                // change on this path.
                sizerButtons[lastSelectExChangeName].Selected = selected;
                using (Graphics graphics = CreateGraphics()) InvokeDrawSizerButton(graphics, sizerButtons[lastSelectExChangeName]);
                return;
            }

            // Unknown names are ignored.
            if (!sizerButtons.ContainsKey(name))
            {
                return;
            }

            // Other tabs keep their state, so unlike a click this can leave several tabs selected
            // at once.
            sizerButtons[name].Selected = selected;
            using (Graphics graphics = CreateGraphics()) InvokeDrawSizerButton(graphics, sizerButtons[name]);
            if (!selected)
            {
                return;
            }

            //记录最新的选中控件,为防止UnSelect的事件
            lastSelectExChangeName = name;
        }

        /// <summary>
        /// 获取最后选择的标签按钮
        /// </summary>
        public String GetLastSelectExchangeName()
        {
            // Returns an empty string when no tab has been selected yet or the last one was
            // removed.
            return lastSelectExChangeName;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void OnInvalidate()
        {
            // Repaints synchronously with the current offsetX and overflow state and does not
            // recompute them. Call it after changing tabs when no resize or paint is pending.
            using (Graphics graphics = this.CreateGraphics()) DrawSizerControl(graphics);
        }

        /// <summary>
        /// 全部选中状态
        /// </summary>
        public void ChangeButtonAllSelected(bool selected)
        {
            // One Graphics serves every tab and is disposed after the loop. Only tabs whose flag
            // actually changes are repainted, and the last-selected name is left untouched.
            Graphics graphics = CreateGraphics();
            foreach (var item in sizerButtons.Values)
            {
                if (item.Selected == selected)
                {
                    continue;
                }

                item.Selected = selected;
                InvokeDrawSizerButton(graphics, item);
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Moves both the stored rectangle and the text point for good, unlike offsetX, which is
        /// applied only while drawing.
        /// </summary>
        private void OffsetButton(KnSizerButton button, Point pos)
        {
            button.Rect = new Rectangle(button.Rect.X + pos.X, button.Rect.Y + pos.Y, button.Rect.Width,
                button.Rect.Height);
            button.TextPoint = new Point(button.TextPoint.X + pos.X, button.TextPoint.Y + pos.Y);
        }

        /// <summary>
        /// 移除button
        /// </summary>
        public void RemoveButton(string name)
        {
            // A missing name does nothing. The remaining tabs keep their rectangles and nothing is
            // redrawn, so the strip changes only on the next paint.
            sizerButtons.Remove(name);
            if (name == lastSelectExChangeName)
            {
                lastSelectExChangeName = string.Empty;
            }
        }

        /// <summary>
        /// Adds each tab's width plus SizerButtonGap, then SizerLeftMargin. Because Sum over no
        /// items is 0, it returns the same value as GetAppendWidth in every case.
        /// </summary>
        private int GetButtonWidth()
        {
            return sizerButtons.Values.Sum(i => i.Rect.Width + sizerToolStyle.SizerButtonGap) +
                   sizerToolStyle.SizerLeftMargin;
        }

        /// <summary>
        /// 获取目前包含的width
        /// </summary>
        public int GetAppendWidth()
        {
            // The total depends on tab widths only, not on the locations given to AppendButton.
            // For example, widths 60 and 80 with gap 4 and left margin 10 give 64 + 84 + 10 = 158.
            if (sizerButtons.Values.Count == 0)
            {
                return sizerToolStyle.SizerLeftMargin;
            }
            return sizerButtons.Values.Sum(i => i.Rect.Width + sizerToolStyle.SizerButtonGap) +
                   sizerToolStyle.SizerLeftMargin;
        }

        /// <summary>
        /// Both arrows span the full height at each edge. The names set here matter, because
        /// MoveStyle chooses the arrow direction by comparing them.
        /// </summary>
        private void IniOperateButton()
        {
            leftButton.Name = "LeftOperateButton";
            rightButton.Name = "RightOperateButton";

            leftButton.Rect = new Rectangle(0, 0, sizerToolStyle.OperateWidth, Height);
            rightButton.Rect = new Rectangle(Width - sizerToolStyle.OperateWidth, 0, sizerToolStyle.OperateWidth, Height);
        }

        private void KnExchangeSizer_MouseDown(object sender, MouseEventArgs e)
        {
            // While the tabs fit, neither the arrows nor dragging react to a press.
            if (!isOverWidth)
            {
                return;
            }

            // The left arrow passes true, which raises offsetX and moves the tabs right to show
            // earlier ones.
            if (leftButton.Rect.Contains(e.Location))
            {
                OperateButtonClick(true);
            }
            else if (rightButton.Rect.Contains(e.Location))
            {
                OperateButtonClick(false);
            }
            else
            {
                // A press on the tab area starts a possible drag. The release handler decides
                // later whether it was a click.
                isMouseDown = true;
                mouseDownPositon = e.Location;
                mouseMovePosition = e.Location;
            }
        }

        private void KnExchangeSizer_MouseMove(object sender, MouseEventArgs e)
        {
            if (isOverWidth && isMouseDown)
            {
                //移动计算
                offsetX += e.Location.X - mouseMovePosition.X;
                // For example, moving the pointer from x 100 to x 112 adds 12 to offsetX and
                // shifts every tab 12 pixels right.
                mouseMovePosition = e.Location;

                //最右边位置
                if (offsetX < validWidth - buttonWidth + sizerToolStyle.OperateWidth)
                {
                    // The lower bound stops the last tab's right edge at the right arrow, and the
                    // upper bound stops the first tab at the left arrow. With Width 300,
                    // OperateWidth 20 and buttonWidth 400, offsetX is clamped to -120 through 20.
                    offsetX = validWidth - buttonWidth + sizerToolStyle.OperateWidth;
                }
                else if (offsetX > sizerToolStyle.OperateWidth)
                {
                    offsetX = sizerToolStyle.OperateWidth;
                }

                using (Graphics graphics = CreateGraphics()) DrawSizerControl(graphics);

                return;
            }

            // Outside a drag, the cursor becomes a hand when the pointer lies inside any tab's
            // stored rectangle and the default arrow otherwise.
            if (sizerButtons.ToArray().Where(a => a.Value.VerfyEnter(e.Location)).Count() == 0)
            {
                Cursor = Cursors.Default;
                return;
            }
            Cursor = Cursors.Hand;
        }

        private void KnExchangeSizer_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing over an arrow ends any drag and never selects a tab.
            if (leftButton.Rect.Contains(e.Location) || rightButton.Rect.Contains(e.Location))
            {
                isMouseDown = false;
                return;
            }

            if (sizerButtons.Count == 0)
            {
                isMouseDown = false;
                return;
            }

            // Because the control keeps the mouse captured after a press, the release can fall
            // outside it. Such a release only ends the drag.
            if (!DisplayRectangle.Contains(e.Location))
            {
                isMouseDown = false;
                return;
            }

            // Moving more than two pixels either way while dragging is a scroll, not a click.
            // Pressing at 50 and releasing at 53 gives 3 and selects nothing, while 52 counts as a
            // click. When the tabs fit, isMouseDown is never set, so every release is a click.
            int moveWidth = e.Location.X - mouseDownPositon.X;
            if (isOverWidth && isMouseDown && (moveWidth > 2 || moveWidth < -2))
            {
                //拖动移动时不作为点击处理
                isMouseDown = false;
                return;
            }

            isMouseDown = false;

            Graphics graphics = CreateGraphics();
            // Converts the pointer into the strip coordinates stored in each Rect. For example,
            // with offsetX -120, a click at x 150 tests x 270.
            Point location = new Point(e.Location.X - offsetX, e.Location.Y);
            foreach (var item in sizerButtons.Values)
            {
                bool   curSelected = item.VerfyEnter(location);

                // Every tab not under the pointer becomes unselected, so a click between tabs
                // clears all selection. Only tabs whose flag changes are repainted.
                if (item.Selected != curSelected)
                {
                    item.Selected = curSelected;
                    InvokeDrawSizerButton(graphics, item);
                }

                if (!curSelected)
                {
                    continue;
                }

                //记录最新的选中控件,为防止UnSelect的事件
                lastSelectExChangeName = item.Name;

                // lastSelectExChangeName is set before the event fires, so handlers already see
                // the new name through GetLastSelectExchangeName.
                if (OnSelectExchangeSizer == null)
                {
                    continue;
                }

                OnSelectExchangeSizer(item);
            }
            graphics.Dispose();
        }

        private void KnExchangeSizer_MouseLeave(object sender, EventArgs e)
        {
            // Each arrow that has Selected set is cleared and repainted on its own.
            if (leftButton.Selected)
            {
                leftButton.Selected = false;
                using (Graphics graphics = CreateGraphics()) DrawOperateButton(graphics, leftButton);
            }

            if (rightButton.Selected)
            {
                rightButton.Selected = false;
                using (Graphics graphics = this.CreateGraphics()) DrawOperateButton(graphics, rightButton);
            }
        }

        private void KnExchangeSizer_SizeChanged(object sender, EventArgs e)
        {
            // Resizing always scrolls back to the first tab. With Width 300, OperateWidth 20 and a
            // total of 400, validWidth becomes 260 and offsetX 20, just right of the left arrow. A
            // total of 250 fits, so offsetX is 0 and both arrows hide.
            offsetX = 0;
            validWidth = Width;
            buttonWidth = GetAppendWidth();

            isOverWidth = buttonWidth > validWidth;
            if (isOverWidth)
            {
                validWidth = Width - 2*sizerToolStyle.OperateWidth;
                offsetX = sizerToolStyle.OperateWidth;
            }

            leftButton.Visible = isOverWidth;
            rightButton.Visible = isOverWidth;

            // Must run after the width is known, because the right arrow is placed at Width -
            // OperateWidth.
            IniOperateButton();
            using (Graphics graphics = CreateGraphics()) DrawSizerControl(graphics);
        }

        /// <summary>
        /// Every paint recomputes the layout, as SizeChanged does. While the tabs overflow, offsetX
        /// goes back to OperateWidth, which shows the strip from its first tab again, only when
        /// the tabs' total width changed; a plain repaint keeps the scroll position.
        /// </summary>
        private void KnExchangeSizer_Paint(object sender, PaintEventArgs e)
        {
            // The previous total must be compared before buttonWidth is overwritten below.
            // Otherwise a change in tab width could not be detected and the old scroll would be
            // kept.
            int scrolledX = isOverWidth && buttonWidth == GetAppendWidth() ? offsetX : sizerToolStyle.OperateWidth;
            offsetX = 0;
            validWidth = Width;
            buttonWidth = GetAppendWidth();

            isOverWidth = buttonWidth > validWidth;
            if (isOverWidth)
            {
                validWidth = Width - 2*sizerToolStyle.OperateWidth;
                offsetX = scrolledX;
            }

            leftButton.Visible = isOverWidth;
            rightButton.Visible = isOverWidth;

            IniOperateButton();
            // Draws onto the buffered paint surface supplied by the framework rather than a new
            // Graphics.
            DrawSizerControl(e.Graphics);
        }

        /// <summary>
        /// 左右移动的点击事件
        /// </summary>
        private void OperateButtonClick(bool isMoveLeft)
        {
            // Each arrow click scrolls by MoveStepWidth. For example, offsetX 20 with step 30 and
            // the right arrow gives -10, which is then clamped with the same bounds as dragging.
            offsetX += isMoveLeft ? sizerToolStyle.MoveStepWidth : -sizerToolStyle.MoveStepWidth;

            //最右边位置
            if (offsetX < validWidth - buttonWidth + sizerToolStyle.OperateWidth)
            {
                offsetX = validWidth - buttonWidth + sizerToolStyle.OperateWidth;
            }
            else if (offsetX > sizerToolStyle.OperateWidth)
            {
                offsetX = sizerToolStyle.OperateWidth;
            }

            using (Graphics graphics = CreateGraphics()) DrawSizerControl(graphics);
        }

        private void DrawSizerControl(Graphics graphics)
        {
            // Returns early because a Bitmap cannot be created with a zero width or height.
            if (Width == 0 || Height == 0)
            {
                return;
            }

            // The whole frame is composed off screen and copied in one DrawImage, so the screen
            // never shows a half-drawn strip.
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics tempGraphics = Graphics.FromImage(bitmap);

            tempGraphics.Clear(sizerToolStyle.SizerBackColor);

            foreach (var item in sizerButtons.Values)
            {
                DrawSizerButton(tempGraphics, item);
            }

            // Arrows are drawn after the tabs, and DrawOperateButton replaces the tab clip with
            // each arrow's own rectangle.
            DrawOperateButton(tempGraphics, leftButton);
            DrawOperateButton(tempGraphics, rightButton);

            graphics.DrawImage(bitmap, 0, 0);
            tempGraphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Draws on the UI thread when called from another one. Invoke waits until drawing
        /// finishes, so the caller can dispose the Graphics right after.
        /// </summary>
        private void InvokeDrawSizerButton(Graphics graphics, KnSizerButton button)
        {
            if (InvokeRequired)
            {
                this.Invoke(new Action(() => { 
                    DrawSizerButton(graphics, button);
                }
                    ));
                return;
            }

            DrawSizerButton(graphics, button);
        }

        private void DrawSizerButton(Graphics graphics, KnSizerButton button)
        {
            if (isOverWidth)
            {
                // While overflowing, painting is clipped to the area between the arrows, so
                // scrolled tabs never cover them. The clip stays on this Graphics for later draws.
                graphics.SetClip(new Rectangle(sizerToolStyle.OperateWidth, 0, Width - sizerToolStyle.OperateWidth*2, Height));
            }
            if (!button.Visible)
            {
                // A hidden tab is only erased to the background colour.
                graphics.FillRectangle(new SolidBrush(sizerToolStyle.SizerBackColor),
                                       new Rectangle(button.Rect.X + offsetX, button.Rect.Y,
                                                     button.Rect.Width, button.Rect.Height));
                return;
            }

            Color color = sizerToolStyle.SizerBackColor;
            // The background is filled first so that a single-tab repaint wipes an old selection
            // highlight or text before the new state is drawn.
            graphics.FillRectangle(new SolidBrush(color),
                                   new Rectangle(button.Rect.X + offsetX, button.Rect.Y,
                                                 button.Rect.Width, button.Rect.Height));
            if (button.Selected)
            {
                color = sizerToolStyle.SizerSelectedButtonBackColor;
                // The highlight fills the outline of the outer border, including its cut bottom
                // corners.
                graphics.FillPolygon(new SolidBrush(color), GetSizerPointsOut(button));
            }

            color = sizerToolStyle.SizerButtonForeColor;
            Font font = sizerToolStyle.SizerButtonFont;
            if (button.Selected)
            {
                color = sizerToolStyle.SizerSelectedButtonForeColor;
                font = sizerToolStyle.SizerButtonSelectFont;
            }

            // The text is shifted by offsetX like the rectangle, and the selected font may differ
            // from the font used to size the tab.
            graphics.DrawString(button.Text, font, new SolidBrush(color),
                                button.TextPoint.X + offsetX, button.TextPoint.Y);

            //外框
            DrawSizerButtonBorder(graphics, button);

        }

        /// <summary>
        /// Draws two nested outlines that are open at the top, with the inner pen one pixel inside
        /// the outer. For Rect X 10, width 60, height 27 and offsetX 0, the outer line runs down x
        /// 10 to y+24, angles to (12, y+26), crosses to (67, y+26), angles to (69, y+24) and rises
        /// along x 69.
        /// </summary>
        private void DrawSizerButtonBorder(Graphics graphics, KnSizerButton button)
        {
            Pen p = new Pen(sizerToolStyle.SizerButtonInnerBorderColor);
            graphics.DrawLine(p, new Point(button.Rect.X + 1 + offsetX, button.Rect.Y),
                              new Point(button.Rect.X + 1 + offsetX, button.Rect.Y + button.Rect.Height - 4));
            graphics.DrawLine(p, new Point(button.Rect.X + 1 + offsetX, button.Rect.Y + button.Rect.Height - 4),
                              new Point(button.Rect.X + 3 + offsetX, button.Rect.Y + button.Rect.Height - 2));
            graphics.DrawLine(p, new Point(button.Rect.X + 3 + offsetX, button.Rect.Y + button.Rect.Height - 2),
                              new Point(button.Rect.X + button.Rect.Width - 4 + offsetX, button.Rect.Y + button.Rect.Height - 2));
            graphics.DrawLine(p, new Point(button.Rect.X + button.Rect.Width - 4 + offsetX, button.Rect.Y + button.Rect.Height - 2),
                              new Point(button.Rect.X + button.Rect.Width - 2 + offsetX, button.Rect.Y + button.Rect.Height - 4));
            graphics.DrawLine(p, new Point(button.Rect.X + button.Rect.Width - 2 + offsetX, button.Rect.Y + button.Rect.Height - 4),
                              new Point(button.Rect.X + button.Rect.Width - 2 + offsetX, button.Rect.Y));

            Pen p1 = new Pen(sizerToolStyle.SizerButtonOuterBorderColor);
            graphics.DrawLine(p1, new Point(button.Rect.X + offsetX, button.Rect.Y),
                              new Point(button.Rect.X + offsetX, button.Rect.Y + button.Rect.Height - 3));
            graphics.DrawLine(p1, new Point(button.Rect.X + offsetX, button.Rect.Y + button.Rect.Height - 3),
                              new Point(button.Rect.X + 2 + offsetX, button.Rect.Y + button.Rect.Height - 1));
            graphics.DrawLine(p1, new Point(button.Rect.X + 2 + offsetX, button.Rect.Y + button.Rect.Height - 1),
                              new Point(button.Rect.X + button.Rect.Width - 3 + offsetX, button.Rect.Y + button.Rect.Height - 1));
            graphics.DrawLine(p1, new Point(button.Rect.X + button.Rect.Width - 3 + offsetX, button.Rect.Y + button.Rect.Height - 1),
                              new Point(button.Rect.X + button.Rect.Width - 1 + offsetX, button.Rect.Y + button.Rect.Height - 3));
            graphics.DrawLine(p1, new Point(button.Rect.X + button.Rect.Width - 1 + offsetX, button.Rect.Y + button.Rect.Height - 3),
                              new Point(button.Rect.X + button.Rect.Width - 1 + offsetX, button.Rect.Y));
        }

        /// <summary>
        /// Traces the inner border path from DrawSizerButtonBorder as a closed seven-point polygon
        /// that ends where it started.
        /// </summary>
        private Point[] GetSizerPoints(KnSizerButton button)
        {
            Point[] pa = new Point[7];
            pa[0] = new Point(button.Rect.X + 1 + offsetX, button.Rect.Y);
            pa[1] = new Point(button.Rect.X + 1 + offsetX, button.Rect.Y + button.Rect.Height - 4);
            pa[2] = new Point(button.Rect.X + 3 + offsetX, button.Rect.Y + button.Rect.Height - 2);
            pa[3] = new Point(button.Rect.X + button.Rect.Width - 4 + offsetX, button.Rect.Y + button.Rect.Height - 2);
            pa[4] = new Point(button.Rect.X + button.Rect.Width - 2 + offsetX, button.Rect.Y + button.Rect.Height - 4);
            pa[5] = new Point(button.Rect.X + button.Rect.Width - 2 + offsetX, button.Rect.Y);
            pa[6] = new Point(button.Rect.X + 1 + offsetX, button.Rect.Y);
            return pa;
        }

        /// <summary>
        /// Traces the outer border path as a closed polygon. It is filled with the selected back
        /// colour when a tab is selected.
        /// </summary>
        private Point[] GetSizerPointsOut(KnSizerButton button)
        {
            Point[] pa = new Point[7];
            pa[0] = new Point(button.Rect.X + offsetX, button.Rect.Y);
            pa[1] = new Point(button.Rect.X + offsetX, button.Rect.Y + button.Rect.Height - 3);
            pa[2] = new Point(button.Rect.X + 2 + offsetX, button.Rect.Y + button.Rect.Height - 1);
            pa[3] = new Point(button.Rect.X + button.Rect.Width - 3 + offsetX, button.Rect.Y + button.Rect.Height - 1);
            pa[4] = new Point(button.Rect.X + button.Rect.Width - 1 + offsetX, button.Rect.Y + button.Rect.Height - 3);
            pa[5] = new Point(button.Rect.X + button.Rect.Width - 1 + offsetX, button.Rect.Y);
            pa[6] = new Point(button.Rect.X + offsetX, button.Rect.Y);
            return pa;
        }

        private void DrawOperateButton(Graphics graphics, KnSizerButton button)
        {
            if (isOverWidth)
            {
                // While overflowing, drawing is limited to the arrow's own rectangle, which also
                // removes the clip left by the tabs.
                graphics.SetClip(button.Rect);
            }

            if (!button.Visible)
            {
                return;
            }

            graphics.FillRectangle(new SolidBrush(sizerToolStyle.SizerBackColor), button.Rect);

            // The arrow shape uses the selected fore colour while the button's MouseEnter flag is
            // set and the normal fore colour otherwise.
            Color color = button.MouseEnter
                ? sizerToolStyle.SizerSelectedButtonForeColor
                : sizerToolStyle.SizerButtonForeColor;
            graphics.FillPolygon(new SolidBrush(color), MoveStyle(button));
        }

        private PointF[] MoveStyle(KnSizerButton button)
        {
            PointF[] linePoint = new PointF[5];

            // width is the horizontal inset of the arrowhead and height the vertical inset. For
            // OperateWidth 25 and Height 30 they are 8 and 11. The left arrow then has its tip at
            // x+8, back corners at x+17 on rows 11 and 19, and a notch at x+14, all shifted by
            // OperateButtonOffsetY. A name other than the two arrow names leaves all five points
            // at (0,0).
            float width = (sizerToolStyle.OperateWidth - 9)/2f;
            float height = (Height - 8)/2f;

            if (button.Name == "LeftOperateButton")
            {
                linePoint[0] = new PointF()
                               {
                                   X = button.Rect.X + width,
                                   Y = button.Rect.Y + button.Rect.Height/2f + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[1] = new PointF()
                               {
                                   X = button.Rect.X + button.Rect.Width - width,
                                   Y = button.Rect.Y + height + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[2] = new PointF()
                               {
                                   X = button.Rect.X + button.Rect.Width - width - 3,
                                   Y = button.Rect.Y + button.Rect.Height/2f + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[3] = new PointF()
                               {
                                   X = button.Rect.X + button.Rect.Width - width,
                                   Y = button.Rect.Y + button.Rect.Height - height + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[4] = new PointF()
                               {
                                   X = button.Rect.X + width,
                                   Y = button.Rect.Y + button.Rect.Height/2f + sizerToolStyle.OperateButtonOffsetY
                               };
            }
            else if (button.Name == "RightOperateButton")
            {
                linePoint[0] = new PointF()
                               {
                                   X = button.Rect.X + button.Rect.Width - width,
                                   Y = button.Rect.Y + button.Rect.Height / 2f + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[1] = new PointF()
                               {
                                   X = button.Rect.X + width,
                                   Y = button.Rect.Y + height + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[2] = new PointF()
                               {
                                   X = button.Rect.X + width + 3,
                                   Y = button.Rect.Y + button.Rect.Height / 2f + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[3] = new PointF()
                               {
                                   X = button.Rect.X + width,
                                   Y = button.Rect.Y + button.Rect.Height - height + sizerToolStyle.OperateButtonOffsetY
                               };
                linePoint[4] = new PointF()
                               {
                                   X = button.Rect.X + button.Rect.Width - width,
                                   Y = button.Rect.Y + button.Rect.Height/2f + sizerToolStyle.OperateButtonOffsetY
                               };
            }

            return linePoint;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only created by designer code, so it may be null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooking Load here is what later attaches all mouse, paint and resize handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KnExchangeSizer));
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "KnExchangeSizer";
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.KnSizer_Load);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Plain state for one tab or arrow. The strip reads and sets every field, and the class does
    /// no drawing of its own.
    /// </summary>
    public class KnSizerButton
    {
        private string name =  string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string text = string.Empty;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private ExchangeSizerType sizerType = ExchangeSizerType.Exchange;
        public ExchangeSizerType SizerType
        {
            get { return sizerType; }
            set { sizerType = value; }
        }

        private object tag = null;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Holds the tab's position in strip coordinates, before offsetX is applied. The 10x10
        /// default stays in place until the strip assigns a real rectangle.
        /// </summary>
        private Rectangle rect = new Rectangle(0, 0, 10, 10);
        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        private Point textPoint = new Point(0, 0);

        public Point TextPoint
        {
            get { return textPoint; }
            set { textPoint = value; }
        }

        /// <summary>
        /// KnSizerButton的构造函数
        /// </summary>
        public KnSizerButton() { }

        /// <summary>
        /// Chooses the arrow colour in DrawOperateButton.
        /// </summary>
        private bool mouseEnter = false;
        public bool MouseEnter
        {
            get { return mouseEnter; }
            set { mouseEnter = value; }
        }

        private bool selected = false;
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// Hidden tabs are erased instead of drawn, and the arrows are hidden whenever the tabs
        /// fit.
        /// </summary>
        private bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// 判断一个点是否进入控件
        /// </summary>
        public bool VerfyEnter(Point p)
        {
            // The right and bottom edges count as inside, unlike Rectangle.Contains. For X 10 and
            // Width 60, x 70 matches, so two tabs placed with no gap both match on their shared
            // edge.
            if (p.X >= rect.X &&
                p.Y >= rect.Y &&
                p.X <= rect.X + rect.Width &&
                p.Y <= rect.Y + rect.Height)
            {
                return true;
            }
            return false;
        }
    }
}
