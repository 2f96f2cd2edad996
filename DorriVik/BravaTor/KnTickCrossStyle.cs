/*
 * Holds the crosshair style of the intraday chart: the crosshair line pen, the pen and fill brush
 * of the data box, the vText and hText labels, seven Text/Value text style pairs and the two label
 * box sizes. Colour setters rebuild the matching Pen or SolidBrush so drawing code can take the
 * public fields directly, and an unchanged colour returns without allocating. The Xml* string
 * properties carry the colours through XML serialization while the Color properties and GDI+
 * fields are XmlIgnore. Copy clones every text style and routes the colours through the setters.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 分时图十字光标样式
    /// </summary>
    [Serializable()]
    public class KnTickCrossStyle
    {
        #region 十字光标显示

        /// <summary>
        /// Backing colours; each matches the initial colour of its pen or brush field below, so the
        /// pair agrees before any setter runs.
        /// </summary>
        private Color crossColor = Color.White;

        private Color dataBorderColor = Color.White;

        private Color dataBorderFillColor = Color.Black;

        /// <summary>
        /// 十字光标垂直线
        /// </summary>
        [XmlIgnore()]
        public Pen crossPen = new Pen(Color.White);

        /// <summary>
        /// 十字光标框边线
        /// </summary>
        [XmlIgnore()]
        public Pen dataBorderPen = new Pen(Color.White);

        /// <summary>
        /// 十字光标框填充
        /// </summary>
        [XmlIgnore()]
        public Brush dataBorderBrush = new SolidBrush(Color.Black);
        #endregion

        #region 十字光标显示文本

        /// <summary>
        /// 垂直线上方名称
        /// </summary>
        public KnTextStyle vText = new KnTextStyle();

        /// <summary>
        /// 水平线右边名称
        /// </summary>
        public KnTextStyle hText = new KnTextStyle();

        /// <summary>
        /// 时间文本样式(包括时间后面的单位)
        /// </summary>
        public KnTextStyle timeText = new KnTextStyle();

        /// <summary>
        /// 时间文本样式(不包括时间后面的单位)
        /// </summary>
        public KnTextStyle timeValue = new KnTextStyle();

        /// <summary>
        /// 价格文本样式(包括价格后面的单位)
        /// </summary>
        public KnTextStyle priceText = new KnTextStyle();

        /// <summary>
        /// 价格文本样式(不包括价格后面的单位)
        /// </summary>
        public KnTextStyle priceValue = new KnTextStyle();

        /// <summary>
        /// 涨跌文本样式(包括涨跌后面的单位)
        /// </summary>
        public KnTextStyle upLowText = new KnTextStyle();

        /// <summary>
        /// 涨跌文本样式(不包括涨跌后面的单位)
        /// </summary>
        public KnTextStyle upLowValue = new KnTextStyle();

        /// <summary>
        /// 幅度文本样式(包括幅度后面的单位)
        /// </summary>
        public KnTextStyle rangeText = new KnTextStyle();

        /// <summary>
        /// 幅度文本样式(不包括幅度后面的单位)
        /// </summary>
        public KnTextStyle rangeValue = new KnTextStyle();

        /// <summary>
        /// 成交文本样式(包括成交后面的单位)
        /// </summary>
        public KnTextStyle tradeText = new KnTextStyle();

        /// <summary>
        /// 成交文本样式(不包括成交后面的单位)
        /// </summary>
        public KnTextStyle tradeValue = new KnTextStyle();

        /// <summary>
        /// 均价文本样式(包括均价后面的单位)
        /// </summary>
        public KnTextStyle avgPriceText = new KnTextStyle();

        /// <summary>
        /// 均价文本样式(不包括均价后面的单位)
        /// </summary>
        public KnTextStyle avgPriceValue = new KnTextStyle();

        /// <summary>
        /// 持仓文本样式(包括持仓后面的单位)
        /// </summary>
        public KnTextStyle positionText = new KnTextStyle();

        /// <summary>
        /// 持仓文本样式(不包括持仓后面的单位)
        /// </summary>
        public KnTextStyle positionValue = new KnTextStyle();
        #endregion

        #region 十字光标显示位置大小

        /// <summary>
        /// 垂直线框大小(以下部中心为基准点)
        /// </summary>
        public Size vTextSize = new Size(85, 18);

        /// <summary>
        /// 水平线框大小(以右直角为基准点)
        /// </summary>
        public Size hTextSize = new Size(68, 18);

        #endregion

        /// <summary>
        /// Only departures from the KnTextStyle defaults are set: yellow for tradeValue and
        /// positionValue, centred text and a white border for vText and hText.
        /// </summary>
        public KnTickCrossStyle()
        {
            //设置默认值
            tradeValue.TextColor = Color.Yellow;
            positionValue.TextColor = Color.Yellow;

            //文本对齐方式
            vText.TextFormat.Alignment = StringAlignment.Center;
            vText.TextFormat.LineAlignment = StringAlignment.Center;

            hText.TextFormat.Alignment = StringAlignment.Center;
            hText.TextFormat.LineAlignment = StringAlignment.Center;

            vText.BorderColor = Color.White;
            hText.BorderColor = Color.White;
        }

        #region 属性

        [XmlIgnore()]
        public Color CrossColor
        {
            get { return crossColor; }
            set
            {
                // An unchanged colour returns early; otherwise a new Pen of width 1, the
                // Pen(Color) default, replaces crossPen.
                if (crossColor == value)
                    return;

                crossPen = new Pen(value);

                crossColor = value;
            }
        }

        /// <summary>
        /// Serialized form of crossColor; the setter has no equality check, so each load rebuilds
        /// crossPen from the parsed colour.
        /// </summary>
        [XmlElement("CrossColor")]
        public string XmlCrossColor
        {
            get { return KnXmlHelper.SerializeColor(crossColor); }
            set
            {
                crossColor = KnXmlHelper.DeserializeColor(value);
                crossPen = new Pen(crossColor);
            }
        }

        /// <summary>
        /// Same pattern as CrossColor, for the data box border pen.
        /// </summary>
        [XmlIgnore()]
        public Color DataBorderColor
        {
            get { return dataBorderColor; }
            set
            {
                if (dataBorderColor == value)
                    return;

                dataBorderPen = new Pen(value);

                dataBorderColor = value;
            }
        }

        [XmlElement("DataBorderColor")]
        public string XmlDataBorderColor
        {
            get { return KnXmlHelper.SerializeColor(dataBorderColor); }
            set
            {
                dataBorderColor = KnXmlHelper.DeserializeColor(value);
                dataBorderPen = new Pen(dataBorderColor);
            }
        }

        /// <summary>
        /// Fill colour of the data box; it drives a SolidBrush rather than a Pen.
        /// </summary>
        [XmlIgnore()]
        public Color DataBorderFillColor
        {
            get { return dataBorderFillColor; }
            set
            {
                if (dataBorderFillColor == value)
                    return;

                dataBorderBrush = new SolidBrush(value);

                dataBorderFillColor = value;
            }
        }

        /// <summary>
        /// Rebuilds dataBorderBrush from the parsed colour on every set.
        /// </summary>
        [XmlElement("DataBorderFillColor")]
        public string XmlDataBorderFillColor
        {
            get { return KnXmlHelper.SerializeColor(dataBorderFillColor); }
            set
            {
                dataBorderFillColor = KnXmlHelper.DeserializeColor(value);
                dataBorderBrush = new SolidBrush(dataBorderFillColor);
            }
        }
        #endregion

        /// <summary>
        /// 拷贝
        /// </summary>
        public KnTickCrossStyle Copy()
        {
            // The fresh instance carries the constructor's defaults, but every text style below is
            // replaced by a clone of this instance's style, so those defaults do not survive in
            // the copy.
            KnTickCrossStyle ret = new KnTickCrossStyle();

            ret.vText = this.vText.Copy();
            ret.hText = this.hText.Copy();
            ret.timeText = this.timeText.Copy();
            ret.timeValue = this.timeValue.Copy();
            ret.priceText = this.priceText.Copy();
            ret.priceValue = this.priceValue.Copy();
            ret.upLowText = this.upLowText.Copy();
            ret.upLowValue = this.upLowValue.Copy();
            ret.rangeText = this.rangeText.Copy();
            ret.rangeValue = this.rangeValue.Copy();
            ret.tradeText = this.tradeText.Copy();
            ret.tradeValue = this.tradeValue.Copy();
            ret.avgPriceText = this.avgPriceText.Copy();
            ret.avgPriceValue = this.avgPriceValue.Copy();
            ret.positionText = this.positionText.Copy();
            ret.positionValue = this.positionValue.Copy();

            // Colours go through the setters, which rebuild only the pens and brush whose colour
            // differs from the default; the two Size fields are structs and copy by value.
            ret.CrossColor = this.CrossColor;
            ret.DataBorderColor = this.DataBorderColor;
            ret.DataBorderFillColor = this.DataBorderFillColor;
            ret.hTextSize = this.hTextSize;
            ret.vTextSize = this.vTextSize;

            return ret;
        }
    }
}
