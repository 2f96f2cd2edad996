/*
 * Links one cache request ID, instrument and unit to several query request IDs.
 */
using System.Collections.Generic;

namespace ElteRio.Entity
{
    public class KnSubCandlestickRequst
    {
        public int cacheRequstID;
        public string instrumentID;
        public byte unit;
        public List<int> queryRequstID;
    }
}
