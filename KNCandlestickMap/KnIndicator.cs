using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using System.Drawing;

namespace KNCandlestickMap
{
    /// <summary>
    /// 指标基类
    /// </summary>
    public class KnIndicator
    {
        #region 变量
        /// <summary>
        /// X轴句柄
        /// </summary>
        protected IntPtr xAxisHandle;
        /// <summary>
        /// Y轴句柄
        /// </summary>
        protected IntPtr yAxisHandle;
        /// <summary>
        /// 指标工厂句柄
        /// </summary>
        protected IntPtr factoryHandle;
        /// <summary>
        /// 指标对象句柄
        /// </summary>
        protected IntPtr candlestickHandle;
        /// <summary>
        /// 指标参数
        /// </summary>
        protected object[] iParams;
        /// <summary>
        /// 指标用到的颜色列
        /// </summary>
        protected List<Color> iColors = new List<Color>();
        /// <summary>
        /// 获取文本管理句柄                                               
        /// </summary>
        protected KnTextManagement textManagement = null;
        /// <summary>
        /// 指定线条划线方式
        /// </summary>
        protected KnLineStyle lineStyle = new KnLineStyle();
        /// <summary>
        /// 指标对象的管理対象的控件对象
        /// </summary>
        protected KnIndicatorManager governing = null;
        /// <summary>
        /// K线周期
        /// </summary>
        protected int period = 1;
        /// <summary>
        /// K线周期单位
        /// </summary>
        protected KNPeriodUnit unit = KNPeriodUnit.KN_PERIOD_SECOND;
        /// <summary>
        /// 渲染区域
        /// </summary>
        protected Rectangle totalRange = new Rectangle();
        /// <summary>
        /// 最小变动价位
        /// </summary>
        protected string minPriceChange;

        #endregion


        #region 构造函数
        /// <summary>
        /// Subclasses override the virtual members. The base versions do nothing and return zero
        /// points, 0 or null.
        /// </summary>
        public KnIndicator()
        {
        }

        /// <summary>
        /// Keeps the manager and text management references given by the caller, without copying
        /// them.
        /// </summary>
        public KnIndicator(KnIndicatorManager governing,KnTextManagement textManagement)
        {
            this.governing = governing;
            this.textManagement = textManagement;
        }
        #endregion


        /// <summary>
        /// 设置周期和周期单位
        /// </summary>
        public void SetPeriodUnit(int period, KNPeriodUnit unit)
        {
            this.period = period;
            this.unit = unit;

        }

        /// <summary>
        /// Stores the drawing area for subclasses; the base class never reads it.
        /// </summary>
        public void SetTotalRange(Rectangle rectangle)
        {
            this.totalRange = rectangle;
        }

        #region 对象方法
        /// <summary>
        /// 初始化指标工厂类
        /// </summary>
        /// <param name="factoryHandle">指标工厂句柄</param>
        /// <param name="xAxisHandle">X轴句柄</param>
        /// <param name="yAxisHandle">Y轴句柄</param>
        /// <param name="candlestickHandle">K线句柄</param>
        public virtual void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {

        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        /// <param name="iParams">指标参数列表</param>
        public virtual void SetIndicatorParam(params object[] iParams)
        {

        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="colorStyle">线条颜色列表</param>
        /// <param name="colorIndex">线条颜色列表的索引值从第几个颜色开始使用</param>
        /// <param name="needColorCount">指标用到的颜色数量</param>
        public virtual void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {

        }

        /// <summary>
        /// 执行画指标
        /// </summary>
        /// <param name="graphics">绘图句柄</param>
        /// <param name="style">样式</param>
        /// <param name="rectangle">k线指标区域</param>
        public virtual void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {

        }

        /// <summary>
        /// 画拥有多个文本显示的图片
        /// </summary>
        /// <param name="graphics">绘图句柄</param>
        /// <param name="chartBitmap">画图片的Bitmap</param>
        /// <param name="style">绘图样式</param>
        public virtual void DrawImage(Graphics graphics, Bitmap chartBitmap, KnCandlestickStyle style)
        {

        }

        /// <summary>
        /// 更新文本信息，但不重画内容
        /// </summary>
        public virtual void UpdateTextData()
        {

        }

        /// <summary>
        /// 柱体宽度的调整，放大缩小图形时回调
        /// </summary>
        /// <param name="handle">指标对象句柄</param>
        /// <param name="value">柱体宽度</param>
        public virtual void SetMinBarSize(IntPtr handle,int value)
        {

        }

        /// <summary>
        /// Base version does nothing; subclasses report data under the given point.
        /// </summary>
        public virtual void GetPointDataInfo(Point p)
        {
            return;
        }

        /// <summary>
        /// Base version returns the origin, so callers cannot tell it from a real point at (0,0).
        /// </summary>
        public virtual Point GetLastCandlestickPoint(Rectangle rectangle)
        {
            return new Point(0,0);
        }

        /// <summary>
        /// Base version returns null; callers must handle null when no subclass overrides this.
        /// </summary>
        public virtual object GetCandlestickData(int pointX)
        {
            return null;
        }

        /// <summary>
        /// The meaning of flag is left to subclasses; the base version ignores all arguments.
        /// </summary>
        public virtual Point GetPoint(Point point,Rectangle rect, int barsize, int flag)
        {
            return new Point(0, 0);
        }

        /// <summary>
        /// 取点值 
        /// </summary>
        /// <param name="point">当前坐标点</param>
        public virtual Point GetPointData(Point point, Rectangle rect, int barsize)
        {
            return new Point(0, 0);
        }

        /// <summary>
        /// Base version returns 0 as the X value for any point.
        /// </summary>
        public virtual long GetXaxisValue(Point point)
        {
            return 0;
        }

        /// <summary>
        /// 取小数位数
        /// </summary>
        /// <param name="minPriceChange">最小变动价格的小数位数</param>
        public void SetPriceTick(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }

        /// <summary>
        /// 获取当前坐标下的数据索引号
        /// </summary>
        /// <param name="point">当前坐标点</param>
        /// <returns>数据索引号</returns>
        public virtual int GetDataIndex(Point point)
        {

            // Base version always returns index 0, which is also a valid data index.
            return 0;
        }

        /// <summary>
        /// 释放指标组件
        /// </summary>
        public virtual int Destroy()
        {
            // Base version returns 0 and releases nothing.
            return 0;
        }

        /// <summary>
        /// Base version returns null; subclasses return the first bar inside rect.
        /// </summary>
        public virtual object GetFirstCandlestickData(Rectangle rect)
        {
            return null;
        }
        /// <summary>
        /// 获取区域内最后一根K线数据
        /// </summary>
        /// <param name="rect">K线区域</param>
        /// <returns>K线数据对象</returns>
        public virtual object GetLastCandlestickData(Rectangle rect)
        {
            return null;
        }

        /// <summary>
        /// 根据更新时间获取K线数据
        /// </summary>
        /// <param name="updateTime">更新时间</param>
        /// <param name="index">在k线数据中的索引号</param>
        public virtual object KNIndicatorGetCandlestickIndexByUpdateTime(long updateTime,ref int index)
        {
            // Base version returns null and leaves index unchanged.
            return null;
        }

        public virtual object GetCandlestickDataByIndex(int dataIndex)
        {
            // Base version returns null for any index.
            return null;
        }

        #endregion
    }
}
