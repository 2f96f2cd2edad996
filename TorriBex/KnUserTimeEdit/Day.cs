/*
 * Holds the day-of-month part of a date-time editor and draws it into its own rectangle as a
 * two-digit number followed by the 日 unit text. The owner sets Area and then calls SetUnitWidth,
 * which carves the number's sub-rectangle out of Area. IniDraw then paints the background, number
 * and unit once, and Draw afterwards repaints only the number when the value or selection changes.
 * Wheel steps go through OperateData, which wraps around at the bounds, and typed digits go
 * through InputNumber. The default range is 1–31, and the owner can change it through MinValue and
 * MaxValue.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 日
    /// </summary>
    public class Day
    {
        #region 日的变量定义
        /// <summary>
        /// Starts at today's day of month; it is only clamped once a value is assigned through
        /// Data.
        /// </summary>
        int data = DateTime.Now.Day;
        string unit = "日";
        /// <summary>
        /// Set by SetUnitWidth; stays 0 until then.
        /// </summary>
        int unitWidth = 0;
        /// <summary>
        /// Number-only part of Area, which the drawing methods right-align the number against; it
        /// stays 1x1 at the origin until SetUnitWidth runs.
        /// </summary>
        Rectangle DataArea = new Rectangle(0, 0, 1, 1);
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        int minValue = 1;
        int maxValue = 31;
        #endregion

        #region 日的参数属性
        /// <summary>
        /// 日的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                // Clamps into [minValue, maxValue] by first raising anything below min and then
                // lowering anything above max, e.g. 0 → 1 and 40 → 31.
                data = value < minValue ? minValue : value;
                data = data > maxValue ? maxValue : data;
            }
        }
        /// <summary>
        /// Rounds the unit text's measured width up and takes 6 pixels off to get unitWidth, then
        /// sizes DataArea as Area minus that width on the right. Example: Area 40 wide, unit
        /// measured at 17.3 → 18 → unitWidth 12 → DataArea 28 wide. DataArea copies Area's values
        /// instead of tracking them, so call this again after moving or resizing the field or
        /// changing the font.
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
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
        #endregion

        #region 日的功能方法
        /// <summary>
        /// 是否在天的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Tests only the horizontal span, strictly between both edges; Y is never checked, and
            // a point on either edge counts as outside.
            return areaLocation.X < mousePoint.X && areaLocation.X + areaSize.Width > mousePoint.X;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            // Marks the field selected first, so the Draw calls below use the selection colours.
            isSelected = true;
            // Wheel up at maxValue wraps to minValue (31 → 1), and wheel down at minValue wraps to
            // maxValue. These branches write the field directly and bypass the setter; every other
            // step goes through the clamping setter.
            if (isAdd && data == maxValue)
            {
                data = minValue;
                Draw(g, style);
            }
            else if (!isAdd && data == minValue)
            {
                data = maxValue;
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
            // Appends the digit to the current value: 3 then 1 gives 31. An overflowing result
            // restarts from the digit alone, so 3 then 5 gives 35 > 31 and the day becomes 5. A
            // restarting 0 is clamped up to 1 by the setter.
            int temp = data * 10 + number;
            Data = temp > maxValue ? number : temp;
            Draw(g, style);
        }
        /// <summary>
        /// 只画一次的地方，比如显示文字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void IniDraw(Graphics g, KnUserTimeEditStyle style)
        {
            // Clears all of Area, including the unit, and leaves the clip set on g after
            // returning.
            g.SetClip(Area);
            g.Clear(style.TextBackColor);

            //画日期
            SizeF textSize;
            // Pads to two digits, so 5 is shown as 05.
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            // Right-aligns the number to DataArea's right edge and centres it vertically: an Area
            // 20 high with text 14 high gives a top offset of 3.
            g.DrawString(text, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

            //画日字
            textSize = KnFontHelper.CalculateTextSize(g, unit, style.TextFont);
            // Places the unit unitWidth + 1 pixels from Area's right edge; the +2 in the centring
            // draws it 1 pixel lower than the number (offset 4 instead of 3).
            g.DrawString(unit, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + areaSize.Width - unitWidth - 1, areaLocation.Y + (areaSize.Height - textSize.Height + 2) / 2);

        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Refills only DataArea, so the unit drawn by IniDraw is kept. No clip is set here,
            // and the clip already on g applies.
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.FillRectangle(new SolidBrush(backColor), DataArea);

            //画日期
            SizeF textSize;
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            Color textColor = isSelected ? style.SelectForeColor : style.TextForeColor;
            g.DrawString(text, style.TextFont, new SolidBrush(textColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);
        }
        #endregion

        #region 覆盖内容
        /// <summary>
        /// 返回带转动单位的显示内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // No zero padding here, unlike the drawn text: day 5 gives 5日.
            return data.ToString() + "日";
        }
        #endregion
    }
}
