/*
 * Represents one node in a tree of split layouts whose links are stored as Guids rather than
 * object references, which keeps the node serializable. The Parent, Child1, Child2, Value1 and
 * Value2 getters turn those Guids back into objects through KNWindowManager lookups on every read,
 * and return null for Guid.Empty. A node holds up to two child layout nodes and up to two window
 * configurations, plus an orientation. SetChildren and SetValue also write this node's Guid into
 * each window's LayoutGuid, so the window points back at its layout. Index 0 maps to slot 1 and
 * index 1 to slot 2 in both the getters and the setters.
 */
using System;

namespace KNMultiWindow
{
    /// <summary>
    /// 分层布局信息
    /// </summary>
    [Serializable]
    public class KNWindowLayoutInfo
    {
        /// <summary>
        /// 当前布局管理器标识符
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// 二级布局管理器标识符值1
        /// </summary>
        public Guid Child1Guid { get; set; }

        /// <summary>
        /// 二级布局管理器标识符值2
        /// </summary>
        public Guid Child2Guid { get; set; }

        /// <summary>
        /// 窗口标识符值1
        /// </summary>
        public Guid Value1Guid { get; set; }

        /// <summary>
        /// 窗口标识符值2
        /// </summary>
        public Guid Value2Guid { get; set; }

        /// <summary>
        /// 上级布局管理器标识符
        /// </summary>
        public Guid ParentGuid { get; set; }

        /// <summary>
        /// 布局类型
        /// </summary>
        public LayoutType LayoutType { get; set; }

        /// <summary>
        /// 分层窗体方向
        /// </summary>
        public WindowOrientation Orientation { get; set; }
        
        /// <summary>
        /// 父窗口布局管理器
        /// </summary>
        public KNWindowLayoutInfo Parent
        {
            get
            {
                // The lookup runs again on every read and nothing is cached; Guid.Empty marks a
                // root node and returns null without calling the manager.
                return ParentGuid == Guid.Empty ? null : KNWindowManager.GetWindowLayoutInfo(ParentGuid);
            }
        }

        /// <summary>
        /// 子窗口布局管理器-1
        /// </summary>
        public KNWindowLayoutInfo Child1
        {
            get
            {
                return Child1Guid == Guid.Empty ? null : KNWindowManager.GetWindowLayoutInfo(Child1Guid);
            }
        }
        
        /// <summary>
        /// 子窗口布局管理器-2
        /// </summary>
        public KNWindowLayoutInfo Child2
        {
            get
            {
                return Child2Guid == Guid.Empty ? null : KNWindowManager.GetWindowLayoutInfo(Child2Guid);
            }
        }

        /// <summary>
        /// 子窗体-1
        /// </summary>
        public KNWindowConfiguration Value1
        {
            get
            {
                // Windows are resolved through a separate manager lookup from layout nodes, so
                // Value1Guid must hold a window configuration Guid, not a layout Guid.
                return Value1Guid == Guid.Empty ? null : KNWindowManager.GetWindowConfiguration(Value1Guid);
            }
        }

        /// <summary>
        /// 子窗体-2
        /// </summary>
        public KNWindowConfiguration Value2
        {
            get
            {
                return Value2Guid == Guid.Empty ? null : KNWindowManager.GetWindowConfiguration(Value2Guid);
            }
        }
        /// <summary>
        /// 设置子窗体
        /// </summary>
        /// <param name="windowConfig1">子窗体-1</param>
        /// <param name="windowConfig2">子窗体-2</param>
        /// <param name="windowOrientation">窗体方向</param>
        public void SetChildren(KNWindowConfiguration windowConfig1, KNWindowConfiguration windowConfig2, WindowOrientation windowOrientation)
        {
            // All three checks run before any field is written, so a rejected call leaves this
            // node and both configurations unchanged.
            if (windowConfig1 == null)
            {
                throw new ArgumentNullException("windowConfig1");
            }
            if (windowConfig2 == null)
            {
                throw new ArgumentNullException("windowConfig2");
            }
            if (windowOrientation == WindowOrientation.None)
            {
                throw new ArgumentOutOfRangeException("windowOrientation");
            }
            // Links both ways: this node records the two window Guids, and each window records
            // this node's Guid. Any window that was in a slot before keeps its old LayoutGuid.
            Value1Guid = windowConfig1.Guid;
            Value2Guid = windowConfig2.Guid;
            windowConfig1.LayoutGuid = Guid;
            windowConfig2.LayoutGuid = Guid;
            Orientation = windowOrientation;
        }

        /// <summary>
        /// 当前窗体是否包含窗口
        /// </summary>
        public bool HasValue(KNWindowConfiguration windowConfiguration)
        {
            if (windowConfiguration == null)
            {
                throw new ArgumentNullException("windowConfiguration");
            }
            // Adds one for each slot holding the same Guid, so a window placed in both slots gives
            // 2 and the result is still true.
            var value = 0;
            if (Value1 != null)
            {
                value += Value1.Guid == windowConfiguration.Guid ? 1 : 0;
            }
            if (Value2 != null)
            {
                value += Value2.Guid == windowConfiguration.Guid ? 1 : 0;
            }
            return value > 0;
        }

        /// <summary>
        /// 获取窗口的索引位置
        /// </summary>
        public int GetValueIndex(KNWindowConfiguration windowConfiguration)
        {
            // Slot 1 is checked first, so a window that sits in both slots reports index 0.
            if (Value1 != null && Value1.Guid == windowConfiguration.Guid)
            {
                return 0;
            }
            if (Value2 != null && Value2.Guid == windowConfiguration.Guid)
            {
                return 1;
            }
            // -1 means this node does not hold the window directly, although a descendant node
            // still might.
            return -1;
        }

        /// <summary>
        /// 获取当前布局器中的子布局管理器的索引位置
        /// </summary>
        public int GetChildIndex(KNWindowLayoutInfo windowLayoutInfo)
        {
            if (Child1 != null && Child1.Guid == windowLayoutInfo.Guid)
            {
                return 0;
            }
            if (Child2 != null && Child2.Guid == windowLayoutInfo.Guid)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// 设置子布局管理器
        /// </summary>
        public void SetChildValue(int index, KNWindowLayoutInfo windowLayoutInfo)
        {
            // Passing null clears the slot to Guid.Empty, after which the matching Child getter
            // returns null.
            var guid = Guid.Empty;
            if (windowLayoutInfo != null)
            {
                guid = windowLayoutInfo.Guid;
            }
            // Only this node's Guid field changes; the child's ParentGuid is not set here. Any
            // index other than 0 or 1, for example 2, changes nothing.
            if (index == 0)
            {
                Child1Guid = guid;
            }
            else if (index == 1)
            {
                Child2Guid = guid;
            }
        }

        /// <summary>
        /// 设置窗口
        /// </summary>
        public void SetValue(int index,KNWindowConfiguration windowConfiguration)
        {
            if (windowConfiguration != null)
            {
                // LayoutGuid is written before the index is checked, so with an index such as 2
                // the window points at this node while neither slot holds it.
                windowConfiguration.LayoutGuid = Guid;
            }
            if (index == 0)
            {
                // Passing null empties the slot, and a window that was there before keeps its
                // LayoutGuid.
                Value1Guid = windowConfiguration == null ? Guid.Empty : windowConfiguration.Guid;
            }
            else if (index == 1)
            {
                Value2Guid = windowConfiguration == null ? Guid.Empty : windowConfiguration.Guid;
            }
        }
    }
}
