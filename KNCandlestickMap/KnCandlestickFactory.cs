/*
 * Wraps a candlestick chart engine reached through KnIChart handles, and lays out, feeds and
 * paints the stacked chart layers of one instrument inside a WinForms host. CreateFactory builds
 * the engine handle, the shared X axis, one KnMapLayer per configured layer and their indicators,
 * and it reads the instrument and period that SetInstrument and SetPeriodUnit must have stored
 * first. Bars arrive through ReceiveHistoryData and ReceiveRtimeData, which marshal them into
 * unmanaged memory and keep the axis on the newest bar while canMoveChart holds. Mouse, wheel and
 * key-driven calls from the host change selection, bar width, layer heights, the crosshair and
 * condition lines, and ExecuteDraw paints everything back to front. Many public methods return
 * early while factoryHandle is zero, so they do nothing between a destroy and the next create.
 */
#region
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using KNCandlestickMap.Ui;
using ElteRio;
using ElteRio.ChartApi;
using ElteRio.Condition;

#endregion

#region

using System.Collections.Generic;
using System.Linq;

using ElteRio.TradeApi;
using System.Data;
using KNMultiWindow;

#endregion

namespace KNCandlestickMap
{
    /// <summary>
    /// Holds all state of one chart, for one instrument and period at a time. Switching instrument
    /// or period goes through the setters followed by Refresh, which rebuilds the engine-side
    /// objects.
    /// </summary>
    public class KnCandlestickFactory
    {
        /// <summary>
        /// Cdecl callback signature handed to the engine. It receives the factory handle back, plus
        /// a contract id, unit, time, quantity and direction.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ApiCallBack(IntPtr factoryHandle, string contractId, int unit, long time, int quantity, int direction);

        /// <summary>
        /// Raised with the bars of an interval-statistics selection. It is forwarded from
        /// KnStatistics only while a factory exists.
        /// </summary>
        public event Statics EventStatics;

        public delegate void Statics(List<KNCandlestickData> data);

        /// <summary>
        /// Wraps the delegate in a struct so KnMemHelper.StructToBytes can serialize it and the
        /// bytes can be copied into unmanaged memory. There the delegate field is laid out as a
        /// function pointer the engine can read.
        /// </summary>
        private struct FactoryCallBack
        {
            public ApiCallBack callBack;
        }

        /// <summary>
        /// Holds the layer and indicator configuration (candlickTickConfig) and the default
        /// indicator parameter lists. Layer ratios and indicator choices are written back into it
        /// and saved from it.
        /// </summary>
        public KnInitialization initialization = new KnInitialization();

        /// <summary>
        /// Zero means no engine exists. Guards throughout test it before calling into KnIChart.
        /// </summary>
        private IntPtr factoryHandle;

        /// <summary>
        /// The one horizontal axis shared by every layer (passed in CreateLayerMap), so scrolling
        /// it moves all layers together.
        /// </summary>
        private IntPtr xAxisHandle;

        private KnTitleBar titleBar = new KnTitleBar();

        /// <summary>
        /// Keyed by layer type. The code treats enumeration order as top-to-bottom stacking order
        /// in CalcLayerHeightRate, SwitchLayerMap and the ElementAt lookups during divider drags.
        /// Many methods index the main layer directly, so it must exist whenever any layer does.
        /// </summary>
        private Dictionary<LayerMapType, KnMapLayer> layers = new Dictionary<LayerMapType, KnMapLayer>();

        private KnIndicatorButton indicatorButton = new KnIndicatorButton();

        private KnStatistics statistics = new KnStatistics();


        /// <summary>
        /// Crosshair state and painter. corssRect below is the area it is laid out in.
        /// </summary>
        private KnCorssData lCorss = new KnCorssData();

        private Rectangle corssRect = new Rectangle();

        /// <summary>
        /// Keyed by side text plus hedge flag text, so there is at most one line per side and
        /// hedge-flag pair.
        /// </summary>
        private Dictionary<string, KnPositionLine> positionLine = new Dictionary<string, KnPositionLine>();

        /// <summary>
        /// Keyed by conditionID. Only conditions reported back with status WaitComplete are kept.
        /// </summary>
        private Dictionary<string, KnDrawLineSingle> conditionList = new Dictionary<string, KnDrawLineSingle>();

        private KnCandlestickStyle candlestickStyle = new KnCandlestickStyle();

        private KnPositionLineStyle postionStyle = new KnPositionLineStyle();
        private KnConditionLineStyle conditionLineStyle = new KnConditionLineStyle();

        /// <summary>
        /// The condition line being placed. isStartOrEnd is true from StartDrawLine until the next
        /// MouseUp or CancelDrawLine.
        /// </summary>
        private KnDrawLineSingle drawLineSingle = new KnDrawLineSingle();

        private KNInstrumentField Instrument;

        private KNDtSrvMarketDataField LastMarket;

        /// <summary>
        /// X is the left margin where plotting starts; axis labels are right-aligned against it. Y
        /// is the top margin, counted twice together with the button row when the usable layer
        /// height is computed.
        /// </summary>
        private Point mOffSet = new Point(60, 20);

        /// <summary>
        /// Replaced by a bitmap of the chart size in SetRelativeRectangle. It is 10 by 10 until the
        /// first size arrives.
        /// </summary>
        private Bitmap bitmap = new Bitmap(10, 10);

        private Form owner = null;

        /// <summary>
        /// Pixel width of one bar, kept within 5 to 50 by SetBarSize. The same value is pushed to
        /// the X axis and to statistics.
        /// </summary>
        private int barSize = 10;

        /// <summary>
        /// fPeriod and fUnit are stored even without a factory, so CreateFactory and Refresh can
        /// build the engine with them.
        /// </summary>
        private int fPeriod;

        private KNPeriodUnit fUnit;

        /// <summary>
        /// When true, ExecuteDraw paints the loading text at the bottom-right of the main layer.
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// The layer-limit prompt. It stays non-null while open so AddLayerMap shows only one at a
        /// time, and box_FormClosing clears it.
        /// </summary>
        private KnPromptBox popup = null;
        /// <summary>
        /// The whole chart area; every layout size is derived from it. It is empty until
        /// SetRelativeRectangle supplies a size.
        /// </summary>
        private Rectangle rectangle = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Kept so Refresh can reload the same indicator configuration.
        /// </summary>
        private Guid indicatorConfigGuid;

        /// <summary>
        /// When true, incoming data scrolls the X axis so the newest bar stays in view. AxisMove
        /// clears it when the view is dragged back from the newest bar, and IntervalStatistics
        /// clears it too.
        /// </summary>
        private bool canMoveChart = true;

        /// <summary>
        /// Screen position of an active divider drag, or (0,0) when no drag is in progress.
        /// GetMovePointStatus and the drag line in ExecuteDraw read it.
        /// </summary>
        private Point mPoint = new Point();

        /// <summary>
        /// Last mouse point inside the main layer, widened by half a bar on the right, or (0,0)
        /// when outside. Crosshair refresh and the condition-line preview use it.
        /// </summary>
        private Point mouseMovePoint = new Point();

        /// <summary>
        /// True while the crosshair is shown. Incoming data then leaves layer text alone, and
        /// MouseMove forwards moves to every layer.
        /// </summary>
        private bool isDrawCross = false;


        /// <summary>
        /// Sub-layers showing one of these indicators get grid lines at fixed values instead of the
        /// axis's own coordinates. For example, an RSI layer gets lines at 20, 50 and 80.
        /// </summary>
        private Dictionary<IndicatorEnum, List<int>> axisFixedValues = new Dictionary<IndicatorEnum, List<int>>()
        {
            {IndicatorEnum.KnIndicatorKDJ,new List<int>(){-100,0,100}},
            {IndicatorEnum.KnIndicatorRSI,new List<int>(){20,50,80}},
        };


        #region 工厂，销毁工厂
        /// <summary>
        /// 获取bar大小
        /// </summary>
        /// <returns></returns>
        public int GetBarsize()
        {
            return barSize;
        }

        public int GetStartDraw()
        {
            // Plotting starts this many pixels from the left edge of the chart.
            return mOffSet.X;
        }
        /// <summary>
        /// 销毁k线工厂
        /// </summary>
        public void DestoryFactory()
        {
            // Tears down in order: indicator buttons, configuration, each layer's maps, then the
            // engine. The handles are zeroed afterwards so the guards see no engine. isLoading and
            // canMoveChart are reset so a new factory starts by following the newest data.
            indicatorButton.Destory();
            initialization.Destroy();

            foreach (KeyValuePair<LayerMapType, KnMapLayer> pair in layers)
            {
                pair.Value.DestroyLayerMap();
            }
            KnIChart.KNFactoryDestory(factoryHandle);
            xAxisHandle = IntPtr.Zero;
            layers.Clear();
            factoryHandle = IntPtr.Zero;
            isLoading = false;
            canMoveChart = true;

            // Clearing position and condition lines is the only difference from
            // DestoryFactoryExcludeCP.
            positionLine.Clear();
            conditionList.Clear();
        }

        /// <summary>
        /// 仅仅销毁除了画条件线和持仓线的相关工厂，原因：条件和持仓来接自api,已经创建好了，就是说，只需要刷新这些即可。
        /// </summary>
        public void DestoryFactoryExcludeCP()
        {
            // Same teardown as DestoryFactory, but positionLine and conditionList are left intact.
            // This lets Refresh rebuild the chart without losing lines that came from the trading
            // side.
            indicatorButton.Destory();
            initialization.Destroy();

            foreach (KeyValuePair<LayerMapType, KnMapLayer> pair in layers)
            {
                pair.Value.DestroyLayerMap();
            }
            KnIChart.KNFactoryDestory(factoryHandle);
            xAxisHandle = IntPtr.Zero;
            layers.Clear();
            factoryHandle = IntPtr.Zero;
            isLoading = false;
            canMoveChart = true;
        }
        #endregion

