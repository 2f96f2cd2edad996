/*
 * A numeric spin box: a borderless text box on the left and two triangle buttons painted into the
 * strip to its right. A press in that strip steps the value by Tick, and a 125 ms timer keeps
 * stepping while the button is held. Typed text is parsed into a double, clamped to
 * MinValue/MaxValue and, once the box is left, rewritten with the format derived from Tick. All
 * handlers are wired in the Load handler, so nothing reacts before the control loads. The
 * isManualAdjust flag lets code rewrite the text without the TextChanged handler parsing and
 * formatting it again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;

namespace TorriBex.KnNumberUpDown {
	public partial class KnNumberUpDown : UserControl {
		public delegate void TextValueChanged(object sender, EventArgs e);

		public delegate void TextKeyDown(object sender, KeyEventArgs e);

		public delegate void TextLostFocus();

		/// <summary>
		/// Raised from the TextChanged handler on every text change, including ones the control
		/// makes itself; the sender is the inner text box.
		/// </summary>
		public event TextValueChanged OnValueChanged;
		public event TextKeyDown OnTextKeyDown;
		public event TextLostFocus OnTextLostFocus;

		#region 参数

		private KnNumberUpDownStyle style = new KnNumberUpDownStyle();

		/// <summary>
		/// Left edge of the button strip, recomputed on load and resize; every mouse handler and
		/// the painting compare X against it.
		/// </summary>
		private int imageLocationX = 0;

		private string stringFormat = "0";

		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

		private Point mouseDownPoint;

		private bool isMouseDown = false;

		private bool isMouseInButton = false;

		/// <summary>
		/// True only while code is writing txtShow.Text, so the TextChanged handler skips its own
		/// parse, clamp and rewrite but still raises OnValueChanged.
		/// </summary>
		private bool isManualAdjust = false;

		#endregion

		#region 公共属性

		/// <summary> 获得或设置数字编辑框的最小变动数 </summary>
		[Category("行为")]
		[Description("获得或设置数字编辑框的最小变动数")]
		[DefaultValue(1)]
		public double Tick {
			get { return tick; }
			set {
				tick = value;
				// The format string is recomputed from every new tick, and ValueText and each
				// stepped or reformatted value are printed with it.
				stringFormat = KnFuncHelp.GetPriceFormat(tick);
			}
		}

		private double tick = 1;

		/// <summary> 获得或设置输入框限定的最小值 </summary>
		[Category("行为")]
		[Description("获得或设置输入框限定的最小值")]
		[DefaultValue(0)]
		public double MinValue {
			get { return minValue; }
			set { minValue = value; }
		}

		private double minValue = 0;

		/// <summary> 获得或设置输入框限定的最大值 </summary>
		[Category("行为")]
		[Description("获得或设置输入框限定的最大值")]
		[DefaultValue(99999)]
		public double MaxValue {
			get { return maxValue; }
			set { maxValue = value; }
		}

		private double maxValue = 999999;

		/// <summary> 获得或设置输入框显示的值 </summary>
		[Category("行为")]
		[Description("获得或设置输入框显示的值")]
		[DefaultValue(0)]
		public string ValueText {
			get { return showValue.ToString(stringFormat); }
			// The text is assigned before showValue, so any TextChanged handling runs first and
			// the parsed value, or MinValue when parsing fails, is what remains in showValue.
			set {
				txtShow.Text = value;
				double tValue;
				if (!double.TryParse(value, out tValue)) {
					tValue = MinValue;
				}
				this.showValue = tValue;
				SetSelectLast();
			}
		}

		private double showValue = 0;

		/// <summary> 编辑状态下，是否需要验证输入数字在设定的最大最小值范围之内。 </summary>
		[Category("行为")]
		[Description("编辑状态下，是否需要验证输入数字在设定的最大最小值范围之内。")]
		[DefaultValue(true)]
		public bool TextChangeValidate {
			get { return textChangeValidate; }
			set { textChangeValidate = value; }
		}

		/// <summary>
		/// The field starts true, matching DefaultValue. The designer compares against the
		/// attribute, not this field.
		/// </summary>
		private bool textChangeValidate = true;

		/// <summary> 编辑状态下，是否需要验证格式。 </summary>
		[Category("行为")]
		[Description("编辑状态下，是否需要验证格式。")]
		[DefaultValue(true)]
		public bool TextChangeFormating {
			get { return textChangeFormating; }
			set { textChangeFormating = value; }
		}

		private bool textChangeFormating = true;

		#endregion

		public KnNumberUpDown() {
			InitializeComponent();
		}

		/// <summary>
		/// Focus given to the control is passed on to the inner text box so typing goes straight
		/// into it.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			txtShow.Focus();
		}

		/// <summary>
		/// 设定控件大小、以及样式
		/// </summary>
		/// <param name="style"></param>
		public void SetNumberUpDownStyle(KnNumberUpDownStyle style) {
			this.style = style;
			this.BackColor = style.PnlBackColor;
			txtShow.SetBackColor(style.TextBackColor);
			txtShow.ForeColor = style.TextForeColor;
			txtShow.TextAlign = style.TextAlign;
			txtShow.Font = style.NumberFont;
			// Centres the text box vertically plus one pixel: height 25 with an 18 pixel box gives
			// Y = 3 + 1 = 4.
			txtShow.Location = new Point(5, (this.Height - txtShow.Height) / 2 + 1);
			DrawImage(this.CreateGraphics());
		}

		public void SetStyle(Color backColor, Color foreColor, Font font, HorizontalAlignment textAlign, bool isDrawBorder) {
			style.TextBackColor = backColor;
			style.PnlBackColor = backColor;
			style.TextForeColor = foreColor;
			style.ImageBackColor = backColor;
			style.IsDrawBorder = isDrawBorder;

			txtShow.SetBackColor(backColor);
			txtShow.ForeColor = foreColor;
			txtShow.Font = font;
			txtShow.Location = new Point(5, (this.Height - txtShow.Height) / 2 + 2);
			txtShow.TextAlign = textAlign;

			DrawImage(this.CreateGraphics());
		}

		/// <summary>
		/// Steps once, as a press on the up or down triangle would, without the timer.
		/// </summary>
		public void ClickUpDownButton(bool isClickUp) {
			ExecuteNumberChange(isClickUp);
		}

		private void SetSelect() {
			int selectTextLength = txtShow.Text.Length;
			if (txtShow.Text.Length < selectTextLength) return;
			txtShow.Select(txtShow.Text.Length - selectTextLength, selectTextLength);
		}

		public void SetSelectLast() {
			txtShow.Select(txtShow.Text.Length, 0);
		}

		public void SetSelectAll() {
			txtShow.Select(0, txtShow.Text.Length);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			if (this.AutoSize) {
				// With AutoSize the height is pinned to 25 whatever the caller asks; the width is
				// kept.
				base.SetBoundsCore(x, y, width, 25, specified);
			}
			else
				base.SetBoundsCore(x, y, width, height, specified);
		}

		private void KnNumberUpDown_Load(object sender, EventArgs e) {
			txtShow.Font = style.NumberFont;
			txtShow.Location = new Point(5, (this.Height - txtShow.Height) / 2 + 1);
			txtShow.Width = this.Width - style.ImageWidth - 10;
			this.BackColor = style.PnlBackColor;
			txtShow.SetBackColor(style.TextBackColor);
			txtShow.ForeColor = style.TextForeColor;
			txtShow.TextAlign = style.TextAlign;
			// With X at 5 and width Width − ImageWidth − 10, this gives Width − ImageWidth, so the
			// buttons fill the rightmost ImageWidth pixels.
			imageLocationX = txtShow.Width + txtShow.Location.X + 5;

			this.MouseDown += KnNumberUpDown_MouseDown;
			this.MouseUp += KnNumberUpDown_MouseUp;
			this.Paint += KnNumberUpDown_Paint;
			this.MouseMove += KnNumberUpDown_MouseMove;
			this.MouseLeave += KnNumberUpDown_MouseLeave;
			txtShow.KeyPress += txtShow_KeyPress;
			txtShow.KeyDown += txtShow_KeyDown;
			txtShow.LostFocus += txtShow_LostFocus;
			txtShow.TextChanged += txtShow_TextChanged;
			this.SizeChanged += KnNumberUpDown_SizeChanged;
			this.ParentChanged += KnNumberUpDown_ParentChanged;

			DrawImage(this.CreateGraphics());

			timer.Interval = 125;
			timer.Tick += timer_Tick;
			timer.Enabled = false;
		}

		void txtShow_LostFocus(object sender, EventArgs e) {
			// The text typed is formatted and clamped once the box is left.
			txtShow_TextChanged(sender, e);
			SendLostFocus();
		}

		void txtShow_KeyDown(object sender, KeyEventArgs e) {
			SendKeyDown(e);
		}

		#region 处理键盘与鼠标事件

		private void txtShow_KeyPress(object sender, KeyPressEventArgs e) {
			// Lets through digits (char.IsNumber also accepts other Unicode numerals), backspace
			// (8), '.' and '-' at any position; text that still fails to parse falls back to
			// MinValue later.
			if ((char.IsNumber(e.KeyChar) || e.KeyChar == 8 || e.KeyChar == '.') || e.KeyChar == '-') {
				e.Handled = false;
			}
			else
				e.Handled = true;
		}

		private void KnNumberUpDown_MouseLeave(object sender, EventArgs e) {
			this.Cursor = Cursors.Default;
			isMouseInButton = false;
		}

		private void KnNumberUpDown_MouseMove(object sender, MouseEventArgs e) {
			// The cursor is only reassigned when the pointer crosses the strip edge, not on each
			// move.
			bool isNowMouseInButton = e.Location.X > imageLocationX;
			if (isMouseInButton != isNowMouseInButton) {
				this.Cursor = isNowMouseInButton ? Cursors.Hand : Cursors.Default;
				isMouseInButton = isNowMouseInButton;
			}
		}

		/// <summary>
		/// Any press focuses the text; only presses right of imageLocationX step the value, one
		/// step at once and further steps on each timer tick.
		/// </summary>
		private void KnNumberUpDown_MouseDown(object sender, MouseEventArgs e) {
			txtShow.Focus();
			if (e.Location.X < imageLocationX)
				return;
			isMouseDown = true;

			mouseDownPoint = e.Location;
			if (!timer.Enabled) {
				timer.Enabled = true;
			}
			timer.Start();
			// Integer halving: with height 25 the split is at 12, so Y 0 to 11 steps up and Y 12
			// and below steps down.
			bool plus = mouseDownPoint.Y < this.Height / 2;
			ExecuteNumberChange(plus);
		}

		private void KnNumberUpDown_MouseUp(object sender, MouseEventArgs e) {
			isMouseDown = false;
		}

		/// <summary>
		/// Direction comes from the point stored at press time, so moving while held does not
		/// switch it; releasing stops the timer at the next tick.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e) {
			if (!isMouseDown) {
				timer.Stop();
				timer.Enabled = false;
			}
			else {
				bool plus = mouseDownPoint.Y < this.Height / 2;
				ExecuteNumberChange(plus);
			}
		}

		#endregion

		#region 工作方法

		/// <summary>
		/// Steps from the current text, not showValue. With tick 0.5, max 10 and text "9.5", up
		/// gives 10, and again gives 10.5, clamped to 10 when TextChangeValidate is set; unparsable
		/// text starts from minValue, so min 0 and down gives −1, clamped to 0.
		/// </summary>
		private void ExecuteNumberChange(bool plus) {
			double tValue;
			if (!double.TryParse(txtShow.Text, out tValue)) {
				tValue = minValue;
			}
			isManualAdjust = true;
			tValue = plus ? (tValue + tick) : (tValue - tick);
			this.showValue = tValue;
			ValueText = (TextChangeValidate ? AdjustValue(tValue) : tValue).ToString(stringFormat);
			isManualAdjust = false;
		}

		/// <summary>
		/// Clamps into [minValue, maxValue]; min is checked first, so with min above max, low
		/// values become min and the rest max.
		/// </summary>
		private double AdjustValue(double lastValue) {
			if (lastValue < minValue) {
				lastValue = minValue;
			}
			else if (lastValue > maxValue) {
				lastValue = maxValue;
			}
			return lastValue;
		}

		private void txtShow_TextChanged(object sender, EventArgs e) {
			if (!isManualAdjust) {
				double tValue;
				if (!double.TryParse(txtShow.Text, out tValue)) {
					tValue = MinValue;
				}
				// The value read is clamped only when both formatting and validation are on;
				// otherwise the raw parse, or MinValue on failure, is kept.
				this.showValue = textChangeFormating && TextChangeValidate ? AdjustValue(tValue) : tValue;

				// While the user types the text stays as typed, since "1." or "-" rewritten on each key
				// could not be completed; the value read meanwhile is already clamped.
				if (textChangeFormating && !txtShow.Focused) {
					isManualAdjust = true;
					// Inside the flag the nested ValueText write only sets text and showValue, so
					// this does not recurse.
					ValueText = (TextChangeValidate ? AdjustValue(tValue) : tValue).ToString(stringFormat);
					isManualAdjust = false;
				}
			}
			if (OnValueChanged == null) return;
			OnValueChanged(sender, e);
		}

		/// <summary>
		/// Keeps the text width and the button strip edge in step with the control width, the same
		/// arithmetic as on load.
		/// </summary>
		private void KnNumberUpDown_SizeChanged(object sender, EventArgs e) {
			txtShow.Width = this.Width - style.ImageWidth - 10;
			imageLocationX = txtShow.Width + txtShow.Location.X + 5;
		}

		#endregion

		#region 绘制图片

		private void KnNumberUpDown_Paint(object sender, PaintEventArgs e) {
			// Draws on the Graphics supplied with the paint event.
			DrawImage(e.Graphics);
		}

		/// <summary>
		/// With a border: fills a rounded outline, fills the button strip, draws both triangles,
		/// outlines both shapes and splits the strip with a line at mid-height. Without one: clears
		/// the whole client area and draws only the triangles.
		/// </summary>
		private void DrawImage(Graphics g) {
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			g.CompositingQuality = CompositingQuality.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;

			if (style.IsDrawBorder) {
				PointF[] plRoundedPointBorder = KNDrawLibrary.GetRoundedRectangle(new Rectangle(0, 0, this.Width - 1, this.Height - 1), 2);
				g.FillPolygon(new SolidBrush(style.TextBackColor), plRoundedPointBorder);
				RectangleF imgRect = new RectangleF(imageLocationX, 0, style.ImageWidth, this.Height);
				PointF[] plImgRectBorder = GetPoints("upDownBorder", imgRect, true);
				g.FillPolygon(new SolidBrush(style.ImageBackColor), plImgRectBorder);

				g.FillPolygon(new SolidBrush(style.ImageForeColor), GetPoints("upDownButton", imgRect, true));
				g.FillPolygon(new SolidBrush(style.ImageForeColor), GetPoints("upDownButton", imgRect, false));

				Pen pen = new Pen(style.BorderColor);
				g.DrawLines(pen, plRoundedPointBorder);
				g.DrawLines(pen, plImgRectBorder);
				g.DrawLine(pen, (float)imageLocationX, this.Height / 2f, (float)this.Width, this.Height / 2f);
			}
			else {
				Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
				g.SetClip(rect);
				g.Clear(style.TextBackColor);
				rect = new Rectangle(imageLocationX, 0, style.ImageWidth, this.Height);
				g.FillPolygon(new SolidBrush(style.ImageForeColor), GetPoints("upDownButton", rect, true));
				g.FillPolygon(new SolidBrush(style.ImageForeColor), GetPoints("upDownButton", rect, false));
			}
		}

		/// <summary>
		/// Triangles are 10 pixels wide, centred in ImageWidth, inset 4 pixels from top and bottom,
		/// and meet at mid-height with an 8 pixel gap: at height 25 the up one spans Y 4 to 8.5 and
		/// the down one 16.5 to 21. An unknown type gives null.
		/// </summary>
		private PointF[] GetPoints(string type, RectangleF rectangle, bool up) {
			if (type == "upDownButton") {
				float buttonTop = 4;
				float buttonHeight = 10;
				float buttonLocation = (style.ImageWidth - buttonHeight) / 2;

				if (up) {
					return new[]{
                        new PointF(rectangle.X+rectangle.Width/2,buttonTop),
                        new PointF(rectangle.X+buttonLocation,rectangle.Height/2-buttonTop),
                        new PointF(rectangle.X+rectangle.Width-buttonLocation,rectangle.Height/2-buttonTop)
                    };
				}
				else {
					return new[]{
                        new PointF(imageLocationX+rectangle.Width/2,rectangle.Height-buttonTop),
                        new PointF(rectangle.X+buttonLocation,rectangle.Height/2+buttonTop),
                        new PointF(rectangle.X+style.ImageWidth-buttonLocation,rectangle.Height/2+buttonTop)
                    };
				}
			}
			else if (type == "upDownBorder") {
				// Left edge square, right corners cut by 2 pixels; the first point is repeated at
				// the end so DrawLines closes the outline.
				int cornerTruncation = 2;
				return new[]{
                    new PointF(rectangle.X,rectangle.Y),
                    new PointF(rectangle.X,rectangle.Y+rectangle.Height),
                    new PointF(rectangle.X+rectangle.Width-cornerTruncation,rectangle.Y+rectangle.Height),
                    new PointF(rectangle.X+rectangle.Width,rectangle.Y+rectangle.Height-cornerTruncation),
                    new PointF(rectangle.X+rectangle.Width,rectangle.Y+cornerTruncation),
                    new PointF(rectangle.X+rectangle.Width-cornerTruncation,rectangle.Y),
                    new PointF(rectangle.X,rectangle.Y)
                };
			}
			return null;
		}

		#endregion

		#region ParentChanged

		/// <summary>
		/// The panel background follows the new parent's back colour; with no parent nothing
		/// changes.
		/// </summary>
		private void KnNumberUpDown_ParentChanged(object sender, EventArgs e) {
			if (this.Parent == null) return;
			style.PnlBackColor = this.Parent.BackColor;
			this.BackColor = style.PnlBackColor;
		}

		#endregion

		/// <summary>
		/// Forwards every key press in the text box with this control as sender; it runs before any
		/// default handling by the text box.
		/// </summary>
		private void SendKeyDown(KeyEventArgs e) {
			if (OnTextKeyDown == null) return;
			OnTextKeyDown(this, e);
		}

		private void SendLostFocus() {
			if (OnTextLostFocus == null) return;
			OnTextLostFocus();
		}
	}
}
