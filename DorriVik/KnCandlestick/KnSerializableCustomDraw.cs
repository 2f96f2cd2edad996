using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DorriVik.KnCandlestick
{
    /// <summary>
    /// 获得绘图坐标
    /// 绘图工具：可以设定文字、边框
    /// 对应时间设置
    /// 数据需要进行序列化
    /// </summary>
    [Serializable]
    public class KnSerializableCustomDraw
    {
        /// <summary>
        /// 绘图对应商品代码
        /// </summary>
        public string cdInstrumentID = string.Empty;
        /// <summary>
        /// 绘图对应周期单位
        /// </summary>
        public int cdUnit = 1;
        /// <summary>
        /// 绘图对应周期 
        /// </summary>
        public int cdPeriod = 1;
        /// <summary>
        /// 对应指标名称
        /// </summary>
        public string cdIndicatorName = string.Empty;
        /// <summary>
        /// 绘图ID
        /// </summary>
        public string cdID = string.Empty;
        /// <summary>
        /// 绘图类型
        /// </summary>
        public KnCustomDrawType cdType = KnCustomDrawType.Segment;
        /// <summary>
        /// 点的绘图类型
        /// </summary>
        public SysbolToolType sysbolType = SysbolToolType.Up;
        /// <summary>
        /// 点图工具显示类型
        /// </summary>
        public KnCustomDrawNameType cdNameType = KnCustomDrawNameType.TrendType;
        /// <summary>
        /// 绘图线类型
        /// </summary>
        public DashStyle cdStyle = DashStyle.Dot;
        /// <summary>
        /// 绘图线宽度
        /// </summary>
        public float cdSize = 1;
        /// <summary>
        /// 绘图线颜色
        /// </summary>
        public System.Drawing.Color cdColor = Color.White;
        /// <summary>
        /// 绘图分支属性设置，如黄金0.618线
        /// </summary>
        public List<BranchLine> cdBranchLines = new List<BranchLine>();
        /// <summary>
        /// 绘图数据
        /// </summary>
        public List<KnCustomData> cdData = new List<KnCustomData>();
        /// <summary>
        /// 是否已经绘图完成
        /// </summary>
        public bool isDone = false;
        /// <summary>
        /// 是否锁定不让编辑
        /// </summary>
        public bool isLock = false;
        /// <summary>
        /// 绘图类型描述
        /// </summary>
        public int cdSpeciality = 0;
        /// <summary>
        /// 线类型描述
        /// </summary>
        public LineStyle lineStyle = LineStyle.Segment;
        /// <summary>
        /// 和第一点起点水平面交点
        /// </summary>
        public float ascent = 0;
        /// <summary>
        /// 是否向左延伸
        /// </summary>
        public bool isAutoExtend = false;
        /// <summary>
        /// 是否填充分支线
        /// </summary>
        public bool isFill = false;
        /// <summary>
        /// 是否倒置
        /// </summary>
        public bool isReversal = false;
        /// <summary>
        /// 是否显示第一个分支上的时间
        /// </summary>
        public bool isShowFirstPeriodIndex = false;
        /// <summary>
        /// 绘画显示类型
        /// </summary>
        public float[] cdLineProportion = new float[] { 8f, 4f };
        /// <summary>
        /// 文字字体名称
        /// </summary>
        public string cdFontName = "宋体";
        /// <summary>
        /// 文字字体大小
        /// </summary>
        public float cdFontSize = 9;
        /// <summary>
        /// 是否加粗
        /// </summary>
        public bool cdFontBold = false;
        /// <summary>
        /// 是否斜体
        /// </summary>
        public bool cdFontItalic = false;
        /// <summary>
        /// 显示文字
        /// </summary>
        public string text = string.Empty;
        /// <summary>
        /// 是否绘制文字区域边框
        /// </summary>
        public bool useFrame = true;
    }
}
