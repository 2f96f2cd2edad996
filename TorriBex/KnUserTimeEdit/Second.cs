/*
 * Holds the seconds part of a date-time editor and draws it as a two-digit number that fills its
 * whole rectangle, with no unit after it. It has no separate one-time paint: Draw clips to Area,
 * clears it in the selection-dependent colour and draws the number. That means Draw can be called
 * at any point once Area is set, and no SetUnitWidth step is needed. OperateData wraps wheel steps
 * between 0 and 59, and InputNumber builds the value from typed digits.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// 秒
    /// </summary>
    public class Second
    {
        #region 秒的变量定义
        /// <summary>
        /// Starts at the current second.
        /// </summary>
        int data = DateTime.Now.Second;
        bool isSelected = false;
        Point areaLocation = new Point(0, 0);
        Size areaSize = new Size(1, 1);
        int minValue = 0;
        int maxValue = 59;
        #endregion

        #region 秒的参数属性
        /// <summary>
        /// 秒的数据
        /// </summary>
        public int Data
        {
            get { return data; }
            set
            {
                // Clamps into 0–59: 75 → 59, -3 → 0.
                data = value < minValue ? minValue : value;
                data = data > maxValue ? maxValue : data;
            }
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

        #region 秒的功能方法
        /// <summary>
        /// 是否在秒的区域内
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        public bool Contains(Point mousePoint)
        {
            // Tests only the left edge: any point to its right, however far and at any height,
            // counts as inside.
            return areaLocation.X < mousePoint.X;
        }
        /// <summary>
        /// 鼠标滚轮操作 年月日
        /// </summary>
        /// <param name="style"></param>
        public void OperateData(Graphics g, bool isAdd, KnUserTimeEditStyle style)
        {
            // Selects the field before redrawing, so Draw uses the selection colours.
            isSelected = true;
            // 59 → 0 on wheel up and 0 → 59 on wheel down, written directly to the field; other
            // steps go through the clamping setter.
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
            // 4 then 2 gives 42. Adding 7 gives 427 > 59, so the value restarts at 7.
            int temp = data * 10 + number;
            Data = temp > maxValue ? number : temp;
            Draw(g, style);
        }
        /// <summary>
        /// 固定刷新的地方，比如鼠标单击或输入修改数据后的修改显示部分
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        public void Draw(Graphics g, KnUserTimeEditStyle style)
        {
            // Sets the clip to Area and leaves it on g, so the Clear below fills only this field's
            // rectangle.
            g.SetClip(Area);
            Color backColor = isSelected ? style.SelectBackColor : style.TextBackColor;
            g.Clear(backColor);

            //画秒
            SizeF textSize;
            // Pads to two digits, e.g. 08.
            string text = data < 10 ? ("0" + data.ToString()) : data.ToString();
            textSize = KnFontHelper.CalculateTextSize(g, text, style.TextFont);
            Color textColor = isSelected ? style.SelectForeColor : style.TextForeColor;
            // Right-aligned against Area's own right edge, because there is no unit to leave room
            // for; vertically centred, e.g. (20 − 14) / 2 = 3.
            g.DrawString(text, style.TextFont, new SolidBrush(textColor), areaLocation.X + areaSize.Width - textSize.Width, areaLocation.Y + (areaSize.Height - textSize.Height) / 2);

        }
        #endregion

        #region 覆盖内容
        /// <summary>
        /// 返回带转动单位的显示内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Plain number with no padding or unit.
            return data.ToString();
        }
        #endregion
    }
}
