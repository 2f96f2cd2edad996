using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace TorriBex.KnUserTreeListView
{
    /// <summary>
    /// 一个TreeListViewItem
    /// </summary>
    public class KnTreeListViewItem
    {
        /// <summary>
        /// 第一个子节点
        /// </summary>
        public KnTreeListViewItem FirstNode
        {
            get
            {
                if (childrenCount == 0)
                {
                    return null;
                }
                return Children[0];
            }
        }
        /// <summary>
        /// 下一个兄弟节点
        /// </summary>
        public KnTreeListViewItem NextNode
        {
            get
            {
                // Parent must be non-null. This compares against childrenCount rather than
                // Children.Count, so items added directly to Children are not found as siblings.
                if (itemIndex + 1 < Parent.childrenCount)
                {
                    return Parent.Children[itemIndex + 1];
                }
                return null;
            }
        }
        /// <summary>
        /// 最后一个节点
        /// </summary>
        public KnTreeListViewItem LastNode
        {
            get
            {
                if (childrenCount == 0)
                {
                    return null;
                }
                return Children[childrenCount - 1];
            }
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public KnTreeListViewItem Add(string text)
        {
            KnTreeListViewItem item = new KnTreeListViewItem();
            // Children is never null as initialised, so this is its count, which keeps itemIndex
            // equal to the position at which the item is appended.
            item.itemIndex = Children == null ? 0 : Children.Count();
            item.Level = Level + 1;
            item.Parent = this;
            item.value = text;
            item.displayText = text;
            // New children start collapsed (isExpend false). isVisible only copies the parent's
            // state at the moment the child is added.
            item.isVisible = isExpend;
            Children.Add(item);

            childrenCount++;

            return item;
        }
        /// <summary>
        /// 添加带对象节点
        /// </summary>
        /// <param name="text"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public KnTreeListViewItem Add(string text, object value)
        {
            KnTreeListViewItem item = new KnTreeListViewItem();
            item.itemIndex = Children == null ? 0 : Children.Count();
            item.Level = Level + 1;
            item.Parent = this;
            item.value = value;
            item.displayText = text;
            item.isVisible = isExpend;
            Children.Add(item);

            childrenCount++;

            return item;
        }
        /// <summary>
        /// 清空节点
        /// </summary>
        public void ClearChildren()
        {
            Children.Clear();
            // childrenCount must be kept in step with Children. Every layout and drawing check
            // reads childrenCount rather than the list.
            childrenCount = 0;
        }

        /// <summary>
        /// the itemIndex of the item
        /// </summary>
        public int itemIndex = 0;

        /// <summary>
        /// the display text of the item
        /// </summary>
        public string displayText = string.Empty;

        /// <summary>
        /// the object value of the item
        /// </summary>
        public object value = null;

        /// <summary>
        /// the children of  item
        /// </summary>
        public List<KnTreeListViewItem> Children = new List<KnTreeListViewItem>();

        /// <summary>
        /// child
        /// </summary>
        internal int childrenCount = 0;

        /// <summary>
        /// the tag object of the item
        /// </summary>
        public Object Tag = null;

        /// <summary>
        /// the level of the item
        /// </summary>
        public int Level = 0;

        /// <summary>
        /// The parent of the item
        /// </summary>
        public KnTreeListViewItem Parent = null;

        /// <summary>
        /// 当前Item矩形
        /// </summary>
        public Rectangle rectangle = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// 扩展箭头矩形
        /// </summary>
        public Rectangle expendRectangle = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// if the item is selected
        /// </summary>
        public bool isSelect = false;

        /// <summary>
        /// if the item is visibled
        /// </summary>
        public bool isVisible = false;
        /// <summary>
        /// 是否展开的
        /// </summary>
        public bool isExpend = false;
    }
}
