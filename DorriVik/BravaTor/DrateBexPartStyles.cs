/*
 * Holds the colours, pens, brushes, fonts and pixel layout values used when drawing a quote panel.
 * DrateBexfactorStyle owns one instance each of the title, level, detail, button, tool strip and
 * DrateBexStyle settings. Each colour or font sits in a private field behind two properties: a
 * typed one marked XmlIgnore for code, and a string or KnXmlHelper.XmlFont twin marked XmlElement
 * that XmlSerializer reads and writes through KnXmlHelper. Most colour setters also rebuild the
 * SolidBrush or Pen drawn with that colour, so drawing takes ready objects instead of creating
 * them on each paint. On load, XmlSerializer runs the constructor first, so every field starts at
 * its default and only elements present in the file replace it; the Copy methods rebuild a fresh
 * instance through the same setters.
 */
namespace DorriVik.BravaTor
{
    /// <summary>
    /// Top-level style. The nested style fields are public and have no XmlIgnore, so XmlSerializer
    /// writes each one as a child element named after the field; renaming a field changes that
    /// element name, and existing files then load that section with its defaults.
    /// </summary>
    public class DrateBexfactorStyle
    {

        public KnHeadStyle headStyle = new KnHeadStyle();         //设置标题头样式。包括标题字体、背景色、分割线位置以及颜色等。
        public KnLevesStyle levesStyle = new KnLevesStyle();      //设置气枪和气炮样式。包括3个阶段的气枪和气炮。
        public DrateBexStyle handicapStyle = new DrateBexStyle(); //设置标题头样式。包括板块分割线数、板块大小、底部指标栏等
        public KnDetail detailStyle = new KnDetail();          //设置分时数据样式。包括分时票的前部分红线、后续蓝线。
        public DrateBexButtonStyle hadicaButtoonStyle = new DrateBexButtonStyle();  //设置板块扩展按钮样式。包括方框大写、方框颜色等。
        /// <summary>
        /// Created here with its defaults, so a file that lacks this element still yields a usable
        /// tool strip style.
        /// </summary>
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();

        /// <summary>
        /// Reaches XML only through XmlBackgroundColor, because the BackgroundColor property is
        /// ignored by the serializer.
        /// </summary>
        private System.Drawing.Color backgroundColor = System.Drawing.Color.Black;              //设置背景色。
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color BackgroundFrameColor = System.Drawing.Color.FromArgb(190, 20, 10);          //设置背景色分割框架色。

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        [System.Xml.Serialization.XmlElement("BackgroundColor")]
        public string XmlBackgroundColor
        {
            get { return KnXmlHelper.SerializeColor(this.backgroundColor); }
            set { this.backgroundColor = KnXmlHelper.DeserializeColor(value); }
        }




        /// <summary>
        /// Starts with the same colour as BackgroundFrameColor, 190,20,10, so the two agree only
        /// until one of them is changed on its own.
        /// </summary>
        private System.Drawing.Pen backgroundFramePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(190, 20, 10));              //设置背景分割色。
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Pen BackgroundFramePen
        {
            get { return backgroundFramePen; }
            set { backgroundFramePen = value; }
        }

        [System.Xml.Serialization.XmlElement("BackgroundFrameColor")]
        public string XmlBackgroundFrameColor
        {
            get { return KnXmlHelper.SerializeColor(this.BackgroundFrameColor); }
            // Parses the string twice, once for the colour field and once for the new pen, so
            // after a load both hold the same colour.
            set
            {
                this.BackgroundFrameColor = KnXmlHelper.DeserializeColor(value);
                this.backgroundFramePen = new System.Drawing.Pen(KnXmlHelper.DeserializeColor(value));
            }
        }


