/*
 * Holds menu appearance settings: button width and margin, back and fore colors, selected-state
 * colors, an item font and a border switch, plus a nested tool strip style. Colors and the font
 * follow the grid style's pattern, an XmlIgnore property over a private field with an Xml-prefixed
 * proxy that converts through KnXmlHelper for XmlSerializer. There are no methods, and defaults
 * come only from the field initializers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnMenuStyle
    {
        /// <summary>
        /// This public field is written by XmlSerializer as a nested element. Each new KnMenuStyle
        /// builds its own default instance.
        /// </summary>
        public BravaTor.KnToolStripStyle toolStripStyle = new BravaTor.KnToolStripStyle();

        /// <summary>
        /// Button width 50 and margin 3 are plain ints with no range check.
        /// </summary>
        private int menuButtonWidth = 50;
        public int MenuButtonWidth
        {
            get { return this.menuButtonWidth; }
            set { this.menuButtonWidth = value; }
        }

        private int menuButtonMargin = 3;
        public int MenuButtonMargin
        {
            get { return this.menuButtonMargin; }
            set { this.menuButtonMargin = value; }
        }

        /// <summary>
        /// The back color defaults to (240, 240, 240) and is saved as text through
        /// XmlMenuBackColor.
        /// </summary>
        private Color menuBackColor = Color.FromArgb(240, 240, 240);
        [System.Xml.Serialization.XmlIgnore]
        public Color MenuBackColor
        {
            get { return this.menuBackColor; }
            set { this.menuBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("MenuBackColor")]
        public string XmlMenuBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.menuBackColor);
            }
            set
            {
                this.menuBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        private Color menuForeColor = Color.FromArgb(16, 16, 16);
        [System.Xml.Serialization.XmlIgnore]
        public Color MenuForeColor
        {
            get { return this.menuForeColor; }
            set { this.menuForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("MenuForeColor")]
        public string XmlMenuForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.menuForeColor);
            }
            set
            {
                this.menuForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// The selected back color defaults to black and is saved under a differently named
        /// element, shown below.
        /// </summary>
        private Color menuSelectBackColor = Color.Black;
        [System.Xml.Serialization.XmlIgnore]
        public Color MenuSelectBackColor
        {
            get { return this.menuSelectBackColor; }
            set { this.menuSelectBackColor = value; }
        }
        /// <summary>
        /// The element name MenuSelectColor does not match the property name MenuSelectBackColor.
        /// Saved files use this name, so if it changes, existing values are ignored on load and the
        /// default black remains.
        /// </summary>
        [System.Xml.Serialization.XmlElement("MenuSelectColor")]
        public string XmlMenuSelectColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.menuSelectBackColor);
            }
            set
            {
                this.menuSelectBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        private Color menuSelectForeColor = Color.FromArgb(210, 224, 237);
        [System.Xml.Serialization.XmlIgnore]
        public Color MenuSelectForeColor
        {
            get { return this.menuSelectForeColor; }
            set { this.menuSelectForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("MenuSelectForeColor")]
        public string XmlMenuSelectForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.menuSelectForeColor);
            }
            set
            {
                this.menuSelectForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// The selected border color defaults to (51, 153, 255) and follows the same proxy pattern.
        /// </summary>
        private Color menuSelectBorderColor = Color.FromArgb(51, 153, 255);
        [System.Xml.Serialization.XmlIgnore]
        public Color MenuSelectBorderColor
        {
            get { return this.menuSelectBorderColor; }
            set { this.menuSelectBorderColor = value; }
        }
        [System.Xml.Serialization.XmlElement("MenuSelectBorderColor")]
        public string XmlMenuSelectBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.menuSelectBorderColor);
            }
            set
            {
                this.menuSelectBorderColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// The item font is built per instance through KnFontHelper.GetFont with size "12".
        /// XmlMenuItemFont carries it through XML as an XmlFont object.
        /// </summary>
        private Font menuItemFont = KnFontHelper.GetFont("宋体", "12");
        [System.Xml.Serialization.XmlIgnore]
        public Font MenuItemFont
        {
            get { return this.menuItemFont; }
            set { this.menuItemFont = value; }
        }
        [System.Xml.Serialization.XmlElement("MenuItemFont")]
        public KnXmlHelper.XmlFont XmlMenuItemFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.menuItemFont);
            }
            set
            {
                this.menuItemFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// The border switch defaults to off and is a plain bool with no proxy.
        /// </summary>
        private bool isDrawBorder = false;
        public bool IsDrawBorder
        {
            get { return this.isDrawBorder; }
            set { this.isDrawBorder = value; }
        }
    }
}
