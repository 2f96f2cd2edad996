/*
 * Binds the native KNChart.dll charting library into managed code through P/Invoke and covers two
 * families of calls. The first is a tick chart driven by the handle from KNCreateTickChart. The
 * second is a factory-based candlestick system: a handle from KNFactoryCreate feeds coordinate
 * axes and indicators, and their handles are then passed to the per-index data getters. Every
 * import uses the cdecl convention, marshals strings as ANSI, and treats handles as opaque nint
 * values that managed code never looks inside. Most imports are private and reached through a
 * public wrapper that holds the single static _lock only for the native call, so those calls run
 * one at a time across the process. The creation, destruction, callback and most
 * indicator-creation imports are public and called without that lock.
 */
using System.Runtime.InteropServices;
using DorriVik;

namespace ElteRio.ChartApi
{
    /// <summary>
    /// Holds only static members, so it serves as a namespace for the native entry points. Each
    /// private extern whose name starts with an underscore has a public method with the same name
    /// minus the underscore, and that method adds locking and nothing else.
    /// </summary>
    public class KnIChart
    {
        /// <summary>
        /// Process-wide monitor shared by every wrapper in the class, whatever chart, factory, axis
        /// or indicator handle is involved, so one slow native call delays wrapped calls on all
        /// other threads. C# lock uses Monitor, which is reentrant, so a thread that already holds
        /// it can enter another wrapper without blocking.
        /// </summary>
        private static object _lock = new object();
        #region tick曲线历史数据

