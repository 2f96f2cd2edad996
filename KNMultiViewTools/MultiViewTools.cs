/*
 * Draws a horizontal chart toolbar as a plugin control. A dictionary of owner-drawn buttons is
 * laid out left to right, painted into an off-screen bitmap, hit-tested on mouse moves and clicks,
 * and turned into messages for other adapters. Initialize registers the message adapter and hooks
 * its select and style callbacks; OnLoad builds the buttons, loads their skin images and starts
 * the adapter; UnInitialize unregisters it. A trailing select button opens a context menu that
 * toggles which buttons are shown or opens the draw-line box, whose checkboxes write back into the
 * same visibility flags. Clicks go through FreshenButtonSelect for group selection and then
 * through ToolClick, which dispatches by tool type and button name to the chart and handicap
 * adapters passed in through SetParam.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ElteRio;
using KNPlugin;
using TorriBex.KnUserDrawLineBox;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio.FuncAdapter;

namespace KNMultiViewTools
{
    /// <summary>
    /// Implements KnIPlugin so the host can fetch the control, identify it and pass adapters in. As
    /// a UserControl it paints its buttons itself instead of adding child button controls.
    /// </summary>
    public class MultiViewTools : UserControl, KnIPlugin
    {
        /// <summary>
        /// Floating draw-line box. ShowDrawLineBox creates a new one each time, and the field is
        /// null until the box is first opened, so the style handler checks for null before
        /// restyling it.
        /// </summary>
        private KnDrawLineBox drawLineBox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Every toolbar button, keyed by its Name. The key is also the menu item Tag and the name
        /// ToolClick switches on, so each name must be unique: AppendButton uses Add, which throws
        /// on a duplicate key. Layout, painting and hit testing all walk this dictionary in its
        /// enumeration order.
        /// </summary>
        public Dictionary<string, KnToolBtn> DictionaryToolBtns = new Dictionary<string, KnToolBtn>();

        /// <summary>
        /// Backs only the context-menu entry that opens the draw-line box. It is never added to the
        /// dictionary, and IniSelectBtn replaces it.
        /// </summary>
        KnToolBtn drawLineBoxBtn = new KnToolBtn();
        /// <summary>
        /// Expand button placed right after the last button that fits; clicking it opens the
        /// context menu. It is kept outside the dictionary, so menu building and the per-button
        /// loops leave it out and handle it separately.
        /// </summary>
        KnToolBtn selectBtn = new KnToolBtn();

        /// <summary>
        /// Message endpoint through which other components select tools or restyle the toolbar. It
        /// is registered in Initialize and started in OnLoad.
        /// </summary>
        KnMultiViewToolsAdapter adapter = new KnMultiViewToolsAdapter();

        /// <summary>
        /// Current sizes, margins, colors and skin settings. The default instance is used until the
        /// adapter pushes a style, and button geometry is read from it whenever buttons are built
        /// or laid out.
        /// </summary>
        KnToolStyle toolStyle = new KnToolStyle();

        /// <summary>
        /// Renderer assigned to the context menu each time the menu is shown; its strip type
        /// follows the current style.
        /// </summary>
        KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        /// <summary>
        /// Resource manager for this type. GetResources uses it to fetch button captions by key.
        /// </summary>
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiViewTools));
        /// <summary>
        /// Only creates the menu and tooltip. Buttons are built later in OnLoad because they depend
        /// on the style and on the control's height.
        /// </summary>
        public MultiViewTools()
        {
            InitializeComponent();
        }

        #region KnIPlugin 成员

        /// <summary>
        /// Hands the control itself to the host for placement.
        /// </summary>
        public object GetControl()
        {
            return this;
        }

        public string GetPluginID()
        {
            return "KnMultiViewTools";
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.InformationPanel;
        }

        /// <summary>
        /// Registers the adapter under this plugin and subscribes the three callbacks that let
        /// other components select buttons or change the style. OnLoad starts the adapter
        /// afterwards.
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter, this);
            adapter.OnSetAllToolsSelected += new KnMultiViewToolsAdapter.SetAllToolsSelected(adapter_OnSetAllToolsSelected);
            adapter.OnSetToolsSelected += new KnMultiViewToolsAdapter.SetToolsSelected(adapter_OnSetToolsSelected);
            adapter.OnSetToolsStyle += new KnMultiViewToolsAdapter.SetToolsStyle(adapter_OnSetToolsStyle);
        }

        /// <summary>
        /// Delegates to SetToolSelect, which applies the group rules for the named button.
        /// </summary>
        private void adapter_OnSetToolsSelected(string name, bool isSelected)
        {
            SetToolSelect(name, isSelected);
        }

        /// <summary>
        /// Positions are recomputed before drawing, so a resize changes which buttons fit.
        /// RefrenshAllBtn then repaints the whole strip from its bitmap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            CheckAllBtn();
            RefrenshAllBtn(e.Graphics);
            base.OnPaint(e);
        }
        /// <summary>
        /// Replaces the whole style. It then rebuilds the select and draw-line-box buttons at the
        /// select button's current X, so they pick up images for the current skin flag, and reloads
        /// every dictionary button's images. An open draw-line box is restyled as well; a closed
        /// one gets the style when ShowDrawLineBox creates it.
        /// </summary>
        void adapter_OnSetToolsStyle(ref KnToolStyle style)
        {
            toolStyle = style;
            renderer.SetToolStripType(style.toolStripStyle);

            this.BackColor = toolStyle.ToolBackColor;

            IniSelectBtn(selectBtn.X);
            ResetButtonImage();

            // Drawing through CreateGraphics happens outside the paint cycle, so the new colors
            // show at once without waiting for an invalidate.
            using (Graphics graphics = this.CreateGraphics()) RefrenshAllBtn(graphics);


            if (drawLineBox != null && drawLineBox.Visible)
            {
                drawLineBox.SetStyle(toolStyle.lineBoxStyle);
            }

        }

        /// <summary>
        /// Sets or clears every dictionary button at once, bypassing the per-type group rules in
        /// FreshenButtonSelect. It then lays out and repaints the strip.
        /// </summary>
        void adapter_OnSetAllToolsSelected(bool isSelected)
        {
            foreach (var item in DictionaryToolBtns)
            {
                item.Value.IsSelect = isSelected;
            }
            CheckAllBtn();
            using (Graphics graphics = this.CreateGraphics()) RefrenshAllBtn(graphics);
        }
        /// <summary>
        /// Takes Tuple&lt;string, KnIAdapter&gt; items. The key "Candlestick" sets
        /// CandlestickAdapter, the key "Handicap" sets HandicapAdapter, and other keys are ignored;
        /// null or empty input returns at once. ToolClick reads both properties, so they must be
        /// set before the period, chart or handicap buttons are used.
        /// </summary>
        public void SetParam(params object[] param)
        {
            if (param == null || param.Length == 0)
            {
                return;
            }

            foreach (object o in param)
            {
                var value = o as Tuple<string, KnIAdapter>;
                if (value.Item1 == "Candlestick")
                {
                    CandlestickAdapter = value.Item2;
                }
                else if (value.Item1 == "Handicap")
                {
                    HandicapAdapter = value.Item2;
                }
            }
        }
        /// <summary>
        /// Target of the HandicapVisible button; set through SetParam.
        /// </summary>
        public KnIAdapter HandicapAdapter { get; set; }

        /// <summary>
        /// Counterpart of Initialize: removes the adapter from the registry first and only then
        /// disposes it.
        /// </summary>
        public void UnInitialize()
        {
            KnAdapters.UnregisterAdapter(adapter);
            adapter.Dispose();
        }
        #endregion
        #region 辅助方法
        /// <summary>
        /// Builds one button and adds it to the dictionary under name. For draw-line tools the
        /// caption comes from the enum through KnEnumReflection: a Line entry uses lineType and a
        /// FuncButton entry uses buttonType. Any other tool keeps the text argument. A null tag
        /// becomes an empty string, so later Tag.ToString calls have a value to work on.
        /// </summary>
        private void AppendButton(string name, string text, bool visible, string tag, ToolType toolType, int x, int y, int width, int height, KnDrawLineBoxType type = KnDrawLineBoxType.Line, KnCustomDrawType lineType = KnCustomDrawType.Horizontal, KnDrawLineFuncButton buttonType = KnDrawLineFuncButton.SetLine)
        {
            KnToolBtn button = new KnToolBtn();
            button.Name = name;
            button.Visible = visible;
            button.Tag = tag == null ? "" : tag;
            button.ToolType = toolType;
            button.X = x;
            button.Y = y;
            button.Width = width;
            button.Height = height;
            button.type = type;
            button.lineType = lineType;
            button.buttonType = buttonType;

            if (toolType == ToolType.DRAWLINETOOL && type == KnDrawLineBoxType.Line)
            {
                button.Text = KnEnumReflection.ReflectionCustomDrawType(lineType);
            }
            else if (toolType == ToolType.DRAWLINETOOL && type == KnDrawLineBoxType.FuncButton)
            {
                button.Text = KnEnumReflection.ReflectionDrawLineFuncButton(buttonType);
            }
            else
            {
                button.Text = text;
            }


            DictionaryToolBtns.Add(name, button);
        }

        /// <summary>
        /// Paints one button into g. A hidden button is skipped. The image is picked with selected
        /// taking priority over hover, and hover over default. The button's rectangle is filled
        /// with the background color, then the image is drawn centered in it. Example: a
        /// 24-pixel-wide button at X 53 with a 16-pixel image draws the image at 53 + (24 - 16) / 2
        /// = 57.
        /// </summary>
        private void ShowButton(Graphics g, KnToolBtn btn)
        {
            if (!btn.Visible)
            {
                return;
            }

            Image img;
            if (btn.IsSelect)
            {
                img = btn.ImgSelect;
            }
            else if (btn.IsMouseIn)
            {
                img = btn.ImgMouseIn;
            }
            else
            {
                img = btn.ImgDefult;
            }

            // InitButtonImage stores a 1x1 bitmap for missing images, so this check matters only
            // for buttons whose images were not set through it.
            if (img == null)
            {
                return;
            }

            int butWidth = btn.Width;
            int butHeight = btn.Height;
            g.FillRectangle(new SolidBrush(toolStyle.ToolBackColor), new Rectangle(btn.X, btn.Y, butWidth, butHeight));
            g.DrawImage(img, btn.X + (butWidth - img.Width) / 2, btn.Y + (butHeight - img.Height) / 2, img.Width, img.Height);
        }
        /// <summary>
        /// Rebuilds the menu each time it opens so that it reflects current visibility. Each
        /// dictionary button gets one item, except draw-line tools and the style's sizer button. An
        /// item is captioned with the button text, tagged with the button name, and shows the
        /// selected mini image when the button is visible or the default mini image when it is
        /// hidden. The draw-line box entry is appended after the loop.
        /// </summary>
        private void IniMenuStripItems()
        {
            contextMenuStrip1.Items.Clear();
            if (DictionaryToolBtns.Count == 0)
            {
                return;
            }

            foreach (var item in DictionaryToolBtns)
            {
                var tool = item.Value;
                if (item.Value.ToolType == ToolType.DRAWLINETOOL || tool.Name == toolStyle.SizerButtonName)
                {
                    continue;
                }
                contextMenuStrip1.Items.Add(tool.Text);
                // The tag carries the dictionary key back to contextMenuStrip1_ItemClicked.
                contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Tag = tool.Name;
                Image img;
                if (tool.Visible)
                {
                    img = tool.MiniImgSelect;
                }
                else
                {
                    img = tool.MiniImgDefault;
                }
                if (img == null)
                {
                    return;
                }
                contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Image = img;
            }

            contextMenuStrip1.Items.Add(drawLineBoxBtn.Text);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Tag = drawLineBoxBtn.Name;
            // The image key is "mini_" plus the entry's tag plus the skin flag, the same pattern
            // InitButtonImage uses for menu images.
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Image = KnDataCenter.GetImageMap("mini_" + drawLineBoxBtn.Tag.ToString() + KnDataCenter.IndividualConfig.SkinFlag);

        }
        /// <summary>
        /// Closes any visible box and opens a new one loaded with the current line-box style and
        /// the full button dictionary. Its OnGetLineToolButtons callback writes the user's choices
        /// back into button visibility.
        /// </summary>
        private void ShowDrawLineBox()
        {
            if (drawLineBox != null && drawLineBox.Visible)
            {
                drawLineBox.Close();
            }
            drawLineBox = new KnDrawLineBox();

            // With the containing form as Owner, the box stays above that form and closes and
            // minimizes with it.
            drawLineBox.Owner = this.FindForm();

            drawLineBox.SetStyle(toolStyle.lineBoxStyle);
            drawLineBox.SetDrawLineTools(DictionaryToolBtns);
            drawLineBox.OnGetLineToolButtons += new KnDrawLineBox.GetLineToolButtons(drawLineBox_OnGetLineToolButtons);
            drawLineBox.Show();
        }

        /// <summary>
        /// Copies each returned isChecked flag into the Visible property of the button with the
        /// same key. Buttons the box does not return are left as they are. Layout and a repaint
        /// follow, so newly shown draw-line buttons take slots and can push later buttons past the
        /// edge.
        /// </summary>
        void drawLineBox_OnGetLineToolButtons(Dictionary<string, LineToolButton> lineToolButtons)
        {
            foreach (var item in DictionaryToolBtns)
            {
                if (lineToolButtons.ContainsKey(item.Key) && item.Value.Visible != lineToolButtons[item.Key].isChecked)
                {
                    item.Value.Visible = lineToolButtons[item.Key].isChecked;
                }
            }

            CheckAllBtn();
            using (Graphics graphics = this.CreateGraphics()) RefrenshAllBtn(graphics);
        }

        /// <summary>
        /// Draws into an off-screen bitmap the size of the control and copies it to the target in a
        /// single DrawImage, so the strip never appears half-painted. A zero width or height
        /// returns first, because a Bitmap cannot have a zero dimension. Buttons flagged OverWidth
        /// by CheckAllBtn are left out. The select button, drag handle and border are drawn after
        /// the buttons.
        /// </summary>
        private void RefrenshAllBtn(Graphics graphics)
        {
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(toolStyle.ToolBackColor);
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible && !item.Value.OverWidth)
                {
                    InvokeShowButton(g, item.Value);
                }
            }
            InvokeShowButton(g, selectBtn);

            // The drag handle sits at x 5, vertically centered on an 18-pixel height. With
            // ToolHeight 30 it starts at y = (30 - 18) / 2 = 6.
            KNDrawLibrary.DrawDragHandle(g, toolStyle.DragImageColor, 5, (toolStyle.ToolHeight - 18) / 2, 2, 6);
            DrawBorder(g);
            graphics.DrawImage(bmp, 0, 0);
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// 绘制边框
        /// </summary>
        /// <param name="g"></param>
        private void DrawBorder(Graphics g)
        {
            // Only the top and bottom edges get a 1-pixel line; the sides stay open.
            if (!toolStyle.IsDrawBorder)
            {
                return;
            }

            g.FillRectangle(new SolidBrush(toolStyle.BorderBackColor), 0, 0, this.Width, 1);
            g.FillRectangle(new SolidBrush(toolStyle.BorderBackColor), 0, this.Height - 1, this.Width, 1);
        }


        /// <summary>
        /// Runs ShowButton on the control's thread. When called from another thread, Invoke blocks
        /// until the draw finishes, so the button is painted by the time this returns.
        /// </summary>
        private void InvokeShowButton(Graphics g, KnToolBtn button)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    ShowButton(g, button);
                }));
                return;
            }
            else
            {
                ShowButton(g, button);
            }

        }
        /// <summary>
        /// 检查按钮位置
        /// </summary>
        private void CheckAllBtn()
        {
            // Lays buttons out left to right, starting at the left margin. A button is OverWidth
            // when its right edge plus one more button width would pass the control's right edge,
            // which keeps a slot free for the select button. Hidden and overflowing buttons still
            // receive an X but do not advance it. Example with margin 5, width 24 and a 100-pixel
            // control: the first two buttons fit at X 5 and 29. The third, at 53, gives 53 + 24 +
            // 24 = 101 > 100, so it and every later button overflow.
            int x = toolStyle.ToolButtonLeftMargin;
            foreach (var item in DictionaryToolBtns)
            {
                item.Value.X = x;
                item.Value.OverWidth = x + item.Value.Width + toolStyle.ToolButtonWidth > this.Width;
                if (item.Value.Visible && !item.Value.OverWidth)
                {
                    x += item.Value.Width;
                }
            }
            // The select button takes the next free slot, right after the last visible button that
            // fits; in the example above that is X 53.
            selectBtn.X = x;
        }
        
        /// <summary>
        /// Creates the fixed button set in display order, all visible: the Tick and Candlestick
        /// view buttons, draw-line ordering, the period buttons, then the scroll, zoom, instrument,
        /// handicap, clear and refresh operations. Then comes one hidden button for each draw-line
        /// type and each draw-line function. The running x only seeds the first positions and the
        /// select button's place, because CheckAllBtn recomputes X on every layout. Afterwards
        /// images are loaded and each button is drawn once directly on the control.
        /// </summary>
        private void IniDictionaryToolBtns()
        {
            int x = toolStyle.ToolButtonLeftMargin;
            int width = toolStyle.ToolButtonWidth;
            AppendButton(@"Tick", GetResources("btn4Tag"), true, null, ToolType.FUNC, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Candlestick", GetResources("btn5Tag"), true, null, ToolType.FUNC, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"DrawLineOrder", GetResources("btn6Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Day", GetResources("btn7Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Week", GetResources("btn8Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Month", GetResources("btn9Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Season", GetResources("btn10Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Year", GetResources("btn11Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"OneMinutes", GetResources("btn12Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"ThreeMinutes", GetResources("btn13Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"FiveMinutes", GetResources("btn14Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"FifteenMinutes", GetResources("btn15Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"ThirtyMinutes", GetResources("btn16Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"OneHour", GetResources("btn17Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"FourHour", GetResources("btn28Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"Custom", GetResources("btn29Tag"), true, null, ToolType.KLINETIMESET, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"TrunLeft", GetResources("btn18Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"TrunRight", GetResources("btn19Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"ZoomIn", GetResources("btn20Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"ZoomOut", GetResources("btn21Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"UpChangeInstrument", GetResources("btn22Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"DownChangeInstrument", GetResources("btn23Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"HandicapVisible", GetResources("btn24Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;
            AppendButton(@"ClearLine", GetResources("btn25Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += toolStyle.ToolButtonWidth;
            AppendButton(@"Refresh", GetResources("btn26Tag"), true, null, ToolType.OPERATE, x, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            x += width;

            // Draw-line buttons are keyed by the enum member name, which ResetButtonImage
            // lowercases to find their images. They start hidden at an X of minus one button width
            // and become visible only through the draw-line box.
            foreach (KnCustomDrawType type in Enum.GetValues(typeof(KnCustomDrawType)))
            {
                AppendButton(type.ToString(), "", false, null, ToolType.DRAWLINETOOL, -toolStyle.ToolButtonWidth, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight, KnDrawLineBoxType.Line, type);
            }
            foreach (KnDrawLineFuncButton type in Enum.GetValues(typeof(KnDrawLineFuncButton)))
            {
                AppendButton(type.ToString(), "", false, null, ToolType.DRAWLINETOOL, -toolStyle.ToolButtonWidth, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight, KnDrawLineBoxType.FuncButton, KnCustomDrawType.Horizontal, type);
            }
            // Places the select button in the slot after Refresh and recreates the draw-line box
            // entry.
            IniSelectBtn(x);

            ResetButtonImage();

            Graphics g = this.CreateGraphics();
            foreach (var item in DictionaryToolBtns.Values)
            {
                InvokeShowButton(g, item);
            }
        }
        /// <summary>
        /// ResourceManager.GetString returns null for a missing key, and AppendButton keeps that
        /// null as the caption.
        /// </summary>
        private string GetResources(string resourceName)
        {
            return resources.GetString(resourceName);
        }

        /// <summary>
        /// Creates new instances of both helper buttons on each call, so hover state on the old
        /// select button is dropped. The select button uses the same expand image, looked up for
        /// the current skin flag, for all three states.
        /// </summary>
        private void IniSelectBtn(int x)
        {

            selectBtn = new KnToolBtn();
            selectBtn.Name = @"选择";
            selectBtn.Text = @"选择";
            selectBtn.Tag = @"选择";
            selectBtn.X = x;
            selectBtn.Y = toolStyle.ToolButtonTopMargin;
            selectBtn.Width = toolStyle.ToolButtonWidth;
            selectBtn.Height = toolStyle.ToolButtonHeight;
            selectBtn.Visible = true;
            selectBtn.ImgDefult = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);
            selectBtn.ImgMouseIn = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);
            selectBtn.ImgSelect = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);

            drawLineBoxBtn = new KnToolBtn();
            drawLineBoxBtn.Name = "drawlinebox";
            drawLineBoxBtn.Text = "画线工具箱";
            drawLineBoxBtn.Tag = "drawlinebox";
            drawLineBoxBtn.Visible = false;
        }
        #endregion

        #region 事件
        /// <summary>
        /// Height is taken from the style before the buttons are built. Mouse handlers are attached
        /// here rather than in the designer, and the adapter starts only after the dictionary is
        /// filled, so a select message that arrives has buttons to search.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.Height = toolStyle.ToolHeight;
            IniDictionaryToolBtns();
            ResetButtonImage();
            toolTip.AutoPopDelay = 5000;  //延时关闭时间
            toolTip.InitialDelay = 100;    //延时显示时间
            toolTip.ReshowDelay = 300;
            toolTip.ShowAlways = true;    //一直显示
            this.MouseMove += new MouseEventHandler(KnToolsShow_MouseMove);
            this.MouseDown += new MouseEventHandler(KnTools_MouseDown);
            adapter.Start();
            contextMenuStrip1.Font = DorriVik.KnFontHelper.MenuDefaultFont;
            base.OnLoad(e);
        }





        /// <summary>
        /// Clicks to the right of the select button's slot are ignored. A click on the select
        /// button opens the freshly built menu and tells the chart to cancel any line being drawn
        /// and redraw its lines. Then every visible, fitting button has its hover flag cleared, and
        /// the button under the pointer is selected by its group rule and dispatched through
        /// ToolClick.
        /// </summary>
        void KnTools_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.X > selectBtn.X + toolStyle.ToolButtonWidth)
            {
                return;
            }
            if (selectBtn.VerfyEnter(e.Location))
            {
                // The pointer's X at one pixel below the control's bottom is converted to screen
                // coordinates, which ContextMenuStrip.Show expects.
                Point point = this.PointToScreen(new Point(e.Location.X, this.Height + 1));
                IniMenuStripItems();
                contextMenuStrip1.Renderer = renderer;
                contextMenuStrip1.Show(point.X, point.Y);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CANCLEDRAWINGCUSTOMLINE, new object[] { });
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REDRAWLINES, new object[] { });
            }
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible && !item.Value.OverWidth)
                {
                    var tool = item.Value;
                    tool.IsMouseIn = false;
                    if (tool.VerfyEnter(e.Location))
                    {
                        FreshenButtonSelect(tool, true);
                        ToolClick(tool);
                    }
                }
            }
        }

        /// <summary>
        /// Chart adapter that receives the period, custom cycle, scroll, zoom, refresh, clear-line
        /// and draw-line actions; it is set through SetParam.
        /// </summary>
        public KnIAdapter CandlestickAdapter
        {
            get;
            set;
        }


        /// <summary>
        /// 操作工具按钮
        /// </summary>
        /// <param name="button"></param>
        private void ToolClick(KnToolBtn button)
        {
            // Picks the grid to read the selected instrument from: the market grid when the tab
            // reports Market as its last selected grid, otherwise the optional list.
            KnAdapter quoteAdapter = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString() == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;

            // section is fixed to Candlestick here, so each check on it below takes its
            // Candlestick branch.
            string section = "Candlestick";

            // Every click first cancels a custom line in progress on the chart and redraws its
            // lines, so a half-drawn line is dropped before the new action runs.
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CANCLEDRAWINGCUSTOMLINE, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REDRAWLINES, new object[] { });
            //行情
            if (button.ToolType == ToolType.FUNC)
            {
                // FUNC buttons switch the tab view: they send SETHANDLEBREAK false and then select
                // the tab named after the button.
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETHANDLEBREAK, new object[] { false });
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { button.Name, true });
                // For Market or Optional, the instrument starts from the environment's Optional
                // value and is replaced by the chart's instrument. It falls back to the optional
                // list's selected row when that is empty. The chart is cleared, the optional list
                // is switched to that instrument, and the position panel is shown. Other FUNC
                // buttons hide the panel instead.
                if (button.Name == @"Market" || button.Name == @"Optional")
                {
                    string instrumentID = string.Empty;
                    if (instrumentID == string.Empty)
                    {
                        instrumentID = (string)KnDataCenter.GetEnvironmentIns("Optional");
                    }
                    if (section == "Tick")
                    {
                        instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                    }
                    else if (section == "Candlestick")
                    {
                        instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                    }
                    if (instrumentID == string.Empty)
                    {
                        instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                    }
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA, new object[] { });
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.HIDEOPTIONAL, new object[] { });
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SELECTEDCOLUMNCHANGE, new object[] { instrumentID });
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, new object[] { instrumentID });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.SHOWPOSITIONPANEL, new object[] { true });
                }
                else
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.SHOWPOSITIONPANEL, new object[] { false });
                }
                // Candlestick takes the quote grid's selected row, falling back to the market
                // grid's row when that is empty, and switches both handicap and chart to it. It
                // then reselects the chart's current period through the tools adapter, so the
                // highlighted period matches the chart.
                if (button.Name == @"Candlestick")
                {
                    string instrument = KnAdapters.GetAssignData(quoteAdapter, KnOperMessage.GETSELECTEDROW).ToString();
                    string period = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETPERIODUNIT, new object[] { }).ToString();
                    if (section == "Tick")
                    {
                        instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                    }
                    if (instrument == "")
                    {
                        instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                    }
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { period, true });
                }
                // Tick takes the chart's instrument instead of the grid row, with the same
                // market-grid fallback. It clears the chart and switches handicap and tick map to
                // that instrument.
                if (button.Name == @"Tick")
                {
                    string instrument = KnAdapters.GetAssignData(quoteAdapter, KnOperMessage.GETSELECTEDROW).ToString();
                    if (section == "Candlestick")
                    {
                        instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                    }
                    if (instrument == "")
                    {
                        instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                    }
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA, new object[] { });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
                }
            }
            //周期
            else if (button.ToolType == ToolType.KLINETIMESET)
            {
                // Custom asks the chart for its custom cycle. Every other period name is turned
                // into a unit and period pair by GetUnitPeriod; for example, FiveMinutes sends
                // unit 1 with period 5.
                if (button.Name == @"Custom")
                {
                    CandlestickAdapter.SendMessage(KnOperMessage.CUSTOMCYCLE, new object[0]);
                }
                else
                {
                    int unit = 1;
                    int period = 1;
                    GetUnitPeriod(button.Name, out unit, out period);
                    CandlestickAdapter.SendMessage(KnOperMessage.CUTPERIODUNIT, new object[] { unit, period });
                }
            }
            //选项
            else if (button.ToolType == ToolType.OPERATE)
            {
                // Back clears the chart data and then calls KnDataCenter.ReturnOperRecord.
                if (button.Name == @"Back")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA, new object[] { });
                    KnDataCenter.ReturnOperRecord();
                }
                //画线下单
                else if (button.Name == @"DrawLineOrder")
                {
                    // Draw-line ordering requires at least one account connection; with none, the
                    // trade login form is shown instead. Otherwise the chart's instrument is
                    // parsed into its type, and a type without trade authority gets a message and
                    // stops. Unless the user turned the reminder off, the risk tip is opened, and
                    // a false result stops the action.
                    if (KnDataCenter.AccountConnectStatus.Count > 0)
                    {
                        var idTemp = CandlestickAdapter.GetAssignData(KnOperMessage.GETCANDLESTICKINSTRUMENT, new object[] { }).ToString();
                        KNInstrumentField inst = new KNInstrumentField();
                        KnMsApi.AdjustInstrumentId(idTemp, out inst);
                        if (!KnDataCenter.JudgeTradeAuthority(inst.fieldType))
                        {
                            TorriBex.KnMessageBox.KnMessageShow.ShowDialog(KnDataCenter.ReflectionInstrumentType(inst.fieldType) + "不支持画线下单！", "提示");
                            return;
                        }
                        if (!KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, true);
                            if (!((bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT, new object[] { })))
                            {
                                return;
                            }
                        }

                        // A new DrawLineOrder plugin is created on each click. It is initialized,
                        // given the chart adapter, sent the draw-line style from the form style
                        // stored in the AppDomain together with the containing form, and then
                        // shown.
                        KnFormStyle style = AppDomain.CurrentDomain.GetData("FormStyle") as KnFormStyle;
                        var plugin = KnPlugins.GetNewPlugin("KNDrawLineOrder", "DrawLineOrder");
                        plugin.Initialize();
                        plugin.SetParam(new Tuple<string, KnIAdapter>("CandlestickAdapter", CandlestickAdapter));
                        var adapter = KnAdapters.GetAdapterFromPlugin(plugin);
                        adapter.SendMessage(KnOperMessage.DRAWLINESTYLE, style.drawLineStyle, this.FindForm());
                        adapter.SendMessage(KnOperMessage.SHOWDRAWLINE, new object[] { });
                    }
                    else
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SHOWTRADELOGINFORM, new object[] { });
                    }
                }
                else if (button.Name == @"Refresh")
                {
                    if (section == "Candlestick")
                    {
                        CandlestickAdapter.SendMessage(KnOperMessage.REFRESH, new object[] { });
                    }
                }
                //清除画线
                else if (button.Name == @"ClearLine")
                {
                    if (section == "Candlestick")
                    {
                        CandlestickAdapter.SendMessage(KnOperMessage.CLEARALLLINES, new object[] { });
                    }
                }
            }
            //多类型
            else if (button.ToolType == ToolType.DRAWLINETOOL)
            {
                if (button.type == KnDrawLineBoxType.FuncButton)
                {
                    CandlestickAdapter.SendMessage(KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON, new object[] { button.buttonType });
                }
                else
                {
                    CandlestickAdapter.SendMessage(KnOperMessage.RECEIVEDRAWLINETYPE, new object[] { button.lineType });
                }
            }


            // After the type dispatch, any button other than Market sends TOOLBUTTONNOVISIBLE
            // false to the position component; Market instead asks it to show the market window.
            if (button.Name != @"Market")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.TOOLBUTTONNOVISIBLE, new object[] { false });
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.VISIBLEMARKETWINDOW, new object[] { "", true, true });
            }

            //调出向左
            if (button.Name == @"TrunLeft" && section == "Candlestick")
            {
                // Scroll and zoom send fixed steps: 500 for left and -500 for right, 5 for zoom in
                // and -5 for zoom out. These checks run after the type dispatch and match by name
                // alone.
                CandlestickAdapter.SendMessage(KnOperMessage.SCROLLCHART, new object[] { 500 });
            }
            //调出向右
            if (button.Name == @"TrunRight" && section == "Candlestick")
            {
                CandlestickAdapter.SendMessage(KnOperMessage.SCROLLCHART, new object[] { -500 });
            }
            //放大
            if (button.Name == @"ZoomIn" && section == "Candlestick")
            {
                CandlestickAdapter.SendMessage(KnOperMessage.ZOOMCHART, new object[] { 5 });
            }
            //缩小
            if (button.Name == @"ZoomOut" && section == "Candlestick")
            {
                CandlestickAdapter.SendMessage(KnOperMessage.ZOOMCHART, new object[] { -5 });
            }
            //显示挂单列表
            if (button.Name == @"HandicapVisible")
            {
                if (section == "Candlestick" || section == "Tick")
                {
                    if (section == "Candlestick")
                    {
                        // HandicapVisible sends SETHANDICAPVISIBLE with no arguments to
                        // HandicapAdapter.
                        HandicapAdapter.SendMessage(KnOperMessage.SETHANDICAPVISIBLE, new object[] { });
                    }
                }
            }

        }
        /// <summary>
        /// Maps a period button name to the unit and period pair sent with CUTPERIODUNIT. Minute
        /// buttons share unit 1 with the minute count as period (ThirtyMinutes gives 1 and 30).
        /// Hour buttons share unit 7 (FourHour gives 7 and 4). Day through Year use units 2 to 6
        /// with period 1. An unknown name keeps the starting 1 and 1, the same pair as OneMinutes.
        /// </summary>
        private void GetUnitPeriod(string name, out int unit, out int period)
        {
            unit = 1;
            period = 1;
            switch (name)
            {
                case "Day":
                    unit = 2;
                    period = 1;
                    break;
                case "Week":
                    unit = 3;
                    period = 1;
                    break;
                case "Month":
                    unit = 4;
                    period = 1;
                    break;
                case "Season":
                    unit = 5;
                    period = 1;
                    break;
                case "Year":
                    unit = 6;
                    period = 1;
                    break;
                case "OneMinutes":
                    unit = 1;
                    period = 1;
                    break;
                case "ThreeMinutes":
                    unit = 1;
                    period = 3;
                    break;
                case "FiveMinutes":
                    unit = 1;
                    period = 5;
                    break;
                case "FifteenMinutes":
                    unit = 1;
                    period = 15;
                    break;
                case "ThirtyMinutes":
                    unit = 1;
                    period = 30;
                    break;
                case "OneHour":
                    unit = 7;
                    period = 1;
                    break;
                case "FourHour":
                    unit = 7;
                    period = 4;
                    break;
            }
        }
        /// <summary>
        /// 设置按钮选中状态
        /// </summary>
        private void SetToolSelect(string name, bool isSelected)
        {
            // Matches on button Name rather than on the dictionary key, and acts only when the
            // state would change, so a repeated select message does no redraw. Only the first
            // match is used.
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Name == name && item.Value.IsSelect != isSelected)
                {
                    FreshenButtonSelect(item.Value, isSelected);
                    break;
                }
            }
        }

        /// <summary>
        /// 刷新按钮选中状态
        /// </summary>
        /// <param name="button"></param>
        private void FreshenButtonSelect(KnToolBtn button, bool isSelected)
        {
            // Applies selection rules by tool type and repaints each button it changes. Clearing
            // simply unselects. This method never leaves an OPERATE or DRAWLINETOOL button
            // selected, so those act as momentary buttons. FUNC and KLINETIMESET buttons behave as
            // radio groups: the clicked one is selected, and any other selected button of the same
            // type is cleared.
            Graphics g = this.CreateGraphics();
            if (!isSelected)
            {
                button.IsSelect = false;
                InvokeShowButton(g, button);
                return;
            }
            switch (button.ToolType)
            {
                case ToolType.OPERATE:
                    {
                        button.IsSelect = false;
                        InvokeShowButton(g, button);
                    }
                    break;
                case ToolType.DRAWLINETOOL:
                    {
                        button.IsSelect = false;
                        InvokeShowButton(g, button);
                    }
                    break;
                case ToolType.FUNC:
                    {
                        // A FUNC button other than Candlestick also clears the selected buttons of
                        // every other type; for example, choosing Tick drops a selected Day
                        // period. Choosing Candlestick keeps the period selection.
                        if (button.Name != @"Candlestick")
                        {
                            foreach (var item in DictionaryToolBtns)
                            {
                                if (item.Value.ToolType != button.ToolType && item.Value.IsSelect)
                                {
                                    item.Value.IsSelect = false;
                                    InvokeShowButton(g, item.Value);
                                }
                            }
                        }
                        foreach (var item in DictionaryToolBtns)
                        {
                            if (item.Value.ToolType == button.ToolType)
                            {
                                if (item.Value.Name == button.Name)
                                {
                                    item.Value.IsSelect = true;
                                    InvokeShowButton(g, item.Value);
                                }
                                else if (item.Value.IsSelect)
                                {
                                    item.Value.IsSelect = false;
                                    InvokeShowButton(g, item.Value);
                                }
                            }
                        }
                    } break;
                case ToolType.KLINETIMESET:
                    {
                        foreach (var item in DictionaryToolBtns)
                        {
                            if (item.Value.ToolType == button.ToolType)
                            {
                                if (item.Value.Name == button.Name)
                                {
                                    item.Value.IsSelect = true;
                                    InvokeShowButton(g, item.Value);
                                }
                                else if (item.Value.IsSelect)
                                {
                                    item.Value.IsSelect = false;
                                    InvokeShowButton(g, item.Value);
                                }
                            }
                        }

                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 根据IsMouseIn的状态决定是否显示提示文本
        /// </summary>
        /// <param name="toolBtn"></param>
        private void UseToolTip(KnToolBtn toolBtn)
        {
            // The tooltip belongs to the whole control, so hovering a button swaps in that
            // button's text and leaving a button hides the tip. MouseMove calls this only when a
            // hover flag changes.
            if (toolBtn.IsMouseIn)
            {
                toolTip.SetToolTip(this, toolBtn.Text);
            }
            else
            {
                toolTip.Hide(this);
            }
        }
        /// <summary>
        /// Tracks hover. Past the select button's right edge, the tip is hidden and the default
        /// cursor restored. Otherwise the select button and each visible, fitting button compare
        /// the hit test with their stored hover flag. Only buttons whose flag changed are repainted
        /// and given a new tooltip, so moving within one button does no drawing.
        /// </summary>
        private void KnToolsShow_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X > selectBtn.X + toolStyle.ToolButtonWidth)
            {
                toolTip.Hide(this);
                this.Cursor = Cursors.Default;
                return;
            }
            bool isMouseIn = false;
            isMouseIn = selectBtn.VerfyEnter(e.Location);
            if (selectBtn.IsMouseIn != isMouseIn)
            {
                selectBtn.IsMouseIn = isMouseIn;
                UseToolTip(selectBtn);
                this.Cursor = isMouseIn ? Cursors.Hand : Cursors.Default;
            }
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible && !item.Value.OverWidth)
                {
                    var tool = item.Value;
                    isMouseIn = tool.VerfyEnter(e.Location);
                    if (tool.IsMouseIn != isMouseIn)
                    {
                        tool.IsMouseIn = isMouseIn;
                        InvokeShowButton(this.CreateGraphics(), tool);
                        UseToolTip(tool);
                    }
                }
            }
            // The cursor becomes a hand only while some dictionary button reports hover.
            if (DictionaryToolBtns.ToArray().Where(a => a.Value.IsMouseIn).Count() == 0)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Reloads the three state images and two menu images for each listed name from the current
        /// skin. The hover and selected states share one _m image. Draw-line buttons use their
        /// lowercased enum name as the base key.
        /// </summary>
        private void ResetButtonImage()
        {
            InitButtonImage(@"Back", "rollback", "rollback_m", "rollback_m");
            InitButtonImage(@"Optional", "optional", "optional_m", "optional_m");
            InitButtonImage(@"Market", "offer", "offer_m", "offer_m");
            InitButtonImage(@"Tick", "tick", "tick_m", "tick_m");
            InitButtonImage(@"Candlestick", "candlestick", "candlestick_m", "candlestick_m");
            InitButtonImage(@"DrawLineOrder", "dlineorder", "dlineorder_m", "dlineorder_m");
            InitButtonImage(@"Day", "dayperiod", "dayperiod_m", "dayperiod_m");
            InitButtonImage(@"Week", "weekperiod", "weekperiod_m", "weekperiod_m");
            InitButtonImage(@"Month", "monthperiod", "monthperiod_m", "monthperiod_m");
            InitButtonImage(@"Season", "seionperiod", "seionperiod_m", "seionperiod_m");
            InitButtonImage(@"Year", "yearperiod", "yearperiod_m", "yearperiod_m");
            InitButtonImage(@"OneMinutes", "minute1period", "minute1period_m", "minute1period_m");
            InitButtonImage(@"ThreeMinutes", "minute3period", "minute3period_m", "minute3period_m");
            InitButtonImage(@"FiveMinutes", "minute5period", "minute5period_m", "minute5period_m");
            InitButtonImage(@"FifteenMinutes", "minute15period", "minute15period_m", "minute15period_m");
            InitButtonImage(@"ThirtyMinutes", "minute30period", "minute30period_m", "minute30period_m");
            InitButtonImage(@"OneHour", "hour1period", "hour1period_m", "hour1period_m");
            InitButtonImage(@"FourHour", "hour4period", "hour4period_m", "hour4period_m");
            InitButtonImage(@"Custom", "customperiod", "customperiod_m", "customperiod_m");
            InitButtonImage(@"TrunLeft", "scrollleft", "scrollleft_m", "scrollleft_m");
            InitButtonImage(@"TrunRight", "scrollright", "scrollright_m", "scrollright_m");
            InitButtonImage(@"ZoomIn", "zoomin", "zoomin_m", "zoomin_m");
            InitButtonImage(@"ZoomOut", "zoomout", "zoomout_m", "zoomout_m");
            InitButtonImage(@"UpChangeInstrument", "scrollup", "scrollup_m", "scrollup_m");
            InitButtonImage(@"DownChangeInstrument", "scrolldown", "scrolldown_m", "scrolldown_m");
            InitButtonImage(@"HandicapVisible", "handicap", "handicap_m", "handicap_m");
            InitButtonImage(@"ClearLine", "wipeline", "wipeline_m", "wipeline_m");
            InitButtonImage(@"Refresh", "cleardata", "cleardata_m", "cleardata_m");

            foreach (KnCustomDrawType type in Enum.GetValues(typeof(KnCustomDrawType)))
            {
                InitButtonImage(type.ToString(), type.ToString().ToLower(), type.ToString().ToLower() + "_m", type.ToString().ToLower() + "_m");
            }
            foreach (KnDrawLineFuncButton type in Enum.GetValues(typeof(KnDrawLineFuncButton)))
            {
                InitButtonImage(type.ToString(), type.ToString().ToLower(), type.ToString().ToLower() + "_m", type.ToString().ToLower() + "_m");
            }

        }

        /// <summary>
        /// Image keys are the base name plus the skin flag, and menu images add a mini_ prefix. A
        /// missing key gets a 1x1 bitmap instead of null, so ShowButton still fills the button's
        /// rectangle rather than skipping it. Names not in the dictionary return at once.
        /// </summary>
        private void InitButtonImage(string name, string imgUrlDefult, string imgUrlMouseIn, string imgUrlSelect)
        {
            if (!DictionaryToolBtns.ContainsKey(name))
            {
                return;
            }

            if (KnDataCenter.ImageMap.ContainsKey(imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                DictionaryToolBtns[name].ImgSelect = KnDataCenter.ImageMap[imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag];
            }
            else
            {
                DictionaryToolBtns[name].ImgSelect = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey(imgUrlMouseIn + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                DictionaryToolBtns[name].ImgMouseIn = KnDataCenter.ImageMap[imgUrlMouseIn + KnDataCenter.IndividualConfig.SkinFlag];
            }
            else
            {
                DictionaryToolBtns[name].ImgMouseIn = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey(imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                DictionaryToolBtns[name].ImgDefult = KnDataCenter.ImageMap[imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag];
            }
            else
            {
                DictionaryToolBtns[name].ImgDefult = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey("mini_" + imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                DictionaryToolBtns[name].MiniImgSelect = KnDataCenter.ImageMap["mini_" + imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag];
            }
            else
            {
                DictionaryToolBtns[name].MiniImgSelect = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey("mini_" + imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                DictionaryToolBtns[name].MiniImgDefault = KnDataCenter.ImageMap["mini_" + imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag];
            }
            else
            {
                DictionaryToolBtns[name].MiniImgDefault = new Bitmap(1, 1);
            }


        }
        /// <summary>
        /// The Tag holds the button name set in IniMenuStripItems. The draw-line box entry opens
        /// the box. Any other entry toggles that button's Visible, after which layout and a repaint
        /// show or hide it on the strip. A tag that is not a dictionary key is ignored.
        /// </summary>
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag.ToString() == drawLineBoxBtn.Name)
            {
                ShowDrawLineBox();
            }
            else
            {
                if (!DictionaryToolBtns.ContainsKey(e.ClickedItem.Tag.ToString()))
                {
                    return;
                }
                KnToolBtn button = DictionaryToolBtns[e.ClickedItem.Tag.ToString()];
                button.Visible = !button.Visible;
                CheckAllBtn();
                using (Graphics graphics = this.CreateGraphics()) RefrenshAllBtn(graphics);
            }
        }

        #endregion

        /// <summary>
        /// The components container owns the context menu and the tooltip, so disposing it releases
        /// both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the menu and tooltip inside components and wires the menu's
        /// ItemClicked. The height set here is replaced by the style's ToolHeight in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // MultiViewTools
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "MultiViewTools";
            this.Size = new System.Drawing.Size(944, 102);
            this.ResumeLayout(false);
        }

    }
}
