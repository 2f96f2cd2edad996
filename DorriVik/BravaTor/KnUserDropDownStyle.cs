/*
 * Describes the look of a custom drop-down. It nests a text box style and a drop-down style, and
 * adds the button width and colours plus optional normal and selected borders. Colours follow the
 * same pattern as the other style classes: an XmlIgnore Color property for code and an XmlElement
 * string twin converted through KnXmlHelper. Copy duplicates the nested styles through their own
 * Copy methods and transfers the remaining settings.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 用户自定义下拉框的样式
    /// </summary>
    [Serializable]
    public class KnUserDropDownStyle
    {
        //内部Textbox的样式
        public KnUserTextBoxStyle textboxStyle = new KnUserTextBoxStyle();
        /// <summary>
        /// Both nested styles are public fields created for each instance, so XmlSerializer writes
        /// them as child elements named after the fields and fills them in on load. Each new
        /// drop-down style starts with its own default nested objects.
        /// </summary>
        public KnDropDownStyle dropDownStyle = new KnDropDownStyle();

        /// <summary>
        /// A plain int with no XmlIgnore, saved under its property name and stored without a range
        /// check.
        /// </summary>
        private int buttonWidth = 18;//按钮的宽度
        public int ButtonWidth
        {
            get { return buttonWidth; }
            set { buttonWidth = value; }
        }

        private Color buttonBackColor = Color.FromArgb(240, 240, 240);//按钮的背景色
        [XmlIgnore]
        public Color ButtonBackColor
        {
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }
        /// <summary>
        /// The getter formats the field with SerializeColor on each read. The setter parses text
        /// into the same field with DeserializeColor.
        /// </summary>
        [XmlElement("ButtonBackColor")]
        public string XmlButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonBackColor); }
            set { buttonBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color buttonForeColor = Color.FromArgb(51, 51, 51);//按钮的前景色
        [XmlIgnore]
        public Color ButtonForeColor
        {
            get { return buttonForeColor; }
            set { buttonForeColor = value; }
        }
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonForeColor); }
            set { buttonForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Defaults to false, so borderColor is stored but the flag is off unless set. The same
        /// pairing holds for isDrawSelectBorder and selectBorderColor.
        /// </summary>
        private bool isDrawBorder = false;//是否画边框
        public bool IsDrawBorder
        {
            get { return isDrawBorder; }
            set { isDrawBorder = value; }
        }

        private Color borderColor = Color.FromArgb(122, 122, 122);//边框的颜色
        [XmlIgnore]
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

        private Color buttonSelectBackColor = Color.FromArgb(229, 241, 251);//按钮选择时的背景色
        [XmlIgnore]
        public Color ButtonSelectBackColor
        {
            get { return buttonSelectBackColor; }
            set { buttonSelectBackColor = value; }
        }
        [XmlElement("ButtonSelectBackColor")]
        public string XmlButtonSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonSelectBackColor); }
            set { buttonSelectBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default (0, 120, 215) is shared with selectBorderColor; the two are separate fields.
        /// </summary>
        private Color buttonSelectForeColor = Color.FromArgb(0, 120, 215);//按钮选择时的前景色
        [XmlIgnore]
        public Color ButtonSelectForeColor
        {
            get { return buttonSelectForeColor; }
            set { buttonSelectForeColor = value; }
        }
        [XmlElement("ButtonSelectForeColor")]
        public string XmlButtonSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonSelectForeColor); }
            set { buttonSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private bool isDrawSelectBorder = false;//是否画选择时的边框
        public bool IsDrawSelectBorder
        {
            get { return isDrawSelectBorder; }
            set { isDrawSelectBorder = value; }
        }

        private Color selectBorderColor = Color.FromArgb(0, 120, 215);//选择时边框的颜色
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

        //复制参数
        public KnUserDropDownStyle Copy()
        {
            KnUserDropDownStyle target = new KnUserDropDownStyle();
            // The nested styles go through their own Copy methods instead of assigning this
            // instance's references, so the target receives whatever those methods return.
            target.dropDownStyle = this.dropDownStyle.Copy();
            target.textboxStyle = this.textboxStyle.Copy();
            // Colours are structs and the remaining ints and bools are value types, so each
            // assignment copies the value.
            target.BorderColor = this.BorderColor;
            target.ButtonBackColor = this.ButtonBackColor;
            target.ButtonForeColor = this.ButtonForeColor;
            target.ButtonSelectBackColor = this.ButtonSelectBackColor;
            target.ButtonSelectForeColor = this.ButtonSelectForeColor;
            target.ButtonWidth = this.ButtonWidth;
            target.IsDrawBorder = this.IsDrawBorder;
            target.IsDrawSelectBorder = this.IsDrawSelectBorder;
            target.SelectBorderColor = this.SelectBorderColor;
            return target;
        }
    }
}
