using System.Windows.Forms;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using IxveZa;
namespace TorriBex.KnTabUserControl
{
    /// <summary>
    /// 结构类，标签栏中标签的多项指标
    /// </summary>
    public class TabButton
    {
        /// <summary>
        /// 标签结构
        /// </summary>
        public TabButton()
        {
            // Names and text start empty rather than null, so callers can measure or compare them
            // without a null check.
            TabName = string.Empty;
            TabText = string.Empty;
            // A 1x1 placeholder keeps the rectangle non-empty until a real position is assigned
            // during layout.
            TabRectangle = new Rectangle(0, 0, 1, 1);
            // No target panel is attached until the tab is bound to one; code reading
            // TabAimControl must allow for null.
            TabAimControl = null;
            // Tabs start unselected, so the owner must mark one selected explicitly.
            IsSelect = false;
        }
        /// <summary>
        /// 标签名称
        /// </summary>
        public string TabName { get; set; }

        /// <summary>
        /// 标签描述
        /// </summary>
        public string TabText { get; set; }
        /// <summary>
        /// 标签宽度
        /// </summary>
        public int TabTextWidth { get; set; }
        /// <summary>
        /// 标签位置
        /// </summary>
        public Rectangle TabRectangle { get; set; }
        /// <summary>
        /// 标签指向面板
        /// </summary>
        public object TabAimControl { get; set; }
        /// <summary>
        /// 标签是否被选中
        /// </summary>
        public bool IsSelect { get; set; }
    }
    /// <summary>
    /// 结构类，标签栏中功能按钮的多项指标
    /// </summary>
    public class FuncControl
    {
        /// <summary>
        /// 功能按钮在标签栏中的父亲
        /// </summary>
        public TabButton Owner = new TabButton();
        /// <summary>
        /// 功能按钮名称
        /// </summary>
        public string ControlName { get; set; }
        /// <summary>
        /// 功能按钮描述
        /// </summary>
        public string ControlText { get; set; }
        /// <summary>
        /// 功能按钮指向控件，checkBox时表示指向面板
        /// </summary>
        public object ControlAimControl { get; set; }
        /// <summary>
        /// 功能按钮按钮类型，此处主要区分标签栏中普通按钮和选择按钮
        /// </summary>
        public ControlType ControlType { get; set; }
        /// <summary>
        /// 功能按钮右侧空间边距
        /// </summary>
        public int ControlRightMargin { get; set; }
        /// <summary>
        /// 功能按钮位置
        /// </summary>
        public Rectangle ControlRectangle { get; set; }
        /// <summary>
        /// 功能按钮中作为选中标识的选中框位置
        /// </summary>
        public Rectangle ControlCheckRectangle { get; set; }
        /// <summary>
        /// 功能按钮字体
        /// </summary>
        public Font ControlFont { get; set; }
        /// <summary>
        /// 功能按钮是否选中
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// 功能按钮是否可视
        /// </summary>
        public bool IsVisible { get; set; }
        /// <summary>
        /// 功能按钮是否允许显示；IsVisible 每次绘制时按所属标签的选中状态重算，并受此值限制
        /// </summary>
        public bool IsFuncVisible { get; set; } = true;
        /// <summary>
        /// 鼠标指针是否在功能按钮上
        /// </summary>
        public bool IsMouseIn { get; set; }
        /// <summary>
        /// 功能块结构
        /// </summary>
        public FuncControl()
        {

        }
    }
}
