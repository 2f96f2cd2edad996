/*
 * Combines line size and colour settings, a frame style and a symbol tools style with panel
 * background and border colours. The nested styles are public fields serialized as child elements,
 * and the colours use the XmlIgnore Color property with a string surrogate. Copy takes each nested
 * style from that style's own Copy and copies both colours by value.
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnDrawLineToolsStyle
    {
        /// <summary>
        /// The copies are made inside an object initializer, so if any of the three nested fields
        /// is null, NullReferenceException is thrown before a new instance is returned.
        /// </summary>
        public KnDrawLineToolsStyle Copy()
        {
            KnDrawLineToolsStyle knDrawLineToolsStyle = new KnDrawLineToolsStyle()
            {
                setLineStyle = setLineStyle.Copy(),
                KnDrawLineToolsFrameStyle = KnDrawLineToolsFrameStyle.Copy(),
                sysbolToolsStyle = sysbolToolsStyle.Copy(),
                PanelBorderColor = PanelBorderColor,
                PanelColor = PanelColor
            };

            return knDrawLineToolsStyle;
        }

        #region 隶属线段属性

        public KnSetLineSizeColorStyle setLineStyle = new KnSetLineSizeColorStyle();

        #endregion

        #region Frame属性

        public KnFrameStyle KnDrawLineToolsFrameStyle = new KnFrameStyle();

        #endregion

        #region 图形工具属性
        public KnSysbolToolsStyle sysbolToolsStyle = new KnSysbolToolsStyle();
        #endregion

        #region 面板背景颜色

        /// <summary>
        /// The panel starts at light grey (240, 240, 240), and its border starts at a darker (187,
        /// 187, 187); both are serialized through their string surrogates.
        /// </summary>
        private Color panelColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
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

        #endregion

        #region 面板边框颜色

        private Color panelBorderColor = Color.FromArgb(187, 187, 187);

        [XmlIgnore]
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

        #endregion

    }
}
