using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using KNCandlestickMap.LineTools;
using KNCandlestickMap.Ui;
using ElteRio;
using ElteRio.ChartApi;
using ElteRio.Condition;
using ElteRio.Entity;
using ElteRio.MarketAdapter;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio.TradeApi;
using KNMultiWindow;
using KNPlugin;
using TorriBex.KnMessageBox;
using KNCandlestickMap.Properties;
using TorriBex.KnInstrumentsSelector;
using TorriBex.KnFrameForm;
using System.Linq;

namespace KNCandlestickMap
{
    [KNWindowDescription("K线", WindowType = KNWindowType.Chart, AdapterType = KnAdapter.ADAPTERCHART, Icon = "addcandlestick", IconHover = "addcandlestick_m")]
    public partial class KnCandlestickMap : UserControl, IKNWindow, KnIPlugin
    {
        private static Guid DefaultGuid = Guid.Parse("D5E492AB-BE99-4DA3-BCEC-AEC7AF2560B0");
        //界面显示光标控制
        #region 光标工具

        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern bool ShowCursor(bool show);

        [System.Runtime.InteropServices.DllImport("User32")]
        public static extern void SetCursorPos(int x, int y);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetCursorPos(out Point lpPoint);
        //鼠标当前是否为显示状态
        bool cursorStatus = true;

        /// <summary>  
        /// 设置鼠标显示状态（内部使用）  
        /// </summary>  
        /// <param name="status">是否显示</param>  
        private void SetCursorStatus(bool status)
        {
            // ShowCursor keeps a system counter, so each hide must be matched by one show. The
            // guard makes repeated calls with the same status do nothing.
            if (cursorStatus == status) return;

            cursorStatus = status;
            // Runs on the UI thread because the display counter belongs to the thread that calls
            // it, and this is reached from the render thread.
            Invoke(new Action(() =>
            {
                ShowCursor(status);
            }));
        }
        #endregion

        //K线适配器
        KnCandlestickAdapter adapter = new KnCandlestickAdapter();

        KnCandlestickFactory candlestickFactory = new KnCandlestickFactory();

        KnCustomDrawFactory knCustomDrawFactory;
        /// <summary>
        /// Created on first use with the current configGuid, which is the default GUID until
        /// SetConfigGuid replaces it.
        /// </summary>
        KnCustomDrawFactory customDrawFactory
        {
            get
            {
                if (knCustomDrawFactory == null)
                {
                    knCustomDrawFactory = new KnCustomDrawFactory(configGuid);
                }
                return knCustomDrawFactory;
            }
        }

        KnCandlestickFactory.ApiCallBack callback = null;
        //绘制位图
        Bitmap drawMap = new Bitmap(1, 1);
        //鼠标按下坐标
        Point mouseDownPoint = new Point();
        //鼠标点击坐标
        Point crossPoint = new Point();
        //缓存队列
        List<KnCandlestickBufferParent> buffer = new List<KnCandlestickBufferParent>();
        //是否加载完成
        bool loaded = false;
        //是否初始化完成
        bool initialized = false;
        //是否已按窗口模式初始化
        bool isWindowModeInitialized = false;
        //区间统计
        KnIntervalStatistics statics = null;
        //渲染线程
        Thread renderThread = null;
        //删除条件单菜单
        ToolStripMenuItem delCondition;
        //K线样式
        KnCandlestickStyle candlestickStyle = new KnCandlestickStyle();
        //画线工具窗口
        KnDrawLineTools lineTools = null;
        //线条位置设置
        KnLineLocation lineLocation = null;
        //画线属性
        KnLineToolsAttribute lineToolAttribute = null;
        //标签设置
        KnLabelSet labelSet = null;
        //线条设置
        KnSetLineStyle setLine = null;
        //特殊符号
        KnSysbolTools sysbolTool = null;
        //右键菜单渲染器
        KnUserMenuRenderer renderer = new KnUserMenuRenderer();
        //当前合约
        string instrument = string.Empty;
        //是否取消画线锚定
        bool cancelDraw = false;
        //区间统计标志 0：无 1：初始化中 2：开始统计，统计中
        int statisticsFlag = 0;
        //数据到来前K线是否已经存在
        bool isExistence = false;
        //是否按下shift
        public bool shiftKeyDown = false;
        //画线菜单显示位置
        Point lineMenuPoint = new Point(0, 0);
        //时间设置'
        int timeSpan = 10;
        //自定义周期窗口
        KnCustomCycle customCycle = null;
        //按下画线是否为画线模式
        bool downConstomDrawing = false;
        // 缓存的k线数据
        List<KNCandlestickChartField> candlestickDataMap = new List<KNCandlestickChartField>();
        //设置配置工厂使用的唯一id
        Guid configGuid = DefaultGuid;

        public KnCandlestickMap()
        {
            InitializeComponent();
            KnFrameForm.OnScreenChanged += new EventHandler(KnFrameForm_OnScreenChanged);
            Parameters = new Dictionary<string, object>();
            this.Parameters.Add("InstrumentId", null);
            this.Parameters.Add("Unit", null);
            this.Parameters.Add("Period", null);
            this.Parameters.Add("ConfigGuid", null);
        }


        void KnFrameForm_OnScreenChanged(object sender, EventArgs e)
        {
            UpdateBounds();
        }
        public void Initialize()
        {

            adapter.OnReceiveCandlestickStyle += new KnCandlestickAdapter.ReceiveCandlestickStyle(adapter_OnReceiveCandlestickStyle);//接收合约设置
            adapter.OnReceiveCandlestickData += new KnCandlestickAdapter.ReceiveCandlestickData(adapter_OnReceiveCandlestickData);//收到实时数据
            adapter.OnReceiveCandlestickHistoryData += new KnCandlestickAdapter.ReceiveCandlestickHistoryData(adapter_OnReceiveCandlestickHistoryData);//接收历史数据
            adapter.OnReceiveCandlestickMarket += new KnCandlestickAdapter.ReceiveCandlestickMarket(adapter_OnReceiveCandlestickMarket);//接收tick行情
            adapter.OnReceiveInstrumentChange += new KnCandlestickAdapter.ReceiveInstrumentChange(adapter_OnReceiveInstrumentChange);//接收合约信息，周期，周类型
            adapter.OnReceiveChangePeriodUnit += new KnCandlestickAdapter.ReceiveChangePeriodUnit(adapter_OnReceiveChangePeriodUnit);//接收周期设置
            adapter.OnReceiveDrawLineType += new KnCandlestickAdapter.ReceiveDrawLineType(adapter_OnReceiveDrawLineType);//画线类型
            adapter.OnReceiveDrawLineFuncButton += new KnCandlestickAdapter.ReceiveDrawLineFuncButton(adapter_OnReceiveDrawLineFuncButton);
            adapter.OnRequestGuid += Adapter_OnRequestGuid;
            KnAdapters.RegisterAdapter(adapter, this);
            //注册自定义绘图修改属性的事件

            customDrawFactory.OnModifyLinePoint += CustomDrawFactory_OnModifyLinePoint;
            customDrawFactory.OnOpenLabelSet += CustomDrawFactory_OnOpenLabelSet;
            customDrawFactory.OnCloseLineLocation += CustomDrawFactory_OnCloseLineLocation;
            customDrawFactory.OnSetCustomDrawAttribute += CustomDrawFactory_OnSetCustomDrawAttribute;
            // Background thread, so it never keeps the process alive after the UI exits.
            renderThread = new Thread(ExecAction);
            renderThread.IsBackground = true;
            renderThread.Start();
            initialized = true;
        }

        private Guid Adapter_OnRequestGuid()
        {
            return configGuid;
        }

        private void CustomDrawFactory_OnCloseLineLocation()
        {
            if (lineLocation != null && lineLocation.Visible)
            {
                lineLocation.Close();
            }
        }

        private void CustomDrawFactory_OnOpenLabelSet()
        {
            // Invoked because the draw factory may raise this from the render thread.
            Invoke(new Action(() =>
            {
                if (labelSet != null && labelSet.Visible)
                {
                    labelSet.Close();
                }
                labelSet = new KnLabelSet();
                labelSet.Owner = this.FindForm() as Form;
                labelSet.OnSetLabel += LabelSet_OnSetLabel;
                labelSet.SetStyle(candlestickStyle.labelSetStyle);
                labelSet.Show();
            }));
        }

