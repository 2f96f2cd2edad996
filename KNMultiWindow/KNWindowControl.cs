/*
 * Hosts one pluggable IKNWindow inside a framed panel with a title bar, link toggle, settings menu
 * and close button. When no window is hosted, it shows one add button for each registered window
 * type instead. Assigning Window swaps the hosted control, updates the title bar, the link column
 * and the context menu, then raises OnWindowChanged. Selection, linking, insertion and deletion go
 * to KNWindowManager, and the configuration's IsSelectedChanged event feeds selection back in.
 * Dragging the title label lifts the control into a borderless top-most form that follows the
 * mouse; on release the control returns to its old parent or swaps places with the KNWindowControl
 * under the cursor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using KNPlugin;
using TorriBex;
using TorriBex.KnAddMultiButton;
using TorriBex.KnMessageBox;

namespace KNMultiWindow
{
    /// <summary>
    /// The control's own background shows only in its 2 px Padding around the docked container, and
    /// OnPaint uses that strip as a selection and hover border.
    /// </summary>
    public class KNWindowControl : UserControl
    {
        /// <summary>
        /// Mirrors titleBar.Visible; it is changed only through IsTitlebarVisible, so the row
        /// height stays in step with it.
        /// </summary>
        private bool isTitleBarVisible;
        private KNWindowConfiguration windowConfiguration;
        /// <summary>
        /// Snapshot of the (type, display name) pairs taken in the constructor; each entry gets one
        /// add button in pannelIcons.
        /// </summary>
        private Tuple<Type, string>[] multiWindowTypes;
        private IKNWindow window;
        /// <summary>
        /// Each key becomes one submenu entry under every window type in the context menu, in
        /// dictionary order; the None value means the chosen type replaces this control's content
        /// instead of being inserted beside it.
        /// </summary>
        private static readonly Dictionary<string, KNWindowPosition> positions = new Dictionary<string, KNWindowPosition>()
        {
            { "在上侧插入", KNWindowPosition.Top },
            { "在下侧插入", KNWindowPosition.Bottom },
            { "在左侧插入", KNWindowPosition.Left },
            { "在右侧插入", KNWindowPosition.Right },
            { "替换当前窗口", KNWindowPosition.None }
        };

        /// <summary>
        /// Point within LblTitlebar where the last press happened; a move reported at exactly this
        /// point does not start a drag.
        /// </summary>
        private Point mouseDownPoint;

        /// <summary>
        /// isDragging and isTempForm block a second drag from starting while the control sits in
        /// the floating form; both are cleared on mouse up.
        /// </summary>
        private bool isDragging;
        /// <summary>
        /// Holds the parent the control had before a drag, so mouse up can put it back; null means
        /// no drag is in progress.
        /// </summary>
        private Control parent;
        private bool isTempForm;
        /// <summary>
        /// Nearest KNWindowControl found under the cursor while the floating form moves; it stays
        /// null when no target has been hit.
        /// </summary>
        private Control newParent;
        private bool isSelected;
        /// <summary>
        /// Created once in the constructor from the skin colours; OnPaint picks one of them for the
        /// border.
        /// </summary>
        private Brush selectedBorderBrush;
        private Brush defaultBorderBrush;
        private bool drawCloseButtonHover;
        /// <summary>
        /// These images are loaded from ImageMap on first paint and cached; if a key is missing the
        /// field stays null and the lookup is tried again on the next paint.
        /// </summary>
        private Image imgClose;
        private Image imgCloseHover;
        /// <summary>
        /// Closed triangle with 10 px legs in the top-left corner of PnlSelect, filled only while
        /// the control is selected.
        /// </summary>
        private static readonly Point[] points = new Point[]
        {
            new Point(0,0),
            new Point(10,0),
            new Point(0,10),
            new Point(0,0)
        };
        private bool isBtnSettingsMouseHover;
        private Image imgSettings;
        private Image imgSettingsHover;
        /// <summary>
        /// Built on first use and reused afterwards, so its items reflect the state at that first
        /// build.
        /// </summary>
        private ContextMenuStrip ctxSettings;
        /// <summary>
        /// Set by the hosted window's Hovered and Leaved events; while true the border uses the
        /// selected brush, as it does when IsSelected is true.
        /// </summary>
        private bool isMouseHover;

        /// <summary>
        /// Owns toolTip1 and timer1, so Dispose releases both through this container.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel container;
        private TableLayoutPanel titleBar;
        private Label LblTitlebar;
        private TableLayoutPanel defaultContent;
        private FlowLayoutPanel pannelIcons;
        private Label BtnClose;
        private Panel BtnSettings;
        private Panel PnlSelect;
        private Panel PnlUnderline;
        private KnLinkButton chkLink;
        private Panel panel1;
        private Panel PnlContent;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Hiding the title bar alone would leave the absolute 20 px row empty, so the row height
        /// is also set to 0 and the content then takes that space.
        /// </summary>
        public bool IsTitlebarVisible
        {
            get => isTitleBarVisible;
            set
            {
                isTitleBarVisible = value;
                titleBar.Visible = value;
                if (value)
                {
                    container.RowStyles[0].Height = 20f;
                }
                else
                {
                    container.RowStyles[0].Height = 0f;
                }
            }
        }

        /// <summary>
        /// The old configuration's event is detached before the new one's is attached, so a
        /// configuration only drives the control that currently holds it.
        /// </summary>
        public KNWindowConfiguration WindowConfiguration
        {
            get => windowConfiguration;
            private set
            {
                if (windowConfiguration != null)
                {
                    windowConfiguration.IsSelectedChanged -= Value_IsSelectedChanged;
                }
                if (value != null)
                {
                    value.IsSelectedChanged += Value_IsSelectedChanged;
                    // In the constructor this runs before ChkLink_CheckedChanged is attached, so
                    // copying the initial state does not go through SetChecked.
                    chkLink.Checked = value.IsChecked;
                }
                windowConfiguration = value;
            }
        }

        /// <summary>
        /// Focuses the hosted control only when it becomes selected, then IsSelected repaints the
        /// border and recolours the underline.
        /// </summary>
        private void Value_IsSelectedChanged(KNWindowConfiguration kNWindowConfiguration, bool isSelected)
        {
            if (isSelected)
            {
                (Window as Control).Focus();
            }
            IsSelected = isSelected;
        }

        private KnWindowStyle windowStyle = new KnWindowStyle();

        /// <summary>
        /// InitializeComponent must run before WindowConfiguration is set, because the setter
        /// writes chkLink. The brush fields are still null at this point, so both brushes are
        /// always created here.
        /// </summary>
        public KNWindowControl(KNWindowConfiguration windowConfiguration)
        {
            this.InitializeComponent();
            if (windowConfiguration == null)
            {
                throw new ArgumentNullException("windowConfiguration");
            }
            this.WindowConfiguration = windowConfiguration;
            windowStyle = KnDataCenter.KnFormSkin.windowStyle;
            if (selectedBorderBrush == null)
            {
                selectedBorderBrush = new SolidBrush(windowStyle.SelectedBorderColor);
            }
            if (defaultBorderBrush == null)
            {
                defaultBorderBrush = new SolidBrush(windowStyle.DefaultBorderColor);
            }
            chkLink.CheckedChanged += ChkLink_CheckedChanged;
            // The link column stays collapsed until a chart window is hosted; the Window setter
            // widens it to 20 px for chart windows.
            titleBar.ColumnStyles[1].Width = 0f;
            chkLink.Visible = false;
            multiWindowTypes = KNWindowManager.GetWindowTypes().ToArray();
            foreach (var item in multiWindowTypes)
            {
                var type = item.Item1;
                var button = new KnAddMultiButton()
                {
                    Text = item.Item2,
                    Height = 120,
                    Width = 100,
                    Margin = new Padding(15, 0, 15, 0),
                    ForeColor = System.Drawing.Color.WhiteSmoke
                };
                button.Click += Button_Click;
                // The Type stored in Tag is what Button_Click reads to know which window to
                // create.
                button.Tag = type;
                KNWindowDescriptionAttribute attr = type.GetCustomAttributes(typeof(KNWindowDescriptionAttribute), false).FirstOrDefault() as KNWindowDescriptionAttribute;
                // The attribute's Description replaces the Item2 text set in the initializer.
                button.Text = $"新增{attr.Description}";
                System.Drawing.Image image = null;
                System.Drawing.Image imageHover = null;
                // Image keys are the icon name plus the skin flag, so each skin looks up its own
                // images; a missing key leaves the button without that image.
                if (KnDataCenter.ImageMap.ContainsKey(attr.Icon + KnDataCenter.IndividualConfig.SkinFlag))
                {
                    image = KnDataCenter.ImageMap[attr.Icon + KnDataCenter.IndividualConfig.SkinFlag];
                }
                if (KnDataCenter.ImageMap.ContainsKey(attr.IconHover + KnDataCenter.IndividualConfig.SkinFlag))
                {
                    imageHover = KnDataCenter.ImageMap[attr.IconHover + KnDataCenter.IndividualConfig.SkinFlag];
                }
                button.ShowImage = image;
                button.ShowImageSelect = imageHover;
                pannelIcons.Controls.Add(button);
            }
            // The title bar stays hidden until a window is assigned.
            IsTitlebarVisible = false;
        }

        private void ChkLink_CheckedChanged(object sender, EventArgs e)
        {
            // Passing the sender through lets SetChecked tell that the change came from chkLink
            // itself and skip writing it back.
            SetChecked(sender, chkLink.Checked);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            var type = (sender as KnAddMultiButton).Tag as Type;
            // Asks the manager to fill this control with a new instance of the button's type in
            // this tab, with no start parameters.
            KNWindowManager.SetContent(this.WindowConfiguration.TabGuid, this, type, null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Resets the cursor whenever the mouse moves over the control's own surface, outside
            // its child controls.
            this.Cursor = Cursors.Default;
            base.OnMouseMove(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The empty-state content is added only when no window exists at load, inside the
            // content panel (row 2 holds panel1 already; a second control there would be moved to
            // the 20 px row 3).
            if (Window == null)
            {
                PnlContent.Controls.Add(defaultContent);
            }
            base.OnLoad(e);
        }



        /// <summary>
        /// Assigning a window replaces the previous one, or assigning null returns to the empty
        /// view; either way OnWindowChanged fires once at the end.
        /// </summary>
        public IKNWindow Window
        {
            get => window;
            set
            {
                if (window != null)
                {
                    Control ctrlOfPreWindow = window as Control;
                    PnlContent.Controls.Remove(ctrlOfPreWindow);
                    // The old control is removed and disposed here, so a window taken out this way
                    // cannot be shown again.
                    ctrlOfPreWindow.Dispose();
                    // The old window is unlinked in the manager before it is replaced.
                    KNWindowManager.SetIsChecked(window, false);
                }
                window = value;
                if (value != null)
                {
                    IsTitlebarVisible = true;
                    // The new window takes its link state from the configuration, so swapping
                    // content keeps the tab's link setting.
                    if (windowConfiguration != null && windowConfiguration.IsChecked)
                    {
                        KNWindowManager.SetIsChecked(value, true);
                    }
                    defaultContent.Visible = false;
                    Control ctrl = value as Control;
                    value.Hovered += Value_Hover;
                    value.Leaved += Value_Leaved;
                    ctrl.Margin = new Padding(0);
                    ctrl.Dock = DockStyle.Fill;
                    value.WindowModeInitialized += Value_WindowModeInitialized;
                    PnlContent.Controls.Add(ctrl);
                    LblTitlebar.Text = value.Title;
                    // The window field already holds the new value, so InitializeContextMenuStrip
                    // sees this window when it decides whether to add the link item.
                    InitializeContextMenuStrip(value.MyContextMenuStrip);
                    // Only chart windows show the link toggle; for other types the column is
                    // collapsed to 0 px.
                    if (KNWindowManager.IsChartControl(value.GetType()))
                    {
                        chkLink.Visible = true;
                        titleBar.ColumnStyles[1].Width = 20f;
                    }
                    else
                    {
                        chkLink.Visible = false;
                        titleBar.ColumnStyles[1].Width = 0f;
                    }
                }
                else
                {
                    defaultContent.Visible = true;
                    IsTitlebarVisible = false;
                }
                // Raised after every assignment, including assigning null.
                this.OnWindowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Value_WindowModeInitialized(object sender, EventArgs e)
        {
            return;
        }

        public event EventHandler OnWindowChanged;

        /// <summary>
        /// Repaints so OnPaint switches back to the default border brush.
        /// </summary>
        private void Value_Leaved(object sender, EventArgs e)
        {
            isMouseHover = false;
            this.Invalidate();
        }

        private void Value_Hover(object sender, EventArgs e)
        {
            isMouseHover = true;
            this.Invalidate();
        }

        /// <summary>
        /// Appends items to an existing strip rather than rebuilding it. The order is: a separator
        /// if the strip already had items, the link toggle and a separator for chart windows, one
        /// entry per window type with one submenu per positions key, a separator, then delete. Tags
        /// mark the items for ContextMenuStrip_Opening: "Link" for the toggle, a Type for type
        /// entries, and a tuple for submenus.
        /// </summary>
        private void InitializeContextMenuStrip(ContextMenuStrip contextMenuStrip)
        {
            if (contextMenuStrip == null)
            {
                return;
            }
            ToolStripMenuItem toolStripMenuItem;
            ToolStripSeparator toolStripSeparator = null;
            if (contextMenuStrip.Items.Count > 0)
            {
                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);
            }
            if (Window != null && KNWindowManager.IsChartControl(Window.GetType()))
            {
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = "设置联动窗口";
                toolStripMenuItem.Tag = "Link";
                toolStripMenuItem.CheckOnClick = true;
                // With CheckOnClick the Checked value flips before CheckedChanged fires, so
                // MenuItemSetLinked_Click reads the new state.
                toolStripMenuItem.CheckedChanged += MenuItemSetLinked_Click;
                contextMenuStrip.Items.Add(toolStripMenuItem);
                toolStripSeparator = new ToolStripSeparator();
                contextMenuStrip.Items.Add(toolStripSeparator);
            }
            foreach (var item in KNWindowManager.GetWindowTypes())
            {
                toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Text = item.Item2;
                toolStripMenuItem.Tag = item.Item1;
                foreach (var p in positions)
                {
                    var toolStripSubMenuItem = new ToolStripMenuItem(p.Key);
                    toolStripMenuItem.DropDownItems.Add(toolStripSubMenuItem);
                    toolStripSubMenuItem.Click += InsertWindow_Click;
                    // The tuple carries the type, its display name and the target position for
                    // InsertWindow_Click.
                    toolStripSubMenuItem.Tag = new Tuple<Type, string, KNWindowPosition>(item.Item1, item.Item2, p.Value);
                }
                contextMenuStrip.Items.Add(toolStripMenuItem);
            }
            toolStripSeparator = new ToolStripSeparator();
            contextMenuStrip.Items.Add(toolStripSeparator);
            toolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem.Click += MenuItemDeleteWindow_Click;
            toolStripMenuItem.Text = "删除窗口";
            contextMenuStrip.Items.Add(toolStripMenuItem);
            // Subscribed on each call, so visibility and link state are refreshed every time this
            // strip opens.
            contextMenuStrip.Opening += ContextMenuStrip_Opening;
        }

        private void StartTestMenuItem_Click(object sender, EventArgs e)
        {
            KNWindowManager.RunTest(this);
        }

        /// <summary>
        /// The link entry's check and label are refreshed from the configuration, and each
        /// top-level type entry is hidden when the manager reports an instance limit for that type
        /// in this tab. Submenu items carry a tuple Tag rather than a Type, so this loop leaves
        /// them unchanged.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip ctx = sender as ContextMenuStrip;
            var linkMenu = (sender as ContextMenuStrip).Items.OfType<ToolStripMenuItem>().FirstOrDefault(x => x.Tag as string == "Link");
            if (linkMenu != null)
            {
                linkMenu.Checked = this.WindowConfiguration.IsChecked;
                linkMenu.Text = this.WindowConfiguration.IsChecked ? "取消联动窗口" : "设置联动窗口";
            }

            foreach (ToolStripItem item in ctx.Items)
            {
                var type = item.Tag as Type;
                if (type != null)
                {
                    var id = this.WindowConfiguration.TabGuid;
                    var wins = KNWindowManager.GetTabWindows(id);
                    item.Visible = !KNWindowManager.HasInstanceLimit(id, type);
                }
            }
        }

        private void MenuItemSetLinked_Click(object sender, EventArgs e)
        {
            var sm = sender as ToolStripMenuItem;
            // The menu item's Checked has already toggled, and SetChecked then copies it to
            // chkLink.
            SetChecked(sender, sm.Checked);
        }

        /// <summary>
        /// The None position replaces this control's content; any other position inserts a new
        /// window beside this control through AddWindow, with no parameters. On replacement, a
        /// one-slot parameter array carries the hosted window's instrument over. For example, a
        /// chart holding instrument "X" gives a new chart ("InstrumentId", "X") and a new market
        /// grid ("Instruments", ["X"]). If nothing applies, the slot keeps its default value.
        /// </summary>
        private void InsertWindow_Click(object sender, EventArgs e)
        {
            var tuple = (sender as ToolStripMenuItem).Tag as Tuple<Type, string, KNWindowPosition>;
            if (tuple.Item3 == KNWindowPosition.None)
            {
                //生成属性参数
                var pair = new KeyValuePair<string, object>[1];
                if (Window != null)
                {
                    //图表插入时：合约id参数继承
                    if (KNWindowManager.IsChartControl(Window.GetType()))
                    {
                        //被插窗口的合约ID
                        var instrumentid = KnAdapters.GetAdapterFromPlugin((KnIPlugin)Window).GetAssignData(KnOperMessage.GETINSTRUMENT).ToString();
                        if (!string.IsNullOrEmpty(instrumentid))
                        {
                            if (KNWindowManager.IsChartControl(tuple.Item1))
                                pair[0] = new KeyValuePair<string, object>("InstrumentId", instrumentid);
                            else if (KNWindowManager.IsMarketGridControl(tuple.Item1))
                                pair[0] = new KeyValuePair<string, object>("Instruments", new List<string>() { instrumentid });
                        }
                    }
                    //行情表格插入时:合约ID参数继承
                    else if (KNWindowManager.IsMarketGridControl(window.GetType()))
                    {
                        var adapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)Window);
                        // The market grid's selected row is tried first and its default row
                        // second; if both are empty the replacement is abandoned.
                        var instrumentid = adapter.GetAssignData(KnOperMessage.GETSELECTEDROW).ToString();
                        if (string.IsNullOrEmpty(instrumentid))
                            instrumentid = adapter.GetAssignData(KnOperMessage.GETDEFAULTROW).ToString();
                        if (string.IsNullOrEmpty(instrumentid))
                            return;
                        if (KNWindowManager.IsChartControl(tuple.Item1))
                            pair[0] = new KeyValuePair<string, object>("InstrumentId", instrumentid);
                    }
                }
                KNWindowManager.SetContent(WindowConfiguration.TabGuid, this, tuple.Item1, pair);
            }
            else
            {
                KNWindowManager.AddWindow(this, tuple.Item1, tuple.Item3, null);
            }
        }

        private void MenuItemDeleteWindow_Click(object sender, EventArgs e)
        {
            KNWindowManager.DeleteWindow(this);
        }

        /// <summary>
        /// Records only the press point; the drag itself begins in LblTitlebar_MouseMove.
        /// </summary>
        private void LblTitlebar_MouseDown(object sender, MouseEventArgs e)
        {
            this.mouseDownPoint = e.Location;
        }

        /// <summary>
        /// Starts a drag on the first left-button move away from the press point. The control is
        /// moved into a new borderless top-most form of the same size. A background thread then
        /// polls every 10 ms while the left button is held and moves the form to the cursor. Each
        /// check and move is marshalled to the UI thread through Invoke. When the button is
        /// released, the form's TopMost is cleared.
        /// </summary>
        private void LblTitlebar_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging || isTempForm)
            {
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (e.Location == mouseDownPoint)
            {
                return;
            }
            isDragging = true;
            isTempForm = true;
            parent = Parent;
            // The parent is saved before removal so that mouse up can restore or swap the control.
            Parent.Controls.Remove(this);
            Form form = new Form();
            form.Width = this.Width;
            form.Height = this.Height;
            form.Location = e.Location;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Controls.Add(this);
            form.TopMost = true;
            // Every move of the form runs a hit test for a drop target.
            form.LocationChanged += Form_LocationChanged;
            form.Show();
            new Thread(() =>
            {
                while (MouseButtonNotRelease(MouseButtons.Left))
                {
                    TrackMousePosition(form);
                    Thread.Sleep(10);
                }
                ResetTopMost(form);
            })
            { IsBackground = true }.Start();

        }
        /// <summary>
        /// Called from the polling thread after release; it sets TopMost through Invoke.
        /// </summary>
        private void ResetTopMost(Form form)
        {
            this.Invoke(new Action(() =>
            {
                form.TopMost = false;
            }));
        }
        /// <summary>
        /// Puts the form's top-left corner at the cursor; Form_LocationChanged samples 5 px up and
        /// left of that, outside the form.
        /// </summary>
        private void TrackMousePosition(Form form)
        {
            this.Invoke(new Action(() =>
            {
                form.Location = Control.MousePosition;
            }));
        }

        /// <summary>
        /// Reads the global button state on the UI thread; the equality test is true only when the
        /// left button alone is down, so pressing a second button also ends the drag loop.
        /// </summary>
        private bool MouseButtonNotRelease(MouseButtons mouseButton)
        {
            return (bool)this.Invoke(new Func<bool>(() =>
            {
                return Control.MouseButtons == mouseButton;
            }));
        }

        /// <summary>
        /// Maps the screen point to a handle and then to a WinForms control, then walks up from
        /// that control's parent to the nearest KNWindowControl. Misses and hits on the floating
        /// form return early without clearing newParent, so the last target found stays in effect.
        /// </summary>
        private void Form_LocationChanged(object sender, EventArgs e)
        {
            Point currPoint = Control.MousePosition;
            currPoint.Offset(-5, -5);//设置偏移量防止捕捉到自己
            var ctrl = Control.FromHandle(WindowFromPoint(currPoint));
            // The window system may not have moved the floating form yet (X11 moves it after this
            // event), so a hit on the form itself is skipped like a miss.
            if (ctrl == null || ctrl.FindForm() == sender)
            {
                return;
            }
            newParent = ctrl.Parent;
            while (newParent != null)
            {
                if (newParent is KNWindowControl)
                {
                    break;
                }
                else
                {
                    newParent = newParent.Parent;
                }
            }
        }

        /// <summary>
        /// Mouse up without a saved parent means no drag took place, so it does nothing. Otherwise
        /// the control goes back to its old parent, or trades parents with the target and the
        /// manager swaps their configurations. The control is moved out of the temporary form
        /// before Close, so closing that form does not take the control with it.
        /// </summary>
        private void LblTitlebar_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
            if (parent == null)
            {
                return;
            }
            Form form = this.Parent as Form;
            if (newParent != null)
            {
                // The ancestor walk stops only on a KNWindowControl or on null, so this cast
                // matches the target found.
                KNWindowControl item = newParent as KNWindowControl;
                if (item.WindowConfiguration == null)
                {
                    parent.Controls.Add(this);
                }
                else
                {
                    // The target moves into this control's old parent, and this control moves into
                    // the target's old parent.
                    this.Parent.Controls.Remove(this);
                    Control tempParent = item.Parent;
                    item.Parent.Controls.Remove(item);
                    parent.Controls.Add(item);
                    tempParent.Controls.Add(this);
                    // Keeps the manager's record of which configuration sits where in step with
                    // the exchanged controls.
                    KNWindowManager.Swap(this.WindowConfiguration, item.WindowConfiguration);
                }
            }
            else
            {
                parent.Controls.Add(this);
            }
            form.Close();

            // All drag state is reset so the next press starts a fresh drag.
            parent = null;
            isDragging = false;
            mouseDownPoint = Point.Empty;
            isTempForm = false;
            newParent = null;
        }

        /// <summary>
        /// Win32 call that returns the handle of the window at a screen point; Control.FromHandle
        /// yields null for handles that are not WinForms controls.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(System.Drawing.Point point);

        /// <summary>
        /// Only changes the visuals: it repaints the border and the corner marker and recolours the
        /// underline from the skin. Callers tell the manager separately.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                this.Invalidate();
                PnlSelect.Invalidate();
                if (value)
                {
                    PnlUnderline.BackColor = windowStyle.SelectedUnderlineColor;
                }
                else
                {
                    PnlUnderline.BackColor = windowStyle.DefaultUnderlineColor;
                }
            }
        }

        /// <summary>
        /// Clicking the title selects this control only when it hosts a window. It reports the
        /// selection to the manager and makes the window's plugin adapter the form's active input
        /// adapter.
        /// </summary>
        private void LblTitlebar_MouseClick(object sender, MouseEventArgs e)
        {
            if (Window != null)
            {
                var frm = this.FindForm();
                IsSelected = true;
                KNWindowManager.SetIsSelected(WindowConfiguration, true);
                ElteRio.UI.InputManager.SetActiveAdapter(frm, KnAdapters.GetAdapterFromPlugin((KnIPlugin)window));
            }
        }

        /// <summary>
        /// Fills the whole control; the docked container covers everything except the 2 px Padding,
        /// so only that edge shows as the border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush brush = IsSelected || isMouseHover ? selectedBorderBrush : defaultBorderBrush;
            e.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);
            base.OnPaint(e);
        }

        private void BtnClose_MouseHover(object sender, EventArgs e)
        {
            drawCloseButtonHover = true;
            BtnClose.Invalidate();
            Console.WriteLine(BtnClose.Location.ToString() + " " + titleBar.Height.ToString());
        }

        private void BtnClose_MouseLeave(object sender, EventArgs e)
        {
            drawCloseButtonHover = false;
            BtnClose.Invalidate();
        }

        /// <summary>
        /// Draws the cached image centred, or an X inset 5 px from each corner if no image exists.
        /// For example, a 30x20 button with a 16x16 image draws at (15-8, 10-8) = (7, 2).
        /// </summary>
        private void BtnClose_Paint(object sender, PaintEventArgs e)
        {
            if (imgClose == null
                && KnDataCenter.ImageMap.ContainsKey("multiclose" + KnDataCenter.IndividualConfig.SkinFlag))
            {
                imgClose = KnDataCenter.ImageMap["multiclose" + KnDataCenter.IndividualConfig.SkinFlag];
            }
            if (imgCloseHover == null
                && KnDataCenter.ImageMap.ContainsKey("multiclose_m" + KnDataCenter.IndividualConfig.SkinFlag))
            {
                imgCloseHover = KnDataCenter.ImageMap["multiclose_m" + KnDataCenter.IndividualConfig.SkinFlag];
            }
            var img = drawCloseButtonHover ? imgCloseHover : imgClose;
            if (img != null)
            {
                int width = BtnClose.Width / 2 - img.Width / 2;
                int height = BtnClose.Height / 2 - img.Height / 2;
                e.Graphics.DrawImage(img, new PointF(width, height));
            }
            else
            {
                var pen = drawCloseButtonHover ? Pens.DodgerBlue : Pens.WhiteSmoke;
                e.Graphics.DrawLine(pen, 5, 5, BtnClose.Width - 5, BtnClose.Height - 5);
                e.Graphics.DrawLine(pen, 5, BtnClose.Height - 5, BtnClose.Width - 5, 5);
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            // The window is deleted through the manager only after the user confirms with OK.
            if (KnMessageShow.ShowDialog("确定要关闭此窗口吗？", "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                KNWindowManager.DeleteWindow(this);
            }
        }

        private void chkConnect_CheckedChanged(object sender, EventArgs e)
        {
            SetChecked(sender, chkLink.Checked);
        }

        /// <summary>
        /// Syncs chkLink unless it is the source. The configuration and the manager change only
        /// when the value really differs, so repeated calls with the same value leave them alone.
        /// The tooltip is shown every time and hidden after 3 seconds by timer1.
        /// </summary>
        private void SetChecked(object sender, bool check)
        {
            if (sender != this.chkLink)
            {
                chkLink.Checked = check;
            }
            if (this.WindowConfiguration != null && windowConfiguration.IsChecked != check)
            {
                this.WindowConfiguration.IsChecked = check;
                KNWindowManager.SetIsChecked(window, check);
            }
            toolTip1.Show(this.WindowConfiguration.IsChecked ? "取消窗口联动" : "设置窗口联动", this.chkLink);
            timer1.Start();
        }

        /// <summary>
        /// Image mode needs both the normal and the hover image; otherwise three 4 px dots are
        /// drawn 8 px apart. For a 30x20 button: start x = (30-12)/2 = 9 and y = 20/2-2 = 8, so the
        /// dots sit at x = 9, 17 and 25.
        /// </summary>
        private void BtnSettings_Paint(object sender, PaintEventArgs e)
        {
            if (imgSettings == null
                && KnDataCenter.ImageMap.ContainsKey("multiset" + KnDataCenter.IndividualConfig.SkinFlag))
            {
                imgSettings = KnDataCenter.ImageMap["multiset" + KnDataCenter.IndividualConfig.SkinFlag];
            }
            if (imgSettingsHover == null
                && KnDataCenter.ImageMap.ContainsKey("multiset_m" + KnDataCenter.IndividualConfig.SkinFlag))
            {
                imgSettingsHover = KnDataCenter.ImageMap["multiset_m" + KnDataCenter.IndividualConfig.SkinFlag];
            }
            if (imgSettings == null || imgSettingsHover == null)
            {
                var brush = isBtnSettingsMouseHover ? Brushes.DodgerBlue : Brushes.WhiteSmoke;
                var pen = new Pen(isBtnSettingsMouseHover ? System.Drawing.Color.DodgerBlue : System.Drawing.Color.WhiteSmoke);
                int width = (BtnSettings.Width - 12) / 2;
                int height = BtnSettings.Height / 2 - 2;
                e.Graphics.DrawEllipse(pen, width, height, 4, 4);
                e.Graphics.FillEllipse(brush, width, height, 4, 4);
                width += 8;
                e.Graphics.DrawEllipse(pen, width, height, 4, 4);
                e.Graphics.FillEllipse(brush, width, height, 4, 4);
                width += 8;
                e.Graphics.DrawEllipse(pen, width, height, 4, 4);
                e.Graphics.FillEllipse(brush, width, height, 4, 4);
            }
            else
            {

                if (isBtnSettingsMouseHover)
                {
                    int width = BtnSettings.Width / 2 - imgSettingsHover.Width / 2;
                    int height = BtnSettings.Height / 2 - imgSettingsHover.Height / 2;
                    e.Graphics.DrawImage(imgSettingsHover, new System.Drawing.Point(width, height));
                }
                else
                {
                    int width = BtnSettings.Width / 2 - imgSettings.Width / 2;
                    int height = BtnSettings.Height / 2 - imgSettings.Height / 2;
                    e.Graphics.DrawImage(imgSettings, new System.Drawing.Point(width, height));
                }
            }



        }

        private void BtnSettings_Click(object sender, EventArgs e)
        {
            ShowSettingsContextMenu();
        }

        /// <summary>
        /// The shared menu starts empty, so it has no leading separator, and its link item exists
        /// only if a chart window was hosted when it was first built. It opens just below the
        /// settings button.
        /// </summary>
        private void ShowSettingsContextMenu()
        {
            if (ctxSettings == null)
            {
                ctxSettings = new ContextMenuStrip();
                InitializeContextMenuStrip(ctxSettings);
                ctxSettings.Closed += CtxSettings_Closed;
            }
            isBtnSettingsMouseHover = true;
            BtnSettings.Invalidate();
            ctxSettings.Show(BtnSettings, new System.Drawing.Point(0, BtnSettings.Height));
        }

        private void CtxSettings_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The hover highlight is cleared only when the menu closes, so the button stays lit
            // while the menu is open.
            isBtnSettingsMouseHover = false;
            BtnSettings.Invalidate();
        }

        /// <summary>
        /// Hovering alone opens the settings menu, the same as clicking.
        /// </summary>
        private void BtnSettings_MouseHover(object sender, EventArgs e)
        {
            isBtnSettingsMouseHover = true;
            BtnSettings.Invalidate();
            ShowSettingsContextMenu();
        }

        private void BtnSettings_MouseLeave(object sender, EventArgs e)
        {
            isBtnSettingsMouseHover = false;
            BtnSettings.Invalidate();
        }

        private void PnlSelect_Paint(object sender, PaintEventArgs e)
        {
            // PnlSelect's corner triangle appears only while the control is selected.
            if (IsSelected)
            {
                e.Graphics.FillPolygon(Brushes.DodgerBlue, points);
            }
        }

        private void chkLink_MouseHover(object sender, EventArgs e)
        {
            // The tooltip text follows chkLink's current state.
            toolTip1.Show(chkLink.Checked ? "取消窗口联动" : "设置窗口联动", chkLink);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped after one tick, so each Start hides the tooltip once.
            toolTip1.Hide(chkLink);
            timer1.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // Releasing components disposes toolTip1 and timer1; the child controls go through
            // base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The container stacks a 20 px title row, a 1 px underline row and a filling content row.
        /// The title bar's columns are the 10 px selection marker, the link toggle (its width is
        /// set again at run time), the filling title label, then settings and close at 30 px each.
        /// defaultContent centres pannelIcons between 50 % rows and columns, and it is attached to
        /// PnlContent in OnLoad rather than here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.container = new TableLayoutPanel();
            this.titleBar = new TableLayoutPanel();
            this.LblTitlebar = new Label();
            this.BtnClose = new Label();
            this.BtnSettings = new Panel();
            this.PnlSelect = new Panel();
            this.chkLink = new KnLinkButton();
            this.PnlUnderline = new Panel();
            this.panel1 = new Panel();
            this.PnlContent = new Panel();
            this.defaultContent = new TableLayoutPanel();
            this.pannelIcons = new FlowLayoutPanel();
            this.toolTip1 = new ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.container.SuspendLayout();
            this.titleBar.SuspendLayout();
            this.panel1.SuspendLayout();
            this.defaultContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // container
            // 
            this.container.BackColor = System.Drawing.Color.Black;
            this.container.ColumnCount = 1;
            this.container.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.container.Controls.Add(this.titleBar, 0, 0);
            this.container.Controls.Add(this.PnlUnderline, 0, 1);
            this.container.Controls.Add(this.panel1, 0, 2);
            this.container.Dock = DockStyle.Fill;
            this.container.Location = new System.Drawing.Point(2, 2);
            this.container.Margin = new Padding(0);
            this.container.Name = "container";
            this.container.RowCount = 3;
            this.container.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.container.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.container.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.container.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.container.Size = new System.Drawing.Size(496, 422);
            this.container.TabIndex = 1;
            // 
            // titleBar
            // 
            this.titleBar.BackColor = System.Drawing.Color.Black;
            this.titleBar.ColumnCount = 5;
            this.titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this.titleBar.Controls.Add(this.LblTitlebar, 2, 0);
            this.titleBar.Controls.Add(this.BtnClose, 4, 0);
            this.titleBar.Controls.Add(this.BtnSettings, 3, 0);
            this.titleBar.Controls.Add(this.PnlSelect, 0, 0);
            this.titleBar.Controls.Add(this.chkLink, 1, 0);
            this.titleBar.Cursor = Cursors.Default;
            this.titleBar.Dock = DockStyle.Fill;
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Margin = new Padding(0);
            this.titleBar.Name = "titleBar";
            this.titleBar.RowCount = 1;
            this.titleBar.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.titleBar.Size = new System.Drawing.Size(496, 20);
            this.titleBar.TabIndex = 3;
            // 
            // LblTitlebar
            // 
            this.LblTitlebar.Cursor = Cursors.SizeAll;
            this.LblTitlebar.Dock = DockStyle.Fill;
            this.LblTitlebar.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LblTitlebar.ForeColor = System.Drawing.Color.White;
            this.LblTitlebar.Location = new System.Drawing.Point(40, 0);
            this.LblTitlebar.Margin = new Padding(0);
            this.LblTitlebar.Name = "LblTitlebar";
            this.LblTitlebar.Size = new System.Drawing.Size(396, 20);
            this.LblTitlebar.TabIndex = 0;
            this.LblTitlebar.Text = "新建窗口";
            this.LblTitlebar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblTitlebar.MouseClick += this.LblTitlebar_MouseClick;
            this.LblTitlebar.MouseDown += this.LblTitlebar_MouseDown;
            this.LblTitlebar.MouseMove += this.LblTitlebar_MouseMove;
            this.LblTitlebar.MouseUp += this.LblTitlebar_MouseUp;
            // 
            // BtnClose
            // 
            this.BtnClose.Dock = DockStyle.Fill;
            this.BtnClose.Location = new System.Drawing.Point(466, 0);
            this.BtnClose.Margin = new Padding(0);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(30, 20);
            this.BtnClose.TabIndex = 2;
            this.BtnClose.Click += this.BtnClose_Click;
            this.BtnClose.Paint += this.BtnClose_Paint;
            this.BtnClose.MouseLeave += this.BtnClose_MouseLeave;
            this.BtnClose.MouseHover += this.BtnClose_MouseHover;
            // 
            // BtnSettings
            // 
            this.BtnSettings.Location = new System.Drawing.Point(436, 0);
            this.BtnSettings.Margin = new Padding(0);
            this.BtnSettings.Name = "BtnSettings";
            this.BtnSettings.Size = new System.Drawing.Size(30, 20);
            this.BtnSettings.TabIndex = 3;
            this.BtnSettings.Click += this.BtnSettings_Click;
            this.BtnSettings.Paint += this.BtnSettings_Paint;
            this.BtnSettings.MouseLeave += this.BtnSettings_MouseLeave;
            this.BtnSettings.MouseHover += this.BtnSettings_MouseHover;
            // 
            // PnlSelect
            // 
            this.PnlSelect.Dock = DockStyle.Fill;
            this.PnlSelect.Location = new System.Drawing.Point(0, 0);
            this.PnlSelect.Margin = new Padding(0);
            this.PnlSelect.MinimumSize = new System.Drawing.Size(10, 20);
            this.PnlSelect.Name = "PnlSelect";
            this.PnlSelect.Size = new System.Drawing.Size(10, 20);
            this.PnlSelect.TabIndex = 4;
            this.PnlSelect.Paint += this.PnlSelect_Paint;
            // 
            // chkLink
            // 
            this.chkLink.Checked = false;
            this.chkLink.Dock = DockStyle.Fill;
            this.chkLink.Location = new System.Drawing.Point(10, 0);
            this.chkLink.Margin = new Padding(0);
            this.chkLink.Name = "chkLink";
            this.chkLink.Size = new System.Drawing.Size(30, 20);
            this.chkLink.TabIndex = 5;
            this.chkLink.MouseHover += this.chkLink_MouseHover;
            // 
            // PnlUnderline
            // 
            this.PnlUnderline.Dock = DockStyle.Fill;
            this.PnlUnderline.Location = new System.Drawing.Point(0, 20);
            this.PnlUnderline.Margin = new Padding(0);
            this.PnlUnderline.Name = "PnlUnderline";
            this.PnlUnderline.Size = new System.Drawing.Size(496, 1);
            this.PnlUnderline.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PnlContent);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(490, 395);
            this.panel1.TabIndex = 5;
            // 
            // PnlContent
            // 
            this.PnlContent.Dock = DockStyle.Fill;
            this.PnlContent.Location = new System.Drawing.Point(0, 0);
            this.PnlContent.Name = "PnlContent";
            this.PnlContent.Size = new System.Drawing.Size(490, 395);
            this.PnlContent.TabIndex = 6;
            // 
            // defaultContent
            // 
            this.defaultContent.ColumnCount = 3;
            this.defaultContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.defaultContent.ColumnStyles.Add(new ColumnStyle());
            this.defaultContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.defaultContent.Controls.Add(this.pannelIcons, 1, 1);
            this.defaultContent.Dock = DockStyle.Fill;
            this.defaultContent.Location = new System.Drawing.Point(3, 23);
            this.defaultContent.Name = "defaultContent";
            this.defaultContent.RowCount = 3;
            this.defaultContent.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.defaultContent.RowStyles.Add(new RowStyle());
            this.defaultContent.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.defaultContent.Size = new System.Drawing.Size(490, 396);
            this.defaultContent.TabIndex = 5;
            // 
            // pannelIcons
            // 
            this.pannelIcons.AutoSize = true;
            this.pannelIcons.Dock = DockStyle.Fill;
            this.pannelIcons.Location = new System.Drawing.Point(245, 198);
            this.pannelIcons.Name = "pannelIcons";
            this.pannelIcons.Size = new System.Drawing.Size(1, 1);
            this.pannelIcons.TabIndex = 0;
            this.pannelIcons.WrapContents = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += this.timer1_Tick;
            // 
            // KNWindowControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.container);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(0);
            this.Name = "KNWindowControl";
            this.Padding = new Padding(2);
            this.Size = new System.Drawing.Size(500, 426);
            this.container.ResumeLayout(false);
            this.titleBar.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.defaultContent.ResumeLayout(false);
            this.defaultContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
