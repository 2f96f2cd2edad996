using System;
using System.Linq;
using System.Drawing;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 日子按钮
    /// </summary>
    public class KnDayItem
    {
        /// <summary>
        /// 是否在范围内
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Contains(Point point)
        {
            // Uses Rectangle.Contains, which includes the left and top edges but not the right and
            // bottom ones. This differs from the X-only tests in the edit parts.
            return rectangle.Contains(point);
        }

        /// <summary>
        /// 第几格
        /// </summary>
        public int index = 0;
        /// <summary>
        /// 数字是几
        /// </summary>
        public int day = 1;
        /// <summary>
        /// 星期几
        /// </summary>
        public DayOfWeek dayOfWeek = DayOfWeek.Monday;
        /// <summary>
        /// 星期
        /// </summary>
        public string weekDay = "一";
        /// <summary>
        /// 区域
        /// </summary>
        public Rectangle rectangle = new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// 是否今天
        /// </summary>
        public bool isToday = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool isSelected = false;
        /// <summary>
        /// 是否包含鼠标
        /// </summary>
        public bool isMouseIn = false;
    }
    /// <summary>
    /// 月子按钮
    /// </summary>
    public class KnMonthItem
    {
        /// <summary>
        /// 是否在范围内
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Contains(Point point)
        {
            // Same edge rule as KnDayItem: left and top are included, right and bottom are not.
            return rectangle.Contains(point);
        }

        /// <summary>
        /// 第几格
        /// </summary>
        public int index = 0;
        /// <summary>
        /// 数字是几
        /// </summary>
        public int month = 1;
        /// <summary>
        /// 区域
        /// </summary>
        public Rectangle rectangle = new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool isSelected = false;
        /// <summary>
        /// 是否覆盖鼠标
        /// </summary>
        public bool isMouseIn = false;
    }
}
