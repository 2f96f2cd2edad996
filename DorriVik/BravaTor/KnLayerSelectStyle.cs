/*
 * Holds the size values and the red brush used to draw a selection marker; nothing outside the
 * class can change them, since every property is get-only. Copy makes a new instance and clones
 * the brush.
 */
using System.Drawing;

namespace DorriVik.BravaTor
{
    public class KnLayerSelectStyle
    {
        /// <summary>
        /// 默认的样式
        /// </summary>
        public KnLayerSelectStyle()
        {
            // These constructor assignments replace the field initializers (0 and null), so a new
            // style reports 10 for each size and has a red brush.
            length = 10;
            width = 10;
            height = 10;
            selectBrush = new SolidBrush(Color.Red);
        }

        /// <summary>
        /// 长度
        /// </summary>
        private int length = 0;

        /// <summary>
        /// 长度
        /// </summary>
        public int Length
        {
            get { return length; }
        }

        /// <summary>
        /// 宽度
        /// </summary>
        private int width = 0;

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// 高度
        /// </summary>
        private int height = 0;

        /// <summary>
        /// 高度
        /// </summary>
        public int Height
        {
            get { return height; }
        }  

        /// <summary>
        /// 选中时的画笔相关 
        /// </summary>
        private SolidBrush selectBrush = null;

        /// <summary>
        /// 选中时的画笔相关 
        /// </summary>
        public SolidBrush SelectBrush
        {
            get { return selectBrush; }
        }

        /// <summary>
        /// 深拷贝一个自己
        /// </summary>
        /// <returns></returns>
        public KnLayerSelectStyle Copy()
        {
            KnLayerSelectStyle style = new KnLayerSelectStyle();

            style.height = this.height;
            style.length = this.length;
            style.width = this.width;

            // Clone gives the copy its own SolidBrush, and the null check keeps a null brush null
            // instead of throwing; the red brush made by the constructor is dropped.
            style.selectBrush = this.selectBrush==null?null:(SolidBrush)this.selectBrush.Clone();
            return style;
        }
    }
}