        /// <summary>
        /// 创建工厂
        /// </summary>
        public void CreateFactory(ApiCallBack callback, Guid configGuid)
        {
            // Configuration loading and button wiring happen before the existing-handle check, so
            // they run on every call. Only the engine setup below is skipped when a factory
            // already exists.
            this.indicatorConfigGuid = configGuid;
            initialization.InitIndicatorInfo(configGuid);
            initialization.InitDefaultIndicatorParam();
            indicatorButton.InitIButton(initialization.candlickTickConfig);
            indicatorButton.EventButtonClick += indicatorButton_EventIndicatorClick;

            if (factoryHandle != IntPtr.Zero) return;

            //创建工厂
            factoryHandle = KnIChart.KNFactoryCreate(Instrument.szInstrumentID, fPeriod, fUnit);
            // Instrument must already be set through SetInstrument, because both the create call
            // above and this call read it.
            KnIChart.KNFactorySetOpenCloseTime(factoryHandle, Instrument.szOpenCloseTime, Instrument.szExchangeID);

            //设置回调函数
            FactoryCallBack field = new FactoryCallBack();
            field.callBack = callback;
            //转成指针
            byte[] buff = DorriVik.KnMemHelper.StructToBytes(field, Marshal.SizeOf(field));
            // The serialized struct is copied into newly allocated unmanaged memory. That pointer,
            // not the managed struct, is what the engine receives.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(field));
            Marshal.Copy(buff, 0, ptr, buff.Length);
            KnIChart.KNFactorySetCallback(factoryHandle, ptr);

            //创建X坐标轴
            while (rectangle.Width - mOffSet.X <= 0)
            {
                // Widens the rectangle until the plot width is at least one pixel. For example, a
                // 0-wide rectangle with a left margin of 60 grows to 61, giving an axis width of
                // 1, so the axis can be created before the host has sized the chart.
                rectangle.Width += 1;
            }
            // The X axis spans the plot width right of the margin and uses the current barSize.
            xAxisHandle = KnIChart.KNCoordinateAxisCreate(factoryHandle, rectangle.Width - mOffSet.X);
            KnIChart.KNCoordinateAxisSetBarSize(xAxisHandle, barSize);

            //创建头部标题
            titleBar.SetTitleRectange(new Rectangle(0, 2, 300, 20));
            titleBar.SetDataField(LastMarket);

            //创建有所有层
            foreach (KnLayerConfig layer in initialization.candlickTickConfig.layerList)
            {
                // One layer per configuration entry, in configuration order, which becomes the
                // stacking order.
                CreateLayerMap(layer.layerNma, layer.layerHeightRatio);
            }

            //将指标均加载到层上
            foreach (KeyValuePair<LayerMapType, KnMapLayer> pair in layers)
            {
                // Each layer's indicators come from its own configuration entry. Every layer here
                // was created from an entry, so the lookup finds one.
                var mapIndicator =
                    initialization.candlickTickConfig.layerList.Where(e => e.layerNma == pair.Key)
                        .FirstOrDefault()
                        .indicatorList.ToList();

                foreach (var indicator in mapIndicator)
                {
                    pair.Value.CreateIndicator(indicator);
                }
            }

            //设置当前周期
            if (layers.Count != 0)
                layers[LayerMapType.KnMainlayer]
                    .SetPeriodUnit(fPeriod, fUnit);

            //设置当前bar大小
            statistics.SetBarsize(barSize);
            // Unsubscribing first keeps a single handler when CreateFactory runs again through
            // Refresh.
            statistics.EventShowStatics -= statistics_EventShowStatics;
            statistics.EventShowStatics += statistics_EventShowStatics;
            // Requires the configuration to contain the main layer; otherwise the dictionary
            // lookup throws KeyNotFoundException.
            statistics.SetContainer(layers[LayerMapType.KnMainlayer]);
            //计算各层高度
            CalcLayerHeightRate();
        }

        public void SetOwner(Form owner)
        {
            // The owner is used to marshal the prompt box onto its UI thread in AddLayerMap and
            // ClosePopup.
            this.owner = owner;
            indicatorButton.SetOwner(owner);
        }

        private void statistics_EventShowStatics(List<KNCandlestickData> data)
        {


            // Statistics results are dropped while no factory exists.
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            if (EventStatics != null)
            {
                EventStatics.Invoke(data);
            }
        }

        /// <summary>
        /// 保存当前的指标信息
        /// </summary>
        public void SaveConfig()
        {
            // Saving is skipped while torn down, so configuration is written only for a live
            // chart.
            if (factoryHandle == IntPtr.Zero)
                return;

            initialization.SaveIndicatorInfo();
        }

        /// <summary>
        /// 获取当前层级信息
        /// </summary>
        /// <returns></returns>
        public KnCandlesTickConfig GetLayerMessage()
        {
            if (factoryHandle == IntPtr.Zero)
                return null;

            // Returns a copy so callers cannot change the live configuration.
            return initialization.candlickTickConfig.Copy();
        }

        public string GetCondition(Point point)
        {
            // Hit-tests condition lines. Each line's price is mapped to a row on the main layer,
            // and a 5-pixel band starting one row above it, across the plot width, is checked. For
            // example, a price at row 200 matches points with Y from 199 to 203. The first match
            // in dictionary order wins, and no match gives an empty string.
            Rectangle tempRect = new Rectangle();

            var rect = layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative);
            foreach (var condition in conditionList)
            {
                var nPrice = layers[LayerMapType.KnMainlayer].GetPriceAxisPixelByValue(condition.Value.price);

                tempRect = new Rectangle(mOffSet.X, (int)nPrice - 1, rectangle.Width - mOffSet.X, 5);

                if (tempRect.Contains(point))
                {
                    return condition.Value.conditionID;
                }
            }

            return string.Empty;
        }

        public KnLayerConfig GetSelectLayer()
        {
            // Returns a copy of the selected sub-layer's configuration; the main layer is never
            // returned from this loop.
            foreach (KeyValuePair<LayerMapType, KnMapLayer> pair in layers)
            {
                if (pair.Value.GetLayerSelect() && pair.Key != LayerMapType.KnMainlayer)
                {
                    return initialization.candlickTickConfig.layerList.Find(e => e.layerNma == pair.Key).Copy();
                }
            }

            //没有被选择的副图层视为最新添加的副图层
            if (layers.Count > 1)
            {
                return initialization.candlickTickConfig.layerList.Last().Copy();
            }

            return null;
        }

        public IntPtr GetFactorHandel()
        {
            return factoryHandle;
        }

        public KnIndicatorConfig GetDefaultParam(IndicatorEnum indicator)
        {
            // Main-layer defaults are searched first, so an indicator listed in both lists returns
            // the main-layer entry. Null means neither list has it.
            foreach (var umindicator in initialization.defaultMainLayerIndicator)
            {
                if (umindicator.indicatorType == indicator)
                {
                    return umindicator;
                }
            }

            foreach (var umIndicator in initialization.defautAssisIndicator)
            {
                if (umIndicator.indicatorType == indicator)
                {
                    return umIndicator;
                }
            }
            return null;
        }

        private void indicatorButton_EventIndicatorClick(IndicatorEnum indicatorType, bool isSelected, bool isMainlayer)
        {
            // Clicks on main-layer indicator buttons go to the main layer. Other clicks go to the
            // first selected sub-layer and are ignored when no sub-layer is selected.
            if (isMainlayer)
            {
                layers[LayerMapType.KnMainlayer]
                    .IndicatorButtonClick(indicatorType, initialization.defaultMainLayerIndicator, isSelected);
            }
            else
            {
                foreach (var layer in layers)
                {
                    if (layer.Value.GetLayerSelect() && layer.Key != LayerMapType.KnMainlayer)
                    {
                        layer.Value.IndicatorButtonClick(indicatorType, initialization.defautAssisIndicator, isSelected);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 移除层
        /// </summary>
        /// <param name="layerMap"></param>
        public bool DeleteLayerMap(KnLayerConfig layerMap)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return false;
            }

            // Only initialization is changed here: the entry is removed and the ratios rebalanced.
            // The layers dictionary is not touched by this method.
            initialization.RemoveLayerMap(layerMap);

            initialization.DeaultayerRaito();
            return true;
        }

        public KNPeriodUnit GetUnit()
        {
            return fUnit;
        }

        /// <summary>
        /// 添加指标层
        /// </summary>
        public void AddLayerMap()
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // Caps the chart at six layers, main layer included. When full, the prompt is shown at
            // most once at a time, because popup stays non-null until the box closes.
            if (layers.Count >= 6)
            {
                if (popup != null) return;
                owner.Invoke(new Action(() =>
                {
                    // Shown modelessly on the owner's UI thread, so the box does not block it.
                    popup = new KnPromptBox("分析区域不能超过6个！");

                    popup.Owner = owner;
                    popup.FormClosing += box_FormClosing;
                    popup.SetStyle(candlestickStyle.PromptBoxStyle);

                    popup.Show();
                }));



                return;
            }

            KnLayerConfig layer = new KnLayerConfig();

            //获取层类型，并创建层
            LayerMapType type = LayerMapType.KnLayerNull;

            // The new layer takes the first type in initialization.layerMap that is not yet
            // present, with a provisional ratio of 20. If every type is present, type stays
            // KnLayerNull and no layer or indicator is created below.
            int ratio = 20;
            foreach (var layerType in initialization.layerMap)
            {
                if (!layers.Keys.Contains(layerType))
                {
                    CreateLayerMap(layerType, ratio);
                    type = layerType;
                    layer.layerNma = type;
                    break;
                }
            }

            //保存配置文件
            initialization.AddLayerMap(layer);

            // Ratios are rebalanced in the configuration first, then copied onto each live layer
            // by matching layer type.
            initialization.DeaultayerRaito();

            //初始化层高度比例
            foreach (var item in initialization.candlickTickConfig.layerList)
            {
                foreach (var map in layers.Values)
                {
                    if (item.layerNma == map.layerType)
                    {
                        map.SetHeightRatio(item.layerHeightRatio);
                        break;
                    }
                }
            }

            //将用过的指标名称存储
            List<IndicatorEnum> useNameList = new List<IndicatorEnum>();
            foreach (var item in layers.Values)
            {
                foreach (var indicatorname in item.GetUseIndicator())
                {
                    useNameList.Add(indicatorname);
                }
            }

            foreach (var indictorType in initialization.indicatorList)
            {
                // BOLL, MACD, EMA, VOL and MA are never picked automatically for a new layer.
                if (indictorType == IndicatorEnum.KnIndicatorBOLL ||
                    indictorType == IndicatorEnum.KnIndicatorMACD ||
                    indictorType == IndicatorEnum.KnIndicatorEMA ||
                    indictorType == IndicatorEnum.KnIndicatorVOL)
                    continue;

                if (indictorType == IndicatorEnum.KnIndicatorMA)
                    continue;

                if (!useNameList.Contains(indictorType))
                {
                    var mapIndicator =
                              initialization.defautAssisIndicator.Where(e => e.indicatorType == indictorType)
                                  .ToList();

                    // The first remaining unused indicator is attached to the new layer and
                    // recorded in its configuration. All default entries of that type are added,
                    // and the loop stops after that one type.
                    if (layers.Keys.Contains(type))
                    {
                        foreach (var indicator in mapIndicator)
                        {
                            layers[type].CreateIndicator(indicator);

                            initialization.AddIndicator(layer.layerNma, indicator.indicatorType, initialization.defautAssisIndicator);

                        }
                        break;
                    }
                }
            }

            // Relayout now that a layer exists, so every layer's rectangle matches the rebalanced
            // ratios.
            CalcLayerHeightRate();
        }

        private void box_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the reference lets AddLayerMap show the prompt again next time.
            popup = null;
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        /// <param name="indicator"></param>
        public void SetIndicatorParam(KnIndicatorConfig indicator)
        {
            initialization.ChangeIndicatorParm(indicator);
        }

        /// <summary>
        /// 设置条件线的样式
        /// </summary>
        /// <param name="style"></param>
        public void SetDrawLineStyle(KnConditionLineStyle style)
        {
            drawLineSingle.SetStyle(style);
            // Stored so condition lines created later in ReceiveConditionData take this style.
            // Lines already in conditionList are not restyled here.
            conditionLineStyle = style;
        }

        /// <summary>
        /// 设置持仓线的样式
        /// </summary>
        /// <param name="style"></param>
        public void SetPositionStyle(KnPositionLineStyle style)
        {
            // Only position lines created afterwards in RecivePoinsition's add branch receive this
            // style.
            postionStyle = style;
        }

        /// <summary>
        /// 更新当前图表信息
        /// </summary>
        public void Refresh(ApiCallBack callback)
        {

            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // Order matters. First tear down the engine but keep position and condition lines.
            // Then clear cached market data for this instrument and unit, and re-apply instrument,
            // quote and period; the period call only stores fields, since the handle is now zero.
            // Finally rebuild with the stored configuration guid.
            DestoryFactoryExcludeCP();

            KnIChart.KNFactoryClearMarketData(Instrument.szInstrumentID, fUnit);

            //设置合约信息和最新行情
            SetInstrument(Instrument);
            SetLastMarket(LastMarket);

            //  设置k线周期信息
            SetPeriodUnit(fPeriod, fUnit);



            //重新创建工厂
            CreateFactory(callback, indicatorConfigGuid);

        }
        #region K线图 创建销毁

        /// <summary>
        /// 创建层图
        /// </summary>
        /// <param name="layerName"></param>
        private void CreateLayerMap(LayerMapType layerName, double heightRatio)
        {
            // Builds one layer bound to the shared configuration, with a provisional 20 by 20
            // rectangle that CalcLayerHeightRate later replaces. Adding a type already present
            // throws, because layers is a dictionary.
            var layerMap = new KnMapLayer(initialization);
            layerMap.layerType = layerName;
            layerMap.SetHeightRatio(heightRatio);

            layerMap.EventLayerClick += layerMap_EventLayerClick;
           
            layerMap.OnSetiBtnSelected += layerMap_OnSetiBtnSelected;

            //注册相对矩形
            layerMap.SetRelativeRectangle(
                new Rectangle(0, 0
                    , 20, 20), 20, candlestickStyle.BackgroundStyle.DataReserveWidth);

            //设置最低价格变动信息
            layerMap.SetMinPriceChange(
                KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick));

            // Only the first layer created starts selected; when built from configuration this is
            // the first entry.
            if (layers.Count == 0)
                layerMap.SetLayerSelect(true);

            //创建Y坐标轴
            IntPtr axisY = KnIChart.KNCoordinateAxisCreate(factoryHandle, layerMap.GetRelativeRectangle(RectangleFlag.Normal).Height);
            //y坐标轴最小bar
            KnIChart.KNCoordinateAxisSetMinBarSize(axisY, 30);
            //y坐标轴自动缩放
            KnIChart.KNCoordinateAxisSetAutoZoom(axisY);
            layerMap.CreatAxisHandle(factoryHandle, xAxisHandle, axisY);

            //添加到层图列表
            layers.Add(layerMap.layerType, layerMap);

        }
        private void layerMap_OnSetiBtnSelected(IndicatorEnum indicatorType, bool selected)
        {
                indicatorButton.SetBtnSelected(indicatorType, selected);
        }
        /// <summary>
        ///  层图层点击事件
        /// </summary>
        /// <param name="indicatorType"></param>
        void layerMap_EventLayerClick(IndicatorEnum indicatorType, LayerMapType layerType)
        {
            // Selection is exclusive: the clicked layer is selected and every other layer cleared.
            // The button row is then told which indicator and layer were clicked.
            foreach (var layer in layers)
            {
                if (layer.Key == layerType)
                {
                    layer.Value.SetLayerSelect(true);
                }
                else
                {
                    layer.Value.SetLayerSelect(false);
                }
            }

            indicatorButton.buttonSelected(indicatorType, layerType);
        }

