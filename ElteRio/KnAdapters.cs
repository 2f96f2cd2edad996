/*
 * Keeps a static registry that groups adapters by the type each one reports from GetAdapterType,
 * and keeps one combined callback for each operation message. It can also pair each adapter with
 * one plugin. Registration and unregistration lock the adapters dictionary, while lookups and
 * sends read it without that lock. SendMessage and GetAssignData go to the first adapter
 * registered for a type, which is the one GetDefaultAdapter returns. When no adapter exists,
 * SendMessage does nothing and GetAssignData returns null. Registration rejects an adapter or a
 * plugin that is already mapped, and unregistration clears the adapter's mapping.
 */
using ElteRio;
using KNPlugin;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ElteRio
{
	public static class KnAdapters
	{
		/// <summary>
		/// Lists keep registration order, so the first entry is the default adapter. Unregistration
		/// can leave a list empty, but its key stays in the dictionary.
		/// </summary>
		private static Dictionary<KnAdapter, List<KnIAdapter>> adapters = new Dictionary<KnAdapter, List<KnIAdapter>>();
		/// <summary>
		/// Each adapter maps to at most one plugin, and registration lets a plugin appear only
		/// once.
		/// </summary>
		private static Dictionary<KnIAdapter, KnIPlugin> pluginAdapterMapping = new Dictionary<KnIAdapter, KnIPlugin>();
		/// <summary>
		/// Each value is a multicast delegate. Handlers for the same message build up here and are
		/// never removed.
		/// </summary>
		private static Dictionary<KnOperMessage, Action<KnIAdapter>> eventHandlers = new Dictionary<KnOperMessage, Action<KnIAdapter>>();
		public static KnIAdapter[] GetAdapters(KnAdapter knAdapter)
		{
			// Throws KeyNotFoundException if no adapter of that type was ever registered. ToArray
			// hands callers a new array rather than the registry list.
			return KnAdapters.adapters[knAdapter].ToArray();
		}

		public static void RegisterEventHandler(KnOperMessage knOperMessage, Action<KnIAdapter> eventHandler)
		{
		    if (eventHandler == null)
		    {
		        throw new ArgumentNullException("eventHandler");
		    }
		    if (!KnAdapters.eventHandlers.ContainsKey(knOperMessage))
		    {
		        KnAdapters.eventHandlers.Add(knOperMessage, eventHandler);
		    }
		    else
		    {
		        Action<KnIAdapter> e = KnAdapters.eventHandlers[knOperMessage];
		        // Combine appends the new handler, so invoking the result runs the earlier
		        // handlers first and then the new one.
		        Action<KnIAdapter> i = Delegate.Combine(e, eventHandler) as Action<KnIAdapter>;
		        KnAdapters.eventHandlers[knOperMessage] = i;
		    }
		}

		/// <summary>
		/// Returns null rather than an empty delegate, so callers must check before invoking.
		/// </summary>
		public static Action<KnIAdapter> GetEventHandler(KnOperMessage operMessage)
		{
			if (KnAdapters.eventHandlers.ContainsKey(operMessage))
			{
				return  KnAdapters.eventHandlers[operMessage];
			}
			return null;
		}
		public static KnIAdapter GetDefaultAdapter(KnAdapter knAdapter)
		{
			if (KnAdapters.adapters.ContainsKey(knAdapter))
			{
				 List<KnIAdapter> list = KnAdapters.adapters[knAdapter];
				if (list != null)
				{
					// Gives null for a type whose list was emptied by unregistration.
					return list.FirstOrDefault<KnIAdapter>();
				}
			}
			return null;
		}
		public static void RegisterAdapter(KnIAdapter adapter)
		{
		
			lock (KnAdapters.adapters)
			{
				if (adapter == null)
				{
					throw new ArgumentNullException("adapter");
				}
				// The adapter's own reported type picks the list. For example, two adapters of the
				// same type share one list, and the first one registered becomes the default.
				KnAdapter knAdapter = adapter.GetAdapterType();
				List<KnIAdapter> list = null;
				if (KnAdapters.adapters.ContainsKey(knAdapter))
				{
					list = KnAdapters.adapters[knAdapter];
				}
				else
				{
					list = new List<KnIAdapter>();
					KnAdapters.adapters.Add(knAdapter, list);
				}
				list.Add(adapter);
			}
		}
		public static void RegisterAdapter(KnIAdapter adapter, KnIPlugin plugin)
		{
			
			lock (KnAdapters.adapters)
			{
				if (adapter == null)
				{
					throw new ArgumentNullException("adapter");
				}
				KnAdapter knAdapter = adapter.GetAdapterType();
				 List<KnIAdapter> list = null;
				if (KnAdapters.adapters.ContainsKey(knAdapter))
				{
					list = KnAdapters.adapters[knAdapter];
				}
				else
				{
					list = new List<KnIAdapter>();
					KnAdapters.adapters.Add(knAdapter, list);
				}
				list.Add(adapter);
				if (KnAdapters.pluginAdapterMapping.ContainsKey(adapter))
				{
					throw new Exception("适配器已经映射了插件。请先注销适配器");
				}
				// ContainsValue scans every mapping, so this check takes time linear in the number
				// of mapped adapters.
				if (KnAdapters.pluginAdapterMapping.ContainsValue(plugin))
				{
					throw new Exception("插件已经被映射。请先注销适配器");
				}
				KnAdapters.pluginAdapterMapping.Add(adapter, plugin);
			}
		}

		public static KnIAdapter GetAdapterFromPlugin(KnIPlugin plugin)
		{
			if (!KnAdapters.pluginAdapterMapping.ContainsValue(plugin))
			{
				return null;
			}
			// Registration keeps plugins unique, so at most one key matches.
			return (from x in KnAdapters.pluginAdapterMapping
				where x.Value == plugin
				select x.Key).FirstOrDefault<KnIAdapter>();
		}
		public static KnIPlugin GetPluginFromAdapter(KnIAdapter knIAdapter)
		{
			if (!KnAdapters.pluginAdapterMapping.ContainsKey(knIAdapter))
			{
				return null;
			}
			return KnAdapters.pluginAdapterMapping[knIAdapter];
		}

		public static void UnregisterAdapter(KnIAdapter adapter)
		{
			
			lock (KnAdapters.adapters)
			{
				if (adapter == null)
				{
					// A null adapter is ignored here, whereas both registration methods throw on
					// null.
					return;
				}
				KnAdapter knAdapter = adapter.GetAdapterType();
				 List<KnIAdapter> list = null;
				if (KnAdapters.adapters.ContainsKey(knAdapter))
				{
					list = KnAdapters.adapters[knAdapter];
					lock (list)
					{
						list.Remove(adapter);
						if (KnAdapters.pluginAdapterMapping.ContainsKey(adapter))
						{
							// The mapping is removed only when the adapter's type already has a
							// list.
							KnAdapters.pluginAdapterMapping.Remove(adapter);
						}
					}
				}
			}
		}

		public static void SendMessage(KnAdapter adapter, KnOperMessage operMessage, params object[] sendParams)
		{
			if (!KnAdapters.adapters.ContainsKey(adapter))
			{
				return;
			}
			 List<KnIAdapter> list = KnAdapters.adapters[adapter];
			// An empty list can appear after every adapter of a type has been unregistered.
			if (list == null || !list.Any<KnIAdapter>())
			{
				return;
			}
			 KnIAdapter knIAdapter = list.FirstOrDefault<KnIAdapter>();
			if (knIAdapter != null)
			{
				// Only the default adapter receives the message, and other adapters of the same
				// type are not called.
				knIAdapter.SendMessage(operMessage, sendParams);
			}
		}
		public static object GetAssignData(KnAdapter adapter, KnOperMessage operMessage, params object[] sendParams)
		{
			if (!KnAdapters.adapters.ContainsKey(adapter))
			{
				return null;
			}
			 List<KnIAdapter> list = KnAdapters.adapters[adapter];
			if (list == null || !list.Any<KnIAdapter>())
			{
				return null;
			}
			 KnIAdapter knIAdapter = list.FirstOrDefault<KnIAdapter>();
			if (knIAdapter == null)
			{
				return null;
			}
			// The result is whatever the default adapter returns, which may itself be null.
			return knIAdapter.GetAssignData(operMessage, sendParams);
		}
	}
}
