/*
 * Holds the colors and two on/off switches for painting a tool strip or menu: the left image area,
 * normal and selected back and text colors, the selection border, logo text, the margin line and
 * separators. Each Color property shares its backing field with a string twin. XmlSerializer skips
 * the Color and reads and writes the string, which converts through KnXmlHelper, so both views
 * always show the same value. The two bools are serialized as they are. Copy gives a new instance
 * with every field assigned from this one.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Also marked for runtime serialization; every field is a Color or a bool.
    /// </summary>
    [Serializable]
    public class KnToolStripStyle
    {
        #region 字段属性    
        /// <summary>
        /// Kept out of the XML so that the string twin below is the only form of this color that
        /// gets written or read.
        /// </summary>
        [XmlIgnore]
        public Color LeftImageBackColor
        {
            get { return leftImageBackColor; }
            set { leftImageBackColor = value; }
        }

        /// <summary>
        /// The element takes the Color property's name, so the XML reads as if the color were
        /// stored directly. The setter runs while loading, so the element text must be in the form
        /// that KnXmlHelper.DeserializeColor accepts.
        /// </summary>
        [XmlElement("LeftImageBackColor")]
        public string XmlLeftImageBackColor
        {
            // The conversion runs on every get, so each XML write calls SerializeColor on the
            // current field value.
            get { return KnXmlHelper.SerializeColor(leftImageBackColor); }
            set { leftImageBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color BackNormalColor
        {
            get { return backNormalColor; }
            set { backNormalColor = value; }
        }

        [XmlElement("BackNormalColor")]
        public string XmlBackNormalColor
        {
            get { return KnXmlHelper.SerializeColor(backNormalColor); }
            set { backNormalColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        [XmlElement("ForeColor")]
        public string XmlForeColor
        {
            get { return KnXmlHelper.SerializeColor(foreColor); }
            set { foreColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color BackSelectColor
        {
            get { return backSelectColor; }
            set { backSelectColor = value; }
        }

        [XmlElement("BackSelectColor")]
        public string XmlBackSelectColor
        {
            get { return KnXmlHelper.SerializeColor(backSelectColor); }
            set { backSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color ForeSelectColor
        {
            get { return foreSelectColor; }
            set { foreSelectColor = value; }
        }

        [XmlElement("ForeSelectColor")]
        public string XmlForeSelectColor
        {
            get { return KnXmlHelper.SerializeColor(foreSelectColor); }
            set { foreSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color SelectBorderColor
        {
            get { return selectBorderColor; }
            set { selectBorderColor = value; }
        }

        [XmlElement("SelectBorderColor")]
        public string XmlSelectBorderColor
        {
            get { return KnXmlHelper.SerializeColor(selectBorderColor); }
            set { selectBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color LogoForeColor
        {
            get { return logoForeColor; }
            set { logoForeColor = value; }
        }

        [XmlElement("LogoForeColor")]
        public string XmlLogoForeColor
        {
            get { return KnXmlHelper.SerializeColor(logoForeColor); }
            set { logoForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Has no XmlIgnore and no string twin, so XmlSerializer writes it as a plain boolean
        /// element; it defaults to false.
        /// </summary>
        public bool IsDrawMarginLine
        {
            get { return isDrawMarginLine; }
            set { isDrawMarginLine = value; }
        }

        /// <summary>
        /// Used together with IsDrawMarginLine, which is off by default, so this color is stored
        /// even while no margin line is drawn.
        /// </summary>
        [XmlIgnore]
        public Color MarginLineColor
        {
            get { return marginLineColor; }
            set { marginLineColor = value; }
        }

        [XmlElement("MarginLineColor")]
        public string XmlMarginLineColor
        {
            get { return KnXmlHelper.SerializeColor(marginLineColor); }
            set { marginLineColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color SeparatorColor
        {
            get { return separatorColor; }
            set { separatorColor = value; }
        }

        [XmlElement("SeparatorColor")]
        public string XmlSeparatorColor
        {
            get { return KnXmlHelper.SerializeColor(separatorColor); }
            set { separatorColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Defaults to true. XmlSerializer builds the object with its parameterless constructor and
        /// sets only the elements it finds, so a file without this element keeps logo drawing on.
        /// </summary>
        public bool IsDrawLogo
        {
            get { return isDrawLogo; }
            set { isDrawLogo = value; }
        }
        #endregion

        #region 字段
        /// <summary>
        /// 菜单左侧区域的背景色
        /// </summary>
        private Color leftImageBackColor  = Color.FromArgb(168, 194, 220);

        /// <summary>
        /// 普通背景色
        /// </summary>
        private Color backNormalColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// 普通文字颜色
        /// </summary>
        private Color foreColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// 被选中的背景色
        /// </summary>
        private Color backSelectColor = Color.FromArgb(185, 209, 235);

        /// <summary>
        /// 被选中的文字颜色
        /// </summary>
        private Color foreSelectColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// 被选中的边框颜色
        /// </summary>
        private Color selectBorderColor = Color.FromArgb(85, 167, 250);

        /// <summary>
        /// Logo文字颜色
        /// </summary>
        private Color logoForeColor = Color.FromArgb(153, 153, 153);

        /// <summary>
        /// 是否绘制菜单左边区域的边界线
        /// </summary>
        private bool isDrawMarginLine = false;

        /// <summary>
        /// 绘制菜单左边区域的边界线颜色
        /// </summary>
        private Color marginLineColor = Color.FromArgb(196, 196, 196);

        /// <summary>
        /// 分隔线颜色
        /// </summary>
        private Color separatorColor = Color.FromArgb(40, 100, 150);

        /// <summary>
        /// 是否绘制Logo
        /// </summary>
        private bool isDrawLogo = true;          
        #endregion

        #region 方法
        /// <summary>
        /// 复制一个实例
        /// </summary>
        /// <returns></returns>
        public KnToolStripStyle Copy()
        {
            // The new instance starts with the field defaults, and the eleven assignments below
            // then overwrite every one of them.
            KnToolStripStyle newStyle = new KnToolStripStyle();

            // Copies go through the Color properties and not the string twins, so no value makes a
            // trip through the XML string form.
            newStyle.BackNormalColor = this.BackNormalColor;
            newStyle.BackSelectColor = this.BackSelectColor;
            newStyle.ForeColor = this.ForeColor;
            newStyle.ForeSelectColor = this.ForeSelectColor;
            newStyle.IsDrawLogo = this.IsDrawLogo;
            newStyle.IsDrawMarginLine = this.IsDrawMarginLine;
            newStyle.LeftImageBackColor = this.LeftImageBackColor;
            newStyle.LogoForeColor = this.LogoForeColor;
            newStyle.MarginLineColor = this.MarginLineColor;
            newStyle.SelectBorderColor = this.SelectBorderColor;
            newStyle.SeparatorColor = this.SeparatorColor;
            
            // Color is a struct and the rest are bools, so changing the copy never affects this
            // instance.
            return newStyle;
        }  
        #endregion
    }
}
