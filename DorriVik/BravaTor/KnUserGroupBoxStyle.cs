/*
 * Describes the look of a group box: background, caption colour and font, inner and outer border
 * colours, and flags for a double-line border and a rounded region. Colours are kept in fields and
 * exposed both as Color, which XmlSerializer ignores, and as strings converted by KnXmlHelper. The
 * font is exposed as KnXmlHelper.XmlFont in the same way. Copy rebuilds an instance by setting
 * each public property, passing the font through its XML form.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Marked [Serializable] for runtime serialization; XmlSerializer needs only the public
    /// parameterless constructor declared below.
    /// </summary>
    [System.Serializable]
    public class KnUserGroupBoxStyle
    {
        Color controlBackColor = Color.FromArgb(240, 240, 240);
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


        Color nameColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color NameColor
        {
            get { return nameColor; }
            set { nameColor = value; }
        }

        [XmlElement("NameColor")]
        public string XmlNameColor
        {
            get { return KnXmlHelper.SerializeColor(this.nameColor); }
            set { nameColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default caption font comes from KnFontHelper.GetFont with the size string "12",
        /// smaller than the "13" used by the other styles here.
        /// </summary>
        Font nameFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });
        [XmlIgnore]
        public Font NameFont
        {
            get { return nameFont; }
            set { nameFont = value; }
        }

        /// <summary>
        /// Loading XML runs this setter, replacing nameFont with DeserializeFont's result; a
        /// missing element keeps the default from the field initialiser.
        /// </summary>
        [XmlElement("NameFont")]
        public KnXmlHelper.XmlFont XmlNameFont
        {
            get { return KnXmlHelper.SerializeFont(this.nameFont); }
            set {nameFont=KnXmlHelper.DeserializeFont(value); }
        }



        /// <summary>
        /// Both border-shape flags default to false, and XmlSerializer writes them as plain
        /// booleans.
        /// </summary>
        bool isBorderDrawDoubleLine = false;

        public bool IsBorderDrawDoubleLine
        {
            get { return isBorderDrawDoubleLine; }
            set { isBorderDrawDoubleLine = value; }
        }

        bool isRounderRegion = false;

        public bool IsRounderRegion
        {
            get { return isRounderRegion; }
            set { isRounderRegion = value; }
        }


        /// <summary>
        /// The inner border defaults to a darker grey (120) than the outer one (215); the two are
        /// independent fields.
        /// </summary>
        Color borderColorInner = Color.FromArgb(120,120,120);
        [XmlIgnore]
        public Color BorderColorInner
        {
            get { return borderColorInner; }
            set { borderColorInner = value; }
        }


        [XmlElement("BorderColorInner")]
        public string XmlBorderColorInner
        {
            get { return KnXmlHelper.SerializeColor(this.borderColorInner); }
            set { borderColorInner=KnXmlHelper.DeserializeColor(value); }
        }

        Color borderColorOuter = Color.FromArgb(215, 215, 215);
        [XmlIgnore]
        public Color BorderColorOuter
        {
            get { return borderColorOuter; }
            set { borderColorOuter = value; }
        }

        [XmlElement("BorderColorOuter")]
        public string XmlBorderColorOuter
        {
            get { return KnXmlHelper.SerializeColor(this.borderColorOuter); }
            set { borderColorOuter=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 样式构造
        /// </summary>
        public KnUserGroupBoxStyle()
        {
        }

        /// <summary>
        /// Copies all seven settable values. The caption font goes through XmlNameFont, so the copy
        /// holds the font that DeserializeFont rebuilds.
        /// </summary>
        public KnUserGroupBoxStyle Copy()
        {
            return new KnUserGroupBoxStyle()
            {
                BorderColorInner=this.BorderColorInner,
                BorderColorOuter=this.BorderColorOuter,
                ControlBackColor=this.ControlBackColor,
                IsBorderDrawDoubleLine=this.IsBorderDrawDoubleLine,
                IsRounderRegion=this.IsRounderRegion,
                NameColor=this.NameColor,
                XmlNameFont=this.XmlNameFont
                
            };
        }
    }
}
