/*
 * Draws a single title line for the current instrument: its name and ID, the period text, the
 * update time, then label and value pairs for the last, open, high, low and previous settlement
 * prices. ExecuteDraw needs SetInstrument, SetDataField, SetPeriodUnit and SetPriceTick to have
 * been called. It moves left to right, adding each drawn width to a running x offset.
 */
using System;
using System.Drawing;
using ElteRio;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using DorriVik;

namespace KNCandlestickMap
{
    /// <summary>
    /// 标题信息
    /// </summary>
    public class KnTitleBar
    {
        private KNDtSrvMarketDataField dataFild;
        private KNInstrumentField instrument;

        private Rectangle rectangle;

        private string unitText = string.Empty;
        /// <summary>
        /// Passed with each price to KnFuncHelp.CheckEffectiveData for display.
        /// </summary>
        private string minPriceChange = String.Empty;

        public KnTitleBar()
        {

        }

        public void SetTitleRectange(Rectangle tempRect)
        {
            this.rectangle = tempRect;
        }

        public void SetDataField(KNDtSrvMarketDataField fild)
        {
            this.dataFild = fild;
        }

        public void SetPriceTick(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }

        /// <summary>
        /// 设置时间周期
        /// </summary>
        /// <param name="period"></param>
        /// <param name="unit"></param>
        public void SetPeriodUnit(int period, KNPeriodUnit unit)
        {
            // The period number is joined to the unit text returned for that number and unit.
            unitText = period + KnEnumReflection.ReflectionUnit(period, unit);
        }

        public void SetInstrument(KNInstrumentField instrument)
        {
            this.instrument = instrument;
        }

        /// <summary>
        /// 比较两个数据，取得对应的涨跌画刷
        /// </summary>
        /// <param name="firstData"></param>
        /// <param name="lastData"></param>
        /// <param name="style"></param>
        private SolidBrush GetBrush(double firstData, double lastData, KnTieleStyle style)
        {
            // Returns RiseBrush only when the first value is strictly greater; equal values get
            // FallBrush. For example, a last price of 3510 against an open of 3500 is drawn with
            // RiseBrush.
            if (firstData > lastData)
            {
                return style.RiseBrush;
            }
            else
            {
                return style.FallBrush;
            }
        }


        /// <summary>
        /// 执行绘制
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="style"></param>
        public void ExecuteDraw(Graphics graphics, KnCandlestickStyle style)
        {
            SolidBrush databrush = null;

            string str = null;

            // Dominant instruments get "主" added to the product name before the ID in brackets.
            if (instrument.fieldType == KNInstrumentFieldType.Dominant)
            {
                str = string.Format("{0}({1})", instrument.szProductName + "主", instrument.szInstrumentID);
            }
            else
            {
                str = string.Format("{0}({1})", instrument.szProductName, instrument.szInstrumentID);
            }
            // From here on, strlength is both the width so far and the x of the next string; it is
            // used without adding rectangle.X.
            float strlength = graphics.MeasureString(str, style.TitleStyle.TitleFont).Width;


            //产品名称
            graphics.DrawString(str, style.TitleStyle.TitleFont, style.TitleStyle.TextDefaultBrush,
                new Point(rectangle.X, rectangle.Y + style.TitleStyle.TitleTopGap));

            //时间周期
            graphics.DrawString(unitText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
                , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));

            strlength = strlength + graphics.MeasureString(unitText, style.TitleStyle.TextFont).Width;

            // The update time is converted from a timestamp and drawn as a long time string.
            graphics.DrawString(KnTimeHelper.StampToDateTime(dataFild.szUpdateTime).ToLongTimeString().ToString(),
                style.TitleStyle.ValueFont, style.TitleStyle.TextDefaultBrush
                , new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap));

            strlength = strlength + graphics.MeasureString(KnTimeHelper.StampToDateTime(dataFild.szUpdateTime).ToLongTimeString().ToString(),
                  style.TitleStyle.TextFont).Width;

            //最新价
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, style.TitleStyle.LastPriceText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
               , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));


            // The last, high, low and previous settlement prices are each coloured by comparing
            // them with the open price. The open price itself uses the default brush.
            databrush = GetBrush(dataFild.nLastPrice, dataFild.nOpenPrice, style.TitleStyle);

            // TextSpacing follows each value except the final one.
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, KnFuncHelp.CheckEffectiveData(dataFild.nLastPrice, minPriceChange), style.TitleStyle.ValueFont,
                databrush, new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap)) + style.TitleStyle.TextSpacing;

            //开盘价
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, style.TitleStyle.OpenPriceText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
                , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));

            databrush = style.TitleStyle.TextDefaultBrush;

            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, KnFuncHelp.CheckEffectiveData(dataFild.nOpenPrice, minPriceChange), style.TitleStyle.ValueFont,
                databrush, new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap)) + style.TitleStyle.TextSpacing;


            //最高价
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, style.TitleStyle.HighestPriceText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
               , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));

            databrush = GetBrush(dataFild.nHighestPrice, dataFild.nOpenPrice, style.TitleStyle);

            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, KnFuncHelp.CheckEffectiveData(dataFild.nHighestPrice, minPriceChange), style.TitleStyle.ValueFont,
                databrush, new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap)) + style.TitleStyle.TextSpacing;

            //最低价
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, style.TitleStyle.LowsestPriceText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
               , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));

            databrush = GetBrush(dataFild.nLowestPrice, dataFild.nOpenPrice, style.TitleStyle);

            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, KnFuncHelp.CheckEffectiveData(dataFild.nLowestPrice, minPriceChange), style.TitleStyle.ValueFont,
                databrush, new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap)) + style.TitleStyle.TextSpacing;

            //昨收价
            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, style.TitleStyle.YestodatPriceText, style.TitleStyle.TextFont, style.TitleStyle.TextDefaultBrush
               , new Point((int)strlength, rectangle.Y + style.TitleStyle.TextTopGap));

            databrush = GetBrush(dataFild.nPreSettlementPrice, dataFild.nOpenPrice, style.TitleStyle);

            strlength = strlength + KNDrawLibrary.DrawStringCalculateSize(graphics, KnFuncHelp.CheckEffectiveData(dataFild.nPreSettlementPrice, minPriceChange), style.TitleStyle.ValueFont,
                databrush, new Point((int)strlength, rectangle.Y + style.TitleStyle.ValueTopGap));
        }
    }
}
