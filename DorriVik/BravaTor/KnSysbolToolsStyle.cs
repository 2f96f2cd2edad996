/*
 * Defines two style classes. KnSysbolToolsStyle holds a frame style, a label style, a
 * KnSysbolStyle and two panel colors; KnSysbolStyle holds five colors. Each Color is kept out of
 * the XML by XmlIgnore and written through a paired string property converted by KnXmlHelper. Each
 * class has a Copy that builds a new instance. KnSysbolToolsStyle.Copy passes its three nested
 * styles to their own Copy methods, including KnSysbolStyle.Copy below.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 报价标识编辑工具样式
    /// </summary>
    [Serializable]
    public class KnSysbolToolsStyle
    {
        #region 成员属性
        //样式
        public KnFrameStyle FrameStyle = new KnFrameStyle();
        /// <summary>
        /// These are public fields, so XmlSerializer writes them as elements named after the fields
        /// as spelled, with FrameStyle capitalized and labelStyle and sysbolStyle in lower case.
        /// </summary>
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();
        public KnSysbolStyle sysbolStyle = new KnSysbolStyle();
        //窗口颜色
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

        //颜色
        private Color panelColor = Color.FromArgb(240, 240, 240);
        private Color panelBorderColor = Color.FromArgb(240, 240, 240);

        #endregion

        //样式拷贝
        public KnSysbolToolsStyle Copy() {
            // Copy assigns through the public properties. Color is a struct, so the two colors are
            // copied by value, while each nested style gets whatever its own Copy returns. A
            // member left out of this initializer is not copied and keeps the new instance's field
            // default.
            return new KnSysbolToolsStyle(){
                FrameStyle = this.FrameStyle.Copy(),
                labelStyle = this.labelStyle.Copy(),
                sysbolStyle = this.sysbolStyle.Copy(),
                PanelBorderColor = this.PanelBorderColor,
                PanelColor = this.PanelColor
            };
        }
    }

    /// <summary>
    /// 报价标识工具面板样式
    /// </summary>
    public class KnSysbolStyle
    {
        #region 变量与属性

        //颜色
        [XmlIgnore]
        public Color RiseColor
        {
            get { return riseColor; }
            set { riseColor = value; }
        }
        [XmlElement("RiseColor")]
        public string XmlRiseColor
        {
            get { return KnXmlHelper.SerializeColor(riseColor); }
            set { riseColor = KnXmlHelper.DeserializeColor(value); }
        }
        [XmlIgnore]
        public Color FallColor
        {
            get { return fallColor; }
            set { fallColor = value; }
        }
        [XmlElement("FallColor")]
        public string XmlFallColor
        {
            get { return KnXmlHelper.SerializeColor(fallColor); }
            set { fallColor = KnXmlHelper.DeserializeColor(value); }
        }
        [XmlIgnore]
        public Color SysbolBackColor
        {
            get { return sysbolBackColor; }
            set { sysbolBackColor = value; }
        }
        [XmlElement("SysbolBackColor")]
        public string XmlSysbolBackColor
        {
            get { return KnXmlHelper.SerializeColor(sysbolBackColor); }
            set { sysbolBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        [XmlIgnore]
        public Color SysbolSelectBackColor
        {
            get { return sysbolSelectBackColor; }
            set { sysbolSelectBackColor = value; }
        }
        [XmlElement("SysbolSelectBackColor")]
        public string XmlSysbolSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(sysbolSelectBackColor); }
            set { sysbolSelectBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        [XmlIgnore]
        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }
        [XmlElement("LineColor")]
        public string XmlLineColor
        {
            get { return KnXmlHelper.SerializeColor(lineColor); }
            set { lineColor = KnXmlHelper.DeserializeColor(value); }
        }

        //颜色
        private Color riseColor = Color.FromArgb(255, 0, 0);
        private Color fallColor = Color.FromArgb(0, 240, 240);
        private Color sysbolBackColor = Color.FromArgb(240, 240, 240);
        private Color sysbolSelectBackColor = Color.FromArgb(166, 166, 166);
        private Color lineColor = Color.FromArgb(0, 0, 0);

        #endregion

        //样式拷贝
        public KnSysbolStyle Copy() {
            // Copies all five colors by value. Any further color field must also be set here, or
            // the copy keeps its default.
            return new KnSysbolStyle()
            {
                FallColor = this.FallColor,
                LineColor = this.LineColor,
                RiseColor = this.RiseColor,
                SysbolBackColor = this.SysbolBackColor,
                SysbolSelectBackColor = this.SysbolSelectBackColor
            };
        }
    }
}
