/*
 * Groups the sub-styles the candlestick chart uses (K-line, volume, MACD, time-sharing line,
 * background, title, crosshair, loading, buttons, selection, statistics, drawing tools, labels and
 * others) into one object whose public fields each start with a default instance. Copy produces a
 * separate style tree by calling each sub-style's own Copy, so how deep the copy goes depends on
 * those methods.
 */
namespace DorriVik.BravaTor
{
    /// <summary>
    /// K线全部样式
    /// </summary>
    public class KnCandlestickStyle
    {
        /// <summary>
        /// K线样式
        /// </summary>
        public KnKlineStyle CandlestickStyle = new KnKlineStyle();
        /// <summary>
        /// 量图样式
        /// </summary>
        public KnVolumeStyle VolumeStyle = new KnVolumeStyle();
        /// <summary>
        /// MCAD样式
        /// </summary>
        public KnMACDStyle MacdStyle = new KnMACDStyle();
        /// <summary>
        /// 分时图样式
        /// </summary>
        public KnLineStyle lineStyle = new KnLineStyle();
        /// <summary>
        /// 背景样式
        /// </summary>
        public KnBackgroundStyle BackgroundStyle = new KnBackgroundStyle();
        /// <summary>
        /// 大标题样式
        /// </summary>
        public KnTieleStyle TitleStyle = new KnTieleStyle();
        /// <summary>
        /// 十字线样式
        /// </summary>
        public KnCrossStyle CrossStyle = new KnCrossStyle();
        /// <summary>
        /// 等待数据时显示样式
        /// </summary>
        public KnLoadingStyle LoadingStyle = new KnLoadingStyle();
        /// <summary>
        /// 切换周期按钮样式
        /// </summary>
        public KnCandlestickButtonStyle ButtonStyle = new KnCandlestickButtonStyle();
        /// <summary>
        /// 选框样式
        /// </summary>
        public KnLayerSelectStyle SelectStyle = new KnLayerSelectStyle();
        /// <summary>
        /// 统计框样式
        /// </summary>
        public KnStaticsStyle StaticsStyle = new KnStaticsStyle();
        /// <summary>
        /// 自定义周期样式
        /// </summary>
        public KnCustomCycleStyle CustomCycleStyle = new KnCustomCycleStyle();
        /// <summary>
        /// 线段参数样式
        /// </summary>
        public KnSetParameterStyle SetParameterStyle = new KnSetParameterStyle();
        /// <summary>
        /// 右下角提示框样式
        /// </summary>
        public KnPromptBoxStyle PromptBoxStyle = new KnPromptBoxStyle();
        /// <summary>
        /// 区间统计样式
        /// </summary>
        public KnIntervalStatisticsStyle IntervalStatisticsStyle = new KnIntervalStatisticsStyle();
        /// <summary>
        /// 工具栏样式
        /// </summary>
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();
        /// <summary>
        ///  画线工具样式
        /// </summary>
        public KnDrawLineToolsStyle drawlineToolStyle = new KnDrawLineToolsStyle();
        /// <summary>
        /// 画线线型位置样式
        /// </summary>
        public KnLineLocationStyle lineLocationStyle = new KnLineLocationStyle();
        /// <summary>
        /// 画线属性样式
        /// </summary>
        public KnLineAttributeStyle lineAttributeStyle = new KnLineAttributeStyle();
        /// <summary>
        /// 线段标注样式
        /// </summary>
        public KnLabelSetStyle labelSetStyle = new KnLabelSetStyle();
        /// <summary>
        /// 深拷贝自身
        /// </summary>
        public KnCandlestickStyle Copy()
        {
            // The constructor first creates a default instance of every sub-style; each one is
            // then replaced below, so those defaults are discarded.
            KnCandlestickStyle style = new KnCandlestickStyle();
            // Each field gets whatever the sub-style's Copy returns; a field left off this list
            // would keep the fresh default from the constructor, not this object's settings.
            style.BackgroundStyle = this.BackgroundStyle.Copy();
            style.ButtonStyle = this.ButtonStyle.Copy();
            // KnKlineStyle.Copy rebuilds pens and brushes through its colour setters, so the
            // copy's K-line pens and brushes are separate objects from this one's.
            style.CandlestickStyle = this.CandlestickStyle.Copy();
            style.CrossStyle = this.CrossStyle.Copy();
            style.CustomCycleStyle = this.CustomCycleStyle.Copy();
            style.IntervalStatisticsStyle = this.IntervalStatisticsStyle.Copy();
            style.LoadingStyle = this.LoadingStyle.Copy();
            style.MacdStyle = this.MacdStyle.Copy();
            style.PromptBoxStyle = this.PromptBoxStyle.Copy();
            // KnLayerSelectStyle.Copy clones the selection brush, so disposing or changing one
            // style's brush leaves the other's alone.
            style.SelectStyle = this.SelectStyle.Copy();
            style.SetParameterStyle = this.SetParameterStyle.Copy();
            // KnStaticsStyle.Copy carries only the frame and mask colours; its setters recreate
            // the frame pen and the brushes for the new style.
            style.StaticsStyle = this.StaticsStyle.Copy();
            style.TitleStyle = this.TitleStyle.Copy();
            style.toolStripStyle = this.toolStripStyle.Copy();
            style.VolumeStyle = this.VolumeStyle.Copy();
            style.drawlineToolStyle = this.drawlineToolStyle.Copy();
            style.labelSetStyle = this.labelSetStyle.Copy();
            style.lineAttributeStyle = this.lineAttributeStyle.Copy();
            style.lineLocationStyle = this.lineLocationStyle.Copy();
            style.lineStyle = this.lineStyle.Copy();

            // Every one of the twenty sub-style fields has been assigned above, so the returned
            // tree has the same layout as the source.
            return style;
        }
    }
}
