/*
 * Holds a frame style, a button style and the list view's back and fore colors. The nested styles
 * are public fields that start as fresh instances. Each color is an XmlIgnore Color property
 * backed by a private field, paired with an Xml-prefixed string property that converts that field
 * through KnXmlHelper. Copy builds a separate instance, so edits to the copy's nested styles do
 * not reach the source.
 */
#region using

using System;
using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 周期性图片样式
    /// </summary>
    [Serializable]
    public class KnManageCycleStyle
    {
        /// <summary>
        /// KnFrameStyle
        /// </summary>
        public KnFrameStyle KnManageCycleFrameStyle = new KnFrameStyle();

        /// <summary>
        /// KnButtonStyle
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        /// <summary>
        /// ListView背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ListViewBackColor
        {
            // Defaults to a light gray of 240, 240, 240.
            get => listViewBackColor;
            set => listViewBackColor = value;
        }

        /// <summary>
        /// XMLListView背景颜色
        /// </summary>
        [XmlElement("ListViewBackColor")]
        public string XmlListViewBackColor
        {
            // Stored in XML under ListViewBackColor as the text KnXmlHelper produces; a throwing
            // DeserializeColor leaves the old color in place.
            get => KnXmlHelper.SerializeColor(listViewBackColor);
            set => listViewBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// ListView的前景颜色
        /// </summary>
        [XmlIgnore]
        public Color ListViewForeColor
        {
            // Defaults to 51, 51, 51.
            get => listViewForeColor;
            set => listViewForeColor = value;
        }

        /// <summary>
        /// XMLListView的前景颜色
        /// </summary>
        [XmlElement("ListViewForeColor")]
        public string XmlListViewForeColor
        {
            // String form of ListViewForeColor, under the element of the same name.
            get => KnXmlHelper.SerializeColor(listViewForeColor);
            set => listViewForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>ListView背景颜色
        /// </summary>
        private Color listViewBackColor = Color.FromArgb(240, 240, 240);

        /// <summary>ListView前景颜色
        /// </summary>
        private Color listViewForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// Copy
        /// </summary>
        /// <returns></returns>
        public KnManageCycleStyle Copy()
        {
            #region 代码
            // The frame and button styles are duplicated through their own Copy methods rather
            // than shared. The two colors are value types, so assigning them through the
            // properties gives the copy its own values.
            return new KnManageCycleStyle
            {
                KnManageCycleFrameStyle = KnManageCycleFrameStyle.Copy(),
                KnButtonStyle = KnButtonStyle.Copy(),
                ListViewBackColor = ListViewBackColor,
                ListViewForeColor = ListViewForeColor
            };
            #endregion
        }
    }
}
