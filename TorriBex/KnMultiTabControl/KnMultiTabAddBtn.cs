/*
 * Holds the hit area and hover flag of the plus button that adds a tab; VerifyPoint tests whether
 * a point falls inside RectRange.
 */
using System;
using System.Drawing;

namespace TorriBex.KnMultiTabControl
{
    public class KnMultiTabAddBtn
    {
        private Rectangle rectRange=new Rectangle(0,0,1,1);//+符号加号按钮范围
        private bool isMouseSelect=false;//是否有鼠标选中

        /// <summary>
        /// 加号按钮焦点范围参数
        /// </summary>
        public Rectangle RectRange
        {
            get { return rectRange; }
            set { rectRange = value; }
        }

        /// <summary>
        /// 是否有鼠标在驻留在其上
        /// </summary>
        public bool IsMouseSelect
        {
            get { return isMouseSelect; }
            set { isMouseSelect = value; }
        }

        /// <summary>
        /// 验证自己所感觉面积是否包含点，用于事件触发
        /// </summary>
        /// <param name="point">验证的点</param>
        /// <returns>true是包含，false不被包含</returns>
        public bool VerifyPoint(Point point)
        {
            // Rectangle.Contains counts the left and top edges but not the right and bottom ones,
            // so with the default 1-by-1 range only the point (0,0) matches.
            return rectRange.Contains(point);
        }

    }
}
