/*
 * Draws one header row for a tick chart from left to right: the instrument caption, the update
 * time, and then a caption and value for the last, open, high, low and previous settlement prices.
 * Callers set the area with SetRectange and the instrument and market snapshot with SetInstrument,
 * may refresh prices with SetMarketData, and then call ExecuteDraw. A cursor X moves right by each
 * measured text width, with 10 extra pixels after each full item. Only the rectangle's X and Y are
 * read, so nothing stops text from running past its right edge.
 */
using System;
using ElteRio;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;

namespace KNTickMap
{
    public class KnTickTitleHeadLayer
    {
        /// <summary>
        /// Starts as a new instance so that ExecuteDraw has an object to read before SetInstrument
        /// or SetMarketData runs.
        /// </summary>
        private KNDtSrvMarketDataField dataField = new KNDtSrvMarketDataField();
        private KNInstrumentField instrumentField = new KNInstrumentField();
        private Rectangle rectangle;
        /// <summary>
        /// Number format used for every price value; until SetInstrument replaces it, "0" rounds
        /// prices to whole numbers, e.g. 3521.4 prints as "3521".
        /// </summary>
        private string format = "0";

        // 构造函数
        public KnTickTitleHeadLayer()
        {
        }
        // 设置绘制区域
        public void SetRectange(Rectangle tempRect)
        {
            this.rectangle = tempRect;
        }
        // 设置绘制的合约
        public void SetInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        {
            instrumentField = instrument;
            dataField = market;
            // The format is recomputed from the new instrument's price tick, so switching
            // instruments also changes how its prices are printed.
            format = KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick);
        }
        public void SetMarketData(KNDtSrvMarketDataField field)
        {
            // Replaces only the market snapshot and keeps the instrument and format, so it suits
            // updates for the instrument already set.
            dataField = field;
        }

        // 绘制实现
        public void ExecuteDraw(Graphics graphics, KnTickStyle tickStyle)
        {
            KnTickTitleStyle style = tickStyle.titleStyle;

            // 计算属性描述的绘制坐标并绘制合约名称
            string info = "";
            // Dominant instruments get "主" appended to the product name, e.g. name "AB" and ID
            // "AB01" give "AB主(AB01)"; all others give "AB(AB01)".
            if(instrumentField.fieldType == KNInstrumentFieldType.Dominant)
                info = string.Format("{0}({1})", instrumentField.szProductName + "主", instrumentField.szInstrumentID);
            else
                info = string.Format("{0}({1})", instrumentField.szProductName, instrumentField.szInstrumentID);
            // Integer point; Y never changes after this, so every item shares one top line and is
            // only shifted down by its own TextGap or ValueGap.
            Point curPoint = new Point(rectangle.X, rectangle.Y);
            SizeF textValueSize = graphics.MeasureString(info, style.capInstrument.TextFont);
            graphics.DrawString(info, style.capInstrument.TextFont, style.capInstrument.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capInstrument.TextGap));
            // The width is truncated to int before adding the 10-pixel gap, so a width of 84.7
            // moves X by 94.
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;
            
            // 计算属性描述的绘制坐标并绘制更新时间
            info = KnTimeHelper.StampToDateTime(dataField.szUpdateTime).ToLongTimeString().ToString();
            textValueSize = graphics.MeasureString(info, style.capUpdateTime.TextFont);
            graphics.DrawString(info, style.capUpdateTime.TextFont, style.capUpdateTime.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capUpdateTime.TextGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;

            // 计算属性描述的绘制坐标并绘制最新价
            textValueSize = graphics.MeasureString(style.capLastPrice.Text, style.capLastPrice.TextFont);
            graphics.DrawString(style.capLastPrice.Text, style.capLastPrice.TextFont, style.capLastPrice.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capLastPrice.TextGap));
            // No gap is added here, so each value is drawn right against its caption.
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制最新价
            Brush brush = tickStyle.GetULBrush(CompareResult.EQUALITY);
            String priceString = dataField.nLastPrice.ToString(format);
            if (KnFuncHelp.CheckDataValidity(dataField.nLastPrice))
            {
                // A valid price is colored by how it compares with the previous settlement price,
                // so the value's color follows that comparison.
                brush = tickStyle.GetULBrush(KnFuncHelp.CompareDouble(dataField.nLastPrice, dataField.nPreSettlementPrice));
            }
            else
            {
                // Invalid prices print as "--" whatever the format, so the next item moves by the
                // width of "--" instead.
                priceString = "--";
            }
            textValueSize = graphics.MeasureString(priceString, style.capLastPrice.TextFont);
            graphics.DrawString(priceString, style.capLastPrice.ValueFont, brush, 
                new PointF(curPoint.X, curPoint.Y + style.capLastPrice.ValueGap));
            // The value's measured width plus 10 pixels positions the next caption, so longer
            // prices push all later items right.
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;
            
