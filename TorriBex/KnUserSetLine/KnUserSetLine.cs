/*
 * Renders a picker box whose preview and drop-arrow button follow SetLineStyleType: a colour fill,
 * a dashed line or a line of the chosen width. In colour mode a press opens the ColorDialog; in
 * the other modes it opens the dropDown list. The list's rows come from IniLineItems, and a choice
 * returns through OnSelectSetLineStyle into the select fields before the list asks this control to
 * redraw. The dropDown receives its parent and line type only in the Load handler, so IniLineItems
 * should run after the type is set and before the list is first opened. Every draw is composed in
 * an off-screen bitmap and then blitted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DorriVik.BravaTor;

namespace TorriBex.KnUserSetLine
{
    public partial class KnUserSetLine : UserControl
    {
        #region 私有变量
        private SetLineType setLineStyleType = SetLineType.SetLineColor;
        private Color selectColor = Color.FromArgb(200, 200, 200);
        private DashStyle selectDashStyle = DashStyle.Solid;
        /// <summary>
        /// Dash pattern for the preview and for the solid and width rows built by IniLineItems;
        /// entries alternate dash and gap lengths in multiples of the pen width.
        /// </summary>
        private float[] selectDashArray = new float[] {5, 2};
        private float selectLineWidth = 1;
        private List<Color> colorList = new List<Color>();
        private List<float[]> dashArrayList = new List<float[]>();
        private List<float> lineWidthList = new List<float>();
        /// <summary>
        /// Rows keyed by their display index; AddItems hands this same dictionary to dropDown, so
        /// Clear in IniLineItems also empties the list it holds.
        /// </summary>
        private Dictionary<int, SetLineItem> setLineItems = new Dictionary<int, SetLineItem>();
        private int buttonWidth = 17;
        private int margin = 3;

        /// <summary>
        /// Bounds of the drop-arrow button at the right edge, set on Load and on resize; at the
        /// default 111x24 size it is (93, 0, 17, 23).
        /// </summary>
        private Rectangle buttonRectange = new Rectangle(0, 0, 1, 1);
        private dropDown dropDown = new dropDown();
        private KnSetLineDropDownStyle style = new KnSetLineDropDownStyle();
        #endregion

        /// <summary>
        /// 控件的线条类型
        /// </summary>
        [Category("外观"), Description("控件设置线条的类型，包括设置线条颜色、线条线型、线条粗细等。"), DefaultValue(SetLineType.SetLineColor)]
        public SetLineType SetLineStyleType
        {
            get { return setLineStyleType; }
            set { setLineStyleType = value; }
        }

        /// <summary>
        /// 选择的颜色
        /// </summary>
        [Browsable(false)]
        public Color SelectColor
        {
            get { return selectColor; }
            set { selectColor = value; }
        }

        /// <summary>
        /// 选中的线型
        /// </summary>
        [Browsable(false)]
        public DashStyle SelectDashStyle
        {
            get { return selectDashStyle; }
            set { selectDashStyle = value; }
        }

        /// <summary>
        /// 设置的点数组
        /// </summary>
        [Browsable(false)]
        public float[] SelectDashArray
        {
            get { return selectDashArray; }
            set { selectDashArray = value; }
        }

        /// <summary>
        /// 选择线条的宽度
        /// </summary>
        [Browsable(false)]
        public float SelectLineWidth
        {
            get { return selectLineWidth; }
            set { selectLineWidth = value; }
        }

        public KnUserSetLine()
        {
            InitializeComponent();
            // Four dash patterns that IniLineItems offers after the solid row, and five widths in
            // pixels for width mode.
            dashArrayList = new List<float[]>() { new float[] { 8, 4 }, new float[] { 4, 4 }, new float[] { 8, 4, 4, 4 }, new float[] { 8, 4, 4, 4, 4, 4 } };
            lineWidthList = new List<float>() { 1, 2, 3, 4, 5};
        }

        public void SetStyle(KnSetLineDropDownStyle style)
        {
            this.style = style;
            // Redraws at once through a temporary Graphics rather than waiting for a Paint.
            using (Graphics g = this.CreateGraphics()) DrawImage(g, false);
            if (this.dropDown == null)
                return;
            dropDown.SetStyle(style);
        }

        public void IniLineItems()
        {
            // Clearing first lets the method run again, since Dictionary.Add throws on a key
            // already present.
            setLineItems.Clear();
            int index = 0;
            switch (setLineStyleType)
            {
                case SetLineType.SetLineColor:
                    break;
                case SetLineType.SetLineDash:
                    // Dash mode gets five rows: index 0 solid, then indices 1 to 4 tagged Dot with
                    // one pattern each. Width mode gets widths 1 to 5 at indices 0 to 4, and
                    // colour mode gets none.
                    setLineItems.Add(index, GetLineItem(index, selectColor, selectLineWidth, DashStyle.Solid, selectDashArray));
                    index++;
                    foreach (float[] iter in dashArrayList)
                    {
                        setLineItems.Add(index, GetLineItem(index, selectColor, selectLineWidth, DashStyle.Dot, iter));
                        index++;
                    }
                    break;
                case SetLineType.SetLineWidth:
                    foreach (float iter in lineWidthList)
                    {
                        setLineItems.Add(index, GetLineItem(index, selectColor, iter, DashStyle.Solid, selectDashArray));
                        index++;
                    }
                    break;
            }
            dropDown.AddItems(setLineItems);
        }

        private SetLineItem GetLineItem(int index, Color lineColor, float lineWidth, DashStyle dashStyle, float[] dashArray)
        {
            SetLineItem item = new SetLineItem();
            item.index = index;
            item.lineColor = lineColor;
            item.lineWidth = lineWidth;
            item.dashStyle = dashStyle;
            item.dashArray = dashArray;
            item.isSelect = false;
            return item;
        }

        private void KnUserSetLine_Load(object sender, EventArgs e)
        {
            dropDown.ParentControl = this;
            // The type is copied once here; a later SetLineStyleType change does not reach the
            // list.
            dropDown.SetLineStyleType = setLineStyleType;
            buttonRectange = new Rectangle(this.Width - 1 - buttonWidth, 0, buttonWidth, this.Height - 1);
            this.Paint += new PaintEventHandler(KnUserSetLine_Paint);
            this.SizeChanged += new EventHandler(KnUserSetLine_SizeChanged);
            this.MouseDown += new MouseEventHandler(KnUserSetLine_MouseDown);

            dropDown.OnSelectSetLineStyle += new dropDown.SelectSetLineStyle(dropDown_OnSelectSetLineStyle);
        }

        private void dropDown_OnSelectSetLineStyle(SetLineItem item)
        {
            switch (setLineStyleType)
            {
                case SetLineType.SetLineColor:
                    break;
                case SetLineType.SetLineDash:
                    // The array is the same instance held in dashArrayList, not a copy. The
                    // preview is redrawn by dropDown after this returns.
                    this.selectDashStyle = item.dashStyle;
                    this.selectDashArray = item.dashArray;
                    break;
                case SetLineType.SetLineWidth:
                    this.selectLineWidth = item.lineWidth;
                    break;
            }
        }

        /// <summary>
        /// 刷新样式
        /// </summary>
        /// <param name="isSelected"></param>
        public void RefreshImage(bool isSelected)
        {
            using (Graphics g = this.CreateGraphics()) DrawImage(g, isSelected);
        }

        private void KnUserSetLine_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.DesignMode)
                return;
            // Colour mode skips the list: the dialog opens on the current colour, and its Color is
            // read back and previewed. A press anywhere on the control counts, not only on the
            // button.
            if (setLineStyleType == SetLineType.SetLineColor)
            {
                colorDialog.Color = selectColor;
                colorDialog.ShowDialog();
                selectColor = colorDialog.Color;
                using (Graphics g = this.CreateGraphics()) DrawImage(g, false);
                return;
            }
            // While the list is open another press does nothing; otherwise the border is drawn in
            // the selected colour until the list closes or loses focus.
            if (dropDown.Visible)
                return;
            using (Graphics g = this.CreateGraphics()) DrawImage(g, true);
            dropDown.ShowDropDown();
        }

        private void KnUserSetLine_Paint(object sender, PaintEventArgs e)
        {
            DrawImage(e.Graphics, false);
        }

        private void KnUserSetLine_SizeChanged(object sender, EventArgs e)
        {
            buttonRectange = new Rectangle(this.Width - 1 - buttonWidth, 0, buttonWidth, this.Height - 1);
        }

        private void DrawImage(Graphics graphics, bool isSelected)
        {
            // A zero-size Bitmap cannot be created, so nothing is drawn for an empty control.
            if (this.Width <= 0 || this.Height <= 0)
                return;
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics graph = Graphics.FromImage(bmp);
            graph.Clear(style.BackColor);
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            graph.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            graph.CompositingQuality = CompositingQuality.HighQuality;
            graph.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Color borderColor = isSelected ? style.BorderSelectColor : style.BorderColor;
            Pen borderPen = new Pen(borderColor);
            graph.DrawRectangle(borderPen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            graph.DrawRectangle(borderPen, new Rectangle(this.Width - 1 - buttonWidth, 0, buttonWidth, this.Height - 1));

            int triangleWidth = 8;
            int triangleHeight = 6;
            // The arrow is a V: with button width 17 and height 24, xMargin = (17-8)/2 = 4 and
            // yMargin = 9, so both strokes run from y 9 down to the middle x at y 23-9 = 14.
            int xMargin = (buttonRectange.Width - triangleWidth) / 2;
            int yMargin = (this.Height - triangleHeight) / 2;
            Pen arrowPen = new Pen(borderColor, 1.7f);
            graph.DrawLine(arrowPen, buttonRectange.X + xMargin, buttonRectange.Y + yMargin, buttonRectange.X + buttonRectange.Width / 2f, buttonRectange.Y + buttonRectange.Height - yMargin);
            graph.DrawLine(arrowPen, buttonRectange.X + buttonRectange.Width - xMargin, buttonRectange.Y + yMargin, buttonRectange.X + buttonRectange.Width / 2f, buttonRectange.Y + buttonRectange.Height - yMargin);

            DrawLine(graph);
            
            // Only the finished bitmap reaches the target, so the box appears in one step.
            graphics.DrawImage(bmp, 0, 0);
            arrowPen.Dispose();
            borderPen.Dispose();
            graph.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// 绘制设置线，线条颜色，线型，线宽都在这里绘制。
        /// </summary>
        /// <param name="graphics">控件缓存图片的画布</param>
        private void DrawLine(Graphics graphics)
        {
            // Preview area inside the border, left of the button: at 111x24 it is (3, 3, 87, 17),
            // and lines run at y 11 from x 6 to x 81.
            Rectangle rect = new Rectangle(margin, margin, this.Width - 1 - buttonWidth - margin * 2, this.Height - 1 - margin * 2);
            graphics.FillRectangle(new SolidBrush(style.BackColor), rect);
            switch (setLineStyleType)
            {
                case SetLineType.SetLineColor:
                    graphics.FillRectangle(new SolidBrush(selectColor), rect);
                    break;
                case SetLineType.SetLineDash:
                    Pen penType = new Pen(selectColor, selectLineWidth);
                    // Any non-solid choice uses its pattern. Assigning DashPattern makes the pen's
                    // style Custom, so at width 2 the pattern {8, 4} draws 16 px dashes with 8 px
                    // gaps.
                    if (selectDashStyle != DashStyle.Solid)
                    {
                        penType.DashStyle = DashStyle.DashDotDot;
                        penType.DashPattern = selectDashArray;
                    }
                    graphics.DrawLine(penType, rect.X + margin, rect.Y + rect.Height / 2, rect.Width - margin * 2, rect.Y + rect.Height / 2);
                    penType.Dispose();
                    break;
                case SetLineType.SetLineWidth:
                    // Width mode previews the chosen width with a solid pen.
                    Pen penWidth = new Pen(selectColor, selectLineWidth);
                    graphics.DrawLine(penWidth, rect.X + margin, rect.Y + rect.Height / 2, rect.Width - margin * 2, rect.Y + rect.Height / 2);
                    penWidth.Dispose();
                    break;
            }
        }
    }
}