        /// <summary>
        /// 计算k线图各层高度比例
        /// </summary>
        private void CalcLayerHeightRate()
        {
            // Usable height is the chart height minus twice the top margin and the button row, and
            // each layer gets its ratio percent of that. Layers are stacked from Y offset 20 in
            // enumeration order. For example, height 600, margin 20 and button height 20 leave
            // 540, so a 60 percent layer is 324 pixels tall.
            if (layers.Count == 0 || candlestickStyle == null) return;

            int offSetY = 20;
            foreach (var layer in layers.Values)
            {
                int height =
                    (int)
                        ((rectangle.Height - (mOffSet.Y * 2 + candlestickStyle.ButtonStyle.ButtonHeight)) *
                         layer.GetLayerRatio() / 100f);

                layer.SetRelativeRectangle(
                    new Rectangle(rectangle.X + mOffSet.X, rectangle.Y + offSetY
                        , rectangle.Width - mOffSet.X, height), 20, candlestickStyle.BackgroundStyle.DataReserveWidth);
                // The height above uses the ratio the layer already held. The configured ratio is
                // stored afterwards and takes effect on the next layout.
                layer.SetHeightRatio(initialization.candlickTickConfig.layerList.Where(e => e.layerNma == layer.layerType)
                        .FirstOrDefault()
                        .layerHeightRatio);

                // The next layer starts where this one ends, so layers touch without gaps.
                offSetY = layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height;
            }

            // The button row sits directly under the last layer and is 20 pixels tall.
            var lastRect = layers.Last().Value.GetRelativeRectangle(RectangleFlag.Normal);
            //设置按钮框矩形
            indicatorButton.SetButtonRect(new Rectangle(lastRect.X, lastRect.Y + lastRect.Height
                , lastRect.Width + lastRect.X, 20));

            //设置统计框
            statistics.SetRectangle(layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative));

            //设置光标框
            corssRect = new Rectangle(mOffSet.X, mOffSet.Y, rectangle.Width - mOffSet.X,
                layers.Last().Value.GetRelativeRectangle(RectangleFlag.Normal).Y + layers.Last().Value.GetRelativeRectangle(RectangleFlag.Normal).Height - mOffSet.Y);

            // The plot width right of the margin is passed as the crosshair's horizontal extent.
            lCorss.SetRelativeRectangle(corssRect, rectangle.Width - mOffSet.X);

