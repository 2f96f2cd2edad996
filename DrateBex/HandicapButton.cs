/*
 * One menu entry holding its key name, shown text, the depth value sent on click, its hit
 * rectangle and a hover flag.
 */
using System.Drawing;

namespace DrateBex
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class HandicapButton
    {


        public string Name = string.Empty;
        public string Text = string.Empty;
        public int Value = 0;
        public Rectangle Rect = new Rectangle(0, 0, 150, 26);
        public bool Selected = false;
    }
}
