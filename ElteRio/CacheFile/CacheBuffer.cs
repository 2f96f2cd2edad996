
/*
 * Pairs a candlestick query with its response rows; Copy calls queryField.Copy but reuses the same
 * rspData array, so both buffers share rows.
 */
namespace ElteRio.CacheFile
{
    public class CacheBuffer
    {
        public ElteRio.Entity.KnCandlestickQueryField queryField;

        public KNDtSrvRspCandlestickDataField[] rspData;  

        public CacheBuffer Copy()
        {
            CacheBuffer cb = new CacheBuffer();
            cb.queryField = queryField.Copy();
            cb.rspData = rspData;
            return cb;
        }
    }
}
