/*
 * Groups the styles used by a position unit: its grid, its operation menu and its tip dialog, plus
 * the background color of the panel it sits on. XmlSerializer writes the three public style fields
 * as nested elements under their field names. The panel color is written only through its string
 * form. The serializer builds the object with initializer defaults first, so any member missing
 * from the XML keeps its default.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 持仓单元样式
    /// </summary>
    [Serializable]
    public class KnPositionStyle
    {
        #region Public属性
        /// <summary>
        /// 持仓单元列表样式
        /// </summary>
        public KnGridStyle positionGridStyle = new KnGridStyle();

        /// <summary>
        /// 持仓操作菜单样式
        /// </summary>
        public KnFlatSelectStyle flatSelectStyle = new KnFlatSelectStyle();

        /// <summary>
        /// tip样式
        /// </summary>
        public KnTipDialogStyle dialogStyle = new KnTipDialogStyle();

        /// <summary>
        /// 所在面板背景颜色
        /// </summary>
        private Color panelBackColor = Color.FromArgb(246, 246, 246);
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public KnPositionStyle()
        { }
        #endregion

        /// <summary>
        /// 所在面板背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelBackColor
        {
            set 
            {
                // The field is only stored; no brush is cached from it, so nothing else needs
                // rebuilding.
                panelBackColor = value;
            }
            get 
            {
                return panelBackColor;
            }
        }

        /// <summary>
        /// 所在面板背景颜色
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            set
            {
                // Reads the PanelBackColor element through KnXmlHelper.DeserializeColor into the
                // same field that PanelBackColor returns.
                panelBackColor = KnXmlHelper.DeserializeColor(value);
            }

            get
            {
                // On save, the color goes out as the string produced by
                // KnXmlHelper.SerializeColor.
                return KnXmlHelper.SerializeColor(panelBackColor);
            }
        }
    }
}
