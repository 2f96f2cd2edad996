/*
 * Holds the sizes, font and colours used to draw a tab strip, its function buttons and its check
 * selectors, with defaults set by the field initializers. It is saved with XmlSerializer: int
 * sizes serialize directly, while every Color and Font property is marked XmlIgnore and paired
 * with an Xml-prefixed property that carries the same element name and converts through
 * KnXmlHelper. Both properties of a pair read and write one private field, so setting TabBackColor
 * is seen by XmlTabBackColor on the next save, and loading XmlTabBackColor changes what
 * TabBackColor returns. No setter validates its value.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// UserControlTabX界面样式类
    /// </summary>
    [Serializable]
    public class KnTabUserControlStyle
    {
        /// <summary>
        /// The sizes below are plain ints with no range check, so zero or negative values are
        /// stored as given and passed on unchanged.
        /// </summary>
        private int textMargin = 13;
        private int tabHeight = 23;
        private int tabMargin = 5;
        /// <summary>
        /// Created by KnFontHelper.GetFont from a family name and a size string when the object is
        /// constructed. Every instance therefore asks the helper for its own default font before
        /// any XML value replaces it.
        /// </summary>
        private Font tabTextFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// Same grey as the funcCheckBoxBackColor default, so the panel and the check selectors
        /// start out identical.
        /// </summary>
        private Color tabPanelBackColor = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Shares its RGB value with funcButtonSelecBackColor, so unselected tabs and selected
        /// function buttons begin with the same colour.
        /// </summary>
        private Color tabBackColor = Color.FromArgb(198, 217, 240);
        private Color tabSelectBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// By default the foreground is identical for selected and unselected tabs, so only the
        /// back colours tell a selected tab apart until one of these is changed.
        /// </summary>
        private Color tabForeColor = Color.FromArgb(51, 51, 51);
        private Color tabSelectForeColor = Color.FromArgb(51, 51, 51);
        private Color tabBorderColor = Color.FromArgb(163, 189, 220);

        /// <summary>
        /// Button and selector dimensions. FuncCheckWidth is stored separately from
        /// FuncButtonWidth, so the selectors can be narrower than the buttons (55 against 75 by
        /// default).
        /// </summary>
        private int funcButtonHeight = 20;
        private int funcButtonWidth = 75;
        private int funcCheckWidth = 55;
        private int funcButtonMargin = 10;
        private Color funcButtonBackColor = Color.FromArgb(187, 187, 187);
        private Color funcButtonSelecBackColor = Color.FromArgb(198, 217, 240);
        private Color funcButtonForeColor = Color.FromArgb(0, 0, 0);
        private Color funcButtonSelecForeColor = Color.FromArgb(0, 0, 0);
        private Color funcButtonBorderColor = Color.FromArgb(153, 153, 153);

        private Color funcCheckBoxBackColor = Color.FromArgb(230, 230, 230);
        private Color funcCheckBoxForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// Width of the tick box inside a selector. It is an int, so it serializes directly rather
        /// than through an Xml companion.
        /// </summary>
        private int funcCheckBoxTickBoxWidth = 12;
        private Color funcCheckBoxTickColor = Color.FromArgb(51, 51, 51);
        #region tab
        /// <summary>
        /// 标签的文本边距
        /// </summary>
        public int TextMargin
        {
            get { return textMargin; }
            set { textMargin = value; }
        }
        /// <summary>
        /// 标签的高度
        /// </summary>
        public int TabHeight
        {
            get { return tabHeight; }
            set { tabHeight = value; }
        }
        /// <summary>
        /// 标签的间距
        /// </summary>
        public int TabMargin
        {
            get { return tabMargin; }
            set { tabMargin = value; }
        }
        /// <summary>
        /// 标签的文本字体
        /// </summary>
        [XmlIgnore]
        public Font TabTextFont
        {
            get { return tabTextFont; }
            set { tabTextFont = value; }
        }
        /// <summary>
        /// XmlElement gives this companion the name TabTextFont, so the saved XML uses the same
        /// element name as the ignored Font property. Saving calls SerializeFont on the current
        /// font. Loading calls DeserializeFont and stores whatever it returns into the shared
        /// field.
        /// </summary>
        [XmlElement("TabTextFont")]
        public KnXmlHelper.XmlFont XmlTabTextFont
        {
            set { tabTextFont = KnXmlHelper.DeserializeFont(value); }
            get { return KnXmlHelper.SerializeFont(tabTextFont); }
        }
        /// <summary>
        /// 标签的标签面板背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabPanelBackColor
        {
            get { return tabPanelBackColor; }
            set { tabPanelBackColor = value; }
        }
        /// <summary>
        /// Colours are stored in XML as the string from SerializeColor and parsed back with
        /// DeserializeColor. The getter converts on every read, so the string always reflects the
        /// current Color field.
        /// </summary>
        [XmlElement("TabPanelBackColor")]
        public string XmlTabPanelBackColor
        {
            set { tabPanelBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabPanelBackColor); }
        }
        /// <summary>
        /// 标签的标签背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabBackColor
        {
            get { return tabBackColor; }
            set { tabBackColor = value; }
        }
        /// <summary>
        /// Changing the name in XmlElement changes which element is read. An element still carrying
        /// the old name is then skipped, and the field keeps its initializer default.
        /// </summary>
        [XmlElement("TabBackColor")]
        public string XmlTabBackColor
        {
            set { tabBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabBackColor); }
        }

        /// <summary>
        /// 标签的选择标签背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabSelectBackColor
        {
            get { return tabSelectBackColor; }
            set { tabSelectBackColor = value; }
        }
        /// <summary>
        /// Loading writes tabSelectBackColor directly and bypasses the TabSelectBackColor setter.
        /// That makes no difference here, because that setter only assigns the field.
        /// </summary>
        [XmlElement("TabSelectBackColor")]
        public string XmlTabSelectBackColor
        {
            set { tabSelectBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabSelectBackColor); }
        }

        /// <summary>
        /// 标签前景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabForeColor
        {
            get { return tabForeColor; }
            set { tabForeColor = value; }
        }
        [XmlElement("TabForeColor")]
        public string XmlTabForeColor
        {
            set { tabForeColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabForeColor); }
        }
        /// <summary>
        /// 标签的选择标签前景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabSelectForeColor
        {
            get { return tabSelectForeColor; }
            set { tabSelectForeColor = value; }
        }
        /// <summary>
        /// Because the setter parses through KnXmlHelper, loading this property does whatever that
        /// helper does with a malformed string.
        /// </summary>
        [XmlElement("TabSelectForeColor")]
        public string XmlTabSelectForeColor
        {
            set { tabSelectForeColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabSelectForeColor); }
        }
        /// <summary>
        /// 标签的标签边框颜色
        /// </summary>
        [XmlIgnore]
        public Color TabBorderColor
        {
            get { return tabBorderColor; }
            set { tabBorderColor = value; }
        }
        [XmlElement("TabBorderColor")]
        public string XmlTabBorderColor
        {
            set { tabBorderColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(tabBorderColor); }
        }
        #endregion

        #region button
        /// <summary>
        /// 功能按钮高度
        /// </summary>
        public int FuncButtonHeight
        {
            get { return funcButtonHeight; }
            set { funcButtonHeight = value; }
        }
        /// <summary>
        /// 功能按钮宽度
        /// </summary>
        public int FuncButtonWidth
        {
            get { return funcButtonWidth; }
            set { funcButtonWidth = value; }
        }
        /// <summary>
        /// 功能显示选择器的宽度
        /// </summary>
        public int FuncCheckWidth
        {
            get { return funcCheckWidth; }
            set { funcCheckWidth = value; }
        }

        /// <summary>
        /// 功能按钮间距
        /// </summary>
        public int FuncButtonMargin
        {
            get { return funcButtonMargin; }
            set { funcButtonMargin = value; }
        }
        /// <summary>
        /// 功能按钮背景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncButtonBackColor
        {
            get { return funcButtonBackColor; }
            set { funcButtonBackColor = value; }
        }
        /// <summary>
        /// Button colours follow the tab pattern: one private field, a Color property for code and
        /// a string property for XML.
        /// </summary>
        [XmlElement("FuncButtonBackColor")]
        public string XmlFuncButtonBackColor
        {
            set { funcButtonBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcButtonBackColor); }
        }
        /// <summary>
        /// 功能按钮选择背景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncButtonSelecBackColor
        {
            get { return funcButtonSelecBackColor; }
            set { funcButtonSelecBackColor = value; }
        }
        /// <summary>
        /// The Selec spelling is part of both property names and of the XML element name, so it
        /// must stay as written for existing files to load.
        /// </summary>
        [XmlElement("FuncButtonSelecBackColor")]
        public string XmlFuncButtonSelecBackColor
        {
            set { funcButtonSelecBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcButtonSelecBackColor); }
        }
        /// <summary>
        /// 功能按钮前景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncButtonForeColor
        {
            get { return funcButtonForeColor; }
            set { funcButtonForeColor = value; }
        }
        [XmlElement("FuncButtonForeColor")]
        public string XmlFuncButtonForeColor
        {
            set { funcButtonForeColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcButtonForeColor); }
        }
        /// <summary>
        /// 功能按钮选择前景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncButtonSelecForeColor
        {
            get { return funcButtonSelecForeColor; }
            set { funcButtonSelecForeColor = value; }
        }
        [XmlElement("FuncButtonSelecForeColor")]
        public string XmlFuncButtonSelecForeColor
        {
            set { funcButtonSelecForeColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcButtonSelecForeColor); }
        }

        /// <summary>
        /// 功能按钮边框颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncButtonBorderColor
        {
            get { return funcButtonBorderColor; }
            set { funcButtonBorderColor = value; }
        }
        /// <summary>
        /// Border colour of the function buttons. Its default differs from tabBorderColor, so
        /// buttons and tabs get separate outlines.
        /// </summary>
        [XmlElement("FuncButtonBorderColor")]
        public string XmlFuncButtonBorderColor
        {
            set { funcButtonBorderColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcButtonBorderColor); }
        }

        #endregion

        #region button check
        /// <summary>
        /// 功能显示选择器的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncCheckBoxBackColor
        {
            get { return funcCheckBoxBackColor; }
            set { funcCheckBoxBackColor = value; }
        }
        /// <summary>
        /// Check-selector colours use the same XML pairing. FuncCheckBoxTickBoxWidth, between them,
        /// has no companion because ints need no conversion.
        /// </summary>
        [XmlElement("FuncCheckBoxBackColor")]
        public string XmlFuncCheckBoxBackColor
        {
            set { funcCheckBoxBackColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcCheckBoxBackColor); }
        }
        /// <summary>
        /// 功能显示选择器的前景颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncCheckBoxForeColor
        {
            get { return funcCheckBoxForeColor; }
            set { funcCheckBoxForeColor = value; }
        }
        [XmlElement("FuncCheckBoxForeColor")]
        public string XmlFuncCheckBoxForeColor
        {
            set { funcCheckBoxForeColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcCheckBoxForeColor); }
        }
        /// <summary>
        /// 功能显示选择器的框体宽度
        /// </summary>
        public int FuncCheckBoxTickBoxWidth
        {
            get { return funcCheckBoxTickBoxWidth; }
            set { funcCheckBoxTickBoxWidth = value; }
        }
        /// <summary>
        /// 功能显示选择器的勾选标记颜色
        /// </summary>
        [XmlIgnore]
        public Color FuncCheckBoxTickColor
        {
            get { return funcCheckBoxTickColor; }
            set { funcCheckBoxTickColor = value; }
        }
        /// <summary>
        /// Last colour pair. Its default equals funcCheckBoxForeColor, so the tick mark and the
        /// selector foreground start in the same colour.
        /// </summary>
        [XmlElement("FuncCheckBoxTickColor")]
        public string XmlFuncCheckBoxTickColor
        {
            set { funcCheckBoxTickColor = KnXmlHelper.DeserializeColor(value); }
            get { return KnXmlHelper.SerializeColor(funcCheckBoxTickColor); }
        }
        #endregion
    }
}
