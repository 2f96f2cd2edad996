/*
 * Hosts a bottom status bar plugin that shows order and cancel messages, scrolling notices, a
 * code-entry box and market and trade connection icons. Initialize registers an adapter and
 * subscribes to its events. The Load handler builds the layout rectangles and starts the adapter.
 * Most handlers then change a rectangle's state and redraw. The main panel and the connection
 * panel are each painted off-screen into a bitmap and then copied to the screen at once. Three
 * one-second timers step four-frame icon animations: the trumpet while a notice waits to be read,
 * and each connection icon while its link is up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using ElteRio.UI;
using KNPlugin;
using Timer = System.Windows.Forms.Timer;
using TorriBex.KnRollingLabel;
using TorriBex.KnUserTextBox;

namespace KNBottomStatus
{
    public class KnBottomStatus : UserControl, KnIPlugin
    {
        public KnBottomStatus()
        {
            InitializeComponent();
        }
        #region "变量定义"

        /// <summary>
        /// Registered in Initialize, started at the end of Load and disposed in UnInitialize; all
        /// cross-plugin events reach this control through it.
        /// </summary>
        private KnBottomStatusAdapter adapter = new KnBottomStatusAdapter();
        /// <summary>
        /// Holds the colors read on every draw and the gaps and widths used for layout. Layout
        /// reads it only in Load and SizeChanged, so a new style moves nothing until the next
        /// resize.
        /// </summary>
        private KnBottomStatusStyle bottomStatusStyle = new KnBottomStatusStyle();
        private KnUserTextBox txtKeyBoard = new KnUserTextBox();
        /// <summary>
        /// Drives the trumpet flashing. It is started when a notice arrives and stopped when the
        /// notice label is clicked.
        /// </summary>
        private Timer time = new Timer();
        /// <summary>
        /// Animates the market icon while connected. Its Tag holds the last reported status as a
        /// bool, and GetToolTipShow reads it.
        /// </summary>
        private Timer marketTimer = new Timer();
        /// <summary>
        /// Animates the trade icon while connected. Its Tag is set the same way as the market
        /// timer's.
        /// </summary>
        private Timer tradeTimer = new Timer();

        private KnRollingLabel noticeLabel = new KnRollingLabel();
        /// <summary>
        /// The three rectangle objects are created together in Load. Until then they are null,
        /// which is why SizeChanged checks one of them first.
        /// </summary>
        private KnNoticeRectangle noticeRectangle;
        private KnConnRectangle connRectangle;
        private KnMessageRectangle messageRectangle;

        /// <summary>
        /// Animation frames filled by ResetConnectImage. A missing skin image becomes a 1x1 blank
        /// bitmap, so none of them is ever null after a reset.
        /// </summary>
        private Image connectImage1;
        private Image connectImage2;
        private Image connectImage3;
        private Image connectImage4;
        private Image disconnectImage;
        private Image trumpetImage1;
        private Image trumpetImage2;
        private Image trumpetImage3;
        private Image trumpetImage4;
        /// <summary>
        /// Frame counters in the range 0..3. Each tick advances its counter modulo 4.
        /// </summary>
        private int twinkleCount = 0;
        private int marketTimerCount = 0;
        private int tradeTimerCount = 0;
        /// <summary>
        /// Last hit-test result from connRectangle, so the tooltip changes only when the pointer
        /// enters a different region. 0 means no region is remembered.
        /// </summary>
        private int lastVerifyMouseResult = 0;

        private System.ComponentModel.IContainer components;
        private Panel pnlConnect;
        private Panel pnlMain;
        private ToolTip toolTip;

        #endregion

        #region "插件的接口实现"

        /// <summary>
        /// 必须实现代理初始化
        /// </summary>
        public void Initialize()
        {
            
            // The adapter is registered before the handlers are attached. Some handlers below use
            // Invoke or InvokeRequired because these events may arrive off the UI thread.
            KnAdapters.RegisterAdapter(adapter);
           
            adapter.OnReceiveOrderMessage += adapter_OnReceiveOrderMessage;
            adapter.OnSetBottomStatusStyle += adapter_OnSetBottomStatusStyle;
            adapter.OnReceiveMarketConnectedStatus+=adapter_OnReceiveMarketConnectedStatus;
            adapter.OnReceiveTradeConnectedStatus+=adapter_OnReceiveTradeConnectedStatus;
            adapter.EventInstitutionalNotice+=adapter_EventInstitutionalNotice;
            adapter.OnReceiveKeyValue+=adapter_OnReceiveKeyValue;
            adapter.OnReciveBackSpace+=adapter_OnReciveBackSpace;
            adapter.OnGetKeyBoardValue+=adapter_OnGetKeyBoardValue;
             adapter.OnGetBottomStatusHeight+=adapter_OnGetBottomStatusHeight;
            adapter.OnReveiceCancelOrderAction+=adapter_OnReveiceCancelOrderAction;
        }

       

        /// <summary>
        /// 必须实现参数传递方法;
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {
        }

        /// <summary>
        /// 必须实现的反初始化
        /// </summary>
        public void UnInitialize()
        {
            // Releases the adapter that Initialize registered.
            adapter.Dispose();
            
        }

        /// <summary>
        /// 必须实现 返回本插件的标识
        /// </summary>
        /// <returns></returns>
        public string GetPluginID()
        {
            return Properties.Resources.pluginId;
        }

        /// <summary>
        /// 必须实现 返回本插件你的Control对象
        /// </summary>
        /// <returns></returns>
        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            // Tells the host to place this control in the bottom slot.
            return KnPluginType.KpBottom;
        }
        #endregion

        /// <summary>
        /// Steps depend on order here. The images must be loaded before the rectangles are built,
        /// because the rectangle constructors take them. The rectangles and label must exist before
        /// adapter.Start, because the adapter's handlers draw into them.
        /// </summary>
        private void KnBottomStatus_Load(object sender, EventArgs e)
        {
            //初始化二个状态图片
            ResetConnectImage();
            ResetTrumpetImage();

            //初始化键盘框
            this.txtKeyBoard.AutoSize = false;
            txtKeyBoard.WaterTextShow = true;
            txtKeyBoard.WaterText = "输入合约代码";
            txtKeyBoard.Size = new Size(140, 23);
            // Puts the box 150 px from the panel's right edge, leaving 10 px beyond its 140 px
            // width. The right anchor keeps that gap on resize.
            txtKeyBoard.Location = new Point(this.pnlMain.Width - 150, 3);
            txtKeyBoard.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            txtKeyBoard.KeyUp += texKeyBoard_KeyUp;
            txtKeyBoard.OnTextValueChanged+=txtKeyBoard_OnTextValueChanged;
            txtKeyBoard.Leave += texKeyBoard_Leave;
            // Turns the IME off so codes are typed as plain characters.
            txtKeyBoard.SetImeMode(ImeMode.Off);
            //以下两行代码，用于处理中间被其他窗体遮挡的窗体进入主进程消息循环的情况
            txtKeyBoard.GotFocus += TxtKeyBoard_GotFocus;
            txtKeyBoard.LostFocus += TxtKeyBoard_LostFocus;
           //初始化滚动区域
            var freeWidth =(this.pnlMain.Width - bottomStatusStyle.BottomLeftGap - bottomStatusStyle.DragHandeleWidth -  txtKeyBoard.Width - 20);
            var noticeWidth = (int) (freeWidth*0.6);
            var messageWidth = freeWidth - noticeWidth;
            // With no room left, both widths drop to 1 so the rectangles never get a zero or
            // negative width.
            if (freeWidth <= 0)
            {
                noticeWidth = 1;
                messageWidth = 1;
            }

            // The trumpet area starts after the gap and handle and is the icon width plus 10. The
            // label starts at the icon width plus 15, which leaves a 5 px space between them.
            noticeRectangle = new KnNoticeRectangle(new Rectangle(bottomStatusStyle.BottomLeftGap + bottomStatusStyle.DragHandeleWidth,2,bottomStatusStyle.NoticeImageWidth + 10, this.Height - 2), this.trumpetImage4);
            this.noticeLabel.Location = new Point(bottomStatusStyle.BottomLeftGap + bottomStatusStyle.DragHandeleWidth + bottomStatusStyle.NoticeImageWidth + 15, 4);
            // The label's width takes up the rest of noticeWidth after the icon area.
            this.noticeLabel.Size = new Size(noticeWidth - bottomStatusStyle.NoticeImageWidth - 15, pnlMain.Height - 4);
            noticeLabel.OnMouseClickEvent+=noticeLabel_OnMouseClickEvent;
            this.pnlMain.Controls.Add(this.noticeLabel);
            //初始连接状态
            this.connRectangle = new KnConnRectangle(new Rectangle(this.pnlConnect.Width - 210, 2, 210, this.pnlConnect.Height - 2),this.disconnectImage,this.connectImage4);

            // The message area starts right at the label's right edge.
            var messageLeft = this.noticeLabel.Location.X + this.noticeLabel.Width;
            this.messageRectangle = new KnMessageRectangle(new Rectangle(messageLeft, 2, messageWidth, pnlMain.Height - 2));

            this.pnlMain.MouseDown += KnBottomStatus_MouseDown;
            this.pnlMain.Controls.Add(this.txtKeyBoard);

            // Draws once at once with short-lived Graphics objects. After this, the Paint handlers
            // redraw.
            using (Graphics graphics = this.pnlMain.CreateGraphics()) Draw(graphics);
            using (Graphics graphics = this.pnlConnect.CreateGraphics()) DrawConnect(graphics);
            adapter.Start();

            // Each timer ticks once a second, so a full four-frame cycle takes four seconds.
            marketTimer.Tick+=(disconnectTimer_Tick);
            marketTimer.Interval = 1000;
            tradeTimer.Tick+=(tradeTimer_Tick);
            tradeTimer.Interval = 1000;
            pnlConnect.MouseMove+=(pnlConnect_MouseMove);
            pnlConnect.MouseLeave+=(pnlConnect_MouseLeave);
            time.Tick+=time_Tick;
            time.Interval = 1000;
            toolTip.AutoPopDelay = 10000;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 500;
            // The tooltip is shown only while the form is active.
            toolTip.ShowAlways = false;

        }

        private void TxtKeyBoard_LostFocus(object sender, EventArgs e)
        {
            // Pairs with TxtKeyBoard_GotFocus: the flag set on focus is cleared here when the box
            // loses it.
            InputManager.SetIsHandleMessage(FindForm(), false);
        }

        private void TxtKeyBoard_GotFocus(object sender, EventArgs e)
        {
            InputManager.SetIsHandleMessage(FindForm(), true);
        }

        /// <summary>
        /// Marks the notice as read. It stops the flashing, puts back the resting trumpet frame,
        /// redraws, then asks the notice adapter to show the content from KnDataCenter.
        /// twinkleCount is not reset, so a later notice resumes from where the flashing stopped.
        /// </summary>
        private void noticeLabel_OnMouseClickEvent(object sender)
        {
            this.Invoke(new Action(() =>
                                       {
                                           time.Stop();
                                       }
                ));
            noticeRectangle.SettrumpetImage(trumpetImage4);
            using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
            KnAdapters.SendMessage(KnAdapter.ADAPTERNOTICECOENTNT, KnOperMessage.SHOWNOTICECOENTNT, KnDataCenter.GetNoticeField());

        }
        #region "设置图标函数"
        /// <summary>
        /// Each key is the frame name followed by the current skin flag, so a skin change picks a
        /// different set. A missing key yields a 1x1 blank bitmap instead of null.
        /// </summary>
        private void ResetTrumpetImage()
        {
            if (KnDataCenter.ImageMap.ContainsKey("trumpet1"+KnDataCenter.IndividualConfig.SkinFlag))
                this.trumpetImage1 = KnDataCenter.ImageMap["trumpet1"+KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.trumpetImage1 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("trumpet2" + KnDataCenter.IndividualConfig.SkinFlag))
                this.trumpetImage2 = KnDataCenter.ImageMap["trumpet2" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.trumpetImage2 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("trumpet3" + KnDataCenter.IndividualConfig.SkinFlag))
                this.trumpetImage3 = KnDataCenter.ImageMap["trumpet3" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.trumpetImage3 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("trumpet4" + KnDataCenter.IndividualConfig.SkinFlag))
                this.trumpetImage4 = KnDataCenter.ImageMap["trumpet4" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.trumpetImage4 = new Bitmap(1, 1);

        }

        /// <summary>
        /// Uses the same key scheme and 1x1 fallback as ResetTrumpetImage, for the four connect
        /// frames and the disconnect image.
        /// </summary>
        private void ResetConnectImage()
        {
            if (KnDataCenter.ImageMap.ContainsKey("connect1" + KnDataCenter.IndividualConfig.SkinFlag))
                this.connectImage1 = KnDataCenter.ImageMap["connect1" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.connectImage1 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("connect2" + KnDataCenter.IndividualConfig.SkinFlag))
                this.connectImage2 = KnDataCenter.ImageMap["connect2" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.connectImage2 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("connect3" + KnDataCenter.IndividualConfig.SkinFlag))
                this.connectImage3 = KnDataCenter.ImageMap["connect3" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.connectImage3 = new Bitmap(1, 1);
            if (KnDataCenter.ImageMap.ContainsKey("connect4" + KnDataCenter.IndividualConfig.SkinFlag))
                this.connectImage4 = KnDataCenter.ImageMap["connect4" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.connectImage4 = new Bitmap(1, 1);

            if (KnDataCenter.ImageMap.ContainsKey("disconnect" + KnDataCenter.IndividualConfig.SkinFlag))
                this.disconnectImage = KnDataCenter.ImageMap["disconnect" + KnDataCenter.IndividualConfig.SkinFlag];
            else
                this.disconnectImage = new Bitmap(1, 1);

        }
        #endregion

        #region "响应事件定义"

        /// <summary>
        /// 拖动状态条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnBottomStatus_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void texKeyBoard_Leave(object sender, EventArgs e)
        {
            // Closes the lookup popup whenever the box loses focus.
            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDCLOSE);
        }

        private void txtKeyBoard_OnTextValueChanged(object sender, EventArgs e)
        {
            Point textBottom;
            string selectedTab;
            // Only letters and digits drive the lookup popup. Any other text empties the box,
            // which raises this handler again with empty text.
            if (KnFuncHelp.isLegalNumber(txtKeyBoard.ShowText))
            {
                if (txtKeyBoard.ShowText != string.Empty)
                {
                    // Builds the popup anchor in screen coordinates. X comes from the box, which
                    // works because pnlMain sits at this control's origin. Y is the bottom edge of
                    // the whole status bar.
                    textBottom = this.PointToScreen(txtKeyBoard.Location);
                    textBottom.Y = this.PointToScreen(Point.Empty).Y + this.Height;
                    // The selected tab is read from the tab adapter and sent along with the text.
                    selectedTab = ElteRio.KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();
                    // Positions the popup first, then sends it the text to look up.
                    KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARD, textBottom);
                    KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDVALUE, txtKeyBoard.ShowText, selectedTab);
                }
                else
                    KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDCLOSE);
                // Moves the caret to the end and takes focus. IsFouse = true makes the
                // key-forwarding handlers stop injecting characters.
                txtKeyBoard.SetSelect(txtKeyBoard.ShowText.Length, 0);
                this.txtKeyBoard.Focus();
                txtKeyBoard.IsFouse = true;
            }
            else
            {
                txtKeyBoard.ShowText = string.Empty;
            }
        }

        private void texKeyBoard_KeyUp(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// 行情连接状态
        /// </summary>

        private void adapter_OnReceiveMarketConnectedStatus(bool connectStatus)
        {
           

            if (connectStatus)
            {
                Invoke(new Action(() =>
                                      {
                                          marketTimer.Start();
                                      }));
                marketTimer.Tag = true;
            }
            else
            {
                marketTimer.Stop();
                marketTimer.Tag = false;
                connRectangle.SetMarketImage(this.disconnectImage);
                if (pnlConnect.IsHandleCreated)
                {
                    using (Graphics graphics = pnlConnect.CreateGraphics()) InvokeDrawConnect(graphics);
                }
            }
        }

        /// <summary>
        /// Steps the market icon through connectImage1..4. For example, a count of 3 shows
        /// connectImage4, and the count then wraps to 0. The default branch cannot be reached while
        /// the counter stays in 0..3.
        /// </summary>
        private void disconnectTimer_Tick(object sender, EventArgs e)
        {
            Image marketconnectImage=null;
            switch (marketTimerCount)
            {
                case 0:
                    marketconnectImage = this.connectImage1;
                    break;
                case 1:
                    marketconnectImage = this.connectImage2;
                    break;
                case 2:
                    marketconnectImage = this.connectImage3;
                    break;
                case 3:
                    marketconnectImage = this.connectImage4;
                    break;
                default:
                    marketconnectImage = this.connectImage1;
                    break;
            }
            connRectangle.SetMarketImage(marketconnectImage);
            if (pnlConnect.IsHandleCreated)
            {
                using (Graphics graphics = pnlConnect.CreateGraphics()) DrawConnect(graphics);
            }
            marketTimerCount = (marketTimerCount + 1)%4;
            
        }
        /// <summary>
        /// 交易连接状态
        /// </summary>
        /// <param name="connectStatus"></param>
        private void adapter_OnReceiveTradeConnectedStatus(bool connectStatus)
        {
            // A connected report starts the animation only when at least one account is connected
            // and the first login key is non-empty. Otherwise it returns without changing Tag or
            // the icon.
            if (connectStatus)
            {
                //没有账户登录，取消定时器
                if (KnDataCenter.AccountConnectStatus.Count == 0||KnDataCenter.GetFirstTradeLoginInfoKey()==string.Empty)
                {
                    return;
                }
                Invoke(new Action(() =>
                           {
                               tradeTimer.Start();
                           }));
                tradeTimer.Tag = true;
            }
            else
            {
                tradeTimer.Stop();
                tradeTimer.Tag = false;
                connRectangle.SetTradeImage(disconnectImage);
                using (Graphics graphics = pnlConnect.CreateGraphics()) InvokeDrawConnect(graphics);
            }
        }

        /// <summary>
        /// Same four-frame cycle as the market tick, but with its own counter, so the two icons can
        /// be out of step.
        /// </summary>
        private void tradeTimer_Tick(object sender, EventArgs e)
        {
            Image tradeconnectImage = null;
            switch (tradeTimerCount)
            {
                case 0:
                    tradeconnectImage = this.connectImage1;
                    break;
                case 1:
                    tradeconnectImage = this.connectImage2;
                    break;
                case 2:
                    tradeconnectImage = this.connectImage3;
                    break;
                case 3:
                    tradeconnectImage = this.connectImage4;
                    break;
                default:
                    tradeconnectImage = this.connectImage1;
                    break;
            }
            connRectangle.SetTradeImage(tradeconnectImage);
            if (pnlConnect.IsHandleCreated)
            {
                using (Graphics graphics = pnlConnect.CreateGraphics()) DrawConnect(graphics);
            }
            tradeTimerCount = (tradeTimerCount + 1)%4;
        }
        
        /// <summary>
        /// 设置状态条的样式
        /// </summary>
        /// <param name="style"></param>
        private void adapter_OnSetBottomStatusStyle(KnBottomStatusStyle style)
        {
            bottomStatusStyle = style;
            this.BackColor = style.BottomStatusBackColor;
            pnlMain.BackColor = style.BottomStatusBackColor;
            pnlConnect.BackColor = style.BottomStatusBackColor;
            txtKeyBoard.SetTextBoxStyle(style.KnUserTextBoxStyle);
            noticeLabel.SetStyle(style.KnRollingLabelStyle);
            ResetConnectImage();
            ResetTrumpetImage();
            if (this.IsHandleCreated)
            {
                using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
                using (Graphics graphics = pnlConnect.CreateGraphics()) InvokeDrawConnect(graphics);
            }
        }

        /// <summary>
        /// Stores the order in the message area and redraws the main panel.
        /// </summary>
        private void adapter_OnReceiveOrderMessage(KNTOrderField order)
        {   messageRectangle.SetOrder(order);
            using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
        }
        private void adapter_OnReveiceCancelOrderAction(KNTCancelOrderRespField data, KNTRspInfoField rspInfo, int requestID)
        {
            // Cancel responses show only the error message text from the response info.
            messageRectangle.SetMessage(rspInfo.ErrorMsg);
            using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
        }

        int adapter_OnGetBottomStatusHeight()
        {
            // Lets other plugins read this control's height through the adapter.
            return this.Height;
        }

        string adapter_OnGetKeyBoardValue()
        {
            return txtKeyBoard.ShowText ;
        }

        /// <summary>
        /// Handles a backspace typed elsewhere. When the box already has focus it handles its own
        /// keys, so nothing is done. Otherwise the last character is removed (skipped if the text
        /// is empty), the caret goes to the end and focus moves to the box.
        /// </summary>
        void adapter_OnReciveBackSpace()
        {
            if (txtKeyBoard.IsFouse)
                return;
            if (txtKeyBoard.ShowText != string.Empty)
                txtKeyBoard.ShowText = txtKeyBoard.ShowText.Substring(0, txtKeyBoard.ShowText.Length - 1);
            txtKeyBoard.SetSelect(txtKeyBoard.ShowText.Length, 0);
            this.txtKeyBoard.Focus();
            txtKeyBoard.IsFouse = true;
        }

        void adapter_OnReceiveKeyValue(Keys key)
        {
            // Enter clears the box and clears IsFouse, so the next key typed elsewhere is
            // forwarded here again.
            if (key == Keys.Enter)
            {
                txtKeyBoard.ShowText = string.Empty;
                txtKeyBoard.IsFouse = false;
                return;
            }
            if (!txtKeyBoard.IsFouse)
            {
                // The key's character is lower-cased and appended: Keys.A becomes "a", Keys.D2 and
                // Keys.NumPad2 become "2". Focus then moves to the box so further typing goes there
                // directly.
                txtKeyBoard.ShowText += key.ToString().Substring(key.ToString().Length - 1).ToLower();
                this.txtKeyBoard.Focus();
                txtKeyBoard.IsFouse = true;
                txtKeyBoard.SetSelect(txtKeyBoard.ShowText.Length, 0);
            }

        }

        /// <summary>
        /// Starts the trumpet flashing and shows the notice text on one line.
        /// </summary>
        void adapter_EventInstitutionalNotice(KNTNoticeField data, bool isHistory)
        {
            Invoke(new Action(() =>
            {
                time.Start();
            }));
            var cnt = data.noticeCentent;
            // "\r\n" is replaced first so a Windows line break becomes one space, not two. For
            // example, "a\r\nb\n\nc" becomes "a b c". Tabs become four spaces. Each & is doubled,
            // the WinForms escape for a literal ampersand.
            var formattedNotice = cnt.Replace("\r\n", " ").Replace("\n\n", " ").Replace("\n", " ").Replace("\r", " ").Replace("\t", "    ").Replace("&","&&");
            ShowNotice(formattedNotice, isHistory);
        }

        /// <summary>
        /// The order is trumpetImage4, then 1, 2 and 3. So frame 0 is the same resting image that a
        /// label click puts back.
        /// </summary>
        private void time_Tick(object sender, EventArgs e)
        {
            Image tempImage = null;
            switch (twinkleCount)
            {
                case 0:
                    tempImage = trumpetImage4;
                    break;
                case 1:
                    tempImage = trumpetImage1;
                    break;
                case 2:
                    tempImage = trumpetImage2;
                    break;
                case 3:
                    tempImage = trumpetImage3;
                    break;
                default:
                    tempImage = trumpetImage4;
                    break;
            }
            noticeRectangle.SettrumpetImage(tempImage);
            if (pnlMain.IsHandleCreated)
            {
                using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
            }
            twinkleCount = (twinkleCount + 1) % 4;
        }
        /// <summary>
        /// 重设坐标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnBottomStatus_SizeChanged(object sender, EventArgs e)
        {
            // Same split as in Load. Here the available width is this.Width minus the docked
            // connection panel, which equals the main panel's width.
            var freeWidth = this.Width -this.pnlConnect.Width -bottomStatusStyle.BottomLeftGap  -bottomStatusStyle.DragHandeleWidth - txtKeyBoard.Width-20;
            var noticeWidth = (int)(freeWidth * 0.6);
            var messageWidth = freeWidth - noticeWidth;
            if (freeWidth <= 0)
            {
                noticeWidth = 1;
                messageWidth = 1;
            }
            // Skips layout for resizes that happen before Load has built the rectangles. All three
            // rectangles are created together, so checking one covers the rest.
            if (noticeRectangle != null)
            {
              
                noticeRectangle.SetRectangle(new Rectangle(bottomStatusStyle.BottomLeftGap + bottomStatusStyle.DragHandeleWidth, 2, bottomStatusStyle.NoticeImageWidth + 10, this.Height - 2));
                this.noticeLabel.Location = new Point(bottomStatusStyle.BottomLeftGap + bottomStatusStyle.DragHandeleWidth + bottomStatusStyle.NoticeImageWidth + 15, 4);
                this.noticeLabel.Size = new Size(noticeWidth - bottomStatusStyle.NoticeImageWidth - 15, this.Height - 4);
                noticeLabel.RefreshHeight();
                // Keeps the connection icons in the rightmost 210 px of the connection panel.
                connRectangle.SetRectangle(new Rectangle(pnlConnect.Width - 210, 2, 210, this.Height - 1));

                var messageLeft = this.noticeLabel.Location.X + this.noticeLabel.Width;
                messageRectangle.SetRectangle(new Rectangle(messageLeft, 2, messageWidth, this.Height - 2));
                using (Graphics graphics = pnlMain.CreateGraphics()) InvokeDraw(graphics);
                using (Graphics graphics = pnlConnect.CreateGraphics()) InvokeDrawConnect(graphics);
            }
        }

       
        #endregion

        #region "代码函数定义"
        /// <summary>
        /// Marshals drawing to the UI thread when called from another thread. The caller's Graphics
        /// is passed to the UI thread and used there.
        /// </summary>
        private void InvokeDraw(Graphics g)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() => { Draw(g); }));
                return;
            }
            Draw(g);
        }
        /// <summary>
        /// Renders into an off-screen bitmap and copies it to the target in one DrawImage call, so
        /// the pieces never appear half drawn. Background colors are reapplied on every call from
        /// the current style.
        /// </summary>
        private void Draw(Graphics graphics)
        {
            if (!this.IsHandleCreated)
                return;
            this.BackColor = bottomStatusStyle.BottomStatusBackColor;
            pnlMain.BackColor = bottomStatusStyle.BottomStatusBackColor;
            pnlConnect.BackColor = bottomStatusStyle.BottomStatusBackColor;
            // A zero-sized panel is skipped, since a Bitmap cannot be created with a zero
            // dimension.
            if (pnlMain.Width == 0 || pnlMain.Height == 0)
                return;
            Bitmap bitMap = new Bitmap(pnlMain.Width, pnlMain.Height);
            Graphics g = Graphics.FromImage(bitMap);
            g.Clear(this.BackColor);
            // Centers a 15 px tall handle vertically. For example, a 79 px panel gives y = (79 -
            // 15) / 2 = 32.
            KNDrawLibrary.DrawDragHandle(g, bottomStatusStyle.DragHandleForeColor, bottomStatusStyle.BottomLeftGap, (pnlMain.Height - 15) / 2, 2, 6);
            // Draws the separator line along the top edge.
            using (Pen pen = new Pen(bottomStatusStyle.BottomSliptLineColor)) g.DrawLine(pen, 0, 0, pnlMain.Width, 0);

            noticeRectangle.Draw(g, bottomStatusStyle);
            messageRectangle.Draw(g, bottomStatusStyle);

            graphics.DrawImage(bitMap, 0, 0);
            g.Dispose();
            bitMap.Dispose();
        }
        private void InvokeDrawConnect(Graphics g)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() => { DrawConnect(g); }));
                return;
            }
            DrawConnect(g);
        }
        /// <summary>
        /// Sets the text and the read state together on the UI thread.
        /// </summary>
        private void ShowNotice( string notice, bool isHistory)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(() =>
                                      {
                                          noticeLabel.Text = notice;
                                          noticeLabel.SetReading(isHistory);
                                      }));
                return;
            }
            noticeLabel.Text = notice;
            noticeLabel.SetReading(isHistory);
        }
        /// <summary>
        /// Uses the same off-screen scheme as Draw, with a top separator line. Unlike Draw, the
        /// bitmap is not cleared to the back color before the icons are drawn.
        /// </summary>
        private void DrawConnect(Graphics graphics)
        {
            if (!this.IsHandleCreated)
                return;
            if (pnlConnect.Width == 0 || pnlConnect.Height == 0)
                return;
            Bitmap bitMap = new Bitmap(pnlConnect.Width, pnlConnect.Height);
            Graphics g = Graphics.FromImage(bitMap);

            using (Pen pen = new Pen(bottomStatusStyle.BottomSliptLineColor)) g.DrawLine(pen, 0, 0, pnlConnect.Width, 0);

            connRectangle.Draw(g, bottomStatusStyle);

            graphics.DrawImage(bitMap, 0, 0);
            g.Dispose();
            bitMap.Dispose();
        }
        
        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            // Each paint runs a full off-screen redraw through the same path the handlers use.
            InvokeDraw(e.Graphics);
        }

        private void pnlConnect_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawConnect(e.Graphics);
        }

        /// <summary>
        /// Hit-tests the pointer against the connection icons and acts only when the region
        /// changes. The market region shows its tooltip text, while the trade region and empty
        /// space hide it.
        /// </summary>
        private void pnlConnect_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsHandleCreated)
                return;
            if (pnlConnect.Width == 0 || pnlConnect.Height == 0)
                return;
            int result = connRectangle.VerifyMousePosition(e.Location);
            
            if (result == lastVerifyMouseResult)
                return;
            lastVerifyMouseResult = result;
            if (result == (int) MouseVerify.TradeRectangle)
                toolTip.Hide(pnlConnect);
            else if (result == (int) MouseVerify.MarketRectangle)
                toolTip.Show(GetToolTipShow(result), pnlConnect);
            else
                toolTip.Hide(pnlConnect);
        }

        private void pnlConnect_MouseLeave(object sender, EventArgs e)
        {
            // Resetting to 0 makes the next move into a region count as a change, so the tooltip
            // shows again.
            lastVerifyMouseResult = 0;
            toolTip.Hide(pnlConnect);
        }

        /// <summary>
        /// Over the market region, it returns the server name plus a space when Tag is true.
        /// Otherwise, including before any status has arrived and Tag is still null, it returns a
        /// fixed disconnected message. The trade region gets an empty string.
        /// </summary>
        private string GetToolTipShow(int result)
        {
            string toolShow = string.Empty;
            if (result == (int) MouseVerify.MarketRectangle)
            {
                toolShow = marketTimer.Tag is bool && (bool) marketTimer.Tag
                               ? KnDataCenter.MarketServerName + " "
                               : "行情已断连";
            }
            else if (result == (int)MouseVerify.TradeRectangle)
            {
                toolShow = string.Empty;
            }
            return toolShow;
        }

        #endregion

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlConnect is docked right at 240 px and pnlMain fills the rest. pnlMain is added first,
        /// and WinForms docks controls in reverse order of addition, so the right panel takes its
        /// width before the fill panel. The Load and SizeChanged handlers are also attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlConnect = new Panel();
            this.pnlMain = new Panel();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // pnlConnect
            // 
            this.pnlConnect.Dock = DockStyle.Right;
            this.pnlConnect.Location = new Point(865, 0);
            this.pnlConnect.Name = "pnlConnect";
            this.pnlConnect.Size = new Size(240, 79);
            this.pnlConnect.TabIndex = 0;
            this.pnlConnect.Paint += new PaintEventHandler(this.pnlConnect_Paint);
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(865, 79);
            this.pnlMain.TabIndex = 1;
            this.pnlMain.Paint += new PaintEventHandler(this.pnlMain_Paint);
            // 
            // KnBottomStatus
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Black;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlConnect);
            this.Name = "KnBottomStatus";
            this.Size = new Size(1105, 79);
            this.Tag = "KnBottom";
            this.Load += new EventHandler(this.KnBottomStatus_Load);
            this.SizeChanged += new EventHandler(this.KnBottomStatus_SizeChanged);
            this.ResumeLayout(false);
        }

    }
}
