/*
 * Holds the state of one entry in a menu bar: its name, display text, a caller-supplied tag, a
 * width, its drawn rectangle and its selected and visible flags. The code only stores and returns
 * these values, with no checks or events, so whatever arranges and draws the items must set and
 * read them.
 */
#region

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;

#endregion

namespace TorriBex.KnMenu
{
    /// <summary>
    /// TreeView显示的菜单栏菜单项
    /// </summary>
    public class KnMenuItem
    {
        /// <summary>
        /// Leaves every field at its default: empty name and text, null tag, width 50, a 1x1
        /// rectangle at the origin, not selected and visible.
        /// </summary>
        public KnMenuItem()
        {
        }

        //菜单项的名称，用于界面上的显示。一般外部不输入，而由组件响应事件生成
        private string itemName = "";
        //菜单项显示的文本
        private string itemText = "";
        //菜单项间区分的外部标识
        private object itemTag = null;
        //菜单项预分配宽度，由组件生成
        private int itemWidth = 50;
        //菜单项的坐标
        private Rectangle itemRectangle = new Rectangle(0, 0, 1, 1);
        //菜单项是否被选中
        private bool isSelect = false;
        //菜单项是否可见
        private bool visible = true;

        /// <summary>
        /// 菜单项的名称
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        /// <summary>
        /// 菜单项的显示文本
        /// </summary>
        public string ItemText
        {
            get { return itemText; }
            set { itemText = value; }
        }

        /// <summary>
        /// 菜单项的标识
        /// </summary>
        public object ItemTag
        {
            get { return itemTag; }
            set { itemTag = value; }
        }

        /// <summary>
        /// 菜单项的宽度
        /// </summary>
        public int ItemWidth
        {
            // No range check: zero or negative widths are stored as given.
            get { return itemWidth; }
            set { itemWidth = value; }
        }

        /// <summary>
        /// 菜单项坐标
        /// </summary>
        public Rectangle ItemRectangle
        {
            // Rectangle is a struct, so the getter returns a copy. Changing X or Width on that
            // copy does not change the item; assign a whole new Rectangle to move or resize it.
            get { return itemRectangle; }
            set { itemRectangle = value; }
        }

        /// <summary>
        /// 菜单项是否被选中
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set { isSelect = value; }
        }

        /// <summary>
        /// 菜单项是否可见
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
