/*
 * Pairs a volume and a perch flag with a long time key.
 */
namespace ElteRio.Entity
{
    public class KnTickPerch
    {
        public int volume = 0;
        public bool perch = false;
        public long timeKey;
    }

}
