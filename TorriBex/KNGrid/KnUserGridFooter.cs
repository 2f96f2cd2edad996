/*
 * Holds the settings and values of one grid footer cell: a display name, a current value and a
 * cached value, the content type, a flag for recomputing on the next refresh, and the linked
 * column. It has no behaviour of its own; every property simply reads or writes its backing field.
 */
namespace TorriBex.KNGrid
{
    public class KnUserGridFooter
    {
        /// <summary>
        /// 页脚名称
        /// </summary>
        public string FooterName { get { return footerName; } set { footerName = value; } }
        private string footerName = "footer";

        /// <summary>
        /// 页脚缓存值
        /// </summary>
        public double FooterCacheValue { get { return footerCacheValue; } set { footerCacheValue = value; } }
        /// <summary>
        /// Starts at -1 while FooterValue starts at 0, so the two differ until one is assigned.
        /// </summary>
        private double footerCacheValue = -1;

        /// <summary>
        /// 页脚值
        /// </summary>
        public double FooterValue { get { return footerValue; } set { footerValue = value; } }
        private double footerValue = 0;

        /// <summary>
        /// 页脚内容类型
        /// </summary>
        public DorriVik.BravaTor.FooterType FooterType { get { return footerType; } set { footerType = value; } }
        private DorriVik.BravaTor.FooterType footerType = DorriVik.BravaTor.FooterType.Number;

        /// <summary>
        /// 下次数据刷新的时候，是否确定要重新计算统计值
        /// </summary>
        public bool IsChange { get { return isChange; } set { isChange = value; } }
        /// <summary>
        /// Starts false, so a new footer does not ask for recomputation until set.
        /// </summary>
        private bool isChange = false;

        /// <summary>
        /// 对应的列
        /// </summary>
        public KnUserGridColumn RefrenceGridColumn { get { return refrenceGridColumn; } set { refrenceGridColumn = value; } }
        /// <summary>
        /// Null until a column is assigned.
        /// </summary>
        private KnUserGridColumn refrenceGridColumn = null;
    }
}
