/*
 * Gathers the whole intraday chart style: the title, main header, assist header, background,
 * crosshair and tool strip styles, plus colours for rising, falling and unchanged values, pens for
 * the trend, average, volume and position lines, the pane height split and the side text widths.
 * Apart from the background colour, each colour or width setter rebuilds its Pen or SolidBrush so
 * the drawing objects track the stored values, and Xml* string properties carry colours through
 * XML serialization. The constructor places the two header rectangles from the title height and
 * left text width, GetULBrush and GetULPen map a CompareResult to a drawing object, and Copy
 * builds a separate instance.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Root style object; its sub-style fields are created by field initializers, so they already
    /// exist when the constructor body reads titleStyle and the header rectangles.
    /// </summary>
    [Serializable()]
    public class KnTickStyle
    {
        /// <summary>
        /// 名称标签样式
        /// </summary>
        public KnTickTitleStyle titleStyle = new KnTickTitleStyle();

        /// <summary>
        /// 主图表头样式
        /// </summary>
        public KnTickMainStyle mainHeadStyle = new KnTickMainStyle();

        /// <summary>
        /// 副图表头样式
        /// </summary>
        public KnTickAssistStyle assistHeadStyle = new KnTickAssistStyle();

        /// <summary>
        /// 背景图表投样式
        /// </summary>
        public KnTickBackgroundStyle backgroundStyle = new KnTickBackgroundStyle();

        /// <summary>
        /// 十字光标样式
        /// </summary>
        public KnTickCrossStyle corssStyle = new KnTickCrossStyle();

        /// <summary>
        /// 工具条样式
        /// </summary>
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();

        #region  分时线样式
        /// <summary>
        /// 涨的颜色
        /// </summary>
        private Color upperColor = Color.FromArgb(255, 60, 57);

        /// <summary>
        /// 跌的颜色
        /// </summary>
        private Color lowerColor = Color.FromArgb(0, 231, 0);

        /// <summary>
        /// 平盘颜色
        /// </summary>
        private Color equalityColor = Color.White;

        /// <summary>
        /// Drawing objects for the up, down and unchanged colours; they are private and are handed
        /// out only through GetULBrush and GetULPen.
        /// </summary>
        private Brush upperBrush = new SolidBrush(Color.Red);

        private Brush lowerBrush = new SolidBrush(Color.FromArgb(0, 220, 0));

        private Brush equalityBrush = new SolidBrush(Color.White);

        private Pen upperPen = new Pen(Color.Red);

        private Pen lowerPen = new Pen(Color.FromArgb(0, 220, 0));

        private Pen equalityPen = new Pen(Color.White);
        #endregion
        #region  走势线样式
        /// <summary>
        /// 走势线绘制类
        /// </summary>
        [XmlIgnore()]
        public Pen tickTrendPen = new Pen(Color.White, 1);

        /// <summary>
        /// 走势线颜色
        /// </summary>
        private Color tickTrendColor = Color.White;

        /// <summary>
        /// 走势线粗细
        /// </summary>
        private float tickTrendSize = 1.0F;

        #endregion
        #region  分时均价线样式
        [XmlIgnore()]
        public Pen avgLinePen = new Pen(Color.Yellow, 1);

        private Color avgLineColor = Color.Yellow;

        private float avgLineSize = 1.0F;

        #endregion
        #region  分时成交量样式
        [XmlIgnore()]
        public Pen volumeLinePen = new Pen(Color.Yellow, 1);

        private Color volumeLineColor = Color.Yellow;

        private float volumeLineSize = 1.0F;
        #endregion
        #region  分时持仓量样式
        /// <summary>
        /// 持仓量线绘制
        /// </summary>
        [XmlIgnore()]
        public Pen positionLinePen = new Pen(Color.White, 1);

        /// <summary>
        /// 持仓量线颜色
        /// </summary>
        private Color positionLienColor = Color.White;

        /// <summary>
        /// 持仓量线粗细
        /// </summary>
        private float positionLineSize = 1.0F;
        #endregion

        /// <summary>
        /// 主图所占的区域比例(主图在上方, 副图在下方)
        /// </summary>
        public double mainAxisHeightRate = 70;

        /// <summary>
        /// 副图所占的区域比例(主图在上方, 副图在下方)
        /// </summary>
        public double assistAxisHeightRate = 30;

        /// <summary>
        /// 按钮高度
        /// </summary>
        public int buttonHeight = 20;

        /// <summary>
        /// 左侧的价格区域宽度
        /// </summary>
        public int leftTextWidth = 70;

        /// <summary>
        /// 右侧的量区域的宽度
        /// </summary>
        public int rightTextWidth = 70;

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore()]
        public Color backgroundColor = Color.Black;

        /// <summary>
        /// Field initializers have already run, so with the defaults titleStyle.rectangle.Height is
        /// 20 and leftTextWidth 70: the main header becomes (70, 20, 0, 20), just below the title
        /// band and right of the price column, and the assist header (70, 0, 0, 20). Both are
        /// computed once, so changing leftTextWidth later does not move them.
        /// </summary>
        public KnTickStyle()
        {
            mainHeadStyle.rectangle = new Rectangle(leftTextWidth, titleStyle.rectangle.Height, 0, mainHeadStyle.rectangle.Height);
            assistHeadStyle.rectangle = new Rectangle(leftTextWidth, 0, 0, assistHeadStyle.rectangle.Height);
        }

        #region  属性
        [XmlIgnore()]
        public Color UpperColor
        {
            get { return upperColor; }
            set
            {
                // An equal colour returns early; a new one replaces both upperBrush and upperPen
                // (width 1), so filled and stroked up-coloured drawing agree.
                if (upperColor == value)
                    return;

                upperBrush = new SolidBrush(value);
                upperPen = new Pen(value);

                upperColor = value;
            }
        }

        /// <summary>
        /// XML form of upperColor; its setter always rebuilds the brush and the pen from the parsed
        /// colour.
        /// </summary>
        [XmlElement("UpperColor")]
        public string XmlUpperColor
        {
            get { return KnXmlHelper.SerializeColor(upperColor); }
            set
            {
                upperColor = KnXmlHelper.DeserializeColor(value);
                upperBrush = new SolidBrush(upperColor);
                upperPen = new Pen(upperColor);
            }
        }

        /// <summary>
        /// Same brush-and-pen pairing as UpperColor, for the LT case.
        /// </summary>
        [XmlIgnore()]
        public Color LowerColor
        {
            get { return lowerColor; }
            set
            {
                if (lowerColor == value)
                    return;

                lowerBrush = new SolidBrush(value);
                lowerPen = new Pen(value);

                lowerColor = value;
            }
        }

        [XmlElement("LowerColor")]
        public string XmlLowerColor
        {
            get { return KnXmlHelper.SerializeColor(lowerColor); }
            set
            {
                lowerColor = KnXmlHelper.DeserializeColor(value);
                lowerBrush = new SolidBrush(lowerColor);
                lowerPen = new Pen(lowerColor);
            }
        }

        /// <summary>
        /// Same brush-and-pen pairing as UpperColor, for the EQUALITY case and the fallback.
        /// </summary>
        [XmlIgnore()]
        public Color EqualityColor
        {
            get { return equalityColor; }
            set
            {
                if (equalityColor == value)
                    return;

                equalityBrush = new SolidBrush(value);
                equalityPen = new Pen(value);

                equalityColor = value;
            }
        }

        [XmlElement("EqualityColor")]
        public string XmlEqualityColor
        {
            get { return KnXmlHelper.SerializeColor(equalityColor); }
            set
            {
                equalityColor = KnXmlHelper.DeserializeColor(value);
                equalityBrush = new SolidBrush(equalityColor);
                equalityPen = new Pen(equalityColor);
            }
        }

        /// <summary>
        /// 获取指定类型的笔刷
        /// </summary>
        public Brush GetULBrush(CompareResult type)
        {
            // GT selects the up brush and LT the down brush; EQUALITY and any other CompareResult
            // value fall through to equalityBrush, which is only ever assigned a new SolidBrush,
            // so no null comes back.
            if (type == CompareResult.GT)
                return upperBrush;

            if (type == CompareResult.LT)
                return lowerBrush;

            if (type == CompareResult.EQUALITY)
                return equalityBrush;

            return equalityBrush;
        }

        /// <summary>
        /// 获取指定类型的画笔
        /// </summary>
        public Pen GetULPen(CompareResult type)
        {
            // Same mapping as GetULBrush, returning the pen of the chosen colour.
            if (type == CompareResult.GT)
                return upperPen;

            if (type == CompareResult.LT)
                return lowerPen;

            if (type == CompareResult.EQUALITY)
                return equalityPen;

            return equalityPen;
        }

        #region   走势线属性
        /// <summary>
        /// 走势线颜色
        /// </summary>
        [XmlIgnore()]
        public Color TickTrendColor
        {
            get { return tickTrendColor; }
            set
            {
                // An equal colour keeps the existing pen; otherwise a Pen with the current
                // tickTrendSize replaces it, e.g. Red at size 1.5 gives new Pen(Red, 1.5).
                if (tickTrendColor == value) return;
                tickTrendPen = new Pen(value, this.tickTrendSize);
                this.tickTrendColor = value;
            }
        }

        [XmlElement("TickTrendColor")]
        public string XmlTickTrendColor
        {
            get { return KnXmlHelper.SerializeColor(tickTrendColor); }
            set
            {
                // Rebuilds the pen on every set, so whichever of colour and size XmlSerializer
                // reads first, the pen ends up with both loaded values.
                tickTrendColor = KnXmlHelper.DeserializeColor(value);
                tickTrendPen = new Pen(tickTrendColor, tickTrendSize);
            }
        }

        /// <summary>
        /// 走势线粗细
        /// </summary>
        public float TickTrendSize
        {
            get
            {
                return tickTrendSize;
            }
            set
            {
                // Float compared exactly; any other width rebuilds the pen with the stored colour.
                if (tickTrendSize == value)
                    return;

                this.tickTrendPen = new Pen(tickTrendColor, value);
                this.tickTrendSize = value;
            }
        }
        #endregion
        #region   均价线属性

        [XmlIgnore()]
        public Color AvgLineColor
        {
            get { return avgLineColor; }
            set
            {
                if (avgLineColor == value) return;
                avgLinePen = new Pen(value, this.avgLineSize);
                this.avgLineColor = value;
            }
        }

        [XmlElement("AvgLineColor")]
        public string XmlAvgLineColor
        {
            get { return KnXmlHelper.SerializeColor(avgLineColor); }
            set
            {
                avgLineColor = KnXmlHelper.DeserializeColor(value);
                avgLinePen = new Pen(avgLineColor, avgLineSize);
            }
        }

        /// <summary>
        /// 均价线粗细
        /// </summary>
        public float AvgLineSize
        {
            get
            {
                return avgLineSize;
            }
            set
            {
                // Compares through the AvgLineSize getter, which returns avgLineSize, so it
                // behaves like the other width setters.
                if (AvgLineSize == value)
                    return;

                this.avgLinePen = new Pen(avgLineColor, value);
                this.avgLineSize = value;
            }
        }
        #endregion
        #region  成交量属性

        [XmlIgnore()]
        public Color VolumeLineColor
        {
            get { return volumeLineColor; }
            set
            {
                // Same colour/width pairing as TickTrendColor, for volumeLinePen.
                if (volumeLineColor == value) return;
                volumeLinePen = new Pen(value, this.volumeLineSize);
                this.volumeLineColor = value;
            }
        }

        [XmlElement("VolumeLineColor")]
        public string XmlVolumeLineColor
        {
            get { return KnXmlHelper.SerializeColor(volumeLineColor); }
            set
            {
                volumeLineColor = KnXmlHelper.DeserializeColor(value);
                volumeLinePen = new Pen(volumeLineColor, volumeLineSize);
            }
        }

        /// <summary>
        /// 成交量线粗细
        /// </summary>
        public float VolumeLineSize
        {
            get
            {
                return volumeLineSize;
            }
            set
            {
                if (volumeLineSize == value)
                    return;

                this.volumeLinePen = new Pen(volumeLineColor, value);
                this.volumeLineSize = value;
            }
        }
        #endregion
        #region   持仓量属性
        /// <summary>
        /// 持仓量线颜色
        /// </summary>
        [XmlIgnore()]
        public Color PositionLienColor
        {
            get { return positionLienColor; }
            set
            {
                // Same colour/width pairing as TickTrendColor, for positionLinePen.
                if (positionLienColor == value) return;
                this.positionLinePen = new Pen(value, this.positionLineSize);
                this.positionLienColor = value;
            }
        }

        [XmlElement("PositionLienColor")]
        public string XmlPositionLienColor
        {
            get { return KnXmlHelper.SerializeColor(positionLienColor); }
            set
            {
                positionLienColor = KnXmlHelper.DeserializeColor(value);
                positionLinePen = new Pen(positionLienColor, positionLineSize);
            }
        }

        /// <summary>
        /// 持仓量线粗细
        /// </summary>
        public float PositionLineSize
        {
            get { return positionLineSize; }
            set
            {
                if (positionLineSize == value) return;
                this.positionLinePen = new Pen(positionLienColor, value);
                this.positionLineSize = value;
            }
        }
        #endregion
        #region   背景颜色属性

        /// <summary>
        /// The only serialized form of backgroundColor, since the field itself is XmlIgnore; the
        /// setter parses the string straight into the field and has no drawing object to rebuild.
        /// </summary>
        public string BackgroundColor
        {
            get { return KnXmlHelper.SerializeColor(backgroundColor); }
            set { backgroundColor = KnXmlHelper.DeserializeColor(value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// 拷贝
        /// </summary>
        public KnTickStyle Copy()
        {
            // The constructor lays out default header rectangles, but the Copy calls below replace
            // mainHeadStyle and assistHeadStyle, so the copy keeps this instance's rectangles
            // rather than recomputing them.
            KnTickStyle ret = new KnTickStyle();

            ret.titleStyle = this.titleStyle.Copy();
            ret.mainHeadStyle = this.mainHeadStyle.Copy();
            ret.assistHeadStyle = this.assistHeadStyle.Copy();
            ret.backgroundStyle = this.backgroundStyle.Copy();
            ret.corssStyle = this.corssStyle.Copy();
            ret.toolStripStyle = this.toolStripStyle.Copy();

            ret.mainAxisHeightRate = this.mainAxisHeightRate;
            ret.assistAxisHeightRate = this.assistAxisHeightRate;
            ret.buttonHeight = this.buttonHeight;
            ret.leftTextWidth = this.leftTextWidth;
            ret.rightTextWidth = this.rightTextWidth;

            // Setting each colour before its width leaves every pen holding both copied values,
            // since the width setter rebuilds from the already-copied colour. BackgroundColor is
            // passed in its serialized string form and parsed again by the setter.
            ret.AvgLineColor = this.AvgLineColor;
            ret.AvgLineSize = this.AvgLineSize;
            ret.BackgroundColor = this.BackgroundColor;
            ret.EqualityColor = this.EqualityColor;
            ret.LowerColor = this.LowerColor;
            ret.PositionLienColor = this.PositionLienColor;
            ret.PositionLineSize = this.PositionLineSize;
            ret.TickTrendColor = this.TickTrendColor;
            ret.TickTrendSize = this.TickTrendSize;
            ret.UpperColor = this.UpperColor;
            ret.VolumeLineColor = this.VolumeLineColor;
            ret.VolumeLineSize = this.VolumeLineSize;

            return ret;
        }
    }
}
