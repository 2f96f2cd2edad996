using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// KnSetParameterStyle的配置样式实体
    /// </summary>
    [Serializable]
    public class KnSetParameterStyle
    {
        /// <summary>
        /// KnSetParameter背景框的样式实体
        /// </summary>
        public KnFrameStyle KnSetParameterFramaStyle = new KnFrameStyle();

        /// <summary>
        /// KnSetParameter中button控件详细配置样式实体
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        /// <summary>
        /// KnSetParameter中textBox控件详细配置样式实体
        /// </summary>
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();

        /// <summary>
        /// KnSetParameter中richText控件详细配置样式实体
        /// </summary>
        public KnRichTextStyle KnRichTextStyle = new KnRichTextStyle();






        /// <summary>
        /// KnSetParameter的Panel1的背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// The panel colour pairs with PnlForeColor. The defaults are a light grey background with
        /// dark grey text.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        /// <summary>
        /// Stored as text under "PnlBackColor". The setter runs during XML loading and replaces the
        /// default value.
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetParameter的Panel1的前景颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(51, 51, 51);
        [XmlIgnoreAttribute]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(pnlForeColor); }
            set { pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }



        /// <summary>
        /// KnSetParameter中listView控件的背景颜色
        /// </summary>
        private Color listViewBackColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// The list view has its own colours, separate from the panel, even though their defaults
        /// are the same.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color ListViewBackColor
        {
            get { return listViewBackColor; }
            set { listViewBackColor = value; }
        }
        [XmlElement("ListViewBackColor")]
        public string XmlListViewBackColor
        {
            get { return KnXmlHelper.SerializeColor(listViewBackColor); }
            set { listViewBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetParameter中listView控件的前景颜色
        /// </summary>
        private Color listViewForeColor = Color.FromArgb(51, 51, 51);
        [XmlIgnoreAttribute]
        public Color ListViewForeColor
        {
            get { return listViewForeColor; }
            set { listViewForeColor = value; }
        }
        [XmlElement("ListViewForeColor")]
        public string XmlListViewForeColor
        {
            get { return KnXmlHelper.SerializeColor(listViewForeColor); }
            set { listViewForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// The nested styles are copied through their own Copy methods so the copy does not share
        /// them; KnRichTextStyle has no Copy and KnRichTextBox only reads it, so the copy shares
        /// it. The colours are structs and are copied by value. Members not named in the
        /// initializer keep the defaults of a new instance.
        /// </summary>
        public KnSetParameterStyle Copy()
        {
            KnSetParameterStyle style = new KnSetParameterStyle()
            {
                KnButtonStyle = this.KnButtonStyle.Copy(),
                KnSetParameterFramaStyle = KnSetParameterFramaStyle.Copy(),
                KnUserTextBoxStyle = this.KnUserTextBoxStyle.Copy(),
                KnRichTextStyle = this.KnRichTextStyle,
                ListViewBackColor = this.ListViewBackColor,
                ListViewForeColor = this.ListViewForeColor,
                PnlBackColor = this.PnlBackColor,
                PnlForeColor = this.PnlForeColor
            };
            return style;
        }



    }
}
