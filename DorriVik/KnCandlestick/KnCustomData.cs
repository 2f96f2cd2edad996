/*
 * Describes one anchor point of a drawing tool. Only the time, the price and the adjust-by-form
 * flag are persisted. The K-line lookup state, the selection and the virtual point are
 * NonSerialized. After binary deserialization they hold type defaults (false, 0, an empty Point),
 * not their initializers.
 */
using System;
using System.Drawing;

namespace DorriVik.KnCandlestick
{
    /// <summary>
    /// 绘图工具数据
    /// </summary>
    [Serializable]
    public class KnCustomData
    {

        #region 方法
        /// <summary>
        /// 清除选中后的状态
        /// </summary>
        public void ResultStatus()
        {
            // Clears only the K-line lookup state. The selection, the virtual point, and the
            // stored time and price are left as they are.
            candlestickIsReady = false;
            candlestickIndex = 0;
        }

        public KnCustomData Copy()
        {
            // All seven fields are assigned, including the non-persisted ones, so a copy keeps the
            // current selection and lookup state.
            KnCustomData cdNew = new KnCustomData();

            cdNew.xTime = this.xTime;
            cdNew.candlestickIndex = this.candlestickIndex;
            cdNew.candlestickIsReady = this.candlestickIsReady;
            cdNew.virtualPoint = this.virtualPoint;
            cdNew.yValue = this.yValue;
            cdNew.selected = this.selected;
            cdNew.allowReveiceAdjustByForm = this.allowReveiceAdjustByForm;

            return cdNew;
        }
        #endregion
        #region 字段
        /// <summary>
        /// 绘图时间
        /// </summary>
        public long xTime = 0;
        /// <summary>
        /// 是否获取到相关的K线数据
        /// </summary>
        [NonSerialized]
        public bool candlestickIsReady = false;
        /// <summary>
        /// 绘图对应的K线数据
        /// </summary>
        [NonSerialized]
        public int candlestickIndex = 0;
        /// <summary>
        /// 是否被选中
        /// </summary>
        [NonSerialized]
        public bool selected = false;
        /// <summary>
        /// 虚拟点
        /// </summary>
        [NonSerialized]
        public Point virtualPoint;
        /// <summary>
        /// 绘图价格
        /// </summary>
        public double yValue = 0;

        /// <summary>
        /// 是否允许接收表单化调整
        /// </summary>
        public bool allowReveiceAdjustByForm = true;
        #endregion
    }
}
