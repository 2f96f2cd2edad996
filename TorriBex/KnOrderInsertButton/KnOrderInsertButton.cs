/*
 * Draws a custom order button for the buy, sell or close side, optionally with a price above a
 * divider and the button name below it. Each pass is drawn into an off-screen bitmap and then
 * copied to the screen in one step. Paint and the mouse hover handlers trigger that drawing.
 * SetPrice and SetText also trigger it, and both call it on the UI thread through
 * InvokeDrawButton. The hover flag and the chosen style pick the colors. Tick must be set before
 * SetPrice(double) so that the price is formatted with the matching decimal pattern.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;

namespace TorriBex.KnOrderInsertButton
{
    /// <summary>
    /// 报单面板中买卖按钮的重绘
    /// </summary>
    public partial class KnOrderInsertButton : UserControl
    {
        /// <summary>
        /// 报单面板中买卖按钮无参构造
        /// </summary>
        public KnOrderInsertButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public KNTDirection direction;

        private KnOrderInsertButtonStyle orderInsertButtonStyle = new KnOrderInsertButtonStyle();
        private String stringFormat = "0";
        private double tick = 1;
        private String priceText = "0";
        private String buttonText = "Name";
        private bool buttonWithPrice = true;
        private EnumButtonStyle buttonStyle = EnumButtonStyle.Buy;
        private bool isMouseIn = false;

        /// <summary>
        /// 有效标识
        /// </summary>
        public bool validFlag = false;

        /// <summary>
        /// Paint and the mouse handlers are attached here, not in the constructor, so the custom
        /// drawing and the hover effect only start once the control has loaded.
        /// </summary>
        private void KnOrderInsertButton_Load(object sender, EventArgs e)
        {
            this.Paint += new PaintEventHandler(KnOrderInsertButton_Paint);
            this.MouseEnter += KnOrderInsertButton_MouseEnter;
            this.MouseLeave += KnOrderInsertButton_MouseLeave;
        }

        /// <summary>
        /// 设置买卖按钮风格
        /// </summary>
        /// <param name="style">买卖按钮风格</param>
        public void SetStyle(KnOrderInsertButtonStyle style)
        {
            orderInsertButtonStyle = style;
            // Invalidate only queues a Paint, so the new colors and fonts appear on the next paint
            // cycle.
            Invalidate();
        }

        /// <summary>
        /// 对外暴露的最小变动价位
        /// </summary>
        public double Tick
        {
            get { return tick; }
            set
            {
                tick = value;
                // Recomputes the price format string. Prices already shown keep their old text
                // until SetPrice is called again.
                stringFormat = KnFuncHelp.GetPriceFormat(tick);
            }
        }

        /// <summary>
        /// 对外暴露的价格设置接口
        /// </summary>
        public string PriceText
        {
            get { return priceText; }
            // Stores the text without redrawing; use SetPrice(string) to show the new value at
            // once.
            set { priceText = value; }
        }

        /// <summary>
        /// 设置买卖按钮价位
        /// </summary>
        /// <param name="price"></param>
        public void SetPrice(string price)
        {
            PriceText = price;
            using (var screen = CreateGraphics())
                InvokeDrawButton(screen);
        }
        /// <summary>
        /// 设置买卖按钮价位
        /// </summary>
        /// <param name="price"></param>
        public void SetPrice(double price)
        {
            // An invalid price is shown as zero in the current format. With the default format
            // "0", a price of 3.7 is shown as "4".
            priceText = KnFuncHelp.CheckDataValidity(price) ? price.ToString(stringFormat) : 0.ToString(stringFormat);
            using (var screen = CreateGraphics())
                InvokeDrawButton(screen);
        }
        /// <summary>
        /// 代码级设置按钮显示内容
        /// </summary>
        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; }
        }

        /// <summary>
        /// 代码级设置按钮显示内容
        /// </summary>
        /// <param name="name"></param>
        public void SetText(string name)
        {
            ButtonText = name;
            using (var screen = CreateGraphics())
                InvokeDrawButton(screen);
        }

        /// <summary>
        /// 代码级设置按钮是否显示价格标签
        /// </summary>
        public bool ButtonWithPrice
        {
            get { return buttonWithPrice; }
            set { buttonWithPrice = value; }
        }
        /// <summary>
        /// 按钮样式，买卖方面差异
        /// </summary>
        public EnumButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set { buttonStyle = value; }
        }

        /// <summary>
        /// 代码级设置按钮显示类型
        /// </summary>
        /// <param name="style">按钮类型</param>
        public void SetButtonStyle(EnumButtonStyle style)
        {
            // Only stores the style and does not redraw. The new colors appear at the next paint,
            // mouse enter or leave, or SetPrice or SetText call.
            this.ButtonStyle = style;
        }

        private void KnOrderInsertButton_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            // Clearing the hover flag makes the next draw use the normal background colors instead
            // of the mouse-over ones.
            isMouseIn = false;
            using (var screen = CreateGraphics())
                InvokeDrawButton(screen);
        }

        private void KnOrderInsertButton_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
            isMouseIn = true;
            using (var screen = CreateGraphics())
                InvokeDrawButton(screen);
        }

        private void KnOrderInsertButton_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawButton(e.Graphics);
        }

        public void InvokeDrawButton(Graphics graphics)
        {
            // Invoke runs the drawing on the control's UI thread and waits for it to finish, so a
            // price update from another thread blocks until it is painted.
            if (this.InvokeRequired)
                this.Invoke(new Action(() => DrawButton(graphics)));
            else
                DrawButton(graphics);
        }

        public void DrawButton(Graphics graphics)
        {
            // A Bitmap cannot have zero width or height, so a collapsed control skips drawing
            // entirely.
            if(this.Width==0|| this.Height==0)
                return;

            int intMargin = 15;
            SizeF textSize;
            var backImage = new Bitmap(this.Width, this.Height);
            var g = Graphics.FromImage(backImage);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // Clearing to the control's BackColor first makes the corners outside the rounded
            // shape show that color.
            g.Clear(this.BackColor);

            Color backColor = orderInsertButtonStyle.ButtonBuyBackColor;
            // Three checks in a row choose the background. A Buy, Sell or Close style picks its
            // normal or mouse-over color depending on isMouseIn. Any other style value keeps the
            // plain buy color set just above.
            backColor = ButtonStyle == EnumButtonStyle.Buy ?
                (isMouseIn ? orderInsertButtonStyle.ButtonBuyMouseBackColor :
                orderInsertButtonStyle.ButtonBuyBackColor) : backColor;
            backColor = ButtonStyle == EnumButtonStyle.Sell ?
                (isMouseIn ? orderInsertButtonStyle.ButtonSellMouseBackColor : 
                orderInsertButtonStyle.ButtonSellBackColor) : backColor;
            backColor = ButtonStyle == EnumButtonStyle.Close ?
                (isMouseIn ? orderInsertButtonStyle.ButtonStatusMouseBackColor : 
                orderInsertButtonStyle.ButtonStatusBackColor) : backColor;

            // Fills a rounded shape that covers the whole control. The shape comes from
            // KNDrawLibrary with a corner parameter of 2.
            g.FillPolygon(new SolidBrush(backColor),
                KNDrawLibrary.GetRoundedRectangle(new RectangleF(new Point(0, 0), this.Size), 2));
            if (buttonWithPrice)
            {
                Color lineUpColor, lineDownColor;
                if (ButtonStyle == EnumButtonStyle.Buy)
                {
                    lineUpColor = orderInsertButtonStyle.BuyButtonLineColorUp;
                    lineDownColor = orderInsertButtonStyle.BuyButtonLineColorDown;
                }
                else if (ButtonStyle == EnumButtonStyle.Sell)
                {
                    lineUpColor = orderInsertButtonStyle.SellButtonLineColorUp;
                    lineDownColor = orderInsertButtonStyle.SellButtonLineColorDown;
                }
                else
                {
                    lineUpColor = orderInsertButtonStyle.CloseButtonLineColorUp;
                    lineDownColor = orderInsertButtonStyle.CloseButtonLineColorDown;
                }


                // The two-pixel divider sits just above and at the vertical center, inset 15
                // pixels from each side. For the default 206x109 size, the lines run from x 15 to
                // 191 at y 53.5 and 54.5.
                g.DrawLine(new Pen(lineUpColor), intMargin, Height / 2f - 1, Width - intMargin, Height / 2f - 1);
                g.DrawLine(new Pen(lineDownColor), intMargin, Height / 2f, Width - intMargin, Height / 2f);

                textSize = KnFontHelper.CalculateTextSize(g, PriceText, orderInsertButtonStyle.PriceFont);
                g.DrawString(PriceText, orderInsertButtonStyle.PriceFont, new SolidBrush(orderInsertButtonStyle.ButtonPriceForeColor),
                    (Width - textSize.Width) / 2, (Height / 2f - textSize.Height + 4) / 2 - 1);
                textSize = KnFontHelper.CalculateTextSize(g, ButtonText, orderInsertButtonStyle.NameFont);
                g.DrawString(ButtonText, orderInsertButtonStyle.NameFont, new SolidBrush(orderInsertButtonStyle.ButtonTextForeColor),
                    (Width - textSize.Width) / 2, Height / 2f + (Height / 2f - textSize.Height) / 2 - 1);
            }
           else
            {
                textSize = KnFontHelper.CalculateTextSize(g, ButtonText, orderInsertButtonStyle.NoPriceNameFont);
                // Without a price, the name uses its own font and is centered in the whole
                // control.
                g.DrawString(ButtonText, orderInsertButtonStyle.NoPriceNameFont,
                    new SolidBrush(orderInsertButtonStyle.ButtonTextForeColor), (Width - textSize.Width) / 2, (Height - textSize.Height) / 2);

            }
            // Copying the finished bitmap in one DrawImage call means the screen only ever shows
            // complete frames, never a half-drawn button.
            using (var screen = CreateGraphics())
                screen.DrawImage(backImage, 0, 0);
            // The bitmap and its Graphics are released only after the copy, because the copy reads
            // from them.
            g.Dispose();
            backImage.Dispose();
        }
    }
}
