/*
 * Holds the look of the grid-style settings form: a frame style, panel background and foreground
 * colours, and nested styles for its group box, colour dialog, buttons, radio buttons, check
 * boxes, text boxes and divider line, each created with defaults. The class carries no
 * Serializable attribute, which XmlSerializer does not require. Each colour is one private field
 * exposed as a Color property hidden from XmlSerializer and as a string property converted through
 * KnXmlHelper.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 设置GridStyle样式的配置实体
    /// </summary>
    public class KnSetGridStyleFormStyle
    {
        /// <summary>
        /// KnSetGridStyleForm背景框的样式实体
        /// </summary>
        public KnFrameStyle setGridStyleFormStyle = new KnFrameStyle();

        /// <summary>
        /// KnSetGridStyleForm的Panel1的背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// Hidden from XmlSerializer; XmlPnlBackColor carries this field in XML.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        /// <summary>
        /// If the PnlBackColor element is missing, the default 51,51,51 stays in place, since
        /// XmlSerializer calls the setter only for elements it reads.
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetGridStyleForm的Panel1的前景颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(211, 211, 211);
        [XmlIgnoreAttribute]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }
        /// <summary>
        /// Same conversion as XmlPnlBackColor, applied to the foreground field.
        /// </summary>
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(pnlForeColor); }
            set { pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetGridStyleForm中的KnUserGroupBox详细配置样式实体
        /// </summary>
        public KnUserGroupBoxStyle KnUserGroupBoxStyle = new KnUserGroupBoxStyle();

        /// <summary>
        /// KnSetGridStyleForm中的KnColorDialog详细配置样式实体
        /// </summary>
        public KnColorDialogStyle KnColorDialogStyle = new KnColorDialogStyle();

        /// <summary>
        /// KnSetGridStyleForm中button控件详细配置样式实体
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        /// <summary>
        /// KnSetGridStyleForm中radioButton控件详细配置样式实体
        /// </summary>
        public KnRadioButtonStyle KnRadioButtonStyle = new KnRadioButtonStyle();

        /// <summary>
        /// KnSetGridStyleForm中checkBox控件详细配置样式实体
        /// </summary>
        public KnUserCheckBoxStyle KnUserCheckBoxStyle = new KnUserCheckBoxStyle();

        /// <summary>
        /// KnSetGridStyleForm中textBox控件详细配置样式实体
        /// </summary>
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();

        /// <summary>
        /// KnSetGridStyleForm中分割线部分详细配置实体
        /// </summary>
        public KnUserDevideLineStyle KnUserDevideLineStyle = new KnUserDevideLineStyle();
    }
}
