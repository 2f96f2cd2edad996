/*
 * Holds ten colours for the left drop-down of the line size and colour control. They cover back
 * and border colours for normal and selected states, a default line colour, and back, fore and
 * border colours of the drop-down part with selected variants. Each colour is stored once in a
 * private field and exposed twice: as a Color property that XmlSerializer skips, and as a string
 * property that XmlSerializer writes under the named element via KnXmlHelper.SerializeColor and
 * DeserializeColor. Copy builds an independent instance carrying all ten values, and
 * KnSetLineSizeColorStyle.Copy calls it.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// KnSetLineSizeCorlor中左侧下拉框的详细配置样式实体
    /// </summary>
    public class KnSetLineDropDownStyle
    {

        /// <summary>
        /// KnSetLineSizeCorlor控件背景部分颜色        
        /// </summary>
        private Color backColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// XmlSerializer ignores this typed property and uses XmlBackColor for the same field.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        /// <summary>
        /// Converts on every get and set instead of caching, so the text in XML and the Color in
        /// the field cannot drift apart.
        /// </summary>
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            get { return KnXmlHelper.SerializeColor(backColor); }
            set { backColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件选中状态下的背景部分颜色        
        /// </summary>
        private Color backSelectColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// Selected-state counterpart of BackColor: default 51,51,51 against the normal
        /// 255,255,255.
        /// </summary>
        [XmlIgnoreAttribute]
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

        /// <summary>
        /// KnSetLineSizeCorlor控件边框部分颜色
        /// </summary>
        private Color borderColor = Color.FromArgb(122, 122, 122);
        /// <summary>
        /// Normal border colour, default 122,122,122; its selected-state counterpart is
        /// BorderSelectColor below.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(borderColor); }
            set { borderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件选中状态下的边框部分颜色
        /// </summary>
        private Color borderSelectColor = Color.FromArgb(0, 120, 215);
        /// <summary>
        /// The default 0,120,215 matches the starting value of DropDownBorderColor, but the two are
        /// separate fields and change independently.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color BorderSelectColor
        {
            get { return borderSelectColor; }
            set { borderSelectColor = value; }
        }
        [XmlElement("BorderSelectColor")]
        public string XmlBorderSelectColor
        {
            get { return KnXmlHelper.SerializeColor(borderSelectColor); }
            set { borderSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件默认的颜色
        /// </summary>
        private Color defaultLineColor = Color.FromArgb(200, 200, 200);
        /// <summary>
        /// The default 200,200,200 equals the DropDownForeColor default, but this value is stored
        /// in its own field.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color DefaultLineColor
        {
            get { return defaultLineColor; }
            set { defaultLineColor = value; }
        }
        [XmlElement("DefaultLineColor")]
        public string XmlDefaultLineColor
        {
            get { return KnXmlHelper.SerializeColor(defaultLineColor); }
            set { defaultLineColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件下拉部分的边框颜色
        /// </summary>
        private Color dropDownBorderColor = Color.FromArgb(0, 120, 215);
        /// <summary>
        /// Kept separate from BorderColor, so XML can give the drop-down part a border colour
        /// different from the main box.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color DropDownBorderColor
        {
            get { return dropDownBorderColor; }
            set { dropDownBorderColor = value; }
        }
        [XmlElement("DropDownBorderColor")]
        public string XmlDropDownBorderColor
        {
            get { return KnXmlHelper.SerializeColor(dropDownBorderColor); }
            set { dropDownBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件下拉部分的背景颜色
        /// </summary>
        private Color dropDownBackColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// The drop-down part's normal and selected back colours follow here, with defaults
        /// 255,255,255 and 51,51,51.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color DropDownBackColor
        {
            get { return dropDownBackColor; }
            set { dropDownBackColor = value; }
        }
        [XmlElement("DropDownBackColor")]
        public string XmlDropDownBackColor
        {
            get { return KnXmlHelper.SerializeColor(dropDownBackColor); }
            set { dropDownBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件下拉部分的背景选中颜色
        /// </summary>
        private Color dropDownBackSelectColor = Color.FromArgb(51, 51, 51);
        [XmlIgnoreAttribute]
        public Color DropDownBackSelectColor
        {
            get { return dropDownBackSelectColor; }
            set { dropDownBackSelectColor = value; }
        }
        [XmlElement("DropDownBackSelectColor")]
        public string XmlDropDownBackSelectColor
        {
            get { return KnXmlHelper.SerializeColor(dropDownBackSelectColor); }
            set { dropDownBackSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件下拉部分的前景颜色
        /// </summary>
        private Color dropDownForeColor = Color.FromArgb(200, 200, 200);
        [XmlIgnoreAttribute]
        public Color DropDownForeColor
        {
            get { return dropDownForeColor; }
            set { dropDownForeColor = value; }
        }
        [XmlElement("DropDownForeColor")]
        public string XmlDropDownForeColor
        {
            get { return KnXmlHelper.SerializeColor(dropDownForeColor); }
            set { dropDownForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor控件下拉部分的前景选中颜色
        /// </summary>
        private Color dropDownForeSelectColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Selected fore colour of the drop-down part: default 153,153,153 against 200,200,200 when
        /// not selected.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color DropDownForeSelectColor
        {
            get { return dropDownForeSelectColor; }
            set { dropDownForeSelectColor = value; }
        }
        [XmlElement("DropDownForeSelectColor")]
        public string XmlDropDownForeSelectColor
        {
            get { return KnXmlHelper.SerializeColor(dropDownForeSelectColor); }
            set { dropDownForeSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Assigns each of the ten colours to a new instance through the public properties. Color
        /// is a struct, so each value is copied and the result shares nothing with this object;
        /// changing a colour on either leaves the other as it was. The new object's field
        /// initializers run first and are then overwritten, so no default survives into the copy.
        /// </summary>
        public KnSetLineDropDownStyle Copy()
        {
            KnSetLineDropDownStyle style = new KnSetLineDropDownStyle()
            {
                BackColor = this.BackColor,
                BackSelectColor = this.BackSelectColor,
                BorderColor = this.BorderColor,
                BorderSelectColor = this.BorderSelectColor,
                DefaultLineColor = this.DefaultLineColor,
                DropDownBackColor = this.DropDownBackColor,
                DropDownBackSelectColor = this.DropDownBackSelectColor,
                DropDownBorderColor = this.DropDownBorderColor,
                DropDownForeColor = this.DropDownForeColor,
                DropDownForeSelectColor = this.DropDownForeSelectColor
            };
            // The result is a fresh object; KnSetLineSizeColorStyle.Copy stores it in place of its
            // own reference.
            return style;
        }
    }
}
