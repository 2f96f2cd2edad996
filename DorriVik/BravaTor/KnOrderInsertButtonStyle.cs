/*
 * Holds the look of the buy and sell order buttons: which button kind is meant, three fonts and
 * colour sets for the buy, sell, status and close states. A plain EnumButtonStyle property is
 * serialized directly. Each Font and Color is kept in a private field behind an [XmlIgnore]
 * property and is mirrored by an [XmlElement] proxy that converts through
 * KnXmlHelper.SerializeColor/DeserializeColor or SerializeFont/DeserializeFont. KnOrderPlateStyle
 * keeps one instance in its KnOrderInsertButtonStyle field, so these values are saved and loaded
 * inside that style, and any element the XML lacks keeps the initializer default here.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 买入卖出按钮外框样式
    /// </summary>
    [Serializable]
    
    public class KnOrderInsertButtonStyle 
    {
        /// <summary>
        /// Defaults to Buy. XmlSerializer writes the enum under the element name ButtonStyle by
        /// member name, so renaming an EnumButtonStyle member breaks loading of XML saved earlier.
        /// </summary>
        private EnumButtonStyle buttonStyle = EnumButtonStyle.Buy;

        /// <summary>
        /// 按钮样式
        /// </summary>
        public EnumButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set { buttonStyle = value; }
        }

        /// <summary>
        /// priceFont, nameFont and noPriceNameFont are three separate fonts, each built by
        /// KnFontHelper.GetFont from string arguments when an instance is created. Only nameFont
        /// and noPriceNameFont pass a third argument, "True".
        /// </summary>
        private Font priceFont =  KnFontHelper.GetFont("Calibri",  "16");

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font PriceFont
        {
            get { return priceFont; }
            set { priceFont = value; }
        }
        /// <summary>
        /// The getter calls SerializeFont each time it is read, and the setter replaces priceFont
        /// with the font that DeserializeFont produces.
        /// </summary>
        [XmlElement("PriceFont")]
        public KnXmlHelper.XmlFont XmlPriceFont
        {
            get { return KnXmlHelper.SerializeFont(priceFont); }
            set { priceFont = KnXmlHelper.DeserializeFont(value); }
        }

        private Font nameFont =  KnFontHelper.GetFont("宋体",  "15", "True");

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font NameFont
        {
            get { return nameFont; }
            set { nameFont = value; }
        }
         /// <summary>
         /// The element name matches the property name NameFont, as for every other proxy here, so
         /// the XML tags read the same as the C# properties.
         /// </summary>
         [XmlElement("NameFont")]
        public KnXmlHelper.XmlFont XmlNameFont
        {
             get { return KnXmlHelper.SerializeFont(nameFont); }
             set { nameFont = KnXmlHelper.DeserializeFont(value); }
        }

        private Font noPriceNameFont =  KnFontHelper.GetFont("微软雅黑",  "17", "True");

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font NoPriceNameFont
        {
            get { return noPriceNameFont; }
            set { noPriceNameFont = value; }
        }
         [XmlElement("NoPriceNameFont")]
        public KnXmlHelper.XmlFont XmlNoPriceNameFont
        {
             get { return KnXmlHelper.SerializeFont(noPriceNameFont); }
             set { noPriceNameFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// A named colour rather than FromArgb. It is stored through the same SerializeColor path
        /// as the ARGB defaults.
        /// </summary>
        private Color controlBackColor = Color.White;

        /// <summary>
        /// 大底色
        /// </summary>
        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }

        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Buy colours come in four parts: a base colour, a hover colour and an upper and lower
        /// border colour. Each part is a separate field, so changing one does not change the
        /// others. The base default (225, 85, 68) matches KnOrderPlateStyle's buyButtonBackColor
        /// default, but the two are independent fields.
        /// </summary>
        private Color buttonBuyBackColor = Color.FromArgb(225, 85, 68);

        /// <summary>
        /// 按钮底色
        /// </summary>
        [XmlIgnore]
        public Color ButtonBuyBackColor
        {
            get { return buttonBuyBackColor; }
            set { buttonBuyBackColor = value; }
        }

        [XmlElement("ButtonBuyBackColor")]
        public string XmlButtonBuyBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonBuyBackColor); }
            set { buttonBuyBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Hover default (220, 0, 0) differs from the base colour in all three components, so the
        /// hover change can be seen.
        /// </summary>
        private Color buttonBuyMouseBackColor = Color.FromArgb(220, 0, 0);

        /// <summary>
        /// 按钮鼠标悬浮底色
        /// </summary>
        [XmlIgnore]
        public Color ButtonBuyMouseBackColor
        {
            get { return buttonBuyMouseBackColor; }
            set { buttonBuyMouseBackColor = value; }
        }

        [XmlElement("ButtonBuyMouseBackColor")]
        public string XmlButtonBuyMouseBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonBuyMouseBackColor); }
            set { buttonBuyMouseBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The upper border default (157, 59, 47) is also the default of buttonLineColor, though
        /// the two fields are stored and serialized separately.
        /// </summary>
        private Color buyButtonLineColorUp = Color.FromArgb(157, 59, 47);

        /// <summary>
        /// 按钮边框上底色
        /// </summary>
         [XmlIgnore]
        public Color BuyButtonLineColorUp
        {
            get { return buyButtonLineColorUp; }
            set { buyButtonLineColorUp = value; }
        }
         [XmlElement("BuyButtonLineColorUp")]
        public string XmlBuyButtonLineColorUp
        {
            get { return KnXmlHelper.SerializeColor(buyButtonLineColorUp); }
            set { buyButtonLineColorUp = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The lower border default (231, 119, 105) is lighter in each component than the upper
        /// (157, 59, 47), so the border pair is two distinct shades.
        /// </summary>
        private Color buyButtonLineColorDown = Color.FromArgb(231, 119, 105);

        /// <summary>
        /// 按钮边框下底色
        /// </summary>
         [XmlIgnore]
        public Color BuyButtonLineColorDown
        {
            get { return buyButtonLineColorDown; }
            set { buyButtonLineColorDown = value; }
        }
         [XmlElement("BuyButtonLineColorDown")]
        public string XmlBuyButtonLineColorDown
        {
            get { return KnXmlHelper.SerializeColor(buyButtonLineColorDown); }
            set { buyButtonLineColorDown = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The sell colours repeat the buy group's four-part layout with their own fields. The base
        /// default (64, 163, 16) matches KnOrderPlateStyle's sellButtonBackColor default without
        /// being linked to it.
        /// </summary>
        private Color buttonSellBackColor = Color.FromArgb(64, 163, 16);

        /// <summary>
        /// 按钮底色
        /// </summary>
         [XmlIgnore]
        public Color ButtonSellBackColor
        {
            get { return buttonSellBackColor; }
            set { buttonSellBackColor = value; }
        }
         [XmlElement("ButtonSellBackColor")]
        public string XmlButtonSellBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonSellBackColor); }
            set { buttonSellBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The sell hover colour is independent of the buy hover colour, so each side can be
        /// restyled on its own.
        /// </summary>
        private Color buttonSellMouseBackColor = Color.FromArgb(0, 160, 0);

        /// <summary>
        /// 按钮鼠标悬浮底色
        /// </summary>
         [XmlIgnore]
        public Color ButtonSellMouseBackColor
        {
            get { return buttonSellMouseBackColor; }
            set { buttonSellMouseBackColor = value; }
        }
         [XmlElement("ButtonSellMouseBackColor")]
        public string XmlButtonSellMouseBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonSellMouseBackColor); }
            set { buttonSellMouseBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The sell upper border default (45, 114, 11) is darker in each component than the lower
        /// border default (102, 181, 64).
        /// </summary>
        private Color sellButtonLineColorUp = Color.FromArgb(45, 114, 11);

        /// <summary>
        /// 按钮边框上底色
        /// </summary>
         [XmlIgnore]
        public Color SellButtonLineColorUp
        {
            get { return sellButtonLineColorUp; }
            set { sellButtonLineColorUp = value; }
        }
         [XmlElement("SellButtonLineColorUp")]
        public string XmlSellButtonLineColorUp
        {
            get { return KnXmlHelper.SerializeColor(sellButtonLineColorUp); }
            set { sellButtonLineColorUp = KnXmlHelper.DeserializeColor(value); }
        }


        private Color sellButtonLineColorDown = Color.FromArgb(102, 181, 64);


        /// <summary>
        /// 按钮边框下底色
        /// </summary>
         [XmlIgnore]
        public Color SellButtonLineColorDown 
        {
            get { return sellButtonLineColorDown; }
            set { sellButtonLineColorDown = value; }
        }
         [XmlElement("SellButtonLineColorDown")]
        public string XmlSellButtonLineColorDown
        {
            get { return KnXmlHelper.SerializeColor(sellButtonLineColorDown); }
            set { sellButtonLineColorDown = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The status group has a base, a hover and, below, no border pair of its own. The close
        /// group that follows has only an upper and lower border, and no base or hover colour.
        /// </summary>
        private Color buttonStatusBackColor = Color.FromArgb(85, 85, 85);

        /// <summary>
        /// 按钮底色
        /// </summary>
         [XmlIgnore]
        public Color ButtonStatusBackColor
        {
            get { return buttonStatusBackColor; }
            set { buttonStatusBackColor = value; }
        }
         [XmlElement("ButtonStatusBackColor")]
        public string XmlButtonStatusBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonStatusBackColor); }
            set { buttonStatusBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The hover default (130, 130, 130) is lighter than the base (85, 85, 85) by 45 in each
        /// component.
        /// </summary>
        private Color buttonStatusMouseBackColor = Color.FromArgb(130, 130, 130);

        /// <summary>
        /// 按钮鼠标悬浮底色
        /// </summary>
         [XmlIgnore]
        public Color ButtonStatusMouseBackColor
        {
            get { return buttonStatusMouseBackColor; }
            set { buttonStatusMouseBackColor = value; }
        }
         [XmlElement("ButtonStatusMouseBackColor")]
        public string XmlButtonStatusMouseBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonStatusMouseBackColor); }
            set { buttonStatusMouseBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Upper and lower close borders default to (59, 59, 59) and (119, 119, 119), two greys
        /// that differ by 60 in each component.
        /// </summary>
        private Color closeButtonLineColorUp = Color.FromArgb(59, 59, 59);

        /// <summary>
        /// 按钮边框上底色
        /// </summary>
         [XmlIgnore]
        public Color CloseButtonLineColorUp
        {
            get { return closeButtonLineColorUp; }
            set { closeButtonLineColorUp = value; }
        }
         [XmlElement("CloseButtonLineColorUp")]
        public string XmlCloseButtonLineColorUp
        {
            get { return KnXmlHelper.SerializeColor(closeButtonLineColorUp); }
            set { closeButtonLineColorUp = KnXmlHelper.DeserializeColor(value); }
        }


        private Color closeButtonLineColorDown = Color.FromArgb(119, 119, 119);

        /// <summary>
        /// 按钮边框下底色
        /// </summary>
         [XmlIgnore]
        public Color CloseButtonLineColorDown
        {
            get { return closeButtonLineColorDown; }
            set { closeButtonLineColorDown = value; }
        }
         [XmlElement("CloseButtonLineColorDown")]
        public string XmlCloseButtonLineColorDown
        {
            get { return KnXmlHelper.SerializeColor(closeButtonLineColorDown); }
            set { closeButtonLineColorDown = KnXmlHelper.DeserializeColor(value); }
        }


        /// <summary>
        /// The price and text foreground colours both default to Color.White but are kept in
        /// separate fields and separate XML elements.
        /// </summary>
        private Color buttonPriceForeColor = Color.White;

        /// <summary>
        /// 价格的颜色
        /// </summary>
         [XmlIgnore]
        public Color ButtonPriceForeColor
        {
            get { return buttonPriceForeColor; }
            set { buttonPriceForeColor = value; }
        }
         [XmlElement("ButtonPriceForeColor")]
        public string XmlButtonPriceForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonPriceForeColor); }
            set { buttonPriceForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color buttonTextForeColor = Color.White;

        /// <summary>
        /// 文本颜色
        /// </summary>
         [XmlIgnore]
        public Color ButtonTextForeColor
        {
            get { return buttonTextForeColor; }
            set { buttonTextForeColor = value; }
        }
         [XmlElement("ButtonTextForeColor")]
        public string XmlButtonTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonTextForeColor); }
            set { buttonTextForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// A single border colour besides the per-state Up/Down pairs. Its default is equal to
        /// buyButtonLineColorUp, but the two are not linked, so editing one leaves the other
        /// unchanged.
        /// </summary>
        private Color buttonLineColor = Color.FromArgb(157, 59, 47);

        /// <summary>
        /// 按钮边框颜色
        /// </summary>
         [XmlIgnore]
        public Color ButtonLineColor
        {
            get { return buttonLineColor; }
            set { buttonLineColor = value; }
        }
         [XmlElement("ButtonLineColor")]
        public string XmlButtonLineColor
        {
            get { return KnXmlHelper.SerializeColor(buttonLineColor); }
            // The last proxy follows the same rule as the rest: the setter writes the field
            // directly, with no copy of or check on the deserialized value.
            set { buttonLineColor = KnXmlHelper.DeserializeColor(value); }
        }
    }
}
