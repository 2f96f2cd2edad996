/*
 * Holds the look of a radio button as plain settings: integer sizes, a text font, and colors for
 * the normal, mouse-over and selected states plus the focus rectangle. Each setting lives in one
 * private field with a declared default, and a public property reads and writes that field. For
 * each Color and the Font there is also an Xml-prefixed property that exposes the same field to
 * XmlSerializer as a string or a KnXmlHelper.XmlFont, converting through KnXmlHelper on every read
 * and write. Copy builds a second instance that starts from the current values.
 */
using System.Drawing;
using System.Xml.Serialization;


namespace DorriVik.BravaTor
{
    /// <summary>
    /// 单选按钮外观样式
    /// </summary>
    public class KnRadioButtonStyle
    {
        /// <summary>
        /// 是否要绘制获得焦点后的样式
        /// </summary>
        private bool isDrawFocus = false;
        /// <summary>
        /// 是否要绘制获得焦点后的样式
        /// </summary>
        public bool IsDrawFocus
        {
            // Defaults to false. XmlSerializer writes this plain bool property as an IsDrawFocus
            // element; on load, a missing element leaves the false from the field initializer in
            // place.
            get { return isDrawFocus; }
            set { isDrawFocus = value; }
        }
        /// <summary>
        /// 单选按钮高度
        /// </summary>
        private int controlHeight = 20;
        /// <summary>
        /// 单选按钮高度
        /// </summary>
        public int ControlHeight
        {
            // Stored without any range check, so zero or negative heights are kept as given; the
            // default is 20.
            get { return controlHeight; }
            set { controlHeight = value; }
        }
        /// <summary>
        /// 单选按钮间隔
        /// </summary>
        private int radioMargin = 5;
        /// <summary>
        /// 单选按钮间隔
        /// </summary>
        public int RadioMargin
        {
            // Also unchecked; a negative margin is stored as is, and the default is 5.
            get { return radioMargin; }
            set { radioMargin = value; }
        }
        /// <summary>
        /// 单选按钮半径
        /// </summary>
        private int radioRadius = 6;
        /// <summary>
        /// 单选按钮半径
        /// </summary>
        public int RadioRadius
        {
            // The default radius is 6 and the checked-dot radius is 3, so out of the box the dot
            // is half the outer circle. Neither setter keeps that relation, so changing one does
            // not adjust the other.
            get { return radioRadius; }
            set { radioRadius = value; }
        }
        /// <summary>
        /// 被选中后圆圈的半径
        /// </summary>
        private int radioCheckedRadius = 3;
        /// <summary>
        /// 被选中后圆圈的半径
        /// </summary>
        public int RadioCheckedRadius
        {
            // Not bound to RadioRadius: setting 8 while RadioRadius stays at 6 is stored
            // unchanged.
            get { return radioCheckedRadius; }
            set { radioCheckedRadius = value; }
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "12");
        /// <summary>
        /// 文本字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // XmlIgnore keeps XmlSerializer off this property, since Font has no parameterless
            // constructor it could rebuild from. XmlTextFont carries the same field instead. The
            // getter hands out the stored Font object itself, so callers share it.
            get { return textFont; }
            set { textFont = value; }
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            // Reads and writes the same textFont field as TextFont, so there is no second copy to
            // keep in step. The getter builds a KnXmlHelper.XmlFont from the current font on each
            // read, and the setter replaces textFont with the font rebuilt from the value.
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 按钮背景颜色
        /// </summary>
        private Color buttonBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// 按钮背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonBackColor
        {
            // XmlIgnore because Color exposes only read-only properties, so XmlSerializer could
            // not set it back; XmlButtonBackColor carries the value as text.
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }
        /// <summary>
        /// 按钮背景颜色
        /// </summary>
        [XmlElement("ButtonBackColor")]
        public string XmlButtonBackColor
        {
            // The XmlElement attribute names the element ButtonBackColor, so the XML reads as if
            // the Color property itself were written. Loading replaces buttonBackColor with
            // whatever KnXmlHelper.DeserializeColor returns for the stored string.
            get { return KnXmlHelper.SerializeColor(buttonBackColor); }
            set { buttonBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 单选按钮颜色
        /// </summary>
        private Color radioBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// 单选按钮颜色
        /// </summary>
        [XmlIgnore]
        public Color RadioBackColor
        {
            // Defaults to the same 246,246,246 gray as ButtonBackColor and RadioSelectBackColor.
            // Each has its own field, so changing one leaves the others alone.
            get { return radioBackColor; }
            set { radioBackColor = value; }
        }
        /// <summary>
        /// 单选按钮颜色
        /// </summary>
        [XmlElement("RadioBackColor")]
        public string XmlRadioBackColor
        {
            get { return KnXmlHelper.SerializeColor(radioBackColor); }
            set { radioBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 单选按钮选中颜色
        /// </summary>
        private Color radioSelectBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// 单选按钮选中颜色
        /// </summary>
        [XmlIgnore]
        public Color RadioSelectBackColor
        {
            get { return radioSelectBackColor; }
            // With the defaults, RadioSelectBackColor holds the same value as RadioBackColor; of
            // the state colors, only the Fore ones differ out of the box.
            set { radioSelectBackColor = value; }
        }
        /// <summary>
        /// 单选按钮选中颜色
        /// </summary>
        [XmlElement("RadioSelectBackColor")]
        public string XmlRadioSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(radioSelectBackColor); }
            set { radioSelectBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 单选按钮边框颜色
        /// </summary>
        private Color radioForeColor = Color.Black;
        /// <summary>
        /// 单选按钮边框颜色
        /// </summary>
        [XmlIgnore]
        public Color RadioForeColor
        {
            // Defaults to Color.Black, as does CheckForeColor. For both the ring and the centre
            // dot, the mouse-over variants default to 0,120,215 and the selected variants to
            // 0,84,153.
            get { return radioForeColor; }
            set { radioForeColor = value; }
        }
        /// <summary>
        /// 单选按钮边框颜色
        /// </summary>
        [XmlElement("RadioForeColor")]
        public string XmlRadioForeColor
        {
            get { return KnXmlHelper.SerializeColor(radioForeColor); }
            set { radioForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 鼠标划过时单选按钮颜色
        /// </summary>
        private Color radioMouseForeColor = Color.FromArgb(0, 120, 215);
        /// <summary>
        /// 鼠标划过时单选按钮颜色
        /// </summary>
        [XmlIgnore]
        public Color RadioMouseForeColor
        {
            get { return radioMouseForeColor; }
            set { radioMouseForeColor = value; }
        }
        /// <summary>
        /// 鼠标划过时单选按钮颜色
        /// </summary>
        [XmlElement("RadioMouseForeColor")]
        public string XmlRadioMouseForeColor
        {
            // Like every Xml color pair here, a missing element on load leaves the field's
            // declared default in place, which is 0,120,215 for this one, because XmlSerializer
            // only calls setters for the elements it finds.
            get { return KnXmlHelper.SerializeColor(radioMouseForeColor); }
            set { radioMouseForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 单选按钮选中后颜色
        /// </summary>
        private Color radioSelectForeColor = Color.FromArgb(0, 84, 153);
        /// <summary>
        /// 单选按钮选中后颜色
        /// </summary>
        [XmlIgnore]
        public Color RadioSelectForeColor
        {
            get { return radioSelectForeColor; }
            set { radioSelectForeColor = value; }
        }
        /// <summary>
        /// 单选按钮选中后颜色
        /// </summary>
        [XmlElement("RadioSelectForeColor")]
        public string XmlRadioSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(radioSelectForeColor); }
            set { radioSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 中心圆圈颜色
        /// </summary>
        private Color checkForeColor = Color.Black;
        /// <summary>
        /// 中心圆圈颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckForeColor
        {
            get { return checkForeColor; }
            set { checkForeColor = value; }
        }
        /// <summary>
        /// 中心圆圈颜色
        /// </summary>
        [XmlElement("CheckForeColor")]
        public string XmlCheckForeColor
        {
            get { return KnXmlHelper.SerializeColor(checkForeColor); }
            set { checkForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 鼠标划过时的中心圆圈颜色
        /// </summary>
        private Color checkMouseForeColor = Color.FromArgb(0, 120, 215);
        /// <summary>
        /// 鼠标划过时的中心圆圈颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckMouseForeColor
        {
            get { return checkMouseForeColor; }
            set { checkMouseForeColor = value; }
        }
        /// <summary>
        /// 鼠标划过时的中心圆圈颜色
        /// </summary>
        [XmlElement("CheckMouseForeColor")]
        public string XmlCheckMouseForeColor
        {
            get { return KnXmlHelper.SerializeColor(checkMouseForeColor); }
            set { checkMouseForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 选中后中心圆圈颜色
        /// </summary>
        private Color checkSelectForeColor = Color.FromArgb(0, 84, 153);
        /// <summary>
        /// 选中后中心圆圈颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckSelectForeColor
        {
            get { return checkSelectForeColor; }
            set { checkSelectForeColor = value; }
        }
        /// <summary>
        /// 选中后中心圆圈颜色
        /// </summary>
        [XmlElement("CheckSelectForeColor")]
        public string XmlCheckSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(checkSelectForeColor); }
            set { checkSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 文本颜色
        /// </summary>
        private Color textForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 文本颜色
        /// </summary>
        [XmlIgnore]
        public Color TextForeColor
        {
            // Defaults to 51,51,51, a dark gray rather than pure black.
            get { return textForeColor; }
            set { textForeColor = value; }
        }
        /// <summary>
        /// 文本颜色
        /// </summary>
        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(textForeColor); }
            set { textForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 焦点颜色
        /// </summary>
        private Color focusRectangleColor = Color.Gray;
        /// <summary>
        /// 焦点颜色
        /// </summary>
        [XmlIgnore]
        public Color FocusRectangleColor
        {
            // Defaults to Color.Gray. IsDrawFocus is a separate field, so setting this color does
            // not change that flag.
            get { return focusRectangleColor; }
            set { focusRectangleColor = value; }
        }
        /// <summary>
        /// 焦点颜色
        /// </summary>
        [XmlElement("FocusRectangleColor")]
        public string XmlFocusRectangleColor
        {
            get { return KnXmlHelper.SerializeColor(focusRectangleColor); }
            set { focusRectangleColor = KnXmlHelper.DeserializeColor(value); }
        }
        //------------
        //方法
        //------------
        /// <summary>
        /// 复制风格
        /// </summary>
        public KnRadioButtonStyle Copy()
        {
            // Builds the new instance through the public setters, so every value goes through the
            // same plain assignments a caller would make. Sizes and colors are value types and are
            // copied outright. TextFont is a reference type, so both instances hold the same Font
            // object: replacing TextFont on one leaves the other on the old font, but disposing
            // that shared font affects both. A setting added to the class but not listed here
            // keeps its declared default in the copy.
            return new KnRadioButtonStyle()
            {
                IsDrawFocus = this.IsDrawFocus,
                ControlHeight = this.ControlHeight,
                RadioMargin = this.RadioMargin,
                RadioRadius = this.RadioRadius,
                RadioCheckedRadius = this.RadioCheckedRadius,
                TextFont = this.TextFont,
                ButtonBackColor = this.ButtonBackColor,
                RadioForeColor = this.RadioForeColor,
                RadioBackColor = this.RadioBackColor,
                RadioSelectBackColor = this.RadioSelectBackColor,
                RadioMouseForeColor = this.RadioMouseForeColor,
                RadioSelectForeColor = this.RadioSelectForeColor,
                CheckForeColor = this.CheckForeColor,
                CheckMouseForeColor = this.CheckMouseForeColor,
                CheckSelectForeColor = this.CheckSelectForeColor,
                TextForeColor = this.TextForeColor,
                FocusRectangleColor = this.FocusRectangleColor
            };
        }
    }
}
