/*
 * Describes one tab page for XML serialization: its display order, label text, identifying Guid
 * and root layout Guid. IsLoaded, ActiveAdapter and IsWindowToTab are XmlIgnore, so they hold
 * runtime state only.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace KNMultiTab
{
    public class TabPageConfiguration
    {
        private bool isLoaded;         //加载标记
        private int displayIndex;       //显示序号
        private string text;            //标签条 的描述文本，Tag 也用这个文本
        private Guid guid;          // 标识

        [NonSerialized]
        [XmlIgnore]
        public ElteRio.KnIAdapter ActiveAdapter;        // 获取当前活动 的点击缩略图 中的 适配器

        [NonSerialized]
        [XmlIgnore]
        public bool IsWindowToTab;        // 当窗体转选项卡时，此值为真

        public TabPageConfiguration()
        {
        }

        /// <summary>
        /// Because it is not serialized, a deserialized page always starts with IsLoaded false.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded
        {
            set { isLoaded = value; }
            get { return isLoaded; }
        }

        public int DisplayIndex
        {
            set { displayIndex = value; }
            get { return displayIndex; }
        }

        /// <summary>
        /// The label text also serves as the tab's Tag.
        /// </summary>
        public string Text
        {
            set { text = value; }
            get { return text; }
        }

        public Guid Guid
        {
            set { guid = value; }
            get { return guid; }
        }

        public Guid RootLayoutInfoGuid { get; set; }
    }
}
