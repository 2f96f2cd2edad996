/*
 * Query parameters: instrument, start and end times, and request ID.
 */
namespace ElteRio.Entity
{
    public class KnTickQueryField
    {
        public string instrumentID;
        public long sTime;
        public long eTime;
        public int requestID;
    }
}
