/*
 * Draws an intraday price chart for one instrument inside a docked window and keeps it live from a
 * data adapter. Work arrives on two threads: adapter callbacks and WinForms mouse, size and paint
 * events wrap their data in typed KnTickBuffer entries and append them under a lock to the shared
 * buffer list. A background loop started by Initialize takes a snapshot of that list every 10 ms
 * and applies each entry in order to the KnTickFactory. If any entry asks for a redraw, the loop
 * paints the whole chart once off-screen. CreateInstance builds a window by taking an instrument
 * from its parameters, the active market grid or a dialog. Context-menu handlers send messages to
 * other adapters to switch views or change the optional list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ElteRio;
using ElteRio.Condition;
using ElteRio.Entity;
using ElteRio.MarketAdapter;
using ElteRio.TradeApi;
using ElteRio.UI;
using DorriVik.BravaTor;
using System.Threading;
using KNPlugin;
using DorriVik;
using TorriBex.KnInstrumentsSelector;

namespace KNTickMap
{
    /// <summary>
    /// 分时指标（计算指标插件）
    /// </summary>
    [KNMultiWindow.KNWindowDescription("分时", WindowType = KNMultiWindow.KNWindowType.Chart, AdapterType = KnAdapter.ADAPTERTICKMAP, Icon = "addtickmap", IconHover = "addtickmap_m")]
    public partial class KnTickMap : UserControl, KNMultiWindow.IKNWindow, KnIPlugin
    {
        /// <summary>
        /// 分时窗口加载完成
        /// </summary>
        public event EventHandler Loaded;
        /// <summary>绑定数据行情适配器</summary>
        KnTickAdapter adapter = new KnTickAdapter();
        /// <summary>
        /// Builds the designer controls first, so the context menu and its items exist before any
        /// member that uses them runs.
        /// </summary>
        public KnTickMap()
        {
            this.InitializeComponent();

            // Adds the "InstrumentId" key with a null value, so the key is always present;
            // CreateInstance's ContainsKey check therefore holds even when no parameters are
            // passed.
            this.Parameters = new Dictionary<string, object>();
            this.Parameters.Add("InstrumentId", null);
        }

        #region IKNWindow
        /// <summary>
        /// 激活事件
        /// </summary>
        public event EventHandler Actived;

        /// <summary>
        /// hovered事件
        /// </summary>
        public event EventHandler Hovered;

        /// <summary>
        /// leaved事件
        /// </summary>
        public event EventHandler Leaved;

        /// <summary>
        /// 窗口初始化事件
        /// </summary>
        public event EventHandler WindowModeInitialized;

        /// <summary>
        /// 上下文菜单
        /// </summary>
        public ContextMenuStrip MyContextMenuStrip
        {
            get { return this.cmsOperational; }
        }

        /// <summary>
        /// 是否允许窗口关闭
        /// </summary>
        public bool Removable
        {
            get { return true; }
        }

        /// <summary>
        /// 窗口是否激活
        /// </summary>
        public bool IsActive
        {
            // True only when the parent is a ContainerControl whose own parent is this control;
            // any other parent, or none, gives false.
            get { return this.Parent as ContainerControl != null && (this.Parent as ContainerControl).Parent == this; }
        }

        /// <summary>
        /// 窗口控件的控件参数集合
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; }

        /// <summary>
        /// 窗口控件的应用程序的实时数据控件的标题
        /// </summary>
        public string Title
        {
            get { return "分时图"; }
        }

        /// <summary>
        /// 还需要保存的控件参数的个数
        /// </summary>
        public int NeedSaveCount { get; set; }
        #endregion

        #region 鼠标光标位置
        /// <summary>
        /// Moves the system cursor to a point in screen coordinates, so callers convert client
        /// points with PointToScreen first.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SetCursorPos")]
        public static extern void SetCursorPos(int x, int y);

        /// <summary>
        /// Reads the system cursor position in screen coordinates; callers convert it back with
        /// PointToClient.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetCursorPos(out Point lpPoint);
        #endregion

        #region 鼠标离开
        /// <summary>
        /// Leaved is raised before the base handler, so subscribers see it before any MouseLeave
        /// event handlers.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (Leaved != null)
                Leaved(this, EventArgs.Empty);

            base.OnMouseLeave(e);
        }
        #endregion

        #region 鼠标悬停
        protected override void OnMouseHover(EventArgs e)
        {
            if (Hovered != null)
                Hovered(this, EventArgs.Empty);

            base.OnMouseHover(e);
        }
        #endregion

        #region IKPlugIn 成员

        /// <summary>
        /// Holds the chart's drawing state. Only the render thread changes it; the UI-thread
        /// right-click path also reads a condition from it.
        /// </summary>
        KnTickFactory tickFactory = new KnTickFactory();
        /// <summary>
        /// Supplies the localized caption strings that the TickStyle case passes to the factory.
        /// </summary>
        ComponentResourceManager resources = new ComponentResourceManager(typeof(KnTickMap));
        /// <summary>
        /// Queue shared by the UI thread, adapter callbacks and the render thread. Every writer
        /// locks on the list itself, and the render loop empties it on each pass.
        /// </summary>
        List<KnTickBufferParent> buffer = new List<KnTickBufferParent>(); //数据缓存
        /// <summary>
        /// Stays null until Initialize runs, which is why UnInitialize checks it before stopping
        /// the thread.
        /// </summary>
        Thread renderThread = null;

        /// <summary>
        /// 右键菜单格式类
        /// </summary>
        KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Registering the adapter hooks this window into the KnAdapters message routing, so
            // other components can address it through KnAdapter.ADAPTERTICKMAP.
            KnAdapters.RegisterAdapter(adapter, this);
            // The render loop never returns. As a background thread it does not keep the process
            // alive after the foreground threads end.
            renderThread = new Thread(new ThreadStart(ExecAction));
            renderThread.IsBackground = true; //选择true则表示图形画图（守护）线程为后台线程
            renderThread.Start();
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {
        }

        /// <summary>
        /// 卸载
        /// </summary>
        public void UnInitialize()
        {
            // Disposes the adapter before stopping the render loop; CreateInstance also calls this
            // to discard a window that never got an instrument.
            adapter.Dispose();
            if (renderThread != null)
            {
                renderThread.Abort();
            }
        }

        /// <summary>
        /// 获取Id
        /// </summary>
        /// <returns></returns>
        public string GetPluginID()
        {
            return "KnTick";
        }

        /// <summary>
        /// 获取插件控件
        /// </summary>
        /// <returns></returns>
        public object GetControl()
        {
            return this;
        }

        /// <summary>
        /// 该插件插入的控件的类型
        /// </summary>
        /// <returns>插件控件类型</returns>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.计算指标插件;
        }

        #endregion  

        /// <summary>
        /// (0,0) means no button is held. MouseDown sets it, MouseUp resets it, and MouseMove
        /// treats any other value as a drag, so a press on the top-left pixel counts as no press.
        /// </summary>
        Point mouseDownPoint = new Point(); //鼠标按下点

        #region KnTickMap_Load 分时图窗口载入
        /// <summary>
        /// 分时图窗口载入
        /// </summary>
        private void KnTickMap_Load(object sender, EventArgs e)
        {
            // Gives the factory its first drawing area from the control's current size; later
            // SizeChanged and TickStyle entries replace it.
            tickFactory.SetRectangle(new Rectangle(0, 0, this.Width, this.Height));
            // Every adapter callback below only queues data for the render thread, apart from the
            // tick-style handler, which also updates the menu renderer and stores the style on the
            // calling thread.
            adapter.OnReceiveTickMarket += new KnTickAdapter.ReceiveTickMarket(adapter_OnReceiveTickMarket);
            adapter.OnReceiveTickHistoryData += new KnTickAdapter.ReceiveTickHistoryData(adapter_OnReceiveTickHistoryData);
            adapter.OnReceiveInstrumentChange += new KnTickAdapter.ReceiveInstrumentChange(adapter_OnReceiveInstrumentChange);
            adapter.OnReceiveTimeAxisScale += new KnTickAdapter.ReceiveTimeAxisScale(adapter_OnReceiveTimeAxisScale);
            adapter.OnReceiveTickStyle += new KnTickAdapter.ReceiveTickStyle(adapter_OnReceiveTickStyle);
            adapter.OnReceivePositionData += new KnTickAdapter.ReceivePositionData(adapter_OnReceivePositionData);
            adapter.OnReciveDrawLineStart += new KnTickAdapter.ReciveDrawLineStart(adapter_OnReciveDrawLineStart);
            adapter.OnReceiveConditionData += new KnTickAdapter.ReceiveConditionData(adapter_OnReceiveConditionData);
            adapter.OnReceiveConditionLineStyle += new KnTickAdapter.ReceiveConditionLineStyle(adapter_OnReceiveConditionLineStyle);
            adapter.OnReceivePositionLineStyle += new KnTickAdapter.ReceivePositionLineStyle(adapter_OnReceivePositionLineStyle);
            adapter.OnReceiveRefresh += new KnTickAdapter.ReceiveRefresh(adapter_OnReceiveRefresh);
            adapter.OnReceiveScrollScrool += new KnTickAdapter.ReceiveScrollScrool(adapter_OnReceiveScrollScrool);
            adapter.OnReceiveSetSysConfig += new KnTickAdapter.ReceiveSetSysConfig(adapter_OnReceiveSetSysConfig);
            adapter.OnCancleDrawLine += new KnTickAdapter.CancleDrawLine(adapter_OnCancleDrawLine);

            // The handlers are attached before Start is called.
            adapter.Start();
            // The designer does not wire MouseWheel, so it is attached here, once per load.
            this.MouseWheel += new MouseEventHandler(KnTickMap_MouseWheel);
            this.cmsOperational.Font = KnFontHelper.MenuDefaultFont;

            // Loaded is raised last, after the adapter has started and the menu font is set.
            if (this.Loaded != null)
                this.Loaded(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// 框计通知进行从新设置系统配置参数
        /// </summary>
        private void adapter_OnReceiveSetSysConfig()
        {
            // Queues an entry whose only effect in the render loop is to force a redraw; the
            // factory gets no new data.
            lock (buffer)
            {
                KnTickBuffer<bool> infomation = new KnTickBuffer<bool>();
                infomation.type = KnTickBufferEnum.IndividualConfigChange;
                infomation.data1 = true;

                buffer.Add(infomation);
            }
        }
        
        /// <summary>
        /// 控制滚轮响应频率
        /// </summary>
        /// <returns></returns>
        private bool ControlMouseWheel()
        {
            // Acts as a throttle: at most one wheel step is accepted per 300 ms window. For
            // example, notches at 0, 100 and 350 ms give true, false and then true again once the
            // timer thread has reset canRoll.
            if (!canRoll)
                return false;

            if (mouseWheelThread)
                return false;

            // The flags are written by both the UI thread and this timer thread. canRoll is
            // changed under mouseWheelLock, but mouseWheelThread is not.
            Thread t = new Thread(() =>
            {
                mouseWheelThread = true;
                Thread.Sleep(300);
                mouseWheelThread = false;

                lock (mouseWheelLock)
                {
                    canRoll = true;
                }
            });
            t.IsBackground = true;
            t.Start();

            // canRoll is cleared only after the timer thread has started, and then true is
            // returned, so the first wheel step of each window goes through.
            lock (mouseWheelLock)
            {
                canRoll = false;

                return true;
            }
        }

        /// <summary>
        /// Turns a wheel notch into moving the selection one row in the active grid, then switches
        /// the handicap and this chart to the newly selected instrument.
        /// </summary>
        private void KnTickMap_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!ControlMouseWheel())
            {
                return;
            }

            // A last-selected grid of "Market" means the market grid; any other value means the
            // optional grid.
            string windowActiveType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString();
            KnAdapter kAdapter = windowActiveType == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;

            string selectInstrument = KnAdapters.GetAssignData(kAdapter, KnOperMessage.GETSELECTEDROW).ToString();
            // Read before the selection moves; selectInstrument is read again after the move, so
            // the check below passes only when the selection stayed where it was.
            string firstSelectedInstrument = KnAdapters.GetAssignData(kAdapter, KnOperMessage.GETSELECTEDROW).ToString();

            // Only deltas of exactly +120 or -120 move the row. Any other delta, such as 240 from
            // a fast spin, leaves both reads equal, so the message at the end is sent.
            if (e.Delta == 120)
            {
                // Wheel up (+120) moves the selection up one row (-1); wheel down (-120) moves it
                // down one row (+1).
                KnAdapters.SendMessage(kAdapter, KnOperMessage.CHANGESELECTEDROW, -1);
                selectInstrument = KnAdapters.GetAssignData(kAdapter, KnOperMessage.GETSELECTEDROW).ToString();

                // UnmaskInvalidEvents goes to the event bus before the CUTINSTRUMENT messages in
                // both branches, so it always precedes the instrument switch.
                KnAdapters.SendMessage(KnAdapter.KnEventBus, KnOperMessage.UnmaskInvalidEvents);
                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, selectInstrument);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, selectInstrument);
            }
            else if (e.Delta == -120)
            {
                KnAdapters.SendMessage(kAdapter, KnOperMessage.CHANGESELECTEDROW, 1);
                selectInstrument = KnAdapters.GetAssignData(kAdapter, KnOperMessage.GETSELECTEDROW).ToString();

                KnAdapters.SendMessage(KnAdapter.KnEventBus, KnOperMessage.UnmaskInvalidEvents);
                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, selectInstrument);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, selectInstrument);
            }

            // Reached when the selection did not change, for example on the first or last row; a
            // ReceiveMouseClick with fixed arguments (open, buy, speculation, zero, "Market") is
            // then sent for the current instrument.
            if (firstSelectedInstrument == selectInstrument)
            {
                KnAdapters.SendMessage(KnAdapter.EventTickMark, KnOperMessage.ReceiveMouseClick, selectInstrument, false, false, false, false, KNTOffset.Open, KNTDirection.Buy, KNTHedgeFlag.Speculation, 0, "Market");
            }
        }

        /// <summary>
        /// The offset is applied later by the ScrollCross case, which moves the cross cursor along
        /// the chart.
        /// </summary>
        void adapter_OnReceiveScrollScrool(int offset)
        {
            lock (buffer)
            {
                KnTickBuffer<int> infomation = new KnTickBuffer<int>();
                infomation.type = KnTickBufferEnum.ScrollCross;
                infomation.data1 = offset;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// The render loop calls tickFactory.Refresh and then redraws.
        /// </summary>
        void adapter_OnReceiveRefresh()
        {
            lock (buffer)
            {
                KnTickBuffer<bool> infomation = new KnTickBuffer<bool>();
                infomation.type = KnTickBufferEnum.Refresh;
                infomation.data1 = true;

                buffer.Add(infomation);
            }
        }

        void adapter_OnReceivePositionLineStyle(KnPositionLineStyle positionLineStyle)
        {
            SetPositionLineStyle(positionLineStyle);
        }

        /// <summary>
        /// Called by both the adapter callback and WindowModeInitialize, so a skin style and a
        /// pushed style go through the same queue in arrival order.
        /// </summary>
        private void SetPositionLineStyle(KnPositionLineStyle positionLineStyle)
        {
            lock (buffer)
            {
                KnTickBuffer<KnPositionLineStyle> infomation = new KnTickBuffer<KnPositionLineStyle>();
                infomation.type = KnTickBufferEnum.PositionLineStyle;
                infomation.data1 = positionLineStyle;

                buffer.Add(infomation);
            }
        }

        void adapter_OnReceiveConditionLineStyle(KnConditionLineStyle conditionLineStyle)
        {
            SetConditionLineStyle(conditionLineStyle);
        }

        /// <summary>
        /// Queued as DrawLineStyle, which the render loop passes to SetDrawLineStyle.
        /// </summary>
        private void SetConditionLineStyle(KnConditionLineStyle conditionLineStyle)
        {
            lock (buffer)
            {
                KnTickBuffer<KnConditionLineStyle> infomation = new KnTickBuffer<KnConditionLineStyle>();
                infomation.type = KnTickBufferEnum.DrawLineStyle;
                infomation.data1 = conditionLineStyle;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Queues a condition for the factory to draw; conditions drawn this way can later be found
        /// by GetCondition on right-click.
        /// </summary>
        void adapter_OnReceiveConditionData(KnCondition condition)
        {
            lock (buffer)
            {
                KnTickBuffer<KnCondition> infomation = new KnTickBuffer<KnCondition>();
                infomation.type = KnTickBufferEnum.Condition;
                infomation.data1 = condition;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Holds value, direction and offset in one three-slot entry, so the render loop passes
        /// them to StartDrawLine together.
        /// </summary>
        void adapter_OnReciveDrawLineStart(int value, KNTDirection direction, KNTOffset offset)
        {
            lock (buffer)
            {
                KnTickBuffer<int, KNTDirection, KNTOffset> infomation = new KnTickBuffer<int, KNTDirection, KNTOffset>();
                infomation.type = KnTickBufferEnum.DrawLine;
                infomation.data1 = value;
                infomation.data2 = direction;
                infomation.data3 = offset;

                buffer.Add(infomation);
            }
        }

        void adapter_OnReceivePositionData(KNTPositionTotalField position)
        {
            lock (buffer)
            {
                KnTickBuffer<KNTPositionTotalField> infomation = new KnTickBuffer<KNTPositionTotalField>();
                infomation.type = KnTickBufferEnum.PositionLine;
                infomation.data1 = position;

                buffer.Add(infomation);
            }
        }

        void adapter_OnReceiveTickStyle(KnTickStyle tickStyle)
        {
            SetStyle(tickStyle);
        }

        /// <summary>
        /// Stores the style and updates the context-menu renderer at once on the calling thread.
        /// The factory gets the same style object later through the queue.
        /// </summary>
        private void SetStyle(KnTickStyle tickStyle)
        {
            this.tickStyle = tickStyle;
            renderer.SetToolStripType(this.tickStyle.toolStripStyle);
            cmsOperational.Renderer = renderer;
            lock (buffer)
            {
                KnTickBuffer<KnTickStyle> infomation = new KnTickBuffer<KnTickStyle>();
                infomation.type = KnTickBufferEnum.TickStyle;
                infomation.data1 = this.tickStyle;

                buffer.Add(infomation);
            }
        }

        void adapter_OnReceiveTimeAxisScale(List<string> timeAxisScale)
        {
            lock (buffer)
            {
                KnTickBuffer<List<string>> infomation = new KnTickBuffer<List<string>>();
                infomation.type = KnTickBufferEnum.TimeAxisScale;
                infomation.data1 = timeAxisScale;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Queues the instrument, its market snapshot and the mdExists flag, which the render loop
        /// uses to decide whether the next tick rebuilds the factory.
        /// </summary>
        void adapter_OnReceiveInstrumentChange(KNInstrumentField instrument, KNDtSrvMarketDataField market, bool mdExists)
        {
            lock (buffer)
            {
                KnTickBuffer<KNInstrumentField, KNDtSrvMarketDataField, bool> infomation = new KnTickBuffer<KNInstrumentField, KNDtSrvMarketDataField, bool>();
                infomation.type = KnTickBufferEnum.InstrumentChange;
                infomation.data1 = instrument;
                infomation.data2 = market;
                infomation.data3 = mdExists;

                buffer.Add(infomation);
            }

            // Parameters and NeedSaveCount change only when the instrument differs, so re-sending
            // the same instrument queues a rebuild but does not count as a change to save.
            if (instrument.szInstrumentID != this.instrument)
            {
                this.instrument = instrument.szInstrumentID;
                this.Parameters["InstrumentId"] = instrument.szInstrumentID;
                this.NeedSaveCount++;
            }
        }

        /// <summary>
        /// The instrument id travels with the history list, so the factory receives both together.
        /// </summary>
        void adapter_OnReceiveTickHistoryData(List<KNDtSrvRspHistoryDataField> data, string instrumentID)
        {
            lock (buffer)
            {
                KnTickBuffer<List<KNDtSrvRspHistoryDataField>, string> infomation = new KnTickBuffer<List<KNDtSrvRspHistoryDataField>, string>();
                infomation.type = KnTickBufferEnum.HistoryData;
                infomation.data1 = data;
                infomation.data2 = instrumentID;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Each tick becomes its own entry; if several arrive within one 10 ms pass, they are
        /// applied in order and produce one redraw.
        /// </summary>
        void adapter_OnReceiveTickMarket(KNDtSrvMarketDataField data)
        {
            lock (buffer)
            {
                KnTickBuffer<KNDtSrvMarketDataField> infomation = new KnTickBuffer<KNDtSrvMarketDataField>();
                infomation.type = KnTickBufferEnum.TickMarket;
                infomation.data1 = data;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Queues an entry that makes the render loop cancel line drawing; the false payload is not
        /// read.
        /// </summary>
        void adapter_OnCancleDrawLine()
        {
            lock (buffer)
            {
                KnTickBuffer<bool> infomation = new KnTickBuffer<bool>();
                infomation.type = KnTickBufferEnum.CancleDrawLine;
                infomation.data1 = false;

                buffer.Add(infomation);
            }
        }

        private void KnTickMap_SizeChanged(object sender, EventArgs e)
        {
            // Skips a zero width or height, as when the window is minimized, so the factory never
            // gets an empty rectangle.
            if (this.Width == 0 || this.Height == 0)
                return;

            lock (buffer)
            {
                KnTickBuffer<Size> infomation = new KnTickBuffer<Size>();
                infomation.type = KnTickBufferEnum.SizeChanged;
                infomation.data1 = this.Size;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// The designer wires this to the MouseDown event, which base.OnMouseDown raises; an early
        /// return in OnMouseDown therefore queues nothing.
        /// </summary>
        private void KnTickMap_MouseDown(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                KnTickBuffer<Point, int, int> infomation = new KnTickBuffer<Point, int, int>();
                infomation.type = KnTickBufferEnum.MouseDown;
                infomation.data1 = e.Location;
                infomation.data2 = e.Clicks;
                // Encodes the button as 0 for left and 1 for any other button, including middle,
                // so the render loop treats every non-left press like a right press.
                infomation.data3 = e.Button == MouseButtons.Left ? 0 : 1;

                buffer.Add(infomation);
            }
        }

        private void KnTickMap_MouseMove(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                KnTickBuffer<Point> infomation = new KnTickBuffer<Point>();
                infomation.type = KnTickBufferEnum.MouseMove;
                infomation.data1 = e.Location;

                buffer.Add(infomation);
            }
        }

        /// <summary>
        /// Whether the factory has been built for the current instrument. An InstrumentChange entry
        /// sets it from mdExists, and the first tick sets it to true.
        /// </summary>
        bool isExistence = false;
        KnTickStyle tickStyle = new KnTickStyle();
        /// <summary>
        /// Empty until an instrument is set by a parameter, the grid, the dialog or an adapter
        /// callback; WindowModeInitialize requires it to be non-empty.
        /// </summary>
        string instrument = string.Empty;
        /// <summary>
        /// Cleared when a wheel step is accepted and set again 300 ms later by the timer thread in
        /// ControlMouseWheel.
        /// </summary>
        bool canRoll = true; //默认可以滚动
        bool mouseWheelThread = false;
        object mouseWheelLock = new object();
        /// <summary>
        /// Set by the render thread when a non-left press cancels line drawing, and cleared by the
        /// next OnMouseDown, which then returns early.
        /// </summary>
        bool cancelDraw = false;

        /// <summary>
        /// 绘图线程：循环处理缓存的消息并重绘
        /// </summary>
        public void ExecAction()
        {
            // Runs for the life of the thread; each pass either does nothing or handles one
            // snapshot of queued entries and draws at most once.
            while (true)
            {
                // Sleeping 10 ms between passes lets entries that arrive close together be handled
                // in one batch, for example many mouse moves with only one redraw.
                Thread.Sleep(10);
                // Without a window handle, CreateGraphics cannot be used, so entries stay queued
                // until the handle exists.
                if (!this.IsHandleCreated) //返回窗口句柄是否已经创建
                    continue;

                if (buffer.Count <= 0) //没有要显示数据从而不用往下执行
                    continue;

                KnTickBufferParent[] currentBuffer = null;
                // Copies and clears under one lock, so producers can keep adding while this
                // snapshot is processed outside the lock.
                lock (buffer)
                {
                    currentBuffer = new KnTickBufferParent[buffer.Count];
                    buffer.CopyTo(currentBuffer);
                    buffer.Clear();
                }

                // Set by most cases. ScrollCross never sets it, and MouseDown leaves it unset when
                // the cursor is not the default one.
                bool needRefresh = false;

                foreach (KnTickBufferParent tickBuffer in currentBuffer)
                {
                    // Entries are handled in the order they were queued, so a SizeChanged followed
                    // by a TickStyle ends with the rectangle that TickStyle sets.
                    switch (tickBuffer.type)
                    {
                        case KnTickBufferEnum.TimeAxisScale:
                            {
                                tickFactory.SetTimeAxisScale(tickBuffer.GetData1<List<string>>());
                                break;
                            }
                        case KnTickBufferEnum.InstrumentChange:
                            {
                                // When the new instrument has no market data (mdExists false), the
                                // next TickMarket entry rebuilds the factory instead of feeding it
                                // a tick.
                                isExistence = tickBuffer.GetData3<bool>();

                                // The old factory state is destroyed before the new instrument is
                                // set, and CreateFactory runs only after SetInstrument has both
                                // the instrument and its market data.
                                tickFactory.DestoryFactory();
                                tickFactory.SetInstrument(tickBuffer.GetData1<KNInstrumentField>(), tickBuffer.GetData2<KNDtSrvMarketDataField>());
                                tickFactory.CreateFactory();

                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.PositionLine:
                            {
                                tickFactory.RecivePoinsition(tickBuffer.GetData1<KNTPositionTotalField>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.HistoryData:
                            {
                                tickFactory.ReceiveHistoryData(tickBuffer.GetData1<List<KNDtSrvRspHistoryDataField>>(), tickBuffer.GetData2<string>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.TickMarket:
                            {
                                // The first tick after a change with no market data builds the
                                // factory from that tick; later ticks go to ReceiveMarket.
                                if (!isExistence)
                                {
                                    tickFactory.DestoryFactory();

                                    KNInstrumentField instrument = new KNInstrumentField();
                                    // The instrument details come from KnDataCenter using the
                                    // tick's instrument id, since this path has no instrument
                                    // record of its own.
                                    KnDataCenter.GetInstrumentInfo(tickBuffer.GetData1<KNDtSrvMarketDataField>().szInstrumentID, ref instrument);
                                    tickFactory.SetInstrument(instrument, tickBuffer.GetData1<KNDtSrvMarketDataField>());

                                    tickFactory.CreateFactory();
                                    isExistence = true;
                                }
                                else
                                {
                                    tickFactory.ReceiveMarket(tickBuffer.GetData1<KNDtSrvMarketDataField>());
                                }

                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.SizeChanged:
                            {
                                // Uses the size captured when the event fired, not the control's
                                // current size.
                                Size size = tickBuffer.GetData1<Size>();
                                tickFactory.SetRectangle(new Rectangle(0, 0, size.Width, size.Height));
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.MouseDown:
                            { //鼠标按下的数据
                                // The press point is stored even when the cursor check below stops
                                // further handling, so a later MouseMove still treats it as a
                                // drag.
                                mouseDownPoint = tickBuffer.GetData1<Point>();
                                // A non-default cursor (one set by the factory while hovering)
                                // skips click handling, and this entry then asks for no redraw.
                                if (this.Cursor != Cursors.Default)  //鼠标点前的光标
                                    break;

                                // A left press goes to AreaMouseDownSignal with the point, click
                                // count and button code.
                                if (tickBuffer.GetData3<int>() == 0) //鼠标点左键的处理
                                {
                                    tickFactory.AreaMouseDownSignal(tickBuffer.GetData1<Point>(), tickBuffer.GetData2<int>(), tickBuffer.GetData3<int>()); //返回的点击的是哪个标签区域
                                }
                                else
                                {
                                    //点击右键取消画线
                                    if (tickFactory.GetDrawLineFlag())
                                    {
                                        // Set before cancelling so the following OnMouseDown on
                                        // the UI thread is swallowed. Because this runs after the
                                        // cancelling press has already been queued, it affects the
                                        // next press.
                                        cancelDraw = true;
                                        tickFactory.CancelDrawLine(); //取消画线
                                    }
                                }

                                //设置光标在上下图，鼠标点击隐藏2个十字光标
                                if (tickBuffer.GetData3<int>() == 1 && tickFactory.GetDrawStatus())
                                {
                                    // For a non-left press while GetDrawStatus is true, the
                                    // factory is told to show its cross cursor.
                                    tickFactory.ShowCross();
                                }

                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.MouseUp:
                            { //当鼠标抬起的处理
                                // Passes the press point, the release point and the vertical
                                // distance; for a press at y=50 released at y=80 the last argument
                                // is 30.
                                tickFactory.MouseUp(mouseDownPoint, tickBuffer.GetData1<Point>(), tickBuffer.GetData1<Point>().Y - mouseDownPoint.Y);
                                needRefresh = true;
                                // Resets to the no-press value, so later moves are treated as
                                // hovering again.
                                mouseDownPoint = new Point(0, 0);
                                break;
                            }
                        case KnTickBufferEnum.MouseMove:
                            { //处理光标移动事件
                                needRefresh = true;

                                // While a button is held, moves are drags. MoveAndDown gets the
                                // horizontal step since the last move and the vertical distance
                                // since the press, and returns the cursor to show.
                                if (mouseDownPoint != new Point(0, 0))
                                {
                                    this.Cursor = tickFactory.MoveAndDown(mouseDownPoint, tickBuffer.GetData1<Point>(), tickBuffer.GetData1<Point>().X - mouseDownPoint.X, tickBuffer.GetData1<Point>().Y - mouseDownPoint.Y);
                                    // Only X is advanced. Press at (100,50), move to (110,60):
                                    // dx=10, dy=10; next move to (115,70): dx=5, dy=20.
                                    mouseDownPoint.X = tickBuffer.GetData1<Point>().X;
                                }
                                else
                                {   //判断光标的形状
                                    // With no button held, the factory picks the cursor shape for
                                    // the area under the pointer.
                                    this.Cursor = tickFactory.AreaMouseMoveSignal(tickBuffer.GetData1<Point>());
                                }
                                break;
                            }
                        case KnTickBufferEnum.MouseLeave:
                            {

                                // Queued by the Paint handler, so this case is how a WinForms
                                // repaint request turns into a redraw here.
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.TickStyle:
                            {
                                // The caption texts and the rectangle are applied after the style,
                                // so they take effect under the new style.
                                tickFactory.SetTickStyle(tickBuffer.GetData1<KnTickStyle>());

                                tickFactory.SetTitleText(resources.GetString("capLastPrice"), resources.GetString("capOpenPrice"), resources.GetString("capHighPrice"),
                                    resources.GetString("capLowPrice"), resources.GetString("capPreSettlementPrice"));
                                tickFactory.SetMainText(resources.GetString("capTickTrend"), resources.GetString("capAvgLine"));
                                tickFactory.SetCrossText(resources.GetString("capTime"), resources.GetString("capPrice"), resources.GetString("capUpLow"), resources.GetString("capRange"), resources.GetString("capTrade"), resources.GetString("capAvgPrice"), resources.GetString("capPosition"));
                                tickFactory.SetAssistText(resources.GetString("capVolume"));
                                // Uses the control's current size, read on the render thread.
                                tickFactory.SetRectangle(new Rectangle(0, 0, this.Width, this.Height));

                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.DrawLine:
                            {
                                // Begins line drawing with the value, direction and offset from
                                // the adapter; a later non-left press or CancleDrawLine entry ends
                                // it.
                                tickFactory.StartDrawLine(tickBuffer.GetData1<int>(), tickBuffer.GetData2<KNTDirection>(), tickBuffer.GetData3<KNTOffset>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.Condition:
                            {
                                tickFactory.ReceiveConditionData(tickBuffer.GetData1<KnCondition>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.PositionLineStyle:
                            {
                                tickFactory.SetPositionStyle(tickBuffer.GetData1<KnPositionLineStyle>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.DrawLineStyle:
                            {
                                tickFactory.SetDrawLineStyle(tickBuffer.GetData1<KnConditionLineStyle>());
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.Refresh:
                            {
                                // The factory refresh runs before the redraw at the end of the
                                // pass.
                                tickFactory.Refresh();
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.ScrollCross:
                            {
                                // When GetDrawStatus is false, the cross is shown at the latest
                                // data point and the system cursor is moved there; the offset is
                                // not used.
                                if (!tickFactory.GetDrawStatus()) //鼠标是否停留在图这上面,不在图上十字复现
                                {
                                    int lastIndex = tickFactory.GetLastIndex(true); //返回(小于或等于最近一笔数据)在X轴2个区域各自不同的下标
                                    tickFactory.ShowCross(); //通知绘图类十字光标显示

                                    Point point = tickFactory.GetTimeData(lastIndex);
                                    // The factory point is in client coordinates, so it is
                                    // converted to screen coordinates for SetCursorPos.
                                    KnTickMap.SetCursorPos(this.PointToScreen(point).X, this.PointToScreen(point).Y);  //设置光标的屏幕坐标
                                    break;
                                }

                                //当鼠标停留在指标上时的循环控制:仅供分时图或K线图横向滚动时使用
                                int x = tickFactory.GetStartDraw();
                                Point cMousePoint;
                                // The cursor position is read and converted to client coordinates
                                // here.
                                KnTickMap.GetCursorPos(out cMousePoint);
                                Point mousePoint = this.PointToClient(cMousePoint);

                                bool rules = true;
                                // rules comes back false when the factory rejects the step; a
                                // (0,0) result means there is no target point. Either case leaves
                                // the cursor where it is.
                                Point p = tickFactory.TickScrollCross(tickBuffer.GetData1<int>(), ref rules);

                                if (!rules)
                                    break;
                                if (p == new Point(0, 0))
                                    break;

                                // Moves the cursor only if the point lies strictly inside the left
                                // and right margins. With Width 800 and a start of 60, p.X must be
                                // between 61 and 739.
                                if (p.X > x && p.X < (this.Width - x))
                                {
                                    KnTickMap.SetCursorPos(this.PointToScreen(p).X, this.PointToScreen(p).Y);  //设置光标的屏幕坐标
                                }
                                else
                                    break;
                                break;
                            }
                        case KnTickBufferEnum.IndividualConfigChange:
                            {
                                // Only forces a redraw so new system settings show up.
                                needRefresh = true;
                                break;
                            }
                        case KnTickBufferEnum.CancleDrawLine:
                            {
                                tickFactory.CancelDrawLine();
                                needRefresh = true;
                                break;
                            }
                        default:
                            break;

                    }
                }

                // A batch with nothing that needs redrawing ends without drawing.
                if (!needRefresh)
                    continue;

                // Draws the whole control into an off-screen buffer from a new context on each
                // frame, then copies it to the screen in one step so partial drawing is not seen.
                Graphics graph = this.CreateGraphics();
                BufferedGraphicsContext context = new BufferedGraphicsContext();
                BufferedGraphics buffgraph = context.Allocate(graph, new Rectangle(new Point(0, 0), this.Size));
                Graphics g = buffgraph.Graphics;

                tickFactory.ExecuteDraw(g);

                // Render copies the finished frame to the window; the buffer, its Graphics, the
                // context and the window Graphics are then disposed.
                buffgraph.Render(graph);
                buffgraph.Dispose();
                g.Dispose();
                context.Dispose();
                graph.Dispose();
            }
        }

        /// <summary>
        /// 切换到K线
        /// </summary>
        private void tsmiCandlestick_Click(object sender, EventArgs e)
        {
            // Switches both the tab and the toolbar to "Candlestick" before the instrument is
            // handed over.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Candlestick", true);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Candlestick", true);

            KnAdapters.SendMessage(KnAdapter.KnEventBus, KnOperMessage.UnmaskInvalidEvents);
            // The event bus is unmasked before the tick map's instrument is cleared, in the same
            // order the other menu handlers use.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARINSTRUMENT);

            //K线和分钟线使用分时图当前的合约
            string selectInstrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
            // The chart and the handicap are both pointed at the instrument read from the tick
            // map.
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, selectInstrument);
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, selectInstrument);

            // Reads the chart's instrument back after the switch, and marks the toolbar item for
            // it as selected.
            string Instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT, new object[0]).ToString();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, Instrument, true);
        }

        /// <summary>
        /// 响应显示市场列表
        /// </summary>
        private void tsmiMarket_Click(object sender, EventArgs e)
        {
            // Clears the chart and the tick map, then shows the market list with its filter
            // cleared and moves to its first row.
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT);
            KnAdapters.SendMessage(KnAdapter.KnEventBus, KnOperMessage.UnmaskInvalidEvents);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARINSTRUMENT);

            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Market", true);

            // The empty string and two true flags go with MARKETGRIDCLEARFITER to the market grid.
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.MARKETGRIDCLEARFITER, "", true, true);

            //市场列表切换 合约选中
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETROW0, true);
        }

        /// <summary>
        /// 响应显示自选
        /// </summary>
        private void tsmiOptional_Click(object sender, EventArgs e)
        {
            // Chooses an instrument to open in the optional list, then switches the tab and
            // toolbar to "Optional".
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT);
            KnAdapters.SendMessage(KnAdapter.KnEventBus, KnOperMessage.UnmaskInvalidEvents);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARINSTRUMENT);

            string firstInstrument = string.Empty;

            //自选显示当前列表中的合约
            if (firstInstrument == string.Empty)
            {
                // Starts from the environment value for "Optional"; the tab check below can
                // replace it.
                firstInstrument = KnDataCenter.GetEnvironmentIns("Optional");
            }

            // When the last tab was "Tick" or "Candlestick", that view's instrument wins over the
            // environment value.
            string windowActiveType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTTAB).ToString();
            if (windowActiveType == "Tick")
            {
                firstInstrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
            }
            else if (windowActiveType == "Candlestick")
            {
                firstInstrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
            }

            if (firstInstrument == string.Empty)
            {
                // Falls back to the optional grid's selected row only if every earlier source gave
                // an empty string.
                firstInstrument = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
            }

            //进入自选
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETOPTIONALINSTRUMENTS);
            // The optional list is loaded before CUTINSTRUMENT is sent, so the instrument is
            // chosen from the list just loaded.
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, firstInstrument);
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, firstInstrument);

            //通知保存前台活动
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Optional", true);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Optional", true);

            //单击自选时跳转合约的变化
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETROW0, true);
        }

        /// <summary>
        /// 关联自选项
        /// </summary>
        private void tsmiRelateOptional_Click(object sender, EventArgs e)
        {
            // Tag is set on each right-click in OnMouseDown: true means the instrument is not in
            // the list yet and is added, false means it is removed.
            if (Convert.ToBoolean(tsmiRelateOptional.Tag))
            {//关联自选
                // Both the optional grid and the market grid get the same message, so both show
                // the same membership.
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ADDMARKETOPTIONAL, adapter.GetInstrumentID());
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.ADDMARKETOPTIONAL, adapter.GetInstrumentID());
            }
            else
            {//取消自选
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.REMOVEMARKETOPTIONAL, adapter.GetInstrumentID());
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.REMOVEMARKETOPTIONAL, adapter.GetInstrumentID());
            }
        }

        /// <summary>
        /// 鼠标按下(右击时准备右键菜单)
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Actived is raised on every press, before the cancelDraw check can end the method
            // early.
            if (Actived != null)
                Actived(this, EventArgs.Empty);

            // Swallows one press after a right-click cancelled line drawing, which also skips
            // base.OnMouseDown and so queues no MouseDown entry.
            if (cancelDraw)
            {
                cancelDraw = false;
                return;
            }

            // The right-click path prepares the context menu before the base class raises the
            // MouseDown event.
            if (e.Button == MouseButtons.Right)
            {
                List<string> optionals = (List<string>)KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETOPTIONALINSTRUMENTS);
                // The item's text and Tag are chosen from whether the optional list already holds
                // the adapter's current instrument.
                if (optionals.Contains(adapter.GetInstrumentID()))
                {
                    tsmiRelateOptional.Text = "取消自选";
                    tsmiRelateOptional.Tag = false;
                }
                else
                {
                    tsmiRelateOptional.Text = "加入自选";
                    tsmiRelateOptional.Tag = true;
                }

                Point p;
                // Uses the live cursor position, converted to client coordinates, to find a
                // condition line under the pointer.
                KnTickMap.GetCursorPos(out p);
                Point point = this.PointToClient(p);

                #region 添加删除条件单
                // An empty result means no condition is under the pointer, and then no delete item
                // is added.
                string conditionNo = tickFactory.GetCondition(point);
                delCondition = null;
                if (conditionNo != string.Empty)
                {
                    delCondition = new ToolStripMenuItem("删除条件单");
                    delCondition.Tag = conditionNo;
                    delCondition.Click += new EventHandler(delCondition_Click);

                    // The item is added at the end of the menu for this opening only;
                    // cmsOperational_Closed removes it again.
                    this.cmsOperational.Items.Add(delCondition);
                }
                #endregion
            }

            // Raises MouseDown and so queues the press for the render thread.
            base.OnMouseDown(e);
        }

        private void KnTickMap_MouseClick(object sender, MouseEventArgs e)
        {
        }

        //删除条件单
        ToolStripMenuItem delCondition = null;
        /// <summary>
        /// 响应删除条件单
        /// </summary>
        void delCondition_Click(object sender, EventArgs e)
        {
            // The condition number was stored in the item's Tag when the menu was prepared.
            var menu = (ToolStripMenuItem)sender;

            KnConditionCenter.RemoveCondition(menu.Tag.ToString());
        }

        /// <summary>
        /// 重绘分时图
        /// </summary>
        private void KnTickMap_Paint(object sender, PaintEventArgs e)
        {
            // Painting draws nothing here; it queues a MouseLeave entry so the render thread
            // redraws the chart.
            lock (buffer)
            {
                KnTickBuffer<bool> infomation = new KnTickBuffer<bool>();
                infomation.type = KnTickBufferEnum.MouseLeave;
                infomation.data1 = true;

                buffer.Add(infomation);
            }
        }

        private void KnTickMap_MouseUp(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                // The release point is queued, and the render loop pairs it with the stored press
                // point.
                KnTickBuffer<Point> infomation = new KnTickBuffer<Point>();
                infomation.type = KnTickBufferEnum.MouseUp;
                infomation.data1 = e.Location;

                buffer.Add(infomation);
            }
        }

        private void cmsOperational_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Removes the per-opening delete item so it does not build up over repeated
            // right-clicks.
            if (delCondition != null)
                this.cmsOperational.Items.Remove(delCondition);
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public void WindowModeInitialize()
        {
            // Requires an instrument already set, usually by CreateInstance, and throws otherwise.
            if (string.IsNullOrEmpty(instrument))
                throw new InvalidOperationException("在调用WindowModeInitialize之前，必须确保合约有效");

            isWindowModeInitialized = false;
            // In window mode the menu keeps only the instrument picker; the other items and the
            // separator are hidden.
            menuItemSelectInstrument.Visible = true;

            //隐藏右键菜单
            cmsOperational.Visible = false;
            tsmiOptional.Visible = false;
            tsmiMarket.Visible = false;
            toolStripSeparator1.Visible = false;
            tsmiRelateOptional.Visible = false;
            tsmiCandlestick.Visible = false;

            //设置样式
            SetStyle(KnDataCenter.KnFormSkin.tickStyle.Copy());
            //设置持仓线样式
            SetPositionLineStyle(KnDataCenter.KnFormSkin.positionLineStyle.Copy());
            //设置条件线样式
            SetConditionLineStyle(KnDataCenter.KnFormSkin.conditionLineStyle.Copy());

            // Points the adapter at the stored instrument, after the skin styles above have been
            // queued.
            if (!string.IsNullOrEmpty(instrument))
                this.adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, instrument);

            //订阅行情
            KnDataCenter.DiffSubscription();

            // Raised after the subscription call, so listeners see the window fully set up.
            if (this.WindowModeInitialized != null)
                this.WindowModeInitialized(this, System.EventArgs.Empty);

            // Records the instrument and bumps NeedSaveCount so the window's parameters are saved.
            this.Parameters["InstrumentId"] = instrument;
            this.NeedSaveCount++;
        }

        //窗体初始化置空
        bool isWindowModeInitialized = false;
        /// <summary>
        /// 显示合约选择窗口
        /// </summary>
        /// <param name="cutInstrument"></param>
        private void SelectInstument(bool cutInstrument)
        {
            // Shows a modal picker using the skin's oneInstrumentStyle.
            OneInstrumentsDialog dlg = new OneInstrumentsDialog();
            dlg.SetStyle(KnDataCenter.KnFormSkin.oneInstrumentStyle);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The field is overwritten whenever OK is pressed, even with an empty value; only
                // a non-empty value is sent on and saved.
                instrument = dlg.dicSelectItem.value;
                if (!string.IsNullOrEmpty(instrument))
                {
                    // True from the menu item, so the running adapter switches at once;
                    // CreateInstance passes false and leaves the switch to WindowModeInitialize.
                    if (cutInstrument)
                        this.adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, instrument);

                    this.Parameters["InstrumentId"] = instrument;
                    this.NeedSaveCount++;
                }
            }
        }

        /// <summary>
        /// 创建窗体新的实例
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static KNMultiWindow.IKNWindow CreateInstance(Form form, KeyValuePair<string, object>[] parameters)
        {
            // Builds a window: a null form throws, and null is returned when no instrument can be
            // found, after the window has been uninitialized.
            if (form == null)
                throw new ArgumentNullException("form");

            //构造函数
            KnTickMap obj = new KnTickMap();
            // Initialize runs before parameters are applied, so the adapter is registered and the
            // render thread started even for a window that is later discarded.
            obj.Initialize(); //初始化数据

            //Set Parameters
            if (parameters != null)
            {
                // Each pair goes through SetParameter, which also copies an "InstrumentId" value
                // into the instrument field.
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    obj.SetParameter(parameter);
                }
            }

            // Order of sources: a non-empty "InstrumentId" parameter, then the selected row of the
            // form's active market grid, then the picker dialog below.
            if (obj.Parameters.ContainsKey("InstrumentId"))
            {
                string instrument = obj.Parameters["InstrumentId"] as string;
                if (string.IsNullOrEmpty(instrument))
                {
                    // A selected-row value that is not a string becomes null through the as cast
                    // and falls through to the dialog.
                    KnIAdapter gridAdapter = InputManager.GetActiveMarketGridAdapter(form);
                    if (gridAdapter != null)
                    { 
                        obj.instrument = gridAdapter.GetAssignData(KnOperMessage.GETSELECTEDROW, new object[0]) as string;
                    }
                }
                else
                {
                    obj.instrument = instrument;
                }
            }

            // The dialog is shown only when no earlier source gave an instrument; false means the
            // adapter is not switched yet.
            if (string.IsNullOrEmpty(obj.instrument))
                obj.SelectInstument(false);

            if (string.IsNullOrEmpty(obj.instrument))
            {
                // Cancelling the dialog, or confirming an empty choice, tears the window down and
                // returns null.
                obj.UnInitialize();
                return null;
            }
            // The resolved instrument is written back so the saved parameters always hold the id
            // actually used.
            obj.Parameters["InstrumentId"] = obj.instrument;
            obj.NeedSaveCount++;
            return obj;
        }

        /// <summary>
        /// 设置窗口相关参数
        /// </summary>
        /// <param name="parameter"></param>
        public void SetParameter(KeyValuePair<string, object> parameter)
        {
            // Only "InstrumentId" changes the instrument field, and a non-string value sets it to
            // null; every key, known or not, is stored in Parameters.
            switch (parameter.Key)
            {
                case "InstrumentId":
                    this.instrument = parameter.Value as string;
                    break;
                default:
                    break;
            }

            this.Parameters[parameter.Key] = parameter.Value;
        }

        /// <summary>
        /// 选择合约
        /// </summary>
        private void menuItemSelectInstrument_Click(object sender, EventArgs e)
        {
            // Passes true so the adapter switches to the new instrument straight away.
            SelectInstument(true);
        }
    }
}
