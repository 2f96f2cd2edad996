using System;
using ElteRio;

namespace KNMultiWindow
{
    /// <summary>
    /// 多窗体属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class KNWindowDescriptionAttribute : Attribute
    {
        /// <summary>
        /// 初始化属性
        /// </summary>
        /// <param name="description">窗体描述</param>
        public KNWindowDescriptionAttribute(string description)
        {
            // Only the description is set through the constructor; the other properties are named
            // arguments on the attribute, and any that are left out keep their defaults (false, 0
            // or null).
            Description = description;
        }
        
        /// <summary>
        /// 窗体描述
        /// </summary>
        public string Description { get; private set; }
        
        /// <summary>
        /// 多窗体类型
        /// </summary>
        public KNWindowType WindowType { get; set; }

        /// <summary>
        /// 数据适配器类型
        /// </summary>
        public KnAdapter AdapterType { get; set; }

        /// <summary>
        /// 窗口是否具有实例数量上限
        /// </summary>
        public bool HasInstanceLimit { get; set; }
        
        /// <summary>
        /// 窗口宽度,如果大于0,则表示当前宽度不可用鼠标进行拖动调整
        /// </summary>
        public int ConstWidth { get; set; }

        /// <summary>
        /// 窗口的标准图标,当为空时,将根据当前的WindowType来设置图片
        /// </summary>
        public string Icon { get; set; }
        
        /// <summary>
        /// 窗口的高亮图标,当为空时,将根据当前的WindowType来设置图片
        /// </summary>
        public string IconHover { get; set; }
    }
}
