/*
 * Holds the colours and button width used to draw a scroll bar, with a default for each. Every
 * colour follows one pattern: a private Color field, a Color property that XmlSerializer skips,
 * and a string property written under the named element. That string property converts through
 * KnXmlHelper.SerializeColor and DeserializeColor. Copy produces an independent instance by
 * assigning all seven values to a new object.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// ScollBar样式的配置实体
    /// </summary>
    [Serializable]
    public class KnScrollBarStyle
    {
        /// <summary>
        /// 滚动条的背景颜色
        /// </summary>
        private Color scrollBarBackColor = Color.FromArgb(245, 245, 247);
        /// <summary>
        /// Hidden from XmlSerializer, so XmlScrollBarBackColor is the only property that carries
        /// this colour to and from XML.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color ScrollBarBackColor
        {
            get { return scrollBarBackColor; }
            set { scrollBarBackColor = value; }
        }
        /// <summary>
        /// Getter and setter both go through the same field as ScrollBarBackColor, so either
        /// property sees a change made through the other.
        /// </summary>
        [XmlElement("ScrollBarBackColor")]
        public string XmlScrollBarBackColor
        {
            get { return KnXmlHelper.SerializeColor(scrollBarBackColor); }
            set { scrollBarBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条浏览区的背景颜色
        /// </summary>
        private Color scrollBarForeColor = Color.FromArgb(227, 227, 231);
        [XmlIgnoreAttribute]
        public Color ScrollBarForeColor
        {
            get { return scrollBarForeColor; }
            set { scrollBarForeColor = value; }
        }
        [XmlElement("ScrollBarForeColor")]
        public string XmlScrollBarForeColor
        {
            get { return KnXmlHelper.SerializeColor(scrollBarForeColor); }
            set { scrollBarForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条的边框颜色
        /// </summary>
        private Color scrollBarBorderColor = Color.FromArgb(169, 172, 181);
        [XmlIgnoreAttribute]
        public Color ScrollBarBorderColor
        {
            get { return scrollBarBorderColor; }
            set { scrollBarBorderColor = value; }
        }
        [XmlElement("ScrollBarBorderColor")]
        public string XmlScrollBarBorderColor
        {
            get { return KnXmlHelper.SerializeColor(scrollBarBorderColor); }
            set { scrollBarBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条的选中效果颜色
        /// </summary>
        private Color scrollBarSelectForeColor = Color.FromArgb(213, 224, 252);
        [XmlIgnoreAttribute]
        public Color ScrollBarSelectForeColor
        {
            get { return scrollBarSelectForeColor; }
            set { scrollBarSelectForeColor = value; }
        }
        [XmlElement("ScrollBarSelectForeColor")]
        public string XmlScrollBarSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(scrollBarSelectForeColor); }
            set { scrollBarSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条按钮的大小
        /// </summary>
        private int buttonWidth = 12;
        /// <summary>
        /// A plain int with no XML attribute, so XmlSerializer writes it as a ButtonWidth element
        /// by default; the default is 12 and values are stored as given.
        /// </summary>
        public int ButtonWidth
        {
            get { return buttonWidth; }
            set { buttonWidth = value; }
        }

        /// <summary>
        /// 滚动条按钮的颜色
        /// </summary>
        private Color buttonColor = Color.FromArgb(121, 138, 141);
        /// <summary>
        /// Same pattern as the scroll bar colours: the XmlButtonColor property below carries this
        /// value in XML.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color ButtonColor
        {
            get { return buttonColor; }
            set { buttonColor = value; }
        }
        [XmlElement("ButtonColor")]
        public string XmlButtonColor
        {
            get { return KnXmlHelper.SerializeColor(buttonColor); }
            set { buttonColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条按钮的选中效果颜色
        /// </summary>
        private Color buttonSelectColor = Color.FromArgb(32, 31, 53);
        [XmlIgnoreAttribute]
        public Color ButtonSelectColor
        {
            get { return buttonSelectColor; }
            set { buttonSelectColor = value; }
        }
        [XmlElement("ButtonSelectColor")]
        public string XmlButtonSelectColor
        {
            get { return KnXmlHelper.SerializeColor(buttonSelectColor); }
            set { buttonSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Assigns each of the seven values to a fresh instance through the public properties.
        /// Color is a struct and ButtonWidth an int, so the copy shares no state with this object,
        /// and later edits to either leave the other unchanged. The new object's fields start at
        /// their defaults and are then overwritten by the initializer.
        /// </summary>
        public KnScrollBarStyle Copy()
        {
            KnScrollBarStyle style = new KnScrollBarStyle()
            {
                ButtonColor = this.ButtonColor,
                ButtonSelectColor = this.ButtonSelectColor,
                ButtonWidth = this.ButtonWidth,
                ScrollBarBackColor = this.ScrollBarBackColor,
                ScrollBarBorderColor = this.ScrollBarBorderColor,
                ScrollBarForeColor = this.ScrollBarForeColor,
                ScrollBarSelectForeColor = this.ScrollBarSelectForeColor
            };
            return style;
        }
    }

}
