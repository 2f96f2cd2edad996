/*
 * Shows one line of text in an auto-sized inner label. A 100 ms timer scrolls the label left 5 px
 * per tick while the text is wider than the control, and jumps it back to a start offset once the
 * text's tail nears the right edge. Text, SetStyle and the Load handler each recompute both
 * offsets from the width and the style's ratios. Pressing the control or the label marks the text
 * read: it takes the read colour, stops scrolling and raises OnMouseClickEvent. New Text or
 * SetReading(false) clears that state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;

namespace TorriBex.KnRollingLabel
{
    public partial class KnRollingLabel : UserControl
    {
        private Timer timer = new Timer();
        private Label lblText = new Label();
        /// <summary>
        /// While true, timer ticks leave the label where it is.
        /// </summary>
        private bool isReading = false;
        /// <summary>
        /// Gap, in pixels, left at the right edge when scrolling wraps: control width times
        /// OverLoadRatio.
        /// </summary>
        private float overLoadWidth = 0;
        private float startWidth = 0;
        private KnRollingLabelStyle style = new KnRollingLabelStyle();

        public delegate void MouseClickEvent(object sender);
        public event MouseClickEvent OnMouseClickEvent;

        public override string Text
        {
            get { return lblText.Text; }
            set
            {
                lblText.Text = value;
                // Scrolling runs only if the text overflows; the label is AutoSize, so its Width
                // here follows the new text.
                timer.Enabled = lblText.Width > this.Width;
                lblText.Location = new Point(0, (this.Height - lblText.Height)/2);
                lblText.ForeColor = style.NewForeColor;
                startWidth = this.Width*style.StartRatio;
                overLoadWidth = this.Width*style.OverLoadRatio;
                isReading = false;
                if (!this.DesignMode&&timer.Enabled)
                    timer.Start();
            }
        }

        public void SetReading(bool isReading)
        {
            this.isReading = isReading;
            if (isReading)
            {
                lblText.ForeColor = style.ReadForeColor;
            }
            else
            {
                lblText.ForeColor = style.NewForeColor;
            }
        }

        public void RefreshHeight()
        {
            lblText.Location = new Point(0, (this.Height - lblText.Height)/2);
        }

        public KnRollingLabel()
        {
            InitializeComponent();
            lblText.AutoSize = true;
        }

        public void SetStyle(KnRollingLabelStyle style)
        {
            this.style = style;
            this.BackColor = style.ControlBackColor;
            lblText.BackColor = style.LabelBackColor;
            if (isReading)
            {
                lblText.ForeColor = style.ReadForeColor;
            }
            else
            {
                lblText.ForeColor = style.NewForeColor;
            }
            lblText.Font = style.TextFont;
            overLoadWidth = this.Width*style.OverLoadRatio;
            startWidth = this.Width*style.StartRatio;
        }

        public void SetForeColor(Color color)
        {
            this.lblText.ForeColor = color;
        }

        private void KnRollingLabel_Load(object sender, EventArgs e)
        {
            // The label is added to Controls only here, when the control loads, and every mouse,
            // size and timer handler is attached here too.
            lblText.Font = style.TextFont;
            lblText.Location = new Point(0, (this.Height - lblText.Height) / 2);
            overLoadWidth = this.Width*style.OverLoadRatio;
            startWidth = this.Width*style.StartRatio;
            this.Controls.Add(lblText);
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);

            this.MouseDown += new MouseEventHandler(KnRollingLabel_MouseDown);
            this.MouseEnter += new EventHandler(KnRollingLabel_MouseEnter);
            this.MouseLeave += new EventHandler(KnRollingLabel_MouseLeave);
            lblText.MouseDown += new MouseEventHandler(lblText_MouseDown);
            this.ParentChanged += new EventHandler(KnRollingLabel_ParentChanged);
            this.SizeChanged+=new EventHandler(KnRollingLabel_SizeChanged);
        }

        private void KnRollingLabel_SizeChanged(object sender, EventArgs e)
        {
            // A label that fits again is parked at the left edge; the ratio offsets are not
            // recomputed on resize.
            timer.Enabled = lblText.Width > this.Width;
            if (!timer.Enabled)
                lblText.Left = 0;
        }

        private void KnRollingLabel_MouseEnter(object sender, EventArgs e)
        {
            if (lblText.Text == "")
                return;
            this.Cursor = Cursors.Hand;
        }

        private void KnRollingLabel_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (!this.IsHandleCreated)
            {
                timer.Enabled = false;
                timer.Stop();
                return;
            }
            if (isReading)
                return;
            DealTextLocation();
        }

        private void DealTextLocation()
        {
            // Example: a 200 px control, a 300 px label and OverLoadRatio 0.2 give a limit of
            // 200-300-40 = -140. The label steps left until Left is -140 or less, with its right
            // edge 40 px short of the edge, then jumps to startWidth, e.g. 100 with StartRatio
            // 0.5.
            lblText.Left = lblText.Left - 5;
            if (lblText.Left > this.Width - lblText.Width - overLoadWidth)
            {
                return;
            }
            lblText.Left = (int) startWidth;
        }

        private void KnRollingLabel_MouseDown(object sender, MouseEventArgs e)
        {
            isReading = true;
            lblText.ForeColor = style.ReadForeColor;
            if (OnMouseClickEvent != null)
            {
                OnMouseClickEvent(this);
            }
        }

        private void lblText_MouseDown(object sender, MouseEventArgs e)
        {
            // Same handling as a press on the control, with the control, not the label, as sender.
            isReading = true;
            lblText.ForeColor = style.ReadForeColor;
            if (OnMouseClickEvent != null)
            {
                OnMouseClickEvent(this);
            }
        }

        private void KnRollingLabel_ParentChanged(object sender, EventArgs e)
        {
            // Takes the parent's background for both control and label, replacing colours from an
            // earlier SetStyle.
            if (this.Parent == null)
                return;
            this.BackColor = this.Parent.BackColor;
            lblText.BackColor = this.Parent.BackColor;
        }
    }
}
