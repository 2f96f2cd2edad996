/*
 * Holds layout sizes, colors, fonts and two nested style objects for a panel with a scroll bar and
 * a row of buttons. It only stores values: nothing here keeps widths between ScrollBarMinWidth and
 * ScrollBarMaxWidth or checks that fonts are non-null. Each Color and Font is marked XmlIgnore and
 * paired with a property, converted through KnXmlHelper, that XmlSerializer reads and writes
 * instead. Both members of a pair use the same private field.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 报价和计时工具尺样式
    /// </summary>
     [Serializable]
    public class KnSizerToolStyle
    {
        #region 成员属性

        //窗体属性
        public int PnlHeight {
            get => pnlHeight;
            set => pnlHeight = value;
        }
        public int ScrollBarHeight {
            get => scrollBarHeight;
            set => scrollBarHeight = value;
        }
        public int ScrollBarY {
            get => scrollBarY;
            set => scrollBarY = value;
        }
        /// <summary>
        /// The default of 115 lies inside the 70 to 500 range given by ScrollBarMinWidth and
        /// ScrollBarMaxWidth, but the setter does not clamp to that range.
        /// </summary>
        public int ScrollBarWidth {
            get => scrollBarWidth;
            set => scrollBarWidth = value;
        }
        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy. Changing X or Width on the result
        /// leaves the stored value unchanged; to change it, assign a whole Rectangle.
        /// </summary>
        public Rectangle DragImageRectangle {
            get => dragImageRectangle;
            set => dragImageRectangle = value;
        }
        [XmlIgnore]
        public Color DragImageColor {
            get => dragImageColor;
            set => dragImageColor = value;
        }
        [XmlElement("DragImageColor")]
        public string XmlDragImageColor {
            get => KnXmlHelper.SerializeColor(dragImageColor);
            set => dragImageColor = KnXmlHelper.DeserializeColor(value);
        }
        public int ScrollBarLeftMargin {
            get => scrollBarLeftMargin;
            set => scrollBarLeftMargin = value;
        }
        public int ScrollBarRightMargin {
            get => scrollBarRightMargin;
            set => scrollBarRightMargin = value;
        }
        public int ScrollBarMinWidth {
            get => scrollBarMinWidth;
            set => scrollBarMinWidth = value;
        }
        public int ScrollBarMaxWidth {
            get => scrollBarMaxWidth;
            set => scrollBarMaxWidth = value;
        }
        public int OperateWidth {
            get => operateWidth;
            set => operateWidth = value;
        }
        public int OperateButtonOffsetY {
            get => operateButtonOffsetY;
            set => operateButtonOffsetY = value;
        }
        public int MoveStepWidth {
            get => moveStepWidth;
            set => moveStepWidth = value;
        }
        public int TextMargin {
            get => textMargin;
            set => textMargin = value;
        }

        //报价和计时工具钮样式
        [XmlIgnore]
        public Font SizerButtonFont {
            get => sizerButtonFont;
            set => sizerButtonFont = value;
        }
        [XmlElement("SizerButtonFont")]
        public KnXmlHelper.XmlFont XmlSizerButtonFont {
            get => KnXmlHelper.SerializeFont(sizerButtonFont);
            set => sizerButtonFont = KnXmlHelper.DeserializeFont(value);
        }
        [XmlIgnore]
        public Font SizerButtonSelectFont {
            get => sizerButtonSelectFont;
            set => sizerButtonSelectFont = value;
        }
        [XmlElement("SizerButtonSelectFont")]
        public KnXmlHelper.XmlFont XmlSizerButtonSelectFont {
            get => KnXmlHelper.SerializeFont(sizerButtonSelectFont);
            set => sizerButtonSelectFont = KnXmlHelper.DeserializeFont(value);
        }
        [XmlIgnore]
        public Color SizerBackColor {
            get => sizerBackColor;
            set => sizerBackColor = value;
        }
        [XmlElement("SizerBackColor")]
        public string XmlSizerBackColor {
            get => KnXmlHelper.SerializeColor(sizerBackColor);
            set => sizerBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color SizerButtonForeColor {
            get => sizerButtonForeColor;
            set => sizerButtonForeColor = value;
        }
        [XmlElement("SizerButtonForeColor")]
        public string XmlSizerButtonForeColor {
            get => KnXmlHelper.SerializeColor(sizerButtonForeColor);
            set => sizerButtonForeColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color SizerSelectedButtonBackColor {
            get => sizerSelectedButtonBackColor;
            set => sizerSelectedButtonBackColor = value;
        }
        [XmlElement("SizerSelectedButtonBackColor")]
        public string XmlSizerSelectedButtonBackColor {
            get => KnXmlHelper.SerializeColor(sizerSelectedButtonBackColor);
            set => sizerSelectedButtonBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color SizerSelectedButtonForeColor {
            get => sizerSelectedButtonForeColor;
            set => sizerSelectedButtonForeColor = value;
        }
        [XmlElement("SizerSelectedButtonForeColor")]
        public string XmlSizerSelectedButtonForeColor {
            get => KnXmlHelper.SerializeColor(sizerSelectedButtonForeColor);
            set => sizerSelectedButtonForeColor = KnXmlHelper.DeserializeColor(value);
        }
        /// <summary>
        /// Plain ints like this one are written directly by XmlSerializer with no surrogate
        /// property.
        /// </summary>
        public int SizerButtonGap {
            get => sizerButtonGap;
            set => sizerButtonGap = value;
        }
        public int SizerLeftMargin {
            get => sizerLeftMargin;
            set => sizerLeftMargin = value;
        }
        [XmlIgnore]
        public Color SizerButtonInnerBorderColor {
            get => sizerButtonInnerBorderColor;
            set => sizerButtonInnerBorderColor = value;
        }
        [XmlElement("SizerButtonInnerBorderColor")]
        public string XmlSizerButtonInnerBorderColor {
            get => KnXmlHelper.SerializeColor(sizerButtonInnerBorderColor);
            set => sizerButtonInnerBorderColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color SizerButtonOuterBorderColor {
            get => sizerButtonOuterBorderColor;
            set => sizerButtonOuterBorderColor = value;
        }
        [XmlElement("SizerButtonOuterBorderColor")]
        public string XmlSizerButtonOuterBorderColor {
            get => KnXmlHelper.SerializeColor(sizerButtonOuterBorderColor);
            set => sizerButtonOuterBorderColor = KnXmlHelper.DeserializeColor(value);
        }

        //滚动条样式
        public KnScrollBarStyle SizerHScrollBarStyle = new KnScrollBarStyle();
        public KnProductSizerStyle productSizerStyle = new KnProductSizerStyle();

        //文本设置
        private int pnlHeight = 30; //窗口高度
        private int scrollBarHeight = 10; //滚动条高度
        private int scrollBarY = 8; //滚动条距离窗体顶部高度
        private int scrollBarWidth = 115; //滚动条默认宽度

        private Rectangle dragImageRectangle = new Rectangle(0, 0, 1, 1); //滚动条拖动区域矩形
        private Color dragImageColor = Color.FromArgb(64, 64, 64); //滚动条可拖动区域图片的背景色

        /// <summary>
        /// Both margins default to 10; this class stores them but applies no limit with them.
        /// </summary>
        private int scrollBarLeftMargin = 10; //滚动条位置限制
        private int scrollBarRightMargin = 10; //滚动条位置限制
        private int scrollBarMinWidth = 70; //滚动条最小宽度
        private int scrollBarMaxWidth = 500; //滚动条最大宽度
        private int operateWidth = 15; //报价区域的宽度

        /// <summary>
        /// At -2 this is the only negative default here. As an offset it has no lower bound in this
        /// class.
        /// </summary>
        private int operateButtonOffsetY = -2; //工具尺内部按钮偏移量
        private int moveStepWidth = 25; //工具尺按钮移动宽度
        /// <summary>
        /// The default of 15 equals operateWidth, but the two are separate settings.
        /// </summary>
        private int textMargin = 15;

        //报价和计时工具钮样式
        private Font sizerButtonFont = KnFontHelper.GetFont("宋体", "13");
        private Font sizerButtonSelectFont = KnFontHelper.GetFont("宋体", "13");
        /// <summary>
        /// FromArgb with three arguments sets alpha to 255, so every color default in this block is
        /// opaque, as is Color.Black.
        /// </summary>
        private Color sizerBackColor = Color.FromArgb(26, 26, 26);
        private Color sizerButtonForeColor = Color.FromArgb(150, 150, 150);
        private Color sizerSelectedButtonBackColor =  Color.FromArgb(77, 77, 77);
        private Color sizerSelectedButtonForeColor =  Color.FromArgb(211, 211, 211);
        private int sizerButtonGap = 2; //报价工具尺内部按钮之间的距离
        private int sizerLeftMargin = 2; //报价工具尺框架距离报价框架的左边有一定间隔
        private Color sizerButtonInnerBorderColor = Color.Black;
        private Color sizerButtonOuterBorderColor = Color.FromArgb(42, 42, 42);

        #endregion
    }
}
