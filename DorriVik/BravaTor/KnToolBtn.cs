/*
 * Models one clickable toolbar button: its position and size in pixels, images for default, hover,
 * selected and mini states, and hover and selection flags that callers set while they track the
 * mouse. VerfyEnter is the hit test that checks a mouse point against the stored bounds.
 */
using System;
using System.Linq;
using System.Drawing;

namespace DorriVik.BravaTor
{
    [Serializable()]
    public class KnToolBtn
    {
        #region 属性

        //鼠标是否已经划过按钮
        private bool isMouseIn = false;
        //是否已经选中
        private bool isSelect = false;

        public KnCandlestick.KnDrawLineBoxType type { get; set; }
        public KnCandlestick.KnCustomDrawType lineType { get; set; }

        public KnCandlestick.KnDrawLineFuncButton buttonType { get; set; }

        /// <summary>
        /// 按钮名称
        /// </summary>
        public string Name;
        public string Text;
        public object Tag;
        public ToolType ToolType;
        public int X;
        public int Y;
        public int Width;
        public int Height;

        private bool visible = true;
        private bool overWidth = false;

        public Image ImgDefult;
        public Image ImgMouseIn;
        public Image ImgSelect;
        public Image MiniImgDefault;
        public Image MiniImgSelect;
        /// <summary>
        /// NonSerialized, so after binary deserialization IsEnabled is false whatever value was
        /// saved.
        /// </summary>
        [NonSerialized]
        public bool IsEnabled;

        public bool IsMouseIn
        {
            get { return this.isMouseIn; }
            set { this.isMouseIn = value; }
        }

        public bool IsSelect
        {
            get { return this.isSelect; }
            set { this.isSelect = value; }
        }

        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public bool OverWidth
        {
            get { return this.overWidth; }
            set { this.overWidth = value; }
        }

        #endregion 属性

        #region 方法
        
        /// <summary>
        /// Builds a Rectangle from X, Y, Width and Height and reports whether p lies inside it. The
        /// left and top edges count as inside and the right and bottom edges do not, so with X = 10
        /// and Width = 30, x = 39 hits and x = 40 misses. A zero or negative Width or Height makes
        /// every point miss.
        /// </summary>
        public bool VerfyEnter(Point p)
        {
            Rectangle retangle = new Rectangle(X, Y, Width, Height);
            if (retangle.Contains(p))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion 方法
    }
}
