/*
 * Collects the sub-styles for a view of per-product default parameters: frame, grid, text box,
 * button, divider line, group box, drop-down and number up-down, plus one font color.
 * XmlSerializer writes each public style field as a nested element under its field name. The color
 * sits in a private field and reaches XML only through XmlFontColor, as the string from
 * KnXmlHelper.SerializeColor. Fields absent from a loaded file keep the instances or values their
 * initializers created.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 品种默认参数样式
    /// </summary>
    public class KnProductParamsStyle
    {
        #region Public属性
        /// <summary>
        /// 边框样式
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();

        /// <summary>
        /// 列表样式
        /// </summary>
        public KnGridStyle gridStyle = new KnGridStyle();

        /// <summary>
        /// 文本样式
        /// </summary>
        public KnUserTextBoxStyle textStyle = new KnUserTextBoxStyle();

        /// <summary>
        /// 按钮样式
        /// </summary>
        public KnButtonStyle bottonStyle = new KnButtonStyle();

        /// <summary>
        /// 分割线样式
        /// </summary>
        public KnUserDevideLineStyle devideLineStyle = new KnUserDevideLineStyle();

        /// <summary>
        /// 分组框样式
        /// </summary>
        public KnUserGroupBoxStyle groupBoxStyle = new KnUserGroupBoxStyle();

        /// <summary>
        /// 下拉框样式
        /// </summary>
        public KnUserDropDownStyle comboxStyle = new KnUserDropDownStyle();

        /// <summary>
        /// 选择框样式
        /// </summary>
        public KnNumberUpDownStyle upDownStyle = new KnNumberUpDownStyle();
        #endregion

        #region Private属性
        /// <summary>
        /// 字体色
        /// </summary>
        private Color fontColor = Color.FromArgb(0, 0, 0);
        #endregion

        /// <summary>
        /// 字体色
        /// </summary>
        [ XmlIgnore ]
        public Color FontColor
        {
            // Font color, (0,0,0) by default. The setter only stores it; no brush is built here.
            set
            {
                fontColor= value;
            }
            get
            {
                return fontColor;
            }
        }

        /// <summary>
        /// 字体色
        /// </summary>
        [ XmlElement("FontColor") ]
        public string XmlFontColor
        {
            set
            {
                // Loading the FontColor element replaces the same field, so FontColor returns the
                // loaded value afterwards.
                fontColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                // On save, the color is written as text through KnXmlHelper.SerializeColor.
                return KnXmlHelper.SerializeColor(fontColor);
            }
        }

    }
}
