/*
 * Creates native chart indicators through the KnIChart interop layer and tracks each returned
 * handle under a name chosen by the caller. Every Create method forwards its factory, axis handles
 * and periods to one native constructor and adds the resulting handle to the public indicators
 * map. Destroy later hands each tracked handle back to the native side together with a factory
 * handle, then empties the map. Names must stay unique until Destroy runs. The CRMA and PSYMA
 * builders read an earlier indicator from the same map, so their source indicator must be created
 * first.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using ElteRio.ChartApi;
using System;
using System.Collections.Generic;

namespace KNCandlestickMap
{
    /// <summary>
    /// Destroys only the handles recorded in the map, so any entry that outside code removes from
    /// indicators is no longer destroyed here.
    /// </summary>
    public class KnIndicatorManager
    {
        /// <summary>
        /// 指标集合
        /// </summary>
        public Dictionary<string, IntPtr> indicators = new Dictionary<string, IntPtr>();

        /// <summary>
        /// 销毁
        /// </summary>
        /// <param name="factoryHandle"></param>
        public void Destroy(IntPtr factoryHandle)
        {
            // Each handle is passed back together with the given factory handle. The map is
            // cleared only after every native call returns, so an exception part-way through
            // leaves all names in place.
            foreach (IntPtr ptr in indicators.Values)
            {
                KnIChart.KNIndicatorDestory(factoryHandle, ptr);
            }
            // Clearing the map lets later Create calls reuse the same names.
            indicators.Clear();
        }

        /// <summary>
        /// 创建k线指标
        /// </summary>
        /// <param name="indicatorName"></param>
        /// <param name="factoryHandle"></param>
        /// <param name="xAxisHandle"></param>
        /// <param name="yAxisHandle"></param>
        public void CreateCandlestick(string indicatorName, IntPtr factoryHandle, IntPtr xAxisHandle,IntPtr yAxisHandle)
        {
            // The candlestick is obtained from the factory alone, without axes, so the axes are
            // attached afterwards with KNSetIndicatorAxis.
            IntPtr hande = KnIChart.KNIndicatorGetCandlestick(factoryHandle);
            // Dictionary.Add throws ArgumentException if the name is already tracked; the same
            // holds for every Create method here.
            indicators.Add(indicatorName, hande);
            KnIChart.KNSetIndicatorAxis(hande, xAxisHandle, yAxisHandle);
        }



        /// <summary>
        /// 创建MA指标
        /// </summary>
        /// <param name="indicatorName"></param>
        /// <param name="factoryHandle"></param>
        /// <param name="xAxisHandle"></param>
        /// <param name="yAxisHandle"></param>
        /// <param name="peroid"></param>
        /// <param name="calculateParam"></param>
        public void CreateMA(string indicatorName, IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, int peroid, int calculateParam)
        {
            // The trailing IntPtr.Zero sits in the position where CreatePSYMA passes a PSY handle;
            // here that argument is empty.
            IntPtr hande = KnIChart.KNIndicatorCreateMovingAverage(factoryHandle, xAxisHandle, yAxisHandle, peroid, calculateParam,IntPtr.Zero);
            indicators.Add(indicatorName, hande);
            // Apart from the candlestick, only MA and Volume also set the axes after creation; the
            // other builders pass the axes to the constructor only.
            KnIChart.KNSetIndicatorAxis(hande, xAxisHandle, yAxisHandle);
        }

        /// <summary>
        /// Same shape as CreateMA, but without the trailing handle argument and without the extra
        /// axis call.
        /// </summary>
        public void CreateBIAS(string indicatorName, IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, int peroid, int calculateParam)
        {
            IntPtr hande = KnIChart.KNIndicatorCreateBias(factoryHandle, xAxisHandle, yAxisHandle, peroid, calculateParam);
            indicators.Add(indicatorName, hande);
        }

        /// <summary>
        /// </summary>
        /// <param name="ma1Period">第一回的计算的平均移动采样周期</param>
        /// <param name="ma2Period">第二回的计算的平均移动采样周期</param>
        /// <param name="ma3Period">第三回的计算的平均移动采样周期</param>
        /// <param name="ma4Period">第四回的计算的平均移动采样周期</param>
        /// <param name="calculateParam">计算参数组。目前没有使用</param>
        /// <returns></returns>
        public void CreateBBI(string indicatorName, IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, int ma1Period, int ma2Period, int ma3Period, int ma4Period, int calculateParam) //其中参数calculateParam是参数数组，在这里并未使用
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateBullAndBearIndex(factoryHandle, xAxisHandle, yAxisHandle, ma1Period, ma2Period, ma3Period, ma4Period, calculateParam));
        }

        /// <summary>
        /// </summary>
        /// <param name="maPeriod"> 过夏采样区间。MA是Moving Average的缩写，即移动平均值，简称均值。计算均值的方法很简单，即把某个区域的数据样本相加，然后除以样本总数。</param>
        /// <param name="stdPeriod">标准偏差的采样区间</param>
        /// <param name="bandWidth">轨道区域的百分比宽度</param>
        /// <param name="calculateParam">计算参数数组。目前没有使用</param>
        /// <returns></returns>
        public void CreateBOLL(string indicatorName, IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, int maPeriod, int stdPeriod, int bandWidth, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateBollingerBands(factoryHandle, xAxisHandle, yAxisHandle, maPeriod, stdPeriod, bandWidth, calculateParam));//其中参数CalculateParam是参数数组，在这里并未使用
        }

        /// <summary>
        /// The shorter factory and axis parameter names are forwarded exactly as CreateMA forwards
        /// its own.
        /// </summary>
        public void CreateCCI(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateCommodityChannelIndex(factory, xAxis, yAxis, period, calculateParam)); //其中参数CalculateParam是参数数组，在这里并未使用
        }

        /// <summary>
        /// </summary>
        /// <param name="period">采样周期</param>
        /// <param name="calculateParam">计算参数组。目前没有使用</param>
        /// <returns></returns>
        public void CreateCR(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateCR(factory, xAxis, yAxis, period, calculateParam)); //其中参数CalculateParam是参数数组，在这里并未使用
        }
        public void CreateCRMA(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam,string crIndicatorName)
        {
            // Looks up the CR handle by name. If CreateCR has not run under crIndicatorName, the
            // indexer throws KeyNotFoundException while the arguments are evaluated, so no native
            // call is made and nothing is added.
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateCRMovingAverage(factory, xAxis, yAxis, period, calculateParam, indicators[crIndicatorName])); //其中参数CalculateParam是参数数组，在这里并未使用
        }
        /// <summary>
        /// The short, long and AMA periods are forwarded in that order.
        /// </summary>
        public void CreateDMA(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int shortPeriod, int longPeriod, int amaPeriod, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateDifferentOfMovingAverage(factory, xAxis, yAxis, shortPeriod, longPeriod, amaPeriod, calculateParam)); //其中参数CalculateParam是参数数组，在这里并未使用
        }

        /// <summary>
        /// Takes two periods and no calculateParam, unlike most of the builders.
        /// </summary>
        public void CreateDMI(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int nPeriod, int mPeriod)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateDirectionalMovementIndex(factory, xAxis, yAxis, nPeriod, mPeriod));
        }

        public void CreateEMA(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateExponentialMovingAverage(factory, xAxis, yAxis, period, calculateParam)); //其中参数CalculateParam是参数数组，在这里并未使用
        }

        /// <summary>
        /// Takes three periods and no calculateParam: the RSV, K and D periods, in that order.
        /// </summary>
        public void CreateKDJ(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int rsvPeriod, int kPeriod, int dPeriod)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateKDJ(factory, xAxis, yAxis, rsvPeriod, kPeriod, dPeriod)); 
        }

        /// <summary>
        /// Periods go through as fast EMA, slow EMA, then DEA, matching the native call's argument
        /// order.
        /// </summary>
        public void CreateMACD(string indicatorName,IntPtr factory, IntPtr xAxis, IntPtr yAxis, int emaFastPeriod, int emaSlowPeriod, int deaPeriod, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateMovingAverageConvergenceDivergence(factory, xAxis, yAxis, emaFastPeriod, emaSlowPeriod, deaPeriod, calculateParam)); 
        }

        /// <summary>
        /// The native call takes only the factory and the axes, with no period.
        /// </summary>
        public void CreateOBV(string indicatorName,IntPtr factory, IntPtr xAxis, IntPtr yAxis)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateOnBalanceVolume(factory, xAxis, yAxis));
        }

        public void CreatePSY(string indicatorName,IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreatePsychologicalLine(factory, xAxis, yAxis, period, calculateParam));
        }

        public void CreatePSYMA(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam,string psyIndicatorName)
        {
            // Reuses the generic moving-average constructor, giving it the PSY handle in place of
            // IntPtr.Zero. The PSY indicator must already be in the map under psyIndicatorName, or
            // the indexer throws before any native call is made.
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateMovingAverage(factory, xAxis, yAxis, period, calculateParam, indicators[psyIndicatorName]));
        }

        public void CreateRSI(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateRelativeStrengthIndex(factory, xAxis, yAxis, period, calculateParam));
        }

        public void CreateVolume(string indicatorName, IntPtr factory, IntPtr xAxis, IntPtr yAxis, int calculateParam)
        {
            // Takes calculateParam but no period, and like MA it attaches the axes again after
            // creation.
            IntPtr hande = KnIChart.KNIndicatorCreateVolume(factory, xAxis, yAxis, calculateParam);
            indicators.Add(indicatorName, hande);
            KnIChart.KNSetIndicatorAxis(hande, xAxis, yAxis);
        }

        public void CreateWR(string indicatorName,IntPtr factory, IntPtr xAxis, IntPtr yAxis, int period, int calculateParam)
        {
            indicators.Add(indicatorName, KnIChart.KNIndicatorCreateWilliamsRate(factory, xAxis, yAxis, period, calculateParam));//其中参数CalculateParam是参数数组，在这里并未使用
        }
    }
}
