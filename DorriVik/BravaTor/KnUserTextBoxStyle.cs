/*
 * Holds text box appearance: text alignment, control and text background colours, text and border
 * colours, and a font. Each colour is one private field, shown to code as a Color that
 * XmlSerializer ignores and to XML as a string converted by KnXmlHelper. The font uses
 * KnXmlHelper.XmlFont in the same way. Copy makes a new instance and sets all six values through
 * their properties.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    [System.Serializable]
    public class KnUserTextBoxStyle
    {        
        /// <summary>
        /// An enum property with no wrapper, so XmlSerializer writes its member name directly; it
        /// defaults to Left.
        /// </summary>
        GridColumnAlignment textAlign = GridColumnAlignment.Left;
        public GridColumnAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        /// <summary>
        /// The outer control background defaults to light grey (240), while the text area below
        /// defaults to white.
        /// </summary>
        Color controlBackColor = Color.FromArgb(240, 240, 240);
        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        
        /// <summary>
        /// Loading XML calls this setter with the element text and stores DeserializeColor's
        /// result; saving calls SerializeColor on the field.
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return  KnXmlHelper.SerializeColor(this.controlBackColor); }
            set { controlBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color textBackColor = Color.FromArgb(255, 255, 255);
        [XmlIgnore]
        public Color TextBackColor
        {
            get { return textBackColor; }
            set { textBackColor = value; }
        }

        [XmlElement("TextBackColor")]
        public string XmlTextBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.textBackColor); }
            set { textBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color textForeColor = Color.FromArgb(0,0,0);

        [XmlIgnore]
        public Color TextForeColor
        {
            get { return textForeColor; }
            set { textForeColor = value; }
        }

        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.textForeColor); }
            set { textForeColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The border defaults to a mid grey (122).
        /// </summary>
        Color textBorderColor = Color.FromArgb(122, 122, 122);
        [XmlIgnore]
        public Color TextBorderColor
        {
            get { return textBorderColor; }
            set { textBorderColor = value; }
        }

        [XmlElement("TextBorderColor")]
        public string XmlTextBorderColor
        {
            get { return KnXmlHelper.SerializeColor(this.textBorderColor); }
            set { textBorderColor=KnXmlHelper.DeserializeColor(value); }
        }

        Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// The same bridge as the colours: the getter converts on every read, and the setter
        /// replaces textFont, so a missing TextFont element keeps the initialiser's default.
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
        public KnUserTextBoxStyle()
        {
        }

        /// <summary>
        /// Field initialisers run first, then every listed property overwrites them. The font
        /// passes through XmlTextFont, so the copy holds what DeserializeFont rebuilds.
        /// </summary>
        public KnUserTextBoxStyle Copy()
        {
            return new KnUserTextBoxStyle()
            {
                TextAlign = this.TextAlign,
                ControlBackColor = this.ControlBackColor,
                TextBackColor = this.TextBackColor,
                TextForeColor = this.TextForeColor,
                TextBorderColor = this.TextBorderColor,
                XmlTextFont=this.XmlTextFont                
            };
        }
       
    }
}
