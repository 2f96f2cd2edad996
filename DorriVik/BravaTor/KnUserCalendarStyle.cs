/*
 * Holds every size, colour and font setting for the custom calendar control, each with a default,
 * so drawing code can read them and the whole set can be saved to and loaded from XML. Each colour
 * and font sits in a private field behind two properties. One is a typed property marked XmlIgnore
 * for code to use. The other is an XmlElement twin that converts through KnXmlHelper for
 * XmlSerializer, so both edit the same stored value. Copy builds a fresh instance and transfers
 * every setting onto it.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 用户自定义日历控件的样式
    /// </summary>
    [Serializable]
    public class KnUserCalendarStyle
    {
        /// <summary>
        /// Pixel sizes are plain ints with no range check, so zero or negative values are stored as
        /// given. They carry no XmlIgnore, so XmlSerializer writes each one under its own property
        /// name.
        /// </summary>
        private int calendarWidth = 250;//日历的宽度
        /// <summary>
        /// 日历控件的宽度
        /// </summary>
        public int CalendarWidth
        {
            get { return calendarWidth; }
            set { calendarWidth = value; }
        }

        private int calendarHeight = 200;//日历的高度
        /// <summary>
        /// 日历控件的高度
        /// </summary>
        public int CalendarHeight
        {
            get { return calendarHeight; }
            set { calendarHeight = value; }
        }

        /// <summary>
        /// The default heights for title, week row and note strip (30, 20 and 25) add up to 75 of
        /// the default CalendarHeight of 200. Nothing in this class checks that these strips fit
        /// inside the total height.
        /// </summary>
        private int titleHeight = 30;//标题的高度
        /// <summary>
        /// 标题的高度
        /// </summary>
        public int TitleHeight
        {
            get { return titleHeight; }
            set { titleHeight = value; }
        }

        private int weekHeight = 20;//星期的高度
        /// <summary>
        /// 星期的高度
        /// </summary>
        public int WeekHeight
        {
            get { return weekHeight; }
            set { weekHeight = value; }
        }

        private int noteHeight = 25;//备忘录的高度
        /// <summary>
        /// 备忘录高度
        /// </summary>
        public int NoteHeight
        {
            get { return noteHeight; }
            set { noteHeight = value; }
        }

        /// <summary>
        /// Stored like the other sizes, with no check against CalendarWidth or the title height.
        /// </summary>
        private int buttonWidth = 15;//按钮宽度
        /// <summary>
        /// 按钮宽度
        /// </summary>
        public int ButtonWidth
        {
            get { return buttonWidth; }
            set { buttonWidth = value; }
        }

        /// <summary>
        /// FromArgb with three arguments gives an opaque colour (alpha 255). XmlIgnore keeps the
        /// typed property out of the XML, so only the string twin below is written and read.
        /// </summary>
        private Color calendarBackColor = Color.FromArgb(255, 255, 255);//日历的背景色
        [XmlIgnore]
        public Color CalendarBackColor
        {
            get { return calendarBackColor; }
            set { calendarBackColor = value; }
        }
        /// <summary>
        /// The getter formats the current field with SerializeColor on every read. The setter
        /// parses the text with DeserializeColor into the same field, so setting either
        /// CalendarBackColor or this property changes the one stored value.
        /// </summary>
        [XmlElement("CalendarBackColor")]
        public string XmlCalendarBackColor
        {
            get { return KnXmlHelper.SerializeColor(calendarBackColor); }
            set { calendarBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color calendarBorderColor = Color.FromArgb(187, 187, 187);//日历的边框色
        [XmlIgnore]
        public Color CalendarBorderColor
        {
            get { return calendarBorderColor; }
            set { calendarBorderColor = value; }
        }
        [XmlElement("CalendarBorderColor")]
        public string XmlCalendarBorderColor
        {
            get { return KnXmlHelper.SerializeColor(calendarBorderColor); }
            set { calendarBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color titleForeColor = Color.FromArgb(51, 51, 51);//标题的前景色
        [XmlIgnore]
        public Color TitleForeColor
        {
            get { return titleForeColor; }
            set { titleForeColor = value; }
        }
        [XmlElement("TitleForeColor")]
        public string XmlTitleForeColor
        {
            get { return KnXmlHelper.SerializeColor(titleForeColor); }
            set { titleForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default (57, 182, 247) is also used by todayForeColor, todayBorderColor and
        /// noteMouseForeColor. Each is its own field, so changing one leaves the others as they
        /// are.
        /// </summary>
        private Color titleMouseForeColor = Color.FromArgb(57, 182, 247);//标题鼠标悬停时的前景色
        [XmlIgnore]
        public Color TitleMouseForeColor
        {
            get { return titleMouseForeColor; }
            set { titleMouseForeColor = value; }
        }
        [XmlElement("TitleMouseForeColor")]
        public string XmlTitleMouseForeColor
        {
            get { return KnXmlHelper.SerializeColor(titleMouseForeColor); }
            set { titleMouseForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color weekForeColor = Color.FromArgb(51, 51, 51);//星期的前景色
        [XmlIgnore]
        public Color WeekForeColor
        {
            get { return weekForeColor; }
            set { weekForeColor = value; }
        }
        [XmlElement("WeekForeColor")]
        public string XmlWeekForeColor
        {
            get { return KnXmlHelper.SerializeColor(weekForeColor); }
            set { weekForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color dayForeColor = Color.FromArgb(0, 0, 0);//日期的前景色
        [XmlIgnore]
        public Color DayForeColor
        {
            get { return dayForeColor; }
            set { dayForeColor = value; }
        }
        /// <summary>
        /// The XML tag comes from the XmlElement attribute, so it is DayForeColor even though the
        /// property is named XmlCalendarForeColor. Renaming the property keeps saved files
        /// readable; changing the attribute string does not.
        /// </summary>
        [XmlElement("DayForeColor")]
        public string XmlCalendarForeColor
        {
            get { return KnXmlHelper.SerializeColor(dayForeColor); }
            set { dayForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        private Color noteForeColor = Color.FromArgb(0, 0, 0);//备忘录的前景色
        [XmlIgnore]
        public Color NoteForeColor
        {
            get { return noteForeColor; }
            set { noteForeColor = value; }
        }
        [XmlElement("NoteForeColor")]
        public string XmlNoteForeColor
        {
            get { return KnXmlHelper.SerializeColor(noteForeColor); }
            set { noteForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color noteMouseForeColor = Color.FromArgb(57, 182, 247);//备忘录鼠标悬停时的前景色
        [XmlIgnore]
        public Color NoteMouseForeColor
        {
            get { return noteMouseForeColor; }
            set { noteMouseForeColor = value; }
        }
        [XmlElement("NoteMouseForeColor")]
        public string XmlNoteMouseForeColor
        {
            get { return KnXmlHelper.SerializeColor(noteMouseForeColor); }
            set { noteMouseForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default today background (255, 255, 255) equals calendarBackColor, so out of the box
        /// today stands out only through todayForeColor and todayBorderColor.
        /// </summary>
        private Color todayBackColor = Color.FromArgb(255, 255, 255);//今天的背景色
        [XmlIgnore]
        public Color TodayBackColor
        {
            get { return todayBackColor; }
            set { todayBackColor = value; }
        }
        [XmlElement("TodayBackColor")]
        public string XmlTodayBackColor
        {
            get { return KnXmlHelper.SerializeColor(todayBackColor); }
            set { todayBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color todayForeColor = Color.FromArgb(57, 182, 247);//今天的前景色
        [XmlIgnore]
        public Color TodayForeColor
        {
            get { return todayForeColor; }
            set { todayForeColor = value; }
        }
        [XmlElement("TodayForeColor")]
        public string XmlTodayForeColor
        {
            get { return KnXmlHelper.SerializeColor(todayForeColor); }
            set { todayForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color todayBorderColor = Color.FromArgb(57, 182, 247);//今天的边框色
        [XmlIgnore]
        public Color TodayBorderColor
        {
            get { return todayBorderColor; }
            set { todayBorderColor = value; }
        }
        [XmlElement("TodayBorderColor")]
        public string XmlTodayBorderColor
        {
            get { return KnXmlHelper.SerializeColor(todayBorderColor); }
            set { todayBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color selectDayBackColor = Color.FromArgb(205, 232, 255);//选择日期时的背景色
        [XmlIgnore]
        public Color SelectDayBackColor
        {
            get { return selectDayBackColor; }
            set { selectDayBackColor = value; }
        }
        [XmlElement("SelectDayBackColor")]
        public string XmlSelectDayBackColor
        {
            get { return KnXmlHelper.SerializeColor(selectDayBackColor); }
            set { selectDayBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color selectDayForeColor = Color.FromArgb(0, 0, 0);//选择日期时的前景色
        [XmlIgnore]
        public Color SelectDayForeColor
        {
            get { return selectDayForeColor; }
            set { selectDayForeColor = value; }
        }
        [XmlElement("SelectDayForeColor")]
        public string XmlSelectDayForeColor
        {
            get { return KnXmlHelper.SerializeColor(selectDayForeColor); }
            set { selectDayForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The selected-day border default (51, 23, 0) differs from selectDayBackColor, while the
        /// hover border below defaults to the same value as the hover background.
        /// </summary>
        private Color selectDayBorderColor = Color.FromArgb(51, 23, 0);//选择日期时的边框色
        [XmlIgnore]
        public Color SelectDayBorderColor
        {
            get { return selectDayBorderColor; }
            set { selectDayBorderColor = value; }
        }
        [XmlElement("SelectDayBorderColor")]
        public string XmlSelectDayBorderColor
        {
            get { return KnXmlHelper.SerializeColor(selectDayBorderColor); }
            set { selectDayBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color mouseDayBackColor = Color.FromArgb(229, 243, 255);//鼠标悬停时的背景色
        [XmlIgnore]
        public Color MouseDayBackColor
        {
            get { return mouseDayBackColor; }
            set { mouseDayBackColor = value; }
        }
        [XmlElement("MouseDayBackColor")]
        public string XmlMouseDayBackColor
        {
            get { return KnXmlHelper.SerializeColor(mouseDayBackColor); }
            set { mouseDayBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color mouseDayForeColor = Color.FromArgb(51, 176, 247);//鼠标悬停时的前景色
        [XmlIgnore]
        public Color MouseDayForeColor
        {
            get { return mouseDayForeColor; }
            set { mouseDayForeColor = value; }
        }
        [XmlElement("MouseDayForeColor")]
        public string XmlMouseDayForeColor
        {
            get { return KnXmlHelper.SerializeColor(mouseDayForeColor); }
            set { mouseDayForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Defaults to (229, 243, 255), identical to mouseDayBackColor, so by default the hover
        /// border and the hover background have the same colour.
        /// </summary>
        private Color mouseDayBorderColor = Color.FromArgb(229, 243, 255);//鼠标悬停时的边框色
        [XmlIgnore]
        public Color MouseDayBorderColor
        {
            get { return mouseDayBorderColor; }
            set { mouseDayBorderColor = value; }
        }
        [XmlElement("MouseDayBorderColor")]
        public string XmlMouseDayBorderColor
        {
            get { return KnXmlHelper.SerializeColor(mouseDayBorderColor); }
            set { mouseDayBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// This is an instance field initialiser, so each new style asks KnFontHelper.GetFont for
        /// its own default. That includes the target built by Copy. The font is requested from a
        /// family name and a size passed as strings.
        /// </summary>
        private Font titleFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// 标题的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }
        /// <summary>
        /// XmlFont is the form of the font that XmlSerializer handles. The getter builds it from
        /// titleFont on every read, and the setter replaces titleFont with whatever DeserializeFont
        /// returns.
        /// </summary>
        [XmlElement("TitleFont")]
        public KnXmlHelper.XmlFont XmlTitleFont
        {
            get { return KnXmlHelper.SerializeFont(titleFont); }
            set { titleFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// The default button font uses size 9, while every other calendar font defaults to size
        /// 13.
        /// </summary>
        private Font titleButtonFont = KnFontHelper.GetFont(new string[] { "宋体", "9" });
        /// <summary>
        /// 标题的按钮的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font TitleButtonFont
        {
            get { return titleButtonFont; }
            set { titleButtonFont = value; }
        }
        [XmlElement("TitleButtonFont")]
        public KnXmlHelper.XmlFont XmlTitleButtonFont
        {
            get { return KnXmlHelper.SerializeFont(titleButtonFont); }
            set { titleButtonFont = KnXmlHelper.DeserializeFont(value); }
        }

        private Font weekFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// 星期的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font WeekFont
        {
            get { return weekFont; }
            set { weekFont = value; }
        }
        [XmlElement("WeekFont")]
        public KnXmlHelper.XmlFont XmlWeekFont
        {
            get { return KnXmlHelper.SerializeFont(weekFont); }
            set { weekFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// Unlike the other fonts, the XmlElement twin is declared before the typed DateFont
        /// property. Both still read and write dateFont.
        /// </summary>
        private Font dateFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// 日期的字体(不是用来设置获取字体的属性，这个是在读取XML配置时用的)
        /// </summary>
        [XmlElement("DateFont")]
        public KnXmlHelper.XmlFont XmlDateFont
        {
            get { return KnXmlHelper.SerializeFont(dateFont); }
            set { dateFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 日期的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font DateFont
        {
            get { return dateFont; }
            set { dateFont = value; }
        }

        private Font todayFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// 今天的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font TodayFont
        {
            get { return todayFont; }
            set { todayFont = value; }
        }
        [XmlElement("TodayFont")]
        public KnXmlHelper.XmlFont XmlTodayFont
        {
            get { return KnXmlHelper.SerializeFont(todayFont); }
            set { todayFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// Returns a new style that holds the same value in every setting. The target's own
        /// defaults, fonts included, are built first and then overwritten one by one.
        /// </summary>
        public KnUserCalendarStyle Copy()
        {
            KnUserCalendarStyle target = new KnUserCalendarStyle();
            target.ButtonWidth = this.ButtonWidth;
            // Color is a struct, so these assignments give the target independent values.
            target.CalendarBackColor = this.CalendarBackColor;
            target.CalendarBorderColor = this.CalendarBorderColor;
            target.CalendarHeight = this.CalendarHeight;
            target.CalendarWidth = this.CalendarWidth;
            target.DayForeColor = this.DayForeColor;
            target.MouseDayBackColor = this.MouseDayBackColor;
            target.MouseDayBorderColor = this.MouseDayBorderColor;
            target.MouseDayForeColor = this.MouseDayForeColor;
            target.NoteForeColor = this.NoteForeColor;
            target.NoteHeight = this.NoteHeight;
            target.NoteMouseForeColor = this.NoteMouseForeColor;
            target.SelectDayBackColor = this.SelectDayBackColor;
            target.SelectDayBorderColor = this.SelectDayBorderColor;
            target.SelectDayForeColor = this.SelectDayForeColor;
            target.TitleForeColor = this.TitleForeColor;
            target.TitleHeight = this.TitleHeight;
            target.TitleMouseForeColor = this.TitleMouseForeColor;
            target.TodayBackColor = this.TodayBackColor;
            target.TodayBorderColor = this.TodayBorderColor;
            target.TodayForeColor = this.TodayForeColor;
            target.WeekForeColor = this.WeekForeColor;
            target.WeekHeight = this.WeekHeight;
            // Fonts go through the Xml twins rather than the Font properties. Each line calls
            // SerializeFont on this instance and DeserializeFont on the target, so the target's
            // font is whatever that round trip returns instead of this instance's Font reference.
            target.XmlDateFont = this.XmlDateFont;
            target.XmlWeekFont = this.XmlWeekFont;
            target.XmlTodayFont = this.XmlTodayFont;
            target.XmlTitleFont = this.XmlTitleFont;
            target.XmlTitleButtonFont = this.XmlTitleButtonFont;
            return target;
        }
    }
}
