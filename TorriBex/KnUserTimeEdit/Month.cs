/*
 * Holds the month part of a date-time editor, draws it as a two-digit number followed by the 月
 * unit, and reports every assignment through OnMonthChanged. The owner sets Area, calls
 * SetUnitWidth to reserve room for the unit, paints once with IniDraw, and then repaints just the
 * number with Draw. Assignments, wheel steps, wrap-arounds and typed digits all pass through the
 * Data setter, so each of them raises the event. OperateData wraps between 1 and 12, and
 * InputNumber builds the value from typed digits.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;

using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 月
    /// </summary>
    public class Month
    {
        #region 月的变量定义
        /// <summary>
        /// Starts at the current month.
        /// </summary>
        int data = DateTime.Now.Month;
        string unit = "月";
        int unitWidth = 0;
        /// <summary>
        /// Number-only part of Area; it stays 1x1 at the origin until SetUnitWidth runs.
        /// </summary>
        Rectangle DataArea = new Rectangle(0, 0, 1, 1);
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        int minValue = 1;
        int maxValue = 12;
        #endregion

        #region 月的变化事件
        /// <summary>
        /// Handlers receive the month after clamping.
        /// </summary>
        public delegate void MonthChanged(int month);
        public event MonthChanged OnMonthChanged;
        #endregion


        #region 月的参数属性
        /// <summary>
        /// 月的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                // Clamps into [minValue, maxValue], e.g. 0 → 1 and 15 → 12.
                data = value < minValue ? minValue : value;
                data = data > maxValue ? maxValue : data;
                // Raised on every assignment, even when the clamped value equals the old one;
                // setting 15 while at 12 still raises it with 12.
                SendMonthChanged();
            }
        }
        /// <summary>
        /// Rounds the unit's measured width up and takes 6 pixels off for unitWidth, then makes
        /// DataArea the rest of Area to its left. The values are copied, so call this again after
        /// Area or the font changes.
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

        #region 月的功能方法
        /// <summary>
        /// 是否在月的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Checks X only, strictly between the edges; Y is not considered.
            return areaLocation.X < mousePoint.X && areaLocation.X + areaSize.Width > mousePoint.X;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            isSelected = true;
            // The wrap-around assigns through the Data setter, so listeners are told about 12 → 1
            // on wheel up and 1 → 12 on wheel down.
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
            // Appends the digit: 1 then 2 gives 12. An overflow restarts from the digit, so 1 then
            // 3 gives 13 > 12 and the month becomes 3. A restarting 0 becomes 1 through the
            // setter, and each keystroke raises OnMonthChanged.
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
            // Clears the whole Area, unit included; the clip stays on g afterwards.
            g.SetClip(Area);
            g.Clear(style.TextBackColor);

            //画月份
            SizeF textSize;
            // Pads to two digits: 3 is shown as 03.
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            g.DrawString(text, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

            //画月字
            textSize = KnFontHelper.CalculateTextSize(g, unit, style.TextFont);
            // Draws the unit unitWidth + 1 pixels from Area's right edge; the +2 places it 1 pixel
            // below the number's centring.
            g.DrawString(unit, style.TextFont, new SolidBrush(style.TextForeColor), areaLocation.X + areaSize.Width - unitWidth - 1, areaLocation.Y + (areaSize.Height - textSize.Height + 2) / 2);

        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Refills only DataArea with the selection-dependent background and leaves the unit
            // untouched.
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.FillRectangle(new SolidBrush(backColor), DataArea);

            //画月份
            SizeF textSize;
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            Color textColor = isSelected ? style.SelectForeColor : style.TextForeColor;
            g.DrawString(text, style.TextFont, new SolidBrush(textColor), areaLocation.X + DataArea.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);
        }
        #endregion

        #region 月的方法
        /// <summary>
        /// Invokes the event only when there is a subscriber, so assignments made before anyone
        /// subscribes are silent.
        /// </summary>
        private void SendMonthChanged()
        {
            if (OnMonthChanged == null)
                return;
            OnMonthChanged(data);
        }
        #endregion

        #region 覆盖内容
        /// <summary>
        /// 返回带转动单位的显示内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Unpadded month with the unit: 3 gives 3月.
            return data.ToString() + "月";
        }
        #endregion
    }
}
