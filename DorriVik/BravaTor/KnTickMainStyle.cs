/*
 * Holds the main-pane header style of the intraday chart: caption text styles for the trend and
 * the average line, and a header rectangle that starts at height 20. Copy clones both caption
 * styles and copies the Rectangle struct by value.
 */
using System;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 分时图主图表头样式
    /// </summary>
    [Serializable()]
    public class KnTickMainStyle
    {
        /// <summary>
        /// 标记主图是分时趋势标题样式
        /// </summary>
        public KnTextStyle capTickTrend = new KnTextStyle();

        /// <summary>
        /// 标记主图上均价线标题样式(目前暂时放在底图中渲染)
        /// </summary>
        public KnTextStyle capAvgLine = new KnTextStyle();


        /// <summary>
        /// 图形表头显示区域(x,y,width,height)
        /// </summary>  
        public Rectangle rectangle = new Rectangle();


        public KnTickMainStyle()
        {
            rectangle = new Rectangle(0, 0, 0, 20);
        }

        public KnTickMainStyle Copy()
        {
            KnTickMainStyle ret = new KnTickMainStyle();

            ret.capTickTrend = this.capTickTrend.Copy();
            ret.capAvgLine = this.capAvgLine.Copy();
            ret.rectangle = this.rectangle;

            return ret;
        }
    }
}
