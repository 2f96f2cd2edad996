/*
 * Holds the parameters of one candlestick data request: contract, period unit and type, count,
 * start and end time, and request ID. It can duplicate itself so a request can be reissued or
 * altered without touching the original.
 */
using System;

namespace ElteRio.Entity
{
    /// <summary>
    /// K线数据查询结构
    /// </summary>
    public class KnCandlestickQueryField
    {
        public String instrumentID;  //合约名称
        public byte unit;//周期单位
        public Byte type;//周期类型
        public Int32 count;//数量
        public long sTime;
        public long eTime;
        public Int32 requestID;
        public Boolean isCacheQuery = false;
        public TimeSpan TimeSpan = TimeSpan.Zero;

        /// <summary>
        /// Copies every field except TimeSpan, which the copy leaves at TimeSpan.Zero.
        /// </summary>
        public KnCandlestickQueryField Copy()
        {
            KnCandlestickQueryField Copy= new KnCandlestickQueryField()
            {
                instrumentID = this.instrumentID,
                count=this.count,
                eTime=this.eTime,
                requestID=this.requestID,
                sTime=this.sTime,
                type=this.type,
                unit=this.unit,
                isCacheQuery = this.isCacheQuery,
            };

            return Copy;
        }
    }
}
