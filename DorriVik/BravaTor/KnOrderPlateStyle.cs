/*
 * Collects the whole style of the order-entry panel. It has ten colours of its own, each in a
 * private field behind an [XmlIgnore] Color property and mirrored by an [XmlElement] string proxy
 * that converts through KnXmlHelper. It also holds public fields with nested style objects, among
 * them KnNumberUpDownStyle and KnOrderInsertButtonStyle. XmlSerializer writes each public field as
 * a child element named after the field, so one XML document saves and loads the panel's whole
 * style tree. Field initializers give every nested object and colour a default, so a missing
 * element leaves that default in place after loading.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 报盘界面样式
    /// </summary>
    [Serializable]
    public class KnOrderPlateStyle
    {
        /// <summary>
        /// 报盘窗体背景
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(246, 246, 246);

        /// <summary>
        /// The doc comment above sits on the private field. Each proxy below uses an element name
        /// equal to its Color property, so renaming a property keeps the XML format.
        /// </summary>
        [XmlIgnore]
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
        /// 一键投保的字体颜色
        /// </summary>
        private Color hedgeFlagFontColor = Color.Blue;

        /// <summary>
        /// A named colour default, which goes through SerializeColor like the ARGB values.
        /// </summary>
        [XmlIgnore]
        public Color HedgeFlagFontColor
        {
            get { return hedgeFlagFontColor; }
            set { hedgeFlagFontColor = value; }
        }

        [XmlElement("HedgeFlagFontColor")]
        public string XmlHedgeFlagFontColor
        {
            get { return KnXmlHelper.SerializeColor(hedgeFlagFontColor); }
            set { hedgeFlagFontColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 报盘窗体前景
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// pnlForeColor and pnlBackColor are separate fields. The panel's foreground can be changed
        /// without touching its background.
        /// </summary>
        [XmlIgnore]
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
        /// 委托条件附属条件背景色
        /// </summary>
        private Color conditionPnlBackColor = Color.FromArgb(246, 246, 246);

        /// <summary>
        /// The default (246, 246, 246) is the same as pnlBackColor and
        /// singleSelectionPanelBackColor, but each is its own field and XML element, so changing
        /// one leaves the others at their defaults.
        /// </summary>
        [XmlIgnore]
        public Color ConditionPnlBackColor
        {
            get { return conditionPnlBackColor; }
            set { conditionPnlBackColor = value; }
        }

        [XmlElement("ConditionPnlBackColor")]
        public string XmlConditionPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(conditionPnlBackColor); }
            set { conditionPnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 委托条件附属条件前景色
        /// </summary>
        private Color conditionPnlForeColor = Color.FromArgb(51, 51, 51);

        [XmlIgnore]
        public Color ConditionPnlForeColor
        {
            get { return conditionPnlForeColor; }
            set { conditionPnlForeColor = value; }
        }

        [XmlElement("ConditionPnlForeColor")]
        public string XmlConditionPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(conditionPnlForeColor); }
            set { conditionPnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 买入红色
        /// </summary>
        private Color buyButtonBackColor = Color.FromArgb(225, 85, 68);

        /// <summary>
        /// The default (225, 85, 68) equals the buy base colour in KnOrderInsertButtonStyle, but
        /// that nested object keeps its own copy, so both must be edited to keep them alike.
        /// </summary>
        [XmlIgnore]
        public Color BuyButtonBackColor
        {
            get { return buyButtonBackColor; }
            set { buyButtonBackColor = value; }
        }

        [XmlElement("BuyButtonBackColor")]
        public string XmlBuyButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(buyButtonBackColor); }
            set { buyButtonBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 买入红色字体
        /// </summary>
        private Color buyButtonForeColor = Color.FromArgb(0, 0, 0);

         /// <summary>
         /// The buy and sell foreground colours both default to (0, 0, 0) and are stored
         /// separately.
         /// </summary>
         [XmlIgnore]
        public Color BuyButtonForeColor
        {
            get { return  buyButtonForeColor ; }
            set {  buyButtonForeColor = value; }
        }
         [XmlElement("BuyButtonForeColor")]
        public string XmlBuyButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(buyButtonForeColor); }
            set { buyButtonForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 卖出绿色
        /// </summary>
        private Color sellButtonBackColor = Color.FromArgb(64, 163, 16);

        /// <summary>
        /// The default (64, 163, 16) equals the sell base colour in KnOrderInsertButtonStyle,
        /// stored independently in the same way as the buy pair.
        /// </summary>
        [XmlIgnore]
        public Color SellButtonBackColor
        {
            get { return sellButtonBackColor; }
            set { sellButtonBackColor = value; }
        }

        [XmlElement("SellButtonBackColor")]
        public string XmlSellButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(sellButtonBackColor); }
            set { sellButtonBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 卖出绿色字体
        /// </summary>
        private Color sellButtonForeColor = Color.FromArgb(0, 0, 0);

         [XmlIgnore]
        public Color SellButtonForeColor
        {
            get { return sellButtonForeColor; }
            set { sellButtonForeColor = value; }
        }
         [XmlElement("SellButtonForeColor")]
        public string XmlSellButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(sellButtonForeColor); }
            set { sellButtonForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 单选分类面板背景色
        /// </summary>
        private Color singleSelectionPanelBackColor = Color.FromArgb(246, 246, 246);

        /// <summary>
        /// This is another separate field with the shared (246, 246, 246) default, so it has its
        /// own SingleSelectionPanelBackColor element.
        /// </summary>
        [XmlIgnore]
        public Color SingleSelectionPanelBackColor
        {
            get { return singleSelectionPanelBackColor; }
            set { singleSelectionPanelBackColor = value; }
        }

        [XmlElement("SingleSelectionPanelBackColor")]
        public string XmlSingleSelectionPanelBackColor
        {
            get { return KnXmlHelper.SerializeColor(singleSelectionPanelBackColor); }
            set { singleSelectionPanelBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 报盘窗体背景
        /// </summary>
        private Color pnlButtonBackColor = Color.FromArgb(187, 187, 187);

        /// <summary>
        /// This field has a separate XML element from pnlBackColor despite the matching doc text,
        /// and it defaults to (187, 187, 187) rather than (246, 246, 246).
        /// </summary>
        [XmlIgnore]
        public Color PnlButtonBackColor
        {
            get { return pnlButtonBackColor; }
            set { pnlButtonBackColor = value; }
        }

        [XmlElement("PnlButtonBackColor")]
        public string XmlPnlButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlButtonBackColor); }
            set { pnlButtonBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 买入卖出下平仓按钮的前景背景
        /// </summary>
        private Color pnlButtonForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// The last Color pair of the class. After it come only the nested style fields, which
        /// XmlSerializer writes as whole child elements rather than through proxies.
        /// </summary>
        [XmlIgnore]
        public Color PnlButtonForeColor
        {
            get { return pnlButtonForeColor; }
            set { pnlButtonForeColor = value; }
        }
        [XmlElement("PnlButtonForeColor")]
        public string XmlPnlButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(pnlButtonForeColor); }
            // As with every proxy here, the DeserializeColor result is stored in the field without
            // any check.
            set { pnlButtonForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        
        /// <summary>
        /// 触发条件TabUserControl
        /// </summary>
        public KnSetConditionStyle conditionStyle = new KnSetConditionStyle();

        /// <summary>
        /// 手数和价格输入提示框
        /// </summary>
        public KnTipDialogStyle dialogStyle = new KnTipDialogStyle();

        /// <summary>
        /// 买入卖出按钮样式始终为深色
        /// </summary>
        public KnOrderInsertButtonStyle KnOrderInsertButtonStyle = new KnOrderInsertButtonStyle();

        /// <summary>
        /// 报盘界面标签
        /// </summary>
        public KnTabUserControlStyle KnOrderTabStyle = new KnTabUserControlStyle();

        /// <summary>
        /// 合约文本框样式
        /// </summary>
        public KnInstrumentDropBoxStyle KnInstrumentDropBoxStyle = new KnInstrumentDropBoxStyle();

        /// <summary>
        /// 报单手数
        /// </summary>
        public KnNumberUpDownStyle KnNumberUpDownStyle = new KnNumberUpDownStyle();

        /// <summary>
        /// 单选框
        /// </summary>
        public KnRadioButtonStyle KnRadioButtonStyle = new KnRadioButtonStyle();

        /// <summary>
        /// 一些基本按钮
        /// </summary>
        public KnButtonStyle KnOrderButtonStyle = new KnButtonStyle();

        /// <summary>
        /// 单选框样式
        /// </summary>
        public KnUserCheckBoxStyle KnUserCheckBoxStyle = new KnUserCheckBoxStyle();

        /// <summary>
        /// 买入区域标题
        /// </summary>
        public KnUserLabelStyle KnBuyLabelStyle = new KnUserLabelStyle();

        /// <summary>
        /// 卖出区域标题
        /// </summary>
        public KnUserLabelStyle KnSellLabelStyle = new KnUserLabelStyle();

        /// <summary>
        /// 菜单样式
        /// </summary>
        public KnToolStripStyle toolStripMenuStyle =new KnToolStripStyle();

        /// <summary>
        /// 报盘界面分割线样式
        /// </summary>
        public KnUserDevideLineStyle  KnUserDevideLineStyle = new KnUserDevideLineStyle();
    }
}
