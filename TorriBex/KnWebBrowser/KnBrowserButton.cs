/*
 * Holds one header tab's state: its name, selection and close-hover flags, outline points, close
 * box, label and WebBrowser; Move shifts those shapes sideways.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace TorriBex.KnWebBrowser
{
    public class KnBrowserButton
    {
        public string tabName = string.Empty;

        public bool Selected = false;

        public bool CSelected = false;

        public Point[] rectangle = new Point[0];

        public Rectangle closeRect = new Rectangle();

        public string text = string.Empty;

        public WebBrowser webBrowser = null;

        public void Move(int point)
        {
            // Adds point to every outline X and to the close box X; negative values move the tab
            // left, as RemoveTab does.
            for (int i = 0; i < rectangle.Count(); i++)
            {
                rectangle[i].X = rectangle[i].X + point;
            }

            closeRect.X = closeRect.X + point;
        }
    }
}
