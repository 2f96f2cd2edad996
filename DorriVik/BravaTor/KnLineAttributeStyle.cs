/*
 * Collects the styles for a line attribute form: frame, buttons, text boxes, labels, group box,
 * grid, check box and two kinds of drop-down, plus a panel color. The color is kept in a private
 * field behind an XmlIgnore Color property and a string property KnXmlHelper converts for XML.
 * Copy returns a duplicate whose nested styles are separate objects.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnLineAttributeStyle
    {
        public KnFrameStyle fromStyle = new KnFrameStyle();
        public KnButtonStyle buttonStyle = new KnButtonStyle();
        public KnUserTextBoxStyle textBoxStyle = new KnUserTextBoxStyle();
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();
        public KnUserGroupBoxStyle groupBoxStyle = new KnUserGroupBoxStyle();
        public KnGridStyle gridStyle = new KnGridStyle();
        public KnUserCheckBoxStyle checkBoxStyle = new KnUserCheckBoxStyle();
        public KnSetLineDropDownStyle setLineStyle = new KnSetLineDropDownStyle();
        public KnUserDropDownStyle dropDownStyle = new KnUserDropDownStyle();
        private Color panelColor = Color.FromArgb(230, 240, 240);
        [XmlIgnore]
        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; }
        }
        [XmlElement("PanelColor")]
        public string XmlPanelColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(panelColor);
            }
            set
            {
                panelColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        /// <summary>
        /// Every nested style is duplicated with its own Copy, so the result shares none of them
        /// with this instance; PanelColor is a value type and is assigned directly.
        /// </summary>
        public KnLineAttributeStyle Copy()
        {
            KnLineAttributeStyle tmp = new KnLineAttributeStyle()
            {
                buttonStyle = this.buttonStyle.Copy(),
                checkBoxStyle = this.checkBoxStyle.Copy(),
                dropDownStyle = this.dropDownStyle.Copy(),
                fromStyle = this.fromStyle.Copy(),
                gridStyle = this.gridStyle.Copy(),
                groupBoxStyle = this.groupBoxStyle.Copy(),
                labelStyle = this.labelStyle.Copy(),
                PanelColor = this.PanelColor,
                setLineStyle = this.setLineStyle.Copy(),
                textBoxStyle = this.textBoxStyle.Copy()
            };

            return tmp;
        }
    }
}
