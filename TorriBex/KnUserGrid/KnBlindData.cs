/*
 * Holds a key string, empty by default, and an odd-row flag that starts true, both exposed as
 * read-write properties.
 */
namespace TorriBex.KnUserGrid
{
    public class KnBlindData
    {
        private string key = string.Empty;

        private bool isOddRow = true;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public bool IsOddRow
        {
            get { return isOddRow; }
            set { isOddRow = value; }
        }
    }
}
