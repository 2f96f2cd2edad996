/*
 * Holds one window's saved settings: ids, a type name, parameters and a layout Guid. LayoutInfo
 * looks up that Guid through KNWindowManager on every read. Instance, IsSelectedChanged and the
 * selection flag are runtime-only and skipped by binary serialization, so selection comes back
 * false after loading.
 */
using System;
using System.Collections.Generic;

namespace KNMultiWindow
{
    [Serializable]
    public class KNWindowConfiguration
    {
        public KNWindowConfiguration()
        {

        }

        public Guid TabGuid { get; set; }

        public string TypeName { get; set; }

        public List<KeyValueObject> Parameters { get; set; }

        public Guid Guid { get; set; }

        public Guid LayoutGuid { get; set; }

        public KNWindowLayoutInfo LayoutInfo
        {
            get { return KNWindowManager.GetWindowLayoutInfo(LayoutGuid); }
        }

        [NonSerialized]
        public IKNWindow Instance;

        [NonSerialized]
        public Action<KNWindowConfiguration, bool> IsSelectedChanged;

        [NonSerialized]
        private bool isSelected = false;
        /// <summary>
        /// Every assignment stores the value and then calls IsSelectedChanged with this
        /// configuration and the new value, even when the value has not changed.
        /// </summary>
        internal bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (IsSelectedChanged != null)
                {
                    IsSelectedChanged(this, value);
                }
            }
        }

        public bool IsChecked{ get; set; }
    }
}
