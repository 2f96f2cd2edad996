/*
 * Holds the state of one movable button in a multi-tab control: a name, a rectangle that serves as
 * its mouse hit area, and a manual-selection flag. VerifyPoint tests a point against that
 * rectangle.
 */
using System;
using System.Linq;
using System.Drawing;

namespace TorriBex.KnMultiTabControl
{
    public class KnMultiTabMoveBtn
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// 鼠标选择范围
        /// </summary>
        public Rectangle RectRange
        {
            get
            {
                return rectRange;
            }
            set
            {
                rectRange = value;
            }
        }
        /// <summary>
        /// 鼠标手动选中
        /// </summary>
        public bool IsMouseSelect
        {
            get
            {
                return isMouseSelect;
            }
            set
            {
                isMouseSelect = value;
            }
        }

        private string name = string.Empty;
        /// <summary>
        /// The default is a 1×1 rectangle at the origin, so until RectRange is set, VerifyPoint
        /// accepts only (0,0). Rectangle.Contains includes the left and top edges and excludes the
        /// right and bottom.
        /// </summary>
        private Rectangle rectRange = new Rectangle(0, 0, 1, 1);
        private bool isMouseSelect = false;
        /// <summary>
        /// 验证点是否在区域内
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool VerifyPoint(Point point) { return rectRange.Contains(point); }
    }
}
