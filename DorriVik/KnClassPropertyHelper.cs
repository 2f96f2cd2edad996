/*
 * Copies public property values from one object to another by name, using reflection. The target's
 * properties come from the static type STo, and the source is looked up by the runtime type of t.
 */
using System.Reflection;

namespace DorriVik
{
    /// <summary>
    /// 类属性帮助类
    /// </summary>
    public class KnClassPropertyHelper
    {
        /// <summary>
        /// 类属性赋值
        /// </summary>
        public static void AssignmentClass<TFrom, STo>(TFrom t, STo s)//TFrom赋值的类，STo被赋值的类
        {
            PropertyInfo[] pit = typeof(STo).GetProperties();//被赋值的类的属性
            foreach (PropertyInfo pi in pit)
            {
                //如果两个类中都包含此属性
                if (ContainProperty(t, pi.Name))
                {
                    // Only the name decides a match; SetValue throws if the value's type doesn't
                    // fit or the target property has no setter.
                    pi.SetValue(s, t.GetType().GetProperty(pi.Name).GetValue(t, null), null);
                }
            }
        }

        /// <summary>
        /// 类实例中是否包含某个属性
        /// </summary>
        public static bool ContainProperty(object instance, string propertyName)
        {
            if (instance == null || string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            PropertyInfo pi = instance.GetType().GetProperty(propertyName);
            return (pi != null);
        }
    }
}
