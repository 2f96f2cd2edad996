/*
 * Holds a Guid together with a list of KnSerializableCustomDraw entries as a [Serializable]
 * container, and supplies a SerializationBinder that resolves these type names during
 * deserialization.
 */
namespace KNCandlestickMap.LineTools {
    using DorriVik.KnCandlestick;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    [Serializable]
    public class CustomDrawSerializeObject {
        
        public Guid Guid { get; set; }

        public List<KnSerializableCustomDraw> CustomDraws { get; set; }

        public CustomDrawSerializeObject() {
            
        }
    }

    public class CustomDrawSerializeObjectBinder : SerializationBinder {

        private List<String> list = new List<string>(); 

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName) {
            base.BindToName(serializedType, out assemblyName, out typeName);
        }

        /// <summary>
        /// Resolves List&lt;CustomDrawSerializeObject&gt;, CustomDrawSerializeObject and Guid by
        /// exact full-name match; any other name goes to Type.GetType with assemblyName ignored, so
        /// only types findable from the name alone resolve.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(List<CustomDrawSerializeObject>).FullName) {
                return typeof(List<CustomDrawSerializeObject>);
            }else if (typeName == typeof(CustomDrawSerializeObject).FullName) {
                return typeof(CustomDrawSerializeObject);
            } else if (typeName == typeof(Guid).FullName) {
                return typeof(Guid);
            }
            return Type.GetType(typeName);
        }
    }

}
