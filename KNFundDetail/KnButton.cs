/*
 * Holds one button's state as plain properties with no logic of its own: a name, caption text,
 * bounding rectangle, two images and a selection flag, each kept in a backing field and returned
 * or replaced unchanged.
 */
using System.Windows.Forms;
using System.Drawing;

namespace KNFundDetail
{
    public class KnButton
    {
        public KnButton()
        {

        }

        /// <summary>
        /// Name and text start as empty strings rather than null, so reading them before assignment
        /// never gives null.
        /// </summary>
        private string buttonName = "";
        public string ButtonName
        {
            get
            {
                return buttonName;
            }
            set
            {
                buttonName = value;
            }
        }
        private string buttonText = "";
        public string ButtonText
        {
            get
            {
                return buttonText;
            }
            set
            {
                buttonText = value;
            }
        }
        /// <summary>
        /// Rectangle is a struct, so this starts at location 0,0 with size 0x0, and the getter
        /// returns a copy: to change one coordinate, assign a whole new Rectangle to ButtonRect.
        /// </summary>
        private Rectangle buttonRect = new Rectangle();
        public Rectangle ButtonRect
        {
            get
            {
                return buttonRect;
            }
            set
            {
                buttonRect = value;
            }
        }
        /// <summary>
        /// Both images stay null until assigned.
        /// </summary>
        private Image image = null;
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }
        private Image moveImage = null;
        public Image MoveImage
        {
            get
            {
                return moveImage;
            }
            set
            {
                moveImage = value;
            }
        }
        /// <summary>
        /// Starts false; setting it stores the value without raising any event.
        /// </summary>
        private bool selected = false;
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }
    }

}
