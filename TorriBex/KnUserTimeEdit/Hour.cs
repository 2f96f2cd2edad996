/*
 * Holds the hour part of a date-time editor and draws it into its own rectangle as a two-digit
 * number followed by a colon. The owner sets Area and calls SetUnitWidth to split off the number's
 * sub-rectangle. It then paints everything once with IniDraw and afterwards repaints only the
 * number with Draw after a value or selection change. OperateData wraps wheel steps between 0 and
 * 23, and InputNumber builds the value from typed digits. Wrapping past 23 or 0 changes only this
 * field.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 小时
    /// </summary>
    public class Hour
    {
        #region 小时的变量定义
        /// <summary>
        /// Starts at the current hour.
        /// </summary>
        int data = DateTime.Now.Hour;
        string unit = ":";
        int unitWidth = 0;
        /// <summary>
        /// Number-only part of Area; it stays 1x1 at the origin until SetUnitWidth runs, and the
        /// number is right-aligned against its right edge.
        /// </summary>
        Rectangle DataArea = new Rectangle(0, 0, 1, 1);
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        int minValue = 0;
        int maxValue = 23;
        #endregion

        #region 小时的参数属性
        /// <summary>
        /// 小时的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                // Clamps into 0–23 (-1 → 0, 30 → 23); this class exposes no setters for the
                // bounds.
                data = value < minValue ? minValue : value;
                data = data > maxValue ? maxValue : data;
            }
        }
        /// <summary>
        /// 设定使用字体宽度
        /// </summary>
        /// <param name="g"></param>
        /// <param name="textFont"></param>
        public void SetUnitWidth(Graphics g, Font textFont)
        {
            // unitWidth is the colon's width rounded up, less 6 pixels. DataArea takes Area's
            // position and height, and Area's width minus unitWidth. These values are copied, so
            // repeat this call after moving or resizing the field or changing the font.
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

        #region 小时的功能方法
        /// <summary>
        /// 是否在小时的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Checks X only, strictly between the left and right edges; Y is not tested.
            return areaLocation.X < mousePoint.X && areaLocation.X + areaSize.Width > mousePoint.X;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            isSelected = true;
            // Wheel up at 23 wraps to 0 and wheel down at 0 wraps to 23, written straight to the
            // field. Other steps, such as 9 → 10, go through the clamping setter.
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
            // Extends the current value by the typed digit: 1 then 9 gives 19. A result above 23
            // restarts from the digit, so 2 then 4 gives 24 and the hour becomes 4.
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
            // Clips to Area and clears it to the normal background before drawing the number and
            // colon; the clip stays on g afterwards.
            g.SetClip(Area);
            g.Clear(style.TextBackColor);

            //画小时
            SizeF textSize;
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            // The number ends at DataArea's right edge, and the vertical offset is half the spare
            // height, e.g. (20 − 14) / 2 = 3.
            g.DrawString(text, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

            //画冒号
            textSize = KnFontHelper.CalculateTextSize(g, unit, style.TextFont);
            // Puts the colon unitWidth + 1 pixels from Area's right edge, centred with the same
            // formula as the number.
            g.DrawString(unit, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + areaSize.Width - unitWidth - 1, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Refills only DataArea, so the colon from IniDraw is kept. Colours follow isSelected,
            // and no clip is set here.
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.FillRectangle(new SolidBrush(backColor), DataArea);

            //画小时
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
            // No zero padding: hour 7 gives 7:.
            return data.ToString() + ":";
        }
        #endregion
    }
}
