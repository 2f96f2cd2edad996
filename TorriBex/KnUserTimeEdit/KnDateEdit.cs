/*
 * Shows an editable date and time as a WinForms control that paints its own rounded border and
 * right-hand button strip, while a DateTimeEdit object lays out, selects, edits and draws the six
 * fields: year, month, day, hour, minute and second. On Load the control computes the strip
 * position and the field layout, draws once, and only then attaches its size, paint, mouse, key
 * and focus handlers. A click right of imageLocationX either steps the active field (up/down mode)
 * or opens a calendar drop-down; a click elsewhere changes which field is selected. Year and month
 * changes clamp the day and raise OnDayAmountChanged, which the control answers by redrawing the
 * day. Wherever layout can change, the order SetArea, DrawBorder, IniDraw is kept, because the
 * border bitmap covers the whole client area and the fields must be painted on top of it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using System.Drawing.Text;

namespace TorriBex.KnUserTimeEdit
{
    public partial class KnDateEdit : UserControl
    {
        #region 属性

        /// <summary>
        /// 获得或设置日期控件显示日期
        /// </summary>
        [Description("获得或设置日期控件显示日期"), Category("外观")]
        public DateTime TimeValue
        {
            // Reads the value back by parsing the field text; see Data, which falls back to
            // DateTime.Now when that text does not parse.
            get { return dateTimeEdit.Data; }
            // Only writes the six field values; no repaint is requested here, so callers such as
            // calendar_OnSelectDate redraw the affected fields themselves.
            set { dateTimeEdit.Data = value; }
        }

        /// <summary>
        /// 获得或设置日期控件显示的日期字符串
        /// </summary>
        [Browsable(false)]
        public string ValueString
        {
            // Fields are joined unpadded as year/month/day hour:minute:second, whatever Format is
            // showing.
            get { return dateTimeEdit.GetDateTimeString(); }
        }

        /// <summary>
        /// 获得或设置日期控件显示文本的格式
        /// </summary>
        [Description("获得或设置日期控件显示文本的格式"), Category("外观"),
        DefaultValue(DateTimeEditFormat.DateTime)]
        public DateTimeEditFormat DateTimeFormat
        {
            get { return dateTimeEdit.Format; }
            set
            {
                // Setting Format also resets the fallback target for stepping and typing to Hour
                // (Time) or Day (other formats).
                dateTimeEdit.Format = value;
                // Field positions depend on Format, so the layout is recomputed and the whole
                // control repainted at once, using a temporary Graphics that is disposed
                // afterwards.
                Graphics g = this.CreateGraphics();
                dateTimeEdit.SetArea(g);
                DrawBorder(g);
                dateTimeEdit.IniDraw(g);
                g.Dispose();
            }
        }

        /// <summary>
        /// 获得或设置日期控件是否显示上下操作按钮
        /// </summary>
        [Description("获得或设置日期控件是否显示上下操作按钮"), Category("外观"),
        DefaultValue(true)]
        public bool ShowUpDown
        {
            set
            {
                // Only stores the flag; the strip switches between arrows and calendar button on
                // the next paint, and MouseDown reads the flag on every click.
                showUpDown = value;
            }
            get
            {
                return showUpDown;
            }
        }

        /// <summary>
        /// 获得或设置边框颜色
        /// </summary>
        [Description("获得或设置边框颜色"), Category("外观"),]
        public Color BorderColor
        {
            set
            {
                // Kept in the style object rather than in the base control; DrawBorder uses it for
                // both the outer outline and the strip outline.
                style.BorderColor = value;
            }
            get
            {
                return style.BorderColor;
            }
        }
        /// <summary>
        /// 获得或设置日期控件显示文本的字体
        /// </summary>
        public override System.Drawing.Font Font
        {
            set
            {
                // The font lives in this control's style; dateTimeEdit measures with its own style
                // object, which is the same one only after SetStyle has been called.
                style.TextFont = value;
                // Remeasures the field widths and positions; nothing is redrawn here.
                dateTimeEdit.SetArea(this.CreateGraphics());
            }
            get
            {
                return style.TextFont;
            }
        }

        /// <summary>
        /// 获得或设置日期控件显示文本的背景颜色
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            set
            {
                // The base BackColor is never set; DrawBorder reads this override to clear the
                // bitmap and fill the rounded body.
                style.TextBackColor = value;
            }
            get
            {
                return style.TextBackColor;
            }
        }

        /// <summary>
        /// 获得或设置日期控件显示文本的颜色
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            set
            {
                style.TextForeColor = value;
            }
            get
            {
                return style.TextForeColor;
            }
        }
        #endregion

        /// <summary>
        /// Holds the field values, layout and selection state, and draws the text over the border
        /// bitmap.
        /// </summary>
        private DateTimeEdit dateTimeEdit = new DateTimeEdit();

        /// <summary>
        /// Opened only when ShowUpDown is false; its OnSelectDate event is attached in Load.
        /// </summary>
        private KnCalendarDropDown calendar = new KnCalendarDropDown();

        /// <summary>
        /// 样式
        /// </summary>
        private KnUserTimeEditStyle style = new KnUserTimeEditStyle();

        /// <summary>
        /// 上下操作按钮区域
        /// </summary>
        private int imageLocationX = 0;

        /// <summary>
        /// Hover flags that pick ImageSelectForeColor or ImageForeColor when the matching button is
        /// drawn.
        /// </summary>
        private bool isMouseInUpButton = false;

        private bool isMouseInDownButton = false;

        private bool isMouseInCalendar = false;

        /// <summary>
        /// Decides both how the strip is drawn and what a click on it does.
        /// </summary>
        private bool showUpDown = true;

        public KnDateEdit()
        {
            // Only designer setup runs here; layout and event wiring wait for Load, when Width and
            // Height are final.
            InitializeComponent();
        }

        #region 自定义函数
        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnUserTimeEditStyle style)
        {
            // Replaces the style, passes its calendar part to the drop-down, moves the strip to
            // the right edge, and hands the style to dateTimeEdit before relayout and repaint.
            this.style = style;
            calendar.SetStyle(style.calendarStyle);
            imageLocationX = this.Width - style.ImageWidth;
            dateTimeEdit.SetStyle(style);

            // SetArea must run before IniDraw so the fields are drawn at positions measured with
            // the new font.
            Graphics g = this.CreateGraphics();
            dateTimeEdit.SetArea(g);
            DrawBorder(g);
            dateTimeEdit.IniDraw(g);
            g.Dispose();
        }

        /// <summary>
        /// 上/下/日期选择操作区域被单击时
        /// </summary>
        /// <param name="g"></param>
        /// <param name="position"></param>
        private void ClickOperateArea(Graphics g, Point position)
        {
            // Up/down mode: the field that is selected, or the last one selected, is stepped up
            // when the click lands in the top half and down in the bottom half.
            if (ShowUpDown)
            {
                string operateItem = dateTimeEdit.GetSelectItem();
                // With Height 38, Height / 2 is 19, so Y values 0 to 18 add and 19 or more
                // subtract.
                bool isAddData = position.Y < this.Height / 2;

                dateTimeEdit.OperateItem(g, operateItem, isAddData);
            }
            else
            {
                // The year is validated and redrawn before Data is read, so the calendar opens on
                // a checked value at day level, anchored to this control.
                dateTimeEdit.CheckDate(g);
                calendar.DateValue = dateTimeEdit.Data;
                calendar.DateLevel = ShowDateLevel.Day;
                calendar.ShowDropDown(this);
            }
        }

        /// <summary>
        /// 绘制边框
        /// </summary>
        /// <param name="g"></param>
        private void DrawBorder(System.Drawing.Graphics g)
        {
            // A Bitmap cannot be created with a zero width or height, so a collapsed control draws
            // nothing.
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            //创建图片
            System.Drawing.Bitmap bitmap = new Bitmap(this.Width, this.Height);
            // Everything is composed on an off-screen bitmap and copied in a single DrawImage, so
            // the target receives the finished frame.
            System.Drawing.Graphics g2 = Graphics.FromImage(bitmap);
            g2.SmoothingMode = SmoothingMode.AntiAlias;
            g2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g2.CompositingQuality = CompositingQuality.HighQuality;
            g2.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g2.Clear(BackColor);
            // The outline is inset by one pixel so its right and bottom edges stay inside the
            // client area; the corners are rounded with radius 2.
            PointF[] points = KNDrawLibrary.GetRoundedRectangle(new Rectangle(0, 0, this.Width - 1, this.Height - 1), 2);
            using (SolidBrush backBrush = new SolidBrush(BackColor))
            {
                g2.FillPolygon(backBrush, points);
            }
            Pen p = new Pen(style.BorderColor);
            g2.DrawLines(p, points);

            //绘制上下操作按钮背景
            RectangleF rect = new RectangleF(imageLocationX, 0, style.ImageWidth - 1, this.Height - 1);
            // The strip outline is square on the left and has 2-pixel cut corners on the right,
            // matching the rounded outer border.
            PointF[] upDownBorderButtonPoints = GetPoints("Border", rect, true);
            using (SolidBrush imageBackBrush = new SolidBrush(style.ImageBackColor))
            {
                g2.FillPolygon(imageBackBrush, upDownBorderButtonPoints);
            }
            g2.DrawLines(p, upDownBorderButtonPoints);

            // Up/down mode draws two arrows split by a line at mid-height; otherwise a single
            // calendar arrow is drawn.
            if (showUpDown == true)
            {
                DrawUpButton(g2);
                DrawDownButton(g2);

                //绘制操作按钮与显示文本的分隔线
                g2.DrawLine(p, imageLocationX, this.Height / 2f, this.Width, this.Height / 2f);
            }
            else
            {
                //绘制日期选择操作按钮
                DrawCalendarButton(g2);
            }

            // The bitmap is copied at the origin; the pen, bitmap graphics and bitmap are then
            // disposed.
            g.DrawImage(bitmap, 0, 0);
            p.Dispose();
            g2.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// 绘制上按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawUpButton(Graphics g)
        {
            // Quality settings are set again because the mouse handlers call this with a fresh
            // CreateGraphics rather than the bitmap graphics.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            RectangleF rect = new RectangleF(imageLocationX, 0, style.ImageWidth - 1, this.Height - 1);
            // The colour follows the hover flag; the polygon is the upper triangle from GetPoints.
            Color color = isMouseInUpButton ? style.ImageSelectForeColor : style.ImageForeColor;
            g.FillPolygon(new SolidBrush(color), GetPoints("upDownButton", rect, true));
        }

        /// <summary>
        /// 绘制下按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawDownButton(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            RectangleF rect = new RectangleF(imageLocationX, 0, style.ImageWidth - 1, this.Height - 1);
            // Same as the up button, but GetPoints is asked for the lower triangle (up = false).
            Color color = isMouseInDownButton ? style.ImageSelectForeColor : style.ImageForeColor;
            g.FillPolygon(new SolidBrush(color), GetPoints("upDownButton", rect, false));
        }

        /// <summary>
        /// 绘制日期选择操作按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawCalendarButton(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            RectangleF rect = new RectangleF(imageLocationX, 0, style.ImageWidth - 1, this.Height - 1);
            // One downward triangle centred in the strip, highlighted while the pointer is over
            // the strip.
            Color color = isMouseInCalendar ? style.ImageSelectForeColor : style.ImageForeColor;
            g.FillPolygon(new SolidBrush(color), GetPoints("CalendarButton", rect, true));
        }

        /// <summary>
        /// 获取三角型
        /// 点0：尖端。点1：左底端。点2：右底端。
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rectangle"></param>
        /// <param name="up"></param>
        /// <returns></returns>
        public PointF[] GetPoints(string type, RectangleF rectangle, bool up)
        {
            // Selects the shape by name; an unknown name returns null, and FillPolygon would then
            // fail.
            switch (type)
            {
                case "Border":
                    // Seven points with the first repeated at the end, so DrawLines closes the
                    // outline; the two right corners are cut by 2 pixels.
                    int cutting = 2;
                    return new PointF[]{
                        new PointF(rectangle.X, rectangle.Y),
                        new PointF(rectangle.X, rectangle.Y + rectangle.Height),
                        new PointF(rectangle.X+rectangle.Width - cutting, rectangle.Y + rectangle.Height),
                        new PointF(rectangle.X+rectangle.Width, rectangle.Y + rectangle.Height - cutting),
                        new PointF(rectangle.X+rectangle.Width, rectangle.Y + cutting),
                        new PointF(rectangle.X+rectangle.Width - cutting, rectangle.Y),
                        new PointF(rectangle.X, rectangle.Y),
                    };
                case "upDownButton":
                    // Y values are absolute rather than offset by rectangle.Y; every caller passes
                    // Y 0. Example with ImageWidth 20 and Height 38 (rectangle height 37): side
                    // offset (20-8)/2 = 6.
                    float upValue = 3;
                    float upDownButtonWidth = 8;
                    float upDownSideOffset = (style.ImageWidth - upDownButtonWidth) / 2;

                    if (up)
                    {
                        // Up arrow: tip at y 3, base at 37/2-3 = 15.5, tip x at rectangle.X + 19/2
                        // = X + 9.5.
                        return new PointF[]{
                        new PointF(rectangle.X+rectangle.Width / 2, upValue),
                        new PointF(rectangle.X + upDownSideOffset, rectangle.Height / 2-upValue),
                        new PointF(rectangle.X+rectangle.Width - upDownSideOffset, rectangle.Height / 2 - upValue),
                        };
                    }
                    else
                    {
                        // Down arrow: tip at 37-3 = 34, base at 18.5+3 = 21.5, so the two arrows
                        // are separated by the middle line.
                        return new PointF[]{
                        new PointF(imageLocationX+rectangle.Width / 2, rectangle.Height - upValue),
                        new PointF(rectangle.X + upDownSideOffset, rectangle.Height / 2+upValue),
                        new PointF(rectangle.X+style.ImageWidth - upDownSideOffset, rectangle.Height / 2 + upValue),
                        };
                    }
                case "CalendarButton":
                    // A downward triangle 8 wide, centred vertically. With Height 38,
                    // calendarVerticalValue is (38-6)/2 = 16, so the base sits at y 16 and the tip
                    // at 37-16 = 21.
                    float calendarValue = 6;
                    float calendarButtonWidth = 8;
                    float calendarSideOffset = (style.ImageWidth - calendarButtonWidth) / 2;
                    float calendarVerticalValue = (this.Height - calendarValue) / 2;

                    return new PointF[]{
                        new PointF(imageLocationX+rectangle.Width / 2, rectangle.Height - calendarVerticalValue),
                        new PointF(rectangle.X + calendarSideOffset, calendarVerticalValue),
                        new PointF(rectangle.X+style.ImageWidth - calendarSideOffset, calendarVerticalValue),
                        };
                default:
                    // Reached only for a type name other than the three handled above.
                    return null;
            }
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// 控件加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_Load(object sender, EventArgs e)
        {
            // The strip always sits ImageWidth pixels from the right edge; clicks and hover checks
            // compare X against this value.
            imageLocationX = this.Width - style.ImageWidth;

            // The text area is inset 2 pixels on each side to leave room for the border.
            dateTimeEdit.DateArea = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
            Graphics g = this.CreateGraphics();
            dateTimeEdit.SetArea(g);
            DrawBorder(g);
            dateTimeEdit.IniDraw(g);

            // Handlers are attached only after the first layout, so no paint or mouse event runs
            // against a control that has not been laid out.
            this.SizeChanged += new EventHandler(KnDateEdit_SizeChanged);
            this.Paint += new PaintEventHandler(KnDateEdit_Paint);
            this.MouseDown += new MouseEventHandler(KnDateEdit_MouseDown);
            this.MouseMove += new MouseEventHandler(KnDateEdit_MouseMove);
            this.MouseLeave += new EventHandler(KnDateEdit_MouseLeave);
            this.LostFocus += new EventHandler(KnDateEdit_LostFocus);
            this.KeyPress += new KeyPressEventHandler(KnDateEdit_KeyPress);
            // Redraws the day when a year or month change has clamped it.
            dateTimeEdit.OnDayAmountChanged += new DateTimeEdit.DayAmountChanged(dateTimeEdit_OnDayAmountChanged);
            calendar.OnSelectDate += new KnCalendarDropDown.SelectDate(calendar_OnSelectDate);
        }

        /// <summary>
        /// 选择日期
        /// </summary>
        /// <param name="date"></param>
        private void calendar_OnSelectDate(DateTime date, SelectDateType type)
        {
            // Combines the picked date with the current time text and parses it with
            // Convert.ToDateTime, which follows the current culture's date rules.
            TimeValue = Convert.ToDateTime(string.Format("{0}/{1}/{2} {3}", date.Year, date.Month, date.Day, dateTimeEdit.GetTimeString()));
            Graphics g = CreateGraphics();
            // Picking a year can change the displayed month and day, and picking a month can
            // change the day, so coarser picks redraw more fields.
            switch (type)
            {
                case SelectDateType.Year:
                    dateTimeEdit.Draw(g, "Year");
                    dateTimeEdit.Draw(g, "Month");
                    dateTimeEdit.Draw(g, "Day");
                    break;
                case SelectDateType.Month:
                    dateTimeEdit.Draw(g, "Month");
                    dateTimeEdit.Draw(g, "Day");
                    break;
                case SelectDateType.Day:
                    dateTimeEdit.Draw(g, "Day");
                    break;
            }
        }

        /// <summary>
        /// 控件SizeChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_SizeChanged(object sender, EventArgs e)
        {
            // Repeats the Load layout, because both the strip position and the text area depend on
            // the size.
            imageLocationX = this.Width - style.ImageWidth;

            dateTimeEdit.DateArea = new Rectangle(2, 2, this.Width - 4, this.Height - 4);
            Graphics g = this.CreateGraphics();
            dateTimeEdit.SetArea(g);
            DrawBorder(g);
            dateTimeEdit.IniDraw(g);
            g.Dispose();
        }

        /// <summary>
        /// 控件Paint事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_Paint(object sender, PaintEventArgs e)
        {
            // Border first, then fields, since the border bitmap covers the whole client area.
            DrawBorder(e.Graphics);
            dateTimeEdit.IniDraw(e.Graphics);
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_MouseDown(object sender, MouseEventArgs e)
        {
            // Taking focus here makes a later LostFocus clear the selected field.
            this.Focus();
            Graphics g = this.CreateGraphics();
            // Only X strictly greater than imageLocationX counts as the strip; the strip's left
            // edge pixel goes to field selection.
            if (e.Location.X > imageLocationX)
            {
                ClickOperateArea(g, e.Location);
            }
            else
                dateTimeEdit.MouseDownSelect(g, e.Location);
        }

        /// <summary>
        /// 按键输入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every non-digit key, Backspace included, is swallowed and ignored.
            if (e.KeyChar < '0' || e.KeyChar > '9') { e.Handled = true; return; }

            string operateItem = dateTimeEdit.GetSelectItem();
            // Each digit is passed as a value from 0 to 9 to the selected field, or to the last
            // selected one when none is selected.
            dateTimeEdit.InputNumber(this.CreateGraphics(), operateItem, Convert.ToInt32(e.KeyChar.ToString()));
        }

        #region 移动事件
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.Location;

            // The hand cursor marks the strip area in both modes.
            if (point.X > imageLocationX)
            {
                this.Cursor = Cursors.Hand;
            }
            else
                this.Cursor = Cursors.Default;

            if (ShowUpDown == true)
            {
            }
            else
            {
                // The calendar button is redrawn only when the hover state flips, not on every
                // move.
                bool isMouseIn = point.X > imageLocationX;
                if (isMouseIn != isMouseInCalendar)
                {
                    isMouseInCalendar = isMouseIn;
                    DrawCalendarButton(this.CreateGraphics());
                }
            }
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_MouseLeave(object sender, EventArgs e)
        {
            // Hover highlights are cleared and redrawn in the normal colour when the pointer
            // leaves the control.
            this.Cursor = Cursors.Default;

            if (ShowUpDown)
            {
                if (isMouseInUpButton)
                {
                    isMouseInUpButton = false;
                    DrawUpButton(this.CreateGraphics());
                }

                if (isMouseInDownButton)
                {
                    isMouseInDownButton = false;
                    DrawDownButton(this.CreateGraphics());
                }
            }
            else
            {
                if (isMouseInCalendar)
                {
                    isMouseInCalendar = false;
                    DrawCalendarButton(this.CreateGraphics());
                }
            }
        }

        /// <summary>
        /// 丢失焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnDateEdit_LostFocus(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            // Clears every field's selection and redraws those fields.
            dateTimeEdit.LostFocus(this.CreateGraphics());
        }

        /// <summary>
        /// 天数改变引起的日期改变事件
        /// </summary>
        private void dateTimeEdit_OnDayAmountChanged()
        {
            // Only the day field changes when a clamp occurs, so only the day is redrawn.
            dateTimeEdit.Draw(this.CreateGraphics(), "Day");
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// 日期控件
    /// </summary>
    public class DateTimeEdit
    {
        /// <summary>
        /// DateTimeEdit holds one object per field and routes selection, stepping, digit input and
        /// drawing to them by name.
        /// </summary>
        public DateTimeEdit()
        {
            // These subscriptions keep day within the length of the current month whenever year or
            // month changes.
            year.OnYearChanged += new Year.YearChanged(year_OnYearChanged);
            month.OnMonthChanged += new Month.MonthChanged(month_OnMonthChanged);

            // Format is DateTime by default here, so the fallback target starts as Day, overriding
            // the field's initial Year.
            lastSelectItem = Format == DateTimeEditFormat.Time ? "Hour" : "Day";
        }

        public delegate void DayAmountChanged();

        /// <summary>
        /// 天数改变引起的日期改变事件
        /// </summary>
        public event DayAmountChanged OnDayAmountChanged;

        #region 源料
        /// <summary>
        /// Each field object holds its own value, area, selection flag and drawing.
        /// </summary>
        private Year year = new Year();

        private Month month = new Month();

        private Day day = new Day();

        private Hour hour = new Hour();

        private Minuter minuter = new Minuter();

        private Second second = new Second();

        /// <summary>
        /// Target of stepping and digit input when no field is selected; deselecting a field never
        /// clears it.
        /// </summary>
        private string lastSelectItem = "Year";

        /// <summary>
        /// 样式
        /// </summary>
        KnUserTimeEditStyle style = new KnUserTimeEditStyle();

        /// <summary>
        /// 日期控件在容器中的显示区域
        /// </summary>
        System.Drawing.Rectangle dateArea = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// 显示的格式
        /// </summary>
        private DateTimeEditFormat format = DateTimeEditFormat.DateTime;

        /// <summary>
        /// 获得或设置显示文本格式
        /// </summary>
        public DateTimeEditFormat Format
        {
            get
            {
                return format;
            }
            set
            {
                // Changing Format always resets the fallback target, even if another field had
                // been chosen.
                format = value;
                lastSelectItem = format == DateTimeEditFormat.Time ? "Hour" : "Day";
            }
        }

        /// <summary>
        /// 日期控件在容器中的显示区域
        /// </summary>
        public System.Drawing.Rectangle DateArea
        {
            get
            {
                return dateArea;
            }
            set
            {
                // Only stores the rectangle; SetArea must run afterwards for field positions to
                // change.
                dateArea = value;
            }
        }

        #endregion

        /// <summary>
        /// 获得或设置日期控件的日期值
        /// </summary>
        public DateTime Data
        {
            get
            {
                try
                {
                    // Any parse failure, such as a value out of range, yields DateTime.Now instead
                    // of an exception.
                    return Convert.ToDateTime(GetDateTimeString());
                }
                catch { return DateTime.Now; }
            }
            set
            {
                // Writes every field whatever Format is, so hidden time or date parts keep the
                // value they were given.
                year.Data = value.Year;
                month.Data = value.Month;
                day.Data = value.Day;
                hour.Data = value.Hour;
                minuter.Data = value.Minute;
                second.Data = value.Second;
            }
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnUserTimeEditStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// 设置控件区域
        /// </summary>
        /// <param name="g"></param>
        public void SetArea(Graphics g)
        {
            SizeF size;

            // Each width is measured from a sample holding the most digits plus its unit suffix,
            // rounded up to whole pixels; heights take the full text area height.
            string text = "9999年";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            year.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            text = "99月";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            month.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            text = "99日";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            day.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            text = "99:";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            hour.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            text = "99:";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            minuter.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            text = "99";
            size = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            second.AreaSize = new Size((int)Math.Ceiling(size.Width), dateArea.Height);

            #region 设置区域
            // Layout starts 2 pixels inside the text area and moves right by each field's width.
            int x = dateArea.Location.X + 2, y = dateArea.Location.Y;

            switch (format)
            {
                case DateTimeEditFormat.DateTime:
                    year.AreaLocation = new Point(x, y);
                    x = x + year.AreaSize.Width;
                    month.AreaLocation = new Point(x, y);
                    x = x + month.AreaSize.Width;
                    day.AreaLocation = new Point(x, y);
                    // An extra 5 pixels separate the date from the time. Example with dateArea X 2
                    // and widths 50, 30, 30: year at 4, month at 54, day at 84, hour at 119.
                    x = x + day.AreaSize.Width + 5;
                    hour.AreaLocation = new Point(x, y);
                    x = x + hour.AreaSize.Width;
                    minuter.AreaLocation = new Point(x, y);
                    x = x + minuter.AreaSize.Width;
                    second.AreaLocation = new Point(x, y);
                    break;
                case DateTimeEditFormat.Date:
                    year.AreaLocation = new Point(x, y);
                    x = x + year.AreaSize.Width;
                    month.AreaLocation = new Point(x, y);
                    x = x + month.AreaSize.Width;
                    day.AreaLocation = new Point(x, y);
                    x = x + day.AreaSize.Width;
                    // Hidden fields are placed so their areas end at x 0, left of the visible
                    // client area, which keeps them off-screen and away from clicks inside the
                    // control.
                    hour.AreaLocation = new Point(-hour.AreaSize.Width, y);
                    minuter.AreaLocation = new Point(-minuter.AreaSize.Width, y);
                    second.AreaLocation = new Point(-second.AreaSize.Width, y);
                    break;
                case DateTimeEditFormat.Time:
                    year.AreaLocation = new Point(-year.AreaSize.Width, y);
                    month.AreaLocation = new Point(-month.AreaSize.Width, y);
                    day.AreaLocation = new Point(-day.AreaSize.Width, y);
                    hour.AreaLocation = new Point(x, y);
                    x = x + hour.AreaSize.Width;
                    minuter.AreaLocation = new Point(x, y);
                    x = x + minuter.AreaSize.Width;
                    second.AreaLocation = new Point(x, y);
                    break;
            }

            // Unit widths are measured with the same font used for the field areas.
            year.SetUnitWidth(g, style.TextFont);
            month.SetUnitWidth(g, style.TextFont);
            day.SetUnitWidth(g, style.TextFont);
            hour.SetUnitWidth(g, style.TextFont);
            minuter.SetUnitWidth(g, style.TextFont);
            #endregion
        }

        #region 常用功能
        /// <summary>
        /// 获取选择中的项
        /// 没有选中任何项时返回上次选中项
        /// </summary>
        /// <returns></returns>
        public string GetSelectItem()
        {
            // If several fields claim selection, the first in year to second order wins; with none
            // selected, the last selected name is returned.
            if (year.IsSelected) return "Year";
            else if (month.IsSelected) return "Month";
            else if (day.IsSelected) return "Day";
            else if (hour.IsSelected) return "Hour";
            else if (minuter.IsSelected) return "Minuter";
            else if (second.IsSelected) return "Second";
            else return lastSelectItem;
        }

        /// <summary>
        /// 操作项增/减数据
        /// </summary>
        /// <param name="g"></param>
        /// <param name="drawFlag"></param>
        /// <param name="isAddData"></param>
        public void OperateItem(Graphics g, string drawFlag, bool isAddData)
        {
            // Names other than the six listed are ignored without error.
            switch (drawFlag)
            {
                case "Year":
                    year.OperateData(g, isAddData, style);
                    break;
                case "Month":
                    month.OperateData(g, isAddData, style);
                    break;
                case "Day":
                    day.OperateData(g, isAddData, style);
                    break;
                case "Hour":
                    hour.OperateData(g, isAddData, style);
                    break;
                case "Minuter":
                    minuter.OperateData(g, isAddData, style);
                    break;
                case "Second":
                    second.OperateData(g, isAddData, style);
                    break;
            }
        }

        /// <summary>
        /// 输入数字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="drawFlag"></param>
        /// <param name="number"></param>
        public void InputNumber(Graphics g, string drawFlag, int number)
        {
            switch (drawFlag)
            {
                case "Year":
                    year.InputNumber(g, number, style);
                    break;
                case "Month":
                    month.InputNumber(g, number, style);
                    break;
                case "Day":
                    day.InputNumber(g, number, style);
                    break;
                case "Hour":
                    hour.InputNumber(g, number, style);
                    break;
                case "Minuter":
                    minuter.InputNumber(g, number, style);
                    break;
                case "Second":
                    second.InputNumber(g, number, style);
                    break;
            }
        }

        /// <summary>
        /// 用于检查当年月改变引起的日数改变
        /// </summary>
        /// <param name="g"></param>
        public void CheckDate(Graphics g)
        {
            // The year value is validated and redrawn; month and day follow only through year's
            // change event.
            year.CheckData();
            Draw(g, "Year");
        }

        /// <summary>
        /// 鼠标单击项切换
        /// </summary>
        /// <param name="g"></param>
        /// <param name="mousePoint"></param>
        public void MouseDownSelect(Graphics g, Point mousePoint)
        {
            // Each field is compared with the click on its own, and only fields whose selection
            // changes are redrawn.
            bool isSelect = false;

            isSelect = year.Contains(mousePoint);
            if (year.IsSelected != isSelect)
            {
                year.IsSelected = isSelect;
                // Year is validated whenever its selection toggles, so a partly typed year is
                // checked on both entering and leaving.
                year.CheckData();
                Draw(g, "Year");
                // Losing selection keeps the previous fallback, so clicking outside every field
                // still leaves the arrows and keys a target.
                lastSelectItem = isSelect ? "Year" : lastSelectItem;
            }

            isSelect = month.Contains(mousePoint);
            if (month.IsSelected != isSelect)
            {
                month.IsSelected = isSelect;
                Draw(g, "Month");
                lastSelectItem = isSelect ? "Month" : lastSelectItem;
            }

            isSelect = day.Contains(mousePoint);
            if (day.IsSelected != isSelect)
            {
                day.IsSelected = isSelect;
                Draw(g, "Day");
                lastSelectItem = isSelect ? "Day" : lastSelectItem;
            }

            isSelect = hour.Contains(mousePoint);
            if (hour.IsSelected != isSelect)
            {
                hour.IsSelected = isSelect;
                Draw(g, "Hour");
                lastSelectItem = isSelect ? "Hour" : lastSelectItem;
            }

            isSelect = minuter.Contains(mousePoint);
            if (minuter.IsSelected != isSelect)
            {
                minuter.IsSelected = isSelect;
                Draw(g, "Minuter");
                lastSelectItem = isSelect ? "Minuter" : lastSelectItem;
            }

            isSelect = second.Contains(mousePoint);
            if (second.IsSelected != isSelect)
            {
                second.IsSelected = isSelect;
                Draw(g, "Second");
                lastSelectItem = isSelect ? "Second" : lastSelectItem;
            }
        }

        /// <summary>
        /// 容器丢失焦点
        /// 清除被选中的项的选中状态
        /// </summary>
        /// <param name="g"></param>
        public void LostFocus(Graphics g)
        {
            // Mirrors MouseDownSelect for a click that hits no field; year is again validated when
            // it is deselected.
            if (year.IsSelected)
            {
                year.IsSelected = false;
                year.CheckData();
                Draw(g, "Year");
            }

            if (month.IsSelected)
            {
                month.IsSelected = false;
                Draw(g, "Month");
            }

            if (day.IsSelected)
            {
                day.IsSelected = false;
                Draw(g, "Day");
            }

            if (hour.IsSelected)
            {
                hour.IsSelected = false;
                Draw(g, "Hour");
            }

            if (minuter.IsSelected)
            {
                minuter.IsSelected = false;
                Draw(g, "Minuter");
            }

            if (second.IsSelected)
            {
                second.IsSelected = false;
                Draw(g, "Second");
            }
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 初始绘制
        /// </summary>
        public void IniDraw(Graphics g)
        {
            // Draws all six fields over the current background; callers run DrawBorder first.
            year.IniDraw(g, style);
            month.IniDraw(g, style);
            day.IniDraw(g, style);
            hour.IniDraw(g, style);
            minuter.IniDraw(g, style);
            second.Draw(g, style);
        }

        /// <summary>
        /// 绘制单项
        /// </summary>
        /// <param name="g"></param>
        /// <param name="drawFlag"></param>
        public void Draw(Graphics g, string drawFlag)
        {
            // Unknown names draw nothing.
            switch (drawFlag)
            {
                case "Year":
                    year.Draw(g, style);
                    break;
                case "Month":
                    month.Draw(g, style);
                    break;
                case "Day":
                    day.Draw(g, style);
                    break;
                case "Hour":
                    hour.Draw(g, style);
                    break;
                case "Minuter":
                    minuter.Draw(g, style);
                    break;
                case "Second":
                    second.Draw(g, style);
                    break;
            }
        }
        #endregion

        #region 月年引起的天数改变
        /// <summary>
        /// 年改变事件
        /// </summary>
        /// <param name="yearData"></param>
        private void year_OnYearChanged(int yearData)
        {
            // DaysInMonth throws for a month outside 1 to 12 or a year outside 1 to 9999. Example:
            // day 31 with the month set to 4 gives a maximum of 30, so day becomes 30 and the
            // event fires.
            day.MaxValue = DateTime.DaysInMonth(year.Data, month.Data);

            // When the day still fits, no event is raised and nothing is redrawn.
            if (day.MaxValue >= day.Data) { return; }
            day.Data = day.MaxValue;
            SendDayAmountChanged();
        }

        /// <summary>
        /// 月改变事件
        /// </summary>
        /// <param name="monthData"></param>
        private void month_OnMonthChanged(int monthData)
        {
            day.MaxValue = DateTime.DaysInMonth(year.Data, month.Data);

            if (day.MaxValue >= day.Data) { return; }
            day.Data = day.MaxValue;
            SendDayAmountChanged();
        }

        /// <summary>
        /// 发送天数改变事件
        /// </summary>
        private void SendDayAmountChanged()
        {
            // With no subscriber the clamp still happens, but nobody is told to redraw.
            if (OnDayAmountChanged == null) { return; }
            OnDayAmountChanged();
        }
        #endregion

        #region 获取字符串
        /// <summary>
        /// 获取DateTime类型的字符串
        /// </summary>
        /// <returns></returns>
        public string GetDateTimeString()
        {
            // Numbers are not padded and the date and time are split by one space; Data and
            // calendar_OnSelectDate parse text in this shape.
            return year.Data.ToString() + "/" +
                month.Data.ToString() + "/" +
                day.Data.ToString() + " " +
                hour.Data.ToString() + ":" +
                minuter.Data.ToString() + ":" +
                second.Data.ToString();
        }

        /// <summary>
        /// 获取Date类型的字符串
        /// </summary>
        /// <returns></returns>
        public string GetDateString()
        {
            return year.Data.ToString() + "/" +
                month.Data.ToString() + "/" +
                day.Data.ToString();
        }

        /// <summary>
        /// 获取Time类型的字符串
        /// </summary>
        /// <returns></returns>
        public string GetTimeString()
        {
            return hour.Data.ToString() + ":" +
                 minuter.Data.ToString() + ":" +
                 second.Data.ToString();
        }

        /// <summary>
        /// 获取表达式文本
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An unrecognised format falls back to the full DateTime text.
            switch (format)
            {
                case DateTimeEditFormat.Date:
                    return year.ToString() + month.ToString() + day.ToString();
                case DateTimeEditFormat.Time:
                    return hour.ToString() + minuter.ToString() + second.ToString();
                case DateTimeEditFormat.DateTime:
                    return year.ToString() + month.ToString() + day.ToString() +
                        hour.ToString() + minuter.ToString() + second.ToString();
                default:
                    return year.ToString() + month.ToString() + day.ToString() +
                        hour.ToString() + minuter.ToString() + second.ToString();
            }
        }
        #endregion
    }
}
