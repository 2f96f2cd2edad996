/*
 * Bundles window configurations and layout infos into one root object for binary serialization. A
 * binder maps each incoming type name to one of a fixed set of known types during deserialization.
 * Only the type name is compared and the assembly name is ignored, so data written by another
 * build of the assembly still binds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace KNMultiWindow
{
    [Serializable]
    public class WindowConfigurationBinaryObject
    {
        public KNWindowConfiguration[] WindowsConfigurationData { get; set; }
        public KNWindowLayoutInfo[] WindowsLayoutInfoData { get; set; }
    }

    class WindowConfigurationBinaryObjectSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Each check compares the incoming name with the type's own FullName. For
        /// List&lt;KeyValueObject&gt; that name includes the assembly-qualified generic argument,
        /// so it must match exactly.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(WindowConfigurationBinaryObject).FullName)
                return typeof(WindowConfigurationBinaryObject);

            if (typeName == typeof(KNWindowConfiguration).FullName)
                return typeof(KNWindowConfiguration);

            if (typeName == typeof(KeyValueObject).FullName)
                return typeof(KeyValueObject);

            if (typeName == typeof(Guid).FullName)
                return typeof(Guid);

            if (typeName == typeof(string).FullName)
                return typeof(string);

            if (typeName == typeof(int).FullName)
                return typeof(int);

            if (typeName == typeof(KNWindowPosition).FullName)
                return typeof(KNWindowPosition);

            if (typeName == typeof(List<KeyValueObject>).FullName)
                return typeof(List<KeyValueObject>);


            if (typeName == typeof(KNWindowLayoutInfo).FullName)
                return typeof(KNWindowLayoutInfo);

            if (typeName == typeof(WindowOrientation).FullName)
                return typeof(WindowOrientation);


            if (typeName == typeof(LayoutType).FullName)
                return typeof(LayoutType);

            // For any other name, returning null lets the formatter resolve the type in its
            // default way.
            return null;

            
        }
    }
}