        //创建tick曲线
        [DllImport("KNChart.dll",CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNCreateTickChart(string contractID,    //合约代码
            string openCloseTime,                            //开收盘时间
            string tradingDay,                               //当前交易日
            double priceTick,                                //最小跳动单位
            bool priceAutoZoom,                              //价格轴自适应缩放
            bool volumeAutoZoom,                             //成交轴自适应缩放
            bool positionAutoZoom);

        //销毁tick曲线
        [DllImport("KNChart.dll", EntryPoint = "KNDestoryTickChart", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDestoryTickChart(nint tickChart);
        
        //设置曲线回调
        [DllImport("KNChart.dll", EntryPoint = "KNSetCallback", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNSetCallback(nint tickChart);
        //更新曲线数据
        [DllImport("KNChart.dll", EntryPoint = "KNUpdateMarketData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNUpdateMarketData(nint tickChart, nint data, int size);
        /// <summary>
        /// Forwards a block of market data for the tick chart under _lock. data is a raw unmanaged
        /// address and size is passed unchanged, so the caller must keep that memory allocated and
        /// unmoved until this call returns.
        /// </summary>
        public static void KNUpdateMarketData(nint tickChart, nint data, int size)
        {
            // The lock covers only the native call itself; anything the caller does with the same
            // buffer before or after is not serialized by this method.
            lock(_lock)
            {
                // lock expands to Monitor.Enter with a try/finally, so if the native call or its
                // marshalling throws, _lock is still released when the block exits.
                _KNUpdateMarketData(tickChart, data, size);
            }
        }
        //更新曲线数据
        [DllImport("KNChart.dll", EntryPoint = "KNUpdateMarketLastData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void _KNUpdateMarketLastData(nint tickChart, void* data);
        /// <summary>
        /// Takes a raw void* rather than nint, so callers need an unsafe context and must pin or
        /// stack-allocate the record. The pointer reaches native code unchanged while _lock is
        /// held.
        /// </summary>
        public static unsafe void KNUpdateMarketLastData(nint tickChart, void* data)
        {
            lock (_lock)
            {
                _KNUpdateMarketLastData(tickChart, data);
            }
        }

        
        //设置Tick图表参数
        [DllImport("KNChart.dll", EntryPoint = "KNSetTickChartParam", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetTickChartParam(nint tickChart,        //曲线句柄
         string tradingDay,                //交易日
         double preSettlementPrice,  //昨结算价
         int preOpenInterest);            //昨持仓量
         
        //设置Tick图表参数
        public static void KNSetTickChartParam(nint tickChart,        //曲线句柄
         string tradingDay,                //交易日
         double preSettlementPrice,  //昨结算价
         int preOpenInterest)           //昨持仓量
        {
            // Under the lock, tradingDay is converted to an ANSI null-terminated string for the
            // length of the call. The previous settlement price goes across as a double and the
            // previous open interest as a 32-bit int, so values outside int range cannot be passed
            // through this method.
            lock(_lock)
            {
                _KNSetTickChartParam(tickChart, tradingDay, preSettlementPrice, preOpenInterest);
            }
        }

        //设置图表交易日天数
        [DllImport("KNChart.dll", EntryPoint = "KNSetTickChartDayCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNSetTickChartDayCount(nint tickChart, int dayCount);

        /// <summary>
        /// Native binding goes by the EntryPoint string, not by the managed method name. Renaming
        /// the private method is harmless, but EntryPoint must match the name exported by
        /// KNChart.dll or the first call throws EntryPointNotFoundException.
        /// </summary>
        [DllImport("KNChart.dll", EntryPoint = "KNSetPriceAxisLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetPriceAxisLength(nint tickChart, int lenght);
        /// <summary>
        /// Sets the price axis length under the lock. The volume, position and time axes each have
        /// their own setter below, so resizing a chart takes one call for every axis that should
        /// follow the new size.
        /// </summary>
        public static void KNSetPriceAxisLength(nint tickChart, int lenght)
        {
            lock (_lock)
            {
                _KNSetPriceAxisLength(tickChart, lenght);
            }
        }

        //设置成交轴轴长度(根据y轴大小自动缩放)
        [DllImport("KNChart.dll", EntryPoint = "KNSetVolumeAxisLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetVolumeAxisLength(nint tickChart, int lenght);
        /// <summary>
        /// Same locked forwarding for the volume axis. The int is taken as is; managed code does
        /// not check it for zero or negative values.
        /// </summary>
        public static void KNSetVolumeAxisLength(nint tickChart, int lenght)
        {
            lock (_lock)
            {
                _KNSetVolumeAxisLength(tickChart, lenght);
            }
        }

        //设置持仓轴轴长度(根据y轴大小自动缩放)
        [DllImport("KNChart.dll", EntryPoint = "KNSetPositionAxisLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetPositionAxisLength(nint tickChart, int lenght);
        /// <summary>
        /// Position axis counterpart of the two setters above, using the same shared lock and the
        /// same unchecked int length.
        /// </summary>
        public static void KNSetPositionAxisLength(nint tickChart, int lenght)
        {
            lock (_lock)
            {
                _KNSetPositionAxisLength(tickChart, lenght);
            }
        }

        //设置价格轴轴长度(对称显示)
        [DllImport("KNChart.dll", EntryPoint = "KNSetPriceAxisCenterSymmetry", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetPriceAxisCenterSymmetry(nint tickChart, double centerValue,  bool useSymmetry);
        /// <summary>
        /// centerValue and useSymmetry are sent together in one locked call. By default P/Invoke
        /// marshals a C# bool as a four-byte Win32 BOOL, nonzero for true, and that applies to
        /// useSymmetry here.
        /// </summary>
        public static void KNSetPriceAxisCenterSymmetry(nint tickChart, double centerValue, bool useSymmetry)
        {
            lock (_lock)
            {
                _KNSetPriceAxisCenterSymmetry(tickChart, centerValue, useSymmetry);
            }
        }

        //设置成交轴轴长度(对称显示)
        [DllImport("KNChart.dll", EntryPoint = "KNSetVolumeAxisCenterSymmetry", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetVolumeAxisCenterSymmetry(nint tickChart, double centerValue,bool useSymmetry);
        /// <summary>
        /// Volume axis version of the symmetry call. centerValue is a double even though volume
        /// values elsewhere in this class are ints.
        /// </summary>
        public static void KNSetVolumeAxisCenterSymmetry(nint tickChart, double centerValue, bool useSymmetry)
        {
            lock (_lock)
            {
                _KNSetVolumeAxisCenterSymmetry(tickChart, centerValue, useSymmetry);
            }
        }

        //设置持仓轴轴长度(对称显示)
        [DllImport("KNChart.dll", EntryPoint = "KNSetPositionAxisCenterSymmetry", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetPositionAxisCenterSymmetry(nint tickChart, double centerValue,bool useSymmetry);
        /// <summary>
        /// Position axis version of the symmetry call, with the same double centre value and
        /// four-byte BOOL flag as the two above.
        /// </summary>
        public static void KNSetPositionAxisCenterSymmetry(nint tickChart, double centerValue, bool useSymmetry)
        {
            lock (_lock)
            {
                _KNSetPositionAxisCenterSymmetry(tickChart, centerValue, useSymmetry);
            }
        }

        //设置时间轴轴长度(根据x轴大小自动缩放)
        [DllImport("KNChart.dll", EntryPoint = "KNSetTimeAxisLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetTimeAxisLength(nint tickChart, int lenght);
        /// <summary>
        /// Time axis length setter. It is the only length setter for the x direction; the other
        /// three configure y axes.
        /// </summary>
        public static void KNSetTimeAxisLength(nint tickChart, int lenght)
        {
            lock (_lock)
            {
                _KNSetTimeAxisLength(tickChart, lenght);
            }
        }

        //获取价格轴数据
        [DllImport("KNChart.dll", EntryPoint = "KNGetPriceAxisValueByPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern double _KNGetPriceAxisValueByPixel(nint tickChart, float pixel);
        /// <summary>
        /// Converts a float pixel position back to a price, returned as a double, while holding the
        /// lock. KNGetPriceAxisPixelByValue performs the opposite conversion.
        /// </summary>
        public static double KNGetPriceAxisValueByPixel(nint tickChart, float pixel)
        {
            lock (_lock)
            {
                return _KNGetPriceAxisValueByPixel(tickChart, pixel);
            }
        }

        //获取成交轴数据
        [DllImport("KNChart.dll", EntryPoint = "KNGetVolumeAxisValueByPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetVolumeAxisValueByPixel(nint tickChart, float pixel);
        /// <summary>
        /// Unlike the price lookup, the volume lookup returns an int, so callers receive whole
        /// numbers. The inverse, KNGetVolumeAxisPixelByValue, likewise takes an int volume.
        /// </summary>
        public static int KNGetVolumeAxisValueByPixel(nint tickChart, float pixel)
        {
            lock (_lock)
            {
                return _KNGetVolumeAxisValueByPixel(tickChart, pixel);
            }
        }

        //获取持仓轴数据
        [DllImport("KNChart.dll", EntryPoint = "KNGetPositionAxisValueByPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetPositionAxisValueByPixel(nint tickChart, float pixel);
        /// <summary>
        /// Position axis lookup. Like the volume lookup, it takes a float pixel and returns an int.
        /// </summary>
        public static int KNGetPositionAxisValueByPixel(nint tickChart, float pixel)
        {
            lock (_lock)
            {
                return _KNGetPositionAxisValueByPixel(tickChart, pixel);
            }
        }

        //获取时间轴数据
        [DllImport("KNChart.dll", EntryPoint = "KNGetTimeAxisValueByPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetTimeAxisValueByPixel(nint tickChart, float pixel);
        /// <summary>
        /// The time axis lookup also returns a plain int. How that integer encodes a time is
        /// decided inside the native library, not here.
        /// </summary>
        public static int KNGetTimeAxisValueByPixel(nint tickChart, float pixel)
        {
            lock (_lock)
            {
                return _KNGetTimeAxisValueByPixel(tickChart, pixel);
            }
        }

        //获取价格对应的像素值
        [DllImport("KNChart.dll", EntryPoint = "KNGetPriceAxisPixelByValue", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern float _KNGetPriceAxisPixelByValue(nint tickChart, double value);
        /// <summary>
        /// Maps a price to a float pixel under the lock, which makes it the counterpart of
        /// KNGetPriceAxisValueByPixel.
        /// </summary>
        public static float KNGetPriceAxisPixelByValue(nint tickChart, double value)
        {
            lock (_lock)
            {
                return _KNGetPriceAxisPixelByValue(tickChart, value);
            }
        }

        //获取持仓量对应的像素值
        [DllImport("KNChart.dll", EntryPoint = "KNGetPositionAxisPixelByValue", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern float _KNGetPositionAxisPixelByValue(nint tickChart, int value);
        /// <summary>
        /// Takes the open-interest value as an int and returns a float pixel. A double position
        /// value has to be converted by the caller first.
        /// </summary>
        public static float KNGetPositionAxisPixelByValue(nint tickChart, int value)
        {
            lock (_lock)
            {
                return _KNGetPositionAxisPixelByValue(tickChart, value);
            }
        }

        //获取成交量对应的像素值
        [DllImport("KNChart.dll", EntryPoint = "KNGetVolumeAxisPixelByValue", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern float _KNGetVolumeAxisPixelByValue(nint tickChart, int value);
        /// <summary>
        /// Volume counterpart of the position conversion above, with the same int input and float
        /// result.
        /// </summary>
        public static float KNGetVolumeAxisPixelByValue(nint tickChart, int value)
        {
            lock (_lock)
            {
                return _KNGetVolumeAxisPixelByValue(tickChart, value);
            }
        }

        //获得当前显示价格曲线数据个数
        [DllImport("KNChart.dll", EntryPoint = "KNGetPriceBarCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetPriceBarCount(nint tickChart);
        /// <summary>
        /// Reads the number of price entries currently displayed. The count is taken in its own
        /// locked call, separate from any later KNGetPriceAxisData calls, so an update from another
        /// thread can land between them and change what an index refers to.
        /// </summary>
        public static int KNGetPriceBarCount(nint tickChart)
        {
            lock (_lock)
            {
                return _KNGetPriceBarCount(tickChart);
            }
        }

        //获得当前显示成交量曲线数据个数
        [DllImport("KNChart.dll", EntryPoint = "KNGetVolumeBarCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetVolumeBarCount(nint tickChart);
        /// <summary>
        /// Volume bar count. It has the same separation from KNGetVolumeAxisData as the price count
        /// has from its data getter.
        /// </summary>
        public static int KNGetVolumeBarCount(nint tickChart)
        {
            lock (_lock)
            {
                return _KNGetVolumeBarCount(tickChart);
            }
        }

        //获得当前显示持仓量曲线数据个数
        [DllImport("KNChart.dll", EntryPoint = "KNGetPositionBarCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetPositionBarCount(nint tickChart);
        /// <summary>
        /// Position bar count, read in its own locked call like the two counts above.
        /// </summary>
        public static int KNGetPositionBarCount(nint tickChart)
        {
            lock (_lock)
            {
                return _KNGetPositionBarCount(tickChart);
            }
        }

        //获得当前显示时间轴数据个数
        [DllImport("KNChart.dll", EntryPoint = "KNGetTimeBarCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNGetTimeBarCount(nint tickChart);
        /// <summary>
        /// Time bar count. Each of the four series has its own count, and nothing here forces them
        /// to be equal.
        /// </summary>
        public static int KNGetTimeBarCount(nint tickChart)
        {
            lock (_lock)
            {
                return _KNGetTimeBarCount(tickChart);
            }
        }

        //获得价格轴曲线数据内容
        [DllImport("KNChart.dll", EntryPoint = "KNGetPriceAxisData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNGetPriceAxisData(nint tickChart, int index);
        /// <summary>
        /// Returns a native pointer for the price entry at index. Managed code does no bounds
        /// check, and the caller reads the memory behind the pointer after _lock has been released.
        /// </summary>
        public static nint KNGetPriceAxisData(nint tickChart, int index)
        {
            lock (_lock)
            {
                return _KNGetPriceAxisData(tickChart, index);
            }
        }

        //获得成交量轴曲线数据内容
        [DllImport("KNChart.dll", EntryPoint = "KNGetVolumeAxisData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNGetVolumeAxisData(nint tickChart, int index);
        /// <summary>
        /// Volume entry at index, returned as a pointer into native memory with the same
        /// release-before-read behaviour as the price getter.
        /// </summary>
        public static nint KNGetVolumeAxisData(nint tickChart, int index)
        {
            lock (_lock)
            {
                return _KNGetVolumeAxisData(tickChart, index);
            }
        }

        //获得持仓量轴曲线数据内容
        [DllImport("KNChart.dll", EntryPoint = "KNGetPositionAxisData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNGetPositionAxisData(nint tickChart, int index);
        /// <summary>
        /// Position entry at index. The caller interprets the returned pointer; this method only
        /// forwards it.
        /// </summary>
        public static nint KNGetPositionAxisData(nint tickChart, int index)
        {
            lock (_lock)
            {
                return _KNGetPositionAxisData(tickChart, index);
            }
        }

        //获得时间轴曲线数据内容
        [DllImport("KNChart.dll", EntryPoint = "KNGetTimeAxisData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNGetTimeAxisData(nint tickChart, int index);
        /// <summary>
        /// Time axis entry at index, returned as nint like the other three series getters.
        /// </summary>
        public static nint KNGetTimeAxisData(nint tickChart, int index)
        {
            lock (_lock)
            {
                return _KNGetTimeAxisData(tickChart, index);
            }
        }

        #endregion


        #region 主图指标

        //清除指定合约行情
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryClearMarketData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNFactoryClearMarketData(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit);
        /// <summary>
        /// Takes no factory handle; the data is chosen only by contractId and the KNPeriodUnit
        /// enum. The enum is marshalled as its underlying integer value, so the managed enum values
        /// must line up with the native ones.
        /// </summary>
        public static void KNFactoryClearMarketData(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit)
        {
            lock (_lock)
            {
                _KNFactoryClearMarketData(contractId, unit);
            }
        }

        //指标工厂
        //创建行情数据工厂
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryCreate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNFactoryCreate(string contractID, int period, DorriVik.KnCandlestick.KNPeriodUnit unit);
        /// <summary>
        /// Creates a factory for one contract, period count and KNPeriodUnit. The returned nint is
        /// the handle that the callback, update, axis and indicator calls take as their factory
        /// argument, and KNFactoryDestory releases it.
        /// </summary>
        public static nint KNFactoryCreate(string contractID, int period, DorriVik.KnCandlestick.KNPeriodUnit unit)
        {
            lock (_lock)
            {
                return _KNFactoryCreate(contractID, period, unit);
            }
        }

        //设置工厂回调
        [DllImport("KNChart.dll", EntryPoint = "KNFactorySetCallback", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNFactorySetCallback(nint factory, nint callback);

        //data为nint[]
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryUpdateMarketData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNFactoryUpdateMarketData(nint factory, nint data, int size, int unit);
        /// <summary>
        /// unit is a plain int here, while KNFactoryCreate and KNSetFactoryPreiodUnit take the
        /// KNPeriodUnit enum. Callers holding an enum value must cast it, and the number is
        /// forwarded without any check.
        /// </summary>
        public static void KNFactoryUpdateMarketData(nint factory, nint data, int size, int unit)
        {
            lock (_lock)
            {
                _KNFactoryUpdateMarketData(factory, data, size, unit);
            }
        }

        //设置修改周期
        [DllImport("KNChart.dll", EntryPoint = "KNSetFactoryPreiodUnit", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetFactoryPreiodUnit(nint factory, int period, DorriVik.KnCandlestick.KNPeriodUnit unit);
        /// <summary>
        /// Changes the period and unit of an existing factory while holding the lock, using the
        /// same enum type as KNFactoryCreate.
        /// </summary>
        public static void KNSetFactoryPreiodUnit(nint factory, int period, DorriVik.KnCandlestick.KNPeriodUnit unit)
        {
            lock (_lock)
            {
                _KNSetFactoryPreiodUnit(factory, period, unit);
            }
        }

        //销毁工厂
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryDestory", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNFactoryDestory(nint factory);

        //销毁指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorDestory", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNIndicatorDestory(nint factory, nint indicator);

        //设置时间
        [DllImport("KNChart.dll", EntryPoint = "KNFactorySetOpenCloseTime", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNFactorySetOpenCloseTime(nint factory,  string openCloseTime, string exchangeID);
        /// <summary>
        /// openCloseTime and exchangeID are both converted to ANSI for the call. The factory handle
        /// is passed first, so this applies to one factory and not to every factory for the
        /// exchange.
        /// </summary>
        public static void KNFactorySetOpenCloseTime(nint factory, string openCloseTime, string exchangeID)
        {
            lock (_lock)
            {
                _KNFactorySetOpenCloseTime(factory, openCloseTime, exchangeID);
            }
        }

        //创建坐标轴
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisCreate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNCoordinateAxisCreate(nint factory, int length);

        //销毁坐标轴
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisDestroy", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNCoordinateAxisDestroy(nint factory, nint axis);

        //设置坐标轴刻度间隔px,单位：px，默认 80
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisSetLength", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNCoordinateAxisSetLength(nint axis, int length);
        /// <summary>
        /// Sets the tick spacing of an axis handle obtained from KNCoordinateAxisCreate. The call
        /// needs only the axis, not the factory that created it.
        /// </summary>
        public static void KNCoordinateAxisSetLength(nint axis, int length)
        {
            lock (_lock)
            {
                _KNCoordinateAxisSetLength(axis, length);
            }
        }
        
        //设置每根bar的最小间隔(可用于保证图表既能展示20个坐标数，又可保证最小间隔为20px,单位:px)
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisSetMinBarSize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNCoordinateAxisSetMinBarSize(nint axis, int px);

        /// <summary>
        /// Minimum bar width in px, passed unchanged as an int under the lock.
        /// </summary>
        public static void KNCoordinateAxisSetMinBarSize(nint axis, int px)
        {
            lock (_lock)
            {
                _KNCoordinateAxisSetMinBarSize(axis, px);
            }
        }
        //设置每根bar的间隔(设置固定每根bar的px值，可用于zoom)
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisSetBarSize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNCoordinateAxisSetBarSize(nint axis, int px);
        /// <summary>
        /// Fixes the width of each bar. KNCoordinateAxisGetBarSize reads the current width back,
        /// for example so a zoom step can change it relative to its present value.
        /// </summary>
        public static void KNCoordinateAxisSetBarSize(nint axis, int px)
        {
            lock (_lock)
            {
                _KNCoordinateAxisSetBarSize(axis, px);
            }
        }

        //设置自适应缩放
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisSetAutoZoom", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNCoordinateAxisSetAutoZoom(nint axis);
        /// <summary>
        /// Takes only the axis handle and no values, so the resulting sizing is computed entirely
        /// on the native side.
        /// </summary>
        public static void KNCoordinateAxisSetAutoZoom(nint axis)
        {
            lock (_lock)
            {
                _KNCoordinateAxisSetAutoZoom(axis);
            }
        }
        
        //设置图表滚动距离,单位:px
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisScroll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNCoordinateAxisScroll(nint axis, int px);
        /// <summary>
        /// Scroll distance in px. The int is forwarded with its sign unchanged, and managed code
        /// does not limit it.
        /// </summary>
        public static void KNCoordinateAxisScroll(nint axis, int px)
        {
            lock (_lock)
            {
                _KNCoordinateAxisScroll(axis, px);
            }
        }

        //获取图表bar size
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetBarSize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNCoordinateAxisGetBarSize(nint axis);
        /// <summary>
        /// Returns the current bar width as an int, read while holding the lock.
        /// </summary>
        public static int KNCoordinateAxisGetBarSize(nint axis)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetBarSize(axis);
            }
        }

        //获得坐标图的总px长度
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisSize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KNCoordinateAxisSize(nint axis);

        //获取比例缩放系数
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetScale", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern double _KNCoordinateAxisGetScale(nint axis);
        /// <summary>
        /// Returns the axis scale factor as a double, under the same lock as every other wrapped
        /// axis call.
        /// </summary>
        public static double KNCoordinateAxisGetScale(nint axis)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetScale(axis);
            }
        }

        //通过坐标(数据值)序列值返回一个该坐标(数据值)
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetCoordinate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNCoordinateAxisGetCoordinate(nint axis, int index);
        /// <summary>
        /// Returns a pointer to the coordinate at index. Managed code does no bounds check, and the
        /// pointed-to value is read after the lock is released.
        /// </summary>
        public static nint KNCoordinateAxisGetCoordinate(nint axis, int index)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetCoordinate(axis, index);
            }
        }

        //获得px线上的相对应由px转换的时间坐标
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetCoordinateByPx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNCoordinateAxisGetCoordinateByPx(nint axis, int pix);
        /// <summary>
        /// Takes an int pixel and returns a pointer to the time coordinate at that position, not
        /// the coordinate value itself.
        /// </summary>
        public static nint KNCoordinateAxisGetCoordinateByPx(nint axis, int pix)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetCoordinateByPx(axis, pix);
            }
        }
        
        //获得px线上的相对应由px转换的坐标值
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetValueByPx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNCoordinateAxisGetValueByPx(nint axis, int pix);
        /// <summary>
        /// Converts a pixel to a value but returns a pointer, so the caller dereferences it to get
        /// the number. The inverse, KNCoordinateAxisGetPxByValue, takes that value as a double.
        /// </summary>
        public static nint KNCoordinateAxisGetValueByPx(nint axis, int pix)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetValueByPx(axis, pix);
            }
        }
        
        //通过坐标值获得对应的px值
        [DllImport("KNChart.dll", EntryPoint = "KNCoordinateAxisGetPxByValue", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNCoordinateAxisGetPxByValue(nint axis, double value);
        /// <summary>
        /// Returns the pixel for a double value as an int, so a fractional pixel result is not
        /// available through this call.
        /// </summary>
        public static int KNCoordinateAxisGetPxByValue(nint axis, double value)
        {
            lock (_lock)
            {
                return _KNCoordinateAxisGetPxByValue(axis, value);
            }
        }


        //设置指标数据来源
        [DllImport("KNChart.dll", EntryPoint = "KNSetIndicatorAxis", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNSetIndicatorAxis(nint handle, nint xAxis, nint yAxis);
        /// <summary>
        /// Attaches x and y axis handles, such as those from KNCoordinateAxisCreate, to an
        /// indicator handle. The indicator-creation imports also accept the same pair directly.
        /// </summary>
        public static void KNSetIndicatorAxis(nint handle, nint xAxis, nint yAxis)
        {
            lock (_lock)
            {
                _KNSetIndicatorAxis(handle, xAxis, yAxis);
            }
        }

        //指标
        //创建K线指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCandlestick", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetCandlestick(nint factory);
        /// <summary>
        /// Takes only the factory handle and no axes. Axes can be attached afterwards through
        /// KNSetIndicatorAxis.
        /// </summary>
        public static nint KNIndicatorGetCandlestick(nint factory)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCandlestick(factory);
            }
        }

        //创建成交量
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateVolume", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorCreateVolume(nint factory, nint xAxis, nint yAxis, int calculateParam);
        /// <summary>
        /// calculateParam is an int passed through unchanged. Among the indicator creators in this
        /// class, only this one and KNIndicatorGetCandlestick go through _lock.
        /// </summary>
        public static nint KNIndicatorCreateVolume(nint factory, nint xAxis, nint yAxis, int calculateParam)
        {
            lock (_lock)
            {
                return _KNIndicatorCreateVolume(factory, xAxis, yAxis, calculateParam);
            }
        }


        //获取开始索引
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetBeginIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNIndicatorGetBeginIndex(nint handle);
        /// <summary>
        /// Begin and last index are each read in a separate locked call. If another thread updates
        /// the factory in between, the range can shift before the per-index getters use it.
        /// </summary>
        public static int KNIndicatorGetBeginIndex(nint handle)
        {
            lock (_lock)
            {
                return _KNIndicatorGetBeginIndex(handle);
            }
        }

        //获取结尾索引
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetLastIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNIndicatorGetLastIndex(nint handle);
        /// <summary>
        /// Returns the last index as an int, taken under the lock independently of
        /// KNIndicatorGetBeginIndex.
        /// </summary>
        public static int KNIndicatorGetLastIndex(nint handle)
        {
            lock (_lock)
            {
                return _KNIndicatorGetLastIndex(handle);
            }
        }

        
        //获得K线指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCandlestickData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetCandlestickData(nint handle, int index);
        /// <summary>
        /// Returns a pointer to the candlestick entry at index for the indicator handle. Nothing on
        /// the managed side checks the index against the begin and last indexes.
        /// </summary>
        public static nint KNIndicatorGetCandlestickData(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCandlestickData(handle, index);
            }
        }
        
        //获得成交量指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetVolume", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetVolume(nint handle, int index);
        /// <summary>
        /// Volume indicator entry at index, returned as a native pointer for the caller to read.
        /// </summary>
        public static nint KNIndicatorGetVolume(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetVolume(handle, index);
            }
        }
        #endregion

        #region 指标

        //创建移动均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateMovingAverage(nint factory, nint xAxis, nint yAxis,  int period, int calculateParam,    nint baseHandle);
                                                                     
        //创建指数移动均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateExponentialMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateExponentialMovingAverage(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);

        //创建MACD平滑异同移动平均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateMovingAverageConvergenceDivergence", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateMovingAverageConvergenceDivergence(nint factory, nint xAxis, nint yAxis,                                                   
            int emaFastPeriod,    //EMA(快)的参数
            int emaSlowPeriod,    //EMA(慢)的参数
            int deaPeriod,    //EMA(DIFFALong)的参数
            int calculateParam);

        //创建布林带指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateBollingerBands", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateBollingerBands(nint factory, nint xAxis, nint yAxis, int maPeriod, int stdPeriod, int bandWidth, int calculateParam);

        //创建KDJ指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateKDJ", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateKDJ(nint factory, nint xAxis, nint yAxis, int rsvPeriod, int kPeriod, int dPeriod);

        //创建相对强弱指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateRelativeStrengthIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateRelativeStrengthIndex(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);
                                                                         
        //创建乖离率指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateBias", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateBias(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);

        //创建动向指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateDirectionalMovementIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateDirectionalMovementIndex(nint factory, nint xAxis, nint yAxis, int nPeriod, int mPeriod);

        //创建成交量累积指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateOnBalanceVolume", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateOnBalanceVolume(nint factory, nint xAxis, nint yAxis);
                                                                   
        //创建多空线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateBullAndBearIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateBullAndBearIndex(nint factory, nint xAxis, nint yAxis, int ma1Period, int ma2Period, int ma3Period, int ma4Period, int calculateParam);
                                                                    
        //创建威廉姆斯
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateWilliamsRate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateWilliamsRate(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);
                                                                
        //创建 DMA指标:Different of Moving Average
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateDifferentOfMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateDifferentOfMovingAverage(nint factory, nint xAxis, nint yAxis, int shortPeriod, int longPeriod, int amaPeriod, int calculateParam);

        //创建 CCI指标:Commodity Channel Index
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateCommodityChannelIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateCommodityChannelIndex(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);

        //创建CR指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateCR", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateCR(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);

        //创建基于CR指标的移动平均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreateCRMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreateCRMovingAverage(nint factory, nint xAxis, nint yAxis, int period, int calculateParam, nint baseHandle);

        //创建PSY指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorCreatePsychologicalLine", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern nint KNIndicatorCreatePsychologicalLine(nint factory, nint xAxis, nint yAxis, int period, int calculateParam);
                                                                     
        //获得移动均线数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetMovingAverage(nint handle, int index);
        /// <summary>
        /// Reads one moving-average entry as a pointer. The matching creator,
        /// KNIndicatorCreateMovingAverage, also takes an extra nint baseHandle, as the CR
        /// moving-average creator does.
        /// </summary>
        public static nint KNIndicatorGetMovingAverage(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetMovingAverage(handle, index);
            }
        }

        //获得指数移动均线数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetExponentialMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetExponentialMovingAverage(nint handle, int index);
        /// <summary>
        /// Exponential moving-average entry at index. Its creator takes only a period and
        /// calculateParam, with no baseHandle.
        /// </summary>
        public static nint KNIndicatorGetExponentialMovingAverage(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetExponentialMovingAverage(handle, index);
            }
        }

        //获得MACD平滑异同移动平均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetMovingAverageConvergenceDivergence", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetMovingAverageConvergenceDivergence(nint handle, int index);
        /// <summary>
        /// Reads one MACD entry as a pointer. The creator takes three separate int periods plus
        /// calculateParam.
        /// </summary>
        public static nint KNIndicatorGetMovingAverageConvergenceDivergence(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetMovingAverageConvergenceDivergence(handle, index);
            }
        }

        //获得布林带指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetBollingerBands", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetBollingerBands(nint handle, int index);
        /// <summary>
        /// Reads one Bollinger Bands entry. The creator takes maPeriod, stdPeriod and bandWidth all
        /// as int, so a fractional band width cannot be passed.
        /// </summary>
        public static nint KNIndicatorGetBollingerBands(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetBollingerBands(handle, index);
            }
        }

        //获得KDJ指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetKDJ", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetKDJ(nint handle, int index);
        /// <summary>
        /// Reads one KDJ entry. The creator takes three periods and, unlike most indicators here,
        /// no calculateParam.
        /// </summary>
        public static nint KNIndicatorGetKDJ(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetKDJ(handle, index);
            }
        }

        //获得相对强弱指数指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetRelativeStrengthIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetRelativeStrengthIndex(nint handle, int index);
        /// <summary>
        /// Relative strength index entry at index, returned as nint under the lock.
        /// </summary>
        public static nint KNIndicatorGetRelativeStrengthIndex(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetRelativeStrengthIndex(handle, index);
            }
        }

        //获得乖离率指标数据
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetBias", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetBias(nint handle, int index);
        /// <summary>
        /// Bias entry at index. Its creator has the same period and calculateParam shape as the RSI
        /// creator.
        /// </summary>
        public static nint KNIndicatorGetBias(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetBias(handle, index);
            }
        }

        //获得动向指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetDirectionalMovementIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetDirectionalMovementIndex(nint handle, int index);
        /// <summary>
        /// Directional movement entry at index. The creator takes two int periods, nPeriod and
        /// mPeriod, and no calculateParam.
        /// </summary>
        public static nint KNIndicatorGetDirectionalMovementIndex(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetDirectionalMovementIndex(handle, index);
            }

        }

        //获取成交量累积指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetOnBalanceVolume", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetOnBalanceVolume(nint handle, int index);
        /// <summary>
        /// On-balance volume entry at index. Its creator takes only the factory and the two axes,
        /// with no periods.
        /// </summary>
        public static nint KNIndicatorGetOnBalanceVolume(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetOnBalanceVolume(handle, index);
            }

        }

        //获取多空指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetBullAndBearIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetBullAndBearIndex(nint handle, int index);
        /// <summary>
        /// Bull and bear index entry at index. The creator takes four moving-average periods plus
        /// calculateParam.
        /// </summary>
        public static nint KNIndicatorGetBullAndBearIndex(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetBullAndBearIndex(handle, index);
            }

        }

        //获取威廉姆斯指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetWilliamsRate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetWilliamsRate(nint handle, int index);
        /// <summary>
        /// Williams rate entry at index, read through the same locked pattern as the other
        /// indicator getters.
        /// </summary>
        public static nint KNIndicatorGetWilliamsRate(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetWilliamsRate(handle, index);
            }
        }

        //获取DMA指标:Different of Moving Average
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetDifferentOfMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetDifferentOfMovingAverage(nint handle, int index);
        /// <summary>
        /// DMA entry at index. The creator takes short, long and average periods plus
        /// calculateParam.
        /// </summary>
        public static nint KNIndicatorGetDifferentOfMovingAverage(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetDifferentOfMovingAverage(handle, index);
            }
        }

        //获取CCI指标:Commodity Channel Index
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCommodityChannelIndex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetCommodityChannelIndex(nint handle, int index);
        /// <summary>
        /// CCI entry at index, returned as a pointer for the caller to read after the lock is
        /// released.
        /// </summary>
        public static nint KNIndicatorGetCommodityChannelIndex(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCommodityChannelIndex(handle, index);
            }
        }

        //获取CR指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCR", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetCR(nint handle, int index);
        /// <summary>
        /// CR entry at index. A handle from KNIndicatorCreateCR is a possible baseHandle for the CR
        /// moving-average creator.
        /// </summary>
        public static nint KNIndicatorGetCR(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCR(handle, index);
            }
        }

        //获得基于CR指标的移动平均线
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCRMovingAverage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetCRMovingAverage(nint handle, int index);
        /// <summary>
        /// CR moving-average entry at index. Its creator is one of two that take a baseHandle
        /// argument.
        /// </summary>
        public static nint KNIndicatorGetCRMovingAverage(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCRMovingAverage(handle, index);
            }
        }

        //获取PSY指标
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetPsychologicalLine", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern nint _KNIndicatorGetPsychologicalLine(nint handle, int index);
        /// <summary>
        /// PSY entry at index. Like every indicator getter, it does no managed bounds check on
        /// index.
        /// </summary>
        public static nint KNIndicatorGetPsychologicalLine(nint handle, int index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetPsychologicalLine(handle, index);
            }
        }

        //获取历史数据长度
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryDebugGetMarketDataSize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _KNFactoryDebugGetMarketDataSize(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit);
        /// <summary>
        /// Returns the stored data count for contractId and unit, keyed like
        /// KNFactoryClearMarketData rather than by factory handle. It and
        /// KNFactoryDebugGetMarketData take the lock separately.
        /// </summary>
        public static int KNFactoryDebugGetMarketDataSize(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit)
        {
            lock (_lock)
            {
                return _KNFactoryDebugGetMarketDataSize(contractId, unit);
            }
        }
        
        //获取历史行情数据
        [DllImport("KNChart.dll", EntryPoint = "KNFactoryDebugGetMarketData", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _KNFactoryDebugGetMarketData(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit, nint data);
        /// <summary>
        /// Writes into the unmanaged buffer at data. The method has no size parameter, so the count
        /// from KNFactoryDebugGetMarketDataSize is the only sizing information available, and the
        /// buffer must stay valid for the whole call.
        /// </summary>
        public static void KNFactoryDebugGetMarketData(string contractId, DorriVik.KnCandlestick.KNPeriodUnit unit, nint data)
        {
            lock (_lock)
            {
                _KNFactoryDebugGetMarketData(contractId, unit, data);
            }
        }

        //通过行情时间找到指标中的索引
        [DllImport("KNChart.dll", EntryPoint = "KNIndicatorGetCandlestickIndexByUpdateTime", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _KNIndicatorGetCandlestickIndexByUpdateTime(nint indicator, long updateTime, nint index);
        /// <summary>
        /// updateTime is a 64-bit long, and index is a raw address passed as nint, so the caller
        /// supplies memory for the result. The bool return is marshalled by default as a four-byte
        /// Win32 BOOL.
        /// </summary>
        public static bool KNIndicatorGetCandlestickIndexByUpdateTime(nint indicator, long updateTime, nint index)
        {
            lock (_lock)
            {
                return _KNIndicatorGetCandlestickIndexByUpdateTime(indicator, updateTime, index);
            }
        }

        #endregion

    }
}
