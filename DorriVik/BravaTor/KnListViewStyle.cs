/*
 * Holds the drawing settings for a list view with check boxes: frame, rounded corners, item size,
 * check box colors and radius, row, text and background colors, a font and a nested scroll bar
 * style. Every value lives in a private field whose initializer supplies the default, and each
 * public property reads or writes that field directly with no validation. For XML, each Color and
 * Font property is marked XmlIgnore and shadowed by an Xml-prefixed property that converts the
 * same field through KnXmlHelper. Code works with real Color and Font values while the serializer
 * sees strings and an XmlFont. Elements missing from a loaded document leave their fields at the
 * defaults.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// ListView样式
    /// </summary>
    [Serializable]
    public class KnListViewStyle
    {
        /// <summary>
        /// 是否有边框
        /// </summary>
        public bool IsFram
        {
            // Defaults to true; the setter only stores the value and raises no notification.
            get => isFram;
            set => isFram = value;
        }

        /// <summary>
        /// ListViewFrameColor
        /// </summary>
        [XmlIgnore]
        public Color ListViewFrameColor
        {
            // Defaults to an opaque gray of 122, 122, 122. XmlIgnore keeps the serializer off this
            // property, since XmlSerializer cannot round-trip a Color through its read-only
            // members, and XmlListViewFrameColor carries the value instead.
            get => listViewFrameColor;
            set => listViewFrameColor = value;
        }

        /// <summary>
        /// XmlListViewFrameColor
        /// </summary>
        [XmlElement("ListViewFrameColor")]
        public string XmlListViewFrameColor
        {
            // Converts the shared field to text on save and back on load under the element name
            // ListViewFrameColor. Setting either property changes the value both of them read.
            get => KnXmlHelper.SerializeColor(listViewFrameColor);
            // The field is assigned only after DeserializeColor returns, so if that call throws,
            // the previous frame color stays in place.
            set => listViewFrameColor = KnXmlHelper.DeserializeColor(value);
        } 

        /// <summary>
        /// 是否有圆角
        /// </summary>
        public bool IsFillet 
        { 
            // Defaults to false.
            get => isFillet; 
            set => isFillet = value;
        }

        /// <summary>
        /// ListView的宽度
        /// </summary>
        public int ListViewItemWidth
        {
            // Defaults to 15; the setter accepts any int, including zero or negative values,
            // without checking.
            get => listViewItemWidth;
            set => listViewItemWidth = value;
        }

        /// <summary>
        /// ListView的高度
        /// </summary>
        public int ListViewItemHeight
        {
            // Defaults to 20 and, like the width, is stored unchanged.
            get => listViewItemHeight;
            set => listViewItemHeight = value;
        }

        /// <summary>
        /// 复选框的框框颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckBoxFrameColor
        {
            // Defaults to the same gray, 122, 122, 122, as ListViewFrameColor, but it is a
            // separate field, so changing one does not move the other.
            get => checkBoxFrameColor;
            set => checkBoxFrameColor = value;
        }

        /// <summary>
        /// XML复选框的框框颜色
        /// </summary>
        [XmlElement("CheckBoxFrameColor")]
        public string XmlCheckBoxFrameColor
        {
            // Round-trips CheckBoxFrameColor through KnXmlHelper under the element name
            // CheckBoxFrameColor.
            get => KnXmlHelper.SerializeColor(checkBoxFrameColor);
            set => checkBoxFrameColor = KnXmlHelper.DeserializeColor(value);
        } 

        /// <summary>
        /// 复选框选中状态下的框框颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckBoxSelectFrameColor
        {
            // Defaults to pure blue, 0, 0, 255, the same as CheckBoxSelectBackGroundColor, so with
            // default settings a selected check box's frame and fill share one color.
            get => checkBoxSelectFrameColor;
            set => checkBoxSelectFrameColor = value;
        }

        /// <summary>
        /// XML复选框选中状态下的框框颜色
        /// </summary>
        [XmlElement("CheckBoxSelectFrameColor")]
        public string XmlCheckBoxSelectFrameColor
        {
            // The getter builds new text from the current field on every read, so it cannot drift
            // from CheckBoxSelectFrameColor.
            get => KnXmlHelper.SerializeColor(checkBoxSelectFrameColor);
            set => checkBoxSelectFrameColor = KnXmlHelper.DeserializeColor(value);
        } 

        /// <summary>
        /// 复选框的半径 默认12
        /// </summary>
        public int CheckBoxRadius
        {
            // Defaults to 12; it is stored as given, and nothing here relates it to
            // ListViewItemWidth or ListViewItemHeight.
            get => checkBoxRadius;
            set => checkBoxRadius = value;
        }

        /// <summary>
        /// 复选框左边的空格距离
        /// </summary>
        public int LeftMargin
        {
            // Defaults to 6 and, like the other sizes, is an unchecked int.
            get => leftMargin;
            set => leftMargin = value;
        }

        /// <summary>
        /// 行的背景色
        /// </summary>
        [XmlIgnore]
        public Color RowBackGroundColor 
        { 
            // Defaults to white, 255, 255, 255, the same value as ListViewBackGroundColor.
            get => rowBackGroundColor; 
            set => rowBackGroundColor = value;
        }

        /// <summary>
        /// XML行的背景色
        /// </summary>
        [XmlElement("RowBackGroundColor")]
        public string XmlRowBackGroundColor
        {
            // Serialized under RowBackGroundColor; the element name is fixed by the attribute
            // rather than taken from the property name.
            get => KnXmlHelper.SerializeColor(rowBackGroundColor);
            set => rowBackGroundColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 选择行的背景色
        /// </summary>
        [XmlIgnore]
        public Color SelectRowBackGroundColor 
        { 
            // Defaults to 188, 210, 238, which is also the default of CheckBoxBackGroundColor.
            get => selectRowBackGroundColor; 
            set => selectRowBackGroundColor = value;
        }

        /// <summary>
        /// XML选择行的背景色
        /// </summary>
        [XmlElement("SelectRowBackGroundColor")]
        public string XmlCheckRowBackGroundColor
        {
            // Although the property is named XmlCheckRowBackGroundColor, the attribute makes the
            // serializer read and write the element SelectRowBackGroundColor. XML files therefore
            // use that element name, and renaming the property would not change them.
            get => KnXmlHelper.SerializeColor(selectRowBackGroundColor);
            set => selectRowBackGroundColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 复选框的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckBoxBackGroundColor
        {
            // Defaults to 188, 210, 238.
            get => checkBoxBackGroundColor;
            set => checkBoxBackGroundColor = value;
        }

        /// <summary>
        /// XML复选框的背景颜色
        /// </summary>
        [XmlElement("CheckBoxBackGroundColor")]
        public string XmlCheckBoxBackGroundColor
        {
            // String form of CheckBoxBackGroundColor, stored under the element of the same name.
            get => KnXmlHelper.SerializeColor(checkBoxBackGroundColor);
            set => checkBoxBackGroundColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 复选框被选中的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color CheckBoxSelectBackGroundColor
        {
            // Defaults to 0, 0, 255.
            get => checkBoxSelectBackGroundColor;
            set => checkBoxSelectBackGroundColor = value;
        }

        /// <summary>
        /// XML复选框被选中的背景颜色
        /// </summary>
        [XmlElement("CheckBoxSelectBackGroundColor")]
        public string XmlCheckBoxSelectBackGroundColor
        {
            // String form of CheckBoxSelectBackGroundColor, sharing its field.
            get => KnXmlHelper.SerializeColor(checkBoxSelectBackGroundColor);
            set => checkBoxSelectBackGroundColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlIgnore]
        public Color FontColor 
        { 
            // Defaults to a dark gray of 51, 51, 51.
            get => fontColor; 
            set => fontColor = value;
        }

        /// <summary>
        /// XML字体颜色
        /// </summary>
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            // String form of FontColor under the element FontColor.
            get => KnXmlHelper.SerializeColor(fontColor);
            set => fontColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 选择的字体颜色
        /// </summary>
        [XmlIgnore]
        public Color SelectFontColor
        {
            // Defaults to 51, 153, 255.
            get => selectFontColor; 
            set => selectFontColor = value;
        }

        /// <summary>
        /// XML选择的字体颜色
        /// </summary>
        [XmlElement("SelectFontColor")]
        public string XmlSelectFontColor
        {
            // String form of SelectFontColor.
            get => KnXmlHelper.SerializeColor(selectFontColor);
            set => selectFontColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// ListView的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ListViewBackGroundColor 
        { 
            // Defaults to white and is separate from FrameColor, which also defaults to white.
            get => listViewBackGroundColor; 
            set => listViewBackGroundColor = value; 
        }

        /// <summary>
        /// XMLListView的背景颜色
        /// </summary>
        [XmlElement("ListViewBackGroundColor")]
        public string XmlListViewBackGroundColor
        {
            // String form of ListViewBackGroundColor.
            get => KnXmlHelper.SerializeColor(listViewBackGroundColor);
            set => listViewBackGroundColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlIgnore]
        public Color FrameColor
        {
            // Defaults to white, 255, 255, 255, unlike the gray of ListViewFrameColor.
            get => frameColor;
            set => frameColor = value;
        }

        /// <summary>
        /// XML边框颜色
        /// </summary>
        [XmlElement("FrameColor")]
        public string XmlFrameColor
        {
            // String form of FrameColor.
            get => KnXmlHelper.SerializeColor(frameColor);
            set => frameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // Returns the Font object held in the field, not a copy, so callers share that
            // instance. The default is built by KnFontHelper.GetFont when the style is
            // constructed.
            get => textFont;
            set => textFont = value;
        }

        /// <summary>
        /// XML字体
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            // On save, the serializer writes the XmlFont built by SerializeFont under the element
            // TextFont. On load, the setter replaces the stored Font with the one DeserializeFont
            // builds, so the earlier Font object is dropped from this style rather than changed.
            get => KnXmlHelper.SerializeFont(textFont);
            set => textFont = KnXmlHelper.DeserializeFont(value);
        }

        //IsFram 是否有边框
        private bool isFram = true;
        //ListView框框的颜色
        private Color listViewFrameColor = Color.FromArgb(122, 122 ,122);
        //圆角
        private bool isFillet = false;
        //ListView的宽度
        private int listViewItemWidth = 15;
        //ListView的高度
        private int listViewItemHeight = 20;

        //复选框边框颜色
        private Color checkBoxFrameColor = Color.FromArgb(122, 122, 122);
        //复选框选中状态下的边框颜色
        private Color checkBoxSelectFrameColor = Color.FromArgb(0, 0, 255);
        //圆角半径
        private int checkBoxRadius = 12;
        //左边的空格距离
        private int leftMargin = 6;
        //行背景色
        private Color rowBackGroundColor = Color.FromArgb(255, 255, 255);
        //选中的行的背景颜色
        private Color selectRowBackGroundColor = Color.FromArgb(188, 210, 238);
        //复选框的背景颜色
        private Color checkBoxBackGroundColor = Color.FromArgb(188, 210, 238);
        //复选框被选中的背景颜色
        private Color checkBoxSelectBackGroundColor = Color.FromArgb(0, 0, 255);

        //字体颜色
        private Color fontColor = Color.FromArgb(51, 51, 51);
        //选中字体颜色
        private Color selectFontColor = Color.FromArgb(51, 153, 255);
        //背景颜色
        private Color listViewBackGroundColor = Color.FromArgb(255, 255, 255);
        //边框颜色
        private Color frameColor = Color.FromArgb(255, 255, 255);
        //字体
        private Font textFont = KnFontHelper.GetFont("宋体", "12");
        //滚动条样式
        public KnScrollBarStyle KnScrollBarStyle = new KnScrollBarStyle();

    }
}