            //设置主图层显示最小比例尺度
            layers[LayerMapType.KnMainlayer].SetTotalRange(rectangle);

        }

        /// <summary>
        /// 切换图层
        /// </summary>
        public void SwitchLayerMap()
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // Moves selection to the next layer in enumeration order, wrapping from the last to
            // the first. For example, with three layers and the third selected, index is 2, which
            // equals Count - 1, so the first layer becomes selected.
            int index = 0;
            LayerMapType selectLayer = LayerMapType.KnLayerNull;
            foreach (var layer in layers.Values)
            {
                if (layer.GetLayerSelect())
                {
                    selectLayer = layer.layerType;
                    break;
                }
                index++;
            }

            layers[selectLayer].SetLayerSelect(false);
            LayerMapType temp = LayerMapType.KnMainlayer;
            if (index == layers.Count - 1)
            {
                temp = layers.ElementAt(0).Key;
            }
            else
            {
                temp = layers.ElementAt(index + 1).Key;
            }

            layers[temp].SetLayerSelect(true);
        }

        private void SwitchIndicator(int direction)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // A wheel step on a selected sub-layer cycles its indicator in the given direction. A
            // selected main layer does nothing here.
            foreach (KeyValuePair<LayerMapType, KnMapLayer> pair in layers)
            {
                if (pair.Value.GetLayerSelect())
                {
                    if (pair.Key == LayerMapType.KnMainlayer)
                    {
                        //主图层的指标就一个,无需切换
                        return;
                    }
                    else
                    {
                        pair.Value.MouseSwitchIndicator(direction);
                        break;
                    }
                }
            }
        }

        public void SwitchIndicator(string indicatorName)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // The name is matched against the IndicatorEnum text of the main-layer defaults. A
            // match switches the main layer; otherwise the name is treated as a sub-layer
            // indicator.
            var mainIndicatorConfigList = initialization.defaultMainLayerIndicator.Where(e => e.indicatorType.ToString() == indicatorName).ToList();
            //如果在主指标指标中没有查找到该指标返回假
            bool mainOrAssis = false;
            if (mainIndicatorConfigList.Count == 0)
            {
                // 副指标
                mainOrAssis = false;
                //如果只有主图层
                if (layers.Count == 1)
                {
                    // Creates a sub-layer first when only the main layer exists, so there is a
                    // layer to switch.
                    AddLayerMap();
                }
                //切换副图层指标副本
                if (GetSelectLayer().layerNma != LayerMapType.KnMainlayer)
                {
                    // Targets the layer GetSelectLayer reports. If that is the main layer, the
                    // last layer in layers is used instead.
                    layers[GetSelectLayer().layerNma]
                        .KeyBoardSwitch(indicatorName, mainOrAssis);
                }
                else
                {
                    layers.Values.Last().KeyBoardSwitch(indicatorName, mainOrAssis);
                }
            }
            else
            {
                //如果主图层
                mainOrAssis = true;
                layers[LayerMapType.KnMainlayer].KeyBoardSwitch(indicatorName, mainOrAssis);
            }
        }


        /// <summary>
        /// 控制区间统计阴影框的绘制 
        /// </summary>
        /// <param name="isStart"></param>
        public void IntervalStatistics(bool isStart, int flag, Point point)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }
            // Starting interval statistics stops auto-scroll, so incoming data no longer moves the
            // axis under the selection.
            canMoveChart = false;
            statistics.IntervalStatistics(isStart, flag, point);
        }

        /// <summary>
        /// 移动统计框
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="value"></param>
        public void StaticsMove(int direction, int value)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            statistics.StaticsMove(direction, value);
        }

        /// <summary>
        /// 设置k线周期
        /// </summary>
        /// <param name="period"></param>
        /// <param name="unit"></param>
        public void SetPeriodUnit(int period, KNPeriodUnit unit)
        {
            // Fields and the title update even without a factory, so CreateFactory and Refresh see
            // the new period. The engine is told only when a handle exists.
            fPeriod = period;
            fUnit = unit;
            titleBar.SetPeriodUnit(period, unit);

            if (layers.Count != 0)
                layers[LayerMapType.KnMainlayer].SetPeriodUnit(period, unit);

            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            KnIChart.KNSetFactoryPreiodUnit(factoryHandle, period, unit);
        }

        public void SetInstrument(KNInstrumentField instrument)
        {
            Instrument = instrument;

            // The price format derived from the tick size is shared by the crosshair and the
            // title; ExecuteDraw formats prices with the same helper.
            string priceFormat = KnFuncHelp.GetPriceFormat(instrument.dbPriceTick);
            lCorss.SetPriceTick(priceFormat);
            titleBar.SetPriceTick(priceFormat);
            titleBar.SetInstrument(instrument);
        }

        public void SetLastMarket(KNDtSrvMarketDataField lastMarket)
        {
            LastMarket = lastMarket;

            titleBar.SetDataField(LastMarket);
        }

        /// <summary>
        /// 接收持仓数据
        /// </summary>
        /// <param name="data"></param>
        public void RecivePoinsition(KNTPositionTotalField data)
        {
            // Lines are keyed by side text and hedge flag text concatenated, so an update for the
            // same pair replaces the line instead of adding one. Bull maps to Buy and anything
            // else to Sell, and volume sums ydPosition and tdPosition.
            if (positionLine.Keys.Contains(data.side.ToString() + data.hedgeFlag.ToString()) == false)
            {
                var temp = new KnPositionLine()
                {
                    avgPrice = data.avgPrice,
                    hedgeFlag = data.hedgeFlag,
                    direction = (data.side == KNTSide.Bull) ? KNTDirection.Buy : KNTDirection.Sell,
                    profitLoss = data.positionProfit,
                    volume = data.ydPosition + data.tdPosition,
                };
                temp.SetStyle(postionStyle);
                positionLine.Add(data.side.ToString() + data.hedgeFlag.ToString(), temp);
            }
            else
            {
                positionLine[data.side.ToString() + data.hedgeFlag.ToString()] = new KnPositionLine()
                {
                    avgPrice = data.avgPrice,
                    hedgeFlag = data.hedgeFlag,
                    direction = (data.side == KNTSide.Bull) ? KNTDirection.Buy : KNTDirection.Sell,
                    profitLoss = data.positionProfit,
                    volume = data.ydPosition + data.tdPosition,
                };
            }
        }

        #endregion

        /// <summary>
        /// k图滚动设置
        /// </summary>
        /// <param name="pixel"></param>
        public void SetHorizontalScroll(int pixel)
        {
            foreach (var layer in layers)
            {
                // Every layer scrolls by the same pixel amount against the same engine handle.
                layer.Value.SetHorizontalScroll(factoryHandle, pixel);
            }
        }

        /// <summary>
        /// 设置显示样式
        /// </summary>
        /// <param name="style"></param>
        public void SetCandlestickStyle(KnCandlestickStyle style)
        {
            candlestickStyle = style;
            indicatorButton.SetCandlestickStyle(style);
        }

        /// <summary>
        /// 设置加载数据信息
        /// </summary>
        /// <param name="state"></param>
        public void SetLoadingState(bool state)
        {
            isLoading = state;
        }

        public void SetLoadText(string text)
        {
            // Writes into the current candlestickStyle object. A later SetCandlestickStyle call
            // replaces that object, and this text with it.
            candlestickStyle.LoadingStyle.LoadText = text;
        }

        /// <summary>
        /// 设置光标显示文本
        /// </summary>
        /// <param name="timeText"></param>
        /// <param name="openText"></param>
        /// <param name="highestText"></param>
        /// <param name="lowText"></param>
        /// <param name="closeText"></param>
        /// <param name="volumeText"></param>
        /// <param name="risingText"></param>
        /// <param name="rangeText"></param>
        public void SetCrossText(string timeText, string openText, string highestText, string lowText, string closeText,
            string volumeText, string risingText, string rangeText)
        {
            candlestickStyle.CrossStyle.TimeText = timeText;
            candlestickStyle.CrossStyle.OpenText = openText;
            candlestickStyle.CrossStyle.HighestText = highestText;
            candlestickStyle.CrossStyle.LowText = lowText;
            candlestickStyle.CrossStyle.CloseText = closeText;
            candlestickStyle.CrossStyle.VolumeText = volumeText;
            candlestickStyle.CrossStyle.RisingText = risingText;
            candlestickStyle.CrossStyle.RangeText = rangeText;
        }

        /// <summary>
        /// 设置头部展示文本
        /// </summary>
        /// <param name="lastPriceText"></param>
        /// <param name="openPriceText"></param>
        /// <param name="highestPriceText"></param>
        /// <param name="lowestPriceText"></param>
        /// <param name="yestodayPriceText"></param>
        public void SetTitleText(string lastPriceText, string openPriceText, string highestPriceText,
            string lowestPriceText, string yestodayPriceText)
        {
            candlestickStyle.TitleStyle.LastPriceText = lastPriceText;
            candlestickStyle.TitleStyle.OpenPriceText = openPriceText;
            candlestickStyle.TitleStyle.HighestPriceText = highestPriceText;
            candlestickStyle.TitleStyle.LowsestPriceText = lowestPriceText;
            candlestickStyle.TitleStyle.YestodatPriceText = yestodayPriceText;
        }

        /// <summary>
        /// 接收历史数据
        /// </summary>
        /// <param name="data"></param>
        public void ReceiveHistoryData(KNDtSrvRspCandlestickDataField[] data, string instumentID, KNPeriodUnit unit)
        {
            // Data for another instrument is ignored. Each record is copied field by field into
            // the chart struct (tradeDay becomes tradingDay).
            if (Instrument.szInstrumentID != instumentID)
            {
                return;
            }

            int index = 0;
            KNCandlestickChartField[] field = new KNCandlestickChartField[data.Count()];
            for (int i = 0; i < data.Count(); i++)
            {
                field[i].high = data[i].high;
                field[i].low = data[i].low;
                field[i].open = data[i].open;
                field[i].close = data[i].close;
                field[i].volume = data[i].volume;
                field[i].updateTime = data[i].updateTime;
                field[i].tradingDay = data[i].tradeDay;
                index++;
            }

            // Records are serialized and packed back to back. For example, three records of size S
            // fill a 3*S buffer, with record i at offset i*S. index ends equal to the record count
            // and is passed as the count.
            int structSize = Marshal.SizeOf(typeof(KNCandlestickChartField));
            byte[] buff = new byte[structSize * index];

            //初始化非托管内存
            IntPtr ptr = Marshal.AllocHGlobal(buff.Length);
            for (int i = 0; i < index; ++i)
            {
                var f = field[i];
                byte[] fieldbyte = KnMemHelper.StructToBytes(f, structSize);
                Array.Copy(fieldbyte, 0, buff, i * structSize, structSize);
            }
            Marshal.Copy(buff, 0, ptr, buff.Length);
            // With no factory, nothing reaches the engine and no layer or axis is touched.
            if (factoryHandle == IntPtr.Zero) return;
            //更新数据
            KnIChart.KNFactoryUpdateMarketData(factoryHandle, ptr, index, (int)unit);

            //只有当前光标不显示，才更新数据展示
            if (!isDrawCross)
            {
                foreach (var layer in layers.Values)
                {
                    layer.UpdateTextData();
                }
            }

            // Keeps the newest bar in view unless the view was dragged back or statistics are
            // running.
            if (canMoveChart)
            {
                //更新坐标值
                CoordinateScroll();
            }
        }

        /// <summary>
        /// 接收推送数据
        /// </summary>
        /// <param name="data"></param>
        public void ReceiveRtimeData(KNDtSrvCandlestickDataField data)
        {
            // Same path as ReceiveHistoryData for a single bar: the count is 1 and the unit comes
            // from the pushed record.
            if (Instrument.szInstrumentID != data.instrumentId)
            {
                return;
            }

            KNCandlestickChartField field =
                new KNCandlestickChartField();
            field.high = data.high;
            field.low = data.low;
            field.open = data.open;
            field.close = data.close;
            field.volume = data.volume;
            field.updateTime = data.updateTime;
            field.tradingDay = data.tradeDay;
            byte[] buff = KnMemHelper.StructToBytes(field, Marshal.SizeOf(field));

            IntPtr ptr = Marshal.AllocHGlobal(buff.Length);
            Marshal.Copy(buff, 0, ptr, buff.Length);
            Marshal.StructureToPtr(field, ptr, false);
            Marshal.Copy(buff, 0, ptr, buff.Length);
            if (factoryHandle == IntPtr.Zero) return;
            KnIChart.KNFactoryUpdateMarketData(factoryHandle, ptr, 1, data.unit);

            //只有当前光标不显示，才更新数据展示
            if (!isDrawCross)
            {
                foreach (var layer in layers.Values)
                {
                    layer.UpdateTextData();
                }
            }

            // Auto-scroll is also held back while statistics.GetFlag() is true.
            if (canMoveChart && statistics.GetFlag() == false)
            {
                //更新坐标值
                CoordinateScroll();
            }


            // Runs after the engine update, so the crosshair can show the changed values of the
            // newest bar.
            UpdataCross();
        }

        /// <summary>
        /// 更新光标数据
        /// </summary>
        private void UpdataCross()
        {
            // Refreshes crosshair values only while the crosshair is shown and the mouse rests on
            // the last bar.
            if (!isDrawCross) return;

            int index = 0;
            if (!GetLastCandlestickDataIndex(ref index))
            {
                return;
            }

            Point point = new Point();
            point.X = mouseMovePoint.X - mOffSet.X;

            // The index under the mouse, shifted left by the margin, must equal the engine's last
            // index, otherwise nothing changes.
            int index1 = layers[LayerMapType.KnMainlayer].GetDataIndex(point);

            if (index != index1)
            {
                return;
            }

            KNCandlestickData data1 = new KNCandlestickData();

            KNCandlestickData data2 = new KNCandlestickData();

            // The bar one barSize to the left supplies the previous bar. A failed lookup leaves a
            // default struct in that slot.
            var data = layers[LayerMapType.KnMainlayer].GetCandlestickData(new Point(mouseMovePoint.X,mouseMovePoint.Y));
            if (data != null)
            {
                data1 = (KNCandlestickData)data;

                var data3 = layers[LayerMapType.KnMainlayer].GetCandlestickData(new Point(mouseMovePoint.X - barSize, mouseMovePoint.Y));
                if (data3 != null)
                {
                    data2 = (KNCandlestickData)data3;
                }
            }

            lCorss.UpdataCross(new KNCandlestickData[] { data1, data2 }, fUnit);
        }

        /// <summary>
        /// k线x轴的缩放
        /// </summary>
        /// <param name="moveDistance"></param>
        public void AxisMove(int moveDistance)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // Horizontal drag of the chart. Two guards stop the move, and both apply only when the
            // last bar has a nonzero drawn position.
            IntPtr cs = KnIChart.KNIndicatorGetCandlestick(factoryHandle);
            int lastIndex = KnIChart.KNIndicatorGetLastIndex(cs);

            IndicatorEnum indicator = IndicatorEnum.KnIndicatorVOL;
            KnMapLayer mainLayer = layers[LayerMapType.KnMainlayer];
            long time = 0;
            double value = 0;
            // Only the time is used. It comes from the main layer's bar lookup at point (0,0) and
            // stays 0 when that lookup fails, which disables the first guard.
            GetDataByPoint(new Point(0, 0), mainLayer, indicator, ref time, ref value);


            IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(cs, lastIndex);
            if (ptr == IntPtr.Zero)
            {
                return;
            }

            KNCandlestickData data = (KNCandlestickData)
                                     Marshal.PtrToStructure(ptr, typeof(KNCandlestickData));
            // Dragging left (negative distance) is refused when the last bar's time is within 600
            // of that time.
            if (data.value.updateTime - time <= 600 && time > 0 && moveDistance < 0 && data.bar.position.x != 0 &&
                data.bar.position.y != 0)
            {
                return;
            }

            // Any move that would put the last bar at or left of the left margin is refused.
            if (data.bar.position.x + moveDistance <= mOffSet.X && data.bar.position.x != 0 && data.bar.position.y != 0)
            {
                return;
            }
            KnIChart.KNCoordinateAxisScroll(xAxisHandle, moveDistance);
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            KNCoordinateField field =
                (KNCoordinateField)
                Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, size - 1),
                    typeof(KNCoordinateField));

            int index = KnIChart.KNIndicatorGetLastIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));

            // Auto-follow is turned off when the last visible axis slot is behind the last data
            // index, and turned back on once the newest bar is visible again.
            if (field.index < index)
            {
                canMoveChart = false;
            }
            else
            {
                canMoveChart = true;
            }

        }

        /// <summary>
        /// 更新坐标存放值
        /// </summary>
        public void CoordinateScroll()
        {
            // Scrolls the axis by whole bars until the newest bar is the last visible one. For
            // example, last data index 120, last visible slot 115 and bar size 10 scroll by 5 *
            // -10 = -50 pixels. Nothing happens when the newest bar is already visible or the view
            // is past it.
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            KNCoordinateField field =
                (KNCoordinateField)
                Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, size - 1),
                    typeof(KNCoordinateField));

            int index = KnIChart.KNIndicatorGetLastIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));

            int temp = index - field.index;
            if (temp > 0)
            {
                KnIChart.KNCoordinateAxisScroll(xAxisHandle,
                    temp * -KnIChart.KNCoordinateAxisGetBarSize(xAxisHandle));
            }
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool GetDownRect(Point point)
        {
            // True when the point lies in the main layer's relative rectangle.
            return
                layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative).Contains(
                    point);
        }

        public Cursor MoveAndDown(Point downPoint, Point movePoint, int xMoveDistance, int yMoveDistance)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return Cursors.Default;
            }

            // A vertical drag that starts on a layer border resizes instead of panning.
            if (yMoveDistance != 0)
            {
                // count becomes the index of the layer following the one whose frame holds
                // downPoint.
                int count = 0;
                foreach (var layer in layers.Values)
                {
                    if (layer.GetLayerFrameRect().Contains(downPoint))
                    {
                        count++;
                        if (count >= layers.Count)
                        {
                            // The last layer's frame has no layer below it to trade height with.
                            return Cursors.Default;
                        }

                        var rect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                        var rect1 = layers.ElementAt(count).Value.GetRelativeRectangle(RectangleFlag.Relative);
                        Rectangle r = new Rectangle(rect.X, rect.Y, rect.Width,
                            rect.Height + rect1.Height);

                        // The drag is tracked in mPoint with a SizeNS cursor only while movePoint
                        // stays inside the two layers combined; leaving that area clears it.
                        if (r.Contains(movePoint) == false)
                        {
                            mPoint = new Point(0, 0);
                            return Cursors.Default;
                        }
                        mPoint = movePoint;
                        return Cursors.SizeNS;
                    }
                    count++;
                }
            }

            // Any other drag, including a vertical one that starts off a frame, pans via AxisMove.
            AxisMove(xMoveDistance);
            return Cursors.Default;
        }

        public bool MouseDown(Point point)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return false;
            }

            // While a condition line is being placed, a click inside the main layer becomes a
            // price-triggered condition. A click outside returns false without submitting
            // anything.
            if (drawLineSingle.isStartOrEnd)
            {
                //画条件线
                var rect = layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative);
                if (rect.Contains(point) == false)
                {
                    return false;
                }

                IntPtr ptr = KnIChart.KNCoordinateAxisGetCoordinate(layers[LayerMapType.KnMainlayer].GetAxisHandle(1), 0);
                if (ptr == IntPtr.Zero) return false;

                KNCoordinateField field =
                    (KNCoordinateField)Marshal.PtrToStructure(ptr, typeof(KNCoordinateField));

                double scale = KnIChart.KNCoordinateAxisGetScale(layers[LayerMapType.KnMainlayer].GetAxisHandle(1));
                // Price is the first axis slot's value plus the click's height above the layer
                // bottom, minus that slot's pixel position, times the axis scale. For example,
                // layer Y 20, height 300, click at Y 120, slot value 3000 at position 0 and scale
                // 0.5 give 3000 + 200 * 0.5 = 3100.
                drawLineSingle.price = field.value + ((layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative).Height +
                                          layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative).Y) - (point.Y) - field.position) * scale;

                //发送到服务端
                KnCondition data = new KnCondition();
                data.conditionTrigger = KnTrigger.Price;
                data.conditionTime = DateTime.Now;
                // The condition uses the first trade login's account, with the speculation hedge
                // flag and a limit price.
                data.ai_SubAccountID = KnDataCenter.GetFirstTradeLoginInfoKey();
                data.ai_InstrumentID = Instrument.szInstrumentID;
                data.ai_HedgeFlag = KNTHedgeFlag.Speculation;
                data.ai_PriceType = KNTPriceType.LimitPrice;
                data.ti_mPriceType = KNTMarketPrice.LastPrice;
                // GTEQUALITY is chosen when the line is above nLastPrice and LTEQUALITY otherwise,
                // so the comparison points from the current price toward the line.
                data.ti_Judge = drawLineSingle.price > LastMarket.nLastPrice
                    ? CompareResult1.GTEQUALITY
                    : CompareResult1.LTEQUALITY;
                data.ti_Value = drawLineSingle.price;
                data.fu_Cancel = false;
                data.fu_AnewOrder = false;
                data.ai_Direction = drawLineSingle.direction;
                data.ai_Offset = drawLineSingle.offset;
                data.ai_Volume = drawLineSingle.volume;
                data.ti_Continuous = 1;



                 // The line is not added to conditionList here. It appears once
                 // ReceiveConditionData gets the condition back with status WaitComplete.
                 KnConditionCenter.AddCondition(data);

                //此处返回假，不在向下进行条件计算 
                return false;
            }


            // Outside condition-line placement, the click goes to layer selection and the button
            // row.
            return SetLayerSelect(point);

        }

        public bool SetLayerSelect(Point point)
        {
            // Every layer gets LayerMapClick when the point lies in any layer. The click counts as
            // handled only when it falls on the button row and the button row reports it handled.
            KnMapLayer select = layers.Values.Where(e => e.GetRelativeRectangle(RectangleFlag.Normal).Contains(point)).FirstOrDefault();

            if (select != null)
            {
                foreach (var layer in layers.Values)
                {
                    layer.LayerMapClick(point);
                }
            }

            if (indicatorButton.GetButtonRect().Contains(point))
            {
                return indicatorButton.MouseClick(point);
            }

            return false;

        }
        /// <summary>
        /// 开始画条件线
        /// </summary>
        /// <param name="value"></param>
        /// <param name="direction"></param>
        /// <param name="offset"></param>
        public void StartDrawLine(int value, KNTDirection direction, KNTOffset offset)
        {
            // Replaces any pending line, so an unfinished placement is discarded. The price is
            // filled in on MouseDown.
            drawLineSingle = new KnDrawLineSingle()
            {
                volume = value,
                direction = direction,
                offset = offset,
                isStartOrEnd = true
            };
        }

        /// <summary>
        /// 成功添加条件线的信息
        /// </summary>
        /// <param name="condition"></param>
        public  void ReceiveConditionData(KnCondition condition)
        {
            // Any status other than WaitComplete (未触发) removes the line, so triggered or
            // cancelled conditions disappear.
            if (condition.conditionStatus == KnConditionStatus.WaitComplete)
            {
                KnDrawLineSingle line = new KnDrawLineSingle()
                {
                    direction = condition.ai_Direction,
                    offset = condition.ai_Offset,
                    price = condition.ti_Value,
                    volume = condition.ai_Volume,
                    conditionID = condition.conditionID,
                };
                line.SetStyle(conditionLineStyle);
                // Keyed by conditionID, so a repeated WaitComplete update replaces the line with
                // fresh price and volume.
                if (conditionList.Keys.Contains(condition.conditionID))
                {
                    conditionList[condition.conditionID] = line;
                }
                else
                {
                    conditionList.Add(condition.conditionID, line);
                }
            }
            else
            {
                if (conditionList.Keys.Contains(condition.conditionID))
                {
                    conditionList.Remove(condition.conditionID);
                }
            }
        }
        /// <summary>
        /// 判断是否可以移动
        /// </summary>
        /// <returns></returns>
        public bool GetMovePointStatus()
        {
            // True while a divider drag is being tracked.
            return mPoint != new Point(0, 0);
        }

        /// <summary>
        /// 鼠标左键抬起
        /// </summary>
        /// <param name="point"></param>
        public void MouseUp(Point downPoint, Point upPoint, int yMoveDistance)
        {
            if (drawLineSingle.isStartOrEnd)
            {
                // Any mouse-up ends condition-line placement, whether or not a condition was
                // submitted.
                drawLineSingle.isStartOrEnd = false;
            }

            if (yMoveDistance == 0)
            {
                // Without vertical movement there is nothing to resize, so any drag marker is
                // cleared.
                mPoint = new Point(0, 0);
            }
            else
            {
                int count = 0;
                foreach (var layer in layers.Values)
                {
                    if (layer.GetLayerFrameRect().Contains(downPoint))
                    {
                        count++;

                        // A drag from the last layer's frame has no layer below it and is ignored.
                        if (count >= layers.Count)
                        {
                            mPoint = new Point(0, 0);
                            return;
                        }

                        var rect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                        var rect1 = layers.Values.ElementAt(count).GetRelativeRectangle(RectangleFlag.Relative);
                        Rectangle r = new Rectangle(rect.X, rect.Y, rect.Width,
                            rect.Height + rect1.Height);

                        // The resize applies only when upPoint lies inside the dragged layer and
                        // the next one combined.
                        if (r.Contains(upPoint) == false)
                        {
                            mPoint = new Point(0, 0);
                            return;
                        }

                        // The layer whose frame held downPoint changes height by yMoveDistance,
                        // and the next layer is adjusted by the same distance through
                        // UpdateLayerMapYpoint.
                        layer.UpdateLayerMapHeight(yMoveDistance);
                        // The new pixel height is turned back into a percent of the usable height,
                        // as in CalcLayerHeightRate. For example, 270 of 540 pixels is 50. The
                        // result is stored on the layer and in the configuration.
                        var temp = (layer.GetRelativeRectangle(RectangleFlag.Normal).Height) * (100f) /
                                   (rectangle.Height - (mOffSet.Y * 2 + candlestickStyle.ButtonStyle.ButtonHeight));

                        layer.SetHeightRatio(temp);

                        initialization.SetLayerRatio(layer.layerType, temp);

                        // The statistics box follows the main layer, whose rectangle may have just
                        // changed.
                        statistics.SetRectangle(layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative));

                        layers.Values.ElementAt(count).UpdateLayerMapYpoint(yMoveDistance);

                        var temp1 = layers.Values.ElementAt(count).GetRelativeRectangle(RectangleFlag.Normal).Height * (100f) / (rectangle.Height - (mOffSet.Y * 2 + candlestickStyle.ButtonStyle.ButtonHeight));

                        layers.Values.ElementAt(count).SetHeightRatio(temp1);

                        initialization.SetLayerRatio(layers.Values.ElementAt(count).layerType, temp1);

                        // Saved only after both layers' ratios are updated, so the stored ratios
                        // stay consistent with each other.
                        initialization.SaveIndicatorInfo();

                        mPoint = new Point(0, 0);
                        return;
                    }
                    count++;
                }

                mPoint = new Point(0, 0);
            }
        }

        /// <summary>
        /// 设置k线当前最小bar大小
        /// </summary>
        /// <param name="value"></param>
        public void SetBarSize(int value)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            // Adds the delta and clamps to 5 to 50. For example, 48 plus 5 gives 50 and 7 minus 5
            // gives 5. The axis and statistics always receive the clamped value.
            barSize += value;
            if (barSize >= 50)
            {
                barSize = 50;
            }
            else if (barSize <= 5)
            {
                barSize = 5;
            }
            KnIChart.KNCoordinateAxisSetBarSize(xAxisHandle, barSize);
            statistics.SetBarsize(barSize);
        }

        /// <summary>
        /// 设置k线图显示矩形
        /// </summary>
        /// <param name="tempRect"></param>
        public void SetRelativeRectangle(Rectangle tempRect)
        {
            // Only a size change triggers a relayout; a move with the same size is ignored, and
            // the stored X and Y stay as they were.
            if (tempRect.Height == rectangle.Height && tempRect.Width == rectangle.Width)
            {
                return;
            }

            rectangle = tempRect;

            // A new bitmap of the chart size replaces the old one on every size change.
            bitmap = new Bitmap(rectangle.Width, rectangle.Height);

            //计算各层实际高度
            CalcLayerHeightRate();
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBitmap()
        {
            return bitmap;
        }

        /// <summary>
        /// 统计框绘制
        /// </summary>
        /// <param name="graphics"></param>
        public void ExecuteDraw(Graphics graphics)
        {
            // Paints in a fixed order, later items covering earlier ones. The order is: statistics
            // box, mask past the newest bar, axis grid and labels, loading text, layers, title,
            // borders and selection marks, left line, drag line, buttons, crosshair, position
            // lines, condition lines, and the line being placed.
            if (layers.Count == 0 || candlestickStyle == null) return;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;

            // The grid pass draws with clones of the style's pen, font and brushes.
            Pen pen = candlestickStyle.BackgroundStyle.DottedLine.Clone() as Pen;
            Font font = candlestickStyle.BackgroundStyle.TextFont.Clone() as Font;
            Brush brush = candlestickStyle.BackgroundStyle.TextBrush.Clone() as Brush;
            Brush mask = candlestickStyle.BackgroundStyle.MaskBrush.Clone() as Brush;

            //绘制统计框
            statistics.ExecuteDraw(graphics, candlestickStyle.StaticsStyle);

            //数据计算
            IntPtr handle = KnIChart.KNIndicatorGetCandlestick(factoryHandle);

            //计算黑屏区域的参数
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            // When the last axis slot has no bar (the view reaches past the newest data), the area
            // right of the newest bar plus DataReserveWidth is masked. The mask reaches down to
            // just above the button row.
            if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, size - 1) != IntPtr.Zero)
            {
                KNCoordinateField coordinateField =
                    (KNCoordinateField)
                    Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, size - 1),
                        typeof(KNCoordinateField));
                IntPtr field = KnIChart.KNIndicatorGetCandlestickData(handle, coordinateField.index);

                if (field == IntPtr.Zero)
                {
                    int index = KnIChart.KNIndicatorGetLastIndex(handle);
                    IntPtr last = KnIChart.KNIndicatorGetCandlestickData(handle, index);

                    if (last != IntPtr.Zero)
                    {
                        KNCandlestickData field1 = (KNCandlestickData)Marshal.PtrToStructure(last, typeof(KNCandlestickData));

                        Rectangle rect = new Rectangle(mOffSet.X + field1.bar.position.x + field1.bar.size.w + candlestickStyle.BackgroundStyle.DataReserveWidth,
                            mOffSet.Y, rectangle.Width - (mOffSet.X + field1.bar.position.x + field1.bar.size.w + candlestickStyle.BackgroundStyle.DataReserveWidth), rectangle.Height - (indicatorButton.GetButtonRect().Height + 2 * mOffSet.Y + 2));

                        graphics.FillRectangle(mask, rect);
                    }
                }
            }

            //绘制坐标图的坐标
            foreach (var layer in layers.Values)
            {
                // Sub-layers showing an indicator listed in axisFixedValues get grid lines at
                // those values. Every other layer, the main layer included, falls back to the
                // axis's own coordinates.
                bool foundIndicator = false;
                if (layer.layerType != LayerMapType.KnMainlayer)
                {
                    foreach (var indicator in layer.GetUseIndicator())
                    {
                        if (axisFixedValues.ContainsKey(indicator) == false)
                        {
                            continue;
                        }
                        foundIndicator = true;
                        foreach (var value in axisFixedValues[indicator])
                        {
                            int px =
                                KnIChart.KNCoordinateAxisGetPxByValue(layer.GetAxisHandle(1), value);
                            // Axis pixels count up from the layer bottom, so they are flipped into
                            // screen Y. Lines that fall outside the layer are skipped.
                            px = layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height - px;

                            if (px < layer.GetRelativeRectangle(RectangleFlag.Normal).Y ||
                                px > layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height)
                            {
                                continue;
                            }

                            Point start = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).X, px);
                            Point end = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).Width + layer.GetRelativeRectangle(RectangleFlag.Normal).X - 1, px);
                            graphics.DrawLine(pen, start, end);
                            //显示文本
                            string text = (layer.layerType == LayerMapType.KnMainlayer)
                                ? value.ToString(KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick))
                                : value.ToString("f0");
                            SizeF textSize = graphics.MeasureString(text, font);
                            // Labels are right-aligned at the layer's left edge, so they sit in
                            // the margin, vertically centered on their line.
                            Point textPoint = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).X, px - (int)(textSize.Height / 2));
                            graphics.DrawString(text, font, brush, textPoint, format);
                        }
                    }
                }

                if (foundIndicator)
                {
                    continue;
                }

                //没有发现指标，绘制默认的坐标值
                int size1 = KnIChart.KNCoordinateAxisSize(layer.GetAxisHandle(1));
                for (int i = 0; i < size1; ++i)
                {
                    IntPtr coordinate = KnIChart.KNCoordinateAxisGetCoordinate(layer.GetAxisHandle(1), i);
                    if (coordinate == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField field1 =
                        (KNCoordinateField)
                        Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(layer.GetAxisHandle(1), i),
                            typeof(KNCoordinateField));
                    // Coordinates within 10 pixels of the layer bottom are skipped. The rest are
                    // flipped to screen Y, with main-layer values in the tick price format and
                    // other layers in whole numbers.
                    if (field1.position < 10)
                    {
                        continue;
                    }

                    field1.position = layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height - field1.position;

                    Point start = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).X, field1.position);
                    Point end = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).Width + layer.GetRelativeRectangle(RectangleFlag.Normal).X - 1, field1.position);
                    graphics.DrawLine(pen, start, end);
                    //显示文本
                    SizeF size2 = graphics.MeasureString(field1.value.ToString(), font);
                    Point textPoint = new Point(layer.GetRelativeRectangle(RectangleFlag.Normal).X, field1.position - (int)(size2.Height / 2));
                    string textFormat = "f0";
                    if (layer.layerType == LayerMapType.KnMainlayer)
                    {
                        textFormat = KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick);
                    }
                    graphics.DrawString(field1.value.ToString(textFormat), font, brush, textPoint, format);
                }
            }

            //绘制加载数据信息
            if (isLoading)
            {
                // The loading text sits at the bottom-right of the main layer, 2 pixels above its
                // bottom edge.
                var rect = layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Normal);
                var loadSize = KnFontHelper.CalculateTextSize(graphics, candlestickStyle.LoadingStyle.LoadText, candlestickStyle.LoadingStyle.LoadingFont);
                graphics.DrawString(candlestickStyle.LoadingStyle.LoadText, candlestickStyle.LoadingStyle.LoadingFont, candlestickStyle.LoadingStyle.LoadingBrush,
                    new Point(rect.Width - (int)loadSize.Width, rect.Height + rect.Y - (int)loadSize.Height - 2));
            }

            //绘制选择框
            foreach (var layer in layers.Values)
            {
                layer.ExecuteDraw(graphics, candlestickStyle);
            }

            //绘制头部展示栏
            titleBar.ExecuteDraw(graphics, candlestickStyle);

            //绘制分割线
            foreach (KnMapLayer layer in layers.Values)
            {
                // The main layer also gets a top border; every layer gets a bottom border across
                // the chart width.
                if (layer.layerType == LayerMapType.KnMainlayer)
                {
                    //第一层绘制顶部线
                    Point p3 = new Point(0, layer.GetRelativeRectangle(RectangleFlag.Normal).Y);
                    Point p4 = new Point(rectangle.Width - 2, layer.GetRelativeRectangle(RectangleFlag.Normal).Y);
                    graphics.DrawLine(candlestickStyle.BackgroundStyle.FrameLingPen, p3, p4);
                }
                //绘制底部线
                Point p1 = new Point(0, layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height);
                Point p2 = new Point(rectangle.Width - 2, layer.GetRelativeRectangle(RectangleFlag.Normal).Y + layer.GetRelativeRectangle(RectangleFlag.Normal).Height);
                graphics.DrawLine(candlestickStyle.BackgroundStyle.FrameLingPen, p1, p2);

                //绘制选中状态框
                if (layer.GetLayerSelect())
                {
                    // The selected layer is marked with a filled triangle in its top-right corner,
                    // sized by SelectStyle.
                    Point[] points = new Point[] { };
                    points = new Point[]
                    {
                        new Point(rectangle.Width - candlestickStyle.SelectStyle.Length,
                            layer.GetRelativeRectangle(RectangleFlag.Normal).Y),
                        new Point(rectangle.Width,
                            layer.GetRelativeRectangle(RectangleFlag.Normal).Y),
                        new Point(rectangle.Width,
                            layer.GetRelativeRectangle(RectangleFlag.Normal).Y + candlestickStyle.SelectStyle.Height)
                    };

                    graphics.FillPolygon(candlestickStyle.SelectStyle.SelectBrush, points);
                }
            }

            //绘制左侧相向线
            Point left = new Point(mOffSet.X, layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Normal).Y);
            // The vertical margin line runs from the top of the main layer to the bottom of the
            // chart.
            Point right = new Point(mOffSet.X, rectangle.Height);
            graphics.DrawLine(candlestickStyle.BackgroundStyle.FrameLingPen, left, right);

            //绘制拖拽线
            if (mPoint != new Point(0, 0))
            {
                // The drag line spans from the margin to the right edge at the tracked drag row.
                Point start = new Point(mOffSet.X, mPoint.Y);
                Point end = new Point(rectangle.Width + rectangle.X, mPoint.Y);
                graphics.DrawLine(candlestickStyle.BackgroundStyle.DragPen, start, end);
            }

            //绘制按钮层
            indicatorButton.ExecuteDraw(graphics, candlestickStyle);

            //绘制十字光标
            lCorss.CallCross(graphics, candlestickStyle);
            var rectL1 = layers[LayerMapType.KnMainlayer]
                .GetRelativeRectangle(RectangleFlag.Relative);

            //绘制持仓线
            if (KnDataCenter.IndividualConfig.EnablePositionLine)
            {
                // Position lines are drawn only when enabled in KnDataCenter.IndividualConfig,
                // each at its average price. A line is skipped when that row falls outside the
                // main layer's relative rectangle.
                foreach (KeyValuePair<string, KnPositionLine> line in positionLine)
                {
                    int nPrice =
                        layers[LayerMapType.KnMainlayer]
                            .GetPriceAxisPixelByValue
                            (line.Value.avgPrice);
                    Point nStart = new Point(mOffSet.X, nPrice);
                    Point nEnd = new Point(rectangle.Width, nStart.Y);

                    //如果绘制线不在显示区域
                    if (rectL1.Contains(nStart) == false)
                    {
                        continue;
                    }
                    line.Value.DrawLine(graphics, nStart, nEnd);
                    line.Value.DrawString(graphics, nStart,
                        KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick));
                }
            }


            //绘制条件线(area.contains m_ofset.x 为了绘制条件线不遮挡后面的按钮)
            foreach (KnDrawLineSingle line in conditionList.Values)
            {
                // Condition lines use the same rule, at each condition's trigger price.
                float nPrice =
                    layers[LayerMapType.KnMainlayer]
                        .GetPriceAxisPixelByValue
                        (line.price);
                Point nStart = new Point(mOffSet.X, (int)nPrice);
                Point nEnd = new Point(rectangle.X + rectangle.Width, (int)nPrice);

                //如果绘制线不在显示区域
                if (rectL1.Contains(nStart) == false)
                {
                    continue;
                }
                line.DrawLine(graphics, nStart, nEnd);
                line.DrawString(graphics, nStart,
                    KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick));
            }


            //正在画条件线
            if (drawLineSingle.isStartOrEnd && mouseMovePoint != new Point(0, 0))
            {
                Point drawStart = new Point(mOffSet.X, mouseMovePoint.Y);
                Point drawEnd = new Point(rectangle.X + rectangle.Width, mouseMovePoint.Y);

                if (rectL1.Contains(drawStart))
                {
                    drawLineSingle.DrawLine(graphics, drawStart, drawEnd);
                    drawLineSingle.DrawString(graphics, drawStart,
                        KnFuncHelp.GetPriceFormat(Instrument.dbPriceTick));
                }
            }

        }

        /// <summary>
        /// 关闭统计框
        /// </summary>
        public void CloseStatics()
        {
            statistics.CloseStatics();
        }

        public void ClosePopup()
        {
            if (popup != null)
            {
                // Close is marshalled onto the owner's thread and re-checks popup there, because
                // box_FormClosing may already have cleared it.
                owner.Invoke(new Action(() => { if (popup != null) popup.Close(); }));
            }
            indicatorButton.ClosePopup();
        }

        /// <summary>
        /// 检测光标是否存在
        /// </summary>
        public bool GetCrossState()
        {
            return isDrawCross;
        }

        public bool GetCursorInMainRectangle(Point p)
        {
            return corssRect.Contains(p);
        }

        public bool GetDrawLineFlag()
        {
            return drawLineSingle.isStartOrEnd;
        }

        /// <summary>
        /// 取消画条件线
        /// </summary>
        public void CancelDrawLine()
        {
            drawLineSingle.isStartOrEnd = false;
        }

        /// <summary>
        /// 鼠标左键滚动事件
        /// </summary>
        /// <param name="rollingValue"></param>
        public void MouseWheel(int rollingValue)
        {
            if (factoryHandle == IntPtr.Zero)
            {
                return;
            }

            //根据主图层是否被选做判断
            if (layers[LayerMapType.KnMainlayer].GetLayerSelect())
            {
                //设置k图bar大小
                SetBarSize(rollingValue);
            }
            else
            {
                //子图层指标的切换
                SwitchIndicator(rollingValue);
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="point"></param>
        public Cursor MouseMove(Point point)
        {
            if (layers.Count == 0)
            {
                return Cursors.Default;
            }

            indicatorButton.MouseMove(point);

            double value = 0;
            long time = 0;
            KNCandlestickData data1 = new KNCandlestickData();
            KNCandlestickData data2 = new KNCandlestickData();

            Rectangle rect =
                layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative);
            // mouseMovePoint is kept only inside the main layer widened by half a bar on the
            // right, so the last bar's right half still counts.
            rect = new Rectangle(rect.X, rect.Y,
                  rect.Width + barSize / 2, rect.Height);
            if (rect.Contains(point))
            {
                mouseMovePoint = point;
            }
            else
            {
                mouseMovePoint = new Point(0, 0);
            }
            foreach (var layer in layers.Values)
            {
                // With the crosshair on, every layer receives the move. Without it, hovering a
                // layer's frame returns SizeNS to offer resizing, except on the last layer's
                // frame.
                if (isDrawCross)
                {
                    layer.MouseMove(point);
                }
                else
                {
                    if (layer.GetLayerFrameRect().Contains(point))
                    {
                        if (layer == layers.Last().Value)
                        {
                            return Cursors.Default;
                        }
                        return Cursors.SizeNS;
                    }
                }

                var r = layer.GetRelativeRectangle(RectangleFlag.Relative);
                r = new Rectangle(r.X, r.Y, r.Width + barSize / 2, r.Height);

                if (r.Contains(point) == false)
                {
                    continue;
                }

                //获取指标值
                IntPtr ptr = KnIChart.KNCoordinateAxisGetCoordinate(layer.GetAxisHandle(1), 0);

                if (ptr == IntPtr.Zero)
                {
                    continue;
                }

                KNCoordinateField field =
                    (KNCoordinateField)
                    Marshal.PtrToStructure(ptr, typeof(KNCoordinateField));

                double scale = KnIChart.KNCoordinateAxisGetScale(layer.GetAxisHandle(1));

                // The value under the cursor is read from the axis of the layer containing the
                // point, with the same formula as MouseDown.
                value = field.value + (layer.GetRelativeRectangle(RectangleFlag.Relative).Height +
                                       layer.GetRelativeRectangle(RectangleFlag.Relative).Y -
                                       point.Y -
                                       field.position) * scale;


                //计算出当前显示的time
                time = layers[LayerMapType.KnMainlayer].GetXaxisValue(new Point(point.X,
                    point.Y));
            }
            // The crosshair receives the bar under the cursor and the one a bar width to its left;
            // default structs stand in when a lookup fails.
            if (isDrawCross)
            {
                var d = layers[LayerMapType.KnMainlayer].GetCandlestickData(new Point(point.X,
                    point.Y));
                if (d != null)
                {
                    data1 = (KNCandlestickData)d;
                    var d2 = layers[LayerMapType.KnMainlayer].GetCandlestickData(new Point(point.X - barSize,
                    point.Y));
                    if (d2 != null)
                    {
                        data2 = (KNCandlestickData)d2;
                    }

                }
            }

            lCorss.MouseMove(new[] { data1, data2 }, value, fUnit, point);

            return Cursors.Default;

        }
        /// <summary>
        /// 移动光标的焦点
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="mouseX"></param>
        /// <param name="needScroll"></param>
        /// <param name="scrollDirection"></param>
        public bool MoveFocusCross(int flag, int mouseX, ref bool needScroll, ref bool scrollDirection, ref Point resultPoint)
        {
            // Moves the crosshair one bar: flag 0 steps left and any other value steps right.
            // needScroll and scrollDirection tell the caller to scroll when the step reaches an
            // edge of the view.
            resultPoint = new Point(0, 0);
            needScroll = false;
            scrollDirection = true;
            //获取左右边界
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            IntPtr move = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, 0);
            IntPtr ptr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, size - 1);
            int beginIndex = KnIChart.KNIndicatorGetBeginIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));
            int lastindex = KnIChart.KNIndicatorGetLastIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));

            if (move == IntPtr.Zero || ptr == IntPtr.Zero)
            {
                return false;
            }

            KNCoordinateField moveField = (KNCoordinateField)Marshal.PtrToStructure(move,
                typeof(KNCoordinateField));

            KNCoordinateField starField = (KNCoordinateField)Marshal.PtrToStructure(ptr,
                typeof(KNCoordinateField));

            // Visible bounds come from the first and last X-axis slots, clamped to the engine's
            // data range.
            int nMoveIndex = moveField.index < beginIndex ? beginIndex : moveField.index;
            int nStarIndex = starField.index > lastindex ? lastindex : starField.index;

            //区域的边界的数据
            object o1 = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(nMoveIndex);
            object o2 = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(nStarIndex);
            if (o1 == null || o2 == null)
            {
                return false;
            }
            KNCandlestickData nMoveData = (KNCandlestickData)o1;
            KNCandlestickData nStarData = (KNCandlestickData)o2;

            //取前一个数据  
            Rectangle rect = layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative);
            int dataIndex = layers[LayerMapType.KnMainlayer].GetDataIndex(new Point(mouseX - rect.X, 0));
            var o = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(dataIndex);
            // A mouse over empty area, or right of the layer, snaps to the last visible bar; a
            // mouse left of the layer snaps to the first. Points use the bar's high.x and the
            // screen row of its close price.
            if (o == null)
            {
                //意味鼠标在空白区域,分左右
                int py = KnIChart.KNCoordinateAxisGetPxByValue(layers[LayerMapType.KnMainlayer].GetAxisHandle(1), nStarData.value.close);
                resultPoint = new Point(nStarData.high.x + rect.X, rect.Y + rect.Height - py - 1);

                return true;
            }
            if (mouseX > rect.X + rect.Width)
            {
                int py = KnIChart.KNCoordinateAxisGetPxByValue(layers[LayerMapType.KnMainlayer].GetAxisHandle(1), nStarData.value.close);
                resultPoint = new Point(nStarData.high.x + rect.X, rect.Y + rect.Height - py - 1);

                return true;
            }
            if (mouseX < rect.X)
            {
                int py = KnIChart.KNCoordinateAxisGetPxByValue(layers[LayerMapType.KnMainlayer].GetAxisHandle(1), nMoveData.value.close);
                resultPoint = new Point(nMoveData.high.x + rect.X, rect.Y + rect.Height - py - 1);

                return true;
            }

            //在区域范围，正常进行
            int nResultIndex = flag == 0 ? dataIndex - 1 : dataIndex + 1;
            if (nResultIndex > lastindex)
            {
                nResultIndex = lastindex;
            }
            if (nResultIndex < beginIndex)
            {
                nResultIndex = beginIndex;
            }
            if (nResultIndex > nStarIndex - 1)
            {
                needScroll = true;
                scrollDirection = true;
                nResultIndex--;
            }
            if (nResultIndex < nMoveIndex + 1)
            {
                needScroll = true;
                scrollDirection = false;
                nResultIndex++;
            }

            if (nMoveIndex == beginIndex && flag == 0)
            {
                if (needScroll)
                {
                    needScroll = false;
                    nResultIndex--;
                }
            }
            if (nStarIndex == lastindex && flag == 1)
            {
                if (needScroll)
                {
                    needScroll = false;
                    nResultIndex++;
                }
            }

            //超出范围返回假
            object o3 = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(nResultIndex);
            // An index with no bar returns false, leaving resultPoint at (0,0).
            if (o3 == null)
            {
                return false;
            }
            KNCandlestickData Data = (KNCandlestickData)o3;
            int py1 = KnIChart.KNCoordinateAxisGetPxByValue(layers[LayerMapType.KnMainlayer].GetAxisHandle(1), Data.value.close);
            resultPoint = new Point(Data.high.x + rect.X, rect.Y + rect.Height - py1 - 1);
            return true;


        }

        /// <summary>
        /// 获取当前鼠标实际所在的点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Point GetMousePoint(Point point, int flag)
        {
            // new Point(int) takes X from the low 16 bits and Y from the high 16 bits, so a small
            // positive offset becomes (offset, 0) in plot coordinates.
            return layers[LayerMapType.KnMainlayer].GetMousePoint(new Point(point.X - mOffSet.X), barSize, flag);
        }

        /// <summary>
        /// 获取当前鼠标处的点对象
        /// </summary>
        public Point GetMousePointData(Point point)
        {
            return layers[LayerMapType.KnMainlayer].GetMousePointData(new Point(point.X - mOffSet.X), barSize);
        }
        /// <summary>
        /// 将光标至于最后一点击的位置
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public Point MoveCrossFocus(int flag)
        {
            return new Point();
        }

        /// <summary>
        /// 将光标至于最后一点击的位置
        /// </summary>
        /// <returns></returns>
        public Point GetLastPoint()
        {
            return layers[LayerMapType.KnMainlayer].GetLastCandlestickPoint();
        }

        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public void CallCross(Point point)
        {
            if (layers.Count == 0)
            {
                return;
            }
            var rect = layers[LayerMapType.KnMainlayer].GetRelativeRectangle(RectangleFlag.Relative);

            // A click inside the main layer, edges included, changes crosshair state through
            // CloseCross and refreshes each layer's text.
            if (rect.X <= point.X && rect.X + rect.Width >= point.X && rect.Y <= point.Y && rect.Y + rect.Height >= point.Y)
            {
                isDrawCross = CloseCross();
                foreach (var layer in layers.Values)
                {
                    layer.UpdateTextData();
                }
            }
        }

        /// <summary>
        /// 关闭十字光标
        /// </summary>
        /// <returns></returns>
        public bool CloseCross()
        {
            // isDrawCross is set from lCorss.CallCross's result, and that same value is returned.
            isDrawCross = lCorss.CallCross();


            return isDrawCross;
        }        

        #region

        /// <summary>
        /// Finds the first layer containing the point. The main layer reports the candlestick, its
        /// first indicator, so GetLayerByIndicator finds it again. Time comes from the main-layer
        /// bar under the point and value from the chosen layer's axis.
        /// </summary>
        public bool GetDataByPoint(Point point1, ref KnMapLayer layer, ref IndicatorEnum indicator, ref long time, ref double value)
        {
            var multilayer = layers.Values.Where(i => i.GetRelativeRectangle(RectangleFlag.Relative).Contains(point1) == true).ToList();

            if (multilayer.Count == 0)
            {
                return false;
            }
            layer = multilayer[0];

            if (layer.layerType == LayerMapType.KnMainlayer)
            {
                indicator = IndicatorEnum.KnIndicatorCandlestick;
            }
            else
            {
                // A sub-layer that reports no indicator gives false.
                if (layer.GetUseIndicator(ref indicator) == false)
                {
                    return false;
                }
            }

            // Time always comes from the main-layer bar under the point, whichever layer was hit.
            var d = layers[LayerMapType.KnMainlayer].GetCandlestickData(point1);
            if (d == null)
            {
                return false;
            }

            KNCandlestickData data = (KNCandlestickData)d;



            time = data.value.updateTime;
            value = layer.CoordinateAxisGetValueByPx(point1.Y);

            return true;
        }

        /// <summary>
        /// 根据坐标，获取数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="layertype"></param>
        /// <param name="mapIndicator"></param>
        /// <param name="timeValue"></param>
        /// <returns></returns>
        public bool GetDataByPoint(Point point1, KnMapLayer layer, IndicatorEnum indicator, ref long time, ref double value)
        {
            // Time comes from the main-layer bar under point1 and value from the given layer's
            // axis at point1.Y. It returns false when no bar is there.
            var d = layers[LayerMapType.KnMainlayer].GetCandlestickData(point1);
            if (d == null)
            {
                return false;
            }
            KNCandlestickData data = (KNCandlestickData)d;

            time = data.value.updateTime;
            value = layer.CoordinateAxisGetValueByPx(point1.Y);

            return true;
        }


        /// <summary>
        /// 根据坐标，获取数据
        /// </summary>
        /// <param name="index"></param>
        /// <param name="layertype"></param>
        /// <param name="mapIndicator"></param>
        /// <param name="timeValue"></param>
        /// <returns></returns>
        public bool GetDataByPoint(Point point1, Point point2, KnMapLayer layer,
            ref long xp1Time, ref double yp1Value, ref long xp2Time, ref double yp2Value)
        {
            // Both ends must lie over bars. Each end is then snapped to where the segment point1
            // to point2 crosses that bar's high-low line.
            var d1 = layers[LayerMapType.KnMainlayer].GetCandlestickData(point1);
            var d2 = layers[LayerMapType.KnMainlayer].GetCandlestickData(point2);

            if (d1 == null || d2 == null)
            {
                return false;
            }

            KNCandlestickData data1 = (KNCandlestickData)d1;

            KNCandlestickData data2 = (KNCandlestickData)d2;

            xp1Time = data1.value.updateTime;
            xp2Time = data2.value.updateTime;

            Point c = new Point(0, 0),
            d = new Point(0, 0);
            // A bar whose high and low rows are equal gets its low row moved down by one, so the
            // bar line has length for the intersection test.
            int l1 = KnFuncHelp.CompareDouble(data1.high.y, data1.low.y) == CompareResult.EQUALITY ? (data1.low.y + 1) : (data1.low.y);
            int l2 = KnFuncHelp.CompareDouble(data2.high.y, data2.low.y) == CompareResult.EQUALITY ? (data2.low.y + 1) : (data2.low.y);
            bool g1 = KnFuncHelp.GetIntersection(point1,
                point2,
                new Point(data1.high.x + mOffSet.X, data1.high.y),
                new Point(data1.low.x + mOffSet.X, l1), ref c);

            bool g2 = KnFuncHelp.GetIntersection(point1,
                point2,
                new Point(data2.high.x + mOffSet.X, data2.high.y),
                new Point(data2.low.x + mOffSet.X, l2), ref d);

            // When the segment misses a bar, that bar's x and the segment end's own Y are used.
            if (g1 == false)
            {
                c.X = data1.high.x + mOffSet.X;
                c.Y = point1.Y;
            }

            if (g2 == false)
            {
                d.X = data2.high.x + mOffSet.X;
                d.Y = point2.Y;
            }

            // If both ends resolve to the same x, the intersection rows are ignored and the
            // original Y values are converted.
            if (c.X != d.X)
            {
                yp1Value = layer.CoordinateAxisGetValueByPx(c.Y);
                yp2Value = layer.CoordinateAxisGetValueByPx(d.Y);
            }
            else
            {
                yp1Value = layer.CoordinateAxisGetValueByPx(point1.Y);
                yp2Value = layer.CoordinateAxisGetValueByPx(point2.Y);
            }

            return true;
        }

        /// <summary>
        /// 根据属性获取坐标点
        /// </summary>
        /// <param name="mapindicator"></param>
        /// <param name="xTime"></param>
        /// <param name="yValue"></param>
        /// <param name="point"></param>
        /// <param name="layertype"></param>
        /// <returns></returns>
        public bool GetPointByData(IndicatorEnum indicator, long xTime, double yValue,
            ref Point point, ref KnMapLayer layer, ref int dataIndex)
        {
            // Maps a stored time and value back to a screen point. It finds the layer whose first
            // indicator matches, then the main-layer bar with that update time. An off-screen
            // bar's x is extrapolated, and the value is converted to a row on that layer.
            layer = GetLayerByIndicator(indicator);

            if (layer == null)
            {
                return false;
            }

            var d = layers[LayerMapType.KnMainlayer].GetCandlestickDataIndexByUpdateTime(xTime, ref dataIndex);

            if (d == null)
            {
                return false;
            }

            KNCandlestickData data = (KNCandlestickData)d;
            CheckDataIndexValid(ref data, dataIndex);
            // Returns false when the resulting x is rejected by CheckDataValidity.
            if (KnFuncHelp.CheckDataValidity(data.high.x) == false)
            {
                return false;
            }

            point.X = data.high.x + mOffSet.X;
            point.Y = layer.GetPriceAxisPixelByValue(yValue);

            return true;
        }
        /// <summary>
        /// 根据属性获取坐标点
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="yValue"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool GetPointByData(KnMapLayer layer, int dataIndex, double yValue, ref Point point)
        {
            // Same conversion by data index on a given layer, including the off-screen
            // extrapolation.
            var d = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(dataIndex);

            if (d == null)
            {
                return false;
            }

            KNCandlestickData data = (KNCandlestickData)d;
            CheckDataIndexValid(ref data, dataIndex);
            if (KnFuncHelp.CheckDataValidity(data.high.x) == false)
            {
                return false;
            }

            point.X = data.high.x + mOffSet.X;
            point.Y = layer.GetPriceAxisPixelByValue(yValue);

            return true;
        }
        /// <summary>
        /// 根据索引获取K线数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool GetCandlestickDataByIndex(int index, ref KNCandlestickData candlestickData)
        {
            // Returns the bar as the engine placed it, without the off-screen extrapolation of the
            // Valid variant.
            var d = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(index);
            if (d == null)
            {
                return false;
            }

            candlestickData = (KNCandlestickData)d;

            return true;
        }
        /// <summary>
        /// 根据索引获取K线数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool GetCandlestickDataByIndexValid(int index, ref KNCandlestickData candlestickData)
        {
            var d = layers[LayerMapType.KnMainlayer].GetCandlestickDataByIndex(index);
            if (d == null)
            {
                return false;
            }

            candlestickData = (KNCandlestickData)d;
            CheckDataIndexValid(ref candlestickData, index);

            return true;
        }
        private void CheckDataIndexValid(ref KNCandlestickData candlestickData, int dataIndex)
        {
            // For a bar outside the visible slots, replaces its x positions by extrapolating from
            // the first visible bar. For example, first visible index 100 at x 5, bar size 10 and
            // dataIndex 95 give a distance of -50, so x becomes -45. high, low and bar x all take
            // that same value.
            IntPtr start = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, 0);
            IntPtr last = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, KnIChart.KNCoordinateAxisSize(xAxisHandle) - 1);
            if (start == IntPtr.Zero || last == IntPtr.Zero) return;
            KNCoordinateField coordinateField =
                (KNCoordinateField)Marshal.PtrToStructure(start, typeof(KNCoordinateField));

            KNCoordinateField coordinateField1 =
                (KNCoordinateField)Marshal.PtrToStructure(last, typeof(KNCoordinateField));

            int beginIndex = KnIChart.KNIndicatorGetBeginIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));
            int lastIndex = KnIChart.KNIndicatorGetLastIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));
            // The visible range is clamped to the engine's data range before the test.
            if (coordinateField.index < beginIndex)
            {
                coordinateField.index = beginIndex;
            }

            if (coordinateField1.index > lastIndex)
            {
                coordinateField1.index = lastIndex;
            }

            if (dataIndex < coordinateField.index ||
                dataIndex > coordinateField1.index)
            {
                int distance = (dataIndex - coordinateField.index)
                               * KnIChart.KNCoordinateAxisGetBarSize(xAxisHandle);

                IntPtr csHandel = KnIChart.KNIndicatorGetCandlestick(factoryHandle);

                IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(csHandel, coordinateField.index);

                if (ptr == IntPtr.Zero) return;
                KNCandlestickData data = (KNCandlestickData)
                                         Marshal.PtrToStructure(ptr, typeof(KNCandlestickData));
                candlestickData.high.x = data.high.x + distance;
                candlestickData.low.x = data.high.x + distance;
                candlestickData.bar.position.x = data.high.x + distance;
            }
        }
        /// <summary>
        /// 获取最后一个画出来的k线数据
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once UnusedParameter.Local
        public bool GetLastCandlestickDataIndex(ref int candlestickDataIndex)
        {
            // Always returns true; the index is whatever the engine reports.
            candlestickDataIndex = KnIChart.KNIndicatorGetLastIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));
            return true;
        }

        /// <summary>
        /// 获取第一个画出来的k线数据
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once UnusedParameter.Local
        public bool GetBeginCandlestickDataIndex(ref int candlestickDataIndex)
        {
            // Always returns true, with the engine's first data index.
            candlestickDataIndex = KnIChart.KNIndicatorGetBeginIndex(KnIChart.KNIndicatorGetCandlestick(factoryHandle));
            return true;

        }

        /// <summary>
        /// 根据指标获取指标所在的层
        /// </summary>
        /// <param name="indicator"></param>
        /// <returns></returns>
        public KnMapLayer GetLayerByIndicator(IndicatorEnum indicator)
        {
            // Matches only a layer's first indicator; a layer that has no indicators matches none.
            KnMapLayer layer = layers.Values.Where(e => e.GetUseIndicator().Take(1).Contains(indicator)).FirstOrDefault();
            if (layer == null)
            {
                return null;
            }
            return layer;
        }

        /// <summary>
        /// 获取可视区域的最大最小索引跨度
        /// </summary>
        /// <returns></returns>
        public bool GetVisibleAreaIndexSpoce(ref int start, ref int end)
        {
            // These are raw axis slot indexes, not clamped to the data range, so they can lie
            // outside the first and last data indexes.
            IntPtr firstPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, 0);
            IntPtr lastPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, KnIChart.KNCoordinateAxisSize(xAxisHandle) - 1);

            if (firstPtr == IntPtr.Zero || lastPtr == IntPtr.Zero) return false;
            KNCoordinateField firstField =
                (KNCoordinateField)Marshal.PtrToStructure(firstPtr, typeof(KNCoordinateField));

            KNCoordinateField lastField =
                (KNCoordinateField)Marshal.PtrToStructure(lastPtr, typeof(KNCoordinateField));
            start = firstField.index;
            end = lastField.index;

            return true;

        }
        #endregion        


    }
}
