/*
 * Shows a market-depth panel whose drawing runs on a background thread. Adapter callbacks and
 * resize, paint and mouse events on the UI thread only append typed items to a shared, locked
 * buffer list. ExecAction drains that list in order, hands each item to the DrateBexFactory, and
 * when any item asks for a redraw it gets one Bitmap from the factory and paints it through
 * Invoke. Initialize must run first: it starts the render thread, subscribes to the adapter and
 * queues the factory setup item. CreateInstance finds the instrument or returns null, and
 * WindowModeInitialize then enables the menu and sends the instrument to the adapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using ElteRio;
using ElteRio.Entity;
using ElteRio.MarketAdapter;
using ElteRio.UI;
using KNPlugin;
using TorriBex.KnInstrumentsSelector;
using KNMultiWindow;
using DorriVik.BravaTor;

namespace DrateBex
{
    /// <summary>
    /// Registers the panel with the window host under the title "盘口" as a Handicap window (a chart-like pane
    /// that links to the chart instrument).
    /// </summary>
    [KNWindowDescription("盘口"
        , AdapterType = KnAdapter.ADAPTERHANDICAP
        , WindowType = KNWindowType.Handicap
        , Icon = "addhandicap"
        , IconHover = "addhandicap_m")]
    public class DrateBexMap : UserControl, KNMultiWindow.IKNWindow, KnIPlugin
    { 
        #region IKNWindow 成员
        /// <summary>
        /// Always the same fixed text as the title in KNWindowDescription.
        /// </summary>
        public string Title
        {
            get { return "盘口"; }
        }

        /// <summary>
        /// Raised at the end of DrateBexMap_Load, after the adapter has been started.
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Raised on every mouse down, after the click has been queued for the render thread.
        /// </summary>
        public event EventHandler Actived;

        public event EventHandler Hovered;

        /// <summary>
        /// 窗口停止当前窗口活动
        /// </summary>
        public event EventHandler Leaved;

        /// <summary>
        /// Leaved is raised before base.OnMouseLeave, so its subscribers run before the ordinary
        /// MouseLeave handlers.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (Leaved != null)
            {
                Leaved(this, EventArgs.Empty);
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (Hovered != null)
            {
                Hovered(this, EventArgs.Empty);
            }
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Stays null until WindowModeInitialize assigns contextMenuStrip1.
        /// </summary>
        public ContextMenuStrip MyContextMenuStrip
        {
            get;
            private set;
        }

        public bool Removable
        {
            get { return true; }
        }

        /// <summary>
        /// Set to true only by WindowModeInitialize on the UI thread, and read by the render thread
        /// on each Draw call.
        /// </summary>
        private bool windowModeInitialized;
        public event System.EventHandler WindowModeInitialized;

        /// <summary>
        /// Always holds an "InstrumentId" key, because the constructor seeds it. It is rewritten
        /// whenever an instrument is chosen or resolved.
        /// </summary>
        public Dictionary<string, object> Parameters
        {
            get;
            private set;
        }


        /// <summary>
        /// Instrument id for this panel, set by CreateInstance or SelectInstument.
        /// WindowModeInitialize refuses to run while it is empty.
        /// </summary>
        private string instrument;

        private KnFormStyle KnDefaultSkin;

        /// <summary>
        /// Incremented each time an instrument is written into Parameters. Nothing in this class
        /// reads or resets it.
        /// </summary>
        public int NeedSaveCount
        {
            get;
            set;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public DrateBexMap()
        {
            InitializeComponent();
            Parameters = new Dictionary<string, object>();
            // The key is seeded with null so that CreateInstance's ContainsKey check passes even
            // with no saved parameters. A null value then leads it to the active market grid
            // lookup.
            Parameters.Add("InstrumentId", null);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // The thread starts before the adapter handlers are attached. ExecAction idles until
            // the window handle exists, so items queued early simply wait in the buffer.
            KnAdapters.RegisterAdapter(this.adapter, this);
            renderThread = new System.Threading.Thread(new System.Threading.ThreadStart(ExecAction));
            // As a background thread, the render loop does not keep the process alive when the UI
            // closes.
            renderThread.IsBackground = true;
            renderThread.Start();

            //注册行情改变事件
            adapter.OnReceiveInstrumentChange += new DrateBexAdapter.ReceiveInstrumentChange(adapter_OnReceiveInstrumentChange);
            //注册分笔成交事件
            adapter.OnReceiveTickMarket += new DrateBexAdapter.ReceiveTickMarket(adapter_OnReceiveTickMarket);
            //注册成交明细事件
            adapter.OnReceiveTradeDetail += new DrateBexAdapter.ReceiveTradeDetail(adapter_OnReceiveTradeDetail);

            adapter.OnReceiveDepthMarket += new DrateBexAdapter.ReceiveDepthMarket(adapter_OnReceiveDepthMarket);
            adapter.OnReceiveStartLevels += new DrateBexAdapter.ReceiveStartLevels(adapter_OnReceiveStartLevels);
            adapter.OnSetStyle += new DrateBexAdapter.SetStyle(adapter_OnSetStyle);
            // A connection callback becomes a Connected item; the render loop then calls
            // handicapFactory.Connected and redraws.
            adapter.OnReciveConnected +=new DrateBexAdapter.ReciveDisconnected(adapter_OnReciveConnected);
            // The Initialize item is queued last, but the loop works through items in order, so the
            // factory is built before any data item that lands after it.
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<bool>() { type = DrateBexBufferEnum.Initialize,data1 = true});
            }
        }

        /// <summary>
        /// The handler runs on the adapter's thread, so it only queues an item; the factory is
        /// touched solely by the render loop.
        /// </summary>
        void adapter_OnReciveConnected()
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<bool>() { type = DrateBexBufferEnum.Connected, data1 = true });
            }
        }

        /// <summary>
        /// Called by the adapter and also directly by WindowModeInitialize. The context menu
        /// renderer is updated at once on the calling thread, while the factory's style change
        /// waits for the render thread.
        /// </summary>
        void adapter_OnSetStyle(DrateBexfactorStyle style)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<DrateBexfactorStyle>() { type = DrateBexBufferEnum.SetStyle, data1 = style });
            }
            // The style is also kept here for the Initialize step, which applies this.style when it runs
            // later on the render thread.
            this.style = style;

            // The menu renderer takes its tool strip type from the same style, so the context menu
            // follows the panel style.
            renderer.SetToolStripType(style.toolStripStyle);
            contextMenuStrip1.Renderer = renderer;
        }

        /// <summary>
        /// useLevels reaches handicapFactory.SetLevels on the render thread, followed by a redraw.
        /// </summary>
        void adapter_OnReceiveStartLevels(bool useLevels)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<bool>()
                {
                    type = DrateBexBufferEnum.LevelsChange,
                    data1 = useLevels
                });
            }
        }

        /// <summary>
        /// 注册参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {
        }

        /// <summary>
        /// 释放插件
        /// </summary>
        public void UnInitialize()
        {
            // CreateInstance calls this when no instrument can be found, which releases the
            // adapter and render thread that Initialize started.
            adapter.Dispose();
            if (renderThread != null)
            {
                renderThread.Abort();
            }
        }

        /// <summary>
        /// 获取插件ID
        /// </summary>
        /// <returns></returns>
        public string GetPluginID()
        {
            return "DrateBex";
        }

        /// <summary>
        /// 获取窗口控件
        /// </summary>
        /// <returns></returns>
        public object GetControl()
        {
            return this;
        }

        /// <summary>
        /// 获取类型
        /// </summary>
        /// <returns></returns>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnMarketGrid;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// This runs on the UI thread and sets the factory rectangle directly instead of through
        /// the buffer. The adapter is started only here, so market callbacks begin after the panel
        /// has loaded.
        /// </summary>
        private void DrateBexMap_Load(object sender, EventArgs e)
        {
            // 更改Rectangle
            handicapFactory.SetRectangle(new Rectangle(0, 0, Width, Height));

            this.adapter.Start();

            if (Loaded != null)
            {
                Loaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A depth-only update. InstrumentChange also sends its depth data to the same factory
        /// method, DepthMarket.
        /// </summary>
        private void adapter_OnReceiveDepthMarket(KNMarketDepthField data)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<KNMarketDepthField>() { type = DrateBexBufferEnum.Levels, data1 = data});
            }
        }

        

        /// <summary>
        /// The instrument, its latest snapshot and its depth travel in one item, so the render loop
        /// applies all three in the same pass.
        /// </summary>
        private void adapter_OnReceiveInstrumentChange(KNInstrumentField instrument, KNDtSrvMarketDataField market, KNMarketDepthField depthMarket)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<KNInstrumentField, KNDtSrvMarketDataField, KNMarketDepthField>()
                { type = DrateBexBufferEnum.InstrumentChange, data1 = instrument, data2 = market, data3 = depthMarket});
            }
        }

        /// <summary>
        /// The volume is carried next to the tick and passed with it to UpdateMarket.
        /// </summary>
        private void adapter_OnReceiveTickMarket(KNDtSrvMarketDataField data, int volume)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<KNDtSrvMarketDataField, int>()
                {
                    type = DrateBexBufferEnum.TickMarket,
                    data1 = data,
                    data2 = volume
                });
            }
        }

        private void adapter_OnReceiveTradeDetail(KNDtSrvRtnTradeDetailField data)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<KNDtSrvRtnTradeDetailField>()
                {
                    type = DrateBexBufferEnum.TreadDetail,
                    data1 = data
                });
            }
        }

        private void DrateBexMap_SizeChanged(object sender, EventArgs e)
        {
            // A zero-sized control, such as a collapsed window, queues nothing. Otherwise the
            // whole ClientRectangle is sent to the factory.
            if (Width == 0 || Height == 0) return;

            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<Rectangle>()
                {
                    type = DrateBexBufferEnum.SizeChanged,
                    data1 = ClientRectangle
                });
            }
        }

        /// <summary>
        /// data3 encodes the button as 0 for left and 1 for any other button, and data2 holds the
        /// click count. The render loop reads only the location in data1.
        /// </summary>
        private void DrateBexMap_MouseDown(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<Point, int, int>()
                {
                     type = DrateBexBufferEnum.MouseDown,
                     data1 = e.Location,
                     data2 = e.Clicks,
                     data3 = e.Button == MouseButtons.Left ? 0 : 1
                });
            }

            if (Actived != null)
            {
                Actived(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every move queues its own item; the render loop picks the cursor and redraws for each
        /// one.
        /// </summary>
        private void DrateBexMap_MouseMove(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<Point>()
                {
                    type = DrateBexBufferEnum.MouseMove,
                    data1 = e.Location
                });
            }
        }

        /// <summary>
        /// Runs forever on renderThread, with a 1 ms sleep each pass. Under the lock it copies and
        /// clears the buffer, so producers wait only for the copy. The items are then handled in
        /// arrival order outside the lock, and at most one bitmap is drawn per pass.
        /// </summary>
        public void ExecAction()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(1);

                // Invoke and CreateGraphics need a window handle, so nothing is drained until one
                // exists.
                if (!this.IsHandleCreated) continue;

                // 取出缓存中内容
                DrateBexBufferParent[] bufferArray = null;
                // Count is read without the lock as a cheap emptiness check; the copy itself is
                // made under the lock.
                if (buffer.Count == 0) continue;
                lock (buffer)
                {
                    bufferArray = new DrateBexBufferParent[buffer.Count];
                    buffer.CopyTo(bufferArray);
                    buffer.Clear();
                }

                // 在这里进行行情处理
                Boolean draw = false;
                foreach (DrateBexBufferParent item in bufferArray)
                {
                    if (item.type == DrateBexBufferEnum.Initialize)
                    {
                        // The factory is built before its style and all of its label texts are
                        // applied. The style is this.style, the latest one adapter_OnSetStyle
                        // stored.
                        handicapFactory.CreateFactory();

                        handicapFactory.SetStyle(this.style);

                        handicapFactory.SetButtonText("一档行情",
                            "五档行情",
                            "十档行情");

                        handicapFactory.SetHandicapText("最新", "涨跌", "幅度", "总手", "现手", "涨停",
                            "持仓", "结算", "昨结", "昨收", "开盘", "最高", "最低", "跌停");

                        handicapFactory.SetDetailText("时间", "价格", "现手");

                        handicapFactory.SetLevelsText("买", "卖");
                    }
                    else if (item.type == DrateBexBufferEnum.InstrumentChange)
                    {
                        // The last market is set before the instrument id, and the depth is
                        // applied after both.
                        handicapFactory.SetLastMarket(item.GetData2<KNDtSrvMarketDataField>());
                        handicapFactory.SetInstrumentID(item.GetData1<KNInstrumentField>());
                        handicapFactory.DepthMarket(item.GetData3<KNMarketDepthField>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.TickMarket)
                    {
                        handicapFactory.UpdateMarket(item.GetData1<KNDtSrvMarketDataField>()
                            , item.GetData2<int>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.TreadDetail)
                    {
                        handicapFactory.AddTradeDetail(item.GetData1<KNDtSrvRtnTradeDetailField>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.SizeChanged)
                    {
                        handicapFactory.SizeChange(item.GetData1<Rectangle>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.MouseDown)
                    {
                        // Only the location is forwarded; the click count and button code in the
                        // item are not used here.
                        handicapFactory.MouseDown(item.GetData1<Point>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.MouseMove)
                    {
                        // The cursor is chosen on the render thread and applied through Invoke
                        // like the drawing.
                        Cursor cursor = handicapFactory.MouseMove(item.GetData1<Point>()) ? Cursors.Hand : Cursors.Default;
                        this.Invoke(new Action(() => { this.Cursor = cursor; }));

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.Levels)
                    {
                        handicapFactory.DepthMarket(item.GetData1<KNMarketDepthField>());

                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.Paint)
                    {
                        // A Paint item carries no data; it only forces the redraw at the end of
                        // the pass.
                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.LevelsChange)
                    {
                        handicapFactory.SetLevels(item.GetData1<bool>());
                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.SetStyle)
                    {
                        // A new style resets all label texts too, the same set Initialize uses.
                        handicapFactory.SetStyle(item.GetData1<DrateBexfactorStyle>());
                        handicapFactory.SetButtonText("一档行情",
                           "五档行情",
                           "十档行情");

                        handicapFactory.SetHandicapText("最新", "涨跌", "幅度", "总手", "现手", "涨停",
                            "持仓", "结算", "昨结", "昨收", "开盘", "最高", "最低", "跌停");

                        handicapFactory.SetDetailText("时间", "价格", "现手");

                        handicapFactory.SetLevelsText("买", "卖");
                        draw = true;
                    }
                    else if (item.type == DrateBexBufferEnum.Connected)
                    {
                        // The factory is told the connection is up, then the panel is redrawn.
                        handicapFactory.Connected();
                        draw = true;
                    }
                }

                // Only Initialize and an empty pass give no draw; every other item asks for one.
                if (!draw) continue;

                // One bitmap per pass, however many items arrived. For example, 50 ticks drained
                // together lead to a single Draw call and one screen update.
                Bitmap bitmap = handicapFactory.Draw(windowModeInitialized);

                // 绘制Buffer
                this.Invoke(new Action(() =>
                {
                    // The bitmap is painted at the control's origin on the UI thread with a
                    // temporary Graphics, which is disposed after each paint.
                    Graphics graphics = this.CreateGraphics();

                    graphics.DrawImage(bitmap, 0, 0);

                    graphics.Dispose();
                }));
            }
        }

        /// <summary>
        /// A repaint from Windows only queues a Paint item; the screen updates on the next render
        /// pass.
        /// </summary>
        private void DrateBexMap_Paint(object sender, PaintEventArgs e)
        {
            lock (buffer)
            {
                buffer.Add(new DrateBexBuffer<bool>()
                {
                    type = DrateBexBufferEnum.Paint,
                    data1 = true
                });
            }
        }

        /// <summary>
        /// Caps the panel width at 260 pixels and keeps the base maximum height.
        /// </summary>
        protected override Size DefaultMaximumSize
        {
            get
            {
                Size defSize = base.DefaultMaximumSize;
                defSize.Width = 260;
                return defSize;
            }
        }
        #endregion

        /// <summary>
        /// Throws when no instrument is set, so CreateInstance must have resolved one first. The
        /// method shows the instrument menu and sets the flag passed to Draw. It then applies the
        /// result of the skin's handicap style Copy() through adapter_OnSetStyle, sends
        /// CUTINSTRUMENT and records the instrument.
        /// </summary>
        public void WindowModeInitialize()
        {
            if (string.IsNullOrEmpty(instrument))
                throw new InvalidOperationException("在调用WindowModeInitialize之前，必须确保合约有效");
            menuItemSelectInstrument.Visible = true;
            menuItemSelectInstrument.Text = "选择合约";
            this.windowModeInitialized = true;

            this.ContextMenuStrip = this.contextMenuStrip1;
            this.MyContextMenuStrip = this.contextMenuStrip1;
            // Going through adapter_OnSetStyle updates the menu renderer, queues the factory's
            // SetStyle and stores this.style in one call.
            adapter_OnSetStyle(KnDataCenter.KnFormSkin.handicapStyle.Copy());

            if (!string.IsNullOrEmpty(instrument))
            {
                adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, instrument);
                this.Parameters["InstrumentId"] = instrument;
                NeedSaveCount++;
            }

            if (WindowModeInitialized != null)
                WindowModeInitialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// On OK, instrument takes the dialog value even if it is empty, but Parameters and
        /// NeedSaveCount change only for a non-empty value. The menu passes true to switch the
        /// adapter at once. CreateInstance passes false, and the switch is sent later by
        /// WindowModeInitialize.
        /// </summary>
        void SelectInstument(bool sendMessage)
        {
            OneInstrumentsDialog selectInstrument = new OneInstrumentsDialog();
            selectInstrument.SetStyle(KnDataCenter.KnFormSkin.oneInstrumentStyle);
            if (selectInstrument.ShowDialog() == DialogResult.OK)
            {
                instrument = selectInstrument.dicSelectItem.value;
                if (!string.IsNullOrEmpty(instrument))
                {
                    if (sendMessage)
                    {
                        adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, instrument);
                    }
                    Parameters["InstrumentId"] = instrument;
                    NeedSaveCount++;
                }
            }
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one. CreateInstance applies each saved
        /// parameter through this method.
        /// </summary>
        public void SetParameter(KeyValuePair<string, object> parameter)
        {
            Parameters[parameter.Key] = parameter.Value;
        }

        /// <summary>
        /// Used by the render loop, and also directly by DrateBexMap_Load for SetRectangle.
        /// </summary>
        private DrateBexFactory handicapFactory = new DrateBexFactory();

        private DrateBexAdapter adapter = new DrateBexAdapter();

        /// <summary>
        /// 数据缓冲
        /// </summary>
        private List<DrateBexBufferParent> buffer = new List<DrateBexBufferParent>();

        /// <summary>
        /// 渲染缓冲Action
        /// </summary>
        private System.Threading.Thread renderThread = null;

        /// <summary>
        /// The latest style from adapter_OnSetStyle, applied when the Initialize item is processed.
        /// </summary>
        private DrateBexfactorStyle style = new DrateBexfactorStyle();

        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        /// <summary>
        /// The instrument is resolved in this order: the saved "InstrumentId", then the selected
        /// row of the form's active market grid adapter, then the selection dialog. If all of them
        /// leave it empty, the panel is uninitialized and null is returned. For example, a saved
        /// value of "" falls through to the grid lookup.
        /// </summary>
        public static IKNWindow CreateInstance(Form form, KeyValuePair<string, object>[] parameters)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            DrateBexMap tradeDetail = new DrateBexMap();
            tradeDetail.Initialize();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    tradeDetail.SetParameter(parameter);
                }
            }
            if (tradeDetail.Parameters.ContainsKey("InstrumentId"))
            {
                // The as String cast turns a non-string value into null, which is treated like a
                // missing instrument.
                String instrument = tradeDetail.Parameters["InstrumentId"] as String;
                if (String.IsNullOrEmpty(instrument))
                {
                    KnIAdapter tmpAdapter = InputManager.GetActiveMarketGridAdapter(form);
                    if (tmpAdapter != null)
                    {
                        tradeDetail.instrument = tmpAdapter.GetAssignData(KnOperMessage.GETSELECTEDROW) as String;
                    }
                }
                else
                {
                    tradeDetail.instrument = instrument;
                }
            }
            if (String.IsNullOrEmpty(tradeDetail.instrument))
            {
                tradeDetail.SelectInstument(false);
            }
            if (String.IsNullOrEmpty(tradeDetail.instrument))
            {
                tradeDetail.UnInitialize();
                return null;
            }
            else
            {
                // Stores the resolved id so that a later save writes the instrument actually in
                // use.
                tradeDetail.Parameters["InstrumentId"] = tradeDetail.instrument;
                tradeDetail.NeedSaveCount++;
                return tradeDetail;
            }
        }

        /// <summary>
        /// The menu item is shown only after WindowModeInitialize. Choosing an instrument here also
        /// tells the adapter to switch.
        /// </summary>
        private void menuItemSelectInstrument_Click(object sender, EventArgs e)
        {
            SelectInstument(true);
        }

        #region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem menuItemSelectInstrument;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The instrument menu item starts hidden, and scaling is turned off so the panel keeps
        /// fixed pixel sizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.menuItemSelectInstrument = new ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.menuItemSelectInstrument});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(125, 26);
            // 
            // menuItemSelectInstrument
            // 
            this.menuItemSelectInstrument.Name = "menuItemSelectInstrument";
            this.menuItemSelectInstrument.Size = new Size(124, 22);
            this.menuItemSelectInstrument.Text = "选择合约";
            this.menuItemSelectInstrument.Visible = false;
            this.menuItemSelectInstrument.Click += new EventHandler(this.menuItemSelectInstrument_Click);
            // 
            // DrateBexMap
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "DrateBexMap";
            this.Load += new EventHandler(this.DrateBexMap_Load);
            this.SizeChanged += new EventHandler(this.DrateBexMap_SizeChanged);
            this.Paint += new PaintEventHandler(this.DrateBexMap_Paint);
            this.MouseDown += new MouseEventHandler(this.DrateBexMap_MouseDown);
            this.MouseMove += new MouseEventHandler(this.DrateBexMap_MouseMove);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
