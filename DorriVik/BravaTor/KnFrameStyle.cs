/*
 * Holds the frame styling for a window: switches for rounded corners and a shadow, the background
 * colours, the title height, the placement of title text and icon, the border width, and the gaps,
 * size and colours of the caption operation buttons. As in the other style classes, each Color and
 * Font sits in a private field behind an XmlIgnore typed property and a string or XmlFont twin
 * converted by KnXmlHelper. XmlSerializer therefore saves and restores these values under the
 * typed property's name. Copy builds a new instance and carries over every field through the
 * public properties.
 */
using System;

using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 基本风格控制类
    /// </summary>
    [Serializable]
    public class KnFrameStyle
    {
        /// <summary>
        /// Square corners by default. The XML element for this setting is named IsRounderRegion
        /// after the property, not after the field.
        /// </summary>
        private bool isRoundedRegion = false;
        public bool IsRounderRegion
        {
            get
            {
                return isRoundedRegion;
            }
            set
            {
                isRoundedRegion = value;
            }
        }
        /// <summary>
        /// 是否显示阴影
        /// </summary>
        private bool isShowShadow = true;
        /// <summary>
        /// The shadow is on by default, unlike rounded corners, which start off.
        /// </summary>
        public bool IsShowShadow
        {
            get
            {
                return isShowShadow;
            }
            set
            {
                isShowShadow = value;
            }
        }

         /// <summary>
        /// 窗体圆角半径
        /// </summary>
        private int rounderRegionRadius = 10;
        /// <summary>
        /// The radius defaults to 10 and is stored without a check, so zero or a negative radius is
        /// kept as given.
        /// </summary>
        public int RounderRegionRadius
        {
            get
            {
                return rounderRegionRadius;
            }
            set
            {
                rounderRegionRadius = value;
            }
        }

        /// <summary>
        /// 背景
        /// </summary>
        private Color backColor = Color.FromArgb(185, 209, 234);


        /// <summary>
        /// The default (185,209,234) is also the default of OperBorderColor, so the button border
        /// colour matches the frame background until either one is changed.
        /// </summary>
        [XmlIgnore()]
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Persisted form of BackColor. Because the Color property is XmlIgnore, this string is the
        /// only BackColor element written, and loading it replaces the initializer default.
        /// </summary>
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
            }
        }


        /// <summary>
        /// 主体部分背景
        /// </summary>
        Color mainBackColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// The field behind this property has no access modifier and so is private by default. This
        /// property and XmlMainBackColor are the only ways to reach it.
        /// </summary>
        [XmlIgnore()]
        public Color MainBackColor
        {
            get
            {
                return mainBackColor;
            }
            set
            {
                mainBackColor = value;
            }
        }

        [XmlElement("MainBackColor")]
        public string XmlMainBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(mainBackColor);
            }
            set
            {
                mainBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 标题
        /// </summary>
        private int titleHeight = 31;
        /// <summary>
        /// The title height defaults to 31. IconLocation's y of 4 plus IconSize's height of 19
        /// gives 23, which fits inside 31 when both are measured from the same top edge.
        /// </summary>
        public int TitleHeight
        {
            get
            {
                return titleHeight;
            }
            set
            {
                titleHeight = value;
            }
        }

        /// <summary>
        /// 边框的宽度
        /// </summary>

        private int borderWidth = 5;
        /// <summary>
        /// The border width defaults to 5. Like every int setting here, it accepts any value
        /// unchecked.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }

        /// <summary>
        /// 标题的文字的颜色
        /// </summary>
        private Color textColor = Color.FromArgb(0, 0, 0);


        [XmlIgnore()]
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
            }
        }

        [XmlElement("TextColor")]
        public string XmlTextColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(textColor);
            }
            set
            {
                textColor = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 标题的文字的字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", 13.3f);


        /// <summary>
        /// Defaults to 宋体 at 13.3 from KnFontHelper. It is saved through XmlTextFont, because Font
        /// lacks the parameterless constructor that XmlSerializer needs.
        /// </summary>
        [XmlIgnore()]
        public Font TextFont
        {
            get
            {
                return textFont;
            }
            set
            {
                textFont = value;
            }
        }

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


        /// <summary>
        /// 标题的文字的位置
        /// </summary>
        private Point textLocation = new Point(6, 5);
        /// <summary>
        /// Point is a struct, so the getter returns a copy. Assigning TextLocation.X does not
        /// compile; set a whole new Point to move the text.
        /// </summary>
        public Point TextLocation
        {
            get
            {
                return textLocation;
            }
            set
            {
                textLocation = value;
            }
        }

        /// <summary>
        /// 标题的显示图标位置
        /// </summary>
        private Point iconLocation = new Point(12, 4);
        public Point IconLocation
        {
            get
            {
                return iconLocation;
            }
            set
            {
                iconLocation = value;
            }
        }

        /// <summary>
        /// 标题的显示图标的大小
        /// </summary>
        private Size iconSize = new Size(19, 19);
        public Size IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                iconSize = value;
            }
        }

        /// <summary>
        /// 边框关闭按钮的部分
        /// </summary>
        private int operTopGap = 0;
        /// <summary>
        /// Both button gaps default to 0, and OperSize defaults to 38 by 25. All three are plain
        /// values that serialize directly.
        /// </summary>
        public int OperTopGap
        {
            get
            {
                return operTopGap;
            }
            set
            {
                operTopGap = value;
            }
        }


        /// <summary>
        /// 边框关闭按钮的部分,距右边的距离
        /// </summary>
        private int operRightGap = 0;
        public int OperRightGap
        {
            get
            {
                return operRightGap;
            }
            set
            {
                operRightGap = value;
            }
        }


        /// <summary>
        /// 边框关闭按钮的大小
        /// </summary>
        private Size operSize = new Size(38, 25);
        public Size OperSize
        {
            get
            {
                return operSize;
            }
            set
            {
                operSize = value;
            }
        }

        /// <summary>
        /// 鼠标选中后的颜色
        /// </summary>
        private Color operSelectColor = Color.FromArgb(255, 7, 7);


        /// <summary>
        /// The selected state pairs this red background (255,7,7) with a white glyph from
        /// OperSelectMapColor. The unselected state uses OperSelectColorNormal (127,187,229) with
        /// the black OperSelectMapColorNormal.
        /// </summary>
        [XmlIgnore()]
        public Color OperSelectColor
        {
            get
            {
                return operSelectColor;
            }
            set
            {
                operSelectColor = value;
            }
        }

        [XmlElement("OperSelectColor")]
        public string XmlOperSelectColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(operSelectColor);
            }
            set
            {
                operSelectColor = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 鼠标未选中时按钮的颜色
        /// </summary>
        private Color operSelectColorNormal = Color.FromArgb(127, 187, 229);


        [XmlIgnore()]
        public Color OperSelectColorNormal
        {
            get
            {
                return operSelectColorNormal;
            }
            set
            {
                operSelectColorNormal = value;
            }
        }

        [XmlElement("OperSelectColorNormal")]
        public string XmlOperSelectColorNormal
        {
            get
            {
                return KnXmlHelper.SerializeColor(operSelectColorNormal);
            }
            set
            {
                operSelectColorNormal = KnXmlHelper.DeserializeColor(value);
            }
        }



        /// <summary>
        /// 按钮图案颜色
        /// </summary>
        private Color operMapColor = Color.FromArgb(0, 0, 0);


        /// <summary>
        /// OperMapColor and OperSelectMapColorNormal both default to black but are separate fields,
        /// saved and copied independently, so changing one leaves the other as it was.
        /// </summary>
        [XmlIgnore()]
        public Color OperMapColor
        {
            get
            {
                return operMapColor;
            }
            set
            {
                operMapColor = value;
            }
        }

        [XmlElement("OperMapColor")]
        public string XmlOperMapColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(operMapColor);
            }
            set
            {
                operMapColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        /// <summary>
        /// 按钮被选中时的画刷颜色
        /// </summary>
        private Color operSelectMapColor = Color.White;

        [XmlIgnore()]
        public Color OperSelectMapColor
        {
            get
            {
                return operSelectMapColor;
            }
            set
            {
                operSelectMapColor = value;
            }
        }

        [XmlElement("OperSelectMapColor")]
        public string XmlOperSelectMapColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(operSelectMapColor);
            }
            set
            {
                operSelectMapColor = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 按钮未选中时的画刷颜色
        /// </summary>
        private Color operSelectMapColorNormal = Color.FromArgb(0, 0, 0);


        [XmlIgnore()]
        public Color OperSelectMapColorNormal
        {
            get
            {
                return operSelectMapColorNormal;
            }
            set
            {
                operSelectMapColorNormal = value;
            }
        }


        [XmlElement("OperSelectMapColorNormal")]
        public string XmlOperSelectMapColorNormal
        {
            get
            {
                return KnXmlHelper.SerializeColor(operSelectMapColorNormal);
            }
            set
            {
                operSelectMapColorNormal = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 是否绘制按钮边框
        /// </summary>
        private bool isDrawButtonBorder = false;
        /// <summary>
        /// Defaults to false. OperBorderColor is still stored, saved and copied whatever this
        /// switch holds.
        /// </summary>
        public bool IsDrawButtonBorder
        {
            get
            {
                return isDrawButtonBorder;
            }
            set
            {
                isDrawButtonBorder = value;
            }
        }

        /// <summary>
        /// 按钮边框颜色
        /// </summary>
        private Color operBorderColor = Color.FromArgb(185, 209, 234);


        [XmlIgnore()]
        public Color OperBorderColor
        {
            get
            {
                return operBorderColor;
            }
            set
            {
                operBorderColor = value;
            }
        }


        [XmlElement("OperBorderColor")]
        public string XmlOperBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(operBorderColor);
            }
            set
            {
                operBorderColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// Creates a fresh instance, whose initializers first set every default and build a default
        /// title font. It then overwrites all 22 fields through the public properties. Colours,
        /// Points and Sizes are structs, so their values are copied. The font is assigned through
        /// XmlTextFont rather than TextFont: SerializeFont runs on this instance, then
        /// DeserializeFont runs on the copy, so the copy holds whatever Font DeserializeFont builds
        /// from that description.
        /// </summary>
        public KnFrameStyle Copy()
        {
            KnFrameStyle copy = new KnFrameStyle();
            copy.BackColor = this.BackColor;
            copy.BorderWidth = this.BorderWidth;
            copy.IconLocation = this.IconLocation;
            copy.IconSize = this.IconSize;
            copy.IsDrawButtonBorder = this.IsDrawButtonBorder;
            copy.IsRounderRegion = this.IsRounderRegion;
            copy.IsShowShadow = this.IsShowShadow;
            copy.MainBackColor = this.MainBackColor;
            copy.OperBorderColor = this.OperBorderColor;
            copy.OperMapColor = this.OperMapColor;
            copy.OperRightGap = this.OperRightGap;
            copy.OperSelectColor = this.OperSelectColor;
            copy.OperSelectColorNormal = this.OperSelectColorNormal;
            copy.OperSelectMapColor = this.OperSelectMapColor;
            copy.OperSelectMapColorNormal = this.OperSelectMapColorNormal;
            copy.OperSize = this.OperSize;
            copy.OperTopGap = this.OperTopGap;
            copy.RounderRegionRadius = this.RounderRegionRadius;
            copy.TextColor = this.TextColor;
            copy.TextLocation = this.TextLocation;
            copy.TitleHeight = this.TitleHeight;
            // If SerializeFont or DeserializeFont throws, Copy throws too, and the partly filled
            // copy is never returned.
            copy.XmlTextFont = this.XmlTextFont;
            return copy;
        }


    }
}
