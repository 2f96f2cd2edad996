/*
 * Keeps the pane layout of a candlestick chart. A chart config is a list of layers, and each layer
 * has a height ratio and its own indicator configs. The class also keeps indicator templates that
 * can be copied into layers. One of the InitIndicatorInfo overloads must run first: it loads a
 * settings object shared by all instances from a binary file, or builds a three-pane default
 * (candles with MA, volume, MACD) and saves it, then points candlickTickConfig at this chart's
 * config. The add, delete, change, remove and ratio methods edit that config in memory, and none
 * of them saves, so SaveIndicatorInfo must be called to write the whole shared object back.
 * InitDefaultIndicatorParam fills the template lists that AddIndicator copies from, and Destroy
 * drops this instance's config and templates but leaves the shared object alone.
 */
namespace KNCandlestickMap
{
    using DorriVik.KnCandlestick;
    using KNCandlestickMap.Properties;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Each instance works on one chart's config, while the settings object it was loaded from is
    /// static. Every method that reads candlickTickConfig throws NullReferenceException while it is
    /// null, that is, before InitIndicatorInfo has run or after Destroy.
    /// </summary>
    public class KnInitialization
    {
        /// <summary>
        /// This is static, so every instance shares one loaded settings object. It is loaded once,
        /// by the first call to InitIndicatorInfo, and SaveIndicatorInfo writes the whole of
        /// it, covering every chart, not just this one.
        /// </summary>
        private static DorriVik.KnCandlestick.KNCandlestickConfigObject KNCandlestickConfigObject;
        /// <summary>
        /// The chart config that every editing method works on. In the parameterless overload and
        /// in both default paths it is the same object that sits in the shared Configs list, so
        /// edits made through it are written by the next SaveIndicatorInfo.
        /// </summary>
        public KnCandlesTickConfig candlickTickConfig = null;
        /// <summary>
        /// Templates for the extra panes (VOL, MACD, KDJ, RSI, BIAS, OBV, WR, DMA, CCI, CR, PSY),
        /// filled by InitDefaultIndicatorParam; the list is empty before that call and again after
        /// Destroy.
        /// </summary>
        public List<KnIndicatorConfig> defautAssisIndicator = new List<KnIndicatorConfig>();
        /// <summary>
        /// Templates for the main pane (MA, EMA, BOLL, BBI), filled and cleared at the same points
        /// as defautAssisIndicator.
        /// </summary>
        public List<KnIndicatorConfig> defaultMainLayerIndicator = new List<KnIndicatorConfig>();
        public List<DorriVik.KnCandlestick.IndicatorEnum> indicatorList = new List<DorriVik.KnCandlestick.IndicatorEnum> { DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorMA, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorEMA, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorBIAS, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorBBI, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorBOLL, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorCandlestick, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorCCI, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorCR, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorDMA, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorKDJ, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorMACD, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorOBV, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorPSY, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorRSI, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorVOL, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorWR, DorriVik.KnCandlestick.IndicatorEnum.KnIndicatorMA };
        /// <summary>
        /// Layer types in pane order, indexed from KnMainlayer at 0; both InitIndicatorInfo
        /// overloads take entries 0, 1 and 2 for the main, volume and MACD panes of their default
        /// config.
        /// </summary>
        public List<DorriVik.KnCandlestick.LayerMapType> layerMap = new List<DorriVik.KnCandlestick.LayerMapType> { DorriVik.KnCandlestick.LayerMapType.KnMainlayer, DorriVik.KnCandlestick.LayerMapType.KnLayerOne, DorriVik.KnCandlestick.LayerMapType.KnLayerTwo, DorriVik.KnCandlestick.LayerMapType.KnLayerThree, DorriVik.KnCandlestick.LayerMapType.KnLayerFour, DorriVik.KnCandlestick.LayerMapType.KnLayerFive, DorriVik.KnCandlestick.LayerMapType.KnLayerSix, DorriVik.KnCandlestick.LayerMapType.KnLayerSeven };

        /// <summary>
        /// Puts a new indicator, built from a template, at the end of one pane's list. The template
        /// list passed in is normally one of the two default lists, so InitDefaultIndicatorParam
        /// must have run and not been undone by Destroy.
        /// </summary>
        public void AddIndicator(DorriVik.KnCandlestick.LayerMapType layer, DorriVik.KnCandlestick.IndicatorEnum indicator, List<KnIndicatorConfig> defaultIndicator)
        {
            // FirstOrDefault gives null when no pane has this layer type, and the Add at the end
            // then throws NullReferenceException.
            var target = this.candlickTickConfig.layerList.Where<KnLayerConfig>(e => e.layerNma == layer).FirstOrDefault<KnLayerConfig>();
            // With no template of this type in the list, Copy is called on null and throws
            // NullReferenceException before the pane is touched.
            var tempConfig = defaultIndicator.Where<KnIndicatorConfig>(e => e.indicatorType == indicator).FirstOrDefault<KnIndicatorConfig>().Copy();
            // Templates carry no pane, so the copy is tagged with the pane it goes into;
            // ChangeIndicatorParm later finds the pane through this value.
            tempConfig.subordinateLayer = layer;
            // No duplicate check: adding MA twice to one pane gives two entries, and DelIndicator
            // and ChangeIndicatorParm then act on the first of them.
            target.indicatorList.Add(tempConfig);
        }

        /// <summary>
        /// Appends the layer as given, with no check for a layer of the same type. The existing
        /// height ratios are left as they are, so DeaultayerRaito has to be called to spread them
        /// over the new count.
        /// </summary>
        public void AddLayerMap(DorriVik.KnCandlestick.KnLayerConfig layerMap)
        {
            this.candlickTickConfig.layerList.Add(layerMap);
        }

