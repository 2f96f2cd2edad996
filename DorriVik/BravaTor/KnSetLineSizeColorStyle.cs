/*
 * Holds the look of the line size and colour control: nested frame, label, button and drop-down
 * styles, plus panel fill and border colours. The two colours are kept in private fields behind
 * Color properties hidden from XmlSerializer and string properties converted through KnXmlHelper.
 * Copy builds a new instance by calling Copy on each nested style and copying both colours.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 设置表格文字的样式配置类
    /// </summary>
    public class KnSetLineSizeColorStyle
    {
        
        /// <summary>
        /// KnSetLineSizeCorlor背景框的样式实体
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();

        /// <summary>
        /// KnSetLineSizeCorlor中的Label详细配置样式实体
        /// </summary>
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();

        /// <summary>
        /// KnSetLineSizeCorlor中的button详细配置样式实体
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();

        /// <summary>
        /// KnSetLineSizeCorlor中左侧下拉框详细配置样式实体
        /// </summary>
        public KnSetLineDropDownStyle dropDownStyle = new KnSetLineDropDownStyle();





        /// <summary>
        /// KnSetLineSizeCorlor Panel的背景颜色
        /// </summary>
        private Color panelColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// The default is 240,240,240; XmlPanelColor below carries the same field in XML.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; }
        }
        [XmlElement("PanelColor")]
        public string XmlPanelColor
        {
            get { return KnXmlHelper.SerializeColor(panelColor); }
            set { panelColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// KnSetLineSizeCorlor Panel的边框颜色
        /// </summary>
        private Color panelBorderColor = Color.FromArgb(187, 187, 187);
        [XmlIgnoreAttribute]
        public Color PanelBorderColor
        {
            get { return panelBorderColor; }
            set { panelBorderColor = value; }
        }
        [XmlElement("PanelBorderColor")]
        public string XmlPanelBorderColor
        {
            get { return KnXmlHelper.SerializeColor(panelBorderColor); }
            set { panelBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Carries over all six members: the four nested styles through their own Copy methods, and
        /// the two colours by value. If any nested field has been set to null, the Copy call on it
        /// throws NullReferenceException.
        /// </summary>
        public KnSetLineSizeColorStyle Copy()
        {
            // Construction first creates default nested styles, which the initializer then
            // replaces with the copies.
            KnSetLineSizeColorStyle style = new KnSetLineSizeColorStyle()
            {
                frameStyle = this.frameStyle.Copy(),
                buttonStyle = this.buttonStyle.Copy(),
                dropDownStyle = this.dropDownStyle.Copy(),
                labelStyle = this.labelStyle.Copy(),
                PanelBorderColor = this.PanelBorderColor,
                PanelColor = this.PanelColor
            };
            return style;
        }
    }
}
