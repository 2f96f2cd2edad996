/*
 * Holds appearance settings for a trade login box: panel back and fore colours, status text and
 * back colours, a frame style, and nested styles for text boxes, buttons, check boxes, divider
 * lines and drop-downs. The four colours have XML-ignored Color properties backed by string twins
 * that KnXmlHelper converts. The nested styles are public fields, each a fresh instance per
 * KnTradeLoginStyle, and XmlSerializer writes them as child elements.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 交易登录样式描述类
    /// </summary>
    [Serializable()]
    public class KnTradeLoginStyle
    {
        #region 属性

        /// <summary>
        /// 指定用户对登录边框、拖动标题、关闭按钮以及其他文本 的颜色和样式的集合属性
        /// </summary>
        public KnFrameStyle tradeLoginFrameStyle = new KnFrameStyle();

        /// <summary>
        /// 登录框背景色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// 登录框前景色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(131, 131, 131);

        /// <summary>
        /// 登录视频验证文本颜色
        /// </summary>
        private Color statusTextColor = Color.Yellow;

        /// <summary>
        /// 登录视频验证背景色
        /// </summary>
        private Color statusBackColor = Color.FromArgb(198, 217, 240);

        /// <summary>
        /// 指定用户输入框的颜色和样式集合属性
        /// </summary>
        public KnUserTextBoxStyle KnUserTextBoxStyle =
            new KnUserTextBoxStyle();

        /// <summary>
        /// 指定用户按钮的颜色和样式集合属性
        /// </summary>
        public KnButtonStyle KnButtonStyle =
            new KnButtonStyle();

        /// <summary>
        /// 指定用户复选按钮的颜色和样式集合属性
        /// </summary>
        public KnUserCheckBoxStyle KnUserCheckBoxStyle =
            new KnUserCheckBoxStyle();

        /// <summary>
        /// 指定用户分割条的颜色和样式集合属性
        /// </summary>
        public KnUserDevideLineStyle KnUserDevideLineStyle =
            new KnUserDevideLineStyle();

        /// <summary>
        /// 指定用户下拉框控件的颜色和样式集合属性
        /// </summary>
        public KnUserDropDownStyle KnUserDropDownStyle =
            new KnUserDropDownStyle();

        #endregion 属性

        #region 方法

        /// <summary>
        /// Color is excluded from XML. XmlPnlBackColor below carries it as text and sets the same
        /// field.
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return this.pnlBackColor; }
            set { this.pnlBackColor = value; }
        }

        /// <summary>
        /// The element name is what saved XML stores, so keep it stable when renaming the property.
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.pnlBackColor); }
            set { this.pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color PnlForeColor
        {
            get { return this.pnlForeColor; }
            set { this.pnlForeColor = value; }
        }

        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.pnlForeColor); }
            set { this.pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default is the named Color.Yellow, while the other colours use FromArgb. All of them
        /// are serialized through the same helper.
        /// </summary>
        [XmlIgnore]
        public Color StatusTextColor
        {
            get { return this.statusTextColor; }
            set { this.statusTextColor = value; }
        }

        [XmlElement("StatusTextColor")]
        public string XmlStatusTextColor
        {
            get
            { return KnXmlHelper.SerializeColor(this.statusTextColor); }
            set { this.statusTextColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// StatusBackColor and StatusTextColor are set independently, and nothing here checks that
        /// the pair contrasts.
        /// </summary>
        [XmlIgnore]
        public Color StatusBackColor
        {
            get { return this.statusBackColor; }
            set { this.statusBackColor = value; }
        }

        [XmlElement("StatusBackColor")]
        public string XmlStatusBackColor
        {
            get
            { return KnXmlHelper.SerializeColor(this.statusBackColor); }
            set { this.statusBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion 方法
    }
}
