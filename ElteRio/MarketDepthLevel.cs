using System;
using System.Runtime.InteropServices;
namespace ElteRio
{
    /// <summary>
    /// 深度行情档位结构体
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MarketDepthLevel
    {
        /// <summary>
        /// 价格
        /// </summary>
        public float price;
        /// <summary>
        /// 数量
        /// </summary>
        public int volume;
    }
}
