/*
 * Reads private fields and properties and calls private methods of program objects by name through
 * reflection. Field and Call walk from the runtime type up through its base types, so members
 * declared in a base class are found there too. Property makes a single lookup on the runtime
 * type.
 */
using System;
using System.Linq;
using System.Reflection;

namespace KNClient.Tests
{
    /// <summary>
    /// Reaches the program's private controls and handlers the way the user's clicks reach them.
    /// </summary>
    static class Reflect
    {
        public static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Property(object target, string name)
        {
            return target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // Parameter types are taken from the runtime types of args, so each argument must
                // be non-null and must match the declared parameter type exactly.
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m != null) return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
