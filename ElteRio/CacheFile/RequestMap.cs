/*
 * Holds a request number together with a boolean cache-data flag.
 */
namespace ElteRio.CacheFile
{
    public struct RequestMap
    {
        public bool isCacheData;
        public int requestID;
    }
}
