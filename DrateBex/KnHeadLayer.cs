/*
 * Draws the panel's header strip. UpdateInstrument builds the caption from the instrument's
 * product name and id, and Draw writes that caption at the style's text location, then draws a
 * split line under the header.
 */
using ElteRio;
using System.Drawing;

namespace DrateBex
{
    public class KnHeadLayer : KnLayer
    {
        #region 公共方法
        public override void UpdateInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        {
            // A Dominant (main continuous) instrument gets "主" after the product name, e.g. product "X", id "X01"
            // gives "X主(X01)".
            if (instrument.fieldType == KNInstrumentFieldType.Dominant)
            {
                textValue = string.Format("{0}({1})", instrument.szProductName + "主", instrument.szInstrumentID);
            }
            else
            {
                textValue = string.Format("{0}({1})", instrument.szProductName, instrument.szInstrumentID);
            }
        }

        /// <summary>
        /// Changes only the width; X, Y and Height keep their values.
        /// </summary>
        public override void SetWidth(int width)
        {
            rectangle.Width = width;
        }

        public override void SetRectangle(Rectangle _rect)
        {
            rectangle = _rect;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// The split line is drawn at y = rectangle.Height, from x = rectangle.X to x =
        /// rectangle.Width.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            graphics.DrawString(textValue, style.headStyle.TextFont, style.headStyle.textFontBrush, style.headStyle.TextLocation);

            // 画Head和Body的线
            graphics.DrawLine(style.headStyle.splitLinePen, new Point(rectangle.X, rectangle.Height), new Point(rectangle.Width, rectangle.Height));
        }

        /// <summary>
        /// Stays empty until UpdateInstrument runs, so earlier draws show no caption.
        /// </summary>
        public string textValue = string.Empty;
        #endregion
    }
}
