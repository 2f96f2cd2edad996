using System.Drawing;

namespace KNOrderDetail
{
    /// <summary>
    /// Holds a button's name, caption, layout flag, bounds and hover state, with no checks or side
    /// effects on any setter.
    /// </summary>
    public class KnFuncButton
    {
        private string buttonName = "button";

        public string ButtonName
        {
            get { return buttonName; }
            set { buttonName = value; }
        }

        private string buttonText = "button";

        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; }
        }

        private bool isHorizon = false;

        public bool IsHorizon
        {
            get { return isHorizon; }
            set { isHorizon = value; }
        }

        /// <summary>
        /// Starts as a 1x1 rectangle at the origin until a caller assigns real bounds.
        /// </summary>
        private Rectangle buttonRectangle = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy; to change the bounds, assign a
        /// whole new Rectangle.
        /// </summary>
        public Rectangle ButtonRectangle
        {
            get { return buttonRectangle; }
            set { buttonRectangle = value; }
        }

        private bool isMouseIn = false;

        public bool IsMouseIn
        {
            get { return isMouseIn; }
            set { isMouseIn = value; }
        }
    }
}
