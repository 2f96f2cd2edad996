/*
 * Holds the state of one owner-drawn button: its bounds, its normal and selected images, its
 * flags, a status number, a tag and a background color. Draw paints the button onto a caller's
 * Graphics clipped to Rect, and VerfyEnter tests a point against the same Rect. Neither method
 * changes any field, so the owner must set Selected, Visible and the other flags itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorriVik.BravaTor
{
    public class KnOperButton{
		private string name=string.Empty, text = string.Empty;
		//按钮名称，按钮文本
		private object tag = null;
		//按钮Tag
		private Rectangle rect = new Rectangle(0, 0, 10, 10);
		//按钮区域
		private Point textPoint = new Point(0, 0);
		//文本区域
		private Image image, sImage;
		//按钮的背景图和选中背景图
		private bool mouseEnter = false;
		private bool selected = false;
		//控制按钮是否鼠标进入和选中状态
		private bool visible = true;
		//按钮是否可见
		private int status = 0;
		//用做区分按钮的不同状态
		private Color backColor;
		//按钮背景颜色

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public string Text {
			get { return text; }
			set { text = value; }
		}

		public object Tag {
			get { return tag; }
			set { tag = value; }
		}

		public Rectangle Rect {
			get { return rect; }
			set { rect = value; }
		}

		public Point TextPoint {
			get { return textPoint; }
			set { textPoint = value; }
		}

		public bool MouseEnter {
			get { return mouseEnter; }
			set { mouseEnter = value; }
		}

		public bool Selected {
			get { return selected; }
			set { selected = value; }
		}
		public bool Visible {
			get { return visible; }
			set { visible = value; }
		}

		public Image Image {
			get { return image; }
			set { image = value; }
		}

		public Image SImage {
			get { return sImage; }
			set { sImage = value; }
		}

		public int Status {
			get { return status; }
			set { status = value; }
		}

		public Color BackColor {
			get { return backColor; }
			set { backColor = value; }
		}

        public void Draw(System.Drawing.Graphics g)
        {
            // Unless both images are set, nothing is painted, not even the background.
            if (SImage == null || Image == null) 
                return;

            // The clip is confined to this rectangle while drawing and the caller's Graphics state
            // is restored on return.
            var state = g.Save();
            try
            {
            g.SetClip(Rect);
            
            // With the clip set to Rect, Clear fills only that rectangle, so a hidden button still
            // gets its background painted but no image.
            g.Clear(BackColor);

            if (!Visible)
                return;

            // The chosen image is stretched to Rect's width and height.
            g.DrawImage(this.Selected ? this.SImage : this.Image, Rect.X, Rect.Y, Rect.Width, Rect.Height); 
            }
            finally
            {
                // This runs on the early return for a hidden button too, so the caller's clip is
                // never left narrowed.
                g.Restore(state);
            }
        }
        /// <summary>
        /// All four edges count as inside. With Rect (0,0,10,10), both (0,0) and (10,10) return
        /// true, so the hit area spans 11 points on each axis.
        /// </summary>
        public bool VerfyEnter(Point p){
			if (p.X >= rect.X && p.Y >= rect.Y && p.X <= rect.X + rect.Width && p.Y <= rect.Y+rect.Height) {
				return true;
			}else {
				return false;
			}
		}
    }
}
