/*
 * Shows a fixed-size dialog of drawing-line tools, each drawn as a checkbox with an icon, grouped
 * under category captions. SetDrawLineTools rebuilds the button table through IniLineToolButton
 * and ticks the tools that the given dictionary marks as visible draw-line tools. Clicking a
 * checkbox toggles it, and OK passes the table to OnGetLineToolButtons subscribers before closing.
 * The Paint handler composes the whole panel off-screen, while the mouse handlers redraw single
 * checkboxes directly on the panel. lineToolButtons is the state shared by all of these methods,
 * and the Load handler attaches every panel and OK handler.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio;
using TorriBex.KnButton;
using TorriBex.KnFrameForm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace TorriBex.KnUserDrawLineBox
{
    /// <summary>
    /// Derives from KnFrameForm, which supplies pnlMain (the host of pnlShow) and SetFrameStyle.
    /// </summary>
    public class KnDrawLineBox : KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// Raised by the OK button with the form's own lineToolButtons instance rather than a copy.
        /// Subscribers therefore see every entry with its current isChecked value.
        /// </summary>
        public event GetLineToolButtons OnGetLineToolButtons;
        public delegate void GetLineToolButtons(Dictionary<string, LineToolButton> lineToolButtons);

        /// <summary>
        /// Keyed by the tool name given to GetButton. The same key matches entries passed to
        /// SetDrawLineTools and selects the icon in GetImage. It stays empty until SetDrawLineTools
        /// runs, so before then a paint shows only the panel background and border.
        /// </summary>
        Dictionary<string, LineToolButton> lineToolButtons = new Dictionary<string, LineToolButton>();
        /// <summary>
        /// Maps each category to the top y of its 20-pixel caption strip, which DrawNameType draws
        /// across the full panel width.
        /// </summary>
        Dictionary<KnCustomDrawNameType, int> nameTypes = new Dictionary<KnCustomDrawNameType, int>();

        /// <summary>
        /// Supplies the panel, checkbox and caption colours and the caption font. The default
        /// instance is used until SetStyle replaces it.
        /// </summary>
        KnDrawLineBoxStyle style = new KnDrawLineBoxStyle();
        private Panel pnlShow;
        private ToolTip toolTip;
        private KnButton.KnButton btnOK;
        private System.ComponentModel.IContainer components = null;

        public KnDrawLineBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the frame and OK-button parts of the style at once. The panel is not invalidated
        /// here, so new panel, checkbox and caption colours appear on its next paint.
        /// </summary>
        public void SetStyle(KnDrawLineBoxStyle style)
        {
            this.style = style;
            SetFrameStyle(style.FrameStyle);
            this.btnOK.SetButtonStyle(style.buttonStyle);
        }

        /// <summary>
        /// Rebuilds the whole table unchecked, then ticks each key that the argument marks as a
        /// visible DRAWLINETOOL. Hidden tools, other tool types and unknown keys leave their
        /// entries unchecked. For example, a visible DRAWLINETOOL entry keyed "Ray" ticks the Ray
        /// checkbox, while the same entry with Visible false does not.
        /// </summary>
        public void SetDrawLineTools(Dictionary<string, KnToolBtn> dictionaryToolBtns)
        {
            // Runs first, so ticks from an earlier call or from user clicks are discarded before
            // the new state is applied.
            IniLineToolButton();

            foreach (KeyValuePair<string, KnToolBtn> i in dictionaryToolBtns)
            {
                if (i.Value.ToolType != ToolType.DRAWLINETOOL) continue;
                if (!i.Value.Visible) continue;
                // Keys absent from the table are skipped, not added, so only tools created in
                // IniLineToolButton can ever be ticked.
                if (!lineToolButtons.ContainsKey(i.Key)) continue;
                lineToolButtons[i.Key].isChecked = true;
            }
        }

        /// <summary>
        /// This overload has an empty body, so calling it changes nothing.
        /// </summary>
        public void SetDrawLineTools()
        {
        }

        /// <summary>
        /// Runs on Load. It sets tooltip delays in milliseconds and attaches the handlers, so panel
        /// paints, mouse input and OK clicks reach these methods only after the form has loaded.
        /// </summary>
        private void KnOtherBtn_Load(object sender, EventArgs e)
        {
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 300;
            this.toolTip.ShowAlways = true;

            this.btnOK.OnButtonMouseClick += btnOK_OnButtonMouseClick;
            this.pnlShow.Paint += pnlShow_Paint;
            this.pnlShow.MouseMove += pnlShow_MouseMove;
            this.pnlShow.MouseDown += pnlShow_MouseDown;
        }

        /// <summary>
        /// 绘图工具初始化
        /// </summary>
        private void IniLineToolButton()
        {
            // All layout values are pixels. A row is 35 high (25 button plus 10 gap), and column c
            // starts at x = 15 + c * 55, giving 15, 70, 125 and 180. Each category adds one
            // 20-pixel caption strip above its rows.
            int captionHeight = 20;
            int buttonHeight = 25;
            int buttonWidth = 40;
            int columnGap = 15;
            int rowGap = 10;

            // Both tables must be emptied because Dictionary.Add throws on a duplicate key, and
            // this method runs on every SetDrawLineTools call.
            this.lineToolButtons.Clear();
            this.nameTypes.Clear();

            //线性区//
            nameTypes.Add(KnCustomDrawNameType.TrendType, 0);
            // The Linear rows sit at y = 20 and y = 55, below the TrendType caption strip at y =
            // 0.
            this.lineToolButtons.Add("Trend", GetButton("Trend", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Trend, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, captionHeight + 0, buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Ray", GetButton("Ray", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Ray, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), captionHeight + 0, buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Horizontal", GetButton("Horizontal", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Horizontal, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), captionHeight + 0, buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Vertical", GetButton("Vertical", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Vertical, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), captionHeight + 0, buttonWidth, buttonHeight)));
            // This starts the second Linear row: y = 20 + 35 = 55.
            this.lineToolButtons.Add("Segment", GetButton("Segment", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Segment, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, captionHeight + (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Lead", GetButton("Lead", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Lead, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), captionHeight + (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("PassWay", GetButton("PassWay", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.PassWay, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), captionHeight + (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Fold", GetButton("Fold", false, KnCustomDrawNameType.TrendType, KnDrawLineBoxType.Line, KnCustomDrawType.Fold, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), captionHeight + (rowGap + buttonHeight), buttonWidth, buttonHeight)));

            //波段区//
            nameTypes.Add(KnCustomDrawNameType.SpaceTimeType, captionHeight + 2 * (rowGap + buttonHeight));
            // Wave buttons start one extra captionHeight below the Linear rows, leaving room for the
            // caption at y = 20 + 2 * 35 = 90; the buttons sit at 40 + 70 = 110.
            this.lineToolButtons.Add("Rectangle", GetButton("Rectangle", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Rectangle, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 2 * captionHeight + 2 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Triangle", GetButton("Triangle", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Triangle, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 2 * captionHeight + 2 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Sine", GetButton("Sine", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Sine, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 2 * captionHeight + 2 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("ArcCircle", GetButton("ArcCircle", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.ArcCircle, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), 2 * captionHeight + 2 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            // The second Wave row is at y = 40 + 3 * 35 = 145. The third row, at y = 180, holds
            // only three buttons.
            this.lineToolButtons.Add("Gann", GetButton("Gann", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Gann, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 2 * captionHeight + 3 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("ResistanceSpeed", GetButton("ResistanceSpeed", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.ResistanceSpeed, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 2 * captionHeight + 3 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Arc", GetButton("Arc", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Arc, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 2 * captionHeight + 3 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Circle", GetButton("Circle", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Circle, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), 2 * captionHeight + 3 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Ellipse", GetButton("Ellipse", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Ellipse, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 2 * captionHeight + 4 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("LinearRegression", GetButton("LinearRegression", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.LinearRegression, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 2 * captionHeight + 4 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("RegressionPass", GetButton("RegressionPass", false, KnCustomDrawNameType.SpaceTimeType, KnDrawLineBoxType.Line, KnCustomDrawType.RegressionPass, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 2 * captionHeight + 4 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));

            //速率区//
            nameTypes.Add(KnCustomDrawNameType.SpaceType, 2 * captionHeight + 5 * (rowGap + buttonHeight));
            // Rate section: its caption is at 40 + 5 * 35 = 215 and its buttons at 60 + 175 = 235.
            this.lineToolButtons.Add("GoldRate", GetButton("GoldRate", false, KnCustomDrawNameType.SpaceType, KnDrawLineBoxType.Line, KnCustomDrawType.GoldRate, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 3 * captionHeight + 5 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Rate", GetButton("Rate", false, KnCustomDrawNameType.SpaceType, KnDrawLineBoxType.Line, KnCustomDrawType.Rate, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 3 * captionHeight + 5 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("WaveRuler", GetButton("WaveRuler", false, KnCustomDrawNameType.SpaceType, KnDrawLineBoxType.Line, KnCustomDrawType.WaveRuler, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 3 * captionHeight + 5 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("MeasureTarget", GetButton("MeasureTarget", false, KnCustomDrawNameType.SpaceType, KnDrawLineBoxType.Line, KnCustomDrawType.MeasureTarget, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), 3 * captionHeight + 5 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));

            //时间区//
            nameTypes.Add(KnCustomDrawNameType.TimeType, 3 * captionHeight + 6 * (rowGap + buttonHeight));
            // Time section: its caption is at 60 + 6 * 35 = 270 and its three buttons at 80 + 210
            // = 290.
            this.lineToolButtons.Add("Period", GetButton("Period", false, KnCustomDrawNameType.TimeType, KnDrawLineBoxType.Line, KnCustomDrawType.Period, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 4 * captionHeight + 6 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("FibonacciOrder", GetButton("FibonacciOrder", false, KnCustomDrawNameType.TimeType, KnDrawLineBoxType.Line, KnCustomDrawType.FibonacciOrder, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 4 * captionHeight + 6 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("FibonacciExtrand", GetButton("FibonacciExtrand", false, KnCustomDrawNameType.TimeType, KnDrawLineBoxType.Line, KnCustomDrawType.FibonacciExtrand, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 4 * captionHeight + 6 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));

            //其他区//
            nameTypes.Add(KnCustomDrawNameType.ToolType, 4 * captionHeight + 7 * (rowGap + buttonHeight));
            // Other section: its caption is at 80 + 7 * 35 = 325. The first row is at 100 + 245 =
            // 345 and the second at 100 + 280 = 380.
            this.lineToolButtons.Add("Sign", GetButton("Sign", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.Line, KnCustomDrawType.Sign, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 0, 5 * captionHeight + 7 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Label", GetButton("Label", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.Line, KnCustomDrawType.Label, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + (columnGap + buttonWidth), 5 * captionHeight + 7 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("Measure", GetButton("Measure", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.Line, KnCustomDrawType.Measure, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 2 * (columnGap + buttonWidth), 5 * captionHeight + 7 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            // SetLine, Delete and DeleteAll are FuncButton entries. GetButton takes their tooltip
            // text from buttonType, so their Trend lineType does not affect what is shown.
            this.lineToolButtons.Add("SetLine", GetButton("SetLine", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.FuncButton, KnCustomDrawType.Trend, KnDrawLineFuncButton.SetLine, new Rectangle(columnGap + 3 * (columnGap + buttonWidth), 5 * captionHeight + 7 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));

            // The second row starts at x = 15 and ends before x = 110, so it stays clear of the OK
            // button placed at x = 164.
            this.lineToolButtons.Add("Delete", GetButton("Delete", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.FuncButton, KnCustomDrawType.Trend, KnDrawLineFuncButton.Delete, new Rectangle(columnGap + 0, 5 * captionHeight + 8 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
            this.lineToolButtons.Add("DeleteAll", GetButton("DeleteAll", false, KnCustomDrawNameType.ToolType, KnDrawLineBoxType.FuncButton, KnCustomDrawType.Trend, KnDrawLineFuncButton.DeleteAll, new Rectangle(columnGap + (columnGap + buttonWidth), 5 * captionHeight + 8 * (rowGap + buttonHeight), buttonWidth, buttonHeight)));
        }

        /// <summary>
        /// Builds one entry. Its text comes from lineType for Line entries and from buttonType for
        /// FuncButton entries, and stays null for any other type. That text becomes the tooltip in
        /// pnlShow_MouseMove.
        /// </summary>
        private LineToolButton GetButton(string name, bool isChecked, KnCustomDrawNameType nameType, KnDrawLineBoxType type, KnCustomDrawType lineType, KnDrawLineFuncButton buttonType, Rectangle rectangle)
        {
            LineToolButton lineToolButton = new LineToolButton();
            lineToolButton.name = name;
            lineToolButton.nameType = nameType;
            lineToolButton.type = type;
            lineToolButton.lineType = lineType;
            lineToolButton.buttonType = buttonType;
            if (type == KnDrawLineBoxType.Line)
            {
                lineToolButton.text = KnEnumReflection.ReflectionCustomDrawType(lineType);
            }
            else if (type == KnDrawLineBoxType.FuncButton)
            {
                lineToolButton.text = KnEnumReflection.ReflectionDrawLineFuncButton(buttonType);
            }
            lineToolButton.isChecked = isChecked;
            lineToolButton.rectangle = rectangle;
            // The checkbox is an 11 by 11 square one pixel in from the cell's left edge, centred
            // vertically using height minus 10. For a 25-high cell at y = 20, (25 - 10) / 2 = 7 in
            // integer division, so the box starts at y = 27.
            lineToolButton.checkRectangle = new Rectangle(rectangle.X + 1, rectangle.Y + (rectangle.Height - 10) / 2, 11, 11);
            return lineToolButton;
        }

        /// <summary>
        /// Only clicks inside a checkbox count; clicks on an icon do nothing. Each hit entry flips
        /// isChecked and has just its checkbox redrawn on the panel, without the icon.
        /// </summary>
        private void pnlShow_MouseDown(object sender, MouseEventArgs e)
        {
            bool isIn = false;
            foreach (KeyValuePair<string, LineToolButton> i in this.lineToolButtons)
            {
                isIn = i.Value.checkRectangle.Contains(e.Location);
                if (!isIn) continue;
                i.Value.isChecked = !i.Value.isChecked;
                DrawLineToolButton(this.pnlShow.CreateGraphics(), i.Value, false);
            }
        }

        /// <summary>
        /// Runs two independent checks per entry, each acting only when its state changes, so plain
        /// movement does no redraw or tooltip work. Hovering the checkbox changes its colour
        /// through isSelected. Hovering the whole cell drives the tooltip through isMouseIn.
        /// </summary>
        private void pnlShow_MouseMove(object sender, MouseEventArgs e)
        {
            bool isIn = false;
            foreach (KeyValuePair<string, LineToolButton> i in this.lineToolButtons)
            {
                isIn = i.Value.checkRectangle.Contains(e.Location);
                if (i.Value.isSelected != isIn)
                {
                    i.Value.isSelected = isIn;
                    using (Graphics graphics = this.pnlShow.CreateGraphics())
                    {
                        DrawLineToolButton(graphics, i.Value, false);
                    }
                }
                // isIn is reused here for the whole 40 by 25 cell, which includes the checkbox.
                isIn = i.Value.rectangle.Contains(e.Location);
                if (i.Value.isMouseIn == isIn) continue;
                i.Value.isMouseIn = isIn;
                // Leaving a cell hides the panel tooltip; entering one shows that entry's text.
                if (!isIn)
                {
                    this.toolTip.Hide(this.pnlShow);
                }
                else this.toolTip.SetToolTip(this.pnlShow, i.Value.text);
            }
        }

        /// <summary>
        /// Repaints everything: checkboxes, icons and captions.
        /// </summary>
        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
            DrawLineToolButtons(e.Graphics);
        }

        /// <summary>
        /// Subscribers run before Close, so they read the check states while the form is still
        /// open. With no subscriber, OK only closes the form.
        /// </summary>
        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (OnGetLineToolButtons == null)
            {
                this.Close();
            }
            else
            {
                OnGetLineToolButtons(this.lineToolButtons);
                this.Close();
            }
        }

        /// <summary>
        /// Draws into an off-screen bitmap of the panel's size and copies it in one DrawImage, so
        /// the panel never shows a half-drawn frame. A zero-sized panel returns early because a
        /// Bitmap cannot have zero width or height.
        /// </summary>
        private void DrawLineToolButtons(Graphics graphics)
        {
            if (this.pnlShow.Width == 0 || this.pnlShow.Height == 0) return;
            Bitmap drawImage = new Bitmap(this.pnlShow.Width, this.pnlShow.Height);
            Graphics g = Graphics.FromImage(drawImage);

            // The order matters: background and border first, then cells, then captions.
            g.Clear(this.style.PanelColor);
            g.DrawRectangle(new Pen(this.style.PanelBorderColor), 0, 0, this.pnlShow.Width - 1, this.pnlShow.Height - 1);

            foreach (KeyValuePair<string, LineToolButton> i in this.lineToolButtons)
            {
                // refreshImage is true here, so icons are drawn along with checkboxes.
                DrawLineToolButton(g, i.Value, true);
            }

            // DrawNameType sets its own clip, replacing the cell clip left by the last
            // DrawLineToolButton call.
            foreach (var i in this.nameTypes)
            {
                DrawNameType(g, i.Key, i.Value);
            }

            graphics.DrawImage(drawImage, 0, 0);
            g.Dispose();
            drawImage.Dispose();
        }

        /// <summary>
        /// Clips to the cell and repaints the checkbox area in the panel colour, which wipes the
        /// previous check mark. It then draws the box in the hover or normal colour. The 25 by 25
        /// icon at x + 15 fills the rest of the 40-wide cell and is drawn only when refreshImage is
        /// true, so mouse updates leave icons untouched. The clip stays set on the Graphics
        /// afterwards.
        /// </summary>
        private void DrawLineToolButton(Graphics graphics, LineToolButton button, bool refreshImage)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            graphics.SetClip(button.rectangle);
            //绘制CheckBox
            graphics.FillRectangle(new SolidBrush(this.style.PanelColor), button.checkRectangle);
            Color checkColor = button.isSelected ? this.style.CheckSelectColor : this.style.CheckColor;
            KNDrawLibrary.DrawCheckBox(graphics, button.isChecked, button.checkRectangle, button.checkRectangle.Width, checkColor, checkColor);
            if (!refreshImage) return;
            graphics.DrawImage(GetImage(button.name), button.rectangle.X + 15, button.rectangle.Y, 25, 25);
        }

        /// <summary>
        /// Draws the caption centred horizontally in a 20-pixel strip starting at y, clipped to
        /// that strip. The +4 places the text slightly below exact vertical centre. For example,
        /// text 12 high at y = 90 is drawn at 90 + (20 - 12 + 4) / 2 = 96.
        /// </summary>
        private void DrawNameType(Graphics graphics, KnCustomDrawNameType nameType, int y)
        {
            graphics.SetClip(new Rectangle(0, y, this.pnlShow.Width, 20));
            string text = KnEnumReflection.ReflectionCustomDrawNameType(nameType);
            SizeF size = KnFontHelper.CalculateTextSize(graphics, text, this.style.NameTypeFont);
            graphics.DrawString(text, this.style.NameTypeFont, new SolidBrush(this.style.NameTypeColor), (this.pnlShow.Width - size.Width) / 2, y + (20 - size.Height + 4) / 2);
        }

        /// <summary>
        /// The icon key is the lower-cased tool name followed by the current SkinFlag, so
        /// "GoldRate" looks up "goldrate" plus that flag.
        /// </summary>
        private Image GetImage(string name)
        {
            return KnDataCenter.GetImageMap(name.ToLower() + KnDataCenter.IndividualConfig.SkinFlag);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip, which was created with this container, so disposing
            // components also disposes the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlShow = new System.Windows.Forms.Panel();
            this.btnOK = new TorriBex.KnButton.KnButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Location = new System.Drawing.Point(0, 25);
            this.pnlMain.Size = new System.Drawing.Size(248, 427);
            // 
            // pnlShow
            // 
            this.pnlShow.Controls.Add(this.btnOK);
            this.pnlShow.Location = new System.Drawing.Point(3, 3);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(242, 421);
            this.pnlShow.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOK.ButtonText = "确定";
            this.btnOK.Location = new System.Drawing.Point(164, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(69, 25);
            this.btnOK.TabIndex = 0;
            // 
            // KnDrawLineBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(248, 452);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(248, 452);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(248, 452);
            this.Name = "KnDrawLineBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "画线工具箱";
            this.Load += new System.EventHandler(this.KnOtherBtn_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlShow.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Holds one tool's state, shared between the dialog and OnGetLineToolButtons subscribers.
    /// isChecked is the user's choice, isSelected is true while the pointer is over the checkbox,
    /// and isMouseIn is true while it is over the cell. Both rectangles are in pnlShow coordinates.
    /// </summary>
    public class LineToolButton
    {
        /// <summary>
        /// 按钮名字
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 按钮文本
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool isChecked { get; set; }
        /// <summary>
        /// 按钮是否被选中
        /// </summary>
        public bool isSelected { get; set; }
        /// <summary>
        /// 按钮是否鼠标第一次进入
        /// </summary>
        public bool isMouseIn { get; set; }
        /// <summary>
        /// 按钮分类
        /// </summary>
        public KnCustomDrawNameType nameType { get; set; }
        /// <summary>
        /// 按钮分类
        /// </summary>
        public KnDrawLineBoxType type { get; set; }
        /// <summary>
        /// 工具类型
        /// </summary>
        public KnCustomDrawType lineType { get; set; }
        /// <summary>
        /// 功能类型
        /// </summary>
        public KnDrawLineFuncButton buttonType { get; set; }
        /// <summary>
        /// 矩形区域
        /// </summary>
        public Rectangle rectangle { get; set; }
        /// <summary>
        /// CheckBox矩形区域
        /// </summary>
        public Rectangle checkRectangle { get; set; }
    }
}
