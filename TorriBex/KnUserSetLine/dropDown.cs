/*
 * Pops up under a KnUserSetLine as a ToolStripDropDown hosting two panels. The outer panel paints
 * the border, and an inner panel one pixel in lists the items as 20 px rows placed by each item's
 * index. Mouse moves flag the hovered row through the items' isSelect and repaint only rows whose
 * flag changed. A press on a row raises OnSelectSetLineStyle, asks the parent to redraw and closes
 * the list. The items dictionary is the parent's own, given by AddItems, and ParentControl must be
 * set before ShowDropDown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using DorriVik.BravaTor;

namespace TorriBex.KnUserSetLine
{
    public partial class dropDown : ToolStripDropDown
    {
        private KnSetLineDropDownStyle style = new KnSetLineDropDownStyle();
        private SetLineType setLineStyleType = SetLineType.SetLineColor;
        private Panel panel;
        private Panel panelShow;
        /// <summary>
        /// Owner the list opens under and whose preview it refreshes on a pick or on lost focus;
        /// KnUserSetLine sets it on load.
        /// </summary>
        private KnUserSetLine parentControl;
        private Dictionary<int, SetLineItem> setLineItems = new Dictionary<int, SetLineItem>();
        private int rowHeight = 20;
        private int margin = 2;

        public delegate void SelectSetLineStyle(SetLineItem item);
        public event SelectSetLineStyle OnSelectSetLineStyle;

        public SetLineType SetLineStyleType
        {
            get { return setLineStyleType; }
            set { setLineStyleType = value; }
        }

        public KnUserSetLine ParentControl
        {
            get { return parentControl; }
            set { parentControl = value; }
        }

        public void SetStyle(KnSetLineDropDownStyle style)
        {
            this.style = style;
        }

        public dropDown()
        {
            InitializeComponent();
            panel = new Panel();
            panel.Size = new Size(10, 10);
            panelShow = new Panel();
            panelShow.Location = new Point(1, 1);
            // Starts 8x8; anchoring to all four sides keeps it one pixel inside panel when
            // ShowDropDown resizes that.
            panelShow.Size = new Size(panel.Width - 2, panel.Height - 2);
            panel.Controls.Add(panelShow);
            panelShow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel.Paint += new PaintEventHandler(panel_Paint);
            panelShow.Paint += new PaintEventHandler(panelShow_Paint);
            panelShow.MouseDown += new MouseEventHandler(panelShow_MouseDown);
            panelShow.MouseMove += new MouseEventHandler(panelShow_MouseMove);
            panelShow.MouseLeave += new EventHandler(panelShow_MouseLeave);
            // LostFocus lets the parent drop its selected border when the list goes away without a
            // pick.
            panelShow.LostFocus += new EventHandler(panelShow_LostFocus);
        }

        public dropDown(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public void AddItems(Dictionary<int, SetLineItem> setLineItems)
        {
            this.setLineItems = setLineItems;
        }

        public void ShowDropDown()
        {
            // Matches the parent's width and sizes the rows by item count. A fresh host replaces
            // any earlier item, so only one panel is shown, just below the parent's bottom edge.
            panel.Size = new Size(parentControl.Width, GetHeight());
            ToolStripControlHost toolHost = new ToolStripControlHost(panel);
            toolHost.Margin = Padding.Empty;
            toolHost.Padding = Padding.Empty;
            toolHost.AutoSize = false;
            this.Padding = Padding.Empty;
            this.Items.Clear();
            this.Items.Add(toolHost);
            Show(parentControl, 0, parentControl.Height + 1);
            panelShow.Focus();
        }

        private int GetHeight()
        {
            // n rows need n*20+3 px: with 5 items the panel is 103 high and the inner panel 101,
            // which fits the last row's 21 px band at 80 to 101.
            int count = this.setLineItems.Count * rowHeight + 3;
            return (count == 0) ? 5 : count;
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(new Pen(style.DropDownBorderColor), 0, 0, panel.Width - 1, panel.Height - 1);
        }

        private void panelShow_Paint(object sender, PaintEventArgs e)
        {
            DrawItems(e.Graphics);
        }

        private void panelShow_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (KeyValuePair<int, SetLineItem> iter in setLineItems)
            {
                // Row bounds come from item.index, so indices must run 0, 1, 2 in display order
                // for hit tests to match what is drawn.
                Rectangle rect = new Rectangle(0, iter.Value.index * rowHeight, panelShow.Width, rowHeight);
                bool isSelect = rect.Contains(e.Location);
                if (iter.Value.isSelect== isSelect)
                    continue;
                iter.Value.isSelect = isSelect;
                // Only rows whose hover state changed are repainted, directly on screen rather
                // than through the bitmap.
                DrawItem(panelShow.CreateGraphics(), iter.Value, false);
            }
        }

        private void panelShow_MouseDown(object sender, MouseEventArgs e)
        {
            foreach (KeyValuePair<int, SetLineItem> iter in setLineItems)
            {
                Rectangle rect = new Rectangle(0, iter.Value.index * rowHeight, panelShow.Width, rowHeight);
                if (!rect.Contains(e.Location))
                    continue;
                // With no subscriber a press selects nothing and the list stays open.
                if (OnSelectSetLineStyle == null)
                    continue;
                OnSelectSetLineStyle(iter.Value);
                // The handler runs first, so the parent's select fields are updated before it
                // redraws its preview.
                parentControl.RefreshImage(false);
                Close();
                break;
            }
        }

        private void panelShow_MouseLeave(object sender, EventArgs e)
        {
            foreach (KeyValuePair<int, SetLineItem> iter in setLineItems)
            {
                if (!iter.Value.isSelect)
                    continue;
                iter.Value.isSelect = false;
                DrawItem(panelShow.CreateGraphics(), iter.Value, false);
            }
        }

        private void panelShow_LostFocus(object sender, EventArgs e)
        {
            if (this.parentControl == null)
                return;
            this.parentControl.RefreshImage(false);
        }

        private void DrawItems(Graphics graphics)
        {
            // Zero-size bitmaps cannot be created; a full repaint builds every row off-screen and
            // blits once.
            if (panelShow.Width == 0 || panelShow.Height == 0)
                return;
            Bitmap bmp = new Bitmap(panelShow.Width, panelShow.Height);
            Graphics graph = Graphics.FromImage(bmp);
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            graph.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            graph.CompositingQuality = CompositingQuality.HighQuality;
            graph.InterpolationMode = InterpolationMode.HighQualityBicubic;

            foreach (KeyValuePair<int, SetLineItem> iter in setLineItems)
            {
                DrawItem(graph, iter.Value, true);
            }

            graphics.DrawImage(bmp, 0, 0);
        }

        private void DrawItem(Graphics graphics, SetLineItem item, bool refreshAll)
        {
            if (!refreshAll)
            {
                // The text hint is set on direct draws only; full repaints already set it on the
                // bitmap's Graphics.
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            }
            // The band is one pixel taller than the row step, so each row overlaps the top line of
            // the next.
            Rectangle rect = new Rectangle(0, item.index * rowHeight, panelShow.Width, rowHeight + 1);
            Color backColor = item.isSelect ? style.DropDownBackSelectColor : style.DropDownBackColor;
            graphics.FillRectangle(new SolidBrush(backColor), rect);

            switch (setLineStyleType)
            {
                case SetLineType.SetLineColor:
                    graphics.FillRectangle(new SolidBrush(item.lineColor), new Rectangle(margin, rect.Y + margin, rect.Width - 2 * margin, rect.Height - 2 * margin));
                    break;
                case SetLineType.SetLineDash:
                    // Dash rows are drawn 1 px wide in the fore colour, not the item's own colour;
                    // non-solid rows get the item's pattern as in the parent's preview.
                    Pen penType = new Pen(item.isSelect ? style.DropDownForeSelectColor : style.DropDownForeColor, 1);
                    if (item.dashStyle != DashStyle.Solid)
                    {
                        penType.DashStyle = DashStyle.DashDotDot;
                        penType.DashPattern = item.dashArray;
                    }
                    graphics.DrawLine(penType, rect.X + margin, rect.Y + rect.Height / 2, rect.Width - margin * 2, rect.Y + rect.Height / 2);
                    break;
                case SetLineType.SetLineWidth:
                    // Width rows use the item's width, 1 to 5 px for the list built by the parent.
                    Pen penWidth = new Pen(item.isSelect ? style.DropDownForeSelectColor : style.DropDownForeColor, item.lineWidth);
                    graphics.DrawLine(penWidth, rect.X + margin, rect.Y + rect.Height / 2, rect.Width - margin * 2, rect.Y + rect.Height / 2);
                    break;
            }
        }
    }
}
