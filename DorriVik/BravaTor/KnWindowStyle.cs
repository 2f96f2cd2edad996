/*
 * Holds border and underline colors for the selected and default states, plus a title font, for a
 * window. Each value is exposed twice. The typed property is excluded from XML, and a twin
 * converted through KnXmlHelper carries the value to and from XML, with both working on the same
 * field. The font travels as a KnXmlHelper.XmlFont object, not as a string.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnWindowStyle
    {
        #region 字段属性
        [XmlIgnore]
        public Color SelectedBorderColor
        {
            get { return selectedBorderColor; }
            set { selectedBorderColor = value; }
        }

        [XmlElement("SelectedBorderColor")]
        public string XmlSelectedBorderColor
        {
            get { return KnXmlHelper.SerializeColor(selectedBorderColor); }
            set { selectedBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color DefaultBorderColor
        {
            get { return defaultBorderColor; }
            set { defaultBorderColor = value; }
        }

        [XmlElement("DefaultBorderColor")]
        public string XmlDefaultBorderColor
        {
            get { return KnXmlHelper.SerializeColor(defaultBorderColor); }
            set { defaultBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color DefaultUnderlineColor
        {
            get { return defaultUnderlineColor; }
            set { defaultUnderlineColor = value; }
        }

        [XmlElement("DefaultUnderlineColor")]
        public string XmlDefaultUnderlineColor
        {
            get { return KnXmlHelper.SerializeColor(defaultUnderlineColor); }
            set { defaultUnderlineColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color SelectedUnderlineColor
        {
            get { return selectedUnderlineColor; }
            set { selectedUnderlineColor = value; }
        }

        [XmlElement("SelectedUnderlineColor")]
        public string XmlSelectedUnderlineColor
        {
            get { return KnXmlHelper.SerializeColor(selectedUnderlineColor); }
            set { selectedUnderlineColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The font object is kept as set; it is not cloned.
        /// </summary>
        [XmlIgnore]
        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }

        /// <summary>
        /// The setter replaces titleFont with whatever DeserializeFont returns for the loaded
        /// element.
        /// </summary>
        [XmlElement("TitleFont")]
        public KnXmlHelper.XmlFont XmlTitleFont
        {
            get { return KnXmlHelper.SerializeFont(titleFont); }
            set { titleFont = KnXmlHelper.DeserializeFont(value); }
        }
        #endregion

        #region 字段
        /// <summary>
        /// The selected states share DodgerBlue and the default states share the same dark gray, so
        /// border and underline match in each state until one is changed.
        /// </summary>
        private Color selectedBorderColor = Color.DodgerBlue;
        private Color defaultBorderColor = Color.FromArgb(51, 51, 51);
        private Color defaultUnderlineColor = Color.FromArgb(51, 51, 51);
        private Color selectedUnderlineColor = Color.DodgerBlue;
        /// <summary>
        /// Each instance builds its own Font with a named face, 9 points, regular style and a fixed
        /// GDI character set byte.
        /// </summary>
        private Font titleFont  = new Font("微软雅黑", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        #endregion

        #region 构造函数
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; all defaults come from the field
        /// initializers.
        /// </summary>
        public KnWindowStyle()
        {
            
        }
        #endregion
    }
}
