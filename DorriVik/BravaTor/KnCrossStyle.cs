/*
 * Describes a crosshair detail box and a row of candlestick buttons, both saved to and loaded from
 * XML. Numbers go through public read/write properties. Fonts are written as KnXmlHelper.XmlFont,
 * and colours as strings under fixed element names. Each drawn colour owns a SolidBrush or Pen,
 * and both the Color setter and the XML setter rebuild it, so the brush follows the colour
 * whichever way it is set. Each class's Copy builds a new instance through these same setters, so
 * the copy gets its own brushes and pens instead of sharing the source's objects.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// The int layout values are public read/write properties, so XmlSerializer writes them as
    /// elements. The caption texts further down are XmlIgnore, so they never reach XML and are
    /// carried over only by Copy.
    /// </summary>
    [Serializable]
    public class KnCrossStyle
    {
        /// <summary>
        /// Setters for these ints do no range checks. A zero or negative value, like ValueTopGap's
        /// default of -1, is stored as given.
        /// </summary>
        private int detailHeight = 280;


        public int DetailHeight
        {
            get { return detailHeight; }
            set { detailHeight = value; }
        }

        private int rowHeight = 16;

        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; }
        }
        private int textTopGap = 0;

        public int TextTopGap
        {
            get { return textTopGap; }
            set { textTopGap = value; }
        }

        private int valueTopGap = -1;

        public int ValueTopGap
        {
            get { return valueTopGap; }
            set { valueTopGap = value; }
        }


        /// <summary>
        /// A public field marked XmlIgnore, so the font is saved only through XmlCrossFont below.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Font CrossFont = KnFontHelper.GetFont("Arial", "13");

        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("CrossFont")]
        public KnXmlHelper.XmlFont XmlCrossFont
        {
            // Builds a new XmlFont from CrossFont each time it is read, so the XML always reflects
            // the font at the moment of saving.
            get
            {
                return KnXmlHelper.SerializeFont(CrossFont);
            }
            set
            {
                CrossFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// Kept private behind TextFont; XmlTextFont is the form that XmlSerializer sees.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "13");

        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(textFont);
            }
            set
            {
                textFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        private Font valueFont = KnFontHelper.GetFont("Arial", "13");

        [XmlIgnore]
        public Font ValueFont
        {
            get { return valueFont; }
            set { valueFont = value; }
        }


        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("ValueFont")]
        public KnXmlHelper.XmlFont XmlValueFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(valueFont);
            }
            set
            {
                valueFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// CrossPen is not saved itself; it follows DefautleColor whenever that colour is set,
        /// through the Color property or from XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Pen CrossPen = new Pen(Color.White);

        /// <summary>
        /// Starts white like defautleColor. Both colour setters replace it together with CrossPen.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush DefautleBrush = new SolidBrush(Color.White);

        private Color defautleColor = Color.White;

        [XmlIgnore]
        public Color DefautleColor
        {
            get { return defautleColor; }
            // One assignment updates the colour, the brush and CrossPen together. For example,
            // setting Color.Gray leaves DefautleBrush and CrossPen both gray.
            set
            {
                defautleColor = value;
                DefautleBrush = new SolidBrush(defautleColor);
                CrossPen = new Pen(defautleColor);
            }
        }
        [XmlElement("DefautleColor")]
        public string XmlDefautleColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(defautleColor);
            }
            // Loading from XML rebuilds both the brush and CrossPen, so after deserialization the
            // pen and DefautleColor share one colour.
            set
            {
                defautleColor = KnXmlHelper.DeserializeColor(value);
                DefautleBrush = new SolidBrush(defautleColor);
                CrossPen = new Pen(defautleColor);
            }
        }

        /// <summary>
        /// Starts red like riseColor. Both setters below replace it with a new brush whenever the
        /// rise colour changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush RiseBrush = new SolidBrush(Color.Red);

        private Color riseColor = Color.Red;
        [XmlIgnore]
        public Color RiseColor
        {
            get { return riseColor; }
            // The brush is built from the field just stored. Reading RiseBrush.Color right after
            // setting RiseColor = Color.Orange gives Orange.
            set
            {
                riseColor = value;
                RiseBrush = new SolidBrush(riseColor);
            }
        }
        [XmlElement("RiseColor")]
        public string XmlRiseColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(riseColor);
            }
            set
            {
                riseColor = KnXmlHelper.DeserializeColor(value);
                RiseBrush = new SolidBrush(riseColor);
            }
        }


        /// <summary>
        /// Starts with the same green, (0, 220, 0), as fallColor, so brush and colour agree before
        /// any setter runs.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush FallBrush = new SolidBrush(Color.FromArgb(0, 220, 0));

        private Color fallColor = Color.FromArgb(0, 220, 0);
        [XmlIgnore]
        public Color FallColor
        {
            get { return fallColor; }
            set
            {
                fallColor = value;
                FallBrush = new SolidBrush(fallColor);

            }
        }

        [XmlElement("FallColor")]
        public string XmlFallColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(fallColor);
            }
            set
            {
                fallColor = KnXmlHelper.DeserializeColor(value);
                FallBrush = new SolidBrush(fallColor);
            }
        }

        /// <summary>
        /// Starts yellow like volumeColor and is rebuilt by both the VolumeColor setter and the XML
        /// setter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush VolumeBrush = new SolidBrush(Color.Yellow);

        private Color volumeColor = Color.Yellow;
        [XmlIgnore]
        public Color VolumeColor
        {
            get { return volumeColor; }
            set
            {
                volumeColor = value;
                VolumeBrush = new SolidBrush(volumeColor);

            }
        }
        [XmlElement("VolumeColor")]
        public string XmlVolumeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(volumeColor);
            }
            set
            {
                volumeColor = KnXmlHelper.DeserializeColor(value);
                VolumeBrush = new SolidBrush(volumeColor);
            }
        }

        /// <summary>
        /// Starts black like frameColor and is rebuilt by both the FrameColor setter and the XML
        /// setter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush FrameBrush = new SolidBrush(Color.Black);

        private Color frameColor = Color.Black;
        [XmlIgnore]
        public Color FrameColor
        {
            get { return frameColor; }
            set
            {
                frameColor = value;
                FrameBrush = new SolidBrush(frameColor);

            }
        }
        [XmlElement("FrameColor")]
        public string XmlFrameColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(frameColor);
            }
            set
            {
                frameColor = KnXmlHelper.DeserializeColor(value);
                FrameBrush = new SolidBrush(frameColor);
            }
        }


        /// <summary>
        /// This caption text and the seven after it all start as empty strings and are XmlIgnore.
        /// They are set only by code or by Copy, and a freshly deserialized instance has them
        /// empty.
        /// </summary>
        private string timeText = string.Empty;
        [XmlIgnore]
        public string TimeText
        {
            get { return timeText; }
            set { timeText = value; }
        }


        private string openText = string.Empty;
        [XmlIgnore]
        public string OpenText
        {
            get { return openText; }
            set { openText = value; }
        }


        private string volumeText = string.Empty;
        [XmlIgnore]
        public string VolumeText
        {
            get { return volumeText; }
            set { volumeText = value; }
        }

        private string highestText = string.Empty;
        [XmlIgnore]
        public string HighestText
        {
            get { return highestText; }
            set { highestText = value; }
        }

        private string lowText = string.Empty;
        [XmlIgnore]
        public string LowText
        {
            get { return lowText; }
            set { lowText = value; }
        }
        private string closeText = string.Empty;
        [XmlIgnore]
        public string CloseText
        {
            get { return closeText; }
            set { closeText = value; }
        }

        private string risingText = string.Empty;
        [XmlIgnore]
        public string RisingText
        {
            get { return risingText; }
            set { risingText = value; }
        }

        private string rangeText = string.Empty;
        [XmlIgnore]
        public string RangeText
        {
            get { return rangeText; }
            set { rangeText = value; }
        }


        /// <summary>
        /// Builds a new instance through the public setters. Each colour assignment creates fresh
        /// brushes, and DefautleColor also creates a fresh CrossPen. The three fonts pass through
        /// their XmlFont form instead of having their Font references assigned. Every backing field
        /// of the class is covered, including the caption texts that XML does not hold.
        /// </summary>
        public KnCrossStyle Copy()
        {
            return new KnCrossStyle()
            {
                CloseText = this.CloseText,
                DefautleColor = this.DefautleColor,
                DetailHeight = this.DetailHeight,
                FallColor = this.FallColor,
                FrameColor = this.FrameColor,
                HighestText = this.HighestText,
                LowText = this.LowText,
                OpenText = this.OpenText,
                RangeText = this.RangeText,
                RiseColor = this.RiseColor,
                RisingText = this.RisingText,
                RowHeight = this.RowHeight,
                TextTopGap = this.TextTopGap,
                TimeText = this.TimeText,
                ValueTopGap = this.ValueTopGap,
                VolumeColor = this.VolumeColor,
                VolumeText = this.VolumeText,
                XmlCrossFont = this.XmlCrossFont,
                XmlTextFont = this.XmlTextFont,
                XmlValueFont = this.XmlValueFont,
            };
        }
    }

    /// <summary>
    /// Holds the button row's style. A frame pen and brushes for the face, the selected state, the
    /// prompt state and the background each follow a colour that is saved as a string element.
    /// </summary>
    [Serializable]
    public class KnCandlestickButtonStyle
    {
        /// <summary>
        /// ButtonHeight has only a getter, and XmlSerializer skips get-only properties, so this
        /// stays 22 after loading. Only Copy can carry a different value, by writing the private
        /// field directly.
        /// </summary>
        private int buttonHeight = 22;

        public int ButtonHeight
        {
            get { return buttonHeight; }
        }

        /// <summary>
        /// A public field marked XmlIgnore; XmlButtonFont is the form that is saved and loaded.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Font ButtonFont = KnFontHelper.GetFont("微软雅黑", "12");

        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("ButtonFont")]
        public KnXmlHelper.XmlFont XmlButtonFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(ButtonFont);
            }
            set
            {
                ButtonFont = KnXmlHelper.DeserializeFont(value);
            }
        }


        /// <summary>
        /// Starts red like frameColor. The FrameColor setter and the XML setter each replace it
        /// with a pen of the new colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Pen ButtonPen = new Pen(Color.Red);

        private Color frameColor = Color.Red;


        [XmlIgnore]
        public Color FrameColor
        {
            get { return frameColor; }
            // The pen is built from the incoming value before the field is stored, so both end up
            // holding the same colour.
            set
            {
                ButtonPen = new Pen(value);
                frameColor = value;
            }
        }
        [XmlElement("FrameColor")]
        public string XmlFrameColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(frameColor);
            }
            set
            {
                // Loading stores the decoded colour first and then builds ButtonPen from it.
                frameColor = KnXmlHelper.DeserializeColor(value);
                ButtonPen = new Pen(frameColor);
            }
        }


        /// <summary>
        /// Starts white like buttonColor and is rebuilt by both ButtonColor setters.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush ButtonBrush = new SolidBrush(Color.White);

        private Color buttonColor = Color.White;
        [XmlIgnore]
        public Color ButtonColor
        {
            get { return buttonColor; }
            set
            {
                buttonColor = value;
                ButtonBrush = new SolidBrush(buttonColor);

            }
        }
        [XmlElement("ButtonColor")]
        public string XmlButtonColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(buttonColor);
            }
            set
            {
                buttonColor = KnXmlHelper.DeserializeColor(value);
                ButtonBrush = new SolidBrush(buttonColor);
            }
        }
        /// <summary>
        /// PromptBtnBrush and promptBtnColor both start yellow, so the colour that is saved
        /// matches the brush used to draw.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush PromptBtnBrush = new SolidBrush(Color.Yellow);//提示

        /// <summary>
        /// The setters assign ButtonSelected even though it is declared below. Field initializers
        /// run in declaration order before any setter can be called, so by then ButtonSelected
        /// already exists, and the setter then replaces it.
        /// </summary>
        private Color selectBtnColor = Color.FromArgb(100, 100, 100);
        [XmlIgnore]
        public Color SelectBtnColor
        {
            get { return selectBtnColor; }
            set
            {
                selectBtnColor = value;
                ButtonSelected = new SolidBrush(selectBtnColor);
            }
        }
        [XmlElement("SelectBtnColor")]
        public string XmlSelectBtnColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(selectBtnColor);
            }
            set
            {
                selectBtnColor = KnXmlHelper.DeserializeColor(value);
                ButtonSelected = new SolidBrush(selectBtnColor);
            }
        }
        /// <summary>
        /// Starts with the same gray, (100, 100, 100), as selectBtnColor, and is replaced whenever
        /// SelectBtnColor or its XML form is set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush ButtonSelected = new SolidBrush(Color.FromArgb(100, 100, 100));

        private Color promptBtnColor = Color.Yellow;
        [XmlIgnore]
        public Color PromptBtnColor
        {
            get { return promptBtnColor; }
            set
            {
                promptBtnColor = value;
                PromptBtnBrush = new SolidBrush(promptBtnColor);
            }
        }
        [XmlElement("PromptBtnColor")]
        public string XmlPromptBtnColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(promptBtnColor);
            }
            set
            {
                promptBtnColor = KnXmlHelper.DeserializeColor(value);
                PromptBtnBrush = new SolidBrush(promptBtnColor);
            }
        }
        /// <summary>
        /// Starts black like backColor. Both BackColor setters rebuild it from the new colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush ButtonBackBrush = new SolidBrush(Color.FromArgb(0, 0, 0));

        private Color backColor = Color.FromArgb(0, 0, 0);
        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                ButtonBackBrush = new SolidBrush(value);
            }
        }
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(backColor);
            }
            set
            {
                backColor = KnXmlHelper.DeserializeColor(value);
                ButtonBackBrush = new SolidBrush(backColor);
            }
        }

       

        /// <summary>
        /// Goes through the colour setters, so the copy gets its own pen and brushes. buttonHeight
        /// is written to the field because ButtonHeight has no setter, and the font is copied
        /// through its XmlFont form. Every backing field of the class is covered.
        /// </summary>
        public KnCandlestickButtonStyle Copy()
        {
            return new KnCandlestickButtonStyle()
            {
               BackColor = this.BackColor,
                ButtonColor = this.ButtonColor,
                buttonHeight = this.buttonHeight,
                FrameColor = this.FrameColor,
                PromptBtnColor = this.PromptBtnColor,
                SelectBtnColor = this.SelectBtnColor,
                XmlButtonFont = this.XmlButtonFont
            };
        }
    }
}
