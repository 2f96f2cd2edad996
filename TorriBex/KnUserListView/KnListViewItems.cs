using System.Drawing;

namespace TorriBex.KnUserListView
{
    /// <summary>
    /// Plain data record for one list entry. All fields are public and mutable, and the hover,
    /// selection and check flags are independent of each other.
    /// </summary>
    public class KnListViewItems
    {
        /// <summary>
        /// 每个列表项的索引
        /// </summary>
        public int itemIndex = 0;
        /// <summary>
        /// 列表项绘制的显示值
        /// </summary>
        public string displayText = string.Empty;
        /// <summary>
        /// 列表项的值
        /// </summary>
        public string value = string.Empty;
        /// <summary>
        /// 列表项的附加属性
        /// </summary>
        public object tag = null;

        /// <summary>
        /// 列表项的绘制区域
        /// </summary>
        public RectangleF rectRange = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// 指示鼠标是否停留在此项上
        /// </summary>
        public bool isMouseSelect = false;

        /// <summary>
        /// 指示项是否选中
        /// </summary>
        public bool isSelected = false;

        /// <summary>
        /// 指示项是否打勾
        /// </summary>
        public bool isChecked = false;
    }
}
