/*
 * Holds the sizes, fonts and colors for a set of tab buttons with a header area and a handle
 * rectangle. It only stores values. Color and Font properties are excluded from XML by XmlIgnore
 * and saved through paired properties that convert via KnXmlHelper. Int, float and Rectangle
 * values are written directly by XmlSerializer.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 报价和行情视图面板
    /// </summary>
    [Serializable]
    public class KnTabStyle
    {
        #region 变量与属性

        [XmlIgnore]
        public Color OpenHandleColor {
            get => openHandleColor;
            set => openHandleColor = value;
        }
        [XmlElement("OpenHandleColor")]
        public string XmlOpenHandleColor {
            get => KnXmlHelper.SerializeColor(openHandleColor);
            set => openHandleColor = KnXmlHelper.DeserializeColor(value);
        }

        //变量与属性
        public int HeaderMargin {
            get => headerMargin;
            set => headerMargin = value;
        }
        public int LeftMargin { 
            get => leftMargin;
            set => leftMargin = value;
        }
        /// <summary>
        /// By default TabWidth 30 exceeds TabButtonWidth 25 by 5, but nothing here keeps the button
        /// narrower than the tab.
        /// </summary>
        public int TabWidth {
            get => tabWidth;
            set => tabWidth = value;
        }
        public int TabButtonWidth { 
            get => tabButtonWidth;
            set => tabButtonWidth = value;
        }
        /// <summary>
        /// The default of 85 against a width of 25 makes each tab button more than three times as
        /// tall as it is wide.
        /// </summary>
        public int TabButtonHeight { 
            get => tabButtonHeight;
            set => tabButtonHeight = value;
        }
        public int TabUpMargin {
            get => tabUpMargin;
            set => tabUpMargin = value;
        }
        public int TabDownMargin {
            get => tabDownMargin;
            set => tabDownMargin = value;
        }
        [XmlIgnore]
        public Font TextFont {
            get => textFont;
            set => textFont = value;
        }
        /// <summary>
        /// Reads call SerializeFont on the current TextFont, and writes replace it via
        /// DeserializeFont, so the XML holds only the surrogate form.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont {
            get => KnXmlHelper.SerializeFont(textFont);
            set => textFont = KnXmlHelper.DeserializeFont(value);
        }
        [XmlIgnore]
        public Font TextLetterFont {
            get => textLetterFont;
            set => textLetterFont = value;
        }
        [XmlElement("TextLetterFont")]
        public KnXmlHelper.XmlFont XmlTextLetterFont { 
            get => KnXmlHelper.SerializeFont(textLetterFont);
            set => textLetterFont = KnXmlHelper.DeserializeFont(value);
        }
        [XmlIgnore]
        public Color TabBackColor {
            get => tabBackColor;
            set => tabBackColor = value;
        }
        [XmlElement("TabBackColor")]
        public string XmlTabBackColor { 
            get => KnXmlHelper.SerializeColor(tabBackColor);
            set => tabBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color TabButtonSelectColor { 
            get => tabButtonSelectColor;
            set => tabButtonSelectColor = value;
        }
        [XmlElement("TabButtonSelectColor")]
        public string XmlTabButtonSelectColor { 
            get => KnXmlHelper.SerializeColor(tabButtonSelectColor);
            set => tabButtonSelectColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color TabButtonFontColor { 
            get => tabButtonFontColor;
            set => tabButtonFontColor = value;
        }
        [XmlElement("TabButtonFontColor")]
        public string XmlTabButtonFontColor {
            get => KnXmlHelper.SerializeColor(tabButtonFontColor);
            set => tabButtonFontColor = KnXmlHelper.DeserializeColor(value);
        }
        /// <summary>
        /// This shares its default (211,211,211) with TabButtonFontColor, so the two are equal
        /// until one of them is changed.
        /// </summary>
        [XmlIgnore]
        public Color TabButtonSelectFontColor { 
            get => tabButtonSelectFontColor;
            set => tabButtonSelectFontColor = value;
        }
        [XmlElement("TabButtonSelectFontColor")]
        public string XmlTabButtonSelectFontColor {
            get => KnXmlHelper.SerializeColor(tabButtonSelectFontColor);
            set => tabButtonSelectFontColor = KnXmlHelper.DeserializeColor(value);
        }
        /// <summary>
        /// A separate float size, stored apart from the sizes inside TextFont and TextLetterFont
        /// and written as a plain number.
        /// </summary>
        public float TabButtonFontSize {
            get => tabButtonFontSize;
            set => tabButtonFontSize = value;
        }
        [XmlIgnore]
        public Color TabButtonBorderColor { 
            get => tabButtonBorderColor;
            set => tabButtonBorderColor = value;
        }
        [XmlElement("TabButtonBorderColor")]
        public string XmlTabButtonBorderColor { 
            get => KnXmlHelper.SerializeColor(tabButtonBorderColor);
            set => tabButtonBorderColor = KnXmlHelper.DeserializeColor(value);
        }
        /// <summary>
        /// The default (8,8,15,15) ends at 23 on both axes, inside the HeaderMargin of 30.
        /// Rectangle is a struct, so the getter returns a copy; assign a whole new Rectangle to
        /// change it.
        /// </summary>
        public Rectangle OpenSetHandleRectangle { 
            get => openSetHandleRectangle;
            set => openSetHandleRectangle = value;
        }

        //变量与属性默认值
        private Color openHandleColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// headerMargin and tabWidth both default to 30 but are independent settings.
        /// </summary>
        private int headerMargin = 30; //窗口头部高度
        private int leftMargin = 5; //标签距离窗口左边距
        private int tabWidth = 30; //标签所占据的宽度
        private int tabButtonWidth = 25; //标签按钮宽度
        private int tabButtonHeight = 85; //标签按钮高度
        private int tabUpMargin = 10; //标签距离上边距
        private int tabDownMargin = 25; //标签距离下边距

        /// <summary>
        /// The two fonts use different face names and the size strings 13 and 14. Both are created
        /// through KnFontHelper.GetFont each time a style object is constructed.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "13");
        private Font textLetterFont = KnFontHelper.GetFont("Calibri", "14");
        /// <summary>
        /// FromArgb with three arguments sets alpha to 255, so these color defaults are opaque.
        /// </summary>
        private Color tabBackColor = Color.FromArgb(26, 26, 26);
        private Color tabButtonSelectColor = Color.FromArgb(0, 0, 0);
        private Color tabButtonFontColor =  Color.FromArgb(211, 211, 211);
        private Color tabButtonSelectFontColor = Color.FromArgb(211, 211, 211);
        private float tabButtonFontSize = 9;
        private Color tabButtonBorderColor = Color.FromArgb(0, 0, 0);
        private Rectangle openSetHandleRectangle = new Rectangle(8, 8, 15, 15);

        #endregion
    }
}
