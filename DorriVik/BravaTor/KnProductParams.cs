using System;
using System.Collections.Generic;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 品种默认参数集合
    /// </summary>
    [Serializable]
    public class KnProductParams
    {
        /// <summary>
        /// 品种默认参数集合
        /// </summary>
        public Dictionary<string, KnProductParamItem> productParamItems = new Dictionary<string, KnProductParamItem>();
    }

    /// <summary>
    /// 品种默认参数设置项
    /// </summary>
    [Serializable]
    public class KnProductParamItem
    {
        /// <summary>
        /// 品种ID
        /// </summary>
        public string productID;

        /// <summary>
        /// 关联快捷键
        /// </summary>
        public string shortcutKey;

        /// <summary>
        /// 默认数量
        /// </summary>
        public int defaultVolume;

        /// <summary>
        /// 悬空点
        /// </summary>
        public int overPoint;

        /// <summary>
        /// 方向
        /// </summary>
        public KNProductParamDirection direction;

        /// <summary>
        /// 对价范围
        /// </summary>
        public KnOverPriceScop scop;

        /// <summary>
        /// 复制
        /// </summary>
        public KnProductParamItem Copy()
        {
            // Shallow copy: productID and shortcutKey are strings and the rest are value fields or
            // enums, unless scop is a class, in which case the copy shares it with the source.
            return new KnProductParamItem()
            {
                productID = this.productID,
                defaultVolume = this.defaultVolume,
                direction = this.direction,
                overPoint = this.overPoint,
                scop = this.scop,
                shortcutKey = this.shortcutKey
            };
        }
    }
}
