/*
 * Describes one row's on-screen view: its index, its row key and the rectangle it occupies, with
 * hit tests that check a point, or only a vertical position, against that rectangle.
 */
using System.Drawing;

namespace TorriBex.KnUserGrid
{
    public class KnGridView
    {
        private int index = -1;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        private string keyValue = string.Empty;

        public string KeyValue
        {
            get { return keyValue; }
            set { keyValue = value; }
        }

        private Rectangle viewRange = new Rectangle(0, 0, 1, 1);

        public Rectangle ViewRange
        {
            get { return viewRange; }
            set { viewRange = value; }
        }

        public bool VerifyMouse(Point p)
        {
            return viewRange.Contains(p);
        }

        /// <summary>
        /// Both edges count, unlike Rectangle.Contains: with Y 10 and Height 20, every pointY from
        /// 10 through 30 passes.
        /// </summary>
        public bool VerifyMouseY(int pointY)
        {
            return !(viewRange.Y > pointY) && !((viewRange.Y + viewRange.Height) < pointY);
        }
    }
}
