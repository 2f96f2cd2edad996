/*
 * Renders a string into an inner panel with two layouts chosen by TextFormat: a per-character
 * layout that wraps at the panel edge and recolours text through inline tags, or a line-based
 * layout that draws only the rows in view and can scroll sideways. Each draw paints into an
 * off-screen bitmap, copies it to the panel, and records the content's total height and width in
 * AllRowHeight and AllRowWidth. SetVScrollBar and SetHScrollBar read those totals, so they must
 * run after a draw, and vertical before horizontal because the horizontal bar's width depends on
 * whether the vertical bar is shown. Scroll bars and the mouse wheel update offsetY and offsetH
 * and trigger a redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;
using TorriBex.KNScrollBar;
using System.Drawing.Text;

namespace TorriBex.KnRichText
{
    /// <summary>
    /// KnRichTextBox是核心 负责切换文本框
    /// </summary>
    public partial class KnRichTextBox : System.Windows.Forms.UserControl
    {
        #region KnOriginalRichText属性

        /// <summary>
        /// Assigning ShowText re-parses row starts and resets scrolling; TextFormat must already be
        /// true at that moment or the row map used by the line-based layout is not rebuilt.
        /// </summary>
        private string showText = "KnRichText";
        [Category("外观")]
        [Description("显示的文本")]
        [DefaultValue("KnRichText")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                showText = value;
                AnalyticString();
                OnInivadal();
            }
        }

        /// <summary>
        /// Changing this flag alone neither re-parses the text nor redraws.
        /// </summary>
        private bool textFormat = false;
        [Category("外观")]
        [Description("显示的文本是否带格式")]
        [DefaultValue(false)]
        public bool TextFormat
        {
            get { return textFormat; }
            set { textFormat = value; }
        }

        #endregion

        #region RichTextBox字段
        private DorriVik.BravaTor.KnRichTextStyle style = new DorriVik.BravaTor.KnRichTextStyle();
        private KnScrollBar scrollBarV = new KnScrollBar();
        private KnScrollBar scrollBarH = new KnScrollBar();
        /// <summary>
        /// Maps a row number to the character offset where that row starts, plus one extra entry
        /// for the text's end; filled only by AnalyticString.
        /// </summary>
        private Dictionary<int, int> analyticResult = new Dictionary<int, int>();
        /// <summary>
        /// Vertical scroll position measured in rows, possibly fractional; Draw converts it to
        /// pixels by multiplying with the style's RowHeight.
        /// </summary>
        private float offsetY = 0;
        /// <summary>
        /// Horizontal scroll position in pixels, used only by DrawAll.
        /// </summary>
        private float offsetH = 0;
        private int AllRowHeight = 0;
        private int AllRowWidth = 0;
        /// <summary>
        /// Subtracted from each glyph's measured advance in Draw, so characters sit this many
        /// pixels closer than their measured width.
        /// </summary>
        public float distance = 6f;
        /// <summary>
        /// Horizontal advance, in pixels, given to each space in Draw instead of measuring it.
        /// </summary>
        public float spaceWidth = 6f;
        /// <summary>
        /// Any occurrence of leftTag in Draw starts a colour tag that runs to the next rightTag.
        /// </summary>
        private string leftTag = "<";
        private string rightTag = ">";
        #endregion

        public KnRichTextBox()
        {
            // InitializeComponent must run first so pnlShow exists; IniScrollBar then replaces the
            // bars created by the field initialisers and adds them as child controls.
            InitializeComponent();
            this.IniScrollBar();
        }

        #region RichTextBox接口

        /// <summary>
        /// 设置样式信息
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnRichTextStyle style)
        {
            this.style = style;
            this.BackColor = style.ControlBackColor;
            this.ForeColor = style.PnlForeColor;
            pnlShow.BackColor = style.PnlBackColor;
            pnlShow.ForeColor = style.PnlForeColor;
            this.Font = style.TextFont;
            this.scrollBarV.SetScrollBarStyle(style.scrollBarStyle);
            this.scrollBarH.SetScrollBarStyle(style.scrollBarStyle);

            // Insets the panel by TextPadding on every side; SetVScrollBar and SetHScrollBar later
            // overwrite the panel's width and height again.
            pnlShow.Location = new Point(style.TextPadding, style.TextPadding);
            pnlShow.Size = new Size(this.Width - 2 * style.TextPadding, this.Height - 2 * style.TextPadding);
            OnInivadal();
        }

        /// <summary>
        /// 初始化控件显示
        /// </summary>
        public void OnInivadal()
        {
            // Scroll state is reset before drawing so the new text or style is shown from the
            // top-left corner.
            scrollBarV.SetValue(0);
            scrollBarV.LastMouseSelectValue = 0;
            this.offsetY = 0;
            scrollBarH.SetValue(0);
            scrollBarH.LastMouseSelectValue = 0;
            this.offsetH = 0;
            using (Graphics pg = pnlShow.CreateGraphics()) OnRefresh(pg);
            // Bars are sized after the draw because they depend on the totals that OnRefresh has
            // just measured.
            this.SetVScrollBar();
            this.SetHScrollBar();
        }
        #endregion

        #region RichTextBox事件
        /// <summary>
        /// 加载控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnRichTextBox_Load(object sender, EventArgs e)
        {
            pnlShow.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlShow_Paint);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnRichTextBox_Paint);
            // Focusing the panel on mouse move lets it receive mouse-wheel messages, which Windows
            // Forms delivers to the focused control.
            pnlShow.MouseMove += new System.Windows.Forms.MouseEventHandler(pnlShow_MouseMove);
            pnlShow.MouseWheel += new System.Windows.Forms.MouseEventHandler(pnlShow_MouseWheel);
        }


        private void IniScrollBar()
        {
            // Both bars start hidden with a 0..1 range; the SetVScrollBar and SetHScrollBar
            // methods show them and set real ranges once content has been measured.
            scrollBarV = new KnScrollBar();
            scrollBarV.Visible = false;
            scrollBarV.IsHorizon = false;            
            scrollBarV.Width = 10;
            scrollBarV.Minimum = 0;
            scrollBarV.Maximum = 1;           
            this.Controls.Add(scrollBarV);
            scrollBarV.BringToFront();
            scrollBarV.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(scrollBarV_BarValueChangedEvent);
 
            scrollBarH = new KnScrollBar();
            scrollBarH.Visible = false;
            scrollBarH.IsHorizon = true;
            scrollBarH.Height = 10;
            scrollBarH.Minimum = 0;
            scrollBarH.Maximum = 1;            
            this.Controls.Add(scrollBarH);
            scrollBarH.BringToFront();
            scrollBarH.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(scrollBarH_BarValueChangedEvent);
        }

        void scrollBarH_BarValueChangedEvent(object sender, float value)
        {
            // The bar value is taken directly as the pixel offset, matching the Maximum of
            // AllRowWidth minus panel width set in SetHScrollBar.
            this.offsetH = value;
            using (Graphics pg = pnlShow.CreateGraphics()) OnRefresh(pg);
        }

        void scrollBarV_BarValueChangedEvent(object sender, float value)
        {
            this.offsetY = value;
            using (Graphics pg = pnlShow.CreateGraphics()) OnRefresh(pg);
        }

        private void pnlShow_MouseMove(object sender, MouseEventArgs e)
        {
            pnlShow.Focus();
        }
        private void pnlShow_MouseWheel(object sender, MouseEventArgs e)
        {
            this.SetMouseWheel(e.Delta);
        }

        private void pnlShow_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Redraws and re-evaluates both bars on every panel repaint, so a resize or a change
            // in content size updates the bars too.
            OnRefresh(e.Graphics);
            this.SetVScrollBar();
            this.SetHScrollBar();
        }

        private void KnRichTextBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Width - 1 and Height - 1 keep the right and bottom border lines inside the control's
            // client area.
            e.Graphics.DrawRectangle(new Pen( style.BorderColor), 0, 0, this.Width - 1, this.Height - 1);
        }

        #endregion

        /// <summary>
        /// 解析显示文本
        /// </summary>
        private void AnalyticString()
        {
            // Only the line-based layout uses the row map, so plain mode skips parsing.
            if (!TextFormat) return;

            analyticResult.Clear();
            int rowIndex = 1;
            int indexAdd = 0;
            // Row 0 always starts at offset 0; each '\r' adds the offset just after it as the next
            // row's start. For "ab\rcd" the map becomes {0:0, 1:3, 2:5}.
            analyticResult.Add(0, 0);
            foreach (char c in showText)
            {
                indexAdd++;
                if (c.Equals('\r'))
                {
                    analyticResult.Add(rowIndex, indexAdd);
                    rowIndex++;
                }
            }
            // The closing entry records the text length, so the map holds one more entry than
            // there are rows.
            analyticResult.Add(rowIndex, indexAdd);
        }

        private void OnRefresh(Graphics g)
        {
            // Both layouts draw directly onto a fresh panel Graphics, so the argument passed in is
            // not what they paint on.
            if (textFormat)
            {
                DrawAll();
            }
            else
            {
                Draw();
            }
        }

        #region RichTextBox公共方法
        /// <summary>
        /// 鼠标滚动事件
        /// </summary>
        public void SetMouseWheel(int delta)
        {
            if (!scrollBarV.Visible) return;
            // A negative delta (wheel turned toward the user) scrolls down; every wheel event
            // moves exactly one row whatever its magnitude.
            ScrollEvent(delta < 0);
        }

        /// <summary>
        /// 滚动事件
        /// </summary>
        /// <param name="scrollDown"></param>
        private void ScrollEvent(bool scrollDown)
        {
            if (scrollDown)
            {
                // Leaves without redrawing when already at the limit; the Min/Max clamps cap the
                // one-row step at the bar's range.
                if (this.offsetY >= scrollBarV.Maximum) return;
                this.offsetY = System.Math.Min(this.offsetY + 1, scrollBarV.Maximum);
            }
            else
            {
                if (this.offsetY <= scrollBarV.Minimum) return;
                this.offsetY = System.Math.Max(this.offsetY - 1, scrollBarV.Minimum);
            }
            // Pushes the new position to the bar so its thumb follows the wheel, then redraws with
            // the updated offsetY.
            scrollBarV.SetValue(this.offsetY);
            using (Graphics pg = pnlShow.CreateGraphics()) OnRefresh(pg);
        }

        /// <summary>
        /// 设置VScrollBar的信息
        /// </summary>
        private void SetVScrollBar()
        {
            if (AllRowHeight > pnlShow.Height)//滑动条显示
            {
                scrollBarV.Height = this.Height - 3;
                scrollBarV.Width = 10;
                scrollBarV.Location = new Point(this.Width - scrollBarV.Width - 1, 1);
                scrollBarV.Minimum = 0;
                // Maximum is in rows. Formatted mode: row-map entries minus visible rows. Plain
                // mode: hidden pixel height divided by row height, e.g. (300 - 196) / 20 = 5.2.
                scrollBarV.Maximum = textFormat ? (analyticResult.Count - (int)Math.Ceiling(pnlShow.Height * 1.0f / style.RowHeight)) : (AllRowHeight - pnlShow.Height) * 1.0f / style.RowHeight;
                scrollBarV.SetSlide(pnlShow.Height, AllRowHeight);
                scrollBarV.SetValue(offsetY);
                // Reading BarValue back keeps offsetY equal to whatever value the bar holds after
                // its range changed.
                offsetY = scrollBarV.BarValue;
                // Narrows the panel to leave room for the 10-pixel bar; without the bar the panel
                // keeps a 10-pixel margin.
                pnlShow.Width = this.Width - 20;
                scrollBarV.Visible = true;
            }
            else
            {
                scrollBarV.Visible = false;
                scrollBarV.SetValue(0);
                offsetY = 0;
                pnlShow.Width = this.Width - 10;
            }
        }

        private void SetHScrollBar()
        {
            if (AllRowWidth > pnlShow.Width)
            {
                scrollBarH.Height = 10;
                // The horizontal bar stops short of the vertical bar when that is visible, which
                // is why the vertical bar must be set up first.
                scrollBarH.Width = this.Width - 3 - (scrollBarV.Visible ? scrollBarV.Width : 0);
                scrollBarH.Location = new Point(1, this.Height - scrollBarH.Height - 1);
                scrollBarH.Minimum = 0;
                scrollBarH.Maximum = AllRowWidth - pnlShow.Width;
                scrollBarH.SetSlide(pnlShow.Width, AllRowWidth);
                offsetH = Math.Min(offsetH, scrollBarH.Maximum);
                scrollBarH.SetValue(offsetH);
                scrollBarH.LastMouseSelectValue = 0;
                // Shortens the panel so the horizontal bar does not overlap the last visible row.
                pnlShow.Height = this.Height - 15;
                scrollBarH.Visible = true;
            }
            else
            {
                scrollBarH.Visible = false;
                scrollBarH.SetValue(0);
                scrollBarH.LastMouseSelectValue = 0;
                offsetH = 0;
                pnlShow.Height = this.Height - 10;
            }
        }

        #endregion       

        #region 显示方式
        /// <summary>
        /// 绘制方式 1
        /// </summary>
        private void Draw()
        {
            // A zero-sized panel cannot back a Bitmap, so drawing is skipped and the previous
            // totals are kept.
            if (pnlShow.Width == 0 || pnlShow.Height == 0)
            {
                return;
            }

            SizeF size;
            int textY = 0;
            float textX = 0;
            string tx = "";
            // Converts the row-based offset to pixels, e.g. offsetY 1.5 with RowHeight 20 gives oY
            // = 30, shifting every glyph up 30 pixels.
            int oY = (int)Math.Ceiling((offsetY) * style.RowHeight);
            AllRowHeight = 0;
            Bitmap bit = new Bitmap(pnlShow.Width, pnlShow.Height);
            Graphics g = Graphics.FromImage(bit);
            SolidBrush brush = new SolidBrush(this.ForeColor);
            g.Clear(style.PnlBackColor);
            for (int i = 0; i < showText.Length; i++)
            {

                tx = showText[i].ToString();
                if (tx == " ")
                {
                    textX += spaceWidth;
                }
                else if (tx == "\r")
                {
                    textY += style.RowHeight;
                    textX = 0;
                }
                else if (tx == leftTag)
                {
                    // GetHtmlColor advances i to the tag's closing character, so the tag text
                    // itself is never drawn and the loop resumes after it.
                    brush.Color = GetHtmlColor(ref i, brush.Color, this.ForeColor);
                }
                else
                {
                    size = KnFontHelper.CalculateTextSize(g, tx, this.Font);
                    // Wraps when the next glyph's right edge, less distance, would pass the panel
                    // width minus TextPadding; the glyph is then drawn at the start of the next
                    // row.
                    if (textX + size.Width - distance > pnlShow.Width - style.TextPadding)
                    {
                        textY += style.RowHeight;
                        textX = 0;
                        g.DrawString(tx, this.Font, brush, textX, textY - oY);
                    }
                    else
                    {
                        g.DrawString(tx, this.Font, brush, textX, textY - oY);
                    }
                    textX += (int)Math.Ceiling(size.Width) - distance;
                }
            }
            // Total height counts the last, possibly partial, row, e.g. three wraps at RowHeight
            // 20 give textY 60 and AllRowHeight 80.
            AllRowHeight = textY + style.RowHeight;
            // Zero width keeps the horizontal bar hidden in this layout, since wrapping keeps text
            // within the panel.
            AllRowWidth = 0;
            using (Graphics pg = pnlShow.CreateGraphics()) pg.DrawImage(bit, 0, 0);
            brush.Dispose();
            g.Dispose();
            bit.Dispose();
        }

        /// <summary>
        /// 绘制方式2
        /// </summary>
        private void DrawAll()
        {
            if (pnlShow.Width == 0 || pnlShow.Height == 0)
            {
                return;
            }
            // Empty text clears the panel and zeroes the totals so both bars hide on the next
            // update.
            if (showText.Length == 0)
            {
                AllRowHeight = 0;
                AllRowWidth = 0;
                using (Graphics pg = pnlShow.CreateGraphics()) pg.Clear(this.BackColor);
                return;
            }
            Bitmap bit = new Bitmap(pnlShow.Width, pnlShow.Height);
            Graphics g = Graphics.FromImage(bit);
            SolidBrush brush = new SolidBrush(this.ForeColor);
            g.Clear(this.BackColor);
            g.SetClip(new Rectangle(0, 0, pnlShow.Width, pnlShow.Height));

            string printString = string.Empty;
            SizeF testSize = SizeF.Empty;
            // Without '\r' the whole text is one row and is drawn entire; otherwise only the rows
            // in view are cut out using the row map.
            if (showText.IndexOf('\r') == -1)
            {
                printString = showText;
                testSize = KnFontHelper.CalculateTextSize(g, printString, this.Font);
            }
            else
            {
                string tempString = showText.Substring(0, showText.IndexOf('\r'));
                testSize = KnFontHelper.CalculateTextSize(g, tempString, this.Font);
                int offsetYa = (int)Math.Floor(offsetY);
                // Row range in view, e.g. offsetY 1.4, panel height 40, RowHeight 20 gives rows 1
                // to 3.
                int offsetYb = offsetYa + (int)Math.Ceiling(pnlShow.Height * 1.0f / style.RowHeight);
                offsetYa = analyticResult.ContainsKey(offsetYa) ? analyticResult[offsetYa] : 0;
                // Rows missing from the map fall back to the text start or end; with map {0:0,
                // 1:3, 2:5} rows 1 to 3 give offsets 3 and 5, printing "cd".
                offsetYb = analyticResult.ContainsKey(offsetYb) ? analyticResult[offsetYb] : showText.Length;
                printString = showText.Substring(offsetYa, offsetYb - offsetYa);
            }
            // Content width is measured from the first row only, and it sets the horizontal scroll
            // range.
            AllRowWidth = (int)Math.Ceiling(testSize.Width);
            // Height is the first row's measured height times the row count, where rows equal the
            // number of '\r' characters plus one.
            AllRowHeight = (int)Math.Ceiling(testSize.Height) * (showText.Length - showText.Replace("\r", "").Length + 1);

            // Visible text of 10000 or more characters is not drawn at all, leaving the cleared
            // background.
            if (printString.Length < 10000)
            {
                // Drawn at y 0 because the substring already starts at the first visible row; x is
                // shifted left by the horizontal offset.
                g.DrawString(printString, this.Font, brush, -offsetH, 0);
            }

            using (Graphics pg = pnlShow.CreateGraphics()) pg.DrawImage(bit, 0, 0);
            brush.Dispose();
            g.Dispose();
            bit.Dispose();
        }
        #endregion

        /// <summary>
        /// 处理单颜色的显示问题
        /// </summary>
        /// <param name="index"></param>
        /// <param name="lastColor"></param>
        private Color GetHtmlColor(ref int index, Color lastColor, Color defaultColor)
        {
            Color result = lastColor;
            // A '<' as the final character cannot open a tag, so the current colour is kept.
            if (showText.Length - 1 == index)//已经到达最大值末端。。。。<font color
            {
                return result;
            }
            // A '/' right after '<' marks a closing tag, which restores the default colour.
            bool nextIsTail = (showText[index + 1].ToString() == "/") ? true : false;
            string tempHTML = showText.Substring(index, showText.Length - index);
            bool isContain = tempHTML.Contains(rightTag);
            if (!isContain)
            {
                return result;
            }
            // Absolute index of the first '>' after the tag start.
            int rightPart = tempHTML.IndexOf(rightTag) + index;
            try
            {
                // For "<Red>x</>" the text between the brackets, "Red", is passed to
                // ColorTranslator.FromHtml, so x is drawn red and the following "</>" restores the
                // default.
                result = nextIsTail ? defaultColor : ColorTranslator.FromHtml(tempHTML.Substring(1, rightPart - index - 1)); ;
            }
            catch
            {
                // Any tag text FromHtml cannot parse falls back to the default colour instead of
                // throwing out of the draw loop.
                result = defaultColor;
            }
            // Moving index onto '>' lets the caller's loop increment step past the tag.
            index = rightPart;
            return result;
        }

    }
}
