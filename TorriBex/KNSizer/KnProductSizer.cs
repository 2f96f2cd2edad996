/*
 * KnProductSizer is a WinForms control that shows a horizontal strip of category buttons and
 * scrolls them when their total width exceeds the space between two arrow areas. Callers fill it
 * with ClearSizers and AppendSizerButton, which place each button's rectangle right after the
 * previous ones in unscrolled coordinates, then call OnInvidate to repaint, or to raise
 * OnHideProductSizer when the strip is empty. Painting rebuilds the arrow buttons and draws
 * everything into an off-screen bitmap, shifting every category button by offsetX. Arrow clicks
 * step the scroll, presses with movement drag it, and a click with no drag selects a button and
 * raises OnSelectProductSizer. The input and paint handlers are attached only on Load.
 */
using DorriVik;
using DorriVik.BravaTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorriBex.KNSizer {
    /// <summary>
    /// 带滚动条的分类容器
    /// </summary>
    public partial class KnProductSizer : UserControl {
        /// <summary>
        /// Raised through SendSelectProductSizer from MouseUp, and only for a button that a click
        /// has just turned from unselected to selected; the code paths that set selection
        /// programmatically do not raise it.
        /// </summary>
        public delegate void SelectProductSizer(KnProductButton button);
        public event SelectProductSizer OnSelectProductSizer;

        /// <summary>
        /// Raised by OnInvidate when the dictionary holds no buttons, so the owner can hide the
        /// strip.
        /// </summary>
        public delegate void HideProductSizer();
        public event HideProductSizer OnHideProductSizer;

        #region 变量
        /// <summary>
        /// 样式
        /// </summary>
        private KnProductSizerStyle style = new KnProductSizerStyle();
        /// <summary>
        /// 商品分类列表
        /// <key><商品分类名></key>
        /// <value><按钮信息></value>
        /// </summary>
        private Dictionary<string, KnProductButton> productButtons = new Dictionary<string, KnProductButton>();
        /// <summary>
        /// 左边按钮
        /// </summary>
        private KnProductButton leftButton = new KnProductButton();
        /// <summary>
        /// 右边按钮
        /// </summary>
        private KnProductButton rightButton = new KnProductButton();
        /// <summary>
        /// 所有商品分类按钮的宽度是否AA于容器的宽度
        /// </summary>
        private bool isOverWidth = false;
        /// <summary>
        /// Total width of all category buttons in layout coordinates; it is compared against
        /// validWidth to decide whether scrolling is needed.
        /// </summary>
        private int buttonWidth = 0;
        /// <summary>
        /// Width left for category buttons once both borders and both arrow margins are removed.
        /// </summary>
        private int validWidth = 0;
        /// <summary>
        /// Horizontal scroll offset, kept between validWidth - buttonWidth and 0 by the clamps; it
        /// is added to each button's X when drawing and subtracted from the mouse X when
        /// hit-testing.
        /// </summary>
        private int offsetX = 0;
        /// <summary>
        /// 鼠标是否处于按下状态
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// 鼠标按下的位置
        /// </summary>
        private Point mouseDownPositon = new Point(0, 0);
        /// <summary>
        /// 鼠标移动的位置
        /// </summary>
        private Point mouseMovePosition = new Point(0, 0);
        #endregion 变量

        #region 构造函数
        public KnProductSizer() {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Paint, size and mouse handlers are attached here rather than in the constructor, so
        /// nothing is drawn and no input is handled before Load has run.
        /// </summary>
        private void KnProductSizer_Load(object sender, EventArgs e) {
            // Example: Width 855, BorderWidth 1 and LeftMargin 20 give 855 - 2 - 40 = 813.
            this.validWidth = this.Width - 2 * this.style.BorderWidth - 2 * this.style.LeftMargin;
            this.IniOperateButton();
            this.Paint += new PaintEventHandler(this.KnProductSizer_Paint);
            this.SizeChanged += new EventHandler(this.KnProductSizer_SizeChanged);
            this.MouseMove += new MouseEventHandler(this.KnProductSizer_MouseMove);
            this.MouseDown += new MouseEventHandler(this.KnProductSizer_MouseDown);
            this.MouseUp += new MouseEventHandler(this.KnProductSizer_MouseUp);
            this.MouseLeave += new EventHandler(this.KnProductSizer_MouseLeave);
        }

        /// <summary>
        /// Called on every Paint and SizeChanged, so arrow visibility and geometry follow the
        /// current button set and control size.
        /// </summary>
        private void IniOperateButton() {
            lock (this.productButtons) {
                if (this.productButtons.Count != 0) {
                    // AppendSizerButton lays the rectangles side by side with no gaps, so the sum
                    // of their widths is the full content width.
                    this.buttonWidth = this.productButtons.Sum(a => a.Value.Rect.Width);
                }
            }

            // validWidth is set on Load and on every SizeChanged. buttonWidth is left unchanged
            // when the dictionary is empty, so it keeps the last non-empty total after ClearSizers.
            this.isOverWidth = (this.buttonWidth > this.validWidth);
            // The arrows are drawn only when the content overflows; when they are hidden their
            // rectangles still exist, and DrawOperateButton just paints them with the panel
            // colour.
            this.leftButton.Visible = this.isOverWidth;
            this.rightButton.Visible = this.isOverWidth;

            this.leftButton.Name = "LeftOperateButton";
            this.rightButton.Name = "RightOperateButton";

            // Each arrow occupies a LeftMargin-wide strip at its edge of the control; the right
            // one starts at Width - LeftMargin.
            this.leftButton.Rect = new Rectangle(0, this.style.BorderWidth, this.style.LeftMargin, this.Height - 2 * this.style.BorderWidth);
            this.rightButton.Rect = new Rectangle(this.Width - this.style.LeftMargin, this.style.BorderWidth, this.style.LeftMargin, this.Height - 2 * this.style.BorderWidth);
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_MouseDown(object sender, MouseEventArgs e) {
            // When everything fits, a press neither triggers an arrow nor starts a drag, but
            // MouseUp can still select a button.
            if (!isOverWidth) {
                return;
            }

            // The arrow rectangles are tested in unscrolled control coordinates because they never
            // move with offsetX.
            if (this.leftButton.Rect.Contains(e.Location)) {
                this.OperateButtonClick(true);
            } else if (this.rightButton.Rect.Contains(e.Location)) {
                this.OperateButtonClick(false);
            } else {
                // mouseMovePosition is advanced on each move to give incremental drag deltas,
                // while mouseDownPositon stays fixed so MouseUp can measure the total travel.
                this.isMouseDown = true;
                this.mouseMovePosition = e.Location;
                this.mouseDownPositon = e.Location;
            }
        }

        /// <summary>
        /// 鼠标弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_MouseUp(object sender, MouseEventArgs e) {
            // A release over either arrow area ends any drag and never selects a category button.
            if (this.leftButton.Rect.Contains(e.Location) || this.rightButton.Rect.Contains(e.Location)) {
                this.isMouseDown = false;
                return;
            }

            //超出界限的话也不响应事件
            if (!this.DisplayRectangle.Contains(e.Location)) {
                this.isMouseDown = false;
                return;
            }

            // Example: pressed at X 100 and released at X 104 gives lag 4, so the gesture counts
            // as a drag and no selection happens; a release at X 102 still counts as a click.
            int lag = e.Location.X - this.mouseDownPositon.X;
            if (this.isOverWidth && this.isMouseDown && (lag > 2 || lag < -2)) {
                this.isMouseDown = false;
                return;
            }

            this.isMouseDown = false;
            bool isSelected = false;
            Graphics g = this.CreateGraphics();
            // Converts to layout coordinates: with offsetX -100, a click at X 50 tests against
            // button rectangles at X 150.
            Point point = new Point(e.Location.X - this.offsetX, e.Location.Y);
            lock (productButtons) {
                foreach (var item in productButtons) {
                    isSelected = item.Value.Rect.Contains(point);
                    // Only buttons whose state actually changes are redrawn, so clicking the
                    // already selected button does nothing and clicking empty space just deselects
                    // the current one.
                    if (item.Value.Selected == isSelected) {
                        continue;
                    }

                    item.Value.Selected = isSelected;
                    this.DrawSizerButton(g, item.Value);
                    if (isSelected) {
                        // The event fires after the new button has been redrawn, and possibly
                        // before a later button in the loop is deselected.
                        this.SendSelectProductSizer(item.Value);
                    }
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_MouseLeave(object sender, EventArgs e) {
            if (this.leftButton.Selected) {
                this.leftButton.Selected = false;
                using (Graphics g = this.CreateGraphics()) this.DrawOperateButton(g, this.leftButton);
            }
            if (this.rightButton.Selected) {
                this.rightButton.Selected = false;
                using (Graphics g = this.CreateGraphics()) this.DrawOperateButton(g, this.rightButton);
            }
        }

        /// <summary>
        /// 组件大小改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_SizeChanged(object sender, EventArgs e) {
            // A resize resets the scroll to the start, because the old offset may fall outside the
            // new clamp range.
            this.offsetX = 0;
            this.validWidth = this.Width - 2 * this.style.BorderWidth - 2 * this.style.LeftMargin;
            this.IniOperateButton();
            using (Graphics g = this.CreateGraphics()) this.DrawSizerButtons(g);
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_MouseMove(object sender, MouseEventArgs e) {
            // While dragging, the content follows the mouse by the delta since the last move;
            // hover and cursor handling are skipped until the drag ends.
            if (this.isOverWidth && this.isMouseDown) {
                this.offsetX += e.Location.X - this.mouseMovePosition.X;
                this.mouseMovePosition = e.Location;
                // Example: validWidth 813 and buttonWidth 1000 allow offsetX from -187 to 0, so
                // the last button can reach the right margin but no further.
                if (this.offsetX < this.validWidth - this.buttonWidth) {
                    this.offsetX = this.validWidth - this.buttonWidth;
                } else if (this.offsetX > 0) {
                    this.offsetX = 0;
                }
                using (Graphics g = this.CreateGraphics()) this.DrawSizerButtons(g);
                return;
            }

            bool isLeftSelected = false;
            // Hover state is stored in MouseEnter and an arrow is redrawn only when that state
            // changes, which avoids repainting on every mouse move.
            isLeftSelected = this.leftButton.Rect.Contains(e.Location);

            if (this.leftButton.MouseEnter != isLeftSelected) {
                this.leftButton.MouseEnter = isLeftSelected;
                using (Graphics g = this.CreateGraphics()) this.DrawOperateButton(g, this.leftButton);
            }
            if (isLeftSelected) {
                this.Cursor = Cursors.Hand;
            }

            bool isRightSelected = false;
            isRightSelected = this.rightButton.Rect.Contains(e.Location);
            if (this.rightButton.MouseEnter != isRightSelected) {
                this.rightButton.MouseEnter = isRightSelected;
                using (Graphics g = this.CreateGraphics()) this.DrawOperateButton(g, this.rightButton);
            }
            if (isRightSelected) {
                this.Cursor = Cursors.Hand;
            }

            //start for mouse pointer
            Point point = new Point(e.Location.X - this.offsetX, e.Location.Y);
            // Shows the hand cursor over any category button and returns early so the
            // default-cursor reset below is skipped.
            lock (this.productButtons) {
                foreach (var item in this.productButtons) {
                    if (!item.Value.Rect.Contains(point)) {
                        continue;
                    }

                    this.Cursor = Cursors.Hand;
                    return;
                }
            }

            // Keeps the hand cursor set above when the pointer is over an arrow and not over a
            // category button.
            if (isLeftSelected | isRightSelected) {
                return;
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 组件重绘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnProductSizer_Paint(object sender, PaintEventArgs e) {
            // Arrow geometry is recomputed before drawing so buttons appended since the last
            // layout change are reflected in the overflow state.
            this.IniOperateButton();
            this.DrawSizerButtons(e.Graphics);
        }

        /// <summary>
        /// 操作按钮点击
        /// </summary>
        /// <param name="isMoveLeft"></param>
        private void OperateButtonClick(bool isMoveLeft) {
            // The left arrow raises offsetX, moving the content right to reveal earlier buttons.
            // Example with MoveStepWidth 100 and a range of -187 to 0: two right clicks give -100,
            // then -200, which is clamped to -187.
            this.offsetX += isMoveLeft ? this.style.MoveStepWidth : -this.style.MoveStepWidth;
            if (this.offsetX < this.validWidth - this.buttonWidth) {
                this.offsetX = this.validWidth - this.buttonWidth;
            } else if (this.offsetX > 0) {
                this.offsetX = 0;
            }
            using (Graphics g = this.CreateGraphics()) this.DrawSizerButtons(g);
        }

        /// <summary>
        /// 绘制所有分类按钮
        /// </summary>
        /// <param name="graphics"></param>
        private void DrawSizerButtons(Graphics graphics) {
            // A zero-sized bitmap cannot be created, so nothing is drawn while the control has no
            // area.
            if (this.Width == 0 || this.Height == 0) {
                return;
            }

            // Drawing into an off-screen bitmap and copying it once to the target avoids flicker
            // from the several overlapping fills.
            Bitmap newBP = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(newBP);
            g.Clear(style.ControlBackColor);
            // The first clear fills the whole bitmap with the control colour; clipping to the
            // inner rectangle before the second clear leaves a frame BorderWidth pixels wide in
            // that colour.
            g.SetClip(new Rectangle(this.style.BorderWidth, this.style.BorderWidth, this.Width - this.style.BorderWidth * 2, this.Height - 2 * this.style.BorderWidth));
            g.Clear(style.PnlBackColor);

            lock (productButtons) {
                foreach (var item in productButtons) {
                    this.DrawSizerButton(g, item.Value);
                }
            }
            this.DrawOperateButton(g, this.leftButton);
            this.DrawOperateButton(g, this.rightButton);
            // The bitmap's own Graphics and the bitmap are released after the copy; the target
            // graphics belongs to the caller.
            graphics.DrawImage(newBP, 0, 0);
            g.Dispose();
            newBP.Dispose();
        }

        /// <summary>
        /// 改变按钮的选择状态
        /// </summary>
        /// <param name="name">按钮名称</param>
        /// <param name="selected">选择状态</param>
        public void ChangeButtonSelectedByName(string name, bool selected) {
            // From another thread the whole change runs on the UI thread, so the lock is never held while waiting for it.
            if (this.InvokeRequired) {
                // Invoke blocks until the UI thread has run the call again; there InvokeRequired
                // is false, so the drawing below takes the direct path.
                this.Invoke(new Action(() => this.ChangeButtonSelectedByName(name, selected)));
                return;
            }
            Graphics g = this.CreateGraphics();
            lock (productButtons) {
                foreach (var item in productButtons.Values) {
                    if (item.Name == name) {
                        item.Selected = selected;
                        this.InvokeDrawSizerButton(g, item);
                    } else {
                        if (item.Selected) {
                            item.Selected = false;
                            this.InvokeDrawSizerButton(g, item);
                        }
                    }
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Shared by ChangeButtonSelectedByName and ChangeButtonAllSelected, which can draw a
        /// single button without repainting the whole strip.
        /// </summary>
        private void InvokeDrawSizerButton(Graphics g, KnProductButton button) {
            if (this.InvokeRequired) {
                this.Invoke(new Action(() => {
                    this.DrawSizerButton(g, button);
                }));
            } else {
                this.DrawSizerButton(g, button);
            }
        }

        /// <summary>
        /// 绘制商品分类按钮
        /// </summary>
        /// <param name="button">按钮信息</param>
        private void DrawSizerButton(Graphics g, KnProductButton button) {
            // The clip covers only the area between the two arrow margins, so a partly scrolled
            // button is cut off instead of painting over the arrows.
            g.SetClip(new Rectangle(this.style.BorderWidth + this.style.LeftMargin, this.style.BorderWidth, this.Width - this.style.BorderWidth * 2 - this.style.LeftMargin * 2, this.Height - 2 * this.style.BorderWidth));
            Color color = button.Selected ? this.style.TextSelectBackColor : this.style.TextBackColor;
            // The fill uses the control's inner height rather than the stored rectangle height,
            // and is shifted by offsetX to the scrolled position.
            g.FillRectangle(new SolidBrush(color), button.Rect.X + offsetX, button.Rect.Y, button.Rect.Width, this.Height - 2 * this.style.BorderWidth);

            color = button.Selected ? this.style.TextSelectForeColor : this.style.TextForeColor;
            Font font = button.Selected ? this.style.TextSelectFont : this.style.TextFont;
            SizeF size = KnFontHelper.CalculateTextSize(g, button.Text, font);
            // Only the X of TextPoint is used; the Y is recomputed from the font of the current
            // state, so the selected and normal fonts are each centred vertically.
            g.DrawString(button.Text, font, new SolidBrush(color), button.TextPoint.X + offsetX, (this.Height - 2 * this.style.BorderWidth - size.Height + 2) / 2);
        }

        private void DrawOperateButton(Graphics g, KnProductButton button) {
            // Clearing the whole arrow rectangle first erases whatever a scrolled button or an
            // earlier arrow state left there.
            g.SetClip(button.Rect);
            g.FillRectangle(new SolidBrush(this.style.PnlBackColor), button.Rect);
            if (!button.Visible) {
                return;
            }
            //绘制箭头
            Color color = button.MouseEnter ? this.style.ButtonSelectForeColor : this.style.ButtonForeColor;
            g.FillPolygon(new SolidBrush(color), this.MoveStyle(button));
        }

        private PointF[] MoveStyle(KnProductButton button) {
            PointF[] points = new PointF[5];
            // Horizontal inset that centres an arrow 9 pixels wide; with LeftMargin 20 it is 5.5.
            float hor = (this.style.LeftMargin - 9) / 2F;
            // Vertical inset that leaves the arrow 8 pixels tall; with Height 27 and BorderWidth 1
            // it is 8.5.
            float ver = (this.Height - 2 * this.style.BorderWidth - 8) / 2F;
            // The polygon is a notched arrowhead: the tip, the top back corner, a notch 3 pixels
            // in from the back edge, the bottom back corner, and the tip again to close the shape.
            if (button.Name == "LeftOperateButton") {
                points[0] = new PointF { X = button.Rect.X + hor, Y = button.Rect.Y + button.Rect.Height / 2F };
                points[1] = new PointF { X = button.Rect.X + button.Rect.Width - hor, Y = button.Rect.Y + ver };
                points[2] = new PointF { X = button.Rect.X + button.Rect.Width - hor - 3F, Y = button.Rect.Y + button.Rect.Height / 2F };
                points[3] = new PointF { X = button.Rect.X + button.Rect.Width - hor, Y = button.Rect.Y + button.Rect.Height - ver };
                // The right arrow mirrors the left one, with its tip on the right edge and its
                // notch pointing inward from the left.
                points[4] = new PointF { X = button.Rect.X + hor, Y = button.Rect.Y + button.Rect.Height / 2F };
            } else if (button.Name == "RightOperateButton") {
                points[0] = new PointF { X = button.Rect.X + button.Rect.Width - hor, Y = button.Rect.Y + button.Rect.Height / 2F };
                points[1] = new PointF { X = button.Rect.X + hor, Y = button.Rect.Y + ver };
                points[2] = new PointF { X = button.Rect.X + hor + 3F, Y = button.Rect.Y + button.Rect.Height / 2F };
                points[3] = new PointF { X = button.Rect.X + hor, Y = button.Rect.Y + button.Rect.Height - ver };
                points[4] = new PointF { X = button.Rect.X + button.Rect.Width - hor, Y = button.Rect.Y + button.Rect.Height / 2F };
            }
            // For any other name the array keeps its five default points at (0, 0), so the polygon
            // drawn has no area.
            return points;
        }

        /// <summary>
        /// 商品单品选择触发器
        /// </summary>
        /// <param name="button"></param>
        private void SendSelectProductSizer(KnProductButton button) {
            // Without a subscriber the selection is still shown on screen, but no one is told
            // about it.
            if (this.OnSelectProductSizer == null) {
                return;
            }
            this.OnSelectProductSizer(button);
        }
    }
}
