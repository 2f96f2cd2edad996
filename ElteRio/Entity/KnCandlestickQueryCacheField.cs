/*
 * Carries an instrument ID, a unit, a type, a count, start and end times and a cache request ID,
 * with Copy producing an independent duplicate.
 */
namespace ElteRio.Entity
{
    public class KnCandlestickQueryCacheField
    {
        public string instrumentID;
        public byte unit;
        public byte type;
        public int count;
        public long sTime;
        public long eTime;
        public int cacheRequestID;

        /// <summary>
        /// Every member is a value type or a string, so this member-by-member copy shares nothing
        /// mutable with the original.
        /// </summary>
        public KnCandlestickQueryCacheField Copy()
        {
            return new KnCandlestickQueryCacheField() { instrumentID = this.instrumentID, count = this.count, eTime = this.eTime, cacheRequestID = this.cacheRequestID, sTime = this.sTime, type = this.type, unit = this.unit };
        }
    }
}
