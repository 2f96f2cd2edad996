using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorriBex.KnUserSetLine
{
    /// <summary>
    /// One row of the drop-down. index is both the dictionary key and the row position. isSelect
    /// marks hover only, not the chosen row.
    /// </summary>
    public class SetLineItem
    {
        /// <summary>
        /// 设置线条的索引
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// 线条的颜色信息
        /// </summary>
        public Color lineColor { get; set; }

        /// <summary>
        /// 线条的宽度信息
        /// </summary>
        public float lineWidth { get; set; }

        /// <summary>
        /// 线条的类型信息
        /// </summary>
        public DashStyle dashStyle { get; set; }

        /// <summary>
        /// 线条的线型信息
        /// </summary>
        public float[] dashArray { get; set; }

        /// <summary>
        /// 选中索引
        /// </summary>
        public bool isSelect { get; set; }
    }
}
