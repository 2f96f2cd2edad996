/*
 * Shows web pages in a borderless form whose header panel is painted by hand as a strip of tab
 * shapes plus close, maximize and refresh glyphs. Each tab is a KnBrowserButton in the tabs list
 * that owns one WebBrowser; the first wraps wbStart, and AddTab makes more when a script opens a
 * new window, all docked in pnlCenter, with the selected tab's browser the one made visible. Mouse
 * handlers on the header hit-test tab polygons and glyph rectangles, update the Selected and hover
 * flags, and call DrawHead, which repaints the whole header from those flags. Navigation events
 * relabel the owning tab from the page title, and WndProc adds edge hit-testing and dragging for
 * the frameless window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace TorriBex.KnWebBrowser
{
    public partial class KnWebBrowser : System.Windows.Forms.Form
    {
        #region 移动无框体相关代码

        /// <summary>
        /// ReleaseCapture and SendMessage are used together in pnlHead_MouseDown to hand a header
        /// press over to the system as a window move.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        private static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int IParam);

        /// <summary>
        /// pnlHead_MouseDown sends WM_SYSCOMMAND with SC_MOVE + HTCAPTION as wParam; WndProc also
        /// puts HTCAPTION in WParam when it rewrites a left-button press.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;

        private const int SC_MOVE = 0xF010;

        private const int HTCAPTION = 0x0002;

        /// <summary>
        /// Handles two messages on the form's own window and passes every other message straight to
        /// the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // The base result is computed first and is replaced only when the pointer lies
                // within 5 pixels of an edge; elsewhere it stays as the base set it.
                case 0x0084:
                    base.WndProc(ref m);  //控件原来信息处理

                    //获得当前鼠标所在位置
                    Point vPoint = new Point((short)((int)m.LParam.ToInt64() & 0xFFFF),
                        (short)((int)m.LParam.ToInt64() >> 16 & 0xFFFF));
                    // LParam packs screen coordinates, X in the low 16 bits and Y in the high 16;
                    // the casts to short keep negative coordinates negative, and PointToClient
                    // makes them relative to the form.
                    vPoint = PointToClient(vPoint);

                    // Corners are tested before sides: with the 1000x400 client size from
                    // InitializeComponent, point (998, 2) gives Fenvolin_HTTOPRIGHT, (998, 200)
                    // gives Fenvolin_HTRIGHT and (500, 397) gives Fenvolin_HTBOTTOM.
                    if (vPoint.X <= 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)Fenvolin_HTTOPLEFT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)Fenvolin_HTBOTTOMLEFT;
                        else m.Result = (IntPtr)Fenvolin_HTLEFT;
                    else if (vPoint.X >= ClientSize.Width - 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)Fenvolin_HTTOPRIGHT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)Fenvolin_HTBOTTOMRIGHT;
                        else m.Result = (IntPtr)Fenvolin_HTRIGHT;
                    else if (vPoint.Y <= 5)
                        m.Result = (IntPtr)Fenvolin_HTTOP;
                    else if (vPoint.Y >= ClientSize.Height - 5)
                        m.Result = (IntPtr)Fenvolin_HTBOTTOM;
                    break;
                // Presses that reach the form itself, such as on the 3-pixel margin left around
                // pnlHead and pnlCenter, are passed to the base as if on a title bar, which is how
                // this frameless form can be dragged from there.
                case 0x0201: //按下鼠标左键
                    //模拟鼠标按下事件
                    m.Msg = 0x00A1;  //模拟的定义值
                    m.LParam = IntPtr.Zero;  //默认值
                    m.WParam = new IntPtr(HTCAPTION);  // 鼠标放在标题栏内
                    base.WndProc(ref m);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Header panel, 28 pixels high from InitializeComponent; its height anchors every tab and
        /// close-box coordinate computed below.
        /// </summary>
        private Panel pnlHead;

        /// <summary>
        /// These values serve as WndProc hit-test results, and the same constants are reused as
        /// pixel offsets in GetNewRect, GetCloseRect, the glyph rectangles and label placement, so
        /// changing one changes both.
        /// </summary>
        private const int Fenvolin_HTLEFT = 10;
        private const int Fenvolin_HTRIGHT = 11;
        private const int Fenvolin_HTTOP = 12;
        private const int Fenvolin_HTTOPLEFT = 13;
        private const int Fenvolin_HTTOPRIGHT = 14;
        private const int Fenvolin_HTBOTTOM = 15;
        private const int Fenvolin_HTBOTTOMLEFT = 16;
        private const int Fenvolin_HTBOTTOMRIGHT = 17;

        /// <summary>
        /// Page opened in wbStart when the form loads.
        /// </summary>
        private string url = string.Empty;

        private Panel pnlCenter;

        private WebBrowser wbStart;

        /// <summary>
        /// Tab outline height and width in pixels; webBrowser_NewWindow3 places new tabs so
        /// neighbours overlap by 10.
        /// </summary>
        private int tabHeight = 24;

        private int tabWidht = 180;

        private Font tabText = KnFontHelper.GetFont(new string[] { "微软雅黑", "12" });

        /// <summary>
        /// Fill for unselected tabs; the selected tab uses frontColor.
        /// </summary>
        private Color backColor = Color.FromArgb(210, 210, 210);

        private Color frontColor = Color.FromArgb(250, 250, 250);

        private Color tabTextColor = Color.Black;

        /// <summary>
        /// Size of each tab's close cross, placed by GetCloseRect.
        /// </summary>
        private Size closeSize = new Size(8, 8);

        private Color borderColor = Color.FromArgb(150, 150, 150);

        private Color closeColor = Color.FromArgb(100, 100, 100);

        /// <summary>
        /// Colour of a cross or glyph while the pointer is over it; closeColor is used otherwise.
        /// </summary>
        private Color closeSelectColor = Color.Blue;

        /// <summary>
        /// Header glyph areas for closing the form, refreshing the selected page and toggling
        /// maximize; they stay empty until WebBrowser_Load or WebBrowser_SizeChanged places them
        /// from the panel's right edge.
        /// </summary>
        private Rectangle fCloseRect = new Rectangle();

        private Rectangle fRefaceRect = new Rectangle();

        private Rectangle fMaxRect = new Rectangle();

        /// <summary>
        /// Tabs in left-to-right order, each owning one WebBrowser; the selected tab is the one
        /// whose browser is made visible, and RemoveTab refuses to remove the last one.
        /// </summary>
        public List<KnBrowserButton> tabs = new List<KnBrowserButton>();

        /// <summary>
        /// Hover flags for the three header glyphs, set by pnlHead_MouseMove and read by DrawHead
        /// to pick colours.
        /// </summary>
        public bool fCloseSelected = false;

        public bool fMaxSelected = false;

        public bool fRefaceSelected = false;

        private ToolTip tpHand;

        /// <summary>
        /// InitializeComponent must run before AddDefaultTab, which reads pnlHead.Height and hooks
        /// wbStart. The url is only stored here and navigation waits for Load; the default tab
        /// starts at x = 10.
        /// </summary>
        public KnWebBrowser(string _url)
        {
            InitializeComponent();
            this.url = _url;
            this.AddDefaultTab("linepay", "在线支付", Fenvolin_HTLEFT);
        }

        /// <summary>
        /// Builds a seven-point tab outline whose last point repeats the first; with pnlHead.Height
        /// 28, tabHeight 24 and startPoint 10 it gives (10,28), (20,6), (22,4), (178,4), (180,6),
        /// (190,28), (10,28): slanted sides rising from the header's bottom edge to a flat top.
        /// </summary>
        private Point[] GetNewRect(int startPoint)
        {
            return new Point[] {
                new Point{ X=startPoint, Y=pnlHead.Height },
                new Point{ X = startPoint + Fenvolin_HTLEFT, Y= pnlHead.Height  - tabHeight + 2},
                new Point{ X = startPoint + Fenvolin_HTTOP, Y= pnlHead.Height  - tabHeight},
                new Point{ X = startPoint + tabWidht - Fenvolin_HTTOP, Y= pnlHead.Height  - tabHeight},
                new Point{ X = startPoint + tabWidht - Fenvolin_HTLEFT, Y= pnlHead.Height - tabHeight + 2},
                new Point{ X = startPoint + tabWidht, Y= pnlHead.Height },
                new Point{ X=startPoint, Y=pnlHead.Height },
            };
        }

        /// <summary>
        /// Places the 8x8 close box near the tab's right end and centred in the tab band: for
        /// startPoint 10, x = 10 + 180 - 8 - 15 = 167 and y = 28 - 24 + (24 - 8) / 2 = 12.
        /// </summary>
        private Rectangle GetCloseRect(int startPoint)
        {
            return new Rectangle(
                startPoint + tabWidht - closeSize.Width - Fenvolin_HTBOTTOM,
                pnlHead.Height - tabHeight + (tabHeight - closeSize.Height) / 2,
                closeSize.Width,
                closeSize.Height
                );
        }

        #region 事件处理

        /// <summary>
        /// Glyphs are placed from the header width; at 994 the close cross starts at x 969,
        /// maximize at 944 and refresh at 917. Navigating wbStart later raises wb_Navigated, which
        /// relabels the first tab.
        /// </summary>
        private void WebBrowser_Load(object sender, EventArgs e)
        {
            fCloseRect = new Rectangle(pnlHead.Width - 25, 7, Fenvolin_HTLEFT, Fenvolin_HTLEFT);

            fMaxRect = new Rectangle(pnlHead.Width - 50, 7, Fenvolin_HTLEFT, Fenvolin_HTLEFT);

            fRefaceRect = new Rectangle(pnlHead.Width - 77, 6, Fenvolin_HTTOP, Fenvolin_HTTOP);

            this.wbStart.Navigate(this.url);
        }

        /// <summary>
        /// 这是用来处理window.open事件的,当IE产生一个新窗口前触发
        /// </summary>
        /// <param name="ppDisp">在处理打开一个新窗口的事件，该窗口是通过脚本触发相应事件</param>
        /// <param name="Cancel">控制是否产生一个新窗口</param>
        /// <param name="dwFlags">Internet Explorer 设置的事件的进一步信息</param>
        /// <param name="bstrUrlContext">原始网址</param>
        /// <param name="bstrUrl">新的网址</param>
        private void webBrowser_NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {
            // Names come from the current count, so with one tab open the new one is child1.
            string tabName = "child" + tabs.Count.ToString();

            // Each new tab starts 10 pixels before the previous one ends: with one tab startPoint
            // = 180, with two 2 * 180 - 10 = 350, so neighbouring outlines overlap.
            int startPoint = tabs.Count * tabWidht - (tabs.Count - 1) * Fenvolin_HTLEFT;

            // The empty label is replaced by wb_Navigated once the new browser navigates.
            this.AddTab(tabName, "", startPoint, true,ref ppDisp);

            this.DrawHead();
        }

        /// <summary>
        /// 把窗体自带的浏览器wbStart作为第一个标签，选中显示。
        /// </summary>
        private void AddDefaultTab(string name, string text, int startPoint)
        {
            // wbStart already sits in pnlCenter from InitializeComponent, so unlike AddTab nothing
            // is added to the panel here.
            KnBrowserButton tab = new KnBrowserButton
            {
                tabName = name,
                text = text,
                rectangle = GetNewRect(startPoint),
                closeRect = GetCloseRect(startPoint),
                Selected = true,
                webBrowser = wbStart
            };
            // Tag links each browser back to its tab; wb_Navigated relies on it to find which
            // label to update.
            wbStart.Tag = tab;
            wbStart.Navigated += wb_Navigated;
            tabs.Add(tab);
        }

        /// <summary>
        /// 新建一个浏览器标签，ppDisp取新浏览器的实例，让脚本打开的新窗口显示在这个标签中。
        /// </summary>
        private void AddTab(string name, string text, int startPoint, bool selected, ref object ppDisp)
        {
            // Visible follows selected so only the chosen tab's page shows in pnlCenter.
            WebBrowser browser = new WebBrowser
            {
                Dock = DockStyle.Fill,
                IsWebBrowserContextMenuEnabled = false,
                ScriptErrorsSuppressed = true,
                Visible = selected
            };
            KnBrowserButton tab = new KnBrowserButton
            {
                tabName = name,
                text = text,
                rectangle = GetNewRect(startPoint),
                closeRect = GetCloseRect(startPoint),
                Selected = selected,
                webBrowser = browser
            };
            browser.Tag = tab;
            browser.Navigated += wb_Navigated;

            // When the new tab is selected, every existing tab is deselected and hidden first,
            // leaving one visible browser.
            if (selected)
            {
                foreach (KnBrowserButton other in tabs)
                {
                    other.Selected = false;
                    other.webBrowser.Visible = false;
                }
            }
            tabs.Add(tab);
            pnlCenter.Controls.Add(browser);
            ppDisp = browser.ActiveXInstance;
        }

        /// <summary>
        /// Single pass over tabs: finds the named tab and, if it was selected, hands selection to
        /// the next tab in the list; every tab after it shifts left by tabWidht. Example: with A,
        /// B, C and B selected, closing B selects C and moves C 180 pixels left.
        /// </summary>
        private void RemoveTab(string name)
        {
            KnBrowserButton tabToRemove = null;

            // The last remaining tab cannot be closed.
            if (tabs.Count == 1)
                return;

            // Set when the removed tab was selected and cleared once the following tab has taken
            // the selection.
            bool isFirst = false;
            foreach (KnBrowserButton tab in tabs)
            {
                if (tab.tabName == name)
                {
                    tabToRemove = tab;

                    if (tab.Selected)
                    {
                        isFirst = true;
                    }
                }
                else
                {
                    if (isFirst)
                    {
                        isFirst = false;

                        tab.Selected = true;

                        tab.webBrowser.Visible = true;
                    }
                    if (tabToRemove != null)
                    {
                        tab.Move(-tabWidht);
                    }
                }
            }

            if (tabToRemove != null)
            {
                pnlCenter.Controls.Remove(tabToRemove.webBrowser);

                tabs.Remove(tabToRemove);

                // Still true here only when the removed tab was selected and last in the list, so
                // selection falls back to the new last tab.
                if (isFirst)
                {
                    tabs[tabs.Count - 1].Selected = true;

                    tabs[tabs.Count - 1].webBrowser.Visible = true;
                }
            }
        }       

        /// <summary>
        /// 页面导航完成后更新所属标签的标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void wb_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Runs for every tab's browser, including wbStart; the Tag set in AddDefaultTab or
            // AddTab gives the tab to relabel.
            WebBrowser browser = (WebBrowser)sender;
            KnBrowserButton targetButton = (KnBrowserButton)browser.Tag;

            try
            {
                #region 计算浏览器名称

                // Without a document title the text is cut from the raw HTML by GetTitle; a result
                // longer than the limit is truncated, while one within it, including an empty one,
                // becomes the default label.
                if (browser.Document.Title == string.Empty)
                {
                    string name = GetTitle(browser.DocumentText);

                    // The limit is 20 characters, or 9 when the text holds any Han character.
                    int num = 20;
                    if (GetHanNumFromString(name) > 0)
                    {
                        num = 9;
                    }
                    if (name.Length > num)
                    {
                        name = name.Substring(0, num) + "..";
                    }
                    else
                    {
                        name = "在线支付";
                    }

                    targetButton.text = name;
                }
                else
                {
                    // A real document title is truncated the same way but kept even when short,
                    // e.g. "Payment confirmation page" (25 characters, no Han) becomes "Payment
                    // confirmation..".
                    string name = browser.Document.Title;

                    int num = 20;
                    if (GetHanNumFromString(name) > 0)
                    {
                        num = 9;
                    }
                    if (name.Length > num)
                    {
                        name = name.Substring(0, num) + "..";
                    }

                    if (name.Length > num)
                    {
                        name = name.Substring(0, num) + "..";
                    }

                    targetButton.text = name;

                    
                }
                DrawHead();

                #endregion
            }
            catch (Exception)
            {
                // Any exception, such as a throw from GetTitle's Substring, leaves the tab with
                // the default label and still repaints.
                targetButton.text = "在线支付";
                DrawHead();
            }

        }
        #endregion

        #region WebBrowser

        /// <summary>
        /// 计算字符串里面的汉字个数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetHanNumFromString(string str)
        {
            int count = 0;
            // Tests each character alone against a pattern covering U+4E00 to U+9FA5, so "ab中文"
            // gives 2; the {0,} quantifier would also accept an empty string, but each string
            // tested is one character long. A null str throws.
            Regex regex = new Regex(@"^[\u4E00-\u9FA5]{0,}$");
            for (int i = 0; i < str.Length; i++)
            {
                if (regex.IsMatch(str[i].ToString()))
                {
                    count++;
                }
            }
            return count;
        } 

        private string GetTitle(string text)
        {
            // Finds the first "title" and first "/title" anywhere in the text, case-sensitively,
            // and returns an empty string when either is missing.
            string result = string.Empty;
            int indexStart = text.IndexOf("title");
            int indexEnd = text.IndexOf("/title");
            if (indexStart != -1 && indexEnd != -1)
            {
                // The +6 skips "title>" and the -7 drops the "<" before "/title": for
                // "<title>Pay</title>" indexStart is 1, indexEnd 11, and Substring(7, 3) gives
                // "Pay". If "/title" comes too soon the length goes negative and Substring throws,
                // which wb_Navigated catches.
                return text.Substring(indexStart + 6, indexEnd - indexStart - 7);
            }
            return "";
        }

        /// <summary>
        /// Repaints the whole header each call: all shapes go onto an off-screen bitmap the size of
        /// pnlHead, which is then drawn onto the panel in one step, so every state change just sets
        /// flags and calls this.
        /// </summary>
        private void DrawHead()
        {
            // A zero-size Bitmap would throw, so drawing is skipped while the panel has no area.
            if (pnlHead.Width == 0 || pnlHead.Height == 0)
                return;

            Bitmap tagBitmap = new Bitmap(pnlHead.Width, pnlHead.Height);

            Graphics tagGraphics = Graphics.FromImage(tagBitmap);

            tagGraphics.Clear(Color.White);

            //高质量，低速度测试
            tagGraphics.SmoothingMode = SmoothingMode.AntiAlias;

            //高质量，低速度双三次插值
            tagGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            tagGraphics.CompositingQuality = CompositingQuality.HighQuality;


            // Unselected tabs are drawn in a first pass and the selected one in a second, so the
            // selected tab is painted over the 10-pixel overlaps with its neighbours.
            foreach (KnBrowserButton tab in tabs)
            {
                if (tab.Selected)
                    continue;

                // The outline uses only the first six points, leaving the bottom edge open, while
                // the fill uses all seven.
                Point[] points = new Point[] { tab.rectangle[0], tab.rectangle[1], tab.rectangle[2], tab.rectangle[3], tab.rectangle[4], tab.rectangle[5] };

                using (Pen pen = new Pen(borderColor)) tagGraphics.DrawLines(pen, points);

                using (SolidBrush brush = new SolidBrush(backColor)) tagGraphics.FillPolygon(brush, tab.rectangle);

                // Labels start 20 pixels right of the tab's left foot at y = 28 - 24 + (24 - 15) /
                // 2 = 8.
                using (SolidBrush brush = new SolidBrush(tabTextColor))
                tagGraphics.DrawString(tab.text, tabText,
                    brush,
                    new Point(tab.rectangle[0].X + Fenvolin_HTLEFT * 2, pnlHead.Height  - tabHeight + (tabHeight - Fenvolin_HTBOTTOM) / 2));

                // The close cross is the two diagonals of closeRect, drawn in closeSelectColor
                // while pnlHead_MouseMove has set CSelected.
                Color closeTempColor = tab.CSelected ? closeSelectColor : closeColor;

                using (Pen pen = new Pen(closeTempColor, 2f)) tagGraphics.DrawLine(pen, new Point(tab.closeRect.X, tab.closeRect.Y), new Point(tab.closeRect.X + tab.closeRect.Width, tab.closeRect.Y + tab.closeRect.Height));

                using (Pen pen = new Pen(closeTempColor, 2f)) tagGraphics.DrawLine(pen, new Point(tab.closeRect.X + tab.closeRect.Width, tab.closeRect.Y), new Point(tab.closeRect.X, tab.closeRect.Y + tab.closeRect.Height));
            }

            // Same drawing for the selected tab, filled with frontColor instead of backColor.
            foreach (KnBrowserButton tab in tabs)
            {
                if (!tab.Selected)
                    continue;

                Point[] points = new Point[] { tab.rectangle[0], tab.rectangle[1], tab.rectangle[2], tab.rectangle[3], tab.rectangle[4], tab.rectangle[5] };

                using (Pen pen = new Pen(borderColor)) tagGraphics.DrawLines(pen, points);

                using (SolidBrush brush = new SolidBrush(frontColor)) tagGraphics.FillPolygon(brush, tab.rectangle);

                using (SolidBrush brush = new SolidBrush(tabTextColor))
                tagGraphics.DrawString(tab.text, tabText,
                    brush,
                    new Point(tab.rectangle[0].X + Fenvolin_HTLEFT * 2, pnlHead.Height - tabHeight + (tabHeight - Fenvolin_HTBOTTOM) / 2));

                Color closeTempColor = tab.CSelected ? closeSelectColor : closeColor;

                using (Pen pen = new Pen(closeTempColor, 2f)) tagGraphics.DrawLine(pen, new Point(tab.closeRect.X, tab.closeRect.Y), new Point(tab.closeRect.X + tab.closeRect.Width, tab.closeRect.Y + tab.closeRect.Height));

                using (Pen pen = new Pen(closeTempColor, 2f)) tagGraphics.DrawLine(pen, new Point(tab.closeRect.X + tab.closeRect.Width, tab.closeRect.Y), new Point(tab.closeRect.X, tab.closeRect.Y + tab.closeRect.Height));
            }

            // Window glyphs follow the tabs, each in closeSelectColor while hovered.
            Color fCloseColor = fCloseSelected ? closeSelectColor : closeColor;

            using (Pen pen = new Pen(fCloseColor, 2f)) tagGraphics.DrawLine(pen, new Point(fCloseRect.X, fCloseRect.Y), new Point(fCloseRect.X + fCloseRect.Width, fCloseRect.Y + fCloseRect.Height));

            using (Pen pen = new Pen(fCloseColor, 2f)) tagGraphics.DrawLine(pen, new Point(fCloseRect.X + fCloseRect.Width, fCloseRect.Y), new Point(fCloseRect.X, fCloseRect.Y + fCloseRect.Height));


            Color fMaxColor = fMaxSelected ? closeSelectColor : closeColor;


            // Maximize shows one square while the window is normal and two offset squares when
            // maximized; the white fill blanks the part of the back square that the front square
            // covers.
            if (this.WindowState == FormWindowState.Normal)

                using (Pen pen = new Pen(fMaxColor, 1.5f)) tagGraphics.DrawRectangle(pen, fMaxRect);

            else if (this.WindowState == FormWindowState.Maximized)
            {
                using (Pen pen = new Pen(fMaxColor, 1f)) tagGraphics.DrawRectangle(pen, new Rectangle(fMaxRect.X + 2, fMaxRect.Y , fMaxRect.Width - 2, fMaxRect.Height - 2));

                using (SolidBrush brush = new SolidBrush(Color.White)) tagGraphics.FillRectangle(brush, new Rectangle(fMaxRect.X, fMaxRect.Y + 2, fMaxRect.Width - 2, fMaxRect.Height - 2));

                using (Pen pen = new Pen(fMaxColor, 1f)) tagGraphics.DrawRectangle(pen, new Rectangle(fMaxRect.X, fMaxRect.Y + 2, fMaxRect.Width - 2, fMaxRect.Height - 2));
            }

            // Refresh is a circle whose lower-right part is covered by a white rectangle, leaving
            // a gap, plus two short lines from the circle's right edge forming an arrowhead.
            Color fRefaceColor = fRefaceSelected ? closeSelectColor : closeColor;

            using (Pen pen = new Pen(fRefaceColor, 1.5f)) tagGraphics.DrawEllipse(pen, fRefaceRect);

            using (Pen pen = new Pen(fRefaceColor, 1.5f)) tagGraphics.DrawEllipse(pen, fRefaceRect);

            using (SolidBrush brush = new SolidBrush(Color.White)) tagGraphics.FillRectangle(brush, new Rectangle(fRefaceRect.X + fRefaceRect.Width / 2 + 2, fRefaceRect.Y + fRefaceRect.Height / 2, fRefaceRect.Width / 2, fRefaceRect.Height / 2 + 4));

            using (Pen pen = new Pen(fRefaceColor, 1.5f)) tagGraphics.DrawLine(pen, new Point(fRefaceRect.X + fRefaceRect.Width, fRefaceRect.Y + fRefaceRect.Height / 2), new Point(fRefaceRect.X + fRefaceRect.Width - 5, fRefaceRect.Y + fRefaceRect.Height / 2 - 2));

            using (Pen pen = new Pen(fRefaceColor, 1.5f)) tagGraphics.DrawLine(pen, new Point(fRefaceRect.X + fRefaceRect.Width, fRefaceRect.Y + fRefaceRect.Height / 2), new Point(fRefaceRect.X + fRefaceRect.Width + 1, fRefaceRect.Y + fRefaceRect.Height / 2 - 4));

            // The finished bitmap is copied onto the panel in a single DrawImage.
            using (Graphics headGraphics = pnlHead.CreateGraphics()) headGraphics.DrawImage(tagBitmap, 0, 0);

            tagGraphics.Dispose();

            tagBitmap.Dispose();
        }
        #endregion

        #region 事件

        /// <summary>
        /// Recomputes every hover flag from the pointer position and repaints only when a flag
        /// changed; a changed tab close flag repaints inside the loop, once per changed tab.
        /// </summary>
        private void pnlHead_MouseMove(object sender, MouseEventArgs e)
        {
            KnBrowserButton selectTab = null;

            foreach (KnBrowserButton tab in tabs)
            {
                bool closeSelected = tab.CSelected;

                if (tab.closeRect.Contains(e.Location))
                {
                    tab.CSelected = true;
                }
                else
                {
                    tab.CSelected = false;
                }

                // A tab body under the pointer only affects the cursor; selection happens in
                // pnlHead_MouseDown.
                if (PositionPnpoly(tab.rectangle.Count(), tab.rectangle.Select(x => x.X).ToList(), tab.rectangle.Select(x => x.Y).ToList(), e.X, e.Y))
                {
                    selectTab = tab;
                }

                if (closeSelected != tab.CSelected)
                {
                    DrawHead();
                }
            }

            bool lastCloseSelected = fCloseSelected;

            bool lastMaxSelected = fMaxSelected;

            bool lastRefaceSelected = fRefaceSelected;

            if (fCloseRect.Contains(e.Location))
            {
                fCloseSelected = true;
            }
            else
            {
                fCloseSelected = false;
            }

            if (fMaxRect.Contains(e.Location))
            {
                fMaxSelected = true;
            }
            else
            {
                fMaxSelected = false;
            }

            if (fRefaceRect.Contains(e.Location))
            {
                fRefaceSelected = true;
            }
            else
            {
                fRefaceSelected = false;
            }

            // The hand cursor marks anything clickable in the header.
            if (selectTab != null || fCloseSelected || fMaxSelected || fRefaceSelected)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            if ((fCloseSelected != lastCloseSelected) || (lastMaxSelected != fMaxSelected) || (lastRefaceSelected != fRefaceSelected))
            {
                DrawHead();
            }


        }

        private void pnlHead_Paint(object sender, PaintEventArgs e)
        {
            // Paint only triggers DrawHead, which draws through its own Graphics rather than
            // e.Graphics.
            DrawHead();
        }

        /// <summary>
        /// 判断点是否在平面区域内
        /// </summary>
        /// <param name="nvert"></param>
        /// <param name="vertx"></param>
        /// <param name="verty"></param>
        /// <param name="testx"></param>
        /// <param name="testy"></param>
        /// <returns></returns>
        public bool PositionPnpoly(int nvert, List<int> vertx, List<int> verty, int testx, int testy)
        {
            // Even-odd ray test: counts polygon edges crossed by a ray running right from the test
            // point, and an odd count means inside. Edges with both ends on the same side of testy
            // are skipped, which also keeps horizontal edges from dividing by zero. For the tab at
            // startPoint 10 and point (100, 15), only the side from (190,28) to (180,6) lies to
            // the right, giving one crossing and true.
            int i, j, c = 0;
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                if (((verty[i] > testy) != (verty[j] > testy)) &&
                 (testx < (vertx[j] - vertx[i]) * (testy - verty[i]) / (verty[j] - verty[i]) + vertx[i]))
                    c = 1 + c;
            }
            if (c % 2 == 0)            　      //0代表偶数，1代表奇数    
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void pnlHead_MouseDown(object sender, MouseEventArgs e)
        {
            // ReleaseCapture plus SC_MOVE + HTCAPTION hands the press to a system window move; the
            // rest of the handler acts on the same press location once SendMessage returns.
            ReleaseCapture();

            SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);

            KnBrowserButton tempKnBrowserButton = null;

            KnBrowserButton tabSelect = null;

            // Per tab the close box is checked before the body because it lies inside the outline;
            // the loop stops at the first hit, so in an overlap the tab earlier in the list wins.
            foreach (KnBrowserButton tab in tabs)
            {
                if (tab.closeRect.Contains(e.Location))
                {
                    tempKnBrowserButton = tab;
                    break;
                }

                if (PositionPnpoly(tab.rectangle.Count(), tab.rectangle.Select(x => x.X).ToList(), tab.rectangle.Select(x => x.Y).ToList(), e.X, e.Y))
                {
                    tab.Selected = true;

                    tab.webBrowser.Visible = true;

                    tabSelect = tab;

                    break;
                }
            }

            // Only a body click changes selection; a close-box click leaves selection to
            // RemoveTab.
            if (tabSelect != null)
            {
                foreach (KnBrowserButton tab in tabs)
                {
                    if (tabSelect == tab)
                        continue;

                    tab.Selected = false;

                    tab.webBrowser.Visible = false;
                }
            }

            if (tempKnBrowserButton != null)
            {
                RemoveTab(tempKnBrowserButton.tabName);
            }

            // This glyph closes the whole form, not a tab.
            if (fCloseRect.Contains(e.Location))
            {
                this.Close();
            }

            if (fRefaceRect.Contains(e.Location))
            {
                // Refresh reloads only the selected tab's browser.
                foreach (KnBrowserButton tab in tabs)
                {
                    if (tab.Selected)
                    {
                        tab.webBrowser.Refresh();
                    }
                }
            }

            // Toggles between Normal and Maximized; the hover flag is cleared because
            // WebBrowser_SizeChanged repositions the glyph, so the old hover state no longer
            // applies.
            if (fMaxRect.Contains(e.Location))
            {
                //窗口最大化显示
                if (this.WindowState == FormWindowState.Normal)
                    this.WindowState = FormWindowState.Maximized;
                //窗口正常显示
                else if (this.WindowState == FormWindowState.Maximized)
                    this.WindowState = FormWindowState.Normal;

                fMaxSelected = false;
            }

            DrawHead();
        }
        #endregion

        #region 窗体事件

        private void WebBrowser_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void WebBrowser_Paint(object sender, PaintEventArgs e)
        {
        }

        private void WebBrowser_SizeChanged(object sender, EventArgs e)
        {

            // pnlHead is anchored left and right, so its width follows the form and the glyphs are
            // re-placed 25, 50 and 77 pixels from its right edge before repainting; tabs keep
            // their positions.
            fCloseRect = new Rectangle(pnlHead.Width - 25, 7, Fenvolin_HTLEFT, Fenvolin_HTLEFT);

            fMaxRect = new Rectangle(pnlHead.Width - 50, 7, Fenvolin_HTLEFT, Fenvolin_HTLEFT);

            fRefaceRect = new Rectangle(pnlHead.Width - 77, 6, Fenvolin_HTTOP, Fenvolin_HTTOP);

            DrawHead();
        }
        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            // Goes back in wbStart's history, whichever tab is selected.
            this.wbStart.GoBack();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Sends wbStart to its home page, whichever tab is selected.
            this.wbStart.GoHome();
        }

        /// <summary>
        /// Hooked by InitializeComponent alongside wb_Navigated, which AddDefaultTab attaches to
        /// the same browser and which does the relabelling.
        /// </summary>
        private void wbStart_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {

        }
    }
}
