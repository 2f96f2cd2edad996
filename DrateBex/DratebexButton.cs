/*
 * Draws a downward triangle in the head strip and, once clicked, a three-item menu for 1, 5 or 10
 * depth levels; choosing an item raises EventButtonClick with that number. Clicks and drawing do
 * nothing until SetLevels(true), and the menu has items only after SetButtonText. MouseClick
 * toggles isShowMenu, MouseMove sets each item's Selected flag, and Draw reads both.
 */
using DorriVik;
using DorriVik.BravaTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DrateBex
{
    /// <summary>
    /// 盘口下拉按钮
    /// </summary>
    public class DratebexButton
    {
        

        /// <summary>
        /// Receives the Value of the picked menu item.
        /// </summary>
        public delegate void buttonClick(int flag);
        public event buttonClick EventButtonClick;
        /// <summary>
        /// Only its Y is used, to shift the triangle down in Draw.
        /// </summary>
        private Rectangle rectangle;

        /// <summary>
        /// 按钮
        /// </summary>
        Dictionary<string, HandicapButton> handicapButtons = new Dictionary<string, HandicapButton>();

        /// <summary>
        /// Menu open state. A click on the triangle sets it, and the next click anywhere clears it.
        /// </summary>
        bool isShowMenu = false;

        DrateBexButtonStyle style = new DrateBexButtonStyle();

        /// <summary>
        /// Gates both clicks and drawing; set through SetLevels.
        /// </summary>
        public bool useDepthMarket = false;

       

        public void SetStyle(DrateBexButtonStyle style)
        {
            this.style = style;
        }


    
        public void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        /// <summary>
        /// 设置按钮文字
        /// </summary>
        /// <param name="oneLevelsText"></param>
        /// <param name="fiveLevelsText"></param>
        /// <param name="tenfiveLevelsText"></param>
        public void SetButtonText(string oneLevelsText, string fiveLevelsText, string tenfiveLevelsText)
        {
            // Clearing first lets this method run again, because Dictionary.Add throws on a
            // repeated key.
            handicapButtons.Clear();
            HandicapButton item = new HandicapButton();
            item.Name = "oneLevels";
            item.Text = oneLevelsText;
            item.Value = 1;
            // Items sit at fixed positions at X 131, stacked at Y 20, 46 and 72 with height 26, so
            // they touch. They do not follow the rectangle or the style.
            item.Rect = new Rectangle(131, 20, 100, 26);
            handicapButtons.Add(item.Name, item);

            HandicapButton item1 = new HandicapButton();
            item1.Name = "fiveLevels";
            item1.Text = fiveLevelsText;
            item1.Value = 5;
            item1.Rect = new Rectangle(131, 46, 100, 26);
            handicapButtons.Add(item1.Name, item1);


            HandicapButton item2 = new HandicapButton();
            item2.Name = "tenLevels";
            item2.Text = tenfiveLevelsText;
            item2.Value = 10;
            item2.Rect = new Rectangle(131, 72, 100, 26);
            handicapButtons.Add(item2.Name, item2);
        }


        public void SetLevels(bool tempDepth)
        {
            useDepthMarket = tempDepth;
        }



        public void MouseClick(Point point)
        {

            if (!useDepthMarket) return;

            if (!isShowMenu)
            {
                // The menu opens only if the click falls in OperRect as stored. Draw shifts the
                // triangle down by rectangle.Y, so the two match while the head sits at Y 0, as
                // CreateHeadLayer places it.
                isShowMenu = style.OperRect.Contains(point);
            }
            else
            {
                // On the second click, the first item containing the point fires, and a click
                // anywhere closes the menu.
                foreach (var item in handicapButtons.Values)
                {
                    if (item.Rect.Contains(point))
                    {
                        if (EventButtonClick != null) EventButtonClick(item.Value);
                        break;
                    }
                }
                isShowMenu = false;
            }


        }

        /// <summary>
        /// Returns true if the point is over an item. While the menu is closed, it returns false
        /// and leaves the flags as they were.
        /// </summary>
        public bool MouseMove(Point point)
        {
            bool flag = false;
            if (isShowMenu)
            {
                foreach (var item in handicapButtons.Values)
                {
                    if (item.Rect.Contains(point))
                    {
                        item.Selected = true;
                        flag = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }

            return flag;
        }

     

        public void Draw(Graphics graphics)
        {
            if (!useDepthMarket) return;

            Point[] ponints = new Point[0];

            // The triangle points down: its top edge spans OperRect and its tip is at the
            // horizontal centre of the bottom.
            ponints = new Point[]
                {
                    new Point(style.OperRect.X,rectangle.Y+style.OperRect.Y),
                    new Point(style.OperRect.X+style.OperRect.Width,rectangle.Y+style.OperRect.Y),
                    new Point(style.OperRect.X+style.OperRect.Width/2,rectangle.Y+style.OperRect.Height+style.OperRect.Y)
                };
            graphics.FillPolygon(style.operBrush, ponints);


            if (isShowMenu)
            {
                foreach (var item in handicapButtons.Values)
                {
                    if (item.Selected)
                    {
                        // Hovered items are filled a lighter grey than the others.
                        graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, 100, 100)), item.Rect);
                    }
                    else
                    {
                        graphics.FillRectangle(new SolidBrush(Color.FromArgb(40, 40, 40)), item.Rect);
                    }
                    graphics.DrawString(item.Text, KnFontHelper.GetFont("微软雅黑", "13"), new SolidBrush(Color.White), new Point(item.Rect.X + 20, item.Rect.Y + 4));
                }
            }
        }
    }
}
