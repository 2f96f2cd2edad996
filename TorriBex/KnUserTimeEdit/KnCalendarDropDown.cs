/*
 * Provides a drop-down calendar that lets the user pick a day, month or year, drawn by hand on one
 * hosted panel. ShowDropDown hosts the panel, syncs the displayed year and month from DateValue,
 * builds the item layout for the current DateLevel through IniCalendarData and shows the drop-down
 * under the parent edit. The Paint handler renders the whole calendar through an off-screen
 * bitmap, while mouse and key handlers repaint only the regions whose hover or selection state
 * changed, using graphics created on the panel. Clicks, arrow keys, Enter, the wheel and the title
 * buttons move the selection, page the view or zoom between day, month and year views, and
 * selection changes are reported through OnSelectDate with a SelectDateType. The fields year,
 * month and date and the three item dictionaries are shared state: the dictionaries must be
 * rebuilt with IniCalendarData whenever the displayed period or level changes, before anything is
 * drawn.
 */
using DorriVik;
using DorriVik.BravaTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 日历
    /// </summary>
    public class KnCalendarDropDown : ToolStripDropDown
    {
        #region public

        /// <summary>
        /// 日历
        /// </summary>
        public KnCalendarDropDown()
        {
            // Creates the components container that Dispose later releases.
            this.InitializeComponent();

            // The panel sits one pixel inside the drop-down and is sized here from the default
            // style; ShowDropDown resizes it again from whatever style SetStyle stored.
            panelShow = new Panel();
            panelShow.Location = new Point(1, 1);
            panelShow.Size = new Size(style.CalendarWidth, style.CalendarHeight);

            // All calendar painting and mouse input in this class is driven by these panel
            // handlers, with keys handled by the ProcessCmdKey override.
            panelShow.Paint += new PaintEventHandler(panelShow_Paint);
            panelShow.MouseMove += new MouseEventHandler(panelShow_MouseMove);
            panelShow.MouseWheel += new MouseEventHandler(panelShow_MouseWheel);
            panelShow.LostFocus += new EventHandler(panelShow_LostFocus);
            panelShow.MouseDown += new MouseEventHandler(panelShow_MouseDown);
            panelShow.MouseLeave += new EventHandler(panelShow_MouseLeave);
        }

        /// <summary>
        /// 日历
        /// </summary>
        public KnCalendarDropDown(System.ComponentModel.IContainer container) : this()
        {
            // This overload creates the panel through the default constructor and registers with the container.
            container.Add(this);
        }

        /// <summary>
        /// 改变显示风格
        /// </summary>
        public void SetStyle(KnUserCalendarStyle style)
        {
            // Only stores the style. The panel size and back colors are applied in ShowDropDown,
            // while fonts and colors are read on each draw, so while the calendar is open the next
            // repaint uses the new colors but keeps the old panel size until the next showing.
            this.style = style;
        }

        /// <summary>
        /// 创建显示下拉列表
        /// </summary>
        public void ShowDropDown(KnDateEdit parent)
        {
            // Clears the host item from a previous showing so the panel ends up in exactly one
            // host item each time.
            this.Items.Clear();

            BackColor = style.CalendarBackColor;
            panelShow.BackColor = style.CalendarBackColor;
            panelShow.Size = new Size(style.CalendarWidth, style.CalendarHeight);

            // Zero margin and padding with AutoSize off keep the host from adding spacing around
            // the panel or resizing itself.
            ToolStripControlHost item = new ToolStripControlHost(panelShow);
            item.Margin = Padding.Empty;
            item.Padding = Padding.Empty;
            item.AutoSize = false;

            this.Padding = Padding.Empty;

            this.Items.Add(item);

            // Resets the displayed period to the selected date, discarding any month or year the
            // user paged to during an earlier showing.
            year = DateValue.Year;
            month = DateValue.Month;

            // Layout must be built before Show, because the first Paint reads the item
            // dictionaries and dayWidth.
            IniCalendarData();

            // Opens at the parent's left edge directly beneath it, at offset (0, parent.Height) in
            // the parent's coordinates.
            Show(parent, 0, parent.Height);
            // Focusing the panel routes keys into ProcessCmdKey and lets the panel's LostFocus
            // handler later restore AutoClose.
            panelShow.Focus();
        }

        /// <summary>
        /// 选择日期委托
        /// </summary>
        public delegate void SelectDate(DateTime date, SelectDateType type);

        /// <summary>
        /// 选择日期
        /// </summary>
        public event SelectDate OnSelectDate;

        /// <summary>
        /// 选择时间
        /// </summary>
        public DateTime DateValue
        {
            get
            {
                return date;
            }
            set
            {
                // Keeps the displayed year and month in step with the selected date; code that
                // assigns the date field directly must update year and month itself, as
                // OnSelectMonth and OnSelectYear do.
                date = value;
                year = date.Year;
                month = date.Month;
            }
        }

        /// <summary>
        /// 日历显示等级
        /// </summary>
        public ShowDateLevel DateLevel
        {
            get
            {
                return dateLevel;
            }
            set
            {
                // Changing the level neither rebuilds nor repaints; callers follow it with
                // IniCalendarData and DrawCalendar.
                dateLevel = value;
            }
        }

        #endregion

        #region private
        /// <summary>
        /// 显示样式
        /// </summary>
        private KnUserCalendarStyle style = new KnUserCalendarStyle();

        /// <summary>
        /// 选择的日期
        /// </summary>
        private DateTime date = DateTime.Now;

        /// <summary>
        /// 当前时间字典
        /// </summary>
        private Dictionary<int, KnDayItem> DayItems = new Dictionary<int, KnDayItem>();

        /// <summary>
        /// 当前时间字典
        /// </summary>
        private Dictionary<int, KnMonthItem> MonthItems = new Dictionary<int, KnMonthItem>();

        /// <summary>
        /// 当前时间字典
        /// </summary>
        private Dictionary<int, KnYearItem> YearItems = new Dictionary<int, KnYearItem>();

        /// <summary>
        /// 日期等级
        /// </summary>
        private ShowDateLevel dateLevel = ShowDateLevel.Day;

        /// <summary>
        /// 年
        /// </summary>
        private int year;

        /// <summary>
        /// 月
        /// </summary>
        private int month;

        /// <summary>
        /// 显示面板
        /// </summary>
        private Panel panelShow;

        /// <summary>
        /// 组件容器
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 绘制

        #region const

        /// <summary>
        /// 天数待绘宽度
        /// </summary>
        private int dayWidth = 0;

        /// <summary>
        /// 天数待绘高度
        /// </summary>
        private int dayHeight = 20;

        /// <summary>
        /// 左边距
        /// </summary>
        private int leftMagin = 5;

        #endregion

        #region 鼠标移动自动重绘标志位
        /// <summary>
        /// 鼠标是否在标题区
        /// </summary>
        private bool isMouseInTitle = false;

        /// <summary>
        /// 鼠标是否在左边按钮区
        /// </summary>
        private bool isMouseInLeftButton = false;

        /// <summary>
        /// 鼠标是否在右边按钮区
        /// </summary>
        private bool isMouseInRightButton = false;

        /// <summary>
        /// 鼠标是否在标注区
        /// </summary>
        private bool isMouseInNote = false;

        #endregion

        /// <summary>
        /// 根据时间变化初始化日历数据
        /// </summary>
        private void IniCalendarData()
        {
            // 计算天数相关尺寸
            dayWidth = (int)Math.Floor((float)(style.CalendarWidth - 2 * leftMagin) / 7);

            // The dayWidth just computed splits the width inside the two side margins into seven
            // columns, e.g. CalendarWidth 220 gives floor(210 / 7) = 30; the week header and the
            // note marker also use it, so it must be set before they draw. Only the dictionary for
            // the current level is rebuilt; the others keep their old layouts until their level is
            // shown.
            switch (DateLevel)
            {
                case ShowDateLevel.Day:
                    IniDayItems();
                    break;
                case ShowDateLevel.Month:
                    IniMonthItems();
                    break;
                case ShowDateLevel.Year:
                    IniYearItems();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化天数字典
        /// </summary>
        private void IniDayItems()
        {
            // Rebuilt from scratch because the number of days and their positions change with the
            // displayed year and month; entries are keyed by day number, 1 to days.
            DayItems.Clear();

            int days = DateTime.DaysInMonth(year, month);
            int dayHeightMagin = style.TitleHeight + style.WeekHeight;

            // Dates are built as year/month/day strings and parsed; dayBegin is the column of the
            // first of the month and shifts every row below it.
            string date = string.Format("{0}/{1}/", year, month);
            int dayBegin = KnTimeHelper.DayOfWeekToInt(DateTime.Parse(date + "1").DayOfWeek);

            for (int day = 1; day <= days; day++)
            {
                KnDayItem dayItem = new KnDayItem();

                dayItem.index = day - 1;
                dayItem.day = day;
                dayItem.dayOfWeek = DateTime.Parse(date + day.ToString()).DayOfWeek;
                // The column comes from the helper's weekday index; the row is (dayBegin + day -
                // 1) / 7 below the title and week bands. Example: if the first falls in column 3,
                // day 5 gives (3 + 4) / 7 = 1, so it sits in the second row, and with dayHeight 20
                // its top is TitleHeight + WeekHeight + 20.
                dayItem.rectangle = new Rectangle(KnTimeHelper.DayOfWeekToInt(dayItem.dayOfWeek) * dayWidth + leftMagin, dayHeightMagin + (dayBegin + day - 1) / 7 * dayHeight, dayWidth, dayHeight);
                // Both flags compare against the displayed year and month, so today and the
                // selected day are marked only while their own month is on screen; time of day is
                // ignored.
                dayItem.isToday = CheckIsSelectDay(day, DateTime.Now);
                dayItem.isSelected = CheckIsSelectDay(day, DateValue);

                DayItems.Add(day, dayItem);
            }
        }

        /// <summary>
        /// 初始化月份字典
        /// </summary>
        private void IniMonthItems()
        {
            MonthItems.Clear();

            int monthCount = 12;

            // Months form a four-column, three-row grid; width rounds down and height rounds up.
            // E.g. width 220 gives floor(210 / 4) = 52, and height 200 with title 30 and note 30
            // gives ceil(130 / 3) = 44.
            int monthWidth = (int)Math.Floor((float)(style.CalendarWidth - 2 * leftMagin) / 4); ;
            int monthHeight = (int)Math.Ceiling((float)(style.CalendarHeight - style.TitleHeight - style.NoteHeight - 10) / 3); ;

            for (int month = 1; month <= monthCount; month++)
            {
                KnMonthItem monthItem = new KnMonthItem();

                monthItem.index = month - 1;
                monthItem.month = month;
                // Index month - 1 fills rows left to right, so month 6 lands in column 1 of row 1;
                // the grid starts five pixels below the title.
                monthItem.rectangle = new Rectangle((month - 1) % 4 * monthWidth + leftMagin,
                                          (month - 1) / 4 * monthHeight + style.TitleHeight + 5,
                                          monthWidth, monthHeight);
                // Selection follows DateValue's month rather than the displayed year, so the same
                // month cell is marked whichever year is shown.
                monthItem.isSelected = month == DateValue.Month;

                MonthItems.Add(month, monthItem);
            }
        }

        /// <summary>
        /// 初始化年份字典
        /// </summary>
        private void IniYearItems()
        {
            YearItems.Clear();

            int yearCount = 12;

            int yearWidth = (int)Math.Floor((float)(style.CalendarWidth - 2 * leftMagin) / 4);
            int yearHeight = (int)Math.Ceiling((float)(style.CalendarHeight - style.TitleHeight - style.NoteHeight - 10) / 3); ;

            // The view shows a block of twelve years starting at a multiple of 12; e.g. 2023 -
            // 2023 % 12 = 2016, so 2016 to 2027 are shown.
            int yearCurrentBegin = DateValue.Year - DateValue.Year % 12;

            for (int i = 0; i < yearCount; i++)
            {
                KnYearItem yearItem = new KnYearItem();

                yearItem.index = i;
                yearItem.year = yearCurrentBegin + i;
                yearItem.rectangle = new Rectangle(i % 4 * yearWidth + leftMagin,
                                          i / 4 * yearHeight + style.TitleHeight + 5,
                                          yearWidth, yearHeight);
                yearItem.isSelected = yearCurrentBegin + i == DateValue.Year;

                // Keyed by position 0 to 11, which equals year % 12 for every year in the block;
                // OperateSelectYear finds cells by year % 12 on this basis.
                YearItems.Add(i, yearItem);
            }
        }

        /// <summary>
        /// 检查是否选择日期
        /// </summary>
        private bool CheckIsSelectDay(int day, DateTime compareTime)
        {
            // True only when the displayed year and month plus the given day match compareTime.
            if (year == compareTime.Year
                && month == compareTime.Month
                && day == compareTime.Day)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 绘制日历
        /// </summary>
        private void DrawCalendar(Graphics g)
        {
            // Skips drawing for a zero-sized panel, since a Bitmap cannot be created with a zero
            // width or height.
            if (panelShow.Width == 0 || panelShow.Height == 0)
            {
                return;
            }

            // 先绘制到缓存图片，再一次性输出
            Bitmap bitmap = new Bitmap(panelShow.Width, panelShow.Height);
            // All parts are drawn into the bitmap and copied in one DrawImage, so the separate
            // region clears never show on screen one by one.
            Graphics bufferGraphics = Graphics.FromImage(bitmap);

            bufferGraphics.Clear(style.CalendarBackColor);
            // Order matters: the border, title and buttons are drawn before the items and note,
            // because those later steps set clipping regions on the buffer graphics that stay in
            // force.
            DrawCalendarBorder(bufferGraphics);
            DrawCalendarTitle(bufferGraphics);
            DrawCalendarButton(bufferGraphics);
            DrawCalendarItems(bufferGraphics);
            DrawCalendarNote(bufferGraphics);

            // The buffer graphics and bitmap are released after the copy; the incoming g belongs
            // to the caller.
            g.DrawImage(bitmap, 0, 0);
            bufferGraphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// 绘制边框
        /// </summary>
        private void DrawCalendarBorder(Graphics g)
        {
            // Width - 1 and Height - 1 keep the one-pixel outline inside the panel.
            g.DrawRectangle(new Pen(style.CalendarBorderColor), 0, 0, panelShow.Width - 1, panelShow.Height - 1);
        }

        /// <summary>
        /// 绘制标题
        /// </summary>
        private void DrawCalendarTitle(Graphics g)
        {
            // Clears only the strip between the two buttons, so when hover redraws the title alone
            // the old text is erased without touching the arrows.
            g.FillRectangle(new SolidBrush(style.CalendarBackColor), style.ButtonWidth, 1, panelShow.Width - 2 * style.ButtonWidth, style.TitleHeight - 1);

            string title;
            if (DateLevel == ShowDateLevel.Day)
            {
                title = string.Format("{0}年{1}月", year, month);
            }
            else if (DateLevel == ShowDateLevel.Month)
            {
                title = string.Format("{0}年", year);
            }
            else
            {
                // Uses the same twelve-year block as IniYearItems, e.g. year 2023 shows
                // 2016年-2027年.
                int yearBegin = year - year % 12;
                int yearEnd = yearBegin + 12 - 1;
                title = string.Format("{0}年-{1}年", yearBegin, yearEnd);
            }

            Color foreColor = isMouseInTitle ? style.TitleMouseForeColor : style.TitleForeColor;
            // Centered horizontally in the panel; the vertical offset adds 2 before halving,
            // placing text about one pixel below exact center, a pattern repeated for every label
            // in this class.
            SizeF textSize = KnFontHelper.CalculateTextSize(g, title, style.TitleFont);

            g.DrawString(title, style.TitleFont, new SolidBrush(foreColor), (panelShow.Width - textSize.Width) / 2f, (style.TitleHeight - textSize.Height + 2f) / 2f);
        }

        /// <summary>
        /// 绘制左右按钮
        /// </summary>
        private void DrawCalendarButton(Graphics g)
        {
            // 左边按钮
            string text = "◀";
            Color foreColor = isMouseInLeftButton ? style.TitleMouseForeColor : style.TitleForeColor;
            SizeF textSize = KnFontHelper.CalculateTextSize(g, text, style.TitleButtonFont);
            // The left arrow is right-aligned against ButtonWidth and the right arrow starts at
            // Width - ButtonWidth, so both sit next to the title text area.
            g.DrawString(text, style.TitleButtonFont, new SolidBrush(foreColor), style.ButtonWidth - textSize.Width, (style.TitleHeight - textSize.Height + 2f) / 2f);

            // 右边按钮
            text = "▶";
            foreColor = isMouseInRightButton ? style.TitleMouseForeColor : style.TitleForeColor;
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TitleButtonFont);
            g.DrawString(text, style.TitleButtonFont, new SolidBrush(foreColor), (float)(panelShow.Width - style.ButtonWidth), (style.TitleHeight - textSize.Height + 2f) / 2f);
        }

        /// <summary>
        /// 绘制星期
        /// </summary>
        private void DrawCalendarWeek(Graphics g)
        {
            // Weekday headers exist only in day view; the month and year grids use this band for
            // their own cells.
            if (DateLevel != ShowDateLevel.Day) return;

            // Clips and clears the week band, then centers the seven labels in the same dayWidth
            // columns that IniDayItems uses, so the headers line up with the day cells.
            g.SetClip(new Rectangle(1, style.TitleHeight, panelShow.Width - 2, style.WeekHeight));
            g.Clear(style.CalendarBackColor);

            string week = "";
            SizeF textSize;

            for (int i = 0; i < 7; i++)
            {
                week = KnTimeHelper.IntToDayOfWeek(i);
                textSize = KnFontHelper.CalculateTextSize(g, week, style.WeekFont);
                g.DrawString(week, style.WeekFont, new SolidBrush(style.WeekForeColor),
                    leftMagin + i * dayWidth + (dayWidth - textSize.Width) / 2f,
                    style.TitleHeight + (style.WeekHeight - textSize.Height + 2f) / 2f);
            }
        }

        /// <summary>
        /// 绘制元素区域
        /// </summary>
        private void DrawCalendarItems(Graphics g)
        {
            // Clears everything between title and note, one pixel in from each side to keep the
            // border; each item later replaces this clip with its own.
            g.SetClip(new Rectangle(1, style.TitleHeight, panelShow.Width - 2, panelShow.Height - style.TitleHeight - style.NoteHeight));
            g.Clear(style.CalendarBackColor);

            switch (DateLevel)
            {
                case ShowDateLevel.Day:
                    DrawCalendarWeek(g);
                    DrawCalendarDays(g);
                    break;
                case ShowDateLevel.Month:
                    DrawCalendarMonths(g);
                    break;
                case ShowDateLevel.Year:
                    DrawCalendarYears(g);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 绘制所有天数
        /// </summary>
        private void DrawCalendarDays(Graphics g)
        {
            foreach (KeyValuePair<int, KnDayItem> p in DayItems)
            {
                DrawCalendarDay(g, p.Value);
            }
        }

        /// <summary>
        /// 绘制单天
        /// </summary>
        private void DrawCalendarDay(Graphics g, KnDayItem dayItem)
        {
            // Clipping to the cell lets g.Clear paint only this cell's background; the clip is
            // left set, so later drawing on the same Graphics must set its own clip.
            g.SetClip(dayItem.rectangle);

            Color backColor = style.CalendarBackColor;
            Color foreColor = style.DayForeColor;
            Color borderColor = style.DayForeColor;
            bool isNormal = true;

            // Priority is today, then selected, then hover; a day that is both today and selected
            // gets today's colors but still the dotted frame below.
            if (dayItem.isToday)
            {
                backColor = style.TodayBackColor;
                foreColor = style.TodayForeColor;
                borderColor = style.TodayBorderColor;
                isNormal = false;
            }
            else if (dayItem.isSelected)
            {
                backColor = style.SelectDayBackColor;
                foreColor = style.SelectDayForeColor;
                borderColor = style.SelectDayBorderColor;
                isNormal = false;
            }
            else if (dayItem.isMouseIn)
            {
                backColor = style.MouseDayBackColor;
                foreColor = style.MouseDayForeColor;
                borderColor = style.MouseDayBorderColor;
                isNormal = false;
            }

            g.Clear(backColor);

            SizeF textSize = KnFontHelper.CalculateTextSize(g, dayItem.day.ToString(), style.DateFont);
            g.DrawString(dayItem.day.ToString(), style.DateFont, new SolidBrush(foreColor),
                dayItem.rectangle.X + (dayItem.rectangle.Width - textSize.Width) / 2f,
                dayItem.rectangle.Y + (dayItem.rectangle.Height - textSize.Height + 2f) / 2f);

            // Normal cells get no frame; others get a rectangle inset by 2 pixels, e.g. a 30 by 20
            // cell gets a 25 by 15 frame at offset (2, 2), dotted only for the selected item.
            if (!isNormal)
            {
                Pen pen = new Pen(borderColor);
                if (dayItem.isSelected)
                {
                    pen.DashStyle = DashStyle.Dot;
                }
                g.DrawRectangle(pen, dayItem.rectangle.X + 2, dayItem.rectangle.Y + 2, dayItem.rectangle.Width - 5, dayItem.rectangle.Height - 5);
            }
        }

        /// <summary>
        /// 绘制所有月份
        /// </summary>
        private void DrawCalendarMonths(Graphics g)
        {
            foreach (KeyValuePair<int, KnMonthItem> p in MonthItems)
            {
                DrawCalendarMonth(g, p.Value);
            }
        }

        /// <summary>
        /// 绘制单个月份
        /// </summary>
        private void DrawCalendarMonth(Graphics g, KnMonthItem monthItem)
        {
            // Same scheme as DrawCalendarDay but without a today state, reusing the day colors and
            // DateFont.
            g.SetClip(monthItem.rectangle);

            Color backColor = style.CalendarBackColor;
            Color foreColor = style.DayForeColor;
            Color borderColor = style.DayForeColor;
            bool isNormal = true;

            if (monthItem.isSelected)
            {
                backColor = style.SelectDayBackColor;
                foreColor = style.SelectDayForeColor;
                borderColor = style.SelectDayBorderColor;
                isNormal = false;
            }
            else if (monthItem.isMouseIn)
            {
                backColor = style.MouseDayBackColor;
                foreColor = style.MouseDayForeColor;
                borderColor = style.MouseDayBorderColor;
                isNormal = false;
            }

            g.Clear(backColor);

            string text = monthItem.month.ToString() + "月";
            SizeF textSize = KnFontHelper.CalculateTextSize(g, text, style.DateFont);
            g.DrawString(text, style.DateFont, new SolidBrush(foreColor),
                monthItem.rectangle.X + (monthItem.rectangle.Width - textSize.Width) / 2f,
                monthItem.rectangle.Y + (monthItem.rectangle.Height - textSize.Height + 2f) / 2f);

            if (!isNormal)
            {
                Pen pen = new Pen(borderColor);
                if (monthItem.isSelected)
                {
                    pen.DashStyle = DashStyle.Dot;
                }
                g.DrawRectangle(pen, monthItem.rectangle.X + 2, monthItem.rectangle.Y + 2, monthItem.rectangle.Width - 5, monthItem.rectangle.Height - 5);
            }
        }

        /// <summary>
        /// 绘制所有年份
        /// </summary>
        private void DrawCalendarYears(Graphics g)
        {
            foreach (KeyValuePair<int, KnYearItem> p in YearItems)
            {
                DrawCalendarYear(g, p.Value);
            }
        }

        /// <summary>
        /// 绘制单个年份
        /// </summary>
        private void DrawCalendarYear(Graphics g, KnYearItem yearItem)
        {
            // Same scheme as DrawCalendarMonth, with the year number as the label.
            g.SetClip(yearItem.rectangle);

            Color backColor = style.CalendarBackColor;
            Color foreColor = style.DayForeColor;
            Color borderColor = style.DayForeColor;
            bool isNormal = true;

            if (yearItem.isSelected)
            {
                backColor = style.SelectDayBackColor;
                foreColor = style.SelectDayForeColor;
                borderColor = style.SelectDayBorderColor;
                isNormal = false;
            }
            else if (yearItem.isMouseIn)
            {
                backColor = style.MouseDayBackColor;
                foreColor = style.MouseDayForeColor;
                borderColor = style.MouseDayBorderColor;
                isNormal = false;
            }

            g.Clear(backColor);

            string text = yearItem.year.ToString() + "年";
            SizeF textSize = KnFontHelper.CalculateTextSize(g, text, style.DateFont);
            g.DrawString(text, style.DateFont, new SolidBrush(foreColor),
                yearItem.rectangle.X + (yearItem.rectangle.Width - textSize.Width) / 2f,
                yearItem.rectangle.Y + (yearItem.rectangle.Height - textSize.Height + 2f) / 2f);

            if (!isNormal)
            {
                Pen pen = new Pen(borderColor);
                if (yearItem.isSelected)
                {
                    pen.DashStyle = DashStyle.Dot;
                }
                g.DrawRectangle(pen, yearItem.rectangle.X + 2, yearItem.rectangle.Y + 2, yearItem.rectangle.Width - 5, yearItem.rectangle.Height - 5);
            }
        }

        /// <summary>
        /// 绘制标注
        /// </summary>
        private void DrawCalendarNote(Graphics g)
        {
            // The note band is the last NoteHeight pixels, one pixel in from the border on each
            // side.
            Rectangle noteRectangle = new Rectangle(1, panelShow.Height - style.NoteHeight, panelShow.Width - 2, style.NoteHeight - 1);
            g.SetClip(noteRectangle);

            // Today is formatted, then parsed back to get its weekday for the label; the shown
            // date has an unpadded month and a two-digit day.
            string today = DateTime.Now.ToString("yyyy-M-dd");
            string note = string.Format("今天：{0}/星期{1}", today, KnTimeHelper.DayOfWeekToString(DateTime.Parse(today).DayOfWeek));

            Color foreColor = isMouseInNote ? style.NoteMouseForeColor : style.NoteForeColor;
            SizeF textSize = KnFontHelper.CalculateTextSize(g, note, style.TodayFont);

            // The text is centered in the width left after reserving dayWidth + 5 pixels for a
            // marker box on its left. Example: width 220, dayWidth 30 and text width 120 put the
            // text at (220 - 120 - 35) / 2 + 35 = 67.5 and the box at 34.5, 26 pixels wide.
            g.DrawString(note, style.TodayFont, new SolidBrush(foreColor),
                (panelShow.Width - textSize.Width - 5f - dayWidth) / 2f + dayWidth + 5f,
                panelShow.Height - style.NoteHeight + (style.NoteHeight - textSize.Height + 2f) / 2f);

            // A dayWidth - 4 by dayHeight - 4 box in today's fore color, vertically centered in
            // the note band just left of the text.
            g.DrawRectangle(new Pen(style.TodayForeColor),
                (panelShow.Width - textSize.Width - 5f - dayWidth) / 2f + 2f,
                (float)(panelShow.Height - style.NoteHeight + (style.NoteHeight - dayHeight) / 2 + 2),
                (float)(dayWidth - 4),
                (float)(dayHeight - 4));
        }

        #endregion

        #region 控制事件
        /// <summary>
        /// 绘画控件
        /// </summary>
        private void panelShow_Paint(object sender, PaintEventArgs e)
        {
            // Full repaint on each Paint; hover and keyboard changes instead draw directly through
            // CreateGraphics outside this handler.
            DrawCalendar(e.Graphics);
        }

        /// <summary>
        /// 鼠标按键
        /// </summary>
        private void panelShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button selects or navigates.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            DealMouseDown(e.Location);
        }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        private void panelShow_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel down (negative Delta) pages forward and wheel up pages back, exactly as the
            // right and left title buttons do.
            OnPressButton(e.Delta < 0);
        }

        /// <summary>
        /// 移动鼠标
        /// </summary>
        private void panelShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Paints directly instead of invalidating; each region is redrawn only when its hover
            // flag flips, so ordinary movement within one region draws nothing.
            Graphics g = panelShow.CreateGraphics();

            // 检查是否鼠标进入左侧
            bool isMouseIn = e.Location.Y < style.TitleHeight && e.Location.X < style.ButtonWidth;
            // Left button zone: inside the title band with X below ButtonWidth.
            if (isMouseIn != isMouseInLeftButton)
            {
                isMouseInLeftButton = isMouseIn;
                DrawCalendarButton(g);
            }

            // 检查是否鼠标进入右侧
            isMouseIn = e.Location.Y < style.TitleHeight && e.Location.X > panelShow.Width - style.ButtonWidth;
            if (isMouseIn != isMouseInRightButton)
            {
                isMouseInRightButton = isMouseIn;
                DrawCalendarButton(g);
            }

            // 检查是否鼠标进入标题
            isMouseIn = e.Location.Y < style.TitleHeight && (e.Location.X > style.ButtonWidth
                && e.Location.X < panelShow.Width - style.ButtonWidth);
            // The title zone uses strict bounds, so the columns at exactly ButtonWidth and Width -
            // ButtonWidth belong to no zone, matching the click tests in DealMouseDown.
            if (isMouseIn != isMouseInTitle)
            {
                isMouseInTitle = isMouseIn;
                DrawCalendarTitle(g);
            }

            // 检查是否鼠标进入标注
            isMouseIn = e.Location.Y > panelShow.Height - style.NoteHeight;
            // The note zone covers Y strictly greater than Height - NoteHeight and is checked in
            // every view.
            if (isMouseIn != isMouseInNote)
            {
                isMouseInNote = isMouseIn;
                DrawCalendarNote(g);
            }

            isMouseIn = false;

            // Only the current level's items are tested; each item whose hover state changed is
            // redrawn, which is normally the cell just left and the cell just entered.
            switch (DateLevel)
            {
                case ShowDateLevel.Day:
                    foreach (KeyValuePair<int, KnDayItem> p in DayItems)
                    {
                        isMouseIn = p.Value.rectangle.Contains(e.Location);
                        if (p.Value.isMouseIn == isMouseIn) continue;

                        p.Value.isMouseIn = isMouseIn;
                        DrawCalendarDay(g, p.Value);
                    }
                    break;
                case ShowDateLevel.Month:
                    foreach (KeyValuePair<int, KnMonthItem> p in MonthItems)
                    {
                        isMouseIn = p.Value.rectangle.Contains(e.Location);
                        if (p.Value.isMouseIn == isMouseIn) continue;

                        p.Value.isMouseIn = isMouseIn;
                        DrawCalendarMonth(g, p.Value);
                    }
                    break;
                case ShowDateLevel.Year:
                    foreach (KeyValuePair<int, KnYearItem> p in YearItems)
                    {
                        isMouseIn = p.Value.rectangle.Contains(e.Location);
                        if (p.Value.isMouseIn == isMouseIn) continue;

                        p.Value.isMouseIn = isMouseIn;
                        DrawCalendarYear(g, p.Value);
                    }
                    break;
                default:
                    break;
            }

            g.Dispose();
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        private void panelShow_MouseLeave(object sender, EventArgs e)
        {
            // Only title and note hover are reset on leave; button and item hover flags stay as
            // they were until the next MouseMove over the panel.
            if (isMouseInTitle)
            {
                isMouseInTitle = false;
                DrawCalendarTitle(panelShow.CreateGraphics());
            }

            if (isMouseInNote)
            {
                isMouseInNote = false;
                DrawCalendarNote(panelShow.CreateGraphics());
            }
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //禁止自动关闭
            AutoClose = false;

            // Strips modifier bits so Shift or Ctrl with an arrow maps to the same move. AutoClose
            // is turned off above so the drop-down stays open while keys are handled; the panel's
            // LostFocus turns it back on.
            Keys key = keyData & Keys.KeyCode;

            // 映射按键和加减
            int add = KeysToOperateInt(key, dateLevel);

            // 如果按的是回车，则保存数据
            if (key == Keys.Enter)
            {
                // Enter commits at the current level and returns before any arrow handling.
                OnPressEnter();
                return false;
            }

            // 修改日期
            if (OperateSelectDate(add))
            {
                // Arrow moves return false after updating the selection; other keys, whose add is
                // 0, go on to the base ProcessCmdKey.
                return false;
            }
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 将按键转换为对应的加减整数
        /// </summary>
        private int KeysToOperateInt(Keys key, ShowDateLevel level)
        {
            // Up and down move one grid row, 7 in day view and 4 in the four-column month and year
            // grids; left and right move one cell; any other key returns 0, meaning no move.
            switch (key)
            {
                case Keys.Down:
                    return level == ShowDateLevel.Day ? 7 : 4;
                case Keys.Up:
                    return level == ShowDateLevel.Day ? -7 : -4;
                case Keys.Left:
                    return -1;
                case Keys.Right:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 丢失焦点
        /// </summary>
        private void panelShow_LostFocus(object sender, EventArgs e)
        {
            // Re-enables the automatic closing that ProcessCmdKey turned off, so a click elsewhere
            // can close the drop-down again.
            AutoClose = true;
        }

        /// <summary>
        /// 修改选择区域
        /// </summary>
        private bool OperateSelectDate(int add)
        {
            // Zero means the key was not an arrow; returning false lets ProcessCmdKey pass the key
            // on.
            if (add == 0) return false;

            switch (DateLevel)
            {
                case ShowDateLevel.Day:
                    OperateSelectDay(add);
                    break;
                case ShowDateLevel.Month:
                    OperateSelectMonth(add);
                    break;
                case ShowDateLevel.Year:
                    OperateSelectYear(add);
                    break;
                default:
                    break;
            }

            // True for every nonzero add, even when the level-specific method returns early.
            return true;
        }

        /// <summary>
        /// 直接修改选择日期
        /// </summary>
        private void OperateSelectDay(int addDays)
        {
            Graphics g = panelShow.CreateGraphics();

            int dayPrimitive = DateValue.Day;

            // AddDays crosses month and year boundaries itself, e.g. Jan 31 plus 1 gives Feb 1.
            DateTime newDate = DateValue.AddDays(addDays);

            // 如果日期变化超过月份修改，则涉及整体结构变更，重新绘制整体区域
            if (newDate.Month != month)
            {
                // Leaving the displayed month, e.g. Jan 31 plus 1 or Jan 3 minus 7, needs a new
                // layout, a full redraw and a report through OnSelectMonthChange, typed Year when
                // the year also changed.
                bool isChangeYear = newDate.Year != DateValue.Year;

                DateValue = newDate;
                IniCalendarData();
                DrawCalendar(g);

                OnSelectMonthChange(isChangeYear);
            }
            else
            {
                // Both keys are checked before the selection moves; day numbers index DayItems
                // directly.
                if (!DayItems.ContainsKey(dayPrimitive))
                {
                    return;
                }
                if (!DayItems.ContainsKey(newDate.Day))
                {
                    return;
                }

                // 修改新旧两天的选中，并重绘旧日期区域
                DayItems[dayPrimitive].isSelected = false;
                DayItems[newDate.Day].isSelected = true;

                // Assigned only after the old cell was marked through dayPrimitive, because
                // DateValue.Day below already names the new day.
                DateValue = newDate;

                DrawCalendarDay(g, DayItems[dayPrimitive]);
                DrawCalendarDay(g, DayItems[DateValue.Day]);

                SendSelectDate(DateValue, SelectDateType.Day);
            }
            g.Dispose();
        }

        /// <summary>
        /// 直接修改选择日期
        /// </summary>
        private void OperateSelectMonth(int addMonth)
        {
            Graphics g = panelShow.CreateGraphics();

            int monthPrimitive = DateValue.Month;

            // AddMonths clamps the day, e.g. Jan 31 plus one month becomes Feb 28 or 29.
            DateTime newDate = DateValue.AddMonths(addMonth);

            // 如果日期变化超过年份修改，则涉及整体结构变更，重新绘制整体区域
            if (newDate.Year != DateValue.Year)
            {
                // Crossing a year, e.g. November plus 4 giving March, rebuilds the grid for the
                // new year and reports the date typed Year.
                DateValue = newDate;
                year = DateValue.Year;
                month = DateValue.Month;

                IniCalendarData();
                DrawCalendar(g);

                SendSelectDate(DateValue, SelectDateType.Year);
            }
            else
            {
                // Within the same year only the old and new month cells swap selection and are
                // redrawn; MonthItems is keyed by month number.
                if (!MonthItems.ContainsKey(monthPrimitive))
                {
                    return;
                }
                if (!MonthItems.ContainsKey(newDate.Month))
                {
                    return;
                }

                // 修改新旧两月的选中，并重绘旧月份区域
                MonthItems[monthPrimitive].isSelected = false;
                MonthItems[newDate.Month].isSelected = true;

                DateValue = newDate;

                DrawCalendarMonth(g, MonthItems[monthPrimitive]);
                DrawCalendarMonth(g, MonthItems[DateValue.Month]);

                SendSelectDate(DateValue, SelectDateType.Month);
            }
            g.Dispose();
        }

        /// <summary>
        /// 直接修改选择日期
        /// </summary>
        private void OperateSelectYear(int addYear)
        {
            Graphics g = panelShow.CreateGraphics();

            int yearPrimitive = DateValue.Year;
            // Cells are keyed by year % 12, matching the positions IniYearItems assigned within
            // the twelve-year block.
            int yearTopPrimitive = yearPrimitive % 12;

            DateTime newDate = DateValue.AddYears(addYear);
            int yearTopNew = newDate.Year % 12;

            // The block is unchanged when year / 12 is unchanged. Example: 2023 plus 4 gives 2027,
            // both in block 168, so cells 7 and 11 swap; 2023 minus 8 gives 2015 in block 167, so
            // the grid is rebuilt for 2004 to 2015.
            if (newDate.Year / 12 != yearPrimitive / 12)
            {
                DateValue = newDate;
                year = DateValue.Year;
                month = DateValue.Month;

                IniCalendarData();
                DrawCalendar(g);

                SendSelectDate(DateValue, SelectDateType.Year);
            }
            else
            {
                if (!YearItems.ContainsKey(yearTopPrimitive))
                {
                    return;
                }
                if (!YearItems.ContainsKey(yearTopNew))
                {
                    return;
                }

                // 修改新旧两年的选中，并重绘旧年份区域
                YearItems[yearTopPrimitive].isSelected = false;
                YearItems[yearTopNew].isSelected = true;

                DateValue = newDate;

                DrawCalendarYear(g, YearItems[yearTopPrimitive]);
                DrawCalendarYear(g, YearItems[yearTopNew]);

                SendSelectDate(DateValue, SelectDateType.Year);
            }
            g.Dispose();
        }

        /// <summary>
        /// 按下回车键
        /// </summary>
        private void OnPressEnter()
        {
            // Enter commits whichever item is marked selected; if the current view marks none,
            // e.g. day view showing a month other than the selected date's, nothing happens.
            switch (DateLevel)
            {
                case ShowDateLevel.Day:
                    foreach (KeyValuePair<int, KnDayItem> dayItem in DayItems)
                    {
                        if (!dayItem.Value.isSelected) continue;

                        // The date is rebuilt from the displayed year and month with no time part,
                        // reported typed Year, and the drop-down closes.
                        DateTime newDate = System.Convert.ToDateTime(string.Format("{0}/{1}/{2}",year, month, dayItem.Value.day));
                        SendSelectDate(newDate, SelectDateType.Year);

                        // 关闭日期框
                        Close();
                        return;
                    }
                    break;
                case ShowDateLevel.Month:
                    foreach (KeyValuePair<int, KnMonthItem> monthItem in MonthItems)
                    {
                        if (!monthItem.Value.isSelected) continue;

                        // 确定选中的月份
                        OnSelectMonth(monthItem.Value.month, SelectDateType.Month);
                        // In month view Enter commits the month, with the day clamped, then steps
                        // down to day view and repaints at once.
                        DateLevel = ShowDateLevel.Day;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                        return;
                    }
                    break;
                case ShowDateLevel.Year:
                    foreach (KeyValuePair<int, KnYearItem> yearItem in YearItems)
                    {
                        if (!yearItem.Value.isSelected) continue;

                        // 确定选中的年份
                        OnSelectYear(yearItem.Value.year, SelectDateType.Year);
                        // In year view Enter commits the year, with the day clamped, then steps
                        // down to month view and repaints.
                        DateLevel = ShowDateLevel.Month;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                        return;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 月份修改事件
        /// </summary>
        private void OnSelectMonthChange(bool yearChange)
        {
            // Called after a rebuild, when IniDayItems has already marked the new date's cell; the
            // report carries that date without its time.
            foreach (KeyValuePair<int, KnDayItem> dayItem in DayItems)
            {
                if (!dayItem.Value.isSelected) continue;

                DateTime newDate = System.Convert.ToDateTime(string.Format("{0}/{1}/{2}", year, month, dayItem.Value.day));
                SendSelectDate(newDate, yearChange ? SelectDateType.Year : SelectDateType.Month);
                return;
            }
        }

        /// <summary>
        /// 选择今天
        /// </summary>
        private void OnSelectToday()
        {
            // Reports the current date and time, then closes.
            SendSelectDate(DateTime.Now, SelectDateType.Year);

            // 关闭日期框
            Close();
        }

        /// <summary>
        /// 选择日期
        /// </summary>
        private void OnSelectDay(KnDayItem dayItem, SelectDateType type)
        {
            OnSelectDay(dayItem.day, type);
        }

        /// <summary>
        /// 选择日期
        /// </summary>
        private void OnSelectDay(int day, SelectDateType type)
        {
            // Keeps the time of day of the current date while replacing year, month and day; the
            // field is assigned directly because year and month already match.
            DateTime newDate = System.Convert.ToDateTime(string.Format("{0}/{1}/{2} {3}:{4}:{5}",year, month, day,
                date.Hour, date.Minute, date.Second));
            date = newDate;
            SendSelectDate(newDate, type);
        }

        /// <summary>
        /// 选择月份
        /// </summary>
        private void OnSelectMonth(KnMonthItem monthItem, SelectDateType type)
        {
            OnSelectMonth(monthItem.month, type);
        }

        /// <summary>
        /// 选择月份
        /// </summary>
        private void OnSelectMonth(int month, SelectDateType type)
        {
            this.month = month;
            // this.month is set first and the day is clamped to the new month, e.g. Jan 31 moving
            // to February 2023 becomes Feb 28, so the built string names a real date.
            int day = Math.Min(DateValue.Day, DateTime.DaysInMonth(year, month));
            DateTime newDate = System.Convert.ToDateTime(string.Format("{0}/{1}/{2} {3}:{4}:{5}", year, month, day,
                date.Hour, date.Minute, date.Second));
            date = newDate;
            SendSelectDate(newDate, type);
        }

        /// <summary>
        /// 选择年份
        /// </summary>
        private void OnSelectYear(KnYearItem yearItem, SelectDateType type)
        {
            OnSelectYear(yearItem.year, type);
        }

        /// <summary>
        /// 选择年份
        /// </summary>
        private void OnSelectYear(int year, SelectDateType type)
        {
            this.year = year;
            // Clamps for a year where the current month is shorter, e.g. Feb 29 2024 moved to 2023
            // becomes Feb 28.
            int day = Math.Min(DateValue.Day, DateTime.DaysInMonth(year, month));
            DateTime newDate = System.Convert.ToDateTime(string.Format("{0}/{1}/{2} {3}:{4}:{5}", year, month, day,
                date.Hour, date.Minute, date.Second));
            date = newDate;
            SendSelectDate(newDate, type);
        }
        #endregion

        #region 鼠标点击事件处理

        /// <summary>
        /// 鼠标按键事件
        /// </summary>
        private void DealMouseDown(Point point)
        {
            //  在标题区域中
            if (point.Y < style.TitleHeight)
            {
                //  在标题文本处
                if (point.X > style.ButtonWidth
                    && point.X < panelShow.Width - style.ButtonWidth)
                {
                    // Clicking the title text zooms out one level, day to month and month to year;
                    // in year view the click does nothing.
                    if (DateLevel == ShowDateLevel.Day)
                    {
                        DateLevel = ShowDateLevel.Month;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                    }
                    else if (DateLevel == ShowDateLevel.Month)
                    {
                        DateLevel = ShowDateLevel.Year;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                    }
                    else
                    {
                        return;
                    }
                    return;
                }

                // 在左边按钮区域
                if (point.X < style.ButtonWidth)
                {
                    // The left arrow pages back and the right arrow pages forward.
                    OnPressButton(false);
                    return;
                }

                // 在右边按钮区域
                if (point.X > panelShow.Width - style.ButtonWidth)
                {
                    OnPressButton(true);
                    return;
                }

                // Clicks in the title band outside all three zones are ignored.
                return;
            }

            // 如果在标注中
            if (point.Y > panelShow.Height - style.NoteHeight)
            {
                // 如果在标注区域内，则选择今天
                OnSelectToday();
                // Any click in the note band selects today and closes, whatever the view.
                return;
            }

            // 只允许在日期区域点击
            if (point.Y <= style.TitleHeight + style.WeekHeight
                || point.Y >= panelShow.Height - style.NoteHeight)
            {
                // 空白处无动作，直观一些
                return;
            }

            // Clicks with Y at or above TitleHeight + WeekHeight's line are rejected in every
            // view, so in month and year views, whose cells begin five pixels below the title, the
            // top of the first row does not respond when WeekHeight exceeds five.
            MouseDownInItems(point);
        }

        /// <summary>
        /// 点击按键
        /// </summary>
        private void OnPressButton(bool isAdd)
        {
            int add = 0;
            Graphics g = panelShow.CreateGraphics();

            // The paging step depends on the view: one month in day view, one year in month view,
            // twelve years (one block) in year view. AddMonths and AddYears clamp the day, e.g.
            // Mar 31 back one month gives Feb 28 or 29.
            switch (dateLevel)
            {
                case ShowDateLevel.Day:
                    add = isAdd ? 1 : -1;

                    // 月份加减
                    DateValue = DateValue.AddMonths(add);
                    // Assigning DateValue moved year and month, so the layout is rebuilt and fully
                    // redrawn.
                    IniCalendarData();
                    DrawCalendar(g);
                    break;
                case ShowDateLevel.Month:
                    add = isAdd ? 1 : -1;

                    // 年显示加减
                    DateValue = DateValue.AddYears(add);
                    IniCalendarData();
                    DrawCalendar(g);
                    break;
                case ShowDateLevel.Year:
                    add = isAdd ? 12 : -12;

                    // 年显示加减
                    DateValue = DateValue.AddYears(add);
                    IniCalendarData();
                    DrawCalendar(g);
                    break;
            }

            g.Dispose();

            // The paged date is reported typed Year in every view, after the graphics are
            // released.
            SendSelectDate(DateValue, SelectDateType.Year);
        }

        /// <summary>
        /// 在元素中的鼠标相关点击事件
        /// </summary>
        private void MouseDownInItems(Point point)
        {
            // Tests the items of the current view in dictionary order; the first whose Contains
            // accepts the point wins. A day click commits and closes, while month and year clicks
            // commit and step down one level.
            switch (dateLevel)
            {
                case ShowDateLevel.Day:
                    foreach (KeyValuePair<int, KnDayItem> p in DayItems)
                    {
                        if (!p.Value.Contains(point)) continue;

                        // Day clicks keep the time of day and report typed Day before closing.
                        OnSelectDay(p.Value, SelectDateType.Day);

                        // 关闭日期框
                        Close();
                        return;
                    }
                    break;
                case ShowDateLevel.Month:
                    foreach (KeyValuePair<int, KnMonthItem> p in MonthItems)
                    {
                        if (!p.Value.Contains(point)) continue;

                        // 确定选中的月份
                        OnSelectMonth(p.Value.month, SelectDateType.Month);
                        DateLevel = ShowDateLevel.Day;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                        return;
                    }
                    break;
                case ShowDateLevel.Year:
                    foreach (KeyValuePair<int, KnYearItem> p in YearItems)
                    {
                        if (!p.Value.Contains(point)) continue;

                        // 确定选中的年份
                        OnSelectYear(p.Value.year, SelectDateType.Year);
                        DateLevel = ShowDateLevel.Month;
                        IniCalendarData();
                        using (Graphics g = panelShow.CreateGraphics()) DrawCalendar(g);
                        return;
                    }
                    break;
            }
        }
        #endregion

        #region 相关动作

        /// <summary>
        /// 发送修改日期事件
        /// </summary>
        /// <param name="date">实际时间</param>
        /// <param name="type">选择类型</param>
        private void SendSelectDate(DateTime date, SelectDateType type)
        {
            // Reporting is skipped when nothing subscribes to OnSelectDate.
            if (OnSelectDate == null)
            {
                return;
            }
            OnSelectDate(date, type);
        }

        #endregion

        #region 组件

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container from InitializeComponent only on explicit
            // disposal, then lets the base drop-down dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
