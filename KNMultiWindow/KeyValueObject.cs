/*
 * Serializable holder pairing a settable string key with an untyped object value.
 */
using System;

namespace KNMultiWindow
{
    [Serializable]
    public class KeyValueObject
    {
        public String Key
        {
            get;
            set;
        }

        public Object Value
        {
            get;
            set;
        }
    }
}
