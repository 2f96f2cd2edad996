/*
 * Holds the look of the intraday chart's background area: five line colours and widths, each
 * paired with a ready-made GDI+ Pen, plus four axis text styles. Each colour or width setter
 * builds a fresh Pen from the new value and the stored other half, so the public pen fields track
 * the private values; a colour or width setter given the value it already holds returns without
 * allocating. The Xml* string properties carry the colours through XML serialization while the
 * Color properties and Pen fields are XmlIgnore. The constructor sets axis text alignment and the
 * axis pen's dotted pattern, and Copy builds a separate instance through the same setters.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 分时图背景区域样式(不包括表头)
    /// </summary>
    [Serializable()]
    public class KnTickBackgroundStyle
    {
        #region 显示颜色

        /// <summary>
        /// Backing colour for borderPen; the pen field below starts with the same colour, so the
        /// pair agrees before any setter runs.
        /// </summary>
        private Color borderColor = Color.Red;

        /// <summary>
        /// Paired with settlementLinePen, which starts at width 2 to match settlementLineSize.
        /// </summary>
        private Color settlementLineColor = Color.FromArgb(132, 0, 0);

        private Color mainAssistSplitColor = Color.FromArgb(132, 0, 0);

        private Color textSplitColor = Color.FromArgb(132, 0, 0);

        private Color axisColor = Color.FromArgb(132, 0, 0);

        /// <summary>
        /// 边框划线
        /// </summary>
        [XmlIgnore()]
        public Pen borderPen = new Pen(Color.Red, 1);

        /// <summary>
        /// 昨日收盘价被温线
        /// </summary>
        [XmlIgnore()]
        public Pen settlementLinePen = new Pen(Color.FromArgb(132, 0, 0), 2);

        /// <summary>
        /// 分割主副图划线
        /// </summary>
        [XmlIgnore()]
        public Pen mainAssistSplitPen = new Pen(Color.FromArgb(132, 0, 0), 1);

        /// <summary>
        /// 分割文字划线
        /// </summary>
        [XmlIgnore()]
        public Pen textSplitPen = new Pen(Color.FromArgb(132, 0, 0), 1);

        /// <summary>
        /// 坐标轴划线
        /// </summary>
        [XmlIgnore()]
        public Pen axisPen = new Pen(Color.FromArgb(132, 0, 0), 1);
        #endregion

        #region 线条粗细

        /// <summary>
        /// Widths for the five pens; each pen field above is created with its matching width, and
        /// the setters keep colour, width and pen in step.
        /// </summary>
        private float borderSize = 1.0f;

        private float settlementLineSize = 2.0f;

        private float mainAssistSplitSize = 1.0f;

        private float textSplitSize = 1.0f;

        private float axisSize = 1.0f;

        /// <summary>
        /// Custom dash pattern given to axisPen in the constructor: {1, 1} is a dash one pen-width
        /// long followed by a gap one pen-width long, which draws a dotted axis line.
        /// </summary>
        private float[] axisDashPattern = { 1.0f, 1.0f };
        #endregion

        #region 显示文字样式

        /// <summary>
        /// 成交量坐标上文本样式
        /// </summary>
        public KnTextStyle voluemAxisText = new KnTextStyle();

        /// <summary>
        /// 持仓量坐标上文本样式
        /// </summary>
        public KnTextStyle positionAxisText = new KnTextStyle();

        /// <summary>
        /// 价格坐标上文本样式
        /// </summary>
        public KnTextStyle priceAxisText = new KnTextStyle();

        /// <summary>
        /// 时间坐标上文本样式
        /// </summary>
        public KnTextStyle timeAxisText = new KnTextStyle();

        #endregion

        /// <summary>
        /// Only settings that differ from the KnTextStyle defaults are applied here; priceAxisText
        /// gets no colour and keeps whatever KnTextStyle starts with.
        /// </summary>
        public KnTickBackgroundStyle()
        {
            //文本颜色设置
            voluemAxisText.TextColor = Color.Yellow;
            positionAxisText.TextColor = Color.White;
            timeAxisText.TextColor = Color.White;
            //文本对齐方式
            priceAxisText.TextFormat.Alignment = StringAlignment.Far;
            priceAxisText.TextFormat.LineAlignment = StringAlignment.Center;

            voluemAxisText.TextFormat.Alignment = StringAlignment.Far;
            voluemAxisText.TextFormat.LineAlignment = StringAlignment.Center;

            positionAxisText.TextFormat.Alignment = StringAlignment.Near;
            positionAxisText.TextFormat.LineAlignment = StringAlignment.Center;

            timeAxisText.TextFormat.Alignment = StringAlignment.Center;
            timeAxisText.TextFormat.LineAlignment = StringAlignment.Center;

            // Switches the pen object created by the field initializer to a custom dash and hands
            // it the axisDashPattern array, changing that pen in place.
            axisPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            axisPen.DashPattern = axisDashPattern;
        }

        #region  属性

        /// <summary>
        /// Colour view of the border; XmlIgnore keeps the Color struct out of the XML, where
        /// XmlBorderColor stands in its place.
        /// </summary>
        [XmlIgnore()]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                // An equal colour returns early so no Pen is allocated; a different one rebuilds
                // borderPen with the current borderSize, e.g. Blue at size 1 gives new Pen(Blue,
                // 1).
                if (borderColor == value)
                    return;

                borderPen = new Pen(value, borderSize);

                borderColor = value;
            }
        }

        /// <summary>
        /// Serialized form of the border colour, written as element BorderColor in whatever text
        /// form KnXmlHelper produces.
        /// </summary>
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(borderColor); }
            set
            {
                // No equality check here, so every load rebuilds borderPen. Whichever order
                // XmlSerializer sets this and BorderSize in, the pen ends with both loaded values,
                // because each setter rebuilds from the other's stored field.
                borderColor = KnXmlHelper.DeserializeColor(value);
                borderPen = new Pen(borderColor, borderSize);
            }
        }

        /// <summary>
        /// Width of borderPen, compared exactly as a float; any other value rebuilds the pen with
        /// the stored borderColor.
        /// </summary>
        public float BorderSize
        {
            get
            {
                return borderSize;
            }
            set
            {
                if (borderSize == value)
                    return;

                borderPen = new Pen(borderColor, value);

                borderSize = value;
            }
        }

        /// <summary>
        /// Same colour/width pairing as BorderColor, here for settlementLinePen.
        /// </summary>
        [XmlIgnore()]
        public Color SettlementLineColor
        {
            get { return settlementLineColor; }
            set
            {
                if (settlementLineColor == value)
                    return;

                settlementLinePen = new Pen(value, settlementLineSize);

                settlementLineColor = value;
            }
        }

        [XmlElement("SettlementLineColor")]
        public string XmlSettlementLineColor
        {
            get { return KnXmlHelper.SerializeColor(settlementLineColor); }
            set
            {
                settlementLineColor = KnXmlHelper.DeserializeColor(value);
                settlementLinePen = new Pen(settlementLineColor, settlementLineSize);
            }
        }

        public float SettlementLineSize
        {
            get
            {
                return settlementLineSize;
            }
            set
            {
                if (settlementLineSize == value)
                    return;

                settlementLinePen = new Pen(settlementLineColor, value);

                settlementLineSize = value;
            }
        }

        /// <summary>
        /// Same pairing as BorderColor, for mainAssistSplitPen.
        /// </summary>
        [XmlIgnore()]
        public Color MainAssistSplitColor
        {
            get { return mainAssistSplitColor; }
            set
            {
                if (mainAssistSplitColor == value)
                    return;

                mainAssistSplitPen = new Pen(value, mainAssistSplitSize);

                mainAssistSplitColor = value;
            }
        }

        [XmlElement("MainAssistSplitColor")]
        public string XmlMainAssistSplitColor
        {
            get { return KnXmlHelper.SerializeColor(mainAssistSplitColor); }
            set
            {
                mainAssistSplitColor = KnXmlHelper.DeserializeColor(value);
                mainAssistSplitPen = new Pen(mainAssistSplitColor, mainAssistSplitSize);
            }
        }

        public float MainAssistSplitSize
        {
            get
            {
                return mainAssistSplitSize;
            }
            set
            {
                if (mainAssistSplitSize == value)
                    return;

                mainAssistSplitPen = new Pen(mainAssistSplitColor, value);

                mainAssistSplitSize = value;
            }
        }

        /// <summary>
        /// Same pairing as BorderColor, for textSplitPen.
        /// </summary>
        [XmlIgnore()]
        public Color TextSplitColor
        {
            get { return textSplitColor; }
            set
            {
                if (textSplitColor == value)
                    return;

                textSplitPen = new Pen(value, textSplitSize);

                textSplitColor = value;
            }
        }

        [XmlElement("TextSplitColor")]
        public string XmlTextSplitColor
        {
            get { return KnXmlHelper.SerializeColor(textSplitColor); }
            set
            {
                textSplitColor = KnXmlHelper.DeserializeColor(value);
                textSplitPen = new Pen(textSplitColor, textSplitSize);
            }
        }

        public float TextSplitSize
        {
            get
            {
                return textSplitSize;
            }
            set
            {
                if (textSplitSize == value)
                    return;

                textSplitPen = new Pen(textSplitColor, value);

                textSplitSize = value;
            }
        }

        /// <summary>
        /// Same colour-and-width pairing as BorderColor, here for axisPen.
        /// </summary>
        [XmlIgnore()]
        public Color AxisColor
        {
            get { return axisColor; }
            set
            {
                if (axisColor == value)
                    return;

                axisPen = new Pen(value, axisSize);

                axisColor = value;
            }
        }

        [XmlElement("AxisColor")]
        public string XmlAxisColor
        {
            get { return KnXmlHelper.SerializeColor(axisColor); }
            set
            {
                axisColor = KnXmlHelper.DeserializeColor(value);
                axisPen = new Pen(axisColor, axisSize);
            }
        }

        public float AxisSize
        {
            get
            {
                return axisSize;
            }
            set
            {
                if (axisSize == value)
                    return;

                axisPen = new Pen(axisColor, value);

                axisSize = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public float[] AxisDashPattern
        {
            get
            {
                return axisDashPattern;
            }
            set
            {
                // Compared by reference, so a different array holding the same numbers still runs
                // the body.
                if (axisDashPattern == value)
                    return;

                // A non-empty array is pushed into the current axisPen; null or an empty array is
                // stored but leaves the pen's pattern as it was.
                if (value != null && value.Length > 0)
                    axisPen.DashPattern = value;

                axisDashPattern = value;
            }
        }
        #endregion

        /// <summary>
        /// 拷贝
        /// </summary>
        public KnTickBackgroundStyle Copy()
        {
            // The new instance already holds default pens; each setter below replaces a pen only
            // where the source value differs from that default, since equal values return early.
            KnTickBackgroundStyle ret = new KnTickBackgroundStyle();

            // Text styles are cloned through their own Copy rather than assigned by reference.
            ret.voluemAxisText = this.voluemAxisText.Copy();
            ret.positionAxisText = this.positionAxisText.Copy();
            ret.priceAxisText = this.priceAxisText.Copy();
            ret.timeAxisText = this.timeAxisText.Copy();
            ret.AxisColor = this.AxisColor;
            ret.AxisDashPattern = this.AxisDashPattern;
            ret.AxisSize = this.AxisSize;
            ret.BorderColor = this.BorderColor;
            ret.BorderSize = this.BorderSize;
            ret.MainAssistSplitColor = this.MainAssistSplitColor;
            ret.MainAssistSplitSize = this.MainAssistSplitSize;
            ret.SettlementLineColor = this.SettlementLineColor;
            ret.SettlementLineSize = this.SettlementLineSize;
            ret.TextSplitColor = this.TextSplitColor;
            ret.TextSplitSize = this.TextSplitSize;

            return ret;
        }
    }
}
