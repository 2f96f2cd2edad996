/*
 * Serializable record tying an exchange, product and instrument to a weight, a trigger value and
 * the unit byte; strings default to null, numbers to zero.
 */
using System;

namespace ElteRio.CacheFile
{
    [Serializable]
    public class CompleteWeight
    {
        public string exchangeID = null;
        public string productID = null;
        public string instrumentID = null;
        public byte unit = 0;//如果是使用比例，用这个字段表示,1表示表示周期是1分钟，如果是0表示用触发量计算权限
        public int weight = 0;
        public int triggerValue=0;

    }
}
