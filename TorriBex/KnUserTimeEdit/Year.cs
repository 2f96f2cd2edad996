/*
 * Holds the year part of a date-time editor, draws it as a plain number followed by the 年 unit,
 * and reports changes through OnYearChanged. The owner sets Area, calls SetUnitWidth to reserve
 * room for the unit, paints once with IniDraw, and then repaints only the number with Draw.
 * Assignments through Data, wheel steps in OperateData (wrapping 9999 → 1900 and back) and
 * accepted digits in InputNumber all raise the event. CheckData moves a year lying outside
 * 1900–9999 back to the nearest bound and reports it.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 年
    /// </summary>
    public class Year
    {
        #region 年的变量定义
        /// <summary>
        /// Starts at the current year; the constructor assigns it again.
        /// </summary>
        int data = DateTime.Now.Year;
        string unit = "年";
        int unitWidth = 0;
        /// <summary>
        /// Number-only part of Area; it stays 1x1 at the origin until SetUnitWidth runs.
        /// </summary>
        Rectangle DataArea = new Rectangle(0, 0, 1, 1);
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        /// <summary>
        /// There are no setters for these bounds here, so 1900 and 9999 stay fixed.
        /// </summary>
        int minValue = 1900;
        int maxValue = 9999;
        #endregion

        #region 年的变化事件
        public delegate void YearChanged(int yearData);
        public event YearChanged OnYearChanged;
        #endregion

        public Year()
        {
            data = DateTime.Now.Year;
        }

        #region 年的参数属性
        /// <summary>
        /// 年的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                data = value < minValue ? minValue : value;
                data = value > maxValue ? maxValue : value;
                // Raised on every assignment with the stored year, even when it has not changed.
                SendYearChanged();
            }
        }
        /// <summary>
        /// Takes the unit's width, rounded up, less 6 pixels as unitWidth, and gives the rest of
        /// Area's width to DataArea. The values are copied, so call this again after Area or the
        /// font changes.
        /// </summary>
        public void SetUnitWidth(Graphics g, Font textFont)
        {
            SizeF unitSize = KnFontHelper.CalculateTextSize(g, unit, textFont);
            unitWidth = ((int)Math.Ceiling(unitSize.Width)) - 6;
            DataArea.Location = areaLocation;
            DataArea.Width = areaSize.Width - unitWidth;
            DataArea.Height = areaSize.Height;
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }
        /// <summary>
        /// 显示区域
        /// </summary>
        public Rectangle Area
        {
            get { return new Rectangle(areaLocation, areaSize); }
            set
            {
                areaLocation = value.Location;
                areaSize = value.Size;
            }
        }
        /// <summary>
        /// 左上角位置
        /// </summary>
        public Point AreaLocation
        {
            get { return areaLocation; }
            set { areaLocation = value; }
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public Size AreaSize
        {
            get { return areaSize; }
            set { areaSize = value; }
        }
        #endregion

        #region 年的功能方法
        /// <summary>
        /// 是否在年的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Horizontal check only, exclusive at both edges; Y is not tested.
            return areaLocation.X < mousePoint.X && areaLocation.X + areaSize.Width > mousePoint.X;
        }

        /// <summary>
        /// 检测数据是否超出范围
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // Writes the field directly, bypassing the setter. It returns true and raises
            // OnYearChanged only when it moved the year to a bound (1850 → 1900, 10000 → 9999); an
            // in-range year returns false with no event.
            if (data < minValue)
            {
                data = minValue;
                SendYearChanged();
                return true;
            }
            else if (data > maxValue)
            {
                data = maxValue;
                SendYearChanged();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            isSelected = true;
            // Wraps through the Data setter, so 9999 → 1900 and 1900 → 9999 are reported to
            // listeners.
            if (isAdd && data == maxValue)
            {
                Data = minValue;
                Draw(g, style);
            }
            else if (!isAdd && data == minValue)
            {
                Data = maxValue;
                Draw(g, style);
            }
            else
            {
                Data = Data + (isAdd ? 1 : -1);
                Draw(g, style);
            }
        }
        /// <summary>
        /// 输入数字 年月日
        /// </summary>
        /// <param name="number"></param>
        /// <param name="style"></param>
        public void InputNumber(Graphics g, int number, KnUserTimeEditStyle style)
        {
             // Appends the digit: 202 then 5 gives 2025. Above 9999 the digit starts a new year on
             // its own, so 2025 then 3 gives 20253 and the year becomes 3; later digits then build
             // on it, as in 31.
             int temp = data * 10 + number;
            if (temp > maxValue)
            {
                // An overflowing 0 returns early: the year is kept, no event is raised and Draw is
                // skipped.
                if(number==0)
                {
                    return;
                }
                Data = number;
            }
            else
            {
                Data = temp;
            }
            Draw(g, style);
        }
        /// <summary>
        /// 只画一次的地方，比如显示文字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void IniDraw(Graphics g, KnUserTimeEditStyle style)
        {
            // Clears the whole Area, unit included; the clip stays on g afterwards.
            g.SetClip(Area);
            g.Clear(style.TextBackColor);

            //画年份
            SizeF textSize;
            // Years are not padded; the number is right-aligned to DataArea's right edge.
            textSize = KnFontHelper.CalculateTextSize(g, data.ToString(), style.TextFont);
            g.DrawString(data.ToString(), style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

            //画年字
            textSize = KnFontHelper.CalculateTextSize(g, unit, style.TextFont);
            // Draws the unit unitWidth + 1 pixels from Area's right edge; the +2 sets it 1 pixel
            // lower than plain centring.
            g.DrawString(unit, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + areaSize.Width - unitWidth - 1, areaLocation.Y + (areaSize.Height - textSize.Height + 2) / 2);

        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Refills only DataArea in the selection-dependent colours, so the unit drawn by
            // IniDraw is kept.
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.FillRectangle(new SolidBrush(backColor), DataArea);

            //画年份
            SizeF textSize;
            string text = data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            Color textColor = isSelected ? style.SelectForeColor : style.TextForeColor;
            g.DrawString(text, style.TextFont, new SolidBrush(textColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

        }
        #endregion


        #region 年的方法
        /// <summary>
        /// Fires only when there is a subscriber, passing the stored year.
        /// </summary>
        private void SendYearChanged()
        {
            if (OnYearChanged == null)
                return;
            OnYearChanged(data);
        }
        #endregion

        #region 覆盖内容
        /// <summary>
        /// 返回带转动单位的显示内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Year followed by the unit, e.g. 2025年.
            return data.ToString() + "年";
        }
        #endregion
    }
}
