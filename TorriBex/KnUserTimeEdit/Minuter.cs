/*
 * Holds the minute part of a date-time editor and draws it into its own rectangle as a two-digit
 * number followed by a colon. After the owner sets Area, SetUnitWidth reserves room for the colon.
 * IniDraw paints the whole field once, and Draw then repaints just the number on each change of
 * value or selection. OperateData steps the value with the mouse wheel and wraps between 0 and 59,
 * and InputNumber builds it from typed digits. The minute wraps on its own; the hour is not
 * touched here.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 分钟
    /// </summary>
    public class Minuter
    {
        #region 分钟的变量定义
        /// <summary>
        /// Starts at the current minute.
        /// </summary>
        int data = DateTime.Now.Minute;
        string unit = ":";
        int unitWidth = 0;
        /// <summary>
        /// Number-only part of Area, which the number is right-aligned against; it is 1x1 at the
        /// origin until SetUnitWidth sizes it.
        /// </summary>
        Rectangle DataArea = new Rectangle(0, 0, 1, 1);
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        int minValue = 0;
        int maxValue = 59;
        #endregion

        #region 分钟的参数属性
        /// <summary>
        /// 分钟的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                // Clamps into 0–59, e.g. 75 → 59; this class exposes no setters for the bounds.
                data = value < minValue ? minValue : value;
                data = data > maxValue ? maxValue : data;
            }
        }
        /// <summary>
        /// Takes the colon's measured width, rounds it up and subtracts 6 to get unitWidth, then
        /// makes DataArea Area less that width on the right. Example: Area 30 wide, colon 5.2 → 6 →
        /// unitWidth 0 → DataArea 30 wide. Call this again after Area or the font changes.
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

        #region 分的功能方法
        /// <summary>
        /// 是否在分钟的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Horizontal test only, exclusive at both edges; Y is ignored.
            return areaLocation.X < mousePoint.X && areaLocation.X + areaSize.Width > mousePoint.X;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            isSelected = true;
            // 59 → 0 on wheel up and 0 → 59 on wheel down, written directly to the field; other
            // steps go through the setter.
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
            // Appends the digit: 4 then 5 gives 45. Anything above 59 restarts from the digit, so
            // 4 then 5 then 7 gives 457 and the minute becomes 7.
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
            // Clears all of Area, including the colon, and leaves the clip set on g afterwards.
            g.SetClip(Area);
            g.Clear(style.TextBackColor);

            //画分钟
            SizeF textSize;
            // Pads single digits, so 3 is shown as 03.
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            // Right-aligned to DataArea's right edge and centred vertically: height 20 with text
            // 14 gives a top offset of 3.
            g.DrawString(text, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

            //画冒号
            textSize = KnFontHelper.CalculateTextSize(g, unit, style.TextFont);
            // Puts the colon unitWidth + 1 pixels from Area's right edge, centred like the number.
            g.DrawString(unit, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + areaSize.Width - unitWidth - 1, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Repaints only DataArea in the selection-dependent colours and leaves the colon from
            // IniDraw; the clip already on g applies.
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.FillRectangle(new SolidBrush(backColor), DataArea);

            //画分钟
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
            // Unpadded, with the colon appended: 3 gives 3:.
            return data.ToString() + ":";
        }
        #endregion
    }
}
