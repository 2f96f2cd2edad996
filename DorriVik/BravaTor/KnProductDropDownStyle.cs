/*
 * Describes the layout numbers and look of a drop-down list for picking contracts. It covers how
 * many contract buttons share a row, button margin and item height, the list's height limits,
 * panel and border colors, and button colors in normal and selected state. It also holds the
 * button font and a nested scroll bar style. Apart from that nested style, each setting is a
 * private field with an initializer default behind a property that stores whatever it is given.
 * Numbers and the bool serialize under their own property names. Colors travel as Xml-prefixed
 * strings converted by KnXmlHelper, and the font travels as a KnXmlHelper.XmlFont element.
 */
using IxveZa;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 合约下拉选择列表样式
    /// </summary>
    public class KnProductDropDownStyle
    {
        #region Public属性
        /// <summary>
        /// 每行合约列数
        /// </summary>
        public int ProductNumberPerLine
        {
            // Number of contract buttons on each row, 3 by default. The setter stores the value as
            // given, and it is serialized as the ProductNumberPerLine element.
            get
            {
                return productNumberPerLine;
            }
            set
            {
                productNumberPerLine = value;
            }
        }

        /// <summary>
        /// 合约号按钮bound
        /// </summary>
        public int ButtonMargin
        {
            // Margin around each contract button, 10 by default, serialized under the name
            // ButtonMargin.
            get
            {
                return buttonMargin;
            }
            set
            {
                buttonMargin = value;
            }
        }

        /// <summary>
        /// 下拉列表项高度
        /// </summary>
        public int DropItemHeight
        {
            // Height of one list item, 30 by default.
            get
            {
                return dropItemHeight;
            }
            set
            {
                dropItemHeight = value;
            }
        }

        /// <summary>
        /// 最小高度
        /// </summary>
        public int MinHeight
        {
            // Lower height limit of the list, 15 by default. It is set on its own, and nothing in
            // this class compares it with MaxHeight.
            get 
            {
                return minHeight;
            }
            set 
            {
                minHeight = value;
            }
        }

        /// <summary>
        /// 最大高度
        /// </summary>
        public int MaxHeight
        {
            // Upper height limit, 200 by default. With the default item height of 30, the defaults
            // run from half an item (15 / 30) up to six and two-thirds items (200 / 30).
            get
            {
                return maxHeight;
            }
            set
            {
                maxHeight = value;
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            // Panel background, (255,255,255) by default. XmlIgnore keeps this Color out of the
            // XML, where XmlPnlBackColor carries it as text.
            get
            {
                return pnlBackColor;
            }
            set
            {
                pnlBackColor = value;
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            set
            {
                // Loading the PnlBackColor element writes the same field the Color property uses,
                // so either path changes what PnlBackColor returns.
                pnlBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                // On save, the field is written in the form KnXmlHelper.SerializeColor gives.
                return KnXmlHelper.SerializeColor(pnlBackColor);
            }
        }


        /// <summary>
        /// 前景色
        /// </summary>
        [XmlIgnore]
        public Color PnlForeColor
        {
            // Panel text color, (51,51,51) by default, carried in XML by XmlPnlForeColor.
            get
            {
                return pnlForeColor;
            }
            set
            {
                pnlForeColor = value;
            }
        }

        /// <summary>
        /// 前景色
        /// </summary>
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            set
            {
                // Fills pnlForeColor from the PnlForeColor element, replacing the initializer
                // default.
                pnlForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(pnlForeColor);
            }
        }

        /// <summary>
        /// 下拉列表项是否绘制边框
        /// </summary>
        public bool IsDrawBorder
        {
            // Border flag for list items, true by default, serialized as a plain bool element
            // named IsDrawBorder.
            get
            {
                return isDrawBorder;
            }
            set
            {
                isDrawBorder = value;
            }
        }

        /// <summary>
        /// 边框色
        /// </summary>
        [XmlIgnore]
        public Color BorderColor
        {
            // Border color, (170,170,170) by default, carried in XML by XmlBorderColor.
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
            }
        }

        /// <summary>
        /// 边框色
        /// </summary>
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            set
            {
                // Loading the BorderColor element overwrites the same field that BorderColor
                // returns.
                borderColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(borderColor);
            }
        }


        /// <summary>
        /// 按钮背景色
        /// </summary>
        [XmlIgnore]
        public Color ButtonBackColor
        {
            // Normal-state button background, (255,255,255) by default, with XmlButtonBackColor as
            // its XML form.
            get
            {
                return buttonBackColor;
            }
            set
            {
                buttonBackColor = value;
            }
        }

        /// <summary>
        /// 按钮背景色
        /// </summary>
        [XmlElement("ButtonBackColor")]
        public string XmlButtonBackColor
        {
            set
            {
                buttonBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonBackColor);
            }
        }

        /// <summary>
        /// 按钮字体色
        /// </summary>
        [XmlIgnore]
        public Color ButtonForeColor
        {
            // Normal-state button text color, (51,51,51) by default, the same as the panel text
            // default.
            get
            {
                return buttonForeColor;
            }
            set
            {
                buttonForeColor = value;
            }
        }

        /// <summary>
        /// 按钮字体色
        /// </summary>
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            set
            {
                buttonForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonForeColor);
            }
        }

        /// <summary>
        /// 按钮边框色
        /// </summary>
        [XmlIgnore]
        public Color ButtonBorderColor
        {
            // Normal-state button border color, (225,225,225) by default.
            get
            {
                return buttonBorderColor;
            }
            set
            {
                buttonBorderColor = value;
            }
        }

        /// <summary>
        /// 按钮边框色
        /// </summary>
        [XmlElement("ButtonBorderColor")]
        public string XmlButtonBorderColor
        {
            set
            {
                buttonBorderColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonBorderColor);
            }
        }

        /// <summary>
        /// 按钮选中背景色
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectBackColor
        {
            // Selected button background. It defaults to (255,255,255), the same as the normal
            // background, so with the defaults a selected button differs only in its text color
            // (32,31,53 against 51,51,51) and its border color (0,120,215 against 225,225,225).
            get
            {
                return buttonSelectBackColor;
            }
            set
            {
                buttonSelectBackColor = value;
            }
        }

        /// <summary>
        /// 按钮选中背景色
        /// </summary>
        [XmlElement("ButtonSelectBackColor")]
        public string XmlButtonSelectBackColor
        {
            set
            {
                buttonSelectBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonSelectBackColor);
            }
        }

        /// <summary>
        /// 按钮选中字体色
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectForeColor
        {
            // Selected button text color, carried in XML by XmlButtonSelectForeColor.
            get
            {
                return buttonSelectForeColor;
            }
            set
            {
                buttonSelectForeColor = value;
            }
        }

        /// <summary>
        /// 按钮选中字体色
        /// </summary>
        [XmlElement("ButtonSelectForeColor")]
        public string XmlButtonSelectForeColor
        {
            set
            {
                buttonSelectForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonSelectForeColor);
            }
        }

        /// <summary>
        /// 按钮选中边框色
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectBorderColor
        {
            // Selected button border color, (0,120,215) by default.
            get
            {
                return buttonSelectBorderColor;
            }
            set
            {
                buttonSelectBorderColor = value;
            }
        }

        /// <summary>
        /// 按钮选中边框色
        /// </summary>
        [XmlElement("ButtonSelectBorderColor")]
        public string XmlButtonSelectBorderColor
        {
            set
            {
                buttonSelectBorderColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonSelectBorderColor);
            }
        }

        /// <summary>
        /// 按钮字体
        /// </summary>
        [XmlIgnore]
        public Font ButtonTextFont
        {
            // Button font. Its default comes from KnFontHelper.GetFont with a family name and the
            // size string "12".
            get
            {
                return buttonTextFont;
            }
            set
            {
                buttonTextFont = value;
            }
        }

        /// <summary>
        /// 按钮字体
        /// </summary>
        [XmlElement("ButtonTextFont")]
        public KnXmlHelper.XmlFont XmlButtonTextFont
        {
            // The font is exchanged with XML as a KnXmlHelper.XmlFont, not a string, so it appears
            // as a nested ButtonTextFont element. Loading replaces the field with the Font
            // returned by KnXmlHelper.DeserializeFont.
            set
            {
                buttonTextFont = KnXmlHelper.DeserializeFont(value);
            }
            get
            {
                // On save, the current Font is turned into an XmlFont by
                // KnXmlHelper.SerializeFont.
                return KnXmlHelper.SerializeFont(buttonTextFont);
            }
        }

        /// <summary>
        /// 下拉列表滚动条样式
        /// </summary>
        public KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();
        #endregion

        #region Private属性
        /// <summary>
        /// 每行合约列数
        /// </summary>
        private int productNumberPerLine = 3;

        /// <summary>
        /// 合约号按钮bound
        /// </summary>
        private int buttonMargin = 10;

        /// <summary>
        /// 下拉列表项高度
        /// </summary>
        private int dropItemHeight = 30;

        /// <summary>
        ///最小高度
        /// </summary>
        private int minHeight = 15;

        /// <summary>
        /// 最大高度
        /// </summary>
        private int maxHeight = 200;

        /// <summary>
        /// 背景色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(255, 255, 255);
         
        /// <summary>
        /// 前景色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// 下拉列表项是否绘制边框
        /// </summary>
        private bool isDrawBorder = true;

        /// <summary>
        /// 边框色
        /// </summary>
        private Color borderColor = Color.FromArgb(170, 170, 170);

        /// <summary>
        /// 按钮背景色
        /// </summary>
        private Color buttonBackColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// 按钮字体色
        /// </summary>
        private Color buttonForeColor = Color.FromArgb(51, 51, 51);
        
        /// <summary>
        /// 按钮边框色
        /// </summary>
        private Color buttonBorderColor = Color.FromArgb(225, 225, 225);

        /// <summary>
        /// 按钮选中背景色
        /// </summary>
        private Color buttonSelectBackColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// 按钮选中字体色
        /// </summary>
        private Color buttonSelectForeColor = Color.FromArgb(32,31,53);

        /// <summary>
        /// 按钮选中边框色
        /// </summary>
        private Color buttonSelectBorderColor = Color.FromArgb(0, 120, 215);

        /// <summary>
        /// 按钮字体
        /// </summary>
        private Font buttonTextFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });
        #endregion
    }
}
