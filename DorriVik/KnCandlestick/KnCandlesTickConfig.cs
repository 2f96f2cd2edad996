/*
 * Describes a chart setup in three nested levels. A candlestick config holds layers, and each
 * layer holds indicator settings. Each level has a Copy that builds fresh lists and calls Copy on
 * the level below, so structural changes to a copy's lists do not reach the source.
 */
using System;
using System.Collections.Generic;

namespace DorriVik.KnCandlestick
{
    [Serializable]
    public class KnCandlesTickConfig
    {
        /// <summary>
        /// One entry per layer of the chart.
        /// </summary>
        public List<KnLayerConfig> layerList = new List<KnLayerConfig>();

        /// <summary>
        /// The key that KNCandlestickConfigObject.GetConfig and RemoveConfig match on.
        /// </summary>
        public Guid Guid { get; set; }

        public KnCandlesTickConfig Copy()
        {
            KnCandlesTickConfig config = new KnCandlesTickConfig();
           
            // A new list is filled with layer copies, so adding or removing layers on the copy
            // leaves this config's list alone.
            config.layerList = new List<KnLayerConfig>();
            foreach (KnLayerConfig item in layerList)
            {
                config.layerList.Add(item.Copy());
            }
         
            return config;
        }
    }

    /// <summary>
    /// 通道设置
    /// </summary>
    [Serializable]
    public class KnLayerConfig
    {
        /// <summary>
        /// Identifies which layer this is; KnLayerNull is the unset default.
        /// </summary>
        public LayerMapType layerNma = LayerMapType.KnLayerNull;
        public List<KnIndicatorConfig> indicatorList = new List<KnIndicatorConfig>();
        /// <summary>
        /// 通道高度比例 等于0 平分panel高度 大于0 为 本通道在panel 所占的比例
        /// </summary>
        public double layerHeightRatio = 0;

        public KnLayerConfig Copy()
        {
            KnLayerConfig newLayerConfig = new KnLayerConfig();
            newLayerConfig.layerNma = this.layerNma;
            // Each indicator is copied through KnIndicatorConfig.Copy, so indicators are not
            // shared between the two layers.
            newLayerConfig.indicatorList = new List<KnIndicatorConfig>();
            foreach (KnIndicatorConfig item in indicatorList)
            {
                newLayerConfig.indicatorList.Add(item.Copy());
            }
            return newLayerConfig;
        }
    }

    /// <summary>
    /// 指标设置
    /// </summary>
    [Serializable]
    public class KnIndicatorConfig
    {
        /// <summary>
        /// Both enum fields start at their Null members until the config is filled in.
        /// </summary>
        public IndicatorEnum indicatorType = IndicatorEnum.KnIndicatorNull;
        public LayerMapType subordinateLayer = LayerMapType.KnLayerNull;
        /// <summary>
        /// The parameter values, their limits and their display names are each kept in separate
        /// lists.
        /// </summary>
        public List<int> indicatorParms = new List<int>();
        public List<int> minValue = new List<int>();
        public List<int> maxValue = new List<int>();
        public List<string> parmsName = new List<string>();
        public string prompt{get;set;}
        public KnIndicatorConfig Copy()
        {
            KnIndicatorConfig indicatorConfig = new KnIndicatorConfig();
            indicatorConfig.indicatorType=this.indicatorType;
            indicatorConfig.subordinateLayer=this.subordinateLayer;
            // Fresh lists are filled item by item. Ints are values and strings are immutable, so
            // the copied items cannot change through the source.
            indicatorConfig.indicatorParms=new List<int>();
            indicatorConfig.parmsName=new List<string>();
            indicatorConfig.prompt = prompt;
            indicatorConfig.minValue = this.minValue;
            indicatorConfig.maxValue = this.maxValue;
            foreach (int item in indicatorParms)
            {
                indicatorConfig.indicatorParms.Add(item);
            }
            foreach (string item in parmsName)
            {
                indicatorConfig.parmsName.Add(item);
            }
            return indicatorConfig;
        }
    }
}
