/*
 * Represents one label-and-value cell. GetWidth reports a width clamped to 130–250 pixels but does
 * not change Rect, so Draw paints within whatever Rect already holds. The constructor copies the
 * label color and both fonts from the style and keeps the style for the data brushes and the
 * divider colors.
 */
using System;
using System.Drawing;

namespace KNFundDetail
{
    public class KnFunds
    {
        /// <summary>
        /// Draw clips to and clears this area, so the default 1×1 rectangle shows almost nothing.
        /// </summary>
        public Rectangle Rect = new Rectangle(0, 0, 1, 1);
        public string FundFieldName = "";

        public string FundTypeName = "";
        public Color TypeNameColor = Color.FromArgb(0, 0, 0);
        public Font TypeNameFont = null;

        public string FundData = "";
        public Color FundDataColor = Color.FromArgb(0, 0, 0);
        public Font FundDataFont = null;

        /// <summary>
        /// When true, Draw converts FundData to a double and compares it with zero, so FundData
        /// must then hold numeric text.
        /// </summary>
        public bool FundDataEnableUL = false;
        public bool DrawSplit = true;

        DorriVik.BravaTor.KnFundDetailStyle fundStyle = new DorriVik.BravaTor.KnFundDetailStyle();
        public bool IsMouseIn = false;

        public KnFunds(DorriVik.BravaTor.KnFundDetailStyle style)
        {
            this.TypeNameColor = style.PnlForeColor;
            this.TypeNameFont = style.TypeNameFont;
            this.FundDataFont = style.FundsDataFont;
            this.fundStyle = style;
        }

        public int GetWidth(Graphics g)
        {
            int width = 0;

            SizeF sz = g.MeasureString(FundTypeName, this.TypeNameFont);
            // Each text width is truncated separately; for example, a 40.7-pixel label and
            // 50.2-pixel data give 2+40+50+20 = 112, which is raised to 130.
            width += 2 + (int)sz.Width;

            sz = g.MeasureString(FundData, this.FundDataFont);
            width += (int)sz.Width;

            width += 20;
            if (width < 130)
                width = 130;

            if (width > 250)
                width = 250;
            return width;
        }

        public void Draw(Graphics g, Color backColor)
        {
            g.SetClip(this.Rect);
            g.Clear(backColor);

            // The label is measured so that the value starts right after it.
            SizeF sz = g.MeasureString(FundTypeName, TypeNameFont);
            g.DrawString(FundTypeName, this.TypeNameFont, new SolidBrush(TypeNameColor), 2 + this.Rect.X, 3 + this.Rect.Y);

            Brush brush = new SolidBrush(fundStyle.DefaultDataColor);
            if (this.FundDataEnableUL)
            {
                brush = this.fundStyle.GetULBrush(DorriVik.KnFuncHelp.CompareDouble(Convert.ToDouble(FundData), 0));
            }
            // The value is drawn one pixel below Rect's top, two pixels above the label.
            g.DrawString(FundData, this.FundDataFont, brush, 2 + sz.Width + this.Rect.X, 3 + this.Rect.Y - 2);
            if (!DrawSplit)
            {
                return;
            }
            // Two adjacent 18-pixel vertical lines, 15 and 14 pixels in from the right edge, form
            // a two-tone divider.
            g.DrawLine(new Pen(fundStyle.DivisionLeftColor), new Point(this.Rect.X + this.Rect.Width - 15, this.Rect.Y), new Point(this.Rect.X + this.Rect.Width-15, this.Rect.Y+18));
            g.DrawLine(new Pen(fundStyle.DivisionRightColor), new Point(this.Rect.X + this.Rect.Width - 14, this.Rect.Y), new Point(this.Rect.X + this.Rect.Width-14, this.Rect.Y+18));
        }


    }
}
