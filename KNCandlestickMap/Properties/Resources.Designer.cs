namespace KNCandlestickMap.Properties {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("KNCandlestickMap.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 收盘价 的本地化字符串。
        /// </summary>
        internal static string closePrice {
            get {
                return ResourceManager.GetString("closePrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义周期 的本地化字符串。
        /// </summary>
        internal static string CustomCycle {
            get {
                return ResourceManager.GetString("CustomCycle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自定义画线 的本地化字符串。
        /// </summary>
        internal static string CustomDraw {
            get {
                return ResourceManager.GetString("CustomDraw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 日 的本地化字符串。
        /// </summary>
        internal static string day {
            get {
                return ResourceManager.GetString("day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 default-down-png 的本地化字符串。
        /// </summary>
        internal static string DefaultDownPng {
            get {
                return ResourceManager.GetString("DefaultDownPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 9999-up-png 的本地化字符串。
        /// </summary>
        internal static string DefaultUpPng {
            get {
                return ResourceManager.GetString("DefaultUpPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 9999-down-down-png 的本地化字符串。
        /// </summary>
        internal static string DownClickPng {
            get {
                return ResourceManager.GetString("DownClickPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 9999-down-top-png 的本地化字符串。
        /// </summary>
        internal static string DownEnterPng {
            get {
                return ResourceManager.GetString("DownEnterPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最高 的本地化字符串。
        /// </summary>
        internal static string highest {
            get {
                return ResourceManager.GetString("highest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最高价： 的本地化字符串。
        /// </summary>
        internal static string highestPriceTitle {
            get {
                return ResourceManager.GetString("highestPriceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 小时 的本地化字符串。
        /// </summary>
        internal static string hour {
            get {
                return ResourceManager.GetString("hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 指标公式 的本地化字符串。
        /// </summary>
        internal static string IndicatorFile {
            get {
                return ResourceManager.GetString("IndicatorFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最新价： 的本地化字符串。
        /// </summary>
        internal static string lastPriceTitle {
            get {
                return ResourceManager.GetString("lastPriceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 LineToolAttributeColumns 的本地化字符串。
        /// </summary>
        internal static string LineToolAttributeColumnsFile {
            get {
                return ResourceManager.GetString("LineToolAttributeColumnsFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在读取数据 的本地化字符串。
        /// </summary>
        internal static string loadText {
            get {
                return ResourceManager.GetString("loadText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最低价： 的本地化字符串。
        /// </summary>
        internal static string lowestPriceTitle {
            get {
                return ResourceManager.GetString("lowestPriceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最小 的本地化字符串。
        /// </summary>
        internal static string minimum {
            get {
                return ResourceManager.GetString("minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分钟 的本地化字符串。
        /// </summary>
        internal static string minute {
            get {
                return ResourceManager.GetString("minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 月 的本地化字符串。
        /// </summary>
        internal static string month {
            get {
                return ResourceManager.GetString("month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开盘价 的本地化字符串。
        /// </summary>
        internal static string openPrice {
            get {
                return ResourceManager.GetString("openPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开盘价： 的本地化字符串。
        /// </summary>
        internal static string openPriceTitle {
            get {
                return ResourceManager.GetString("openPriceTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 范围 的本地化字符串。
        /// </summary>
        internal static string range {
            get {
                return ResourceManager.GetString("range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上涨 的本地化字符串。
        /// </summary>
        internal static string rising {
            get {
                return ResourceManager.GetString("rising", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 季度 的本地化字符串。
        /// </summary>
        internal static string season {
            get {
                return ResourceManager.GetString("season", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 时间： 的本地化字符串。
        /// </summary>
        internal static string timeText {
            get {
                return ResourceManager.GetString("timeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 9999-up-down-png 的本地化字符串。
        /// </summary>
        internal static string UpClickPng {
            get {
                return ResourceManager.GetString("UpClickPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 9999-up-top-png 的本地化字符串。
        /// </summary>
        internal static string UpEnterPng {
            get {
                return ResourceManager.GetString("UpEnterPng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 成交量 的本地化字符串。
        /// </summary>
        internal static string volume {
            get {
                return ResourceManager.GetString("volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 年 的本地化字符串。
        /// </summary>
        internal static string year {
            get {
                return ResourceManager.GetString("year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 昨收： 的本地化字符串。
        /// </summary>
        internal static string yesterdayPriceTitle {
            get {
                return ResourceManager.GetString("yesterdayPriceTitle", resourceCulture);
            }
        }
    }
}
