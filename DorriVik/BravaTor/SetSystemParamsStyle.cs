/*
 * Defines a product-name to default-volume pair and a settings holder with two relative data file
 * paths, eight colors and nine nested control styles. Each Color is hidden from XML by XmlIgnore
 * and written through a string property converted by KnXmlHelper. The paths, the nested style
 * fields and ProductDefaultVolum's auto-properties are written directly by XmlSerializer.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Plain data pair with auto-properties; ProductName starts as null and DefaultVolum as zero
    /// until set.
    /// </summary>
    [Serializable]
    public class ProductDefaultVolum  //产品名称对应默认开仓量
    {
        public string ProductName { get; set; }
        public int DefaultVolum { get; set; }
    }
    
    /// <summary>
    /// 系统参数设置样式
    /// </summary>
    [Serializable]
    public class KnSetSystemParamsStyle
    {
        #region 变量与属性

        //文件路径
        public string SystemParamsFilePath
        {
            get { return systemParamsFilePath; }
            set { systemParamsFilePath = value; }
        }
        public string IndividualFilePath
        {
            get { return individualFilePath; }
            set { individualFilePath = value; }
        }

        //颜色设置
        [XmlIgnore]
        public Color FormBackColor {
            get => formBackColor;
            set => formBackColor = value;
        }
        /// <summary>
        /// The XML element name is given explicitly. Renaming the C# property keeps the saved name,
        /// but changing the string in XmlElement means files written under the old name no longer
        /// fill this value.
        /// </summary>
        [XmlElement("FormBackColor")]
        public string XmlFormBackColor {
            get => KnXmlHelper.SerializeColor(formBackColor);
            set => formBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color PanelBackColor {
            get => panelBackColor;
            set => panelBackColor = value;
        }
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor {
            get => KnXmlHelper.SerializeColor(panelBackColor);
            set => panelBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color PanelForeColor {
            get => panelForeColor;
            set => panelForeColor = value;
        }
        [XmlElement("PanelForeColor")]
        public string XmlPanelForeColor {
            get => KnXmlHelper.SerializeColor(panelForeColor);
            set => panelForeColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color ControlBackColor {
            get => controlBackColor;
            set => controlBackColor = value;
        }
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor {
            get => KnXmlHelper.SerializeColor(controlBackColor);
            set => controlBackColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color ButtonBorderColor {
            get => buttonBorderColor;
            set => buttonBorderColor = value;
        }
        [XmlElement("ButtonBorderColor")]
        public string XmlButtonBorderColor {
            get => KnXmlHelper.SerializeColor(buttonBorderColor);
            set => buttonBorderColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color LineColor {
            get => lineColor;
            set => lineColor = value;
        }
        [XmlElement("LineColor")]
        public string XmlLineColor {
            get => KnXmlHelper.SerializeColor(lineColor);
            set => lineColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color ControlForeColor {
            get => controlForeColor;
            set => controlForeColor = value;
        }
        [XmlElement("ControlForeColor")]
        public string XmlControlForeColor { 
            get => KnXmlHelper.SerializeColor(controlForeColor);
            set => controlForeColor = KnXmlHelper.DeserializeColor(value);
        }
        [XmlIgnore]
        public Color CheckedColor {
            get => checkedColor;
            set => checkedColor = value;
        }
        [XmlElement("CheckedColor")]
        public string XmlCheckedColor { 
            get => KnXmlHelper.SerializeColor(checkedColor);
            set => checkedColor = KnXmlHelper.DeserializeColor(value);
        }

        //文件路径
        private string systemParamsFilePath = @".\DataConfig\SystemParams.dat";
        private string individualFilePath = @".\DataConfig\IndividualConfig.dat";
      
        //颜色设置
        private Color formBackColor = Color.FromArgb(51, 51, 51);
        private Color panelBackColor = Color.FromArgb(34, 34, 34);
        private Color panelForeColor = Color.FromArgb(153, 153, 153);
        private Color controlBackColor = Color.FromArgb(18, 18, 18);
        private Color buttonBorderColor = Color.Black;
        private Color lineColor  = Color.FromArgb(59,59,59);
        private Color controlForeColor = Color.FromArgb(153, 153,153);
        /// <summary>
        /// (67,156,250) is the only non-gray default among the eight colors.
        /// </summary>
        private Color checkedColor = Color.FromArgb(67, 156, 250);

        //样式设置
        public KnFrameStyle systemParamsFramaStyle = new KnFrameStyle();
        public KnTabUserControlStyle systemParamsTabStyle = new KnTabUserControlStyle();
        public KnNumberUpDownStyle KnNumberUpDownStyle = new KnNumberUpDownStyle();
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();
        public KnUserCheckBoxStyle KnUserCheckBoxStyle = new KnUserCheckBoxStyle();
        public KnRadioButtonStyle KnRadioButtonStyle = new KnRadioButtonStyle();
        public KnUserDevideLineStyle KnUserDevideLineStyle = new KnUserDevideLineStyle();
        public KnUserDropDownStyle KnUserDropDownStyle=new KnUserDropDownStyle();

        #endregion

    }
}