        /// <summary>
        /// These defaults differ from the brushes and pens below: upper is 255,60,57 while its
        /// brush and pen are pure red 255,0,0, and lower is 0,231,0 while its brush and pen are
        /// 0,220,0. A fresh instance therefore reports UpperColor 255,60,57 but paints rises in
        /// 255,0,0.
        /// </summary>
        private System.Drawing.Color upperColor = System.Drawing.Color.FromArgb(255, 60, 57);                 //上涨用的颜色 系统默认；
        private System.Drawing.Color lowerColor = System.Drawing.Color.FromArgb(0, 231, 0);                 //下跌用的颜色 系统默认;
        private System.Drawing.Color equalityColor = System.Drawing.Color.White;               //不涨不跌时用的颜色 系统默认；

        /// <summary>
        /// Private and ignored by XML; they change only through the colour setters, which replace
        /// them with new objects.
        /// </summary>
        private System.Drawing.Brush upperBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);           //Brush_ Upper
        private System.Drawing.Brush lowerBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 220, 0));               //Brush_ Lower
        private System.Drawing.Brush equalityBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);             //Brush_ Equality

        private System.Drawing.Pen upperPen = new System.Drawing.Pen(System.Drawing.Color.Red);                    //上涨的颜色
        private System.Drawing.Pen lowerPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 220, 0));                    //下跌的颜色
        private System.Drawing.Pen equalityPen = new System.Drawing.Pen(System.Drawing.Color.White);                 //不涨不跌

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color UpperColor
        {
            get { return upperColor; }
            set
            {
                // Returns early when the colour is unchanged. On a fresh instance, assigning
                // 255,60,57 stops here, so the pure red brush and pen stay in place.
                if (upperColor == value) return;
                // Builds new objects rather than changing the old ones, so a caller that kept the
                // previous brush or pen keeps drawing in the previous colour.
                upperBrush = new System.Drawing.SolidBrush(value);
                upperPen = new System.Drawing.Pen(value);
                upperColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("UpperColor")]
        public string XmlUpperColor
        {
            get { return KnXmlHelper.SerializeColor(this.upperColor); }
            // Unlike UpperColor, it has no equality check and always rebuilds, so loading even the
            // default string brings the brush and pen in line with 255,60,57.
            set
            {
                this.upperColor = KnXmlHelper.DeserializeColor(value);
                upperBrush = new System.Drawing.SolidBrush(upperColor);
                upperPen = new System.Drawing.Pen(upperColor);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color LowerColor
        {
            get { return lowerColor; }
            set
            {
                // Same early return as UpperColor: on a fresh instance, assigning 0,231,0 leaves
                // the 0,220,0 brush and pen untouched.
                if (lowerColor == value) return;

                lowerBrush = new System.Drawing.SolidBrush(value);
                lowerPen = new System.Drawing.Pen(value);

                lowerColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("LowerColor")]
        public string XmlLowerColor
        {
            get { return KnXmlHelper.SerializeColor(this.lowerColor); }
            // Always rebuilds the lower brush and pen from the parsed colour, with no equality
            // check.
            set
            {
                this.lowerColor = KnXmlHelper.DeserializeColor(value);
                lowerBrush = new System.Drawing.SolidBrush(lowerColor);
                lowerPen = new System.Drawing.Pen(lowerColor);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color EqualityColor
        {
            get { return equalityColor; }
            set
            {
                // Here the defaults of the colour, brush and pen are all White, so an early return
                // keeps them consistent.
                if (equalityColor == value) return;

                equalityBrush = new System.Drawing.SolidBrush(value);
                equalityPen = new System.Drawing.Pen(value);

                equalityColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("EqualityColor")]
        public string XmlEqualityColor
        {
            get { return KnXmlHelper.SerializeColor(this.equalityColor); }
            // Always rebuilds the equality brush and pen from the parsed colour.
            set
            {
                this.equalityColor = KnXmlHelper.DeserializeColor(value);
                equalityBrush = new System.Drawing.SolidBrush(equalityColor);
                equalityPen = new System.Drawing.Pen(equalityColor);
            }
        }

        /// <summary>
        /// Maps a comparison result to the shared brush: GT gives the upper brush, LT the lower
        /// one, and EQUALITY the equality one. It returns the stored instance itself, so a caller
        /// that disposes it leaves this style holding a disposed brush for later paints.
        /// </summary>
        public System.Drawing.Brush GetULBrush(CompareResult type)
        {
            if (type == CompareResult.GT) return upperBrush;
            if (type == CompareResult.LT) return lowerBrush;
            if (type == CompareResult.EQUALITY) return equalityBrush;
            // Any other value of CompareResult also falls back to the equality brush.
            return equalityBrush;

        }

        /// <summary>
        /// Same mapping as GetULBrush, but it returns pens; the same sharing rule applies.
        /// </summary>
        public System.Drawing.Pen GetULPen(CompareResult type)
        {
            if (type == CompareResult.GT) return upperPen;
            if (type == CompareResult.LT) return lowerPen;
            if (type == CompareResult.EQUALITY) return equalityPen;
            return equalityPen;
        }

        /// <summary>
        /// Builds a new style whose nested styles come from their own Copy methods, so editing the
        /// copy's title, levels, detail, button or tool strip settings leaves this instance
        /// untouched. The colours go through their property setters. The rising and falling colours
        /// also go through their XML forms, which rebuild the brushes and pens: the default brushes
        /// and pens are not the default colours. The frame pen is cloned, since a loaded file or a
        /// caller may have replaced it while the frame colour is a plain field.
        /// </summary>
        public DrateBexfactorStyle Copy()
        {
            // With the default colours, the UpperColor assignment returns early on the new
            // instance, and the XmlUpperColor assignment that follows turns 255,60,57 into a
            // string, parses it back and builds matching brush and pen.
            return new DrateBexfactorStyle()
            {
                headStyle = this.headStyle.Copy(),
                BackgroundColor = this.BackgroundColor,
                BackgroundFrameColor = this.BackgroundFrameColor,
                BackgroundFramePen = (System.Drawing.Pen)this.BackgroundFramePen.Clone(),
                detailStyle = this.detailStyle.Copy(),
                EqualityColor = this.EqualityColor,
                hadicaButtoonStyle = this.hadicaButtoonStyle.Copy(),
                handicapStyle = this.handicapStyle.Copy(),
                LowerColor = this.LowerColor,
                XmlLowerColor = this.XmlLowerColor,
                UpperColor = this.UpperColor,
                XmlUpperColor = this.XmlUpperColor,
                levesStyle = this.levesStyle.Copy(),
                toolStripStyle = this.toolStripStyle.Copy()
            };
        }
    }




    /// <summary>
    /// 扩展按钮样式
    /// </summary>
    public class DrateBexButtonStyle
    {
        /// <summary>
        /// The OperRect property is XmlIgnore and this field is private, so the rectangle is never
        /// written to XML. A loaded style starts at x 230, y 10, 10 by 10 pixels, covering x 230 to
        /// 239, unless code sets OperRect.
        /// </summary>
        private System.Drawing.Rectangle operRect = new System.Drawing.Rectangle(230, 10, 10, 10);           //操作按钮区域范围
        private System.Drawing.Color operColor = System.Drawing.Color.FromArgb(128, 128, 128);              //操作按钮颜色
        /// <summary>
        /// A public field that anyone may replace; the OperColor setters overwrite it with a new
        /// brush, and its default grey matches operColor.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Brush operBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, 128, 128));                    //操作按钮颜色刷

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Rectangle OperRect
        {
            get { return operRect; }
            set { operRect = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color OperColor
        {
            get { return operColor; }
            set
            {
                // Skips rebuilding when the colour is unchanged, which is safe here because the
                // default brush already matches the default grey.
                if (operColor == value) return;
                operBrush = new System.Drawing.SolidBrush(value);
                operColor = value;
            }
        }

        /// <summary>
        /// The only member of this class that XmlSerializer writes; it always rebuilds operBrush
        /// from the parsed colour.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OperColor")]
        public string XmlOperColor
        {
            get { return KnXmlHelper.SerializeColor(this.operColor); }
            set
            {
                this.operColor = KnXmlHelper.DeserializeColor(value);
                operBrush = new System.Drawing.SolidBrush(operColor);
            }
        }

        /// <summary>
        /// Rectangle is a struct, so OperRect is copied by value. OperColor builds a new brush only
        /// when it differs from grey; otherwise the copy keeps its own default grey brush.
        /// </summary>
        public DrateBexButtonStyle Copy()
        {
            return new DrateBexButtonStyle()
            {
                OperColor = this.OperColor,
                OperRect = this.OperRect
            };
        }
    }

    /// <summary>
    /// 设置标题头
    /// </summary>
    public class KnHeadStyle
    {
        /// <summary>
        /// Written to XML through the public Height property; default 30.
        /// </summary>
        private int height = 30;                                                          //设置标题头的像素

        /// <summary>
        /// Written through TextLocation, and Point serializes as its X and Y values; default 10,4.
        /// </summary>
        private System.Drawing.Point textLocation = new System.Drawing.Point(10, 4);                //设置标题文本的坐标位置

        /// <summary>
        /// Built by KnFontHelper from a name and a size given as strings; TextFont is ignored by
        /// XML, so the font travels only through XmlTextFont.
        /// </summary>
        private System.Drawing.Font textFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "18" });                 //设置标题文本的字体

        private System.Drawing.Color textFontColor = System.Drawing.Color.Yellow;                //设置标题头文字的颜色
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Brush textFontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Yellow);                  //标题头文本的颜色

        private System.Drawing.Color splitLineColor = System.Drawing.Color.FromArgb(190, 20, 10);               //设置标题头分割线的颜色
        /// <summary>
        /// Ignored by XML; the split line colour is saved only through XmlSplitLineColor.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Pen splitLinePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(190, 20, 10));                     //设置标题头分割线的颜色
        /// <summary>
        /// A public int field, so XmlSerializer writes it as its own element even though it has no
        /// property.
        /// </summary>
        public int splitLineSize = 1;                                                             //设置标题头分割线的粗细


        /// <summary>
        /// 标题头的像素
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// 标题文本的上左位置
        /// </summary>
        public System.Drawing.Point TextLocation
        {
            get { return textLocation; }
            set { textLocation = value; }
        }

        /// <summary>
        /// 标题文本的字体
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }
        [System.Xml.Serialization.XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set { this.textFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 标题头文字颜色
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color TextFontColor
        {
            get { return textFontColor; }
            // Has no equality check, unlike the level style's colour setters, so every assignment
            // creates a new brush.
            set
            {
                textFontBrush = new System.Drawing.SolidBrush(value);
                textFontColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("TextFontColor")]
        public string XmlTextFontColor
        {
            get { return KnXmlHelper.SerializeColor(this.textFontColor); }
            set
            {
                this.textFontColor = KnXmlHelper.DeserializeColor(value);
                textFontBrush = new System.Drawing.SolidBrush(textFontColor);
            }
        }

        /// <summary>
        /// 标题头分割线颜色
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color SplitLineColor
        {
            get { return splitLineColor; }
            // Always creates a new pen of default width; splitLineSize is not applied to it.
            set
            {
                splitLinePen = new System.Drawing.Pen(value);
                splitLineColor = value;
            }
        }
        [System.Xml.Serialization.XmlElement("SplitLineColor")]
        public string XmlSplitLineColor
        {
            get { return KnXmlHelper.SerializeColor(this.splitLineColor); }
            // Always rebuilds splitLinePen from the parsed colour.
            set
            {
                this.splitLineColor = KnXmlHelper.DeserializeColor(value);
                splitLinePen = new System.Drawing.Pen(splitLineColor);
            }
        }

        /// <summary>
        /// Both colour setters here always rebuild, so the copy draws with its own brush and pen.
        /// The font is passed through its XML form.
        /// </summary>
        public KnHeadStyle Copy()
        {
            return new KnHeadStyle
            {
                Height = this.Height,
                SplitLineColor = this.SplitLineColor,
                TextFontColor = this.TextFontColor,
                TextLocation = this.TextLocation,
                XmlTextFont = this.XmlTextFont

            };
        }

    }


    /// <summary>
    /// 气枪样式
    /// </summary>
    public class KnLevesStyle
    {
        /// <summary>
        /// Heights in pixels for the one, five and ten level layouts, defaults 60, 230 and 450;
        /// each is written to XML through its public property.
        /// </summary>
        private int oneLevesHeight = 60;              //档位1气枪高度
        private int fiveLevesHeight = 230;            //档位5气枪高度
        private int tenLevesHeight = 450;             //档位10气枪高度

        /// <summary>
        /// Both start empty, and the public properties put them into XML.
        /// </summary>
        private string butText = string.Empty;                //买入的显示文本,定位在气枪上左侧，
        private string sellText = string.Empty;               //卖出的显示文本,定位在气枪上左侧，

        /// <summary>
        /// 档位1气枪高度
        /// </summary>
        public int OneLevesHeight
        {
            get { return oneLevesHeight; }
            set { oneLevesHeight = value; }
        }
        /// <summary>
        /// 档位5气枪高度
        /// </summary>
        public int FiveLevesHeight
        {
            get { return fiveLevesHeight; }
            set { fiveLevesHeight = value; }
        }
        /// <summary>
        /// 档位10气枪高度
        /// </summary>
        public int TenLevesHeight
        {
            get { return tenLevesHeight; }
            set { tenLevesHeight = value; }
        }
        /// <summary>
        /// 买入的显示文本
        /// </summary>
        public string ButText
        {
            get { return butText; }
            set { butText = value; }
        }
        /// <summary>
        /// 卖出的显示文本
        /// </summary>
        public string SellText
        {
            get { return sellText; }
            set { sellText = value; }
        }

        /// <summary>
        /// Defaults to the given name at size 16 via KnFontHelper; it reaches XML through
        /// XmlTextFont.
        /// </summary>
        private System.Drawing.Font textFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "16" });            //设置卖出买入的字体

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        [System.Xml.Serialization.XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set { this.textFont = KnXmlHelper.DeserializeFont(value); }
        }





        /// <summary>
        /// The colour and its brush share the default 231,231,231, so the early return in
        /// TextFontColor keeps them in step.
        /// </summary>
        private System.Drawing.Color textFontColor = System.Drawing.Color.FromArgb(231, 231, 231);        //设置卖出买入的字体颜色
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Brush textFontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(231, 231, 231));
        /// <summary>
        /// 文本颜色
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color TextFontColor
        {
            get { return textFontColor; }
            set
            {
                // When the colour is unchanged, the setter returns without creating a brush.
                if (textFontColor == value) return;
                textFontBrush = new System.Drawing.SolidBrush(value);
                textFontColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("TextFontColor")]
        public string XmlTextFontColor
        {
            get { return KnXmlHelper.SerializeColor(this.textFontColor); }
            set
            {
                this.textFontColor = KnXmlHelper.DeserializeColor(value);
                textFontBrush = new System.Drawing.SolidBrush(textFontColor);
            }
        }


        /// <summary>
        /// Default gap of 10, written to XML through TextLeftGap.
        /// </summary>
        private int textLeftGap = 10;           //文本距离气枪的边距
        /// <summary>
        /// 文本距离气枪的边距
        /// </summary>
        public int TextLeftGap
        {
            get { return textLeftGap; }
            set { textLeftGap = value; }
        }

        /// <summary>
        /// Defaults of 5, 5 and 1; each is written to XML through its property.
        /// </summary>
        private int textTopGap = 5;              //设置买入卖出的文本上边距
        private int priceTopGap = 5;                //买卖价格上边距
        private int onePriceTopGap = 1;              //气枪上买卖文本上边距

        private int valueGap = 1;                   //买卖价格与量

        /// <summary>
        /// Default 10, written to XML through BottomGap.
        /// </summary>
        private int bottomGap = 10;                  //底部的Y轴间隔

        /// <summary>
        /// 文本的上边距
        /// </summary>
        public int TextTopGap
        {
            get { return textTopGap; }
            set { textTopGap = value; }
        }
        /// <summary>
        /// 文件价格的上边距
        /// </summary>
        public int PriceTopGap
        {
            get { return priceTopGap; }
            set { priceTopGap = value; }
        }
        /// <summary>
        /// 只有一档位的价格上边距
        /// </summary>
        public int OnePriceTopGap
        {
            get { return onePriceTopGap; }
            set { onePriceTopGap = value; }
        }
        /// <summary>
        /// 价格与量的上边距
        /// </summary>
        public int ValueGap
        {
            get { return valueGap; }
            set { valueGap = value; }
        }
        /// <summary>
        /// 底部的Y轴间距
        /// </summary>
        public int BottomGap
        {
            get { return bottomGap; }
            set { bottomGap = value; }
        }



        /// <summary>
        /// Private with no property, so it is never written to XML. risePen and fallPen are built
        /// with a literal width of 2, not from this field, so changing it does not change their
        /// width.
        /// </summary>
        private int rangeLineWidth = 2;     //气枪范围线的宽度

        /// <summary>
        /// RiseColor stores only this colour: riseBrush and risePen are not rebuilt. Setting
        /// RiseColor to blue leaves RisePen red at width 2. The property is XmlIgnore, so the rise
        /// colour is not saved.
        /// </summary>
        private System.Drawing.Color riseColor = System.Drawing.Color.Red;            //买入方用的颜色 系统默认；
        /// <summary>
        /// Private with no accessor, so it keeps its default red outside this class, and the copy's
        /// riseBrush is also a fresh red one.
        /// </summary>
        private System.Drawing.SolidBrush riseBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
        //买入价格框画笔
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color RiseColor
        {
            get { return riseColor; }
            set { riseColor = value; }
        }

        /// <summary>
        /// Red, 2 pixels wide; replaceable through RisePen, and cloned by Copy.
        /// </summary>
        private System.Drawing.Pen risePen = new System.Drawing.Pen(System.Drawing.Color.Red, 2);               //买入价格框画笔
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Pen RisePen
        {
            get { return risePen; }
            set { risePen = value; }
        }

        /// <summary>
        /// Has no property, so only code inside this class, such as Copy, can read or set it, and
        /// it is never written to XML.
        /// </summary>
        private System.Drawing.Color fallColor = System.Drawing.Color.FromArgb(0, 220, 0);            //卖出方用的颜色 系统默认；
        /// <summary>
        /// Replaceable through FallBrush, but that does not change fallColor, and no setter here
        /// rebuilds it from a colour.
        /// </summary>
        private System.Drawing.SolidBrush fallBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 220, 0));        //卖出价格框画笔
        /// <summary>
        /// 卖出价格框画笔
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.SolidBrush FallBrush
        {
            get { return fallBrush; }
            set { fallBrush = value; }
        }

        /// <summary>
        /// Green 0,220,0, 2 pixels wide. FallPen is XmlIgnore, so the pen is not saved.
        /// </summary>
        private System.Drawing.Pen fallPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 220, 0), 2);   //卖出价格框画笔
        /// <summary>
        /// 卖出价格框画笔
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Pen FallPen
        {
            get { return fallPen; }
            set { fallPen = value; }
        }


        /// <summary>
        /// ValueLeftGap and VolumeLeftGap both default to 50, but they are separate fields, so
        /// setting one leaves the other alone.
        /// </summary>
        private int valueLeftGap = 50;              //量的X边距
        /// <summary>
        /// 量的X边距
        /// </summary>
        public int ValueLeftGap
        {
            get { return valueLeftGap; }
            set { valueLeftGap = value; }
        }

        private int volumeLeftGap = 50;					//成交量的X坐标(新增)

        /// <summary>
        /// Default 195, written to XML through VolumePoint.
        /// </summary>
        private int volumePoint = 195;      //量的宽度要显示到坐标点。

        /// <summary>
        /// 成交量的X坐标
        /// </summary>
        public int VolumeLeftGap
        {
            get { return volumeLeftGap; }
            set { volumeLeftGap = value; }
        }

        /// <summary>
        /// 量的宽度要显示到的坐标点
        /// </summary>
        public int VolumePoint
        {
            get { return volumePoint; }
            set { volumePoint = value; }
        }


        /// <summary>
        /// The colour and the brush share the default 255,255,0; the brush is a public field, so
        /// code may swap it without changing the colour.
        /// </summary>
        private System.Drawing.Color volumeFontColor = System.Drawing.Color.FromArgb(255, 255, 0);      //成交量字体颜色
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Brush volumeFontBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 0));





        /// <summary>
        /// Volume and price fonts default to size 18, and their one-level counterparts to size 22.
        /// Each font is ignored as a typed property and saved through its XmlFont twin.
        /// </summary>
        private System.Drawing.Font volumeFont = KnFontHelper.GetFont(new string[] { "Calibri", "18" });            //成交量字体Font

        private System.Drawing.Font oneVolumeFont = KnFontHelper.GetFont(new string[] { "Calibri", "22" });            //成交量字体Font

        private System.Drawing.Font priceFont = KnFontHelper.GetFont(new string[] { "Calibri", "18" });                //成交价格字体Font
        private System.Drawing.Font onePriceFont = KnFontHelper.GetFont(new string[] { "Calibri", "22" });                //成交价格字体Font

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color VolumeFontColor
        {
            get { return volumeFontColor; }
            set
            {
                // Returns early on an unchanged colour; otherwise it replaces volumeFontBrush with
                // a new brush.
                if (volumeFontColor == value) return;

                volumeFontBrush = new System.Drawing.SolidBrush(value);
                volumeFontColor = value;
            }
        }
        /// <summary>
        /// 成交量字体颜色
        /// </summary>
        [System.Xml.Serialization.XmlElement("VolumeFontColor")]
        public string XmlVolumeFontColor
        {
            get { return KnXmlHelper.SerializeColor(this.volumeFontColor); }
            // Always rebuilds volumeFontBrush from the parsed colour.
            set
            {
                this.volumeFontColor = KnXmlHelper.DeserializeColor(value);
                volumeFontBrush = new System.Drawing.SolidBrush(volumeFontColor);
            }
        }
        /// <summary>
        /// 成交量字体Font
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font VolumeFont
        {
            get { return volumeFont; }
            set { volumeFont = value; }
        }

        /// <summary>
        /// Like the other font pairs, it converts through KnXmlHelper on every get and set.
        /// </summary>
        [System.Xml.Serialization.XmlElement("VolumeFont")]
        public KnXmlHelper.XmlFont XmlVolumeFont
        {
            get { return KnXmlHelper.SerializeFont(this.volumeFont); }
            set { this.volumeFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 1档系量字体Font
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font OneVolumeFont
        {
            get { return oneVolumeFont; }
            set { oneVolumeFont = value; }
        }

        [System.Xml.Serialization.XmlElement("OneVolumeFont")]
        public KnXmlHelper.XmlFont XmlOneVolumeFont
        {
            get { return KnXmlHelper.SerializeFont(this.oneVolumeFont); }
            set { this.oneVolumeFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 成交价格字体Font
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font PriceFont
        {
            get { return priceFont; }
            set { priceFont = value; }
        }

        [System.Xml.Serialization.XmlElement("PriceFont")]
        public KnXmlHelper.XmlFont XmlPriceFont
        {
            get { return KnXmlHelper.SerializeFont(this.priceFont); }
            set { this.priceFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 1档成交价格字体Font
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Font OnePriceFont
        {
            get { return onePriceFont; }
            set { onePriceFont = value; }
        }

        [System.Xml.Serialization.XmlElement("OnePriceFont")]
        public KnXmlHelper.XmlFont XmlOnePriceFont
        {
            get { return KnXmlHelper.SerializeFont(this.onePriceFont); }
            set { this.onePriceFont = KnXmlHelper.DeserializeFont(value); }
        }



        /// <summary>
        /// Same default 190,20,10 as the head split line and the background frame, but held in a
        /// separate field, so changing one leaves the others alone.
        /// </summary>
        private System.Drawing.Color splitLineColor = System.Drawing.Color.FromArgb(190, 20, 10);                                 //设置分割线的颜色
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Pen splitLinePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(190, 20, 10));
        /// <summary>
        /// 分割线颜色
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color SplitLineColor
        {
            get { return splitLineColor; }
            set
            {
                // Skips rebuilding when the colour is unchanged; the default pen already matches
                // the default colour.
                if (splitLineColor == value) return;
                splitLinePen = new System.Drawing.Pen(value);
                splitLineColor = value;
            }
        }

        [System.Xml.Serialization.XmlElement("SplitLineColor")]
        public string XmlSplitLineColor
        {
            get { return KnXmlHelper.SerializeColor(this.splitLineColor); }
            set
            {
                this.splitLineColor = KnXmlHelper.DeserializeColor(value);
                splitLinePen = new System.Drawing.Pen(splitLineColor);
            }
        }
        /// <summary>
        /// 分割线粗细
        /// </summary>
        private int splitLineSize = 1;                                  //设置分割线的粗细
        /// <summary>
        /// Stores only the number: splitLinePen is built from the colour with the default width of
        /// 1, so changing this value does not widen that pen.
        /// </summary>
        public int SplitLineSize
        {
            get { return splitLineSize; }
            set { splitLineSize = value; }
        }
        /// <summary>
        /// Default 5, written to XML through LeveGap.
        /// </summary>
        private int leveGap = 5;

        /// <summary>
        /// 档位间距
        /// </summary>
        public int LeveGap
        {
            get { return leveGap; }
            set { leveGap = value; }
        }
        /// <summary>
        /// The copy takes fallColor and rangeLineWidth directly, since private fields of the same
        /// class can be reached here. Fonts come over through their XML forms. Colours go through
        /// their setters, which rebuild the matching brushes and pens on the new instance. The buy
        /// and sell range pens, which no colour rebuilds, are cloned.
        /// </summary>
        public KnLevesStyle Copy()
        {
            // TextFontColor and then XmlTextFontColor both run on the new instance, as do
            // VolumeFontColor and XmlVolumeFontColor. The second assignment of each pair always
            // rebuilds the brush, so both brushes end up in the source's colour.
            return (new KnLevesStyle
            {
                BottomGap = this.BottomGap,
                ButText = this.ButText,
                fallColor = this.fallColor,
                FiveLevesHeight = this.FiveLevesHeight,
                LeveGap = this.LeveGap,
                OneLevesHeight = this.OneLevesHeight,
                OnePriceTopGap = this.OnePriceTopGap,
                PriceTopGap = this.PriceTopGap,
                rangeLineWidth = this.rangeLineWidth,
                RiseColor = this.RiseColor,
                RisePen = (System.Drawing.Pen)this.RisePen.Clone(),
                FallPen = (System.Drawing.Pen)this.FallPen.Clone(),
                SellText = this.SellText,
                SplitLineColor = this.SplitLineColor,
                SplitLineSize = this.SplitLineSize,
                TenLevesHeight = this.TenLevesHeight,
                TextFontColor = this.TextFontColor,
                TextLeftGap = this.TextLeftGap,
                TextTopGap = this.TextTopGap,
                ValueGap = this.ValueGap,
                ValueLeftGap = this.ValueLeftGap,
                VolumeFontColor = this.VolumeFontColor,
                VolumeLeftGap = this.VolumeLeftGap,
                VolumePoint = this.VolumePoint,
                XmlOnePriceFont = this.XmlOnePriceFont,
                XmlVolumeFontColor = this.XmlVolumeFontColor,
                XmlVolumeFont = this.XmlVolumeFont,
                XmlTextFontColor = this.XmlTextFontColor,
                XmlTextFont = this.XmlTextFont,
                XmlPriceFont = this.XmlPriceFont,
                XmlOneVolumeFont = this.XmlOneVolumeFont
            });
        }



    }

}