            // 计算属性描述的绘制坐标并绘制今开价
            textValueSize = graphics.MeasureString(style.capOpenPrice.Text, style.capOpenPrice.TextFont);
            graphics.DrawString(style.capOpenPrice.Text, style.capOpenPrice.TextFont, style.capOpenPrice.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capOpenPrice.TextGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制今开价
            brush = tickStyle.GetULBrush(CompareResult.EQUALITY);
            priceString = dataField.nOpenPrice.ToString(format);
            // Open price follows the same pattern as the last price: a neutral brush by default,
            // and a comparison with previous settlement when valid.
            if (KnFuncHelp.CheckDataValidity(dataField.nOpenPrice))
            {
                brush = tickStyle.GetULBrush(KnFuncHelp.CompareDouble(dataField.nOpenPrice, dataField.nPreSettlementPrice));
            }
            else
            {
                priceString = "--";
            }
            textValueSize = graphics.MeasureString(priceString, style.capOpenPrice.TextFont);
            graphics.DrawString(priceString, style.capOpenPrice.ValueFont, brush,
                new PointF(curPoint.X, curPoint.Y + style.capOpenPrice.ValueGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;

            // 计算属性描述的绘制坐标并绘制最高价
            textValueSize = graphics.MeasureString(style.capHighPrice.Text, style.capHighPrice.TextFont);
            graphics.DrawString(style.capHighPrice.Text, style.capHighPrice.TextFont, style.capHighPrice.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capHighPrice.TextGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制最高价
            brush = tickStyle.GetULBrush(CompareResult.EQUALITY);
            priceString = dataField.nHighestPrice.ToString(format);
            // High price is checked and colored in the same way, against the previous settlement
            // price.
            if (KnFuncHelp.CheckDataValidity(dataField.nHighestPrice))
            {
                brush = tickStyle.GetULBrush(KnFuncHelp.CompareDouble(dataField.nHighestPrice, dataField.nPreSettlementPrice));
            }
            else
            {
                priceString = "--";
            }
            textValueSize = graphics.MeasureString(priceString, style.capHighPrice.TextFont);
            graphics.DrawString(priceString, style.capHighPrice.ValueFont, brush,
                new PointF(curPoint.X, curPoint.Y + style.capHighPrice.ValueGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;

            // 计算属性描述的绘制坐标并绘制最低价
            textValueSize = graphics.MeasureString(style.capLowPrice.Text, style.capLowPrice.TextFont);
            graphics.DrawString(style.capLowPrice.Text, style.capLowPrice.TextFont, style.capLowPrice.TextBrush,
                new PointF(curPoint.X, curPoint.Y + style.capLowPrice.TextGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制最低价
            brush = tickStyle.GetULBrush(CompareResult.EQUALITY);
            priceString = dataField.nLowestPrice.ToString(format);
            // Low price is checked and colored in the same way, against the previous settlement
            // price.
            if (KnFuncHelp.CheckDataValidity(dataField.nLowestPrice))
            {
                brush = tickStyle.GetULBrush(KnFuncHelp.CompareDouble(dataField.nLowestPrice, dataField.nPreSettlementPrice));
            }
            else
            {
                priceString = "--";
            }
            textValueSize = graphics.MeasureString(priceString, style.capLowPrice.TextFont);
            graphics.DrawString(priceString, style.capLowPrice.ValueFont, brush,
                new PointF(curPoint.X, curPoint.Y + style.capLowPrice.ValueGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;

            // 计算属性描述的绘制坐标并绘制昨结算价
            textValueSize = graphics.MeasureString(style.capPreSettlement.Text,
                style.capPreSettlement.TextFont);
            graphics.DrawString(style.capPreSettlement.Text, style.capPreSettlement.TextFont,
                style.capPreSettlement.TextBrush, new PointF(curPoint.X, curPoint.Y + style.capPreSettlement.TextGap));
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制昨结算价
            brush = tickStyle.GetULBrush(CompareResult.EQUALITY);
            priceString = dataField.nPreSettlementPrice.ToString(format);
            if (!KnFuncHelp.CheckDataValidity(dataField.nPreSettlementPrice))
            {
                priceString = "--";
            }
            textValueSize = graphics.MeasureString(priceString, style.capPreSettlement.TextFont);
            graphics.DrawString(priceString, style.capPreSettlement.ValueFont, brush,
                new PointF(curPoint.X, curPoint.Y + style.capPreSettlement.ValueGap));
            // This last advance leaves curPoint at the row's right end; nothing after it in this
            // method reads it.
            curPoint.X = curPoint.X + (int)textValueSize.Width + 10;
        }
    }
}
