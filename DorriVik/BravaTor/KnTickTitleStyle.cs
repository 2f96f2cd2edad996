/*
 * Holds the style of the chart's title band: caption text styles for the instrument, update time,
 * last, open, high, low and pre-settlement values, plus the band rectangle, which starts at height
 * 20. KnTickStyle's constructor reads that height to place the main header just below the band.
 * Copy clones each caption style and copies the Rectangle struct by value.
 */
using System;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 指标名称标签样式
    /// </summary>
    [Serializable()]
    public class KnTickTitleStyle
    {
        #region 标题样式

        /// <summary>
        /// 名称标题样式
        /// </summary>
        public KnTextStyle capInstrument = new KnTextStyle();

        /// <summary>
        /// 时间标题样式
        /// </summary>
        public KnTextStyle capUpdateTime = new KnTextStyle();

        /// <summary>
        /// 最后价标题样式
        /// </summary>
        public KnTextStyle capLastPrice = new KnTextStyle();

        /// <summary>
        /// 开盘价标题样式
        /// </summary>
        public KnTextStyle capOpenPrice = new KnTextStyle();

        /// <summary>
        /// 最高价标题样式
        /// </summary>
        public KnTextStyle capHighPrice = new KnTextStyle();

        /// <summary>
        /// 最低价标题样式
        /// </summary>
        public KnTextStyle capLowPrice = new KnTextStyle();

        /// <summary>
        /// 昨收价标题样式
        /// </summary>
        public KnTextStyle capPreSettlement = new KnTextStyle();

        #endregion

        /// <summary>
        /// 名称标签区域(x,y,width,height)
        /// </summary>  
        public Rectangle rectangle = new Rectangle();


        public KnTickTitleStyle()
        {
            // Zero x, y and width with height 20; because KnTickStyle uses this height as the main
            // header's y, changing it moves that header down or up.
            rectangle = new Rectangle(0, 0, 0, 20);
        }

        public KnTickTitleStyle Copy()
        {
            KnTickTitleStyle ret = new KnTickTitleStyle();

            ret.capInstrument = this.capInstrument.Copy();
            ret.capUpdateTime = this.capUpdateTime.Copy();
            ret.capLastPrice = this.capLastPrice.Copy();
            ret.capOpenPrice = this.capOpenPrice.Copy();
            ret.capHighPrice = this.capHighPrice.Copy();
            ret.capLowPrice = this.capLowPrice.Copy();
            ret.capPreSettlement = this.capPreSettlement.Copy();
            ret.rectangle = this.rectangle;

            return ret;
        }
    }
}
