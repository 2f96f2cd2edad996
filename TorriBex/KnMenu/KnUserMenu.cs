/*
 * Draws a horizontal strip of named text items itself and opens a popup ContextMenuStrip on
 * request. Each new item is placed to the left of those already added, starting from the right
 * edge. The widths of hidden items add up in xOffset, which shifts every later visible item right
 * to close the gap, both when drawing and when testing the mouse position. A press on a visible
 * item raises OnMenuMouseClick with a screen point below it. ShowMenuStrip builds the popup from a
 * name-to-text list and nests children taken from the SetChildShowList map, and clicks on popup
 * items raise OnMenuStripSelectItem with the item's name.
 */
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorriBex.KnMenu
{
    public partial class KnUserMenu : UserControl
    {
        #region 事件
        /// <summary>
        /// 菜单按钮点击事件
        /// </summary>
        /// <param name="selectMenu">菜单名称</param>
        /// <param name="showPoint">菜单项左下角屏幕坐标</param>
        public delegate void MenuMouseClick(string selectMenu, Point showPoint);
        public event MenuMouseClick OnMenuMouseClick;
        /// <summary>
        /// 菜单内下拉菜单项点击事件
        /// </summary>
        /// <param name="selectMenuStripItem">菜单内下拉菜单项名称</param>
        public delegate void MenuStripSelectItem(string selectMenuStripItem);
        public event MenuStripSelectItem OnMenuStripSelectItem;
        #endregion 事件
        #region 字段
        /// <summary>
        /// Keyed by item name, and adding a name again replaces its entry. Each rectangle holds
        /// layout coordinates, before the xOffset shift for hidden items is added.
        /// </summary>
        private Dictionary<string, KnMenuItem> menuItems = new Dictionary<string, KnMenuItem>();
        private KnMenuStyle menuStyle = new KnMenuStyle();
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();
        /// <summary>
        /// Maps a popup item name to its children, given as child name to display text. A child's
        /// name can itself be a key, which gives a deeper level.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> menuChildShowList = new Dictionary<string, Dictionary<string, string>>();
        #endregion 字段
        public KnUserMenu()
        {
            InitializeComponent();
        }

        private void KnUserMenu_Load(object sender, EventArgs e)
        {
            // The handlers are attached at Load, so until the control loads it neither paints its
            // items nor reacts to the mouse.
            Paint += KnUserMenu_Paint;
            MouseDown += KnUserMenu_MouseDown;
            MouseMove += KnUserMenu_MouseMove;
            MouseLeave += KnUserMenu_MouseLeave;
            MenuShow.ItemClicked += MenuShow_ItemClicked;
            MenuShow.Font = DorriVik.KnFontHelper.MenuDefaultFont;
        }

        private void KnUserMenu_MouseMove(object sender, MouseEventArgs e)
        {
            bool isIn = false;
            int xOffset = 0;
            foreach (var item in menuItems)
            {
                if (!item.Value.Visible)
                {
                    xOffset += item.Value.ItemRectangle.Width;
                    continue;
                }
                // Subtracting xOffset maps the mouse back to layout coordinates, matching the
                // shift that DrawMenuItem adds. For example, with one hidden 50-wide item
                // enumerated earlier, a mouse at x 300 is tested at x 250.
                isIn = item.Value.ItemRectangle.Contains(new Point(e.Location.X - xOffset, e.Location.Y));
                // Only items whose hover state changed are redrawn, straight onto the control and
                // not through the bitmap that DrawMenu uses.
                if (item.Value.IsSelect == isIn)
                    continue;
                item.Value.IsSelect = isIn;
                InvokeDrawStatus(item.Value, CreateGraphics(), xOffset);
            }
            if (menuItems.ToArray().Where(a => a.Value.IsSelect).Count() == 0)
            {
                Cursor = Cursors.Default;
            }
            else
                Cursor = Cursors.Hand;
        }

        private void KnUserMenu_MouseDown(object sender, MouseEventArgs e)
        {
            bool isIn = false;
            int xOffset = 0;
            foreach (var item in menuItems)
            {
                if (!item.Value.Visible)
                {
                    xOffset += item.Value.ItemRectangle.Width;
                    continue;
                }

                isIn = item.Value.ItemRectangle.Contains(new Point(e.Location.X - xOffset, e.Location.Y));
                if (isIn)
                {
                    if (OnMenuMouseClick == null)
                        continue;
                    Point p = new Point(item.Value.ItemRectangle.X, item.Value.ItemRectangle.Y + item.Value.ItemRectangle.Height);
                    // The point raised is the item's drawn left edge, one pixel below the
                    // control's bottom, converted to screen coordinates, which is the form that
                    // ShowMenuStrip's showPoint takes.
                    p = new Point(item.Value.ItemRectangle.X + xOffset, this.Height + 1);
                    p = PointToScreen(p);
                    OnMenuMouseClick(item.Value.ItemName, p);
                }
            }
        }

        private void KnUserMenu_MouseLeave(object sender, EventArgs e)
        {
            int xOffset = 0;
            foreach (var item in menuItems)
            {
                if (!item.Value.Visible)
                {
                    xOffset += item.Value.ItemRectangle.Width;
                    continue;
                }
                // Clears every highlight when the mouse leaves, since MouseMove no longer fires to
                // do it.
                if (!item.Value.IsSelect)
                    continue;
                item.Value.IsSelect = false;
                InvokeDrawStatus(item.Value, CreateGraphics(), xOffset);
            }
        }

        /// <summary>
        /// 设置菜单样式
        /// </summary>
        public void SetMenuStyle(KnMenuStyle style)
        {
            // AddMenuItem measures widths with the font of the current style, so items added
            // before this call keep widths sized for the old font.
            menuStyle = style;
            renderer.SetToolStripType(style.toolStripStyle);
            Invalidate();
        }

        /// <summary>
        /// 添加菜单项
        /// </summary>
        public void AddMenuItem(string name,string text,object tag)
        {
            KnMenuItem item = new KnMenuItem();
            item.ItemName = name;
            item.ItemText = text;
            item.ItemTag = tag;
            SizeF size = DorriVik.KNDrawLibrary.CalculateTextSize(CreateGraphics(), text, menuStyle.MenuItemFont);
            // The text width is truncated and then padded by 16, and DrawMenuItem centres the text
            // within it. For example, text 40.6 wide gives a width of 40 + 16 = 56.
            item.ItemWidth = (int)size.Width + 16;
            int start = 0;
            if (menuItems.Count != 0)
            {
                start = menuItems.Values.Sum(i => i.ItemRectangle.Width);
            }
            // The new item sits to the left of all existing items, hidden ones included, and is
            // inset by MenuButtonMargin at top and bottom. For example, in a control 404 wide with
            // no items, a 56-wide item gets X 348.
            item.ItemRectangle = new Rectangle(this.Width - start - item.ItemWidth, menuStyle.MenuButtonMargin, item.ItemWidth, this.Height - 2 * menuStyle.MenuButtonMargin);
            AddMenuItem(item);
        }

        /// <summary>
        /// 更新菜单项的范围坐标
        /// </summary>
        public void UpdateMenuItem()
        {
            int xOffset = 0;
            foreach (var item in menuItems)
            {
                // Rebuilds each X from the current Width and the stored widths, in dictionary
                // enumeration order. DrawMenu refreshes only heights, so X positions follow a
                // change of width only after this runs.
                item.Value.ItemRectangle = new Rectangle(this.Width - xOffset - item.Value.ItemWidth, menuStyle.MenuButtonMargin, item.Value.ItemWidth, this.Height - 2 * menuStyle.MenuButtonMargin);
                xOffset += item.Value.ItemWidth;
            }
        }

        /// <summary>
        /// 设置菜单Visible
        /// </summary>
        public void SetMenuVisible(string name,bool visible)
        {
            if (!menuItems.ContainsKey(name))
                return;
            menuItems[name].Visible = visible;
            // Redraws the whole strip at once, so the remaining items shift to close or reopen the
            // gap.
            DrawMenu(CreateGraphics());
        }

        /// <summary>
        /// 获取菜单长度
        /// </summary>
        /// <returns></returns>
        public int GetMenuWidth()
        {
            // Hidden items are counted too, so the result is the width with every item shown.
            return menuItems.Values.Sum(i => i.ItemRectangle.Width);
        }
        /// <summary>
        /// 添加菜单项
        /// </summary>
        private void AddMenuItem(KnMenuItem menuItem)
        {
            if (menuItems.ContainsKey(menuItem.ItemName))
                menuItems[menuItem.ItemName] = menuItem;
            else
                menuItems.Add(menuItem.ItemName, menuItem);
        }

        /// <summary>
        /// 设置菜单子菜单项的关联
        /// </summary>
        public void SetChildShowList(Dictionary<string, Dictionary<string, string>> menuChildShowList)
        {
            // ShowMenuStrip reads the map only while it builds the popup, so a new map takes
            // effect the next time the popup opens.
            this.menuChildShowList = menuChildShowList;
        }
        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="showList">key关联显示菜单名称 value显示名称</param>
        public void ShowMenuStrip(Dictionary<string, string> showList, Point showPoint)
        {
            // Rebuilds the popup from scratch on every call. Each key becomes the item's Name and
            // Tag, and each value its shown text.
            MenuShow.Items.Clear();

            foreach (var item in showList.Keys)
            {
                ToolStripMenuItem menu = new ToolStripMenuItem();
                menu.Name = item;
                menu.Text = showList[item];
                menu.Tag = item;
                MenuShow.Items.Add(menu);
                BoundChildItem(menu);
            }
            MenuShow.Renderer = renderer;
            MenuShow.Show(showPoint);
        }

        private void BoundChildItem(ToolStripMenuItem tsItem)
        {
            // An item with no entry in the map stays a leaf. Otherwise each child is added and
            // checked the same way, to any depth.
            if (!menuChildShowList.ContainsKey(tsItem.Name))
                return;
            foreach (var item in menuChildShowList[tsItem.Name])
            {
                ToolStripDropDownItem childItem = tsItem;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Value);
                menuItem.Name = item.Key;
                menuItem.Text = item.Value;
                menuItem.Tag = item.Key;
                childItem.DropDownItems.Add(menuItem);
                menuItem.Click += child_Click;
                BoundChildItem(menuItem);
            }
        }

        /// <summary>
        /// 菜单点击事件
        /// </summary>
        private void MenuShow_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // ItemClicked is raised only for top-level popup items. Nested items report through
            // child_Click, and both report the item Name. The list closes first (Mono raises this
            // before closing it, and a dialog opened by the item would leave it on screen).
            MenuShow.Close();
            if (OnMenuStripSelectItem == null)
                return;
            OnMenuStripSelectItem(e.ClickedItem.Name);
        }

        /// <summary>
        /// 二级级三级菜单点击事件
        /// </summary>
        private void child_Click(object sender, EventArgs e)
        {
            var send = sender as ToolStripMenuItem;
            if (send == null)
                return;
            if (OnMenuStripSelectItem == null)
                return;
            OnMenuStripSelectItem(send.Name);
        }

        #region 绘制方法
        /// <summary>
        /// 绘制菜单
        /// </summary>
        /// <param name="e"></param>
        private void KnUserMenu_Paint(object sender, PaintEventArgs e)
        {
            DrawMenu(e.Graphics);
        }

        /// <summary>
        /// 绘制菜单
        /// </summary>
        private void DrawMenu(Graphics graphics)
        {
            // Bitmap throws ArgumentException for a zero width or height.
            if (Width == 0 || Height == 0)
                return;
            // Items are drawn into an off-screen bitmap first and then copied onto the target with
            // one DrawImage, so the strip never appears half drawn.
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(menuStyle.MenuBackColor);
            int xOffset = 0;
            foreach (var item in menuItems)
            {
                // Only the height follows the control's current Height; X and width keep their
                // last values.
                item.Value.ItemRectangle = new Rectangle(item.Value.ItemRectangle.X, item.Value.ItemRectangle.Y, item.Value.ItemRectangle.Width, this.Height - 2 * menuStyle.MenuButtonMargin);
                if (!item.Value.Visible)
                {
                    xOffset += item.Value.ItemRectangle.Width;
                    continue;
                }
                InvokeDrawStatus(item.Value, g, xOffset);
            }
            DrawBorder(g);
            graphics.DrawImage(bmp, 0, 0);
        }

        /// <summary>
        /// 绘制菜单项
        /// </summary>
        private void InvokeDrawStatus(KnMenuItem menuItem, Graphics g, int xOffset)
        {
            // Moves the drawing onto the UI thread when the call comes from another thread.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                                      {
                                          DrawMenuItem(menuItem, g, xOffset);
                                      }));
            }
            else
            {
                DrawMenuItem(menuItem, g, xOffset);
            }
        }

        /// <summary>
        /// 绘制菜单项
        /// </summary>
        private void DrawMenuItem(KnMenuItem menuItem, Graphics g, int xOffset)
        {
            SizeF size = DorriVik.KnFontHelper.CalculateTextSize(g, menuItem.ItemText, menuStyle.MenuItemFont);
            if (menuItem.IsSelect)
            {
                g.FillRectangle(new SolidBrush(menuStyle.MenuSelectBackColor), new Rectangle(menuItem.ItemRectangle.X + xOffset, menuItem.ItemRectangle.Y, menuItem.ItemRectangle.Width, menuItem.ItemRectangle.Height));
                // The text is centred on ItemWidth, and the +2 places it one pixel below the
                // vertical centre. For example, an item 40 high with text 14 high gives a top
                // offset of (40 - 14 + 2) / 2 = 14.
                g.DrawString(menuItem.ItemText, menuStyle.MenuItemFont, new SolidBrush(menuStyle.MenuSelectForeColor), menuItem.ItemRectangle.X + xOffset + (menuItem.ItemWidth - size.Width) / 2, menuItem.ItemRectangle.Y + (menuItem.ItemRectangle.Height - size.Height + 2) / 2);
                g.DrawRectangle(new Pen(menuStyle.MenuSelectBorderColor), new Rectangle(menuItem.ItemRectangle.X + xOffset, menuItem.ItemRectangle.Y, menuItem.ItemRectangle.Width - 1, menuItem.ItemRectangle.Height - 1));
            }
            else
            {
                // Filling the whole item with the background erases any earlier selected fill and
                // border before the normal text is drawn.
                g.FillRectangle(new SolidBrush(menuStyle.MenuBackColor), new Rectangle(menuItem.ItemRectangle.X + xOffset, menuItem.ItemRectangle.Y, menuItem.ItemRectangle.Width, menuItem.ItemRectangle.Height));
                g.DrawString(menuItem.ItemText, menuStyle.MenuItemFont, new SolidBrush(menuStyle.MenuForeColor), menuItem.ItemRectangle.X + xOffset + (menuItem.ItemWidth - size.Width) / 2, menuItem.ItemRectangle.Y + (menuItem.ItemRectangle.Height - size.Height + 2) / 2);
            }

        }

        /// <summary>
        /// 绘制边框
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            if (!menuStyle.IsDrawBorder)
                return;
            //top
            g.FillRectangle(new SolidBrush(Color.Black), 0, 0, Width, 1);
            //bottom
            g.FillRectangle(new SolidBrush(Color.Black), 0, Height - 1, Width, 1);
        }
        #endregion 
        #region 对外方法
        public void SetWatermark(Image image)
        {
            // The image goes to the popup renderer and not to the strip drawn here.
            renderer.Watermark = image;
        }
        #endregion 对外方法
    }
}
