/*
 * Holds the settable state of one clickable button area: its name, its bounding rectangle, its
 * normal and selected background colours, its text colour and a mouse-over flag. Nothing here
 * draws anything or handles input, so whatever code owns an instance reads and writes these
 * properties.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using DorriVik;
namespace TorriBex.KnFrameForm
{
    public class KnFuncButton
    {
        public string ButtonName
        {
            get { return buttonName; }
            set { buttonName = value; }
        }
        public Rectangle ButtonRange
        {
            get { return buttonRange; }
            set { buttonRange = value; }
        }
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        public Color SelectBackColor
        {
            get { return selectBackColor; }
            set { selectBackColor = value; }
        }
        public bool IsMouseIn
        {
            get { return isMouseIn; }
            set { isMouseIn = value; }
        }
        private string buttonName = string.Empty;
        /// <summary>
        /// The default is a 1×1 rectangle at the origin, so a button whose range is never set
        /// covers a single pixel.
        /// </summary>
        private Rectangle buttonRange = new Rectangle(0, 0, 1, 1);
        private Color backColor = Color.FromArgb(166, 188, 210);
        private Color foreColor = Color.White;
        private Color selectBackColor = Color.Red;
        private bool isMouseIn = false;
    }
}
