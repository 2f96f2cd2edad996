/*
 * Holds a list of candlestick configurations, each found by its Guid. A static reference points to
 * one instance. The first object constructed claims it, and SetInstance can replace it. The static
 * RemoveConfig always edits that referenced instance, not necessarily the object the caller holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorriVik.KnCandlestick
{
    [Serializable]
    public class KNCandlestickConfigObject
    {
        public List<KnCandlesTickConfig> Configs { get; set; }

        private static KNCandlestickConfigObject instance = null;

        public KNCandlestickConfigObject()
        {
            // Only the first object constructed registers itself; later ones leave the static
            // reference unchanged.
            if (instance == null)
            {
                instance = this;
            }

            Configs = new List<KnCandlesTickConfig>();
        }

        /// <summary>
        /// 通过Guid得到指定的指标线设置
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public KnCandlesTickConfig GetConfig(Guid guid)
        {
            if (Configs == null)
            {
                return null;
            }

            // Returns the first config with a matching Guid, or null when none matches.
            return Configs.FirstOrDefault(x => x.Guid == guid);
        }

        /// <summary>
        /// 设置实例
        /// </summary>
        /// <param name="candlestickConfigObject"></param>
        public static void SetInstance(KNCandlestickConfigObject candlestickConfigObject)
        {
            // Replaces the instance unconditionally, null included. After a null, RemoveConfig
            // does nothing.
            instance = candlestickConfigObject;
        }

        /// <summary>
        /// 通过Guid删除集合中的指标线设置
        /// </summary>
        /// <param name="guid"></param>
        public static void RemoveConfig(Guid guid)
        {
            if (instance == null || instance.Configs == null)
            {
                return;
            }

            var config = instance.Configs.FirstOrDefault(x => x.Guid == guid);

            // Removes only the first match. When there is no match, config is null and Remove
            // changes nothing unless the list holds a null entry.
            instance.Configs.Remove(config);
        }
    }
}
