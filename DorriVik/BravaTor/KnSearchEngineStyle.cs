/*
 * Holds the settings of a search box: a background colour, a nested list view style and a text
 * colour, each with a default. Each colour is kept in one private field behind a Color property
 * that XmlSerializer skips and a string property that XmlSerializer writes, converting through
 * KnXmlHelper.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 搜索框配置实体
    /// </summary>
    public class KnSearchEngineStyle
    {
        /// <summary>
        /// 搜索框背景颜色
        /// </summary>
        private Color backColor = Color.White;
        [XmlIgnoreAttribute]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            // Converts the current field on each read, so XML output always matches BackColor.
            get { return KnXmlHelper.SerializeColor(backColor); }
            set { backColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 搜索框部分样式
        /// </summary>
        public KnListViewStyle listViewStyle = new KnListViewStyle();

        /// <summary>
        /// 搜索框显示内容字体的颜色
        /// </summary>
        private Color typeFaceColor = Color.Black;
        [XmlIgnoreAttribute]
        public Color TypeFaceColor
        {
            get { return typeFaceColor; }
            set { typeFaceColor = value; }
        }
        [XmlElement("TypeFaceColor")]
        public string XmlTypeFaceColor
        {
            get { return KnXmlHelper.SerializeColor(typeFaceColor); }
            set { typeFaceColor = KnXmlHelper.DeserializeColor(value); }
        }
    }
}
