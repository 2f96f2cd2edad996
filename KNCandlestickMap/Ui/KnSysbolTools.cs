/*
 * A symbol picker that draws eight clickable symbols on the pnlShow panel and reports the clicked
 * one through OnSysbolToolSelect. Load builds the symbols into the sysbols dictionary from the
 * current style, positions the form, tunes the tooltip, and wires paint, mouse-move and mouse-down
 * handlers on the panel. Painting redraws everything off-screen, while mouse moves redraw only the
 * symbols whose hover state flips. A click fires the event with the symbol's type and colors and
 * closes the form.
 */
namespace KNCandlestickMap.Ui
{
    using DorriVik;
    using DorriVik.KnCandlestick;
    using DorriVik.BravaTor;
    using TorriBex.KnFrameForm;
    using TorriBex.KnUserLabel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    public class KnSysbolTools : KnFrameForm
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Keyed by symbol name. Each SysbolSign carries its own rectangle in pnlShow coordinates,
        /// used both for drawing and for mouse hit tests.
        /// </summary>
        private Dictionary<string, SysbolSign> sysbols = new Dictionary<string, SysbolSign>();
        private KnSysbolToolsStyle style = new KnSysbolToolsStyle();
        private KnUserLabel lblTip;
        private Panel pnlShow;
        private ToolTip toolTip;

        public event SysbolToolSelect OnSysbolToolSelect;

        public KnSysbolTools()
        {
            this.InitializeComponent();
        }

