/*
 * Holds the appearance settings for a product drop-down list: how many items sit on one row, the
 * panel, text and line colours for normal and selected items, and the size, margin and font of the
 * item buttons. Each Color and the Font sit in a private field behind two properties. One is a
 * typed property marked XmlIgnore, for code to use. The other is a string or XmlFont twin that
 * XmlSerializer writes under the same element name, converting through KnXmlHelper. The int
 * settings serialize directly, and defaults come from field initializers, so an element missing
 * from the XML keeps its default.
 */
using System;

using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
[Serializable]
    public class KnDropListStyle
    {

        /// <summary>
        /// The setter stores any value without a range check, so zero or a negative count is kept
        /// as given.
        /// </summary>
        private int productNumberInOneLine = 3;//品种下拉列中一行显示的个数
        private Color productPanelBackColor = Color.White;
        private Color productForeColor = Color.FromArgb(32, 31, 53);
        private Color productLineColor = Color.FromArgb(225, 225, 225);
        /// <summary>
        /// Selected items share the unselected fore colour by default; only the line colour
        /// changes, from (225,225,225) to (0,120,215), so the line is what tells the two states
        /// apart.
        /// </summary>
        private Color productSelectForeColor = Color.FromArgb(32, 31, 53);
        private Color productSelectLineColor = Color.FromArgb(0, 120, 215);
        /// <summary>
        /// Plain int settings like these serialize as elements named after their public properties,
        /// with no conversion helper.
        /// </summary>
        private int productButtonWidth = 50;
        private int productButtonHeight = 30;
        private int productButtonMargin = 5;
        /// <summary>
        /// Built once per instance by KnFontHelper from family 宋体 at size 12. Font has no
        /// parameterless constructor, so XmlSerializer cannot handle it directly and it is
        /// persisted through XmlProductButtonFont instead.
        /// </summary>
        private Font productButtonFont = KnFontHelper.GetFont("宋体", 12);

        public KnDropListStyle()
        { }




        public int ProductNumberInOneLine
        {
            get
            {
                return productNumberInOneLine;
            }

            set
            {
                productNumberInOneLine = value;
            }
        }

        /// <summary>
        /// Hidden from XML; the string twin XmlProductPanelBackColor reads and writes the same
        /// field under the element name ProductPanelBackColor.
        /// </summary>
        [XmlIgnore()]
        public Color ProductPanelBackColor
        {
            get
            {
                return productPanelBackColor;
            }
            set
            {
                productPanelBackColor = value;
            }
        }

        /// <summary>
        /// The getter converts the colour with KnXmlHelper.SerializeColor when saving, and the
        /// setter parses it with DeserializeColor when loading, so this property and
        /// ProductPanelBackColor always reflect one field.
        /// </summary>
        [XmlElement("ProductPanelBackColor")]
        public string XmlProductPanelBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(productPanelBackColor);
            }
            set
            {
                productPanelBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore()]
        public Color ProductForeColor
        {
            get
            {
                return productForeColor;
            }
            set
            {
                productForeColor = value;
            }
        }

        [XmlElement("ProductForeColor")]
        public string XmlProductForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(productForeColor);
            }
            set
            {
                productForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore()]
        public Color ProductLineColor
        {
            get
            {
                return productLineColor;
            }
            set
            {
                productLineColor = value;
            }
        }

        [XmlElement("ProductLineColor")]
        public string XmlProductLineColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(productLineColor);
            }
            set
            {
                productLineColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore()]
        public Color ProductSelectForeColor
        {
            get
            {
                return productSelectForeColor;
            }
            set
            {
                productSelectForeColor = value;
            }
        }

        [XmlElement("ProductSelectForeColor")]
        public string XmlProductSelectForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(productSelectForeColor);
            }
            set
            {
                productSelectForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore()]
        public Color ProductSelectLineColor
        {
            get
            {
                return productSelectLineColor;
            }
            set
            {
                productSelectLineColor = value;
            }
        }

        [XmlElement("ProductSelectLineColor")]
        public string XmlProductSelectLineColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(productSelectLineColor);
            }
            set
            {
                productSelectLineColor = KnXmlHelper.DeserializeColor(value);
            }
        }



        public int ProductButtonWidth
        {
            get
            {
                return productButtonWidth;
            }

            set
            {
                productButtonWidth = value;
            }
        }

        public int ProductButtonHeight
        {
            get
            {
                return productButtonHeight;
            }

            set
            {
                productButtonHeight = value;
            }
        }

        public int ProductButtonMargin
        {
            get
            {
                return productButtonMargin;
            }

            set
            {
                productButtonMargin = value;
            }
        }

        [XmlIgnore()]
        public Font ProductButtonFont
        {
            get
            {
                return productButtonFont;
            }
            set
            {
                productButtonFont = value;
            }
        }

        /// <summary>
        /// Saved under the element ProductButtonFont. On load, KnXmlHelper.DeserializeFont turns
        /// the XmlFont back into a Font, which replaces the default font built by the field
        /// initializer.
        /// </summary>
        [XmlElement("ProductButtonFont")]
        public KnXmlHelper.XmlFont XmlProductButtonFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(productButtonFont);
            }
            set
            {
                productButtonFont = KnXmlHelper.DeserializeFont(value);
            }
        }
    }
}