        /// <summary>
        /// Swaps in a new config for the indicator of the same type in the pane named by its
        /// subordinateLayer. The caller must set subordinateLayer, because that value alone decides
        /// the pane.
        /// </summary>
        public void ChangeIndicatorParm(DorriVik.KnCandlestick.KnIndicatorConfig indicatorConfig)
        {
            DorriVik.KnCandlestick.KnLayerConfig layerConfig = null;
            DorriVik.KnCandlestick.KnIndicatorConfig indicatorConfig1 = null;
            foreach (DorriVik.KnCandlestick.KnLayerConfig layer in this.candlickTickConfig.layerList)
            {
                // The first pane whose layer type equals the config's subordinateLayer wins; the
                // break stops the search there.
                if (layer.layerNma == indicatorConfig.subordinateLayer)
                {
                    layerConfig = layer;
                    // Only the first indicator of that type in the pane is picked, so with
                    // duplicates the later ones are left untouched.
                    indicatorConfig1 = (from e in layerConfig.indicatorList
                                        where e.indicatorType == indicatorConfig.indicatorType
                                        select e).FirstOrDefault<DorriVik.KnCandlestick.KnIndicatorConfig>();
                    break;
                }
            }
            // List.Remove with null returns false without throwing, so when the pane has no
            // indicator of this type the new config is simply added. When no pane matched,
            // layerConfig is still null here and this line throws NullReferenceException.
            layerConfig.indicatorList.Remove(indicatorConfig1);
            // The new config is appended, not put back at the old index, so an edited indicator
            // moves to the end of its pane. For example, [MA, Candlestick] with MA changed becomes
            // [Candlestick, MA'].
            layerConfig.indicatorList.Add(indicatorConfig);

        }

        /// <summary>
        /// Resets every height ratio from the layer count alone. Each split adds up to 100, and the
        /// ratios follow list order, not layer type, so the first entry in the list gets the first
        /// share. Counts of 0 or above 6 match no branch and leave all ratios unchanged.
        /// </summary>
        public void DeaultayerRaito()
        {
            if (this.candlickTickConfig.layerList.Count == 1)
            {
                this.candlickTickConfig.layerList[0].layerHeightRatio = 100.0;
            }
            else if (this.candlickTickConfig.layerList.Count == 2)
            {
                // Two panes: 60 + 40 = 100.
                this.candlickTickConfig.layerList[0].layerHeightRatio = 60.0;
                this.candlickTickConfig.layerList[1].layerHeightRatio = 40.0;
            }
            else if (this.candlickTickConfig.layerList.Count == 3)
            {
                // Three panes: 60 + 20 + 20 = 100, the same split both InitIndicatorInfo defaults
                // use.
                this.candlickTickConfig.layerList[0].layerHeightRatio = 60.0;
                this.candlickTickConfig.layerList[1].layerHeightRatio = 20.0;
                this.candlickTickConfig.layerList[2].layerHeightRatio = 20.0;
            }
            else if (this.candlickTickConfig.layerList.Count == 4)
            {
                // Four panes: 50 + 20 + 15 + 15 = 100.
                this.candlickTickConfig.layerList[0].layerHeightRatio = 50.0;
                this.candlickTickConfig.layerList[1].layerHeightRatio = 20.0;
                this.candlickTickConfig.layerList[2].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[3].layerHeightRatio = 15.0;
            }
            else if (this.candlickTickConfig.layerList.Count == 5)
            {
                // Five panes: 35 + 20 + 15 × 3 = 100.
                this.candlickTickConfig.layerList[0].layerHeightRatio = 35.0;
                this.candlickTickConfig.layerList[1].layerHeightRatio = 20.0;
                this.candlickTickConfig.layerList[2].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[3].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[4].layerHeightRatio = 15.0;
            }
            else if (this.candlickTickConfig.layerList.Count == 6)
            {
                // Six panes: 20 + 20 + 15 × 4 = 100, so here the first pane gets no more than the
                // second.
                this.candlickTickConfig.layerList[0].layerHeightRatio = 20.0;
                this.candlickTickConfig.layerList[1].layerHeightRatio = 20.0;
                this.candlickTickConfig.layerList[2].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[3].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[4].layerHeightRatio = 15.0;
                this.candlickTickConfig.layerList[5].layerHeightRatio = 15.0;
            }
        }

        /// <summary>
        /// Removes the first indicator of the given type from the first pane of the given layer
        /// type, and leaves the height ratios unchanged.
        /// </summary>
        public void DelIndicator(DorriVik.KnCandlestick.LayerMapType layer, DorriVik.KnCandlestick.IndicatorEnum indicator)
        {
            // A null result here, meaning no pane of this type, makes the next statement throw
            // NullReferenceException.
            var target = (from e in this.candlickTickConfig.layerList
                          where e.layerNma == layer
                          select e).FirstOrDefault<DorriVik.KnCandlestick.KnLayerConfig>();
            var tempConfig = (from e in target.indicatorList
                              where e.indicatorType == indicator
                              select e).FirstOrDefault<DorriVik.KnCandlestick.KnIndicatorConfig>();
            // When the pane has no indicator of this type, tempConfig is null and Remove returns
            // false, leaving the list as it was.
            target.indicatorList.Remove(tempConfig);
        }

