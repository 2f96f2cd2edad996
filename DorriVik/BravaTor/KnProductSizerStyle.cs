/*
 * Holds the sizes, margins, colors and fonts of an input control whose text box sits between left
 * and right move areas. It covers border width, the step moved per click, and the text box's left
 * and side margins. It also covers background colors for the control, panel and text box, and
 * separate normal and selected colors and fonts for the text and button text. Each value is a
 * private field with an initializer default behind a property that stores it as given. Colors and
 * fonts are XmlIgnore and reach XML through Xml-prefixed properties converted by KnXmlHelper;
 * integers serialize directly under their names.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 输入控件样式
    /// </summary>
    public class KnProductSizerStyle
    {
        #region Public属性

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ControlBackColor
        {
            // Background of the whole control, (0,0,0) by default. This differs from the panel and
            // text box defaults, which are both (26,26,26).
            get
            {
                return controlBackColor;
            }
            set
            {
                controlBackColor = value;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            set
            {
                // Reads the ControlBackColor element into the same field that ControlBackColor
                // returns.
                controlBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(controlBackColor);
            }
        }
        /// <summary>
        /// 边框宽度
        /// </summary>
        public int BorderWidth
        {
            // Border width, 1 by default, stored as given and serialized as BorderWidth.
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }

        /// <summary>
        /// 点击左右滑动区时，滑动宽度
        /// </summary>
        public int MoveStepWidth
        {
            // Width moved on each click of a left or right move area, 50 by default.
            get
            {
                return moveStepWidth;
            }
            set
            {
                moveStepWidth = value;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            // Panel background, (26,26,26) by default, the same default as TextBackColor.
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
        /// 背景颜色
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            set
            {
                // Loading the PnlBackColor element overwrites the field that PnlBackColor returns.
                pnlBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(pnlBackColor);
            }
        }


        /// <summary>
        /// 文本框起始坐标与控件左侧间距
        /// </summary>
        public int LeftMargin
        {
            // Gap from the control's left edge to where the text box starts, 25 by default.
            get
            {
                return leftMargin;
            }
            set
            {
                leftMargin = value;
            }
        }

        /// <summary>
        /// 文本框左右边与移动区的间距
        /// </summary>
        public int TextMargin
        {
            // Gap between each side of the text box and the neighboring move area, 15 by default.
            get
            {
                return textMargin;
            }
            set
            {
                textMargin = value;
            }
        }

        /// <summary>
        /// 输入框背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TextBackColor
        {
            // Text box background in normal state, (26,26,26). Its selected counterpart,
            // TextSelectBackColor, defaults to (77,77,77).
            get
            {
                return textBackColor;
            }
            set
            {
                textBackColor = value;
            }
        }
        
        /// <summary>
        ///  输入框背景颜色
        /// </summary>
        [XmlElement("TextBackColor")]
        public string XmlTextBackColor
        {
            set
            {
                // Loading the TextBackColor element sets the same field, converted by
                // KnXmlHelper.DeserializeColor.
                textBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(textBackColor);
            }
        }

        /// <summary>
        /// 输入字体颜色
        /// </summary>
        [XmlIgnore]
        public Color TextForeColor
        {
            // Normal text color, (150,150,150) by default, the same default as ButtonForeColor.
            // The selected counterparts default to (211,211,211) for text and (240,240,240) for
            // buttons.
            get
            {
                return textForeColor;
            }
            set
            {
                textForeColor = value;
            }
        }

        /// <summary>
        /// 输入字体颜色
        /// </summary>
        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            set
            {
                textForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(textForeColor);
            }
        }

        /// <summary>
        /// 输入框选中背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TextSelectBackColor
        {
            // Selected text box background, carried in XML by XmlTextSelectBackColor.
            get
            {
                return textSelectBackColor;
            }
            set
            {
                textSelectBackColor = value;
            }
        }

        /// <summary>
        /// 输入框选中背景颜色
        /// </summary>
        [XmlElement("TextSelectBackColor")]
        public string XmlTextSelectBackColor
        {
            set
            {
                textSelectBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(textSelectBackColor);
            }
        }

        /// <summary>
        /// 输入字体选中颜色
        /// </summary>
        [XmlIgnore]
        public Color TextSelectForeColor
        {
            // Selected text color, (211,211,211) by default.
            get
            {
                return textSelectForeColor;
            }
            set
            {
                textSelectForeColor = value;
            }
        }

        /// <summary>
        /// 输入字体选中颜色
        /// </summary>
        [XmlElement("TextSelectForeColor")]
        public string XmlTextSelectForeColor
        {
            set
            {
                textSelectForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(textSelectForeColor);
            }
        }

        /// <summary>
        /// 按钮字体颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonForeColor
        {
            // Button text color in normal state. Buttons have only text colors here, one for
            // normal and one for selected, with no background or border colors of their own.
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
        /// 按钮字体颜色
        /// </summary>
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            set
            {
                // Reads the ButtonForeColor element into buttonForeColor.
                buttonForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(buttonForeColor);
            }
        }


        /// <summary>
        /// 按钮选中字体颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectForeColor
        {
            // Button text color in selected state, (240,240,240) by default.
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
        /// 按钮选中字体颜色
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
        /// 输入字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // Text font in normal state. Its selected counterpart, TextSelectFont, comes from a
            // second GetFont call with the same family and the size string "13". The two fields
            // therefore start alike but are set independently.
            get
            {
                return textFont;
            }
            set
            {
                textFont = value;
            }
        }

        /// <summary>
        /// 输入字体
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            set
            {
                // Loaded from the TextFont element as a KnXmlHelper.XmlFont and turned back into a
                // Font by KnXmlHelper.DeserializeFont.
                textFont = KnXmlHelper.DeserializeFont(value);
            }
            get
            {
                return KnXmlHelper.SerializeFont(textFont);
            }
        }

        /// <summary>
        /// 输入字体选中
        /// </summary>
        [XmlIgnore]
        public Font TextSelectFont
        {
            // Font for the selected state, kept in its own field so that changing it leaves
            // TextFont unchanged.
            get
            {
                return textSelectFont;
            }
            set
            {
                textSelectFont = value;
            }
        }

        /// <summary>
        /// 输入字体选中
        /// </summary>
        [XmlElement("TextSelectFont")]
        public KnXmlHelper.XmlFont XmlTextSelectFont
        {
            set
            {
                // Loads TextSelectFont from its own nested element, using the same XmlFont
                // conversion as XmlTextFont.
                textSelectFont = KnXmlHelper.DeserializeFont(value);
            }
            get
            {
                return KnXmlHelper.SerializeFont(textSelectFont);
            }
        }

        #endregion

        #region Private属性
        /// <summary>
        /// 边框宽度
        /// </summary>
        private int borderWidth = 1;

        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color controlBackColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// 点击左右滑动区时，滑动宽度
        /// </summary>
        private int moveStepWidth = 50;

        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(26, 26, 26);

        /// <summary>
        /// 文本框起始坐标与控件左侧间距
        /// </summary>
        private int leftMargin = 25;

        /// <summary>
        /// 文本框左右边与移动区的间距
        /// </summary>
        private int textMargin = 15;

        /// <summary>
        /// 输入框背景颜色
        /// </summary>
        private Color textBackColor = Color.FromArgb(26, 26, 26);

        /// <summary>
        /// 输入字体颜色
        /// </summary>
        private Color textForeColor = Color.FromArgb(150, 150, 150);

        /// <summary>
        /// 输入框选中背景颜色
        /// </summary>
        private Color textSelectBackColor = Color.FromArgb(77, 77, 77);

        /// <summary>
        /// 输入字体选中颜色
        /// </summary>
        private Color textSelectForeColor = Color.FromArgb(211, 211, 211);

        /// <summary>
        /// 按钮字体颜色
        /// </summary>
        private Color buttonForeColor = Color.FromArgb(150, 150, 150);

        /// <summary>
        ///按钮选中字体颜色
        /// </summary>
        private Color buttonSelectForeColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// 输入字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });

        /// <summary>
        /// 输入字体选中
        /// </summary>
        private Font textSelectFont = KnFontHelper.GetFont(new string[] { "宋体", "13" }); 
        #endregion
    }
}
