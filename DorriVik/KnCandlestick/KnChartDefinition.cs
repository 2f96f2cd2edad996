/*
 * Value types and enums for the candlestick and tick charts: period units, integer points and
 * rectangles, value-plus-position records for each indicator, and Y-axis labels. They also cover
 * fixed-layout tick records, time-axis records and volume bars, plus enums for layers and custom
 * drawing tools. The file holds no methods; its members are only data, and enums without explicit
 * values are numbered from zero in declaration order.
 */
using System.Runtime.InteropServices;

namespace DorriVik.KnCandlestick
{
    /// <summary>
    /// Values run 0 to 7 in declaration order, so KN_PERIOD_HOUR is 7, after KN_PERIOD_YEAR;
    /// numeric order here does not follow period length.
    /// </summary>
    public enum KNPeriodUnit
    {
        KN_PERIOD_SECOND,           //按秒 
        KN_PERIOD_MIN,              //按分钟
        KN_PERIOD_DAY,              //按日
        KN_PERIOD_WEEK,             //按周
        KN_PERIOD_MONTH,            //按月
        KN_PERIOD_QUARTER,          //按季
        KN_PERIOD_YEAR,              //按年
        KN_PERIOD_HOUR              //按小时
    }

    /*二维坐标*/
    public struct KNPoint
    {
        public int x;
        public int y;
    }

    /*宽高*/
    public struct KNSize
    {
        public int w;
        public int h;
    }

    /*KN矩形*/
    public struct KNRect
    {
        /// <summary>
        /// Both parts are ints, so a rectangle is limited to whole-pixel positions and sizes.
        /// </summary>
        public KNPoint position;
        public KNSize size;
    }

    /// <summary>
    /// This and the following indicator structs share the same shape (a double value and an int
    /// point) but are distinct types, so one cannot be assigned to another without copying fields.
    /// </summary>
    public struct KNSimpleMovingAverageData //简单移动平均线
    {
        public double value;
        public KNPoint position;
    }

    public struct KNPsychologicalLineData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNPsychologicalLineMovingAverageData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNSumData//累加
    {
        public double value;
        public KNPoint position;
    }

    //标准差
    public struct KNStandardDeviationData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNWilliamsRateData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNStopAndReverseData //sar
    {
        public double value;
        public KNPoint position;
    }

    public struct KNRelativeStrengthIndexData//RSI 相对强度指数
    {
        public double value;
        public KNPoint position;
    }

    /*装载Y轴数据*/
    public struct KNYAxisField
    {
        /*坐标*/
        public float position;
        /*对应的值*/
        public double value;
    }

    /// <summary>
    /// Explicit offsets pack the record into 32 bytes with no padding: the long at 0 and two
    /// doubles at 8 and 16 take 8 bytes each, then two 4-byte ints sit at 24 and 28. Widening any
    /// field needs every later offset moved, or fields will overlap.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct KNTickChartField
    {
        [FieldOffset(0)]
        public long dtpTime;            //时间
        [FieldOffset(8)]
        public double NewPrice;         //最新价
        [FieldOffset(16)]
        public double AvgPrice;         //均价
        [FieldOffset(24)]
        public int Volume;              //成交量
        [FieldOffset(28)]
        public int Holdings;            //持仓
    }

    /// <summary>
    /// Floats are used for drawing coordinates, while the source values stay as long, double and
    /// int.
    /// </summary>
    public struct KNTimeAxisField
    {
        //原始字段
        public long time; 
        public double price;
        public int volume;
        public double avgPrice;
        public int openInterest;

        //组装字段
        public int index;

        //绘制字段
        public float x;
        public float y_avg;
        public float y_tick;
        public float y_volume;
        public float y_position;    //沉淀成交量或持仓量
    }

    /// <summary>
    /// Pairs an integer volume with the integer rectangle of its bar.
    /// </summary>
    public struct KNVolumeData
    {
        public int value;
        public KNRect bar;
    }

    public enum LayerMapType
    {
        KnMainlayer,            //bufenchizi
        KnLayerOne,             //作图
        KnLayerTwo,             //跨界
        KnLayerThree,           //集
        KnLayerFour,            //旋转矩形
        KnLayerFive,            //公式
        KnLayerSix,             //时间坐标
        KnLayerSeven,           //choose
        /// <summary>
        /// Last member, numbered 8, after the eight layer values 0 to 7.
        /// </summary>
        KnLayerNull
    }

    public enum KnDrawLineBoxType
    {
        Line,
        FuncButton
    }
    public enum KnDrawLineFuncButton
    {
        SetLine,
        Delete,
        DeleteAll
    }

    /*绘图线属性 称为kn绘图线 名字冲突*/
    public enum LineStyle
    {
        Tendency,           //趋势线
        Segment,            //线段
        Ray                 //射线
    }

    /// <summary>
    /// Pen is a reference type, so copying this struct copies the reference, and every copy shares
    /// the same Pen object.
    /// </summary>
    public struct KNtexiao
    {
        public string labelname;
        public KNPoint labelrect;
        public bool isSelect;
        public System.Drawing.Pen labelPen;
        public KNtexiaowh labelwh;
    }

    public struct KNtexiaowh
    {
        public int w;
        public int h;
    }
    public enum KnCustomDrawNameType
    {
        TrendType,//趋。壑
        SpaceType,//空间（极线）
        TimeType, //（市r龀橄 线）
        SpaceTimeType,//r臻g（弧线）
        ToolType,//工具
    }
    /// <summary>
    /// The comment lines between groups do not affect numbering: Trend is 0 and Measure is 28.
    /// Inserting a member renumbers every member after it.
    /// </summary>
    public enum KnCustomDrawType
    {
        //    //趋。壑
        Trend,				//趋。壑
        Ray,				//射线
        Horizontal,			//水平抵
        Vertical,			//垂直线
        Segment,			//段
        Lead,				//引导
        PassWay,			//{道线
        //   //空间（极线）
        Fold,				//叠加
        Rectangle,			//矩形
        Triangle,			//三角
        //  //（市r龀橄 线）
        Sine,				//正弦
        //  //r臻g（弧线）
        ArcCircle,			//弧形环
        Gann,				//江剑
        //   (间）
        ResistanceSpeed,	//支撑阻力
        Arc,				//弧
        Circle,
        Ellipse,			//M
        LinearRegression,	//性回w
        RegressionPass,		//回w通道
        GoldRate,			//0
        Rate,				//速X
        WaveRuler,			//波尺
        MeasureTarget,		//量高r
        Period,				//市r龀
        FibonacciOrder,		//Fibonacci次波
        FibonacciExtrand,	//Fibonacci Extrand
        //    //工具
        Sign,				// 符
        Label,				//文字
        Measure,			//y量
    }
    //plottool
    public enum SysbolToolType
    {
        Up,        	//上
        UpRight,   	//右上
        UpLeft,		//左上
        Down,      	//下
        DownRight,	//右下
        DownLeft,  	//左下
        RedCircle,	//红色
        BlueCircle  //蓝色
    }

}