        private void DrawSysbol(Graphics g, SysbolSign sysbol)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // The hover flag picks the background, so redrawing one symbol after its isSelected
            // changes is enough to show or clear its highlight.
            Color backColor = sysbol.isSelected ? this.style.sysbolStyle.SysbolSelectBackColor : this.style.sysbolStyle.SysbolBackColor;
            KNDrawLibrary.DrawSysbol(g, sysbol.type, sysbol.rectangle, sysbol.side, sysbol.foreColor, sysbol.lineColor, backColor);
        }

        private void DrawSysbols(Graphics graphics)
        {
            // Skipped when the panel has a zero dimension, since a Bitmap cannot be created with
            // zero width or height.
            if ((this.pnlShow.Width != 0) && (this.pnlShow.Height != 0))
            {
                // Everything is drawn into an off-screen bitmap first and copied to the panel in
                // one DrawImage call. The border uses Width - 1 and Height - 1 so its right and
                // bottom edges stay inside the panel.
                Bitmap image = new Bitmap(this.pnlShow.Width, this.pnlShow.Height);
                Graphics g = Graphics.FromImage(image);
                g.Clear(this.style.PanelColor);
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                g.DrawRectangle(new Pen(this.style.PanelBorderColor), 0, 0, this.pnlShow.Width - 1, this.pnlShow.Height - 1);
                foreach (KeyValuePair<string, SysbolSign> pair in this.sysbols)
                {
                    this.DrawSysbol(g, pair.Value);
                }
                graphics.DrawImage(image, 0, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTip = new KnUserLabel();
            this.pnlShow = new Panel();
            this.toolTip = new ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();
            this.pnlMain.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Controls.Add(this.lblTip);
            this.pnlMain.Size = new Size(0xd6, 0x75);
            this.lblTip.DrawBorder = false;
            this.lblTip.DrawBorderColor = Color.FromArgb(0x3f, 0x9e, 14);
            this.lblTip.DrawUnderLine = false;
            this.lblTip.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.lblTip.IsLinkLabel = false;
            this.lblTip.IsRoundRegion = false;
            this.lblTip.LinkColor = Color.Red;
            this.lblTip.Location = new Point(15, 5);
            this.lblTip.Name = "lblTip";
            this.lblTip.RoundRadius = 2;
            this.lblTip.ShowText = "请选择符号：";
            this.lblTip.Size = new Size(0x60, 20);
            this.lblTip.TabIndex = 0x1f;
            this.lblTip.TextCenter = false;
            this.pnlShow.Location = new Point(15, 0x1f);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new Size(180, 70);
            this.pnlShow.TabIndex = 0x20;
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(220, 0x91);
            this.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            base.IsAllowMaximized = false;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(220, 0x91);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(220, 0x91);
            base.Name = "KnSysbolTools";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "符号工具";
            this.Load += new EventHandler(this.KnSysbolTools_Load);
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void IniSysbols()
        {
            // The symbols sit in two rows of 25x25 cells. X advances by 28 (3, 28, 56, 84, 112,
            // 140) and the second row starts at y 31, so the last cell ends at x 165 and y 56,
            // inside the 180x70 panel. Up symbols and the first circle use RiseColor; down symbols
            // and the second circle use FallColor. All colors are read from the style that is
            // current at load time.
            this.sysbols.Add("up", this.SetSysbol("up", SysbolToolType.Up, new Rectangle(3, 3, 0x19, 0x19), 5, this.style.sysbolStyle.RiseColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("upRight", this.SetSysbol("upRight", SysbolToolType.UpRight, new Rectangle(0x1c, 3, 0x19, 0x19), 5, this.style.sysbolStyle.RiseColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("upLeft", this.SetSysbol("upLeft", SysbolToolType.UpLeft, new Rectangle(0x38, 3, 0x19, 0x19), 5, this.style.sysbolStyle.RiseColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("down", this.SetSysbol("down", SysbolToolType.Down, new Rectangle(0x54, 3, 0x19, 0x19), 5, this.style.sysbolStyle.FallColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("downRight", this.SetSysbol("downRight", SysbolToolType.DownRight, new Rectangle(0x70, 3, 0x19, 0x19), 5, this.style.sysbolStyle.FallColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("downLeft", this.SetSysbol("downLeft", SysbolToolType.DownLeft, new Rectangle(140, 3, 0x19, 0x19), 5, this.style.sysbolStyle.FallColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("redCircle", this.SetSysbol("redCircle", SysbolToolType.RedCircle, new Rectangle(3, 0x1f, 0x19, 0x19), 5, this.style.sysbolStyle.RiseColor, this.style.sysbolStyle.LineColor));
            this.sysbols.Add("blueCircle", this.SetSysbol("blueCircle", SysbolToolType.BlueCircle, new Rectangle(0x1c, 0x1f, 0x19, 0x19), 5, this.style.sysbolStyle.FallColor, this.style.sysbolStyle.LineColor));
        }

        private void KnSysbolTools_Load(object sender, EventArgs e)
        {
            // StartPosition is Manual, so this fixed location is where the form appears.
            base.Location = new Point(200, 200);
            this.IniSysbols();
            this.toolTip.AutoPopDelay = 0x1388;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 300;
            this.toolTip.ShowAlways = true;
            this.pnlShow.Paint += new PaintEventHandler(this.pnlShow_Paint);
            this.pnlShow.MouseMove += new MouseEventHandler(this.pnlShow_MouseMove);
            this.pnlShow.MouseDown += new MouseEventHandler(this.pnlShow_MouseDown);
        }

        private void pnlShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Without a subscriber, a click does nothing and the form stays open.
            if (this.OnSysbolToolSelect != null)
            {
                foreach (KeyValuePair<string, SysbolSign> pair in this.sysbols)
                {
                    if (pair.Value.rectangle.Contains(e.Location))
                    {
                        this.OnSysbolToolSelect(pair.Value.type, pair.Value.foreColor, pair.Value.lineColor);
                        base.Close();
                    }
                }
            }
        }

        private void pnlShow_MouseMove(object sender, MouseEventArgs e)
        {
            bool isSelected;
            foreach (KeyValuePair<string, SysbolSign> pair in this.sysbols)
            {
                // Only symbols whose hover state changes are redrawn, straight onto the panel. The
                // tooltip is hidden when the pointer leaves a symbol, or set to that symbol's text
                // when it enters one.
                isSelected = pair.Value.rectangle.Contains(e.Location);
                if (pair.Value.isSelected != isSelected)
                {
                    pair.Value.isSelected = isSelected;
                    this.DrawSysbol(this.pnlShow.CreateGraphics(), pair.Value);
                    if (!isSelected)
                    {
                        this.toolTip.Hide(this.pnlShow);
                    }
                    else
                    {
                        this.toolTip.SetToolTip(this.pnlShow, pair.Value.text);
                    }
                }
            }
        }

        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
            this.DrawSysbols(e.Graphics);
        }

        public void SetStyle(KnSysbolToolsStyle style)
        {
            // Symbol fore and line colors were copied from the old style when Load built the
            // symbols, so calling this after Load changes the frame, label and symbol backgrounds
            // but not those colors. The immediate redraw uses CreateGraphics rather than waiting
            // for Paint.
            this.style = style;
            base.SetFrameStyle(style.FrameStyle);
            this.lblTip.SetStyle(style.labelStyle);
            this.DrawSysbols(this.pnlShow.CreateGraphics());
        }

        private SysbolSign SetSysbol(string name, SysbolToolType type, Rectangle rectangle, int side, Color foreColor, Color lineColor)
        {
            SysbolSign sign = new SysbolSign();
            sign.name = name;
            sign.type = type;
            // The tooltip text comes from KnEnumReflection for the symbol type, and every symbol
            // starts unhovered.
            sign.text = KnEnumReflection.ReflectionSysbolToolType(type);
            sign.rectangle = rectangle;
            sign.side = side;
            sign.foreColor = foreColor;
            sign.lineColor = lineColor;
            sign.isSelected = false;
            return sign;
        }

        public delegate void SysbolToolSelect(DorriVik.KnCandlestick.SysbolToolType sysbolType, Color foreColor, Color lineColor);
    }
}
