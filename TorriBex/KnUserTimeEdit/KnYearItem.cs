/*
 * Plain mutable state for one year cell: its year, index, hit rectangle and selection and hover
 * flags, with Contains for hit-testing.
 */
using System;
using System.Linq;
using System.Drawing;

namespace TorriBex.KnUserTimeEdit
{
    public class KnYearItem
    {
        public int index = 0;
        public int year = 1900;
        public Rectangle rectangle = new Rectangle(0,0,1,1);
        public bool isSelected = false;
        public bool isMouseIn = false;
        public bool Contains(Point point)
        {
            return rectangle.Contains(point);
        }
    }
}
