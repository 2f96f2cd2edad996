/*
 * Holds the header style for the lower (assist) pane of the intraday chart: a volume caption text
 * style and a header rectangle that starts at height 20 with zero width. Copy clones the caption
 * style and copies the Rectangle struct by value.
 */
using System;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 分时图副图表头样式
    /// </summary>
    [Serializable()]
    public class KnTickAssistStyle
    {
        /// <summary>
        /// 副图成交量标题样式
        /// </summary>
        public KnTextStyle capVolume = new KnTextStyle();


        /// <summary>
        /// 图形表头显示区域(x,y,width,height)
        /// </summary>  
        public Rectangle rectangle = new Rectangle();


        public KnTickAssistStyle()
        {
            rectangle = new Rectangle(0, 0, 0, 20);
        }

        public KnTickAssistStyle Copy()
        {
            KnTickAssistStyle ret = new KnTickAssistStyle();

            ret.capVolume = this.capVolume.Copy();
            ret.rectangle = this.rectangle;

            return ret;
        }
    }
}
