using DorriVik;
using DorriVik.BravaTor;
namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 自定义表格脚
    /// </summary>
    public class KnUserGridFooter
    {
        /// <summary>
        /// 脚项名
        /// </summary>
        public string FooterName { get { return footerName; } set { footerName = value; } }
        /// <summary>
        /// 用于比较的缓存数据
        /// </summary>
        public double FooterCacheValue { get { return footerCacheValue; } set { footerCacheValue = value; } }
        /// <summary>
        /// 当前比较之后的值
        /// </summary>
        public double FooterValue { get { return footerValue; } set { footerValue = value; } }
        /// <summary>
        /// 脚项类型
        /// </summary>
        public FooterType FooterType { get { return footerType; } set { footerType = value; } }
        /// <summary>
        /// 脚项数据是否变化
        /// </summary>
        public bool IsChange { get { return isChange; } set { isChange = value; } }
        /// <summary>
        /// 脚项对应的列
        /// </summary>
        public KnUserGridColumn RefrenceGridColumn { get { return refrenceGridColumn; } set { refrenceGridColumn = value; } }
        #region 私有数据

        /// <summary>
        /// 版尾名
        /// </summary>
        private string footerName = "footer";
        /// <summary>
        /// 和新值进行比较的数据
        /// </summary>
        private double footerCacheValue = -1;
        /// <summary>
        /// 版尾值
        /// </summary>
        private double footerValue = 0;
        /// <summary>
        /// 版尾类型
        /// </summary>
        private FooterType footerType = FooterType.Sum;
        /// <summary>
        /// 版尾值是否变化
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// 版尾对应的列（与版尾值的计算方式直接相关）
        /// </summary>
        private KnUserGridColumn refrenceGridColumn = null;
        #endregion

    }
}
