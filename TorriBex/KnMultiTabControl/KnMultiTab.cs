/*
 * Holds the data and display state for one tab in the multi-tab strip: its title, order,
 * selection, drag offsets, the rectangles of the tab and its close button, the control shown for
 * it, and its remove and move permissions. Every property simply wraps a field except IsMouseDown,
 * which also resets the drag offset when a press begins. IsDragout and IsLoaded are marked
 * XmlIgnore, so XmlSerializer leaves them out. Copy makes a member-by-member copy that shares the
 * same AimControl instance.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TorriBex.KnMultiTabControl
{
    /// <summary>
    /// 每一个子标签
    /// </summary>
    public class KnMultiTab
    {
        private int displayIndex = 0;//记录标签self的displayindex显示下标从0开始，看是第几个
        private string text = "未命名的标签页";//标签页看见的title文本
        private bool isSelected = false;//标签页是否被选中
        private bool isMouseDown = false;//当前是否长按译选中标签页
        private int reactPositionX = 0;//长按选中时候起始点位置
        private int mouseDownPointLeft = 0;//长按选中时候，self与起始点位置的差值，即看起来拖动自己的风格
        /// <summary>
        /// Starts as a 1-by-1 rectangle at the origin rather than an empty one.
        /// </summary>
        private Rectangle rectRange = new Rectangle(0, 0, 1, 1);//自己的范围rect
        private Rectangle rectCloseBtnRange = new Rectangle(0, 0, 1, 1);//左上角X小关闭按钮的范围rect
        private bool isMouseInCloseBtn = false;//自己的左上角X关闭小按钮是否被选中
        private Control aimControl = null;//将在标签列展示的control控件
        private bool canRemove = true;//是否能删除，v0.6新增特性
        private bool canMove = true;//是否能拖动，v0.6新增特性
        private bool isDragout = false;//是否已经拖动出主窗口
        private bool isLoaded = false;//是否已经加载过此标签页
        public int DisplayIndex//标签在整个标签列，self的排序下标
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }
        public string Text//标签页名称
        {
            get { return text; }
            set { text = value; }
        }

        public bool IsSelected//是否被选中
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public bool IsMouseDown//是否在行使长按拖动
        {
            get { return isMouseDown; }
            set
            {
                isMouseDown = value;
                // Only a press (true) zeroes the offset, and setting false keeps it. Example: a
                // drag ends with MouseDownPointLeft at 35, and the next IsMouseDown = true resets
                // it to 0, so the old offset never carries into a new drag.
                if (value)
                {
                    mouseDownPointLeft = 0;
                }
            }                
        }

        public int ReactPositionX//拖动情况下，units单位的起始位置
        {
            get { return reactPositionX; }
            set { reactPositionX = value; }
        }
        public int MouseDownPointLeft//拖动情况下，当前动态位置与起始位置的差值位置，self渲染需要使用
        {
            get { return mouseDownPointLeft; }
            set { mouseDownPointLeft = value; }
        }

        public Rectangle RectRange//self的范围，以及重新渲染需要
        {
            get { return rectRange; }
            set { rectRange = value; }
        }
        public Rectangle RectCloseBtnRange//左上角X rect范围绘制
        {
            get { return rectCloseBtnRange; }
            set { rectCloseBtnRange = value; }
        }

        public bool IsMouseInCloseBtn//是否在左上角X，进行绘制
        {
            get { return isMouseInCloseBtn; }
            set { isMouseInCloseBtn = value; }
        }

        public Control AimControl//带显示的控件
        {
            get { return aimControl; }
            set { aimControl = value; }
        }

        public bool CanRemove//是否能删除
        {
            get { return canRemove; }
            set { canRemove = value; }
        }

        public bool CanMove//是否能拖动
        {
            get { return canMove; }
            set { canMove = value; }
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing or reading this flag, so a deserialized tab
        /// always starts with false.
        /// </summary>
        [XmlIgnore]
        public bool IsDragout//是否已经拖动出主窗
        {
            get
            {
                return isDragout;
            }

            set
            {
                isDragout = value;
            }
        }

        /// <summary>
        /// Also left out of XML, so a deserialized tab reads as not loaded until something sets
        /// this again.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded//是否已经加载过了
        {
            get
            {
                return isLoaded;
            }

            set
            {
                isLoaded = value;
            }
        }

       /// <summary>
       /// 克隆自身
       /// </summary>
        public KnMultiTab Copy()
        {
            // The initializer can set private fields because it runs inside the same class. The
            // Rectangle values are structs and are copied, while aimControl is a reference, so the
            // copy and the original share one control.
            KnMultiTab copy = new KnMultiTab()
            {
                displayIndex = displayIndex,
                text = text,
                isSelected = isSelected,
                rectRange = rectRange,
                isMouseDown = isMouseDown,
                mouseDownPointLeft = mouseDownPointLeft,
                reactPositionX = reactPositionX,
                rectCloseBtnRange = rectCloseBtnRange,
                isMouseInCloseBtn = isMouseInCloseBtn,
                aimControl = aimControl,
                canRemove = canRemove,
                canMove = canMove,
                isDragout = isDragout,
                isLoaded = isLoaded
            };
            return copy;
        }
    }
}
