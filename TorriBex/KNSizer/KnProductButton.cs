/*
 * Holds the state of one button on a product window: its name, display text, exchange ID, window
 * type, an arbitrary tag, and its hover, selection and visibility flags. It does no drawing
 * itself. Rect and TextPoint hold where the button and its text are placed, and VerfyEnter
 * hit-tests a point against Rect.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using DorriVik.BravaTor;

namespace TorriBex.KNSizer
{
    /// <summary>
    /// 产品窗口下按钮
    /// </summary>
    public class KnProductButton
    {
        /// <summary>按钮名称</summary>
        private string name = string.Empty;

        /// <summary>按钮名称</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>按钮对应的交换ID</summary>
        private string exchangeID;

        /// <summary>按钮对应的交换ID</summary>
        public string ExchangeID
        {
            get { return exchangeID; }
            set { exchangeID = value; }
        }

        /// <summary>按钮名称显示名称</summary>
        private string text = string.Empty;

        /// <summary>按钮名称显示名称</summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>窗口类型</summary>
        private ProductSizerType sizerType = ProductSizerType.Product;

        /// <summary>窗口类型</summary>
        public ProductSizerType SizerType
        {
            get { return sizerType; }
            set { sizerType = value; }
        }

        /// <summary>附带数值</summary>
        private object tag = null;

        /// <summary>附带数值</summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>按钮绘制的矩形</summary>
        private Rectangle rect = new Rectangle(0, 0, 10, 10);

        /// <summary>按钮绘制的矩形</summary>
        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        /// <summary>按钮绘制的文字起始点</summary>
        private PointF textPoint = new Point(0, 0);

        /// <summary>按钮绘制的文字起始点</summary>
        public PointF TextPoint
        {
            // The backing field is initialised from an integer Point, which converts implicitly to
            // PointF.
            get { return textPoint; }
            set { textPoint = value; }
        }

        /// <summary>鼠标是否在按钮上进入</summary>
        private bool mouseEnter = false;

        /// <summary>鼠标是否在按钮上进入</summary>
        public bool MouseEnter
        {
            get { return mouseEnter; }
            set { mouseEnter = value; }
        }

        /// <summary>按钮是否选中</summary>
        private bool selected = false;

        /// <summary>按钮是否选中</summary>
        public bool Selected
        {
            // Plain flag with no side effects; whatever reads it decides how a selected button
            // looks.
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>是否显示</summary>
        private bool visible=true;

        /// <summary>是否显示</summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }


        /// <summary>
        /// Tests whether a point lies in Rect with all four edges inclusive, so for Rect (0, 0, 10,
        /// 10) the point (10, 10) counts as inside, unlike Rectangle.Contains. Visible and Selected
        /// are not consulted.
        /// </summary>
        public bool VerfyEnter(Point p)
        {
            if (p.X >= this.rect.X && p.Y >= this.rect.Y && p.X <= this.rect.X + this.rect.Width && p.Y <= this.rect.Y + this.rect.Height)
            {
                return true;
            }

            return false;
        }
    }
}
