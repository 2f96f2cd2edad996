/*
 * A Panel that paints a titled frame: a border, square or with cut corners, with a gap near the
 * top left where the group name is drawn. An optional second border can be drawn one pixel further
 * out. Color and font properties read and write the style object, and SetStyle swaps that object
 * and invalidates. OnPaint and the SizeChanged handler call InvokeDraw, which marshals to the UI
 * thread. Draw takes the parent's back color and builds each outline through getBorderPoints,
 * which also draws the title. It then copies the bitmap to the screen through CreateGraphics.
 * Nothing is drawn while the control has no parent or a zero dimension.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using System.Drawing.Drawing2D;

namespace TorriBex.KnUserGroupBox
{
    public partial class KnUserGroupBox : Panel
    {
        /// <summary>
        /// 控件样式
        /// </summary>
        KnUserGroupBoxStyle groupStyle = new KnUserGroupBoxStyle();

        #region Style Property
        [Category("外观"), Description("分组名称")]
        public string GroupName
        {
            get { return groupName; }
            // The setter does not invalidate, so a new name shows on the next paint.
            set { groupName = value; }
        }
        string groupName = "GroupBox";

        [Category("外观"), Description("是否启用圆角边框")]
        public bool IsRounderRegion
        {
            get { return groupStyle.IsRounderRegion; }
            set { groupStyle.IsRounderRegion = value; isRounderRegion = value; }
        }
        /// <summary>
        /// This field is what getBorderPoints reads; the IsRounderRegion setter writes it along
        /// with the style.
        /// </summary>
        bool isRounderRegion = true;

        [Category("外观"), Description("是否启用双层边框")]
        public bool IsBorderDrawDoubleLine
        {
            get { return groupStyle.IsBorderDrawDoubleLine; }
            set { groupStyle.IsBorderDrawDoubleLine = value; }
        }
        

        public override Color BackColor
        {
            get
            {
                return groupStyle.ControlBackColor;
            }
            set
            {
                // Returning on an unchanged color matters because Draw assigns BackColor on every
                // paint, and an Invalidate there would queue yet another paint.
                if (groupStyle.ControlBackColor == value) return;

                groupStyle.ControlBackColor = value;
                this.Invalidate();
            }
        }

        public override Color ForeColor
        {
            // ForeColor and Font map onto the title's color and font; neither setter invalidates.
            get { return groupStyle.NameColor; }
            set { groupStyle.NameColor = value; }
        }

        public override Font Font
        {
            get { return groupStyle.NameFont; }
            set { groupStyle.NameFont = value; }
        }
        #endregion
        #region KnUserGroupBox
        public KnUserGroupBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Region

        /// <summary>
        /// 为控件指定一个样式，使其具有不同的外观
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnUserGroupBoxStyle style)
        {
            groupStyle = style;
            this.Invalidate();
        }

        private void KnUserGroupBox_Load(object sender, System.EventArgs e)
        {
            this.SizeChanged += new EventHandler(KnUserGroupBox_SizeChanged);
            this.ParentChanged += new EventHandler(KnUserGroupBox_ParentChanged);
        }


        private void KnUserGroupBox_SizeChanged(object sender, System.EventArgs e)
        {
            InvokeDraw();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draw runs after the base painting and ignores e.Graphics, writing to the screen
            // through its own Graphics instead.
            InvokeDraw();
        }

        #endregion

        private void InvokeDraw()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until Draw has finished on the control's thread.
                this.Invoke(new Action(() => Draw()));
            }
            else
            {
                Draw();
            }
        }

        private void Draw()
        {
            if (this.Width == 0 || this.Height == 0) return;
            if (this.Parent == null) return;
            // The frame background always follows the parent's color, replacing whatever SetStyle
            // supplied.
            BackColor = this.Parent.BackColor;
            groupStyle.ControlBackColor = this.Parent.BackColor;
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.Clear(groupStyle.ControlBackColor);

            Pen penInner = new Pen(groupStyle.BorderColorInner);
            // The title text is drawn inside getBorderPoints, so it is drawn once per outline call,
            // twice when double line is on.
            g.DrawLines(penInner, getBorderPoints(g, true));

            if (groupStyle.IsBorderDrawDoubleLine)
            {
                Pen penOucter = new Pen(groupStyle.BorderColorOuter);
                g.DrawLines(penOucter, getBorderPoints(g, false));
            }

            using (Graphics screen = CreateGraphics())
            {
                // Going through CreateGraphics lets the SizeChanged path, which has no
                // PaintEventArgs, share this code.
                screen.DrawImage(bitmap, 0, 0);
            }
            g.Dispose();
            bitmap.Dispose();
        }

        private Point[] getBorderPoints(Graphics graphics, bool isInnerBorder)
        {
            // Font returns the style's NameFont, the same font used to draw the title, so the
            // measured width matches the drawn text.
            SizeF nameSize = KnFontHelper.CalculateTextSize(graphics, groupName, Font);
            int titleStart = 6;
            // The title gap runs from x = 6 to the text end, capped 6 pixels short of the right
            // edge; e.g. a 50-pixel name gives titleEnd 56 in a 200-wide box but 34 in a 40-wide
            // box.
            int titleEnd = (int)System.Math.Min(titleStart + nameSize.Width, this.Width - 6);
            // With a name, the top edge runs through half the font height so it meets the title
            // midway; an empty name puts it at y = 0.
            int titleTextTop = groupName.Length == 0 ? 0 : FontHeight / 2;

            // The text is right-aligned to titleEnd at x = titleEnd - width + 1, which is 7 when
            // it fits and moves left when the cap applies.
            graphics.DrawString(groupName, groupStyle.NameFont, new SolidBrush(groupStyle.NameColor), titleEnd - nameSize.Width + 1, 0);

            // Each corner is cut by a diagonal spanning 2 pixels on each axis.
            int angleSize = 2;
            if (isInnerBorder)
            {

                if (isRounderRegion)
                {
                    // The path starts at the left end of the title gap, goes left, down, across
                    // the bottom, up the right side and back to titleEnd, so DrawLines leaves the
                    // gap open.
                    Point[] points = new Point[]
                    {
            new Point(titleStart,titleTextTop),    
            new Point(1 + angleSize,titleTextTop),
            new Point(1,titleTextTop+angleSize),
            new Point(1,Height-2-angleSize),
            new Point(1+angleSize,Height-2),
            new Point(Width-2-angleSize,Height-2),
            new Point(Width - 2,Height-2-angleSize),
            new Point(Width - 2,titleTextTop+angleSize),
            new Point(Width-2-angleSize,titleTextTop),
            new Point(titleEnd,titleTextTop)            
            };
                    return points;
                }
                else
                {

                    Point[] points = new Point[]
                    {
            new Point(titleStart,titleTextTop),    
            new Point(1,titleTextTop),    
            new Point(1,Height-2),
            new Point(Width-2,Height-2),
            new Point(Width-2,titleTextTop),
            new Point(titleEnd,titleTextTop)            
            };

                    return points;

                }

            }
            else
            {
                if (isRounderRegion)
                {
                    // The outer outline is the inner one pushed one pixel outward: x = 0 and Width
                    // - 1, bottom at Height - 1, top at titleTextTop - 1, which is y = -1 for an
                    // empty name.
                    Point[] points = new Point[]
                    {
            new Point(titleStart,titleTextTop-1),    
            new Point(angleSize,titleTextTop-1),
            new Point(0,titleTextTop-1+angleSize),
            new Point(0,Height-1-angleSize),
            new Point(angleSize,Height-1),
            new Point(Width-1-angleSize,Height-1),
            new Point(Width-1,Height-1-angleSize),
            new Point(Width-1,titleTextTop-1+angleSize),
            new Point(Width-1-angleSize,titleTextTop-1),
            new Point(titleEnd,titleTextTop-1)            
            };
                    return points;
                }
                else
                {
                    Point[] points = new Point[]
                    {
            new Point(titleStart,titleTextTop-1),    
            new Point(0,titleTextTop-1),
            new Point(0,Height-1),
            new Point(Width-1,Height-1),
            new Point(Width-1,titleTextTop-1),
            new Point(titleEnd,titleTextTop-1)    
            };

                    return points;
                }
            }
        }

        private void KnUserGroupBox_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null) return;
            // A null parent, as after removal, is ignored; otherwise the parent's color goes into
            // both the control and the style.
            BackColor = this.Parent.BackColor;
            groupStyle.ControlBackColor = this.Parent.BackColor;
        }
    }
}