        /// <summary>
        /// Drops this instance's state so it can be loaded again. The static settings object is not
        /// touched, so this chart's config stays in it and is still written by any later
        /// SaveIndicatorInfo.
        /// </summary>
        public void Destroy()
        {
            // After this, every editing method throws until InitIndicatorInfo runs again.
            this.candlickTickConfig = null;
            // Empties both template lists; AddIndicator then fails until InitDefaultIndicatorParam
            // is called again.
            this.defautAssisIndicator.Clear();
            this.defaultMainLayerIndicator.Clear();
        }

        /// <summary>
        /// Appends one template per indicator type and never clears first, so a second call leaves
        /// two of each, and AddIndicator would copy the first. In most templates the last
        /// indicatorParms entry is named CP and has no minValue/maxValue entry, so those two lists
        /// are one shorter than indicatorParms. KDJ has no CP, and all three of its lists have
        /// three entries; OBV sets only its type.
        /// </summary>
        public void InitDefaultIndicatorParam()
        {
            // Five periods (5, 10, 20, 40, 60), each bounded 1 to 1000 by the matching
            // minValue/maxValue slot, followed by CP = 1.
            KnIndicatorConfig item1 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorMA,
                indicatorParms = new List<int> { 5, 10, 20, 40, 60, 1 },
                minValue = new List<int> { 1, 1, 1, 1, 1 },
                maxValue = new List<int> { 1000, 1000, 1000, 1000, 1000 },
                parmsName = new List<string> { "N1", "N2", "N3", "N4", "N5", "CP" },
                prompt = "主图叠加指标\n绘制收盘价的P1日、P2日、P3日、P4日、P5日\n移动平均线P1、P2、P3、P4、P5一般取5日、10日、20日、40日、60日\n用法：葛氏八法则(参见说明书或联机帮助)\n1.短期均线向上穿越长期均线，买入信号\n2.短期均线向下跌破长期均线，卖出信号"
            };
            this.defaultMainLayerIndicator.Add(item1);
            KnIndicatorConfig item2 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorEMA,
                indicatorParms = new List<int> { 5, 10, 20, 60, 1 },
                minValue = new List<int> { 1, 1, 1, 1 },
                maxValue = new List<int> { 1000, 1000, 1000, 1000 },
                parmsName = new List<string> { "M1", "M2", "M3", "M4", "CP" },
                prompt = "主图叠加指标\n收盘价的P1日、P2日、P3日、P4日\n指数平滑移动平均线一般取5日、10日、20日、60日"
            };
            this.defaultMainLayerIndicator.Add(item2);
            // 0x1a is 26, so N and M default to 26 and P to 2; N is bounded 5 to 300 and P 1 to
            // 10.
            KnIndicatorConfig item3 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorBOLL,
                indicatorParms = new List<int> { 0x1a, 0x1a, 2, 1 },
                minValue = new List<int> { 5, 1, 1 },
                maxValue = new List<int> { 300, 100, 10 },
                parmsName = new List<string> { "N", "M", "P", "CP" },
                prompt = "BOLL带绘制支撑线(LOWER)、阻力线(UPER)、中线(MID)。\nMID：收盘价的N日移动平均UPER：中线加偏移值    \nLOWER：中线减偏移值参数：N　设定统计天数 ，一般为26　　　\nP　设定BOLL带宽度，一般为2\n用法：\n1.股价向上穿越支撑线，买入信号\n2.股价向上穿越阻力线，卖出信号"
            };
            this.defaultMainLayerIndicator.Add(item3);
            // 0x18 is 24, so the four periods are 3, 6, 12 and 24.
            KnIndicatorConfig item4 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorBBI,
                indicatorParms = new List<int> { 3, 6, 12, 0x18, 1 },
                minValue = new List<int> { 5, 1, 1, 1 },
                maxValue = new List<int> { 100, 100, 100, 100 },
                parmsName = new List<string> { "N1", "N2", "N3", "N4", "CP" },
                prompt = "主图叠加指标\n算法：\n3日平均价加6日平均价加12日平均价加24日平均价，其和除以四\n用法：\n1.同移动平均线\n2.高价区收盘价跌破BBI线，卖出信号\n3.低价区收盘价突破BBI线，买入信号\n4.BBI线向上，股价在BBI线之上，多头势强\n5.BBI线向下，股价在BBI线之下，空头势强"
            };
            this.defaultMainLayerIndicator.Add(item4);
            // 0x3e8 is 1000, the same bound the inline VOL default in InitIndicatorInfo uses. The
            // CP entry is 4 here, as in that default, where the other templates use 1.
            KnIndicatorConfig item5 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorVOL,
                indicatorParms = new List<int> { 5, 10, 4 },
                minValue = new List<int> { 1, 1 },
                maxValue = new List<int> { 0x3e8, 0x3e8 },
                parmsName = new List<string> { "M1", "M2", "CP" },
                prompt = "VOLUME线　\n画法：若今日收市价高过昨日收市价，成交量画红色空心；\n否则画绿色实心。\nMA1、MA2、MA3分别为成交量的M1日、M2日、M3日均线\n参数：M1、M2、M3一般取5日、10日、20日"
            };
            // VOL and everything after it go to the extra-pane list, not the main-pane list.
            this.defautAssisIndicator.Add(item5);
            // 0x1a is 26, giving SHORT 12, LONG 26 and M 9, bounded by 40, 100 and 60.
            KnIndicatorConfig item6 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorMACD,
                indicatorParms = new List<int> { 12, 0x1a, 9, 1 },
                minValue = new List<int> { 1, 1, 1 },
                maxValue = new List<int> { 40, 100, 60 },
                parmsName = new List<string> { "SHORT", "LONG", "M", "CP" },
                prompt = "MACD线　DIFF线与DEA线的差，彩色柱状线\n参数：SHORT(短期)、LONG(长期)、M 天数，一般为12、26、9\n用法：\n1.DIFF、DEA均为正，DIFF向上突破DEA，买入信号。\n2.DIFF、DEA均为负，DIFF向下跌破DEA，卖出信号。\n3.DEA线与K线发生背离，行情反转信号。\n4.分析MACD柱状线，由红变绿(正变负)，卖出信号；由绿变红，买入信号。"
            };
            this.defautAssisIndicator.Add(item6);
            // KDJ has three parameters and three bounds each, with no CP slot.
            KnIndicatorConfig item7 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorKDJ,
                indicatorParms = new List<int> { 9, 3, 3 },
                minValue = new List<int> { 1, 1, 1 },
                maxValue = new List<int> { 100, 40, 40 },
                parmsName = new List<string> { "N", "M1", "M2" },
                prompt = "与KD指标相比，多绘制J线J=3×K－2×D\n参数：N、M1、M2 天数，一般取9、3、3"
            };
            this.defautAssisIndicator.Add(item7);
            KnIndicatorConfig item8 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorRSI,
                indicatorParms = new List<int> { 7, 14, 1 },
                minValue = new List<int> { 2, 2 },
                maxValue = new List<int> { 100, 100 },
                parmsName = new List<string> { "N1", "N2", "CP" },
                prompt = "算法：\n先求相对强弱值＝N日内收盘价上涨幅度总和／下跌幅度总和\nRSI线：100-100/(1+相对强弱值)\n参数：N1、N2、N3　统计天数，一般取6、12、24\n用法：RSI在50以上准确性较高\n1.6日RSI向上突破85，超买；向下跌破15，超卖\n2.盘整时，RSI一底比一底高，多头势强，后市可能续涨；反之，是卖出信号\n3.股价尚在盘整阶段，而RSI已整理完成，股价将随之突破\n4.6日RSI向上突破12日RSI，卖进信号；反之，卖出信号。"
            };
            this.defautAssisIndicator.Add(item8);
            // 0x18 is 24, so L1, L2 and L3 default to 6, 12 and 24.
            KnIndicatorConfig item9 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorBIAS,
                indicatorParms = new List<int> { 6, 12, 0x18, 1 },
                minValue = new List<int> { 1, 1, 1 },
                maxValue = new List<int> { 100, 100, 100 },
                parmsName = new List<string> { "L1", "L2", "L3", "CP" },
                prompt = "乖离率表现个股当日收盘价与移动平均线之间的差距。\n正的乖离率愈大，表示短期获利愈大，则获利回吐的可能性愈高；负的乖离率愈大，则空头回补的可能性愈高。\n按个股收盘价与不同天数的平均价之间的差距，可绘制不同的BIAS线。\n参数：系统绘制三条BIAS线，分别为收盘价与L1日、L2日、L3日移动平均价的差。"
            };
            this.defautAssisIndicator.Add(item9);
            // Only the type is set; the parameter, name and bound lists and the prompt keep
            // whatever KnIndicatorConfig starts them with.
            KnIndicatorConfig item10 = new KnIndicatorConfig
            {
                indicatorType = IndicatorEnum.KnIndicatorOBV
            };
            this.defautAssisIndicator.Add(item10);
            KnIndicatorConfig item11 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorWR,
                indicatorParms = new List<int> { 14, 1 },
                minValue = new List<int> { 2 },
                maxValue = new List<int> { 200 },
                parmsName = new List<string> { "N", "CP" },
                prompt = "算法：\nN日内最低价与当日收盘价的差，除以N日内最高价与最低价的差，结果放大100倍\n参数：N　统计天数　一般取14天\n用法：\n1.低于20，超买，即将见顶，应及时卖出\n2.高于80，超卖，即将见底，应伺机买进\n3.与RSI、MTM指标配合使用，效果更好"
            };
            this.defautAssisIndicator.Add(item11);
            // LONG is bounded 10 to 300, while SHORT and M are bounded 2 to 300.
            KnIndicatorConfig item12 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorDMA,
                indicatorParms = new List<int> { 10, 50, 10, 1 },
                minValue = new List<int> { 2, 10, 2 },
                maxValue = new List<int> { 300, 300, 300 },
                parmsName = new List<string> { "SHORT", "LONG", "M", "CP" },
                prompt = "算法：\n收盘价的短期平均与长期平均的差除以短期天数，得DMA；DMA的M日平均为AMA。\n参数：SHORT 短期天数  LONG 长期天数　M 计算移动平均的天数\n一般为10、50、10"
            };
            this.defautAssisIndicator.Add(item12);
            KnIndicatorConfig item13 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorCCI,
                indicatorParms = new List<int> { 14, 1 },
                minValue = new List<int> { 1 },
                maxValue = new List<int> { 100 },
                parmsName = new List<string> { "N", "CP" },
                prompt = "算法：\n　中价与中价的N日移动平均的差除以N日内中价的平均绝对偏差\n参数：N　设定计算移动平均的天数，一般为14\n用法：\n当CCI小于-100时为买入信号，CCI大于100时为卖出信号。"
            };
            this.defautAssisIndicator.Add(item13);
            // 0x1a is 26, so N defaults to 26 and the three average periods to 5, 10 and 20.
            KnIndicatorConfig item14 = new KnIndicatorConfig
            {
                indicatorType = IndicatorEnum.KnIndicatorCR,
                indicatorParms = new List<int> { 0x1a, 5, 10, 20, 1 },
                minValue = new List<int> { 5, 1, 1, 1 },
                maxValue = new List<int> { 300, 100, 100, 100 },
                parmsName = new List<string> { "N", "M1", "M2", "M3", "CP" },
                prompt = "算法：\n在N日内，若某日最高价高于前一日中价(最高、最低价的均值)，将二者的差累加到强势和中；若某日最低价低于前中价，将前中价与最低价的差累加到弱势和中。强势和除以弱势和，再乘100，即得CR。\n同时绘制CR的M1日、M2日、M3日均线。\n参数：N 统计天数\n M1、M2、M3　计算移动平均的天数，一般为5、10、20\n一．用途：\n该指标用于判断买卖时机。能够测量人气的热度和价格动量的潜能；显示压力带和支撑带，以辅助BRAR的不足。\n   \n二．使用方法：\n1、a、b两线所夹的区域称为“副地震带”，当CR由下往上欲穿越副地震带时，股价相对将遭次级压力干扰；当CR欲由上往下贯穿副地震带时，股价相对将遭遇次级支撑干扰。\n2、c、d两线所夹成的区域称为“主地震带”，当CR由下往上欲穿越主地震带时，股价相对将遭遇强大压力干扰；当CR由上往下欲贯穿主地震带时，股价相对将遭遇强大支撑干扰。\n1、 CR相对股价也会产生背离现象。特别是在股价的高价区。\n2、 CR跌至a、b、c、d四条线的下方，再度由低点向上爬升160%时，为短线获利卖出时机。例如从CR100上升到160。\n3、 CR下跌至40以下时，股价形成底部的机会相当高。\n4、 CR高于300~400之间时，股价很容易向下反转。\n"
            };
            this.defautAssisIndicator.Add(item14);
            KnIndicatorConfig item15 = new KnIndicatorConfig()
            {
                indicatorType = IndicatorEnum.KnIndicatorPSY,
                indicatorParms = new List<int> { 12, 6, 1 },
                minValue = new List<int> { 2, 2 },
                maxValue = new List<int> { 100, 100 },
                parmsName = new List<string> { "N", "M", "CP" },
                prompt = "原理：\n心理线是一种建立在研究投资人心理趋向基础上，将某段时间内投资者倾向买方还是卖方的心\n理与事实转化为数值，形成人气指标，做为买卖的参考。\nPSY＝N日内的上涨天数/N×100\nN一般设定为12日，最大不超过24，周线的最长不超过26。\n用法：\n1.PSY>75为超买，如形成M头时为卖出信号；\n2.PSY<25为超卖，如形成W底时为卖出信号；\n3.心理线主要反映市场心理的超买或超卖，因此，当百分比值在常态区域上下移动时，一般应\n持观望态度；\n4.PSY一般不可单独使用，需配合VR指标和逆时针曲线同时使用，可提高准确度。"
            };
            this.defautAssisIndicator.Add(item15);
        }

        /// <summary>
        /// This overload reads the shared settings object from the file and takes its first
        /// config. When the file is missing, it builds a three-pane default, adds it to the shared
        /// settings object (made here if no overload has made it yet) and saves that object.
        /// </summary>
        public void InitIndicatorInfo()
        {
            // The file's existence picks the branch, not the state of the shared object: when the
            // file exists, an object that is already loaded is reused and the file is not read
            // again.
            if (File.Exists(KNCandlestickMap.Properties.Resources.IndicatorFile))
            {
                if (KnInitialization.KNCandlestickConfigObject == null)
                {
                    // If LoadBinaryFile returns null, an empty settings object is used instead, so
                    // Configs can still be read below.
                    KnInitialization.KNCandlestickConfigObject = DorriVik.KnDealBinaryFile.LoadBinaryFile<DorriVik.KnCandlestick.KNCandlestickConfigObject>(KNCandlestickMap.Properties.Resources.IndicatorFile);
                    if (KnInitialization.KNCandlestickConfigObject == null)
                    {
                        KnInitialization.KNCandlestickConfigObject = new DorriVik.KnCandlestick.KNCandlestickConfigObject();
                    }
                    // SetInstance is called once, right after the object is loaded or created;
                    // reusing the object later does not register it again.
                    DorriVik.KnCandlestick.KNCandlestickConfigObject.SetInstance(KnInitialization.KNCandlestickConfigObject);
                }
                // Takes the first stored config, whichever chart saved it. With an empty Configs
                // list this gives null, no default is built on this branch, and later edits throw
                // NullReferenceException.
                this.candlickTickConfig = KnInitialization.KNCandlestickConfigObject.Configs.FirstOrDefault();
            }
            else
            {
                // With no file yet, the default is built inline rather than from the template
                // lists, so this works before InitDefaultIndicatorParam. The panes are main at 60,
                // volume at 20 and MACD at 20.
                List<KnLayerConfig> layerConfigs = new List<KnLayerConfig>();
                KnLayerConfig mainLayer = new KnLayerConfig();
                mainLayer.layerNma = this.layerMap[0];
                mainLayer.layerHeightRatio = 60.0;
                // The candlestick series gets only a type and a pane, with no parameters or
                // bounds.
                KnIndicatorConfig timeIndicator = new KnIndicatorConfig();
                timeIndicator.indicatorType = IndicatorEnum.KnIndicatorCandlestick;
                timeIndicator.subordinateLayer = mainLayer.layerNma;
                KnIndicatorConfig nmaIndicator = new KnIndicatorConfig();
                nmaIndicator.indicatorType = IndicatorEnum.KnIndicatorMA;
                // Same MA periods, names and 1 to 1000 bounds as the MA template: 5, 10, 20, 40,
                // 60, then CP = 1.
                List<int> nmaParms = new List<int>();
                nmaParms.Add(5);
                nmaParms.Add(10);
                nmaParms.Add(20);
                nmaParms.Add(40);
                nmaParms.Add(60);
                nmaParms.Add(1);
                nmaIndicator.indicatorParms = nmaParms;
                List<string> nmaNames = new List<string>();
                nmaNames.Add("N1");
                nmaNames.Add("N2");
                nmaNames.Add("N3");
                nmaNames.Add("N4");
                nmaNames.Add("N5");
                nmaNames.Add("CP");
                nmaIndicator.parmsName = nmaNames;
                nmaIndicator.prompt = "主图叠加指标\n绘制收盘价的P1日、P2日、P3日、P4日、P5日移动平均线\nP1、P2、P3、P4、P5一般取5日、10日、20日、40日、60日\n用法：葛氏八法则(参见说明书或联机帮助)\n1.短期均线向上穿越长期均线，买入信号\n2.短期均线向下跌破长期均线，卖出信号";
                List<int> nmaMin = new List<int>();
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaIndicator.minValue = nmaMin;
                List<int> nmaMax = new List<int>();
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaIndicator.maxValue = nmaMax;
                nmaIndicator.subordinateLayer = mainLayer.layerNma;
                List<KnIndicatorConfig> mainIndicators = new List<KnIndicatorConfig>();
                mainIndicators.Add(timeIndicator);
                mainIndicators.Add(nmaIndicator);
                mainLayer.indicatorList = mainIndicators;
                layerConfigs.Add(mainLayer);
                KnLayerConfig volumeLayer = new KnLayerConfig();
                volumeLayer.layerNma = this.layerMap[1];
                volumeLayer.layerHeightRatio = 20.0;
                KnIndicatorConfig volumeIndicator = new KnIndicatorConfig();
                volumeIndicator.indicatorType = IndicatorEnum.KnIndicatorVOL;
                // Same VOL values as the template: periods 5 and 10 bounded 1 to 1000, then CP =
                // 4.
                List<int> volumeParms = new List<int>();
                volumeParms.Add(5);
                volumeParms.Add(10);
                volumeParms.Add(4);
                volumeIndicator.indicatorParms = volumeParms;
                List<string> volumeNames = new List<string>();
                volumeNames.Add("M1");
                volumeNames.Add("M2");
                volumeNames.Add("CP");
                volumeIndicator.parmsName = volumeNames;
                volumeIndicator.prompt = "VOLUME线　\n画法：若今日收市价高过昨日收市价，成交量画红色空心；\n否则画绿色实心。\nMA1、MA2、MA3分别为成交量的M1日、M2日、M3日均线\n参数：M1、M2、M3一般取5日、10日、20日";
                List<int> volumeMin = new List<int>();
                volumeMin.Add(1);
                volumeMin.Add(1);
                volumeIndicator.minValue = volumeMin;
                List<int> volumeMax = new List<int>();
                volumeMax.Add(1000);
                volumeMax.Add(1000);
                volumeIndicator.maxValue = volumeMax;
                volumeIndicator.subordinateLayer = volumeLayer.layerNma;
                List<KnIndicatorConfig> volumeIndicators = new List<KnIndicatorConfig>();
                volumeIndicators.Add(volumeIndicator);
                volumeLayer.indicatorList = volumeIndicators;
                layerConfigs.Add(volumeLayer);
                KnLayerConfig macdLayer = new KnLayerConfig();
                macdLayer.layerNma = this.layerMap[2];
                macdLayer.layerHeightRatio = 20.0;
                KnIndicatorConfig macdIndicator = new KnIndicatorConfig();
                macdIndicator.indicatorType = IndicatorEnum.KnIndicatorMACD;
                // Same MACD values as the template: 12, 26, 9 bounded by 40, 100 and 60, then CP =
                // 1.
                List<int> macdParms = new List<int>();
                macdParms.Add(12);
                macdParms.Add(26);
                macdParms.Add(9);
                macdParms.Add(1);
                macdIndicator.indicatorParms = macdParms;
                List<string> macdNames = new List<string>();
                macdNames.Add("SHORT");
                macdNames.Add("LONG");
                macdNames.Add("M");
                macdNames.Add("CP");
                macdIndicator.parmsName = macdNames;
                macdIndicator.prompt = "MACD线　DIFF线与DEA线的差，彩色柱状线\n参数：SHORT(短期)、LONG(长期)、M 天数，一般为12、26、9\n用法：\n1.DIFF、DEA均为正，DIFF向上突破DEA，买入信号。\n2.DIFF、DEA均为负，DIFF向下跌破DEA，卖出信号。\n3.DEA线与K线发生背离，行情反转信号。\n4.分析MACD柱状线，由红变绿(正变负)，卖出信号；由绿变红，买入信号。";
                List<int> macdMin = new List<int>();
                macdMin.Add(1);
                macdMin.Add(1);
                macdMin.Add(1);
                macdIndicator.minValue = macdMin;
                List<int> macdMax = new List<int>();
                macdMax.Add(40);
                macdMax.Add(100);
                macdMax.Add(60);
                macdIndicator.maxValue = macdMax;
                macdIndicator.subordinateLayer = macdLayer.layerNma;
                List<KnIndicatorConfig> macdIndicators = new List<KnIndicatorConfig>();
                macdIndicators.Add(macdIndicator);
                macdLayer.indicatorList = macdIndicators;
                layerConfigs.Add(macdLayer);
                // No Guid is assigned here, unlike in the Guid overload.
                KnCandlesTickConfig config = new KnCandlesTickConfig();
                config.layerList = layerConfigs;
                this.candlickTickConfig = config;
                // The shared object is created only if it is missing; if it already exists, the
                // default is appended to the configs it holds.
                if (KnInitialization.KNCandlestickConfigObject == null)
                {
                    KnInitialization.KNCandlestickConfigObject = new DorriVik.KnCandlestick.KNCandlestickConfigObject();
                    DorriVik.KnCandlestick.KNCandlestickConfigObject.SetInstance(KnInitialization.KNCandlestickConfigObject);
                }
                KnInitialization.KNCandlestickConfigObject.Configs.Add(this.candlickTickConfig);
                // Saving creates the file, so the next call to this overload takes the loading
                // branch. It then gets this config back when Configs was empty before it was
                // added.
                this.SaveIndicatorInfo();
            }
        }

        /// <summary>
        /// Loads or creates the shared object only when neither overload has set it yet; the file
        /// is never read again after that. It then asks GetConfig for the config of this guid. When
        /// the answer is null, it builds the same three-pane default as the parameterless overload,
        /// tags it with the guid, adds it to the shared object and saves.
        /// </summary>
        public void InitIndicatorInfo(Guid guid)
        {
            if (KnInitialization.KNCandlestickConfigObject == null)
            {
                // A missing file does not trigger a default here; it just leaves the object null
                // so it is created below.
                if (File.Exists(KNCandlestickMap.Properties.Resources.IndicatorFile))
                {
                    KnInitialization.KNCandlestickConfigObject = DorriVik.KnDealBinaryFile.LoadBinaryFile<DorriVik.KnCandlestick.KNCandlestickConfigObject>(KNCandlestickMap.Properties.Resources.IndicatorFile);
                }
                // Covers both cases, a missing file and a null result from LoadBinaryFile.
                if (KnInitialization.KNCandlestickConfigObject == null)
                {
                    KnInitialization.KNCandlestickConfigObject = new DorriVik.KnCandlestick.KNCandlestickConfigObject();
                }
                DorriVik.KnCandlestick.KNCandlestickConfigObject.SetInstance(KnInitialization.KNCandlestickConfigObject);
            }
            // A non-null result is used as it is, with no default built and nothing saved.
            this.candlickTickConfig = KnInitialization.KNCandlestickConfigObject.GetConfig(guid);
            List<KnLayerConfig> layerConfigs = null;
            // Every value below is the same as in the parameterless default; only the Guid
            // assignment is added.
            if (this.candlickTickConfig == null)
            {
                layerConfigs = new List<KnLayerConfig>();
                KnLayerConfig mainLayer = new KnLayerConfig();
                mainLayer.layerNma = this.layerMap[0];
                mainLayer.layerHeightRatio = 60.0;
                KnIndicatorConfig timeIndicator = new KnIndicatorConfig();
                timeIndicator.indicatorType = IndicatorEnum.KnIndicatorCandlestick;
                timeIndicator.subordinateLayer = mainLayer.layerNma;
                KnIndicatorConfig nmaIndicator = new KnIndicatorConfig();
                nmaIndicator.indicatorType = IndicatorEnum.KnIndicatorMA;
                List<int> nmaParms = new List<int>();
                nmaParms.Add(5);
                nmaParms.Add(10);
                nmaParms.Add(20);
                nmaParms.Add(40);
                nmaParms.Add(60);
                nmaParms.Add(1);
                nmaIndicator.indicatorParms = nmaParms;
                List<string> nmaNames = new List<string>();
                nmaNames.Add("N1");
                nmaNames.Add("N2");
                nmaNames.Add("N3");
                nmaNames.Add("N4");
                nmaNames.Add("N5");
                nmaNames.Add("CP");
                nmaIndicator.parmsName = nmaNames;
                nmaIndicator.prompt = "主图叠加指标\n绘制收盘价的P1日、P2日、P3日、P4日、P5日移动平均线\nP1、P2、P3、P4、P5一般取5日、10日、20日、40日、60日\n用法：葛氏八法则(参见说明书或联机帮助)\n1.短期均线向上穿越长期均线，买入信号\n2.短期均线向下跌破长期均线，卖出信号";
                List<int> nmaMin = new List<int>();
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaMin.Add(1);
                nmaIndicator.minValue = nmaMin;
                List<int> nmaMax = new List<int>();
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaMax.Add(1000);
                nmaIndicator.maxValue = nmaMax;
                nmaIndicator.subordinateLayer = mainLayer.layerNma;
                List<KnIndicatorConfig> mainIndicators = new List<KnIndicatorConfig>();
                mainIndicators.Add(timeIndicator);
                mainIndicators.Add(nmaIndicator);
                mainLayer.indicatorList = mainIndicators;
                layerConfigs.Add(mainLayer);
                KnLayerConfig volumeLayer = new KnLayerConfig();
                volumeLayer.layerNma = this.layerMap[1];
                volumeLayer.layerHeightRatio = 20.0;
                KnIndicatorConfig volumeIndicator = new KnIndicatorConfig();
                volumeIndicator.indicatorType = IndicatorEnum.KnIndicatorVOL;
                List<int> volumeParms = new List<int>();
                volumeParms.Add(5);
                volumeParms.Add(10);
                volumeParms.Add(4);
                volumeIndicator.indicatorParms = volumeParms;
                List<string> volumeNames = new List<string>();
                volumeNames.Add("M1");
                volumeNames.Add("M2");
                volumeNames.Add("CP");
                volumeIndicator.parmsName = volumeNames;
                volumeIndicator.prompt = "VOLUME线　\n画法：若今日收市价高过昨日收市价，成交量画红色空心；\n否则画绿色实心。\nMA1、MA2、MA3分别为成交量的M1日、M2日、M3日均线\n参数：M1、M2、M3一般取5日、10日、20日";
                List<int> volumeMin = new List<int>();
                volumeMin.Add(1);
                volumeMin.Add(1);
                volumeIndicator.minValue = volumeMin;
                List<int> volumeMax = new List<int>();
                volumeMax.Add(1000);
                volumeMax.Add(1000);
                volumeIndicator.maxValue = volumeMax;
                volumeIndicator.subordinateLayer = volumeLayer.layerNma;
                List<KnIndicatorConfig> volumeIndicators = new List<KnIndicatorConfig>();
                volumeIndicators.Add(volumeIndicator);
                volumeLayer.indicatorList = volumeIndicators;
                layerConfigs.Add(volumeLayer);
                KnLayerConfig macdLayer = new KnLayerConfig();
                macdLayer.layerNma = this.layerMap[2];
                macdLayer.layerHeightRatio = 20.0;
                KnIndicatorConfig macdIndicator = new KnIndicatorConfig();
                macdIndicator.indicatorType = IndicatorEnum.KnIndicatorMACD;
                List<int> macdParms = new List<int>();
                macdParms.Add(12);
                macdParms.Add(26);
                macdParms.Add(9);
                macdParms.Add(1);
                macdIndicator.indicatorParms = macdParms;
                List<string> macdNames = new List<string>();
                macdNames.Add("SHORT");
                macdNames.Add("LONG");
                macdNames.Add("M");
                macdNames.Add("CP");
                macdIndicator.parmsName = macdNames;
                macdIndicator.prompt = "MACD线　DIFF线与DEA线的差，彩色柱状线\n参数：SHORT(短期)、LONG(长期)、M 天数，一般为12、26、9\n用法：\n1.DIFF、DEA均为正，DIFF向上突破DEA，买入信号。\n2.DIFF、DEA均为负，DIFF向下跌破DEA，卖出信号。\n3.DEA线与K线发生背离，行情反转信号。\n4.分析MACD柱状线，由红变绿(正变负)，卖出信号；由绿变红，买入信号。";
                List<int> macdMin = new List<int>();
                macdMin.Add(1);
                macdMin.Add(1);
                macdMin.Add(1);
                macdIndicator.minValue = macdMin;
                List<int> macdMax = new List<int>();
                macdMax.Add(40);
                macdMax.Add(100);
                macdMax.Add(60);
                macdIndicator.maxValue = macdMax;
                macdIndicator.subordinateLayer = macdLayer.layerNma;
                List<KnIndicatorConfig> macdIndicators = new List<KnIndicatorConfig>();
                macdIndicators.Add(macdIndicator);
                macdLayer.indicatorList = macdIndicators;
                layerConfigs.Add(macdLayer);
                KnCandlesTickConfig config = new KnCandlesTickConfig();
                config.layerList = layerConfigs;
                // The config is stored with the guid that was asked for.
                config.Guid = guid;
                this.candlickTickConfig = config;
                // The shared object is always set by this point, because the block at the top of
                // this overload ensures it.
                KnInitialization.KNCandlestickConfigObject.Configs.Add(this.candlickTickConfig);
                // Writes every chart in the shared object, not only the new default.
                this.SaveIndicatorInfo();
            }
        }

        /// <summary>
        /// Removes the pane whose layer type equals the given layer's type, so the argument does
        /// not have to be the stored object itself.
        /// </summary>
        public void RemoveLayerMap(DorriVik.KnCandlestick.KnLayerConfig layerMap)
        {
            DorriVik.KnCandlestick.KnLayerConfig target = null;
            foreach (DorriVik.KnCandlestick.KnLayerConfig layer in this.candlickTickConfig.layerList)
            {
                // The loop does not break, so when two panes have the same type, the last one is
                // removed.
                if (layer.layerNma == layerMap.layerNma)
                {
                    target = layer;
                }
            }
            // With no match, target is null, Remove returns false and nothing changes. The ratios
            // of the remaining panes are not adjusted.
            this.candlickTickConfig.layerList.Remove(target);
        }

        /// <summary>
        /// Writes every chart's config in the shared object to the one file. It throws
        /// InvalidOperationException until InitIndicatorInfo has set that object.
        /// </summary>
        public void SaveIndicatorInfo()
        {
            if (KnInitialization.KNCandlestickConfigObject == null)
            {
                throw new InvalidOperationException("必须初始化KNCandlestickConfigObject");
            }
            // Writes to the same Resources.IndicatorFile path that both InitIndicatorInfo
            // overloads read from.
            DorriVik.KnDealBinaryFile.SaveBinaryFile<DorriVik.KnCandlestick.KNCandlestickConfigObject>(KnInitialization.KNCandlestickConfigObject, KNCandlestickMap.Properties.Resources.IndicatorFile);
        }

        /// <summary>
        /// Sets one pane's ratio as given, with no range check and no change to the others, so the
        /// total can move away from 100. For example, 60/20/20 with the main pane set to 70 gives
        /// 70/20/20, a total of 110. When no pane has this type, FirstOrDefault gives null and the
        /// assignment throws NullReferenceException.
        /// </summary>
        public void SetLayerRatio(DorriVik.KnCandlestick.LayerMapType layer, double ratio)
        {
            (from e in this.candlickTickConfig.layerList
             where e.layerNma == layer
             select e).FirstOrDefault<DorriVik.KnCandlestick.KnLayerConfig>().layerHeightRatio = ratio;
        }
    }
}
