/*
 * Stores label appearance: control and label background colours, label text and border colours,
 * and a text font. Every colour field is reachable as a Color, which XmlSerializer skips, and as a
 * string that KnXmlHelper converts. Saved XML therefore holds text while callers use Color. Copy
 * sets each of the five values on a fresh instance, the font through its XmlFont form.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// There is no [Serializable] attribute; XmlSerializer works without it, using the public
    /// parameterless constructor.
    /// </summary>
    public class KnUserLabelStyle
    {
        Color controlBackColor = Color.FromArgb(246, 246, 246);
        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }

        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.controlBackColor); }
            set { controlBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Defaults to the same (246, 246, 246) as ControlBackColor, but it is a separate field, so
        /// changing one leaves the other alone.
        /// </summary>
        Color labelBackColor = Color.FromArgb(246, 246, 246);
        [XmlIgnore]
        public Color LabelBackColor
        {
            get { return labelBackColor; }
            set { labelBackColor = value; }
        }

        [XmlElement("LabelBackColor")]
        public string XmlLabelBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.labelBackColor); }
            set { labelBackColor=KnXmlHelper.DeserializeColor(value); }
        }



        Color labelForeColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color LabelForeColor
        {
            get { return labelForeColor; }
            set { labelForeColor = value; }
        }

        [XmlElement("LabelForeColor")]
        public string XmlLabelForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.labelForeColor); }
            set { labelForeColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The border colour defaults to black, the same as the text colour.
        /// </summary>
        Color labelBorderColor = Color.FromArgb(0,0,0);

        [XmlIgnore]
        public Color LabelBorderColor
        {
            get { return labelBorderColor; }
            set { labelBorderColor = value; }
        }

        [XmlElement("LabelBorderColor")]
        public string XmlLabelBorderColor
        {
            get { return KnXmlHelper.SerializeColor(this.labelBorderColor); }
            set { labelBorderColor=KnXmlHelper.DeserializeColor(value); }
        }
        
        Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// The getter converts textFont on every read; the setter, which also runs when loading
        /// XML, replaces textFont with DeserializeFont's result.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set {textFont=KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 样式构造
        /// </summary>
        public KnUserLabelStyle()
        {
        }

        /// <summary>
        /// The new instance's field initialisers run first, then the five listed properties
        /// overwrite them.
        /// </summary>
        public KnUserLabelStyle Copy()
        {
            return new KnUserLabelStyle()
            {
                ControlBackColor = this.ControlBackColor,
                LabelBackColor = this.LabelBackColor,
                LabelForeColor = this.LabelForeColor,
                LabelBorderColor=this.LabelBorderColor,
                XmlTextFont=this.XmlTextFont
                
            };
        }
       
    }
}
