/*
 * A combo-box control built from a borderless TextBox placed inside a painted rounded frame with a
 * drop-arrow button, plus a separate dropDown object that holds the items and the open list.
 * Typing, clicks, the mouse wheel and arrow keys in the text box are passed to dropDown, which is
 * told to show, close, move its selection or filter by a selector string. dropDown's index-change
 * and error callbacks are raised again as this control's own events. The showSelectText flag is
 * set around programmatic text writes so that txtBoxShow_TextChanged ignores them. Handlers are
 * attached in Load, and on the first open BoundEvents hooks MouseDown across the whole top-level
 * form so that a click elsewhere closes the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DorriVik.BravaTor;

namespace TorriBex.KnUserDropDown {
    public class KnUserDropDown : UserControl {
        private TextBox txtBoxShow;

        /// <summary>
        /// Visual settings read by IniControlShow and the Draw methods; SetStyle swaps in a new
        /// instance and re-runs the layout.
        /// </summary>
        KnUserDropDownStyle style = new KnUserDropDownStyle();
        /// <summary>
        /// The list half of the control; the constructor points its ParentCombox back at this
        /// instance.
        /// </summary>
        dropDown dropDown = new dropDown();

        private string displayMember = string.Empty;
        private string valueMember = string.Empty;
        private DataTable dataSource = null;

        /// <summary>
        /// While true, txtBoxShow_TextChanged returns at once; it is set only for the span of a
        /// programmatic text write or an arrow-key move, so those changes are not treated as
        /// typing.
        /// </summary>
        private bool showSelectText = false;
        /// <summary>
        /// Lets BoundEvents attach the form-wide MouseDown hooks only once, on the first open.
        /// </summary>
        private bool firstOpen = true;

        private string name = "";
        /// <summary>
        /// Returned by SelectIndex only when dropDown is null; otherwise the index is read from
        /// dropDown.
        /// </summary>
        private int selectIndex = -1;
        private string showText = "";
        private DorriVik.BravaTor.DropDownStyle dropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownSearch;
        /// <summary>
        /// Hit-test area of the arrow button, rebuilt from Width and style.ButtonWidth in
        /// IniControlShow, OnSizeChanged and DrawButton. Example: Width 100 and ButtonWidth 18 give
        /// X = 80.
        /// </summary>
        private Rectangle buttonRectange = new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// Set false when the text box loses focus; only the IsFouse property exposes it.
        /// </summary>
        private bool isFouse = false;

        private IContainer components = null;

        //public evebt
        public event TextValueChanged OnTextValueChanged;

        public delegate void TextValueChanged(object sender, EventArgs e);

        public event TextKeyDown OnTextKeyDown;

        public delegate void TextKeyDown(object sender, KeyEventArgs e);

        public event UserMouseClick OnMouseClick;

        public delegate void UserMouseClick(object sender, MouseEventArgs e);

        public event TextKeyPress OnTextKeyPress;

        public delegate void TextKeyPress(object sender, KeyPressEventArgs e);

        public event SelectedIndexChange SelectedIndexChanged;

        public delegate void SelectedIndexChange(object sender, EventArgs e);

        public event ThrowErrorMessage OnThrowErrorMessage;

        public delegate void ThrowErrorMessage(string error);

        //##########  public method #########
        public string DisplayMember {
            // Outside the designer, each of the three binding setters calls BoundDataSource, so
            // setting DataSource, DisplayMember and ValueMember one after another binds three
            // times.
            set {
                displayMember = value;

                if (this.DesignMode) return;

                if (dropDown == null) return;

                dropDown.BoundDataSource();
            }
            get { return displayMember; }
        }

        public string ValueMember {
            set {
                valueMember = value;

                if (this.DesignMode) return;

                if (dropDown == null) return;

                dropDown.BoundDataSource();
            }
            get {
                return valueMember;
            }
        }

        public DataTable DataSource {
            set {
                dataSource = value;

                if (this.DesignMode) return;

                if (dropDown == null) return;

                dropDown.BoundDataSource();
            }

            get {
                return dataSource;
            }
        }

        [Browsable(false)]
        public new string Name {
            set { 
                name = value; 
            }
            get { 
                return name; 
            }
        }

        /// <summary>
        /// The setter does nothing while dropDown is null, so the fallback getter keeps returning
        /// -1 until dropDown exists.
        /// </summary>
        public int SelectIndex {
            get {
                if (dropDown == null) return selectIndex;
                else return dropDown.SelectIndex;
            }
            set { 
                if(dropDown == null) return;
                selectIndex = value;
                dropDown.SelectIndex = value;
                
            }
        }

        [Category("外观"), Description("获得或设置文本框的显示文本")]
        public string ShowText {
            get {
                return showText;
            }
            set { 
                // showSelectText brackets the TextBox write so that the TextChanged it raises is
                // ignored instead of re-entering ShowText and opening the list.
                showText = value;
                showSelectText = true;
                txtBoxShow.Text = value;
                showSelectText = false;
                dropDown.SelectValue = dropDown.GetValue(value);

                // In DropDownList mode the text box is moved off to the right (see DropDownStyle),
                // so the text has to be painted on the control itself by DrawText.
                if (dropDownStyle == DorriVik.BravaTor.DropDownStyle.DropDownList) {
                    RefreshButtonStatus();
                    DrawText(CreateGraphics());
                }
                else {
                    if (this.DesignMode) return;
                    // Puts the caret after the new text, but only while focused, so typing
                    // continues at the end.
                    if(this.Focused || this.txtBoxShow.Focused){
                        this.txtBoxShow.Select(showText.Length, 0);
                    }
                    RefreshButtonStatus();
                }
            }
        }

        public override string Text
        {
            get
            {
                return showText;
            }
            set
            {
                // ShowText already looks up SelectValue from the text; the line after it repeats
                // that lookup.
                ShowText = value;
                if (dropDown == null) return;
                dropDown.SelectValue = dropDown.GetValue(value);

            }
        }

        /// <summary>
        /// The setter turns a value into its display text and assigns it through ShowText, which
        /// then looks the value up again from that text.
        /// </summary>
        public object Value
        {
            get
            {
                if(dropDown == null) return null;
                else return dropDown.SelectValue;
            }
            set {
                if (dropDown == null) return;
                ShowText = dropDown.GetDisplayText(value);
            }
        }

        [Category("外观"), Description("获得或设置下拉列表的类型")]
        [DefaultValue(DorriVik.BravaTor.DropDownStyle.DropDownSearch)]
        public DorriVik.BravaTor.DropDownStyle DropDownStyle {
            get {
                return dropDownStyle;
            }
            set { 
                dropDownStyle = value;
                // X = 5 places the box inside the frame, while Width + 10 pushes it past the right
                // edge so that it is hidden in list mode. Y centres it vertically: Height 24 with
                // an 18 px box gives (24 - 18) / 2 + 1 = 4.
                txtBoxShow.ReadOnly = (dropDownStyle ==DorriVik.BravaTor.DropDownStyle.DropDownList);
                txtBoxShow.Location = new Point(dropDownStyle != DorriVik.BravaTor.DropDownStyle.DropDownList ? 5 : this.Width + 10, (this.Height - txtBoxShow.Height) / 2 + 1);
            }
        }

        [Category("外观"), Description("获得或设置文本框是否获得焦点")]
        public bool IsFouse {
            get { return isFouse; }
            set {
                isFouse = value;
            }
        }

        /// <summary>
        /// Property form of SetImeMode; both act directly on the inner text box.
        /// </summary>
        public ImeMode Imemode
        {
            set
            {
                this.txtBoxShow.ImeMode = value;
            }
            get
            {
                return this.txtBoxShow.ImeMode;
            }
        }

        public void SetImeMode(ImeMode mode) {
            txtBoxShow.ImeMode = mode;
        }
        
        #region "Load"
        public KnUserDropDown() {
            InitializeComponent();
            dropDown.ParentCombox = this;
        }

        /// <summary>
        /// Width syncing and every input and paint handler are attached here, so the control reacts
        /// to no input before its Load event fires.
        /// </summary>
        private void KnUserDropDown_Load(object sender, EventArgs e) {
            dropDown.Width = this.Width;
            dropDown.SetWidth(this.Width);

            dropDown.SelectedIndexChanged += new dropDown.SelectedIndexChange(dropDown_SelectedIndexChanged);
            dropDown.OnThrowErrorMessage += new dropDown.ThrowErrorMessage(dropDown_OnThrowErrorMessage);

            IniControlShow();

            this.Paint += new PaintEventHandler(KnUserTextBox_Paint);
            this.MouseMove += new MouseEventHandler(KnUserDropDown_MouseMove);
            this.MouseLeave += new EventHandler(KnUserDropDown_MouseLeave);
            this.MouseDown += new MouseEventHandler(KnUserDropDown_MouseDown);

            txtBoxShow.MouseDown += new MouseEventHandler(txtBoxShow_MouseDown);
            txtBoxShow.TextChanged += new EventHandler(txtBoxShow_TextChanged);
            txtBoxShow.KeyDown += new KeyEventHandler(txtBoxShow_KeyDown);
            txtBoxShow.KeyPress += new KeyPressEventHandler(txtBoxShow_KeyPress);
            txtBoxShow.LostFocus += new EventHandler(txtBoxShow_LostFocus);
            txtBoxShow.MouseWheel += new MouseEventHandler(txtBoxShow_MouseWheel);
        }


        /// <summary>
        /// Colours, font, alignment and geometry come from style. The back colour follows the
        /// parent when there is one, and it is also written into style so that later paints use the
        /// same colour.
        /// </summary>
        private void IniControlShow()
        {
            if (this.Parent != null)
            {
                this.BackColor = this.Parent.BackColor;
                style.textboxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else
            {
                this.BackColor = style.textboxStyle.ControlBackColor;
            }

            this.txtBoxShow.ReadOnly = (dropDownStyle == DorriVik.BravaTor.DropDownStyle.DropDownList);
            this.txtBoxShow.BackColor = style.textboxStyle.TextBackColor;
            this.txtBoxShow.ForeColor = style.textboxStyle.TextForeColor;
            this.txtBoxShow.Font = style.textboxStyle.TextFont;
            this.txtBoxShow.Location = new Point(dropDownStyle != DorriVik.BravaTor.DropDownStyle.DropDownList ? 5 : this.Width + 10, (this.Height - txtBoxShow.Height) / 2 + 1);
            // Leaves room for the 5 px left offset, the button and its margins: Width 100 with
            // ButtonWidth 18 gives 100 - 9 - 18 = 73.
            this.txtBoxShow.Width = this.Width - 9 - style.ButtonWidth;

            // The button sits against the right edge with a 2 px margin and is inset by 1 px at
            // the top and bottom.
            buttonRectange = new Rectangle(this.Width - 2 - style.ButtonWidth, 1, style.ButtonWidth, this.Height - 2);
            // Alignments other than the three listed leave the text box's current TextAlign
            // unchanged.
            if (style.textboxStyle.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Left) txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            else if (style.textboxStyle.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Middle) txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            else if (style.textboxStyle.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Right) txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            DrawBorder(this.CreateGraphics());

            // Each call, from Load and from SetStyle, adds one more ParentChanged subscription;
            // the handler only copies colours, so repeated runs give the same result.
            this.ParentChanged += new EventHandler(KnUserTextBox_ParentChanged);
        }

        #endregion

        
        public void ClearItems() {
            dropDown.ClearItems();
        }

        /// <summary>
        /// A null dropDown is replaced with a fresh instance before the item is added.
        /// </summary>
        public void AddItem(string text) {
            if (dropDown == null) {
                dropDown = new dropDown();
            }
            dropDown.AddItem(text);
        }

        public void AddItem(string text, object value) {
            if (dropDown == null) {
                dropDown = new dropDown();
            }
            dropDown.AddItem(text,value);
        }

        public void AddItems(List<string> items) {
            foreach (string item in items) {
                AddItem(item);
            }
        }

        /// <summary>
        /// Items are added in the dictionary's enumeration order, with the key as the display text
        /// and the value as the item value.
        /// </summary>
        public void AddItems(Dictionary<string, object> items) {
            foreach (KeyValuePair<string, object> item in items) {
                AddItem(item.Key, item.Value);
            }
        }

        public string GetDisplayText(object value) {
            if (dropDown == null) return string.Empty;
            
            return dropDown.GetDisplayText(value);
        }

        /// <summary>
        /// Applies the whole style to this control and passes only its list part to dropDown.
        /// </summary>
        public void SetStyle(KnUserDropDownStyle style) {
            this.style = style;
            IniControlShow();
            dropDown.SetStyle(style.dropDownStyle);
        }

        /// <summary>
        /// A negative length does nothing, and so does a range that runs past the text. Example:
        /// with ShowText "abc", SetSelect(1, 3) needs 4 characters, so it returns.
        /// </summary>
        public void SetSelect(int startLength, int length) {
            if (length < 0) {    
            }
            else {
                if (ShowText.Length < startLength + length) {
                    return;                  
                }
                this.txtBoxShow.Select(startLength, length);
            }
        }

        /// <summary>
        /// With AutoSize on, the height is forced to 22 whatever the caller asks for.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (this.AutoSize) {
                base.SetBoundsCore(x, y, width, 22, specified);
            }
            else
                base.SetBoundsCore(x, y, width, height, specified);           
        }
        //############## event method #################

        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the list width, the text width and the button rectangle in step with the new
            // size before the base class raises SizeChanged.
            if (dropDown != null)
            {
                dropDown.Width = this.Width;
                dropDown.SetWidth(this.Width);
            }
            this.txtBoxShow.Width = this.Width - 9 - style.ButtonWidth;

            buttonRectange = new Rectangle(this.Width - 2 - style.ButtonWidth, 1, style.ButtonWidth, this.Height - 2);
            
            base.OnSizeChanged(e);
        }

        private void dropDown_SelectedIndexChanged()
        {
            // Raises dropDown's parameterless callback again as this control's event, with this
            // control as the sender.
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, new EventArgs());
        }

        private void dropDown_OnThrowErrorMessage(string error) {
            if (OnThrowErrorMessage == null) return;
            OnThrowErrorMessage(error);
        }

        /// <summary>
        /// Closes the list when focus leaves the text box, unless focus moved into the list itself,
        /// so clicking an item still reaches it.
        /// </summary>
        private void txtBoxShow_LostFocus(object sender, EventArgs e) {
            this.isFouse = false;
            if (dropDown.Visible && !dropDown.ContainsFocus) {
                dropDown.Close();
                RefreshButtonStatus();
            }
        }

        private void txtBoxShow_KeyDown(object sender, KeyEventArgs e) {
            // Subscribers see every key first; arrow and Enter handling applies only while the
            // list is open.
            if (OnTextKeyDown != null) {
                OnTextKeyDown(this, e);
            }

            if (!dropDown.Visible) return;

            if (e.KeyData == Keys.Down) {
                // Moving the highlight may write the item text into the box; the flag keeps that
                // write from being treated as typing and reopening the list.
                showSelectText = true;
                dropDown.MoveSelectItem(true);
                showSelectText = false;
            }
            else if (e.KeyData == Keys.Up) {
                showSelectText = true;
                dropDown.MoveSelectItem(false);
                showSelectText = false;
            }
            else if (e.KeyData == Keys.Return) {
                if (dropDown.Visible) {
                    // Enter passes the choice to dropDown, and the button is then redrawn if the
                    // list's visibility changed.
                    dropDown.OnPressEnter();
                }
                RefreshButtonStatus();
            }
        }

        private void txtBoxShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking in the text box toggles the list; OnMouseClick is raised only on the
            // opening click.
            BoundEvents();
                       
            if (dropDown.Visible)
            {
                dropDown.Close();
                RefreshButtonStatus();
            }
            else
            {
                dropDown.ShowDropDown(GetSelector(true));
                RefreshButtonStatus();
                if (OnMouseClick == null)
                {
                    return;
                }
                OnMouseClick(this,e);
            }
        }

        private void KnUserDropDown_MouseDown(object sender, MouseEventArgs e) {
            // Clicking the frame or the button also toggles the list; here OnMouseClick is raised
            // first, on every click.
            BoundEvents();

            if (OnMouseClick != null)
            {
                OnMouseClick(this,e);                
            }
            
            if (dropDown.Visible)
            {
                dropDown.Close();
                RefreshButtonStatus();
            }
            else
            {
                dropDown.ShowDropDown(GetSelector(true));
                RefreshButtonStatus();
   
            }
        }

        private void txtBoxShow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnTextKeyPress != null)
            {
                OnTextKeyPress(this, e);
            }
        }

        private void txtBoxShow_TextChanged(object sender, EventArgs e)
        {
            if (showSelectText) return;

            // Typing stores the text through ShowText, whose own write is shielded by
            // showSelectText, so there is no recursion.
            ShowText = txtBoxShow.Text;
            if (this.DesignMode) return;

            if (OnTextValueChanged != null) {
                OnTextValueChanged(this, e);
            }

            //设置自定义上下拉事件关联
            BoundEvents();
            // Typing opens the list if it is closed; otherwise it only updates the filter string.
            if (!dropDown.Visible) {
                dropDown.ShowDropDown(GetSelector(false));
            }
            else {
                dropDown.Selector = GetSelector(false);
            }
        }

        /// <summary>
        /// Filter string passed to dropDown. DropDownSearch always filters by the text; Simple
        /// filters while typing but gives the full list ("") on a click; every other style always
        /// gives "".
        /// </summary>
        private string GetSelector(bool isClickButtonEvent) {
            switch (dropDownStyle) {
                case DorriVik.BravaTor.DropDownStyle.DropDown: return "";
                case DorriVik.BravaTor.DropDownStyle.DropDownSearch: return ShowText;
                case DorriVik.BravaTor.DropDownStyle.DropDownList: return "";
                case DorriVik.BravaTor.DropDownStyle.Simple: return isClickButtonEvent ? "" : ShowText;
                default: return "";
            }
        }
        
        /// <summary>
        /// Paint order matters: the frame fill comes first, then the button over it, then the
        /// list-mode text.
        /// </summary>
        private void KnUserTextBox_Paint(object sender,PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            DrawBorder(g);
            DrawButton(g);
            DrawText(g);
        }

        /// <summary>
        /// Whether the button is drawn highlighted; RefreshButtonStatus also ties it to the list
        /// being open.
        /// </summary>
        private bool isMouseInButton = false;
        private void KnUserDropDown_MouseMove(object sender, MouseEventArgs e)
        {
            // While the list is open, the button highlight follows the list's visibility rather
            // than the pointer position.
            if (dropDown.Visible)
            {
                RefreshButtonStatus();
            }
            else
            {
                bool mouseInButton = buttonRectange.Contains(e.Location);
                // Redraws only when the pointer crosses the button edge, not on every move.
                if (isMouseInButton == mouseInButton) return;

                isMouseInButton = mouseInButton;
                DrawButton(this.CreateGraphics());
            }
        }

        private void KnUserDropDown_MouseLeave(object sender, EventArgs e)
        {
            RefreshButtonStatus();
        }

        public void RefreshButtonStatus()
        {
            // Makes the highlight equal dropDown.Visible and redraws only when that changes.
            if (isMouseInButton == dropDown.Visible) return; 
            isMouseInButton = dropDown.Visible;
            DrawButton(this.CreateGraphics());
        }


        // ########## Draw #####################
        private void DrawBorder(Graphics g) {
            // The same parent-colour sync as in IniControlShow, repeated on every paint.
            if (this.Parent != null) {
                this.BackColor = this.Parent.BackColor;
                style.textboxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else {
                this.BackColor = style.textboxStyle.ControlBackColor;
            }


            // The rounded frame, with radius 2, is drawn 2 px short on the right and 1 px short at
            // the bottom so the outline stays inside the client area.
            PointF[] point = DorriVik.KNDrawLibrary.GetRoundedRectangle(new RectangleF(0, 0, this.Width - 2, this.Height - 1), 2);
            g.FillPolygon(new SolidBrush(style.textboxStyle.TextBackColor), point);
            g.DrawLines(new Pen(style.textboxStyle.TextBorderColor), point);
        }

        private void DrawButton(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            
            // X is recomputed from the current Width on every draw.
            buttonRectange.X = this.Width - 2 - style.ButtonWidth; 
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            PointF[] point = GetButtonBorderPoint(buttonRectange, 2);
            if (isMouseInButton)
            {
                g.FillPolygon(new SolidBrush(style.ButtonSelectBackColor), point);
                // With the border flag off, the open outline from GetButtonPoint is drawn in the
                // frame colour; with it on, the closed outline is drawn in the style's border
                // colour.
                if (!style.IsDrawSelectBorder)
                {
                    PointF[] point2 = GetButtonPoint(buttonRectange, 2);
                    DorriVik.KNDrawLibrary.DrawContinueLines(g, new Pen(style.textboxStyle.TextBorderColor), point2);
                }
                else
                {
                    g.DrawLines(new Pen(style.SelectBorderColor), point);
                }
            }
            else
            {
                g.FillPolygon(new SolidBrush(style.ButtonBackColor), point);
                if (!style.IsDrawBorder)
                {
                    PointF[] point2 = GetButtonPoint(buttonRectange, 2);
                    DorriVik.KNDrawLibrary.DrawContinueLines(g, new Pen(style.textboxStyle.TextBorderColor), point2);
                }
                else
                {
                    g.DrawLines(new Pen(style.BorderColor), point);
                }
            }

            // The arrow is a V built from two lines. Example: button width 18 and Height 24 give
            // lap 5 and vh 9; with Y 1 and button height 22 the lines run from x+5 and x+13 at y
            // 10 down to x+9 at y 14.
            int width = 8;
            int height = 6;
            int lap = (buttonRectange.Width - width) / 2;
            int vh = (this.Height - height) / 2;
            Color c = isMouseInButton ? style.ButtonSelectForeColor : style.ButtonForeColor;
            g.DrawLine(new Pen(c, 1.7f), buttonRectange.X + lap, buttonRectange.Y + vh, buttonRectange.X + buttonRectange.Width / 2f, buttonRectange.Y + buttonRectange.Height - vh);
            g.DrawLine(new Pen(c, 1.7f), buttonRectange.X + buttonRectange.Width - lap, buttonRectange.Y + vh, buttonRectange.X + buttonRectange.Width / 2f, buttonRectange.Y + buttonRectange.Height - vh);
        }

        private void DrawText(Graphics g)
        {
            // Only list mode paints text itself; the other modes show the visible text box.
            if (dropDownStyle != DorriVik.BravaTor.DropDownStyle.DropDownList) return;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            SizeF sf = DorriVik.KnFontHelper.CalculateTextSize(g, txtBoxShow.Text, txtBoxShow.Font);

            // Clips to one text row so that Clear only wipes that strip, then draws at x 5, the
            // same left offset the text box uses.
            g.SetClip(new RectangleF(5, (this.Height - sf.Height) / 2, txtBoxShow.Width, sf.Height + 2 ));
            
            g.Clear(style.textboxStyle.TextBackColor);
            g.DrawString(txtBoxShow.Text, txtBoxShow.Font, new SolidBrush(txtBoxShow.ForeColor), 5, (this.Height - sf.Height + 2) / 2);
        }

        /// <summary>
        /// Seven points go round the button and back to the start: a straight left side and top,
        /// with corners cut by round on the right.
        /// </summary>
        private PointF[] GetButtonBorderPoint(Rectangle rectangle, int round) {
            return new PointF[7] {  new PointF(rectangle.X, rectangle.Y),
                                    new PointF(rectangle.X, rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width - round , rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width , rectangle.Y + rectangle.Height - round),
                                    new PointF(rectangle.X + rectangle.Width , rectangle.Y + round),
                                    new PointF(rectangle.X + rectangle.Width - round, rectangle.Y),
                                    new PointF(rectangle.X,rectangle.Y)};
        }

        /// <summary>
        /// The same shape without the closing point, so the outline leaves out the top edge.
        /// </summary>
        private PointF[] GetButtonPoint(Rectangle rectangle, int round) {
            return new PointF[6] {  new PointF(rectangle.X, rectangle.Y),
                                    new PointF(rectangle.X, rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width - round , rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width , rectangle.Y + rectangle.Height - round),
                                    new PointF(rectangle.X + rectangle.Width , rectangle.Y + round),
                                    new PointF(rectangle.X + rectangle.Width - round, rectangle.Y)};
        }

        /// <summary>
        /// Keeps the back colour matched to whichever parent the control is moved into.
        /// </summary>
        private void KnUserTextBox_ParentChanged(object sender, EventArgs e) {
            if (this.Parent != null) {
                this.BackColor = this.Parent.BackColor;
                style.textboxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else {
                this.BackColor = style.textboxStyle.ControlBackColor;
            }

        }

        private void KnUserTextBox_Click(object sender, EventArgs e) {
            this.isFouse = true;
        }

        private void txtBoxShow_Click(object sender, EventArgs e) {
            this.isFouse = true;
        }

        private void BoundEvents() {
            // Runs once. It hooks the top ancestor and all of its descendants except this control,
            // so a mouse-down anywhere else closes the list; controls added later are not hooked.
            if (!firstOpen) return;
            firstOpen = false;
            Control topControl = getParent(this);
            topControl.MouseDown += new MouseEventHandler(control_MouseDown);
            BoundEvent(topControl);
        }
        private void KnUserDropDown_Deactivate(object sender, EventArgs e) {
            // The same close rule as on text box focus loss: the list stays open if it holds
            // focus.
            if (dropDown.Visible && !dropDown.ContainsFocus) {
                dropDown.Close();
                RefreshButtonStatus();
            }
        }

        /// <summary>
        /// Climbs parents until it reaches a Form; if the chain ends without one, it returns the
        /// topmost control.
        /// </summary>
        private Control getParent(Control c) {
            while (!(c is Form)) {
                if (c.Parent == null) return c;
                c = c.Parent;
            }
            return c;
        }

        /// <summary>
        /// Recursive. Skipping this control also skips its children, such as the inner text box,
        /// because the recursion never enters it.
        /// </summary>
        private void BoundEvent(Control control) {
            foreach (Control c in control.Controls) {
                if (c == this) continue;
                c.MouseDown += new MouseEventHandler(control_MouseDown);
                if (c.Controls.Count != 0) BoundEvent(c);
            }
        }
        private void control_MouseDown(object sender, MouseEventArgs e) {
            // A shared handler for every hooked control; it does nothing while the list is closed.
            if (dropDown.Visible)
            {
                dropDown.Close();
                RefreshButtonStatus();

            }
        }

        private void txtBoxShow_MouseWheel(object sender, MouseEventArgs e) {
            // Passes the raw wheel delta, usually ±120 per notch, to dropDown.
            dropDown.SetMouseWheel(e.Delta);
        }

        protected override void Dispose(bool disposing) {
            // Disposes only the designer components container before the base cleanup.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a borderless text box anchored top, left and right inside a 100 × 24
        /// control, with Load wired to KnUserDropDown_Load.
        /// </summary>
        private void InitializeComponent() {
            this.txtBoxShow = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtBoxShow
            // 
            this.txtBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxShow.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBoxShow.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtBoxShow.Location = new System.Drawing.Point(1, 3);
            this.txtBoxShow.Name = "txtBoxShow";
            this.txtBoxShow.Size = new System.Drawing.Size(98, 18);
            this.txtBoxShow.TabIndex = 1;
            // 
            // KnUserDropDown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtBoxShow);
            this.Name = "KnUserDropDown";
            this.Size = new System.Drawing.Size(100, 24);
            this.Load += new System.EventHandler(this.KnUserDropDown_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// An item record for the list. Copy is field by field, so value, being an object, is shared by
    /// reference between the copies.
    /// </summary>
    public class ComboboxItem {
        public ComboboxItem Copy() {
            return new ComboboxItem() { itemIndex = itemIndex, displayText = displayText, isShow = isShow, value = value, isSelected = isSelected, rectange = rectange };
        }

        public int itemIndex = 0;
        public string displayText = string.Empty;
        public object value = null;
        /// <summary>
        /// The Rectangle is converted implicitly to RectangleF.
        /// </summary>
        public RectangleF rectange = new Rectangle(0, 0, 1, 1);
        public bool isShow = true;
        public bool isSelected = false;
    }
}
