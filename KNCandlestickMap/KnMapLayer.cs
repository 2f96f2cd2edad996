/*
 * One charting layer: a rectangular drawing area that owns at most one indicator per
 * IndicatorEnum, drawn against native x/y axis handles through KnIChart. The owner must call
 * CreatAxisHandle before any indicator is created and SetRelativeRectangle to give the layer its
 * bounds. Mouse, keyboard and button handlers remove and create indicators, then mirror each
 * change into the shared KnInitialization (DelIndicator, AddIndicator, SaveIndicatorInfo) and
 * raise EventLayerClick. Point and price queries go to the KnIndicatorCandlestick entry or convert
 * pixels through the y axis, and ExecuteDraw paints the text row first and then each indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio.ChartApi;
using System.Drawing;

namespace KNCandlestickMap
{
    /// <summary>
    /// 代表一层,是指用于画图的一个绘图区域,其中包括了多个指标
    /// </summary>
    public class KnMapLayer
    {
        /// <summary>
        /// Set only by SetLayerSelect, which LayerMapClick calls with whether the click fell inside
        /// rectangle.
        /// </summary>
        private bool isSelect = false;                                              //这层是否被选中
        public LayerMapType layerType;                                              //层类型
        /// <summary>
        /// Only stored and returned here, with no range check; the owner of the layers interprets
        /// it.
        /// </summary>
        private double layerHeightRatio;                                            //层高度比列

        /// <summary>
        /// Keyed by type, so a layer holds at most one indicator of each kind; CreateIndicator
        /// returns early on a duplicate, and the switch methods treat the first enumerated entry as
        /// the layer's current indicator.
        /// </summary>
        private Dictionary<IndicatorEnum, KnIndicator> indicatorList =              //指标列表
            new Dictionary<IndicatorEnum, KnIndicator>();

        /// <summary>
        /// Set by CreatAxisHandle and zeroed by DestroyLayerMap; CreateIndicator passes these
        /// handles to every indicator it builds.
        /// </summary>
        private IntPtr factoryHandle;
        private IntPtr xAxisHandle;
        private IntPtr yAxisHandle;
        /// <summary>
        /// Absolute bounds of the whole layer; X is subtracted from incoming points to make them
        /// layer-relative, and Y plus Height is the bottom edge used for pixel and price
        /// conversion.
        /// </summary>
        private Rectangle rectangle;                                                    //一个完整的图层大小
        /// <summary>
        /// Thin strip along the layer's bottom edge, returned by GetLayerFrameRect; the
        /// height-change methods make it 2 pixels tall, SetRelativeRectangle makes it 4.
        /// </summary>
        private Rectangle frameRect;

        private KnInitialization initialization = null;
        private KnTextManagement textManagement = null;
        private KnManagement management = new KnManagement();

        /// <summary>
        /// Raised once per indicator after SwitchIndicator, and once with the first key when
        /// LayerMapClick hits this layer.
        /// </summary>
        public delegate void LayerClick(IndicatorEnum indicatorType, LayerMapType layerType);
        public event LayerClick EventLayerClick;

        /// <summary>
        /// Raised only by KeyBoardSwitch, with false, when a main-layer indicator is toggled off.
        /// </summary>
        public delegate void SetiBtnSelected(IndicatorEnum indicatorType, bool selected);
        public event SetiBtnSelected OnSetiBtnSelected;

        /// <summary>
        /// Applied through SetPriceTick only when an indicator is created; changing it later leaves
        /// existing indicators unchanged.
        /// </summary>
        private string minPriceChange = string.Empty;
        /// <summary>
        /// Width trimmed from the right of the data area, both in GetRelativeRectangle and in the
        /// x-axis length.
        /// </summary>
        private int reserveWidth = 0;                          //数据区域保留尺寸

        public KnMapLayer(KnInitialization initialization)
        {
            this.initialization = initialization;
            textManagement = new KnTextManagement();
        }

        /// <summary>
        /// Any value other than the two AxisType values yields IntPtr.Zero.
        /// </summary>
        public IntPtr GetAxisHandle(int axisType)
        {
            if (axisType == (int)AxisType.XAxisType)
            {
                return xAxisHandle;
            }
            else if(axisType == (int)AxisType.YAxisType)
            {
                return yAxisHandle;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// 获取K线窗口中存在的所以指标
        /// </summary>
        /// <returns></returns>
        public List<IndicatorEnum> GetUseIndicator()
        {
            return indicatorList.Keys.ToList();
        }

        /// <summary>
        /// 获取K线窗口中存在的一个指标
        /// </summary>
        /// <returns></returns>
        public bool GetUseIndicator(ref IndicatorEnum iType)
        {
            if (indicatorList.Count == 0)
                return false;

            iType = indicatorList.Keys.ElementAt(0);
            return true;
        }

        public void SetHeightRatio(double heightRatio)
        {
            layerHeightRatio = heightRatio;
        }

        public void SetMinPriceChange(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }

        public double GetLayerRatio()
        {
            return layerHeightRatio;
        }

        /// <summary>
        /// 设置K线周期
        /// </summary>
        public void SetPeriodUnit(int period, KNPeriodUnit unit)
        {
            foreach (KnIndicator tempIndicator in indicatorList.Values)
            {
                tempIndicator.SetPeriodUnit(period,unit);
            }
        }

        /// <summary>
        /// 设置层被选中,用于辅助层
        /// </summary>
        public void SetLayerSelect(bool isSeleted)
        {
            isSelect = isSeleted;
        }

        /// <summary>
        /// 鼠标滚动切换指标
        /// </summary>
        /// <param name="direction"></param>
        public void MouseSwitchIndicator(int direction)
        {
            List<KnIndicatorConfig> defaultConfig = initialization.defautAssisIndicator;
            KnIndicatorConfig tempIndicator = new KnIndicatorConfig();
            // Only the first enumerated indicator is looked up; the break ends the loop after one
            // pass.
            foreach (KeyValuePair<IndicatorEnum, KnIndicator> item in indicatorList)
            {
                // FirstOrDefault gives null when the layer's indicator is not in the default list,
                // so index becomes -1 and the removal step below is skipped.
                tempIndicator = defaultConfig.Where(e => e.indicatorType == item.Key).FirstOrDefault();
                break;
            }
            int index = defaultConfig.LastIndexOf(tempIndicator);

            // The old indicator is removed from both the layer and initialization before the new
            // one is added, so the layer keeps a single assist indicator.
            if (tempIndicator != null && indicatorList.ContainsKey(tempIndicator.indicatorType))
            {
                DestoryIndicator(tempIndicator.indicatorType);
                //从隔离层的配置
                initialization.DelIndicator(layerType, tempIndicator.indicatorType);
            }
            int getIndex = 0;
            if (direction < 0)
            {
                if (index == defaultConfig.Count - 1)
                {
                    getIndex = 0;
                }
                else
                {
                    getIndex = index + 1;
                }
            }
            else
            {
                if (index <= 0)
                {
                    getIndex = defaultConfig.Count - 1;
                }
                else
                {
                    getIndex = index - 1;
                }
            }

            SwitchIndicator(defaultConfig[getIndex],defaultConfig);
        }

        /// <summary>
        /// 键盘切换的操作
        /// </summary>
        /// <param name="indicatorName"></param>
        /// <param name="isMainlayer"></param>
        public  void KeyBoardSwitch(string indicatorName,bool isMainlayer)
        {
            List<KnIndicatorConfig> defaultLayerConfig;
            KnIndicatorConfig tempIndicator = new KnIndicatorConfig();
            if (isMainlayer)
            {
                defaultLayerConfig = initialization.defaultMainLayerIndicator;
            }
            else
            {
                defaultLayerConfig = initialization.defautAssisIndicator;
            }

            KnIndicatorConfig lastConfig = new KnIndicatorConfig();
            if (isMainlayer) //主图就直接换，辅助层要轮转
            {
                lastConfig = defaultLayerConfig.Where(e => e.indicatorType.ToString() == indicatorName).FirstOrDefault();
                if (indicatorList.Keys.Contains(lastConfig.indicatorType))
                {
                    DestoryIndicator(lastConfig.indicatorType);
                    initialization.DelIndicator(layerType, lastConfig.indicatorType);
                    initialization.SaveIndicatorInfo();
                    //恢复KDJ BOLL MACD按钮
                    if (OnSetiBtnSelected!=null)
                        OnSetiBtnSelected(lastConfig.indicatorType, false);
                    return;
                }
            }
            else
            {
                // Only the first enumerated indicator is examined, as in MouseSwitchIndicator.
                foreach (KeyValuePair<IndicatorEnum, KnIndicator> item in indicatorList)
                {
                    lastConfig = defaultLayerConfig.Where(e => e.indicatorType == item.Key).FirstOrDefault();
                    break;
                }

                // No save here; SwitchIndicator below saves after adding the replacement.
                if (lastConfig != null && indicatorList.ContainsKey(lastConfig.indicatorType))
                {
                    DestoryIndicator(lastConfig.indicatorType);
                    initialization.DelIndicator(layerType, lastConfig.indicatorType);
                }
            }

            tempIndicator = defaultLayerConfig.Where(e => e.indicatorType.ToString() == indicatorName).FirstOrDefault();
            SwitchIndicator(tempIndicator, defaultLayerConfig);

        }

        /// <summary>
        /// 切换指标
        /// </summary>
        /// <param name="indicator"></param>
        /// <param name="tempIndicator"></param>
        public void SwitchIndicator(KnIndicatorConfig indicator, List<KnIndicatorConfig> tempIndicator)
        {
            CreateIndicator(indicator);

            initialization.AddIndicator(layerType, indicator.indicatorType, tempIndicator);
            initialization.SaveIndicatorInfo();

            //重画
            if (EventLayerClick != null)
            {
                foreach (KeyValuePair<IndicatorEnum, KnIndicator> indicator1 in indicatorList)
                {
                    EventLayerClick(indicator1.Key, layerType);
                }
            }
        }

        /// <summary>
        /// 获取这层是否被选中
        /// </summary>
        /// <returns></returns>
        public bool GetLayerSelect()
        {
            return isSelect;
        }

        /// <summary>
        /// 根据点获取范围内的K线数据
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public object GetCandlestickData(Point point)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetCandlestickData(point.X - rectangle.X);
        }


        /// <summary>
        /// 根据时间获取与之相对应的K线和index的索引
        /// </summary>
        /// <param name="updateTime"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public Object GetCandlestickDataIndexByUpdateTime(Int64 updateTime,ref int index)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].KNIndicatorGetCandlestickIndexByUpdateTime(updateTime,ref index);
        }

        public object GetCandlestickDataByIndex(int dataIndex)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetCandlestickDataByIndex(dataIndex);
        }

        public Point GetMousePoint(Point point, int barsize, int flag)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetPoint(point, rectangle, barsize, flag);
        }

        /// <summary>
        /// Uses the data area from GetRelativeRectangle, not the whole layer.
        /// </summary>
        public Point GetLastCandlestickPoint()
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetLastCandlestickPoint(GetRelativeRectangle(RectangleFlag.Relative));
        }

        /// <summary>
        /// 获取鼠标所在点数据坐标值
        /// </summary>
        /// <param name="point"></param>
        /// <param name="barsize"></param>
        /// <returns></returns>
        public Point GetMousePointData(Point point, int barsize)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetPointData(point, rectangle, barsize);
        }

        /// <summary>
        /// y轴像素点转换Y值
        /// </summary>
        /// <param name="pointY"></param>
        /// <returns></returns>
        public double CoordinateAxisGetValueByPx(int pointY)
        {
            IntPtr ptr = KnIChart.KNCoordinateAxisGetCoordinate(yAxisHandle, 0);
            if (ptr == IntPtr.Zero)
                return 0;

            KNCoordinateField field = (KNCoordinateField)Marshal.PtrToStructure(ptr, typeof(KNCoordinateField));
            double scale = KnIChart.KNCoordinateAxisGetScale(yAxisHandle);
            return field.value + (rectangle.Height + rectangle.Y - pointY - field.position) * scale;
        }

        /// <summary>
        /// 纵坐标像素值
        /// </summary>
        /// <param name="price"></param>
        /// <returns></returns>
        public int GetPriceAxisPixelByValue(double price)
        {
            int pixelY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle, price);
            pixelY = rectangle.Y + rectangle.Height - pixelY;
            return pixelY;
        }

        /// <summary>
        /// 根据点获取时间轴上的值
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public long GetXaxisValue(Point point)
        {
            if (indicatorList.Keys.Contains(IndicatorEnum.KnIndicatorCandlestick))
            {
                return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetXaxisValue(new Point(point.X - rectangle.X, point.Y));
            }
            //如果没有k线无法计算x坐标指
            return 0;
        }

        /// <summary>
        /// 获取第一根K线
        /// </summary>
        /// <returns></returns>
        public object GetFirstCandlestick()
        {
            if (indicatorList.Keys.Contains(IndicatorEnum.KnIndicatorCandlestick))
            {
                return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetFirstCandlestickData(rectangle);
            }
            return null;
        }

        /// <summary>
        /// 获取最后一根K线
        /// </summary>
        /// <returns></returns>
        public object GetLastCandlestick()
        {
            if (indicatorList.Keys.Contains(IndicatorEnum.KnIndicatorCandlestick))
            {
                return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetLastCandlestickData(rectangle);
            }
            return null;
        }

        
        /// <summary>
        /// Must run before CreateIndicator and any axis call, which all use these handles.
        /// </summary>
        public void CreatAxisHandle(IntPtr factoryHandle, IntPtr xAxis, IntPtr yAxis)
        {
            this.factoryHandle = factoryHandle;
            xAxisHandle = xAxis;
            yAxisHandle = yAxis;
        }

        /// <summary>
        /// 创建一个指标
        /// </summary>
        /// <param name="tempIndicator"></param>
        public void CreateIndicator(KnIndicatorConfig tempIndicator)
        {
            if (indicatorList.Keys.Contains(tempIndicator.indicatorType))
            {
                //这层已经创建了此指标
                return ;
            }

            //创建指标
            IntPtr tempCandlestick = KnIChart.KNIndicatorGetCandlestick(factoryHandle);          
            KnIndicator indicator = management.CreateIndicator(textManagement,factoryHandle,xAxisHandle, yAxisHandle, tempCandlestick,
                tempIndicator.indicatorType,tempIndicator.indicatorParms);
            indicator.SetPriceTick(minPriceChange);
            indicatorList.Add(tempIndicator.indicatorType, indicator);
            indicator.UpdateTextData();
            UpdateTextPoint();
        }

        /// <summary>
        /// 销毁指标
        /// </summary>
        /// <param name="indicatorType"></param>
        private void DestoryIndicator(IndicatorEnum indicatorType)
        {
            management.DestroyIndicator(indicatorList[indicatorType]);
            indicatorList.Remove(indicatorType);
            //重新分配颜色
            foreach (KeyValuePair<IndicatorEnum, KnIndicator> item in indicatorList)
            {
                management.DistributionColor(item.Value, item.Key);
            }            
        }

        /// <summary>
        /// Passes the point unchanged, unlike GetCandlestickData, which subtracts rectangle.X
        /// first.
        /// </summary>
        public int GetDataIndex(Point point)
        {
            return indicatorList[IndicatorEnum.KnIndicatorCandlestick].GetDataIndex(point);
        }

        /// <summary>
        /// 刷新文字点
        /// </summary>
        public void UpdateTextPoint()
        {
            textManagement.SetPoint(new Point(rectangle.X, rectangle.Y));
        }

        public void UpdateTextData()
        {
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.UpdateTextData();
            }
            UpdateTextPoint();
        }

        /// <summary>
        /// 按钮选项
        /// </summary>
        /// <param name="indicatorType"></param>
        /// <param name="defaultConfig"></param>
        /// <param name="isSelected"></param>
        public void IndicatorButtonClick(IndicatorEnum indicatorType, List<KnIndicatorConfig> defaultConfig, bool isSelected)
        {
            IntPtr tempCandlestick = KnIChart.KNIndicatorGetCandlestick(factoryHandle);
            List<KnIndicatorConfig> indicatorConfig = defaultConfig;
            if (layerType != default(LayerMapType))
            {
                //全部清空指标,根据点击的按钮来创建对应的指标
                foreach (KeyValuePair<IndicatorEnum, KnIndicator> indicator in indicatorList)
                {
                    management.DestroyIndicator(indicator.Value);
                    initialization.DelIndicator(layerType,indicator.Key);
                    UpdateTextPoint();
                }
                // Cleared after the loop because removing entries while enumerating the dictionary
                // would throw.
                indicatorList.Clear();
            }
            else
            {
                //指标已经被选中
                if (isSelected == false)
                {
                    if (indicatorList.Keys.Contains(indicatorType))
                    {
                        DestoryIndicator(indicatorType);
                        //从隔离层的配置
                        initialization.DelIndicator(layerType, indicatorType);
                        UpdateTextPoint();
                        initialization.SaveIndicatorInfo();

                        return;
                    }
                }
            }

            
            foreach (KnIndicatorConfig indicator in indicatorConfig)
            {
                if (indicator.indicatorType == indicatorType)
                {
                    CreateIndicator(indicator);
                    initialization.AddIndicator(layerType, indicatorType, defaultConfig);
                    break;
                }
            }
            initialization.SaveIndicatorInfo();
        }

        /// <summary>
        /// Selection follows the hit test, so a click outside deselects the layer; on an empty
        /// layer the event carries default(IndicatorEnum).
        /// </summary>
        public void LayerMapClick(Point point)
        {
            //判断是否点击了这层
            bool isClick = rectangle.Contains(point);
            SetLayerSelect(isClick);
            if (isClick)
            {
                if (EventLayerClick != null)
                {
                    EventLayerClick(indicatorList.Keys.FirstOrDefault(), layerType);
                }
            }
        }

        /// <summary>
        /// 鼠标在K线上移动;传入的点坐标已经经过相对处理坐标
        /// </summary>
        /// <param name="point"></param>
        public void MouseMove(Point point)
        {
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.GetPointDataInfo(new Point(point.X - rectangle.X,point.Y));
                UpdateTextPoint();
            }
        }

        /// <summary>
        /// 销毁这层指标
        /// </summary>
        public void DestroyLayerMap()
        {
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                management.DestroyIndicator(indicator);
            }
            indicatorList.Clear();
            textManagement.DestroyAllText();
            initialization = null;  
      
            factoryHandle = IntPtr.Zero;
            xAxisHandle = IntPtr.Zero;
            yAxisHandle = IntPtr.Zero;
        }

        

        /// <summary>
        /// 层高度调整刷新
        /// </summary>
        /// <param name="height"></param>
        public void UpdateLayerMapHeight(int height)
        {
            rectangle.Height = rectangle.Height + height;
            KnIChart.KNCoordinateAxisSetLength(yAxisHandle, rectangle.Height - textManagement.textHeight);
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.SetMinBarSize(yAxisHandle, GetRelativeRectangle(RectangleFlag.Relative).Height);
            }
            frameRect = new Rectangle(rectangle.X, rectangle.Y + rectangle.Height - 1, rectangle.Width, 2);
            //加载指标的名称和数值
            UpdateTextPoint();
        }

        /// <summary>
        /// 最上面一层 resize的时候调整上边距位置
        /// </summary>
        /// <param name="distance"></param>
        public void UpdateLayerMapYpoint(int distance)
        {
            rectangle.Y = rectangle.Y + distance;
            rectangle.Height = rectangle.Height - distance;
            KnIChart.KNCoordinateAxisSetLength(yAxisHandle, rectangle.Height - textManagement.textHeight);
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.SetMinBarSize(yAxisHandle, GetRelativeRectangle(RectangleFlag.Relative).Height);
            }
            frameRect = new Rectangle(rectangle.X, rectangle.Y + rectangle.Height - 1, rectangle.Width, 2);
            //加载指标的名称和数值
            UpdateTextPoint();
        }

        /// <summary>
        /// 设置指标的总体内容范围
        /// </summary>
        /// <param name="rect"></param>
        public void SetTotalRange(Rectangle rect)
        {
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.SetTotalRange(rect);
            }
        }

        /// <summary>
        /// Axis lengths change only when width or height changes; the x axis excludes
        /// dataReserveWidth. Example: width 800, reserve 60 gives an x-axis length of 740.
        /// reserveWidth is stored even when the width is unchanged, but the x-axis length is not
        /// updated then.
        /// </summary>
        public void SetRelativeRectangle(Rectangle tempRect, int textHeight, int dataReserveWidth)
        {
            rectangle.X = tempRect.X;
            rectangle.Y = tempRect.Y;
            reserveWidth = dataReserveWidth;
            if (rectangle.Width != tempRect.Width)
            {
                rectangle.Width = tempRect.Width;
                KnIChart.KNCoordinateAxisSetLength(xAxisHandle, rectangle.Width - dataReserveWidth);
            }
            if (rectangle.Height != tempRect.Height)
            {
                rectangle.Height = tempRect.Height;
                KnIChart.KNCoordinateAxisSetLength(yAxisHandle, rectangle.Height - textHeight);
            }
            foreach (KnIndicator indicator in indicatorList.Values)
            {
                indicator.SetMinBarSize(yAxisHandle, GetRelativeRectangle(RectangleFlag.Relative).Height);
            }

            frameRect = new Rectangle(tempRect.X, tempRect.Y + tempRect.Height - 1, tempRect.Width, 4);
            //加载指标的名称和数值
            UpdateTextPoint();
        }

        /// <summary>
        /// 获取当前这层所在区域的矩形
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public Rectangle GetRelativeRectangle(int flag)
        {
            if (flag == RectangleFlag.Normal)
            {
                return rectangle;
            }
            else
            {
                return new Rectangle(rectangle.X, rectangle.Y + 20, rectangle.Width - reserveWidth, rectangle.Height - 20);
            }
        }

        public Rectangle GetLayerFrameRect()
        {
            return frameRect;
        }

        /// <summary>
        /// If the last coordinate on the x axis sits one index before the candlestick's last index,
        /// the axis scrolls by one bar. Example: coordinate index 98 and lastIndex 99 shift by
        /// -barSize. The factoryHandle parameter is used here instead of the field.
        /// </summary>
        public void SetHorizontalScroll(IntPtr factoryHandle, int pixel)
        {
            int coordinateSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            KNCoordinateField ldCoordinateField = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, coordinateSize - 1), typeof(KNCoordinateField));
            IntPtr candlestick = KnIChart.KNIndicatorGetCandlestick(factoryHandle);
            int lastIndex = KnIChart.KNIndicatorGetLastIndex(candlestick);
            if (ldCoordinateField.index + 1 == lastIndex)
            {
                int barSize = KnIChart.KNCoordinateAxisGetBarSize(xAxisHandle);
                KnIChart.KNCoordinateAxisScroll(xAxisHandle, -barSize);
            }
        }
        
        /// <summary>
        /// Text is drawn first, then each indicator into a rectangle with the data area's position
        /// and height minus 1 but the full layer width. When that height is 6 or less, for example
        /// a 25-pixel layer giving 4, no indicator is drawn.
        /// </summary>
        public void ExecuteDraw(Graphics graphics, KnCandlestickStyle style)
        {
            //top
            textManagement.Draw(graphics);

            foreach (KnIndicator indicator in indicatorList.Values)
            {
                Rectangle rect = new Rectangle(GetRelativeRectangle(RectangleFlag.Relative).X, GetRelativeRectangle(RectangleFlag.Relative).Y, 
                    GetRelativeRectangle(RectangleFlag.Normal).Width, GetRelativeRectangle(RectangleFlag.Relative).Height - 1);
                if (rect.Height <= 6)
                {
                    continue;
                }
                //draw indicator
                indicator.ExecuteDraw(graphics, style,rect);
            }
        }
    }
}
