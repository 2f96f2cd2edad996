/*
 * Holds the look of the grid-column settings form: a frame style, panel background and foreground
 * colours, and nested styles for its buttons, divider line, grid and drop-down, each created with
 * defaults. Each colour is a private field behind a Color property that XmlSerializer skips and a
 * string property that XmlSerializer writes, converting through KnXmlHelper. The nested styles are
 * public fields written as child elements.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 设置单元格设置样式的配置实体
    /// </summary>
    [Serializable]
    public class KnSetGridColumnFormStyle
    {
        /// <summary>
        /// KnSetGridColumnForm背景框的样式实体
        /// </summary>
        public KnFrameStyle setGridColumnFrameStyle = new KnFrameStyle();

        /// <summary>
        /// KnSetGridColumnForm的Panel1的背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(51,51,51);
        /// <summary>
        /// The default is 51,51,51, against 211,211,211 for the foreground below.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetGridColumnForm的Panel1的前景颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(211, 211, 211);
        [XmlIgnoreAttribute]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            // Serializes the current field on every read, so edits made through PnlForeColor
            // appear in the next XML write.
            get { return KnXmlHelper.SerializeColor(pnlForeColor); }
            set { pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetGridColumnForm中button控件详细配置样式实体
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        /// <summary>
        /// KnSetGridColumnForm中分割线部分详细配置实体
        /// </summary>
        public KnUserDevideLineStyle KnUserDevideLineStyle = new KnUserDevideLineStyle();

        /// <summary>
        /// KnSetGridColumnForm中GridStyle样式配置实体
        /// </summary>
        public KnGridStyle gridStyle = new KnGridStyle();

        /// <summary>
        /// KnSetGridColumnForm中的KnUserCombox详细配置样式实体
        /// </summary>
        public KnUserDropDownStyle comboxStyle = new KnUserDropDownStyle();
    }
}
