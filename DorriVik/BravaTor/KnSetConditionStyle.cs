/*
 * Holds the look of the set-condition view: a frame style, panel background and foreground
 * colours, and one nested style object for each kind of child control, all created with defaults
 * when an instance is built. Each panel colour is kept in a private field behind a Color property
 * that XmlSerializer skips. A string property writes it under the PnlBackColor or PnlForeColor
 * element, converting through KnXmlHelper. The nested styles are public fields, so XmlSerializer
 * writes them as child elements named after each field.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 设置条件Style样式配置实体
    /// </summary>
    [Serializable]
    public class KnSetConditionStyle
    {
        /// <summary>
        /// KnSetCondition背景框的样式实体
        /// </summary>
        public KnFrameStyle setConditionFrameStyle = new KnFrameStyle();

        /// <summary>
        /// KnSetCondition的Panel1的背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(237, 237, 237);
        /// <summary>
        /// Hidden from XmlSerializer; XmlPnlBackColor reads and writes the same field, so a loaded
        /// value shows up here.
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
        /// KnSetCondition的Panel1的前景颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(0, 0, 0);
        /// <summary>
        /// The default is 0,0,0, with the same two-property pattern as the background colour.
        /// </summary>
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
        /// KnSetCondition中KnUserNumberUpDown控件配置样式实体
        /// </summary>
        public KnNumberUpDownStyle KnNumberUpDownStyle = new KnNumberUpDownStyle();

        /// <summary>
        /// KnSetCondition中KnUserTimeEditStyle控件配置样式实体
        /// </summary>
        public KnUserTimeEditStyle KnUserTimeEditStyle = new KnUserTimeEditStyle();

        /// <summary>
        /// KnSetCondition中KnUserCheckBoxStyle实体
        /// </summary>
        public KnUserCheckBoxStyle KnUserCheckBoxStyle = new KnUserCheckBoxStyle();

        /// <summary>
        /// KnSetCondition中KnRadioButtonStyle实体
        /// </summary>
        public KnRadioButtonStyle KnRadioButtonStyle = new KnRadioButtonStyle();

        /// <summary>
        /// KnSetCondition中KnOrderButtonStyle实体
        /// </summary>
        public KnButtonStyle KnOrderButtonStyle = new KnButtonStyle();

        /// <summary>
        /// KnSetCondition中KnUserDropDownStyle实体
        /// </summary>
        public KnUserDropDownStyle KnUserDropDownStyle = new KnUserDropDownStyle();

        /// <summary>
        /// KnSetCondition中KnUserGroupBoxStyle实体
        /// </summary>
        public KnUserGroupBoxStyle KnUserGroupBoxStyle = new KnUserGroupBoxStyle();
    }
}
