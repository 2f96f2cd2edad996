/*
 * Holds the colours, fonts, sizes and nested text box and rolling label styles for a bottom status
 * strip, each starting from a built-in default, in a shape that System.Xml.Serialization can read
 * and write. Every colour lives in a private field that is exposed twice: once as a Color property
 * marked XmlIgnore for drawing code, and once as a string property that the serializer uses,
 * converting through KnXmlHelper.SerializeColor and DeserializeColor. Fonts follow the same
 * pairing with KnXmlHelper.XmlFont, while the int sizes are serialized as they are. Both views
 * read and write the same field, so a change made through one is seen at once through the other.
 */
using DorriVik.BravaTor;
using System;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnBottomStatusStyle
    {
        #region 

        /// <summary>
        /// Field initializers run for every new instance, including the one the serializer creates
        /// before reading, so a colour element missing from the XML leaves this default in place.
        /// </summary>
        private Color bottomStatusBackColor = Color.FromArgb(206, 207, 213);

        /// <summary>
        /// XmlIgnore keeps the Color itself out of the XML; its value reaches the file only through
        /// the string property below, under the element name that property declares.
        /// </summary>
        [XmlIgnore]
        public Color BottomStatusBackColor
        {
            get { return bottomStatusBackColor; }
            set { bottomStatusBackColor = value; }
        }
        /// <summary>
        /// The element name is given explicitly, so renaming the property leaves stored XML
        /// readable, but changing the element string would stop files written under the old name
        /// from loading this colour.
        /// </summary>
        [XmlElement("BottomStatusBackColor")]
        public string XmlBottomStatusBackColor
        {
            get { return KnXmlHelper.SerializeColor(bottomStatusBackColor); }
            // Loading assigns the backing field directly, so whatever KnXmlHelper.DeserializeColor
            // returns for the stored text becomes the colour, with no further check here.
            set { bottomStatusBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The element name keeps the spelling BottomSliptLineColor, and stored XML must use that
        /// spelling to load this colour.
        /// </summary>
        private Color bottomSliptLineColor = Color.FromArgb(196, 197, 204);

        [XmlIgnore]
        public Color BottomSliptLineColor
        {
            get { return bottomSliptLineColor; }
            set { bottomSliptLineColor = value; }
        }
        [XmlElement("BottomSliptLineColor")]
        public string XmlBottomSliptLineColor
        {
            get { return KnXmlHelper.SerializeColor(bottomSliptLineColor); }
            set { bottomSliptLineColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color bottomStatusForeColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color BottomStatusForeColor
        {
            get { return bottomStatusForeColor; }
            set { bottomStatusForeColor = value; }
        }
        [XmlElement("BottomStatusForeColor")]
        public string XmlBottomStatusForeColor
        {
            get { return KnXmlHelper.SerializeColor(bottomStatusForeColor); }
            set { bottomStatusForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// This colour and the two notice colours below all start as Color.Red but are separate
        /// fields, so each can be changed alone; the plain order colour between them starts as
        /// Color.Green.
        /// </summary>
        private Color bottomErrorOrderForeColor = Color.Red;

        [XmlIgnore]
        public Color BottomErrorOrderForeColor
        {
            get { return bottomErrorOrderForeColor; }
            set { bottomErrorOrderForeColor = value; }
        }
        [XmlElement("BottomErrorOrderForeColor")]
        public string XmlBottomErrorOrderForeColor
        {
            get { return KnXmlHelper.SerializeColor(bottomErrorOrderForeColor); }
            set { bottomErrorOrderForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color bottomOrderForeColor = Color.Green;

        [XmlIgnore]
        public Color BottomOrderForeColor
        {
            get { return bottomOrderForeColor; }
            set { bottomOrderForeColor = value; }
        }
        [XmlElement("BottomOrderForeColor")]
        public string XmlBottomOrderForeColor
        {
            get { return KnXmlHelper.SerializeColor(bottomOrderForeColor); }
            set { bottomOrderForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color bottomNoticeForeColor = Color.Red;

        [XmlIgnore]
        public Color BottomNoticeForeColor
        {
            get { return bottomNoticeForeColor; }
            set { bottomNoticeForeColor = value; }
        }
        [XmlElement("BottomNoticeForeColor")]
        public string XmlBottomNoticeForeColor
        {
            get { return KnXmlHelper.SerializeColor(bottomNoticeForeColor); }
            set { bottomNoticeForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color bottomNoticeFlickerForeColor = Color.Red;

        [XmlIgnore]
        public Color BottomNoticeFlickerForeColor
        {
            get { return bottomNoticeFlickerForeColor; }
            set { bottomNoticeFlickerForeColor = value; }
        }
        [XmlElement("BottomNoticeFlickerForeColor")]
        public string XmlBottomNoticeFlickerForeColor
        {
            get { return KnXmlHelper.SerializeColor(bottomNoticeFlickerForeColor); }
            set { bottomNoticeFlickerForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// Each instance asks KnFontHelper.GetFont for its own Font from the same two-entry string
        /// array; all three fonts in this class start from that array.
        /// </summary>
        private Font bottomStatusMessageFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });

        [XmlIgnore]
        public Font BottomStatusMessageFont
        {
            get { return bottomStatusMessageFont; }
            set { bottomStatusMessageFont = value; }
        }

        /// <summary>
        /// A font is written as a KnXmlHelper.XmlFont child element rather than a string, and
        /// reading one replaces the field with the Font that DeserializeFont builds.
        /// </summary>
        [XmlElement("BottomStatusMessageFont")]
        public KnXmlHelper.XmlFont XmlBottomStatusMessageFont
        {
            get { return KnXmlHelper.SerializeFont(bottomStatusMessageFont); }
            set { bottomStatusMessageFont = KnXmlHelper.DeserializeFont(value); }
        }


        #endregion

        #region 

        private Font bottomStatusConnectedFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });

        [XmlIgnore]
        public Font BottomStatusConnectedFont
        {
            get { return bottomStatusConnectedFont; }
            set { bottomStatusConnectedFont = value; }
        }

        [XmlElement("BottomStatusConnectedFont")]
        public KnXmlHelper.XmlFont XmlBottomStatusConnectedFont
        {
            get { return KnXmlHelper.SerializeFont(bottomStatusConnectedFont); }
            set { bottomStatusConnectedFont = KnXmlHelper.DeserializeFont(value); }
        }


        #endregion

        #region 

        private Font bottomNoticeFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });

        [XmlIgnore]
        public Font BottomNoticeFont
        {
            get { return bottomNoticeFont; }
            set { bottomNoticeFont = value; }
        }

        [XmlElement("BottomNoticeFont")]
        public KnXmlHelper.XmlFont XmlBottomNoticeFont
        {
            get { return KnXmlHelper.SerializeFont(bottomNoticeFont); }
            set { bottomNoticeFont = KnXmlHelper.DeserializeFont(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The int sizes carry no XmlIgnore, so the serializer writes each property directly as an
        /// element named after the property; a missing element keeps the default, here 22 wide by
        /// 16 high for the connected image.
        /// </summary>
        private int bottomStatusConnectedImageWidth = 22;

        public int BottomStatusConnectedImageWidth
        {
            get { return bottomStatusConnectedImageWidth; }
            set { bottomStatusConnectedImageWidth = value; }
        }

        #endregion

        #region 

        private int bottomStatusConnectedImageHeight = 16;

        public int BottomStatusConnectedImageHeight
        {
            get { return bottomStatusConnectedImageHeight; }
            set { bottomStatusConnectedImageHeight = value; }
        }

        #endregion

        #region 

        /// <summary>
        /// The property name DragHandeleWidth is also the XML element name, so stored files must
        /// use that spelling.
        /// </summary>
        private int dragHandeleWidth = 10;

        public int DragHandeleWidth
        {
            get { return dragHandeleWidth; }
            set { dragHandeleWidth = value; }
        }

        #endregion

        #region 

        private Color dragHandleForeColor = Color.FromArgb(80, 127, 185);

        [XmlIgnore]
        public Color DragHandleForeColor
        {
            get { return dragHandleForeColor; }
            set { dragHandleForeColor = value; }
        }
        [XmlElement("DragHandleForeColor")]
        public string XmlDragHandleForeColor
        {
            get { return KnXmlHelper.SerializeColor(dragHandleForeColor); }
            set { dragHandleForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The notice image size starts at 16 by 16; nothing here limits either int to any range.
        /// </summary>
        private int noticeImageWidth = 16;

        public int NoticeImageWidth
        {
            get { return noticeImageWidth; }
            set { noticeImageWidth = value; }
        }

        #endregion

        #region 

        private int noticeImageHeight = 16;

        public int NoticeImageHeight
        {
            get { return noticeImageHeight; }
            set { noticeImageHeight = value; }
        }

        #endregion

        #region 

        /// <summary>
        /// BottomLeftGap is serialized like the other ints and starts at 5.
        /// </summary>
        private int bottomLeftGap = 5;

        public int BottomLeftGap
        {
            get { return bottomLeftGap; }
            set { bottomLeftGap = value; }
        }
        #endregion

        #region 

        private Color divisionLeftColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color DivisionLeftColor
        {
            get { return divisionLeftColor; }
            set { divisionLeftColor = value; }
        }
        [XmlElement("DivisionLeftColor")]
        public string XmlDivisionLeftColor
        {
            get { return KnXmlHelper.SerializeColor(divisionLeftColor); }
            set { divisionLeftColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 底部分割线颜色

        /// <summary>
        /// The right division colour starts as a blue, while the left one above starts as black;
        /// each has its own element.
        /// </summary>
        private Color divisionRightColor = Color.FromArgb(72, 114, 157);

        [XmlIgnore]
        public Color DivisionRightColor
        {
            get { return divisionRightColor; }
            set { divisionRightColor = value; }
        }
        [XmlElement("DivisionRightColor")]
        public string XmlDivisionRightColor
        {
            get { return KnXmlHelper.SerializeColor(divisionRightColor); }
            set { divisionRightColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        /// <summary>
        /// The nested styles are public fields, which the serializer writes as child elements named
        /// after the field; each instance creates its own, so two bottom status styles share a
        /// nested style only if one object is assigned to both.
        /// </summary>
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();

        public KnRollingLabelStyle KnRollingLabelStyle = new KnRollingLabelStyle();
    }
}
