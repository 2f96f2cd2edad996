using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IxveZa;

namespace KNPlugin
{
    using IxveZa = global::IxveZa.IxveZa;

    /// <summary>
    /// The plug-in registry. Every part is compiled into this one assembly, so the plug-ins are
    /// its classes implementing KnIPlugin (public parameterless constructor), found by reflection
    /// and keyed by GetPluginID(). A part's namespace is the name of the library it once was
    /// (KNLogin, KNTools, KNDrawLineOrder, ...).
    /// </summary>
    public static class KnPlugins
    {
        /// <summary>The login plug-in's namespace (its former library): loaded before the rest.</summary>
        private const string LoginPluginNamespace = "KNLogin";

        private static readonly object locker = new object();

        /// <summary>The one shared instance of each plug-in, by id.</summary>
        private static readonly Dictionary<string, KnIPlugin> plugins = new Dictionary<string, KnIPlugin>();

        /// <summary>The class of each plug-in, by id, for fresh instances.</summary>
        private static readonly Dictionary<string, Type> pluginTypes = new Dictionary<string, Type>();

        private static readonly HashSet<Type> loadedTypes = new HashSet<Type>();

        /// <summary>Loads the login plug-in only (the rest need the login done).</summary>
        public static void LoadLoginPlugins()
        {
            Load(true);
        }

        /// <summary>Loads every other plug-in; called by the login when the market login reaches 100%.</summary>
        public static void LoadPlugins()
        {
            Load(false);
        }

        /// <summary>The shared instance of a loaded plug-in, or null. It is not initialised here.</summary>
        public static KnIPlugin GetPlugin(string pluginID)
        {
            lock (locker)
            {
                KnIPlugin plugin;
                return pluginID != null && plugins.TryGetValue(pluginID, out plugin) ? plugin : null;
            }
        }

        /// <summary>A fresh instance of a loaded plug-in, or null for an unknown id.</summary>
        public static KnIPlugin GetNewPlugin(string pluginID)
        {
            Type type;
            lock (locker)
            {
                if (pluginID == null || !pluginTypes.TryGetValue(pluginID, out type))
                {
                    return null;
                }
            }
            return CreatePlugin(type);
        }

        /// <summary>
        /// A fresh instance by the plug-in's former library name and id; the library is this
        /// assembly now, so the id decides.
        /// </summary>
        public static KnIPlugin GetNewPlugin(string oldDllName, string pluginID)
        {
            return GetNewPlugin(pluginID);
        }

        /// <summary>The window classes (implementing KNMultiWindow.IKNWindow) the desktop can open.</summary>
        public static Type[] GetWindowTypes()
        {
            Type windowInterface = typeof(KnPlugins).Assembly.GetType("KNMultiWindow.IKNWindow");
            if (windowInterface == null)
            {
                return new Type[0];
            }
            return GetPluginClasses().Where(x => windowInterface.IsAssignableFrom(x)).ToArray();
        }

        /// <summary>Uninitialises every loaded plug-in and forgets them.</summary>
        public static void UnInitialize()
        {
            KnIPlugin[] loaded;
            lock (locker)
            {
                loaded = plugins.Values.ToArray();
                plugins.Clear();
                pluginTypes.Clear();
                loadedTypes.Clear();
            }
            foreach (KnIPlugin plugin in loaded)
            {
                try
                {
                    plugin.UnInitialize();
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnPlugins] 插件卸载失败 {0}: {1}", plugin.GetType().FullName, ex);
                }
            }
        }

        private static void Load(bool login)
        {
            foreach (Type type in GetPluginClasses())
            {
                if ((type.Namespace == LoginPluginNamespace) != login)
                {
                    continue;
                }
                lock (locker)
                {
                    if (loadedTypes.Contains(type))
                    {
                        continue;
                    }
                }
                KnIPlugin plugin = CreatePlugin(type);
                if (plugin == null)
                {
                    continue;
                }
                string pluginID;
                try
                {
                    pluginID = plugin.GetPluginID();
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnPlugins] 插件ID读取失败 {0}: {1}", type.FullName, ex);
                    continue;
                }
                lock (locker)
                {
                    loadedTypes.Add(type);
                    if (string.IsNullOrEmpty(pluginID) || plugins.ContainsKey(pluginID))
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[KnPlugins] 插件ID为空或重复 {0}: {1}", type.FullName, pluginID);
                        continue;
                    }
                    plugins.Add(pluginID, plugin);
                    pluginTypes.Add(pluginID, type);
                }
                IxveZa.Write(IxveZaEnum.INFO, "[KnPlugins] 加载插件 {0} ({1})", pluginID, type.FullName);
            }
        }

        private static KnIPlugin CreatePlugin(Type type)
        {
            try
            {
                return (KnIPlugin)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                IxveZa.Write(IxveZaEnum.ERROR, "[KnPlugins] 插件创建失败 {0}: {1}", type.FullName, inner);
                return null;
            }
        }

        private static IEnumerable<Type> GetPluginClasses()
        {
            Type[] types;
            try
            {
                types = Assembly.GetExecutingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(x => x != null).ToArray();
            }
            return types.Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters
                && typeof(KnIPlugin).IsAssignableFrom(x) && x.GetConstructor(Type.EmptyTypes) != null);
        }
    }
}