        void LabelSet_OnSetLabel(string text, bool useFrame, Font usefont)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<string, bool, Font> set = new KnCandlstickBuffer<string, bool, Font>();
                set.type = KnCandlestickBufferEnum.DrawLabelText;
                set.data1 = text;
                set.data2 = useFrame;
                set.data3 = usefont;
                buffer.Add(set);
            }
        }

        /// <summary>
        /// Up zooms in by 5 and Down out by 5, the same step the wheel uses.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Handled)
                return;
            if (e.KeyCode == Keys.Up)
            {
                adapter_OnReceiveZoomChart(5);
            }
            else if (e.KeyCode == Keys.Down)
            {
                adapter_OnReceiveZoomChart(-5);
            }
            base.OnKeyUp(e);
        }
        /// <summary>
        /// 设置画线属性
        /// </summary>
        /// <param name="customDraw"></param>
        private void CustomDrawFactory_OnSetCustomDrawAttribute(KnCustomDraw customDraw)
        {
            // Only an open attribute window is refreshed; a copy is passed so edits there do not
            // change the live line.
            if (lineToolAttribute == null || !lineToolAttribute.Visible)
                return;
            lineToolAttribute.IniView(customDraw.Copy(), false);
        }
        /// <summary>
        /// 按索引修改线条点
        /// </summary>
        /// <param name="lineID"></param>
        /// <param name="data"></param>
        /// <param name="pointIndex"></param>
        private void CustomDrawFactory_OnModifyLinePoint(string lineID, KnCustomData data, int pointIndex, string priceFormat)
        {
            Invoke(new Action(() =>
            {
                LineLocationStuct locationStuct = new LineLocationStuct()
                {
                    candlestickMap = this,
                    candlestickFactory = candlestickFactory,
                    lineID = lineID,
                    data = data,
                    pointIndex = pointIndex,
                    priceFormat = priceFormat
                };
                if (lineLocation != null)
                {
                    lineLocation.Close();
                }
                lineLocation = new KnLineLocation(locationStuct);
                lineLocation.Owner = this.FindForm() as Form;
                lineLocation.SetStyle(candlestickStyle.lineLocationStyle);
                lineLocation.Show();
            }));
        }
        /// <summary>
        /// 修改指定画线点
        /// </summary>
        /// <param name="lineID">线id</param>
        /// <param name="data"></param>
        /// <param name="pointIndex"></param>
        public void ModifyLinePoint(string lineID, KnCustomData data, int pointIndex)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<string, KnCustomData, int> set = new KnCandlstickBuffer<string, KnCustomData, int>();
                set.type = KnCandlestickBufferEnum.ModifyLinePoint;
                set.data1 = lineID;
                set.data2 = data;
                set.data3 = pointIndex;
                buffer.Add(set);
            }
        }
        void statics_EventEndStatics()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.EndStatistics;
                set.data1 = true;
                buffer.Add(set);
            }
        }
        void setParmeters_EventSaveConfig(KnIndicatorConfig indicator)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnIndicatorConfig> set = new KnCandlstickBuffer<KnIndicatorConfig>();
                set.type = KnCandlestickBufferEnum.SaveConfig;
                set.data1 = indicator;
                buffer.Add(set);
            }
        }

        void setParameter_EventSetIndicatorParam(KnIndicatorConfig indicator)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnIndicatorConfig> set = new KnCandlstickBuffer<KnIndicatorConfig>();
                set.type = KnCandlestickBufferEnum.SetIndicatorParams;
                set.data1 = indicator;
                buffer.Add(set);
            }
        }
        void setParameter_EventDelLayerMap(KnLayerConfig layer)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnLayerConfig> set = new KnCandlstickBuffer<KnLayerConfig>();
                set.type = KnCandlestickBufferEnum.DelAssisLayerMap;
                set.data1 = layer;
                buffer.Add(set);
            }
        }

        void setParameter_EventSaveConfig()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.SaveConfig;
                set.data1 = true;
                buffer.Add(set);
            }
        }
        void setParameter_EventAddorDelLayerMap(int flag)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> set = new KnCandlstickBuffer<int>();
                set.type = KnCandlestickBufferEnum.AddOrDelLayer;
                set.data1 = flag;
                buffer.Add(set);
            }
        }
        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {

            adapter.Dispose();
            // The render loop never exits by itself, so Abort is what stops it.
            if (renderThread != null)
            {
                renderThread.Abort();
            }
        }

        public string GetPluginID()
        {
            return "KnCandlestick";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.MainPlugin;
        }

        private void KnCandlestickMap_Load(object sender, EventArgs e)
        {
            candlestickFactory.SetRelativeRectangle(new Rectangle(0, 0, Width, Height));
            candlestickFactory.SetOwner(this.FindForm());
            candlestickFactory.EventStatics += new KnCandlestickFactory.Statics(candlestickFactor_EventStatics);
            // The delegate is stored in a field so it stays alive while native code holds it.
            callback = new KnCandlestickFactory.ApiCallBack(adapter.LibCallBack);
            adapter.OnAddOrDelLayer += new KnCandlestickAdapter.AddOrDelLayer(adapter_OnAddOrDelLayer);//增减副图
            adapter.OnReceiveScrollChart += new KnCandlestickAdapter.ReceiveScrollChart(adapter_OnReceiveScrollChart);//接收左右键
            adapter.OnReceiveZoomChart += new KnCandlestickAdapter.ReceiveZoomChart(adapter_OnReceiveZoomChart);//接收上下键
            adapter.OnReceiveStatistics += new KnCandlestickAdapter.ReceiveStatistics(adapter_OnReceiveStatistics);//收到开始或结束统计
            adapter.OnReciveChangeIndicator += new KnCandlestickAdapter.ReciveChangeIndicator(adapter_OnReciveChangeIndicator);//接收改变指标
            adapter.OnReciveDrawLineStart += new KnCandlestickAdapter.ReciveDrawLineStart(adapter_OnReciveDrawLineStart);//接收开始画线
            adapter.OnReceiveConditionData += new KnCandlestickAdapter.ReceiveConditionData(adapter_OnReceiveConditionData);//条件单
            adapter.OnReceiveConditionLineStyle += new KnCandlestickAdapter.ReceiveConditionLineStyle(adapter_OnReceiveConditionLineStyle);//条件单样式
            adapter.OnReceivePositionLineStyle += new KnCandlestickAdapter.ReceivePositionLineStyle(adapter_OnReceivePositionLineStyle);//持仓样式
            adapter.OnReceiveRefresh += new KnCandlestickAdapter.ReceiveRefresh(adapter_OnReceiveRefresh);//重绘
            adapter.OnShowCustonCycle += new KnCandlestickAdapter.ShowCustonCycle(adapter_OnShowCustonCycle);//显示自定义周期
            adapter.OnHandicapVisible += new KnCandlestickAdapter.HandicapVisible(adapter_OnHandicatorVistable);//切换到K线图
            adapter.OnReceiveSetSysConfig += new KnCandlestickAdapter.ReceiveSetSysConfig(adapter_OnReceiveSetSysConfig);
            adapter.OnReceiveDrawLoading += new KnCandlestickAdapter.ReceiveDrawLoading(adapter_OnReceiveDrawLoading);
            adapter.OnReceivePositionData += Adapter_OnReceivePositionData;
            adapter.OnReceiveClearAllCustomDraw += OnReceiveClearAllCustomDraw;//清除所有画线
            adapter.OnReceiveDispose += Adapter_OnReceiveDispose;
            adapter.OnCloseDrawLineTools += Adapter_OnCloseDrawLineTools;
            adapter.OnCloseChildForm += Adapter_OnCloseChildForm;
            adapter.OnClearAllLines += Adapter_OnClearAllLines;
            adapter.OnCancleDrawingCustomLine += Adapter_OnCancleDrawingCustomLine;
            adapter.OnMarketDisconnected += Adapter_OnMarketDisconnected;
            this.MouseWheel += new MouseEventHandler(KnCandlestickMap_MouseWheel);//鼠标中键
            this.Leave += KnCandlestickMap_Leave;
            // Handlers are attached before Start, so no early adapter event is lost.
            adapter.Start();
            KnCustomDrawCenter.StartCustomDrawCenter();
            KnCustomDrawCenter.OnReceiveCustomDrawInfo += KnCustomDrawCenter_OnReceiveCustomDrawInfo;
            this.KnCandlestickMenu.Font = KnFontHelper.MenuDefaultFont;
            this.cmsCustomDrawMenu.Font = KnFontHelper.MenuDefaultFont;
            loaded = true;
            Loaded?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// 收到自定义绘图信息
        /// </summary>
        /// <param name="customItem"></param>
        /// <param name="action">0 添加 1 登出 -1 编辑</param>
        private void KnCustomDrawCenter_OnReceiveCustomDrawInfo(Guid guid, KnCustomDraw customItem, int action)
        {
            Console.WriteLine("收到绘图消息{0} {1}", customItem, action);
            // The draw center broadcasts to every chart; only messages for this window's config
            // GUID are taken.
            if (guid == configGuid)
            {
                OnReceiveLineTool(customItem, action);
            }

        }

        private void Adapter_OnReceiveDispose()
        {
            KnCustomDrawCenter.DestoryCustomDrawCenter();
        }

        private void OnReceiveClearAllCustomDraw()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> line = new KnCandlstickBuffer<int>();
                line.type = KnCandlestickBufferEnum.ClearAllCustomDraw;
                buffer.Add(line);
            }

        }

        private void OnReceiveLineTool(KnCustomDraw line, int action)
        {
            lock (buffer)
            {
                KnCandlstickBuffer line1 = new KnCandlstickBuffer();
                line1.type = KnCandlestickBufferEnum.PushCustomDraw;
                line1.data1 = line;
                line1.data2 = action;
                buffer.Add(line1);
            }

        }

        private void adapter_OnReceiveSetSysConfig()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> line1 = new KnCandlstickBuffer<bool>();
                line1.type = KnCandlestickBufferEnum.SystemConfigChange;
                line1.data1 = true;
                buffer.Add(line1);
            }
        }

        private void Adapter_OnReceivePositionData(KNTPositionTotalField position)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KNTPositionTotalField> set = new KnCandlstickBuffer<KNTPositionTotalField>();
                set.type = KnCandlestickBufferEnum.PushPositionLine;
                set.data1 = position;
                buffer.Add(set);
            }
        }

        private void adapter_OnReceiveDrawLoading(bool drawFlag)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.LoadingStatus;
                set.data1 = drawFlag;
                buffer.Add(set);
            }
        }

        private void adapter_OnAddOrDelLayer(int flag)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> set = new KnCandlstickBuffer<int>();
                set.type = KnCandlestickBufferEnum.AddAssisLayerMap;
                set.data1 = flag;
                buffer.Add(set);
            }
        }

        private void KnCandlestickMap_Leave(object sender, EventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.EndStatistics;
                set.data1 = true;
                buffer.Add(set);
            }
        }
        void adapter_OnHandicatorVistable()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.HandicapVisible;
                set.data1 = true;
                buffer.Add(set);
            }
        }
        void adapter_OnShowCustonCycle()
        {
            if (customCycle != null)
                return;
            List<KNPeriodUnit> unitList = new List<KNPeriodUnit> { KNPeriodUnit.KN_PERIOD_MIN, KNPeriodUnit.KN_PERIOD_HOUR, KNPeriodUnit.KN_PERIOD_DAY, KNPeriodUnit.KN_PERIOD_MONTH, KNPeriodUnit.KN_PERIOD_YEAR };
            customCycle = new KnCustomCycle(unitList);
            customCycle.Owner = this.FindForm() as Form;
            customCycle.FormClosed += CustomCycle_FormClosed;
            customCycle.SetStyle(candlestickStyle.CustomCycleStyle);
            customCycle.Show();
            customCycle.Focus();
        }

        private void CustomCycle_FormClosed(object sender, FormClosedEventArgs e)
        {
            customCycle = null;
        }

        void adapter_OnReceiveRefresh()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.Refresh;
                set.data1 = true;
                buffer.Add(set);
            }
        }
        void adapter_OnReceivePositionLineStyle(KnPositionLineStyle positionLineStyle)
        {
            SetPositionLineStyle(positionLineStyle);
        }
        private void SetPositionLineStyle(KnPositionLineStyle positionLineStyle)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnPositionLineStyle> set = new KnCandlstickBuffer<KnPositionLineStyle>();
                set.type = KnCandlestickBufferEnum.SetPositionLineStyle;
                set.data1 = positionLineStyle;
                buffer.Add(set);
            }
        }
        void adapter_OnReceiveConditionLineStyle(KnConditionLineStyle conditionLineStyle)
        {
            SetConditionLineStyle(conditionLineStyle);
        }

        private void SetConditionLineStyle(KnConditionLineStyle conditionLineStyle)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnConditionLineStyle> set = new KnCandlstickBuffer<KnConditionLineStyle>();
                set.type = KnCandlestickBufferEnum.SetDrawLineConditionStyle;
                set.data1 = conditionLineStyle;
                buffer.Add(set);
            }
        }
        void adapter_OnReceiveConditionData(KnCondition condition)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnCondition> set = new KnCandlstickBuffer<KnCondition>();
                set.type = KnCandlestickBufferEnum.PushCondition;
                set.data1 = condition;
                buffer.Add(set);
            }
        }
        void adapter_OnReciveDrawLineStart(int value, KNTDirection direction, KNTOffset offset)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int, KNTDirection, KNTOffset> set = new KnCandlstickBuffer<int, KNTDirection, KNTOffset>();
                set.type = KnCandlestickBufferEnum.DrawLineCondition;
                set.data1 = value;
                set.data2 = direction;
                set.data3 = offset;
                buffer.Add(set);
            }

        }
        void adapter_OnReciveChangeIndicator(string indicatorName)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.SwitchIndicator;
                set.data1 = indicatorName;
                buffer.Add(set);
            }



        }
        void adapter_OnReceiveStatistics(bool isStart)
        {
            // Repeated start requests while active are dropped, and only a focused chart reacts.
            if (shiftKeyDown && isStart || !this.Focused)
                return;
            shiftKeyDown = isStart;
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.StartOrCloseStastistics;
                set.data1 = isStart;
                buffer.Add(set);
            }

        }
        void adapter_OnReceiveCandlestickStyle(KnCandlestickStyle style)
        {
            SetStyle(style);
        }

        private void SetStyle(KnCandlestickStyle style)
        {
            candlestickStyle = style;
            if (customCycle != null && customCycle.Visible == true)
            {
                customCycle.SetStyle(candlestickStyle.CustomCycleStyle);
            }
            if (statics != null && statics.Visible == true)
            {
                statics.SetStyle(candlestickStyle.IntervalStatisticsStyle);
            }
            if (lineTools != null && lineTools.Visible)
            {
                lineTools.SetStyle(candlestickStyle.drawlineToolStyle);
            }
            if (lineLocation != null && lineLocation.Visible)
            {
                lineLocation.SetStyle(candlestickStyle.lineLocationStyle);
            }
            if (lineToolAttribute != null && lineToolAttribute.Visible)
            {
                lineToolAttribute.SetStyle(candlestickStyle.lineAttributeStyle);
            }
            if (labelSet != null && labelSet.Visible)
            {
                labelSet.SetStyle(candlestickStyle.labelSetStyle);
            }
            if (setLine != null && setLine.Visible)
            {
                setLine.SetStyle(candlestickStyle.drawlineToolStyle.setLineStyle);
            }
            if (sysbolTool != null && sysbolTool.Visible)
            {
                sysbolTool.SetStyle(candlestickStyle.drawlineToolStyle.sysbolToolsStyle);
            }

            renderer.SetToolStripType(style.toolStripStyle);
            KnCandlestickMenu.Renderer = renderer;
            lock (buffer)
            {
                KnCandlstickBuffer<KnCandlestickStyle> set = new KnCandlstickBuffer<KnCandlestickStyle>();
                set.type = KnCandlestickBufferEnum.SetCandlestickStyle;
                set.data1 = style;
                buffer.Add(set);
            }

        }

        private void Adapter_OnCloseDrawLineTools()
        {
            if (lineTools != null && lineTools.Visible)
            {
                lineTools.Close();
            }
            customDrawFactory.CancleCustomDrawing();
        }
        void Adapter_OnCloseChildForm()
        {
            if (lineToolAttribute != null && lineToolAttribute.Visible)
            {
                lineToolAttribute.Close();
            }
            if (lineLocation != null && lineLocation.Visible)
            {
                lineLocation.Close();
            }
            if (sysbolTool != null && sysbolTool.Visible)
            {
                sysbolTool.Close();
            }
            if (setLine != null && setLine.Visible)
            {
                setLine.Close();
            }
            if (labelSet != null && labelSet.Visible)
            {
                labelSet.Close();
            }
        }
        /// <summary>
        /// 清除所有线条
        /// </summary>
        private void Adapter_OnClearAllLines()
        {
            if (KnMessageShow.ShowDialog("是否清除所有线条？", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.DeleteAllCustomLine;
                buffer.Add(set);
            }
        }
        /// <summary>
        /// 行情断开时返回窗口是否可见
        /// </summary>
        private bool Adapter_OnMarketDisconnected()
        {
            // Read through Invoke, since the adapter asks from another thread.
            return (bool)Invoke(new Func<bool>(() => this.Visible));
        }
        /// <summary>
        /// 取消画线
        /// </summary>
        private void Adapter_OnCancleDrawingCustomLine()
        {
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.CancleDrawingCustomLine;
                buffer.Add(set);
            }
        }
        void candlestickFactor_EventStatics(List<KNCandlestickData> data)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<List<KNCandlestickData>> set = new KnCandlstickBuffer<List<KNCandlestickData>>();
                set.type = KnCandlestickBufferEnum.ShowStatistics;
                set.data1 = data;
                buffer.Add(set);
            }
        }
        void statics_EventStaticsMove(int direction, int value)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int, int> set = new KnCandlstickBuffer<int, int>();
                set.type = KnCandlestickBufferEnum.StatisticsMove;
                set.data1 = direction;
                set.data2 = value;
                buffer.Add(set);
            }
        }
        void adapter_OnReceiveZoomChart(int value)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> set = new KnCandlstickBuffer<int>();
                set.type = KnCandlestickBufferEnum.ZoomChart;
                set.data1 = value;
                buffer.Add(set);
            }
        }

        void adapter_OnReceiveScrollChart(int offset)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> set = new KnCandlstickBuffer<int>();
                set.type = KnCandlestickBufferEnum.ScrollChart;
                set.data1 = offset;
                buffer.Add(set);
            }
        }
        void adapter_OnReceiveInstrumentChange(KNInstrumentField instrument, bool mdExists, KNDtSrvMarketDataField market, int unit, int period)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KNInstrumentField, bool, KNDtSrvMarketDataField, int, int> menu = new KnCandlstickBuffer<KNInstrumentField, bool, KNDtSrvMarketDataField, int, int>();
                menu.type = KnCandlestickBufferEnum.InstrumentChange;
                menu.data1 = instrument;
                menu.data2 = mdExists;
                menu.data3 = market;
                menu.data4 = unit;
                menu.data5 = period;
                buffer.Add(menu);
                // The instrument is saved only when it differs from this.instrument.
                if (instrument.szInstrumentID != this.instrument)
                {
                    this.instrument = instrument.szInstrumentID;
                    Parameters["InstrumentId"] = instrument.szInstrumentID;
                    NeedSaveCount++;
                }
            }

            // Lines are queued after the factory rebuild, so they load into the new instrument and
            // period; the clear runs first so old lines are not kept.
            OnReceiveClearAllCustomDraw();
            List<KnCustomDraw> customDraws = KnCustomDrawCenter.GetGroupCustomDraw(configGuid, instrument.szInstrumentID, unit, period);
            foreach (KnCustomDraw customItem in customDraws)
            {
                OnReceiveLineTool(customItem, 0);
            }
        }
        void adapter_OnReceiveChangePeriodUnit(string instrumentID, int unit, int period)
        {
            Parameters["Period"] = period;
            Parameters["Unit"] = (KNPeriodUnit)unit;
            NeedSaveCount++;
            lock (buffer)
            {
                KnCandlstickBuffer<int, KNPeriodUnit> set = new KnCandlstickBuffer<int, KNPeriodUnit>();
                set.type = KnCandlestickBufferEnum.SwitchPeriodUnit;
                set.data1 = period;
                set.data2 = (KNPeriodUnit)unit;
                buffer.Add(set);
            }

            OnReceiveClearAllCustomDraw();
            List<KnCustomDraw> customDraws = KnCustomDrawCenter.GetGroupCustomDraw(configGuid, instrumentID, unit, period);
            foreach (KnCustomDraw customItem in customDraws)
            {
                OnReceiveLineTool(customItem, 0);
            }
        }
        void adapter_OnReceiveCandlestickMarket(KNDtSrvMarketDataField data)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KNDtSrvMarketDataField> set = new KnCandlstickBuffer<KNDtSrvMarketDataField>();
                set.type = KnCandlestickBufferEnum.CandlestickTickMarket;
                set.data1 = data;
                buffer.Add(set);
            }
        }

        void adapter_OnReceiveCandlestickHistoryData(KNDtSrvRspCandlestickDataField[] data, string instrumentID, int unit)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KNDtSrvRspCandlestickDataField[], string, int> set = new KnCandlstickBuffer<KNDtSrvRspCandlestickDataField[], string, int>();
                set.type = KnCandlestickBufferEnum.HistoryData;
                set.data1 = data;
                set.data2 = instrumentID;
                set.data3 = unit;
                buffer.Add(set);
            }


        }
        void adapter_OnReceiveDrawLineFuncButton(KnDrawLineFuncButton buttonType)
        {
            if (buttonType == KnDrawLineFuncButton.Delete)
            {
                lock (buffer)
                {
                    KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                    set.type = KnCandlestickBufferEnum.SetDeleteLineStatus;
                    set.data1 = true;
                    buffer.Add(set);
                }
            }
            else if (buttonType == KnDrawLineFuncButton.DeleteAll)
            {
                if (KnMessageShow.ShowDialog("是否删除所有线条？", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;
                lock (buffer)
                {
                    KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                    set.type = KnCandlestickBufferEnum.DeleteAllCustomLine;
                    buffer.Add(set);
                }
            }
            else if (buttonType == KnDrawLineFuncButton.SetLine)
            {
                ShowSetLine();
            }
        }
        void adapter_OnReceiveDrawLineType(KnCustomDrawType lineType)
        {
            if (lineType == KnCustomDrawType.Sign)
            {
                ShowSetSysbol();
            }
            else
            {
                lock (buffer)
                {
                    KnCandlstickBuffer<KnCustomDrawType> set = new KnCandlstickBuffer<KnCustomDrawType>();
                    set.type = KnCandlestickBufferEnum.StartCustomDrawLine;
                    set.data1 = lineType;
                    buffer.Add(set);
                }
            }
        }

        void adapter_OnReceiveCandlestickData(KNDtSrvCandlestickDataField data)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KNDtSrvCandlestickDataField> set = new KnCandlstickBuffer<KNDtSrvCandlestickDataField>();
                set.type = KnCandlestickBufferEnum.CandlestickTickData;
                set.data1 = data;
                buffer.Add(set);
            }

        }
        void ShowSetLine()
        {
            if (setLine != null && setLine.Visible == true)
            {
                setLine.Close();
            }
            setLine = new KnSetLineStyle();
            setLine.Owner = this.FindForm() as Form;
            setLine.SetStyle(candlestickStyle.drawlineToolStyle.setLineStyle);
            setLine.Show();
        }
        void ShowSetSysbol()
        {
            if (sysbolTool != null && sysbolTool.Visible == true)
            {
                sysbolTool.Close();
            }
            sysbolTool = new KnSysbolTools();
            sysbolTool.Owner = this.FindForm() as Form;
            sysbolTool.OnSysbolToolSelect += new KnSysbolTools.SysbolToolSelect(sysbolTool_OnSysbolToolSelect);
            sysbolTool.SetStyle(candlestickStyle.drawlineToolStyle.sysbolToolsStyle);
            sysbolTool.Show();
        }
        void sysbolTool_OnSysbolToolSelect(SysbolToolType sysbolType, Color foreColor, Color lineColor)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<KnCustomDrawType, SysbolToolType, Color, Color> set = new KnCandlstickBuffer<KnCustomDrawType, SysbolToolType, Color, Color>();
                set.type = KnCandlestickBufferEnum.DrawSysbolTool;
                set.data1 = KnCustomDrawType.Sign;
                set.data2 = sysbolType;
                set.data3 = foreColor;
                set.data4 = lineColor;
                buffer.Add(set);
            }
        }
        private void KnCandlestickMap_SizeChanged(object sender, EventArgs e)
        {
            if (this.Width == 0 || this.Height == 0)
                return;
            lock (buffer)
            {
                KnCandlstickBuffer<Rectangle> set = new KnCandlstickBuffer<Rectangle>();
                set.type = KnCandlestickBufferEnum.SizeChanged;
                set.data1 = this.ClientRectangle;
                buffer.Add(set);
            }
        }

        void KnCandlestickMap_MouseWheel(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<int> set = new KnCandlstickBuffer<int>();
                set.type = KnCandlestickBufferEnum.MouseWheel;
                set.data1 = e.Delta;
                buffer.Add(set);
            }
        }
        void KnCandlestickMap_MouseMove(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<Point> set = new KnCandlstickBuffer<Point>();
                set.type = KnCandlestickBufferEnum.MouseMove;
                set.data1 = e.Location;
                buffer.Add(set);
            }
        }

        void KnCandlestickMap_MouseDown(object sender, MouseEventArgs e)
        {
            crossPoint = e.Location;
            lock (buffer)
            {
                KnCandlstickBuffer<Point, int, int> set = new KnCandlstickBuffer<Point, int, int>();
                set.type = KnCandlestickBufferEnum.MouseDown;
                set.data1 = e.Location;
                set.data2 = e.Clicks;
                set.data3 = e.Button == MouseButtons.Left ? 0 : 1;
                buffer.Add(set);
            }
        }

        void KnCandlestickMap_MouseUp(object sender, MouseEventArgs e)
        {
            lock (buffer)
            {
                // A release at the press point without the right button is a click, which toggles
                // the crosshair.
                if (e.Location == crossPoint && e.Button != MouseButtons.Right)
                {
                    KnCandlstickBuffer<Point> set = new KnCandlstickBuffer<Point>();
                    set.type = KnCandlestickBufferEnum.CrossShow;
                    set.data1 = e.Location;
                    buffer.Add(set);
                }
                KnCandlstickBuffer<Point, int> set1 = new KnCandlstickBuffer<Point, int>();
                set1.type = KnCandlestickBufferEnum.MouseUp;
                set1.data1 = e.Location;
                set1.data2 = e.Button == MouseButtons.Left ? 0 : 1;
                buffer.Add(set1);
            }


        }

        void SwitchCycleItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            int timespan = 0;
            KNPeriodUnit unit = KNPeriodUnit.KN_PERIOD_MIN;
            // Each item sets the period count and unit and tells the platform which main view to
            // show. An unmatched item sends 1 minute with count 0.
            if (tsmi.Name == DayMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_DAY;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Day", true });
            }
            else if (tsmi.Name == WeekMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_WEEK;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Week", true });
            }
            else if (tsmi.Name == MonthMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_MONTH;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Month", true });
            }
            else if (tsmi.Name == SeasonMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_QUARTER;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Season", true });
            }
            else if (tsmi.Name == YearsMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_YEAR;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "year", true });
            }
            else if (tsmi.Name == OneMinuteMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_MIN;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "OneMinutes", true });
            }
            else if (tsmi.Name == ThreeMinuteMenuItem.Name)
            {
                timespan = 3;
                unit = KNPeriodUnit.KN_PERIOD_MIN;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "ThreeMinutes", true });
            }
            else if (tsmi.Name == FiveMinuteMenuItem.Name)
            {
                timespan = 5;
                unit = KNPeriodUnit.KN_PERIOD_MIN;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "FiveMinutes", true });
            }
            else if (tsmi.Name == FifteemMinuteMenuItem.Name)
            {
                timespan = 15;
                unit = KNPeriodUnit.KN_PERIOD_MIN;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "FifteenMinutes", true });
            }
            else if (tsmi.Name == ThrityMinuteMenuItem.Name)
            {
                timespan = 30;
                unit = KNPeriodUnit.KN_PERIOD_MIN;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "ThirtyMinutes", true });
            }
            else if (tsmi.Name == OneHoursMenuItem.Name)
            {
                timespan = 1;
                unit = KNPeriodUnit.KN_PERIOD_HOUR;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "OneHour", true });
            }
            else if (tsmi.Name == FourHoursMenuItem.Name)
            {
                timespan = 4;
                unit = KNPeriodUnit.KN_PERIOD_HOUR;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "FourHour", true });
            }
            adapter.SendMessage(KnOperMessage.CUTPERIODUNIT, new object[] { (int)unit, timespan });
        }

        void AddLayer_Click(object sender, EventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.AddOrDelLayer;
                set.data1 = true;
                buffer.Add(set);
            }
        }

        void KnCandlestickMenu_Opened(object sender, EventArgs e)
        {

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Actived?.Invoke(this, EventArgs.Empty);
            base.OnMouseDown(e);
        }
        void tempIndicator_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            KnSetParameters k = new KnSetParameters();
            k.EventSaveConfig += new KnSetParameters.SaveConfig(setParmeters_EventSaveConfig);
            KnIndicatorConfig config = (KnIndicatorConfig)tool.Tag;
            if (config.indicatorParms.Count == 0)
            {
                KnMessageShow.ShowDialog("此指标无需设置参数", String.Empty);
            }
            else
            {
                k.SetParameter(candlestickFactory, config);
                k.SetStyle(candlestickStyle.SetParameterStyle);
                k.ShowDialog();
            }

        }
        void delMapTool_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            lock (buffer)
            {
                KnCandlstickBuffer<KnLayerConfig> set = new KnCandlstickBuffer<KnLayerConfig>();
                set.type = KnCandlestickBufferEnum.DelAssisLayerMap;
                set.data1 = (KnLayerConfig)tool.Tag;
                buffer.Add(set);
            }
        }



        /// <summary>
        /// The per-opening items are removed so the next opening does not add them twice.
        /// </summary>
        private void KnCandlestickMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (delCondition != null)
            {
                KnCandlestickMenu.Items.Remove(delCondition);
            }
            DelLayer.DropDownItems.Clear();
            SetPar.DropDownItems.Clear();
        }

        private void QuotationlistClick(object sender, EventArgs e)
        {
            //报价列表按钮单击事件
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.AddToNewBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.MarketBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.UpdateTradeButton, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETTRADEVISIBLE, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETTRADEVISIBLE, new object[] { });

            //显示行情表格，设置上下键所属表格为行情表格
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Market", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Market", true });

            //设置合约指向上一次打开的合约
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETROW0, new object[] { "", true, true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTRADEVISIBLE, new object[] { true });
        }

        private void Optionallist_Click(object sender, EventArgs e)
        {//自选列表单击事件
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.AddToNewBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.MarketBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.UpdateTradeButton, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETTRADEVISIBLE, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETTRADEVISIBLE, new object[] { });

            // This local hides the field and is always empty here, so the environment value is
            // always read first.
            string instrument = string.Empty;
            //判断是否从持仓表格跳转而来
            if (instrument == string.Empty)
            {
                instrument = KnDataCenter.GetEnvironmentIns("Optional");
            }
            var f = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null);
            if (f.ToString() == "Tick")
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT, null).ToString();
            }
            else if (f.ToString() == "Candlestick")
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT, null).ToString();
            }
            //判断是否为K线转报价
            if (instrument == string.Empty)
            {
                instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW, null).ToString();
            }

            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.BtnMarket_Click, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, new object[] { instrument});
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, new object[] { instrument });
            //显示行情表格，设置上下键所属表格为行情表格
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Optional", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Optional", true });

            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTRADEVISIBLE, new object[] { true });
        }
        /// <summary>
        /// 切换分时图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tickMap_Click(object sender, EventArgs e)
        {
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.AddToNewBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.MarketBtn, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.UpdateTradeButton, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETTRADEVISIBLE, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETTRADEVISIBLE, new object[] { });

            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Tick", true });
            //平台包操作控制窗口，用于切换主窗口
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Tick", true });
            //当前合约
            string instrument = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT, null).ToString();
            //向分时图适配器发送，刷新合约信息
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
            //向分时图适配器发送，重绘
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
        }

        private void AddOrCancel_Click(object sender, EventArgs e)
        {
            if (Convert.ToBoolean(AddOrCancel.Tag))
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ADDMARKETOPTIONAL, new object[] { adapter.GetInstrumentID() });
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.ADDMARKETOPTIONAL, new object[] { adapter.GetInstrumentID() });
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.REMOVEMARKETOPTIONAL, new object[] { adapter.GetInstrumentID() });
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.REMOVEMARKETOPTIONAL, new object[] { adapter.GetInstrumentID() });
            }
        }
        /// <summary>
        /// Resets every part of statistics mode; it is safe to call when statistics is not active.
        /// </summary>
        void CloseStatics()
        {
            statisticsFlag = 0;
            candlestickFactory.CloseStatics();
            candlestickFactory.ClosePopup();
            shiftKeyDown = false;
            if (statics != null && statics.isShow == true)
            {
                statics.Close();
            }
        }

        /// <summary>
        /// Render loop run on a background thread: every 10 ms it drains the buffer queue, applies
        /// each queued action in arrival order, and repaints only if at least one action asked for
        /// it. All factory state is changed here, so UI-thread handlers only enqueue and never
        /// touch the factories directly.
        /// </summary>
        public void ExecAction()
        {
            while (true)
            {
                // The 10 ms sleep caps the loop near 100 passes a second; events that arrive in
                // between are batched into one repaint.
                Thread.Sleep(10);
                // Until the window handle exists, Invoke and CreateGraphics would throw, so the
                // queue is left untouched and keeps growing until the handle is created.
                if (!this.IsHandleCreated)
                    continue;

                //是否重绘图的标志
                bool applyFlag = false;
                //开始处理缓存里的消息
                KnCandlestickBufferParent[] parents = null;
                // This count is read without the lock; a stale zero only delays the work to the
                // next pass, because the real copy below is taken under the lock.
                if (buffer.Count == 0)
                    continue;
                // The queue is copied and cleared under the lock, so producers are blocked only
                // for the copy and not while the actions run.
                lock (buffer)
                {
                    //将所有缓存内容转移，并清除原始缓存
                    parents = new KnCandlestickBufferParent[buffer.Count];
                    buffer.CopyTo(parents);
                    buffer.Clear();
                }
                foreach (KnCandlestickBufferParent parent in parents)
                {
                    switch (parent.type)
                    {
                        // A new instrument tears the factory down and rebuilds it. Instrument,
                        // last tick and period must be set before CreateFactory, which reads them.
                        // data4 is the unit and data5 the period, in the order
                        // adapter_OnReceiveInstrumentChange stores them.
                        case KnCandlestickBufferEnum.InstrumentChange:
                            // Records whether market data existed before the candles arrived;
                            // DealCandlestickTickMarket rebuilds the factory on the first tick
                            // when this is false.
                            isExistence = parent.GetData2<bool>();
                            CloseStatics();
                            candlestickFactory.DestoryFactory();
                            candlestickFactory.SetInstrument(parent.GetData1<KNInstrumentField>());
                            candlestickFactory.SetLastMarket(parent.GetData3<KNDtSrvMarketDataField>());
                            candlestickFactory.SetPeriodUnit(parent.GetData5<int>(), (KNPeriodUnit)parent.GetData4<int>());
                            candlestickFactory.CreateFactory(callback, configGuid);

                            // The drawing factory is pointed at the rebuilt chart factory, so user
                            // lines are projected onto the new instrument and period.
                            customDrawFactory.SetCandlestickFactory(candlestickFactory);
                            customDrawFactory.ChangeInstrument(parent.GetData1<KNInstrumentField>().szInstrumentID);
                            customDrawFactory.SetUnit(parent.GetData5<int>(), (KNPeriodUnit)parent.GetData4<int>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.HistoryData:
                            candlestickFactory.ReceiveHistoryData(parent.GetData1<KNDtSrvRspCandlestickDataField[]>(), parent.GetData2<string>(), (KNPeriodUnit)parent.GetData3<int>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SwitchPeriodUnit:
                            CloseStatics();
                            candlestickFactory.SetPeriodUnit(parent.GetData1<int>(), parent.GetData2<KNPeriodUnit>());
                            customDrawFactory.SetUnit(parent.GetData1<int>(), parent.GetData2<KNPeriodUnit>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.CandlestickTickMarket:
                            DealCandlestickTickMarket(parent.GetData1<KNDtSrvMarketDataField>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.CandlestickTickData:
                            candlestickFactory.ReceiveRtimeData(parent.GetData1<KNDtSrvCandlestickDataField>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SizeChanged:
                            CloseStatics();
                            candlestickFactory.SetRelativeRectangle(parent.GetData1<Rectangle>());
                            applyFlag = true;
                            break;

                        // This buffer type is untyped, so data2 is the action code from
                        // KnCustomDrawCenter: 0 add, 1 remove, -1 edit.
                        case KnCandlestickBufferEnum.PushCustomDraw:
                            customDrawFactory.SetCustomDrawLine((KnCustomDraw)parent.GetData1(), (int)parent.GetData2());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.ClearAllCustomDraw:
                            customDrawFactory.ClearAllCustomDrawLine();
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.StartCustomDrawLine:
                            if (candlestickFactory.GetCrossState())
                            {
                                candlestickFactory.CloseCross();
                            }
                            customDrawFactory.SetDrawLineFlag(parent.GetData1<KnCustomDrawType>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.DrawLabelText:
                            customDrawFactory.SetLabelText(parent.GetData1<string>(), parent.GetData2<bool>(), parent.GetData3<Font>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.DrawSysbolTool:
                            customDrawFactory.SetDrawLineFlag(parent.GetData1<KnCustomDrawType>(), parent.GetData2<SysbolToolType>(), parent.GetData3<Color>(), parent.GetData4<Color>());
                            applyFlag = true;
                            break;
                        // Sends the edited line to the draw center without repainting here; the
                        // center's echo comes back through OnReceiveLineTool, which queues
                        // SetLineTool and repaints then.
                        case KnCandlestickBufferEnum.SetDrawLineAttribute:
                            KnCustomDrawCenter.SetCustomDraw(configGuid, (KnCustomDraw)parent.GetData1());
                            break;
                        case KnCandlestickBufferEnum.SetDeleteLineStatus:
                            customDrawFactory.SetDeleteLineStatus(parent.GetData1<bool>());
                            break;
                        case KnCandlestickBufferEnum.ModifyLinePoint:
                            customDrawFactory.ModifyLinePointByIndex(parent.GetData1<string>(), parent.GetData2<KnCustomData>(), parent.GetData3<int>());
                            applyFlag = true;
                            break;
                        // While a user line is being drawn, wheel, zoom and scroll are ignored, so
                        // the axes stay fixed under the points being placed.
                        case KnCandlestickBufferEnum.MouseWheel:
                            if (customDrawFactory.GetCustomDrawing())
                            {
                                break;
                            }
                            CloseStatics();
                            // Only the sign of the wheel delta is used: any positive value zooms
                            // by +5 and anything else by -5, the same step as the Up and Down
                            // keys.
                            candlestickFactory.MouseWheel(parent.GetData1<int>() > 0 ? 5 : -5);
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.MouseMove:
                            applyFlag = true;
                            DealMouseMove(parent.GetData1<Point>());
                            break;
                        case KnCandlestickBufferEnum.MouseDown:
                            applyFlag = true;
                            DealMouseDown(parent.GetData1<Point>(), parent.GetData2<int>(), parent.GetData3<int>());
                            break;
                        case KnCandlestickBufferEnum.MouseUp:
                            applyFlag = true;
                            DealMouseUp(parent.GetData1<Point>(), parent.GetData2<int>());
                            break;
                        case KnCandlestickBufferEnum.MouseLeave:
                            SetCursorStatus(true);
                            break;
                        // No crosshair while a condition line is being placed, or while a user
                        // line is being drawn or was being drawn when the button went down.
                        case KnCandlestickBufferEnum.CrossShow:
                            if (candlestickFactory.GetDrawLineFlag())
                            {
                                break;
                            }
                            if (customDrawFactory.GetCustomDrawing() || downConstomDrawing)
                            {
                                break;
                            }
                            candlestickFactory.CallCross(parent.GetData1<Point>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.ZoomChart:
                            if (customDrawFactory.GetCustomDrawing())
                            {
                                break;
                            }
                            CloseStatics();
                            candlestickFactory.SetBarSize(parent.GetData1<int>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.ScrollChart:
                            applyFlag = DealScrollChart(parent.GetData1<int>());
                            break;
                        // Passes only when data1 is true; a false flag still asks for a repaint,
                        // although nothing changes.
                        case KnCandlestickBufferEnum.AddOrDelLayer:
                            if (parent.GetData1<bool>())
                            {
                                candlestickFactory.AddLayerMap();
                                candlestickFactory.SaveConfig();
                            }
                            applyFlag = true;
                            break;
                        // Both SaveConfig sources share this case. The factory is rebuilt so saved
                        // indicator parameters take effect. applyFlag is left false, so the
                        // repaint comes from a later event.
                        case KnCandlestickBufferEnum.SaveConfig:
                            candlestickFactory.SetIndicatorParam(parent.GetData1<KnIndicatorConfig>());
                            candlestickFactory.SaveConfig();
                            candlestickFactory.DestoryFactory();
                            candlestickFactory.CreateFactory(callback, configGuid);
                            applyFlag = false;
                            break;
                        // The factory is rebuilt only when the layer was actually removed. No
                        // repaint is asked for here.
                        case KnCandlestickBufferEnum.DelAssisLayerMap:
                            if (candlestickFactory.DeleteLayerMap(parent.GetData1<KnLayerConfig>()))
                            {
                                candlestickFactory.SaveConfig();
                                candlestickFactory.DestoryFactory();
                                candlestickFactory.CreateFactory(callback, configGuid);
                            }
                            break;
                        case KnCandlestickBufferEnum.SetIndicatorParams:
                            candlestickFactory.SetIndicatorParam(parent.GetData1<KnIndicatorConfig>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.StartOrCloseStastistics:
                            applyFlag = DealStartOrCloseStatistics(parent.GetData1<bool>());
                            break;
                        case KnCandlestickBufferEnum.StatisticsMove:
                            candlestickFactory.StaticsMove(parent.GetData1<int>(), parent.GetData2<int>());
                            applyFlag = true;
                            break;
                        // The style is replaced on this thread as well, because SetStyle already
                        // assigned it on the UI thread. Resource strings are pushed again each
                        // time a style is applied.
                        case KnCandlestickBufferEnum.SetCandlestickStyle:
                            candlestickStyle = parent.GetData1<KnCandlestickStyle>();
                            candlestickFactory.SetCandlestickStyle(parent.GetData1<KnCandlestickStyle>());
                            candlestickFactory.SetCrossText(Resources.timeText, Resources.openPrice, Resources.highest, Resources.minimum, Resources.closePrice,
                                Resources.volume, Resources.rising, Resources.range);
                            candlestickFactory.SetTitleText(Resources.lastPriceTitle, Resources.openPriceTitle, Resources.highestPriceTitle, Resources.lowestPriceTitle, Resources.yesterdayPriceTitle);
                            candlestickFactory.SetLoadText(Resources.loadText);
                            applyFlag = true;
                            break;
                        // Queued by Paint. It only forces a repaint, so a native WM_PAINT redraws
                        // the chart from this thread.
                        case KnCandlestickBufferEnum.Paint:
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.ShowStatistics:
                            DealShowStatistice(parent.GetData1<List<KNCandlestickData>>());
                            break;
                        case KnCandlestickBufferEnum.EndStatistics:
                            CloseStatics();
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SwitchIndicator:
                            candlestickFactory.SwitchIndicator(parent.GetData1<string>());
                            applyFlag = true;
                            break;
                        // Starting to place a condition line closes statistics first, so the two
                        // mouse modes never overlap.
                        case KnCandlestickBufferEnum.DrawLineCondition:
                            CloseStatics();
                            candlestickFactory.StartDrawLine(parent.GetData1<int>(), parent.GetData2<KNTDirection>(), parent.GetData3<KNTOffset>());
                            break;
                        case KnCandlestickBufferEnum.PushCondition:
                            candlestickFactory.ReceiveConditionData(parent.GetData1<KnCondition>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SetPositionLineStyle:
                            candlestickFactory.SetPositionStyle(parent.GetData1<KnPositionLineStyle>());
                            applyFlag = true;
                            break;

                        case KnCandlestickBufferEnum.PushPositionLine:
                            candlestickFactory.RecivePoinsition(parent.GetData1<KNTPositionTotalField>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SetDrawLineConditionStyle:
                            candlestickFactory.SetDrawLineStyle(parent.GetData1<KnConditionLineStyle>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.Refresh:
                            // Reload: statistics are closed, data is pulled again through the
                            // callback, and the refresh button is then notified.
                            CloseStatics();
                            candlestickFactory.Refresh(callback);
                            applyFlag = true;
                            adapter.SendMessage(KnOperMessage.SELECTCANLESTICKDATA, new object[] { });
                            break;
                        case KnCandlestickBufferEnum.HandicapVisible:
                            CloseStatics();
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.AddAssisLayerMap:
                            applyFlag = DealAddOrDelLayer(parent.GetData1<int>());
                            break;
                        case KnCandlestickBufferEnum.LoadingStatus:
                            candlestickFactory.SetLoadingState(parent.GetData1<bool>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.SystemConfigChange:
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.LockCustomLine:
                            customDrawFactory.LockCustomDrawLine(parent.GetData1<string>());
                            break;
                        case KnCandlestickBufferEnum.CopyCustomLine:
                            customDrawFactory.CopyCustomDrawLine(parent.GetData1<string>(), parent.GetData2<Point>());
                            break;
                        case KnCandlestickBufferEnum.DeleteCustomLine:
                            customDrawFactory.DeleteCustomDrawLine(parent.GetData1<string>());
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.DeleteAllCustomLine:
                            customDrawFactory.DeleteAllCustomDrawLine();
                            applyFlag = true;
                            break;
                        case KnCandlestickBufferEnum.CancleDrawingCustomLine:
                            customDrawFactory.CancleCustomDrawing();
                            candlestickFactory.CancelDrawLine();
                            applyFlag = true;
                            break;
                    }
                }
                //检测是需要重绘
                if (!applyFlag)
                    continue;
                // The control can be disposed between passes; without this check the Invoke below
                // would throw on the dead handle.
                if (this.IsDisposed)
                    continue;

                //检测是否显示
                var visible = (bool)this.Invoke(new Func<bool>(() =>
                {
                    return this.Visible;
                }));
                if (!visible)
                    continue;

                //开始重绘
                Graphics g = this.CreateGraphics();
                BufferedGraphicsContext bc = new BufferedGraphicsContext();
                BufferedGraphics bg = bc.Allocate(g, new Rectangle(new Point(), Size));
                Graphics bufferGraphics = bg.Graphics;
                bufferGraphics.Clear(candlestickStyle.BackgroundStyle.BackgroundColor);
                //先画画线图
                customDrawFactory.ExecuteDraw(bufferGraphics, true);
                bufferGraphics.ResetClip();
                candlestickFactory.ExecuteDraw(bufferGraphics);
                customDrawFactory.ExecuteDraw(bufferGraphics, false);
                bg.Render(g);
                bg.Dispose();
                bufferGraphics.Dispose();
                bc.Dispose();
                g.Dispose();
            }



        }

        /// <summary>
        /// Tick handler. When no candles existed before data arrived, the first tick builds the
        /// factory from this tick's instrument and the adapter's current period. Later ticks only
        /// update the last market.
        /// </summary>
        private void DealCandlestickTickMarket(KNDtSrvMarketDataField dataField)
        {
            if (!isExistence)
            {
                candlestickFactory.DestoryFactory();
                KNDtSrvMarketDataField market = dataField;
                KNInstrumentField field = new KNInstrumentField();
                // Instrument details are looked up by the ID in the tick, because no instrument
                // field came with the message.
                KnDataCenter.GetInstrumentInfo(market.szInstrumentID, ref field);
                candlestickFactory.SetInstrument(field);
                candlestickFactory.SetLastMarket(market);
                candlestickFactory.SetPeriodUnit(adapter.GetPeriod(), (KNPeriodUnit)adapter.GetUnit());
                customDrawFactory.SetUnit(adapter.GetPeriod(), (KNPeriodUnit)adapter.GetUnit());
                candlestickFactory.CreateFactory(callback, configGuid);
                // Set so that only the first tick rebuilds the factory; the next
                // CreateCandlestickFactory message resets it from its own data.
                isExistence = true;
            }
            else
            {
                candlestickFactory.SetLastMarket(dataField);
            }
        }
        /// <summary>
        /// Mouse move, run on the render thread. The system cursor is hidden over the main area
        /// while the crosshair is on, because the crosshair takes its place.
        /// </summary>
        private void DealMouseMove(Point point)
        {
            if (candlestickFactory.GetCursorInMainRectangle(point))
            {
                SetCursorStatus(!(candlestickFactory.GetCrossState()));
            }
            else
            {
                SetCursorStatus(true);
            }
            if (candlestickFactory.GetCrossState() == false)
            {
                // User lines get the move only when no condition line is being placed, no
                // statistics range is being dragged (flag 2) and no point is being moved. If a
                // line was being drawn, the chart itself does not react.
                if (!candlestickFactory.GetDrawLineFlag() && statisticsFlag != 2 && !candlestickFactory.GetMovePointStatus())
                {
                    bool isDrawingCustomine = customDrawFactory.GetCustomDrawing();
                    customDrawFactory.MouseMove(point);
                    if (isDrawingCustomine)
                        return;
                }
            }
            // Flag 2 means a statistics range is being dragged, so the move extends the range.
            if (statisticsFlag == 2)
            {
                candlestickFactory.IntervalStatistics(true, 1, point);
            }
            else if (mouseDownPoint != new Point(0, 0))
            {
                // Cursor is set from the render thread, not through Invoke.
                this.Cursor = candlestickFactory.MoveAndDown(mouseDownPoint, point, point.X - mouseDownPoint.X, point.Y - mouseDownPoint.Y);
                mouseDownPoint.X = point.X;
            }
            else
            {
                this.Cursor = candlestickFactory.MouseMove(point);
            }
        }

        /// <summary>
        /// Mouse down. keyFlag is 0 for the left button and 1 for any other. Left: statistics range
        /// or chart drag. Otherwise: the crosshair, drag, statistics and condition-line placement
        /// are all cancelled.
        /// </summary>
        private void DealMouseDown(Point point, int count, int keyFlag)
        {
            //画线工具相关
            if (!candlestickFactory.GetDrawLineFlag() && statisticsFlag != 1 && !candlestickFactory.GetMovePointStatus())
            {
                // The drawing state is taken before MouseDown so that a click which ends a line
                // still counts as drawing, and the chart does not react to it here or on mouse up.
                downConstomDrawing = customDrawFactory.GetCustomDrawing();
                customDrawFactory.MouseDown(point, count, keyFlag);
                if (downConstomDrawing)
                    return;
            }
            if (keyFlag == 0)
            {
                // While the statistics window is open, left clicks on the chart are ignored.
                if (statics != null && statics.isShow == true)
                    return;
                // Flag 1 means statistics was armed. A press inside a valid area begins the range
                // (flag 2); a press elsewhere cancels it.
                if (statisticsFlag == 1)
                {
                    if (candlestickFactory.GetDownRect(point))
                    {
                        statisticsFlag = 2;
                        candlestickFactory.IntervalStatistics(true, 0, point);
                    }
                    else
                    {
                        statisticsFlag = 0;
                    }
                }
                else
                {
                    if (candlestickFactory.MouseDown(point))
                    {
                        return;
                    }
                    // With the crosshair on, no drag is started, so later moves stay crosshair
                    // moves.
                    if (!candlestickFactory.GetCrossState())
                    {
                        mouseDownPoint = point;
                    }
                }
            }
            else
            {
                if (this.Cursor != Cursors.Default)
                {
                    this.Cursor = Cursors.Default;
                }
                if (candlestickFactory.GetCrossState())
                {
                    candlestickFactory.CloseCross();
                }
                mouseDownPoint = new Point(0, 0);
                CloseStatics();
                if (candlestickFactory.GetDrawLineFlag())
                {
                    // Set so the context menu about to open on this right-click is suppressed;
                    // KnCandlestickMenu_Opening clears it.
                    cancelDraw = true;
                    candlestickFactory.CancelDrawLine();
                }
                candlestickFactory.SetLayerSelect(point);
            }
        }

        /// <summary>
        /// Mouse up. A right release opens the chart menu, or the line menu when a user line is
        /// being edited.
        /// </summary>
        private void DealMouseUp(Point point, int keyFlag)
        {
            if (keyFlag == 1)
            {
                if (!customDrawFactory.GetCustomDrawing())
                {
                    // The menu is shown through Invoke because this runs on the render thread.
                    Invoke(new Action(() =>
                    {
                        KnCandlestickMenu.Show(this, point);
                    }));
                }
                else
                {
                    KnCustomDraw customDraw = customDrawFactory.GetSelectedCustomDraw();
                    if (customDraw != null)
                    {
                        lineMenuPoint = point;
                        // A locked line hides its edit, copy and delete entries; only lock and
                        // unlock remain.
                        tsmiAttribute.Visible = !customDraw.isLock;
                        toolStripMenuItem2.Visible = !customDraw.isLock;
                        tsmiCopyLine.Visible = !customDraw.isLock;
                        tsmiLineDelete.Visible = !customDraw.isLock;
                        tsmiDeleteAllLine.Visible = !customDraw.isLock;
                        // A copy is stored, so the menu handlers act on a snapshot of the line as
                        // it was when the menu opened.
                        cmsCustomDrawMenu.Tag = customDraw.Copy();
                        Invoke(new Action(() =>
                        {
                            cmsCustomDrawMenu.Show(this, point);
                        }));

                    }
                }
            }
            // The press point is taken and reset before any early return, so a release always ends
            // a chart drag.
            Point mdPoint = mouseDownPoint;
            mouseDownPoint = new Point(0, 0);
            //画线工具相关
            if (!candlestickFactory.GetDrawLineFlag() && statisticsFlag != 2)
            {
                bool isDrawingCustomine = customDrawFactory.GetCustomDrawing();
                customDrawFactory.MouseUp(point);
                // If a line was being drawn at press or release, the release is not passed on to
                // the chart.
                if (isDrawingCustomine || downConstomDrawing)
                    return;
            }

            //通过判断statisticsFlag的值来处理不同的逻辑，0：无；1：开始区间统计，未点击鼠标左键；2：点击鼠标左键，结束统计
            if (statisticsFlag == 2)
            {
                candlestickFactory.IntervalStatistics(false, 1, point);
                statisticsFlag = 0;
            }
            else
            {
                // A normal release finishes the drag: the press point and the vertical distance
                // are passed.
                candlestickFactory.MouseUp(mdPoint, point, point.Y - mdPoint.Y);
            }
        }

        /// <summary>
        /// Arrow-key scroll. Values 0 and 1 move the crosshair focus by one bar, taking direction
        /// from the value; any other value shifts the axis by that amount. The return value says
        /// whether to repaint.
        /// </summary>
        private bool DealScrollChart(int axisMoveFlag)
        {
            if (customDrawFactory.GetCustomDrawing())
            {
                return false;
            }
            CloseStatics();
            if (axisMoveFlag != 0 && axisMoveFlag != 1)
            {
                candlestickFactory.AxisMove(axisMoveFlag);
                return true;
            }
            else
            {
                Point p;
                // The real cursor is read here rather than the last mouse event, because the key
                // may have been pressed without moving the mouse.
                GetCursorPos(out p);//获取鼠标的屏幕位置
                Point clientP = this.PointToClient(p);//将屏幕位置坐标转换为Form上的坐标

                bool isAxisMove = false;
                bool directionFlag = true;
                Point movefoucsPoint = new Point(0, 0);
                // A false return means the focus cannot move; a repaint is still requested.
                if (!candlestickFactory.MoveFocusCross(axisMoveFlag, clientP.X, ref isAxisMove, ref directionFlag, ref movefoucsPoint))
                {
                    return true;
                }

                // The first arrow press only turns the crosshair on at the focus bar and moves the
                // mouse there.
                if (candlestickFactory.GetCrossState() == false)
                {
                    candlestickFactory.CallCross(movefoucsPoint);
                    SetCursorPos(PointToScreen(movefoucsPoint).X, PointToScreen(movefoucsPoint).Y);
                    return true;
                }
                //鼠标位置没有改变，则左右轴线移动
                int barSize = candlestickFactory.GetBarsize();
                // At the edge of the view the chart shifts one bar instead. directionFlag true
                // shifts by -barSize; for example, a bar size of 8 moves the axis by -8.
                if (isAxisMove)
                {
                    candlestickFactory.AxisMove(directionFlag ? -barSize : barSize);
                }
                // The OS cursor is moved onto the focus bar so the next mouse move does not jump
                // the crosshair back.
                SetCursorPos(PointToScreen(movefoucsPoint).X, PointToScreen(movefoucsPoint).Y);
                return true;
            }
        }
        /// <summary>
        /// Statistics toggle. While the results window is open, requests are ignored. A start arms
        /// flag 1 and makes a new window; a stop before results are shown resets everything.
        /// </summary>
        private bool DealStartOrCloseStatistics(bool isStartOrEnd)
        {
            if (statics != null && statics.isShow == true)
            {
                return false;
            }
            else
            {
                if (isStartOrEnd)
                {
                    statisticsFlag = 1;
                    statics = new KnIntervalStatistics();
                    statics.EventStaticsMove += new KnIntervalStatistics.StaticsMove(statics_EventStaticsMove);
                    statics.EventEndStatics += new KnIntervalStatistics.EndStatics(statics_EventEndStatics);
                }
                else
                {
                    statisticsFlag = 0;
                    if (statics != null && statics.isShow == false)
                    {
                        CloseStatics();
                        return true;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Shows the results. The flag is cleared first. The window is made with the statistics
        /// start, and the data is written on the UI thread.
        /// </summary>
        private void DealShowStatistice(List<KNCandlestickData> dataList)
        {
            statisticsFlag = 0;
            this.Invoke(new Action(() =>
            {
                statics.UpdateText(dataList);
                if (!statics.isShow)
                {
                    statics.Owner = this.FindForm() as Form;
                    statics.SetStyle(candlestickStyle.IntervalStatisticsStyle);
                    statics.Show();
                    statics.Focus();
                }
            }));

        }

        /// <summary>
        /// 0 adds a sub-chart; any other value deletes the selected one. With no layer selected,
        /// nothing happens and no repaint is asked for.
        /// </summary>
        private bool DealAddOrDelLayer(int isAdd)
        {
            if (isAdd == 0)
            {
                candlestickFactory.AddLayerMap();
                candlestickFactory.SaveConfig();
            }
            else
            {
                KnLayerConfig layerConfig = candlestickFactory.GetSelectLayer();
                if (layerConfig == null)
                {
                    return false;
                }
                candlestickFactory.DeleteLayerMap(layerConfig);
                candlestickFactory.SaveConfig();
                candlestickFactory.DestoryFactory();
                candlestickFactory.CreateFactory(callback, configGuid);
            }
            return true;
        }

        private void customMenuitem_Click(object sender, EventArgs e)
        {
            if (customCycle != null)
            {
                return;
            }
            List<KNPeriodUnit> periodUnit = new List<KNPeriodUnit> { KNPeriodUnit.KN_PERIOD_MIN, KNPeriodUnit.KN_PERIOD_HOUR, KNPeriodUnit.KN_PERIOD_DAY, KNPeriodUnit.KN_PERIOD_MONTH, KNPeriodUnit.KN_PERIOD_YEAR };
            customCycle = new KnCustomCycle(periodUnit);
            customCycle.Owner = this.FindForm() as Form;
            customCycle.FormClosed += new FormClosedEventHandler(CustomCycle_FormClosed);
            customCycle.SetStyle(candlestickStyle.CustomCycleStyle);
            customCycle.Show();
            customCycle.Focus();
        }

        /// <summary>
        /// A paint message only queues a repaint, because all drawing happens on the render thread.
        /// </summary>
        private void KnCandlestickMap_Paint(object sender, PaintEventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.Paint;
                set.data1 = true;
                buffer.Add(set);
            }
        }

        /// <summary>
        /// Builds the dynamic menu entries. They are removed again in KnCandlestickMenu_Closed, so
        /// each opening starts from the designer's items.
        /// </summary>
        private void KnCandlestickMenu_Opening(object sender, CancelEventArgs e)
        {
            // A right-click that only cancelled condition-line placement does not open the menu.
            if (cancelDraw)
            {
                cancelDraw = false;
                e.Cancel = true;
                return;
            }
            IntPtr handle = candlestickFactory.GetFactorHandel();
            // No native chart handle yet, so the menu is shown with its static items only.
            if (handle == IntPtr.Zero)
            {
                return;
            }
            List<string> insList = (List<string>)KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETOPTIONALINSTRUMENTS, null);
            if (insList.Contains(adapter.GetInstrumentID()))
            {
                AddOrCancel.Text = "取消自选";
                AddOrCancel.Tag = false;
            }
            else
            {
                AddOrCancel.Text = "加入自选";
                AddOrCancel.Tag = true;
            }

            //删除副图
            KnCandlesTickConfig config = candlestickFactory.GetLayerMessage();
            KnLayerConfig selectLayer = candlestickFactory.GetSelectLayer();
            if (selectLayer == null)
            {
                DelLayer.Visible = false;
            }
            else
            {
                DelLayer.Visible = true;
                DelLayer.Tag = selectLayer;
            }

            //设置参数
            foreach (var parentItem in config.layerList)
            {
                ToolStripMenuItem subItem = new ToolStripMenuItem(KnEnumReflection.GetChinese(parentItem.layerNma));
                foreach (var layer in parentItem.indicatorList)
                {
                    // Volume indicators have no parameters, so they get no entry.
                    if (layer.indicatorType == IndicatorEnum.KnIndicatorVOL)
                    {
                        continue;
                    }
                    ToolStripMenuItem tempIndicator = new ToolStripMenuItem(layer.indicatorType.ToString().Replace("KnIndicator", "") + "(" + KnEnumReflection.GetChinese(layer.subordinateLayer) + ")");
                    tempIndicator.Tag = layer;

                    tempIndicator.Click += new EventHandler(tempIndicator_Click);
                    SetPar.DropDownItems.Add(tempIndicator);
                }

            }
            //删除条件单
            delCondition = null;
            // The condition line is picked at the current cursor position, converted to client
            // coordinates.
            var cursorPos = System.Windows.Forms.Cursor.Position; 
            Point cursorPoint = new Point(cursorPos.X, cursorPos.Y);
            Point curPoint=this.PointToClient(cursorPoint);
            string conditionID = candlestickFactory.GetCondition(curPoint);
            // An empty ID means no condition line is under the cursor.
            if (conditionID != string.Empty)
            {
                delCondition = new ToolStripMenuItem("删除条件单");
                delCondition.Tag = conditionID;
                delCondition.Click += new EventHandler(delCondition_Click);
                KnCandlestickMenu.Items.Add(delCondition);
            }
        }

        void delCondition_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            KnConditionCenter.RemoveCondition(tool.Tag.ToString());
        }

        private void DelLayer_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            lock (buffer)
            {
                KnCandlstickBuffer<KnLayerConfig> set = new KnCandlstickBuffer<KnLayerConfig>();
                set.type = KnCandlestickBufferEnum.DelAssisLayerMap;
                set.data1 = (KnLayerConfig)tool.Tag;
                buffer.Add(set);
            }
        }
        #region --IKNWindow 成员--
        public bool Removable
        {
            get { return true; }
        }

        public bool IsActive
        {
            // Throws if the parent is not a ContainerControl.
            get { return ((this.Parent as ContainerControl).ActiveControl == this); }
        }

        public ContextMenuStrip MyContextMenuStrip
        {
            get
            {
                return KnCandlestickMenu;
            }
        }

        public Dictionary<string, object> Parameters { get; private set; }

        public string Title
        {
            get { return "K线图"; }
        }

        public int NeedSaveCount { get; set; }

        #endregion
        private void button1_Click(object sender, EventArgs e)
        {
            int offset = KnIChart.KNFactoryDebugGetMarketDataSize(instrument, candlestickFactory.GetUnit());
            int offsetSize = Marshal.SizeOf(typeof(KNCandlestickChartField)) * offset;
            IntPtr handel = Marshal.AllocHGlobal(offsetSize);
            KnIChart.KNFactoryDebugGetMarketData(instrument, candlestickFactory.GetUnit(), handel);
            KNCandlestickChartField field = (KNCandlestickChartField)Marshal.PtrToStructure(handel, typeof(KNCandlestickChartField));
            Console.WriteLine("时间:" + KnTimeHelper.StampToDateTime(field.updateTime).ToString() + " 最高:" + field.high.ToString() + " 最低:" + field.low.ToString() + " 开盘:" + field.open.ToString() + " 收盘:" + field.close.ToString() + " 成交量:" + field.volume.ToString() + " 持仓:" + field.position.ToString() + " 交易日:" + KnTimeHelper.StampToDateTime(field.tradingDay).ToString());
        }

        private void DrawLins_Click(object sender, EventArgs e)
        {
            // Only one line-tool window is kept open across all charts; any existing one is closed
            // before a new one opens.
            Form ct = Application.OpenForms.OfType<Form>().FirstOrDefault(x => x is KnDrawLineTools);
            if (ct != null)
            {
                ct.Close();
            }
            lineTools = new KnDrawLineTools();
            lineTools.Owner = this.FindForm() as Form;
            lineTools.SetStyle(candlestickStyle.drawlineToolStyle);
            lineTools.Show();
        }

        /// <summary>
        /// Any pending line edit is cancelled first. This is queued ahead of the button's own
        /// action, so the render loop applies it first.
        /// </summary>
        private void lineTools_OnFuncButtonClick(KnDrawLineFuncButton type)
        {
            //1、先取消编辑状态
            lock (buffer)
            {
                KnCandlstickBuffer<string> cancelBuffer = new KnCandlstickBuffer<string>();
                cancelBuffer.type = KnCandlestickBufferEnum.CancleDrawingCustomLine;
                buffer.Add(cancelBuffer);
            }
            if (type == KnDrawLineFuncButton.Delete)
            {
                lock (buffer)
                {
                    KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                    set.type = KnCandlestickBufferEnum.SetDeleteLineStatus;
                    set.data1 = true;
                    buffer.Add(set);
                }
            }
            else if (type == KnDrawLineFuncButton.DeleteAll)
            {
                if (KnMessageShow.ShowDialog("是否删除所有线条？", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return;
                //需要关闭右键菜单
                CloseChildForm();
                lock (buffer)
                {
                    KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                    set.type = KnCandlestickBufferEnum.DeleteAllCustomLine;
                    buffer.Add(set);
                }

            }
            else if (type == KnDrawLineFuncButton.SetLine)
            {
                ShowSetLine();
            }
        }

        private void lineTools_OnBtn_DrawClick(KnCustomDrawType type)
        {
            if (type == KnCustomDrawType.Sign)
            {
                ShowSetSysbol();
            }
            else
            {
                if (lineToolAttribute != null && lineToolAttribute.Visible)
                {
                    lineToolAttribute.Close();
                }
                if (lineLocation != null && lineLocation.Visible)
                {
                    lineLocation.Close();
                }
                if (sysbolTool != null && sysbolTool.Visible)
                {
                    sysbolTool.Close();
                }
                if (setLine != null && setLine.Visible)
                {
                    setLine.Close();
                }
                if (labelSet != null && labelSet.Visible)
                {
                    labelSet.Close();
                }
                lock (buffer)
                {
                    KnCandlstickBuffer<KnCustomDrawType> set = new KnCandlstickBuffer<KnCustomDrawType>();
                    set.type = KnCandlestickBufferEnum.StartCustomDrawLine;
                    set.data1 = type;
                    buffer.Add(set);
                }
            }
        }

        /// <summary>
        /// 画线属性菜单单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiAttribute_Click(object sender, EventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
            {
                KnMessageShow.ShowDialog("未找到选中的线条！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            if (selectedCustomDraw == null)
            {
                KnMessageShow.ShowDialog("未找到选中的线条！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Text labels open the label dialog; every other line type opens the attribute dialog.
            if (selectedCustomDraw.cdType == KnCustomDrawType.Label)//文字设置
            {
                if (labelSet != null && labelSet.Visible)
                {
                    labelSet.Close();
                }
                labelSet = new KnLabelSet();
                labelSet.Owner = this.FindForm() as Form;
                labelSet.OnSetLineToolAttribute += LineToolAttribute_OnSetLineToolAttribute;
                labelSet.SetStyle(candlestickStyle.labelSetStyle);
                labelSet.IniView(selectedCustomDraw.Copy());
                labelSet.Show();
                return;
            }
            if (lineToolAttribute != null)
            {
                lineToolAttribute.Close();
            }
            lineToolAttribute = new KnLineToolsAttribute();
            lineToolAttribute.Owner = this.FindForm() as Form;
            lineToolAttribute.OnSetLineToolAttribute += LineToolAttribute_OnSetLineToolAttribute;
            lineToolAttribute.SetStyle(candlestickStyle.lineAttributeStyle);
            lineToolAttribute.IniView(selectedCustomDraw.Copy(), true);
            lineToolAttribute.Show();

        }
        /// <summary>
        /// 修改画线工具属性
        /// </summary>
        /// <param name="customDraw"></param>
        private void LineToolAttribute_OnSetLineToolAttribute(KnCustomDraw customDraw)
        {
            lock (buffer)
            {
                KnCandlstickBuffer set = new KnCandlstickBuffer();
                set.type = KnCandlestickBufferEnum.SetDrawLineAttribute;
                set.data1 = customDraw;
                buffer.Add(set);
            }
        }
        /// <summary>
        /// 锁定画线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiLockLine_Click(object sender, EventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
                return;
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.LockCustomLine;
                set.data1 = selectedCustomDraw.cdID;
                buffer.Add(set);
            }
        }

        /// <summary>
        /// 复制线条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiCopyLine_Click(object sender, EventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
                return;
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            lock (buffer)
            {
                KnCandlstickBuffer<string, Point> set = new KnCandlstickBuffer<string, Point>();
                set.type = KnCandlestickBufferEnum.CopyCustomLine;
                set.data1 = selectedCustomDraw.cdID;
                set.data2 = lineMenuPoint;
                buffer.Add(set);
            }
        }

        /// <summary>
        /// 删除指定的画线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiLineDelete_Click(object sender, EventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
                return;
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            if (selectedCustomDraw.isLock)
            {
                KnMessageShow.ShowDialog("线条已锁定，删除失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.DeleteCustomLine;
                set.data1 = selectedCustomDraw.cdID;
                buffer.Add(set);
            }
        }

        /// <summary>
        /// 删除所有画线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiDeleteAllLine_Click(object sender, EventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
                return;
            if (KnMessageShow.ShowDialog("是否删除所有线条？", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            CloseChildForm();
            //删除所有线需要关闭右键菜单
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            lock (buffer)
            {
                KnCandlstickBuffer<string> set = new KnCandlstickBuffer<string>();
                set.type = KnCandlestickBufferEnum.DeleteAllCustomLine;
                set.data1 = selectedCustomDraw.cdID;
                buffer.Add(set);
            }
        }
        /// <summary>
        /// 设置菜单动态变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmsCustomDrawMenu_Opening(object sender, CancelEventArgs e)
        {
            if (cmsCustomDrawMenu.Tag == null)
                return;
            KnCustomDraw selectedCustomDraw = (KnCustomDraw)cmsCustomDrawMenu.Tag;
            tsmiLockLine.Text = selectedCustomDraw.isLock ? "解锁画线" : "锁定画线";
            // An entry hidden because the line is locked stays hidden; symbol lines also hide the
            // attribute entry.
            if (tsmiAttribute.Visible)
            {
                tsmiAttribute.Visible = selectedCustomDraw.cdType != KnCustomDrawType.Sign;
            }
        }
        /// <summary>
        /// 关闭子窗口
        /// </summary>
        private void CloseChildForm()
        {
            if (lineToolAttribute != null && lineToolAttribute.Visible)
            {
                lineToolAttribute.Close();
            }
            if (lineLocation != null && lineLocation.Visible)
            {
                lineLocation.Close();
            }
            if (sysbolTool != null && sysbolTool.Visible)
            {
                sysbolTool.Close();
            }
            if (setLine != null && setLine.Visible)
            {
                setLine.Close();
            }
            if (labelSet != null && labelSet.Visible)
            {
                labelSet.Close();
            }

        }

        public event EventHandler Loaded;

        public event EventHandler Actived;
        public event EventHandler Hovered;

        protected override void OnMouseHover(EventArgs e)
        {
            Hovered?.Invoke(this, EventArgs.Empty);
            base.OnMouseHover(e);
        }

        public event EventHandler Leaved;
        protected override void OnMouseLeave(EventArgs e)
        {
            Leaved?.Invoke(this, EventArgs.Empty);
            base.OnMouseLeave(e);
        }

        public event EventHandler WindowModeInitialized;
        /// <summary>
        /// Runs after Initialize, Load and setting an instrument. It hides the menu items that
        /// switch the main window, applies skin copies and a per-window config GUID, and then
        /// requests the chart, using the saved unit and period when both are present.
        /// </summary>
        public void WindowModeInitialize()
        {
            if (!initialized)
            {
                KnMessageShow.ShowDialog("没有初始化",string.Empty);
            }
            if (!loaded)
            {
                KnMessageShow.ShowDialog("没有Load", string.Empty);
            }
            // Unreachable past the guard above, since the instrument is checked earlier.
            if (string.IsNullOrEmpty(instrument))
            {
                throw new InvalidOperationException("在调用WindowModeInitialize之前，必须确保合约有效");
            }
            this.isWindowModeInitialized = true;
            menuItemSelectInstrument.Visible = true;
            toolStripSeparator1.Visible = false;
            AddOrCancel.Visible = false;
            Optionallist.Visible = false;
            Quotationlist.Visible = false;
            tickMap.Visible = false;
            SetStyle(KnDataCenter.KnFormSkin.candlestickStyle.Copy());
            SetPositionLineStyle(KnDataCenter.KnFormSkin.positionLineStyle.Copy());
            SetConditionLineStyle(KnDataCenter.KnFormSkin.conditionLineStyle.Copy());
            if (!string.IsNullOrEmpty(instrument))
            {
                SetConfigGuid();
            }
            bool AcceptParameter = false;
            if (Parameters.ContainsKey("Unit") && Parameters.ContainsKey("Period"))
            {
                var oUnit = Parameters["Unit"];
                var oPeriod = Parameters["Period"];
                if (oUnit != null && oPeriod != null)
                {
                    var unit = (KNPeriodUnit)oUnit;
                    int period = (int)oPeriod;
                    adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, new object[] { instrument, (int)unit, period });
                    AcceptParameter = true;
                }
            }
            if (!AcceptParameter)
            {
                adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, new object[] { instrument });
            }
            WindowModeInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each window gets its own GUID for its config and line storage. An empty or default GUID
        /// is replaced by a new one and marked to be saved, so windows never share settings.
        /// </summary>
        private void SetConfigGuid()
        {
            if (Parameters.ContainsKey("ConfigGuid"))
            {
                var oConfigGuid = Parameters["ConfigGuid"];
                if (oConfigGuid != null)
                {
                    configGuid = (Guid)oConfigGuid;
                }
            }
            if (configGuid == Guid.Empty || configGuid == DefaultGuid)
            {
                configGuid = Guid.NewGuid();
                Parameters["ConfigGuid"] = configGuid;
                NeedSaveCount++;
            }      
            // The field is used, not the property; this assumes the drawing factory was already
            // created in Initialize.
            knCustomDrawFactory.ConfigGuid = configGuid;
        }

        public void SelectInstument(bool sendMessage)
        {
            OneInstrumentsDialog inst = new OneInstrumentsDialog();
            inst.SetStyle(KnDataCenter.KnFormSkin.oneInstrumentStyle);
            if (inst.ShowDialog() == DialogResult.OK)
            {
                instrument = inst.dicSelectItem.value;
                if (!String.IsNullOrEmpty(instrument))
                {
                    if (sendMessage)
                    {
                        if (adapter != null)
                        {
                            adapter.SendMessage(KnOperMessage.CUTINSTRUMENT, instrument);
                        }
                    }
                    Parameters["InstrumentId"] = instrument;
                    NeedSaveCount++;
                }

            }
        }

        /// <summary>
        /// Factory method for the window host. It returns null if no instrument can be found from
        /// parameters, the active market grid or the user dialog, and releases the instance first.
        /// </summary>
        public static IKNWindow CreateInstance(Form form, KeyValuePair<string, object>[] parameters)
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }
            KnCandlestickMap instance = new KnCandlestickMap();
            // Initialize runs before the parameters are applied, so the adapter exists when
            // SetParameter and SelectInstument use it.
            instance.Initialize();
            if (parameters != null)
            {
                foreach (var item in parameters)
                {
                    instance.SetParameter(item);
                }
            }
            if (instance.Parameters.ContainsKey("InstrumentId"))
            {
                var ins = instance.Parameters["InstrumentId"] as string;
                if (string.IsNullOrEmpty(ins))
                {
                    KnIAdapter adapter = ElteRio.UI.InputManager.GetActiveMarketGridAdapter(form);
                    if (adapter != null)
                    {
                        instance.instrument = adapter.GetAssignData(KnOperMessage.GETINSTRUMENT) as string;
                    }
                }
                else
                {
                    instance.instrument = ins;
                }
            }

            if (string.IsNullOrEmpty(instance.instrument))
            {
                // No message is sent; WindowModeInitialize sends the instrument later.
                instance.SelectInstument(false);
            }
            if (string.IsNullOrEmpty(instance.instrument))
            {
                instance.UnInitialize();
                return null;
            }
            instance.Parameters["InstrumentId"] = instance.instrument;
            instance.NeedSaveCount++;
            return instance;
        }

        /// <summary>
        /// Stores every parameter as given; InstrumentId also sets the current instrument.
        /// </summary>
        public void SetParameter(KeyValuePair<string, object> parameter)
        {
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

        private void menuItemSelectInstrument_Click(object sender, EventArgs e)
        {
            SelectInstument(true);
        }

        private void KnCandlestickMap_MouseEnter(object sender, EventArgs e)
        {
           
        }

        private void KnCandlestickMap_MouseLeave(object sender, EventArgs e)
        {
            lock (buffer)
            {
                KnCandlstickBuffer<bool> set = new KnCandlstickBuffer<bool>();
                set.type = KnCandlestickBufferEnum.MouseLeave;
                set.data1 = true;
                buffer.Add(set);
            }
        }
    }
}
