/*
 * Process-wide registry of chart drawings, keyed first by a window Guid and then by drawing ID.
 * StartCustomDrawCenter fills it from the binary resource file, and DestoryCustomDrawCenter writes
 * every window's drawings back through CopyToSerializable. Adds and removals raise
 * OnReceiveCustomDrawInfo with action 0 to show a drawing or 1 to remove it. SetCustomDraw stores
 * copies, and the group queries return copies, while GetCustomDraw, Invalidate and the dictionary
 * from GetCustomDrawData expose the stored instances themselves. All state is static and shared by
 * every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;
using System.IO;
using KNCandlestickMap.Properties;
using System.Drawing.Drawing2D;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 画线管理的中心
    /// </summary>
    public static class KnCustomDrawCenter
    {
        /// <summary>
        /// 接收画线信息的代理
        /// </summary>
        /// <param name="customItem">画线对象</param>
        /// <param name="action">0出现该画线，1消除该画线</param>
        public delegate void ReceiveCustomDraw(System.Guid guid, KnCustomDraw customItem, int action);

        /// <summary>
        /// 接收画线绘制的消息
        /// </summary>
        public static event ReceiveCustomDraw OnReceiveCustomDrawInfo;
        /// <summary>
        /// 交易中心所有标记都通过这里进行存储
        /// </summary>
        private static Dictionary<Guid, Dictionary<string, KnCustomDraw>> customDraws = new Dictionary<Guid, Dictionary<string, KnCustomDraw>>();

        /// <summary>
        /// 默认的画线序列号，后期重新分配
        /// </summary>
        private static int locationMaxID = 0;

        /// <summary>
        /// 最后一次设置时间
        /// </summary>
        private static Int64 backTime = 0;
        /// <summary>
        /// 产生画线的ID
        /// </summary>
        /// <returns>唯一ID</returns>
        public static string AllocationItemID()
        {
            // The counter restarts whenever the time value changes and increments for calls that
            // get the same value. For example, three calls with one value get counters 0, 1 and 2.
            // The ID is a new Guid's text followed by the time, the counter and a literal "1".
            Int64 nowTime = KnTimeHelper.ConvertDateTimeInt(DateTime.Now);
            if (backTime != nowTime)
            {
                backTime = nowTime;
                locationMaxID = 0;
            }
            else
            {
                ++locationMaxID;
            }
            return Guid.NewGuid().ToString() + nowTime.ToString() + locationMaxID.ToString() + "1";
        }

        /// <summary>
        /// 启动画线
        /// </summary>
        public static void StartCustomDrawCenter()
        {
            List<CustomDrawSerializeObject> pcustomDraws = null;
            // If the file is missing, nothing is loaded; if it exists but cannot be read into a
            // list, an empty list is used.
            if (File.Exists(Resources.CustomDraw))
            {
                // The custom binder is passed to the binary loader along with the resource path.
                pcustomDraws = KnDealBinaryFile.LoadBinaryFile<List<CustomDrawSerializeObject>>(Resources.CustomDraw, new CustomDrawSerializeObjectBinder());
                if (pcustomDraws == null)
                    pcustomDraws = new List<CustomDrawSerializeObject>();
            }
            // Loading happens only into an empty registry, so calling this again after drawings
            // exist does not overwrite them.
            if (pcustomDraws != null && customDraws.Count < 1)
            {
                foreach (var item in pcustomDraws)
                {
                    // If a window Guid appears twice in the file, the first entry wins.
                    if (!customDraws.ContainsKey(item.Guid))
                    {
                        // ToDictionary throws ArgumentException if two drawings in one window
                        // share a cdID. An unknown drawing type comes back null from
                        // CopySerializableToThis and is stored as a null value. Loaded drawings
                        // have no factory or layer until the chart supplies them.
                        customDraws.Add(item.Guid, item.CustomDraws.ToDictionary(x => x.cdID, x => KnCustomDraw.CopySerializableToThis(x)));
                    }
                }
            }
        }
        /// <summary>
        /// 终止画线
        /// </summary>
        public static void DestoryCustomDrawCenter()
        {
            List<CustomDrawSerializeObject> pCustomDraws = new List<CustomDrawSerializeObject>();
            foreach (var item in customDraws)
            {
                // Every window's drawings are converted to their serializable form; this includes
                // windows whose dictionary is empty.
                pCustomDraws.Add(new CustomDrawSerializeObject { Guid = item.Key, CustomDraws = item.Value.Values.Select(x => x.CopyToSerializable()).ToList() });
            }
            // The list goes to the same resource path that StartCustomDrawCenter reads.
            KnDealBinaryFile.SaveBinaryFile<List<CustomDrawSerializeObject>>(pCustomDraws, Resources.CustomDraw);
        }

        /// <summary>
        /// 设置画线集合对象
        /// </summary>
        /// <param name="guid">窗口的唯一标识</param>
        /// <param name="item">画线对象</param>
        public static void SetCustomDraw(Guid guid, KnCustomDraw item)
        {
            // A drawing without an ID gets one here, which also changes the caller's object.
            if (item.cdID == String.Empty)
            {
                item.cdID = KnCustomDrawCenter.AllocationItemID();
            }
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            if (pCustomDraws.ContainsKey(item.cdID))
            {
                // The registry keeps a copy, so later changes to the caller's object are not seen
                // until SetCustomDraw is called again.
                pCustomDraws[item.cdID] = item.Copy();
            }
            else
            {
                pCustomDraws.Add(item.cdID, item.Copy());
            }
            if (OnReceiveCustomDrawInfo != null)
            {
                // Listeners receive yet another copy, with action 0, so they cannot change the
                // stored entry through it.
                OnReceiveCustomDrawInfo(guid, pCustomDraws[item.cdID].Copy(), 0);
            }
        }

        /// <summary>
        /// 这个主要功能是在指标换刀过后，刷新工厂以及画线工具的重绘
        /// <param name="guid">窗口的唯一标识</param>
        /// <param name="remove">是否移除画线对象</param>
        /// </summary>
        public static void Invalidate(Guid guid, bool remove)
        {
            // Every stored drawing is replayed to listeners with action 0, or action 1 when remove
            // is set. Stored instances are passed, not copies, and the window's dictionary is
            // cleared only after all notifications.
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            foreach (var item in pCustomDraws)
            {
                if (OnReceiveCustomDrawInfo != null)
                {
                    OnReceiveCustomDrawInfo(guid, item.Value, remove ? 1 : 0);
                }
            }
            if (remove)
            {
                pCustomDraws.Clear();
            }
        }

        /// <summary>
        /// 获取画线集合对象
        /// </summary>
        /// <param name="guid">窗口对象</param>
        /// <returns>画线集合对象</returns>
        public static Dictionary<string, KnCustomDraw> GetCustomDrawData(Guid guid)
        {
            // Looking up an unknown Guid creates and registers an empty dictionary, so any query
            // adds the window. The returned dictionary is the live one.
            Dictionary<string, KnCustomDraw> pCustomDraws = null;
            // 添加
            if (!customDraws.ContainsKey(guid))
            {
                pCustomDraws = new Dictionary<string, KnCustomDraw>();
                customDraws.Add(guid, pCustomDraws);
            }
            else
            {
                pCustomDraws = customDraws[guid];
            }
            return pCustomDraws;
        }

        /// <summary>
        /// 移除某个画线对象
        /// </summary>
        /// <param name="guid">标记对象</param>
        /// <param name="item">画线对象</param>
        public static void RemoveCustomDraw(Guid guid, KnCustomDraw item)
        {
            // Removal happens only if the ID is present. The notification carries a copy of the
            // caller's item, not the stored entry.
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            if (pCustomDraws.ContainsKey(item.cdID))
            {
                pCustomDraws.Remove(item.cdID);
                if (OnReceiveCustomDrawInfo != null)
                {
                    OnReceiveCustomDrawInfo(guid, item.Copy(), 1);
                }
            }
        }
        /// <summary>
        /// 根据指标名和品种名移除画线工具
        /// </summary>
        /// <param name="guid">窗口的唯一标识</param>
        /// <param name="indicatorName">指标名称</param>
        /// <param name="instrumentID">品种名称</param>
        public static void RemoveGroupCustomDraw(Guid guid, string instrumentID, int unit, int period, string indicatorName)
        {
            // Matching keys are collected first, because removing from a dictionary while
            // enumerating it throws InvalidOperationException.
            List<string> keyCopy = new List<string>();
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            foreach (var item in pCustomDraws.Values)
            {
                if (item.cdInstrumentID == instrumentID && item.cdUnit == unit && item.cdPeriod == period && item.cdIndicatorName == indicatorName)
                {
                    keyCopy.Add(item.cdID);
                }
            }
            foreach (var key in keyCopy)
            {
                if (pCustomDraws.ContainsKey(key))
                {
                    // Each listener gets a copy of the stored drawing, with action 1, before that
                    // drawing is removed.
                    if (OnReceiveCustomDrawInfo != null)
                    {
                        OnReceiveCustomDrawInfo(guid, pCustomDraws[key].Copy(), 1);
                    }
                    pCustomDraws.Remove(key);
                }
            }
        }

        /// <summary>
        /// 获取某个画线的信息
        /// </summary>
        /// <param name="guid">窗口的唯一标识</param>
        /// <param name="itemID">画线小标识</param>
        /// <returns>返回画线对象信息</returns>
        public static KnCustomDraw GetCustomDraw(Guid guid, string itemID)
        {
            // The stored instance itself is returned, so changes to it act on the registry
            // directly; a missing ID returns null.
            KnCustomDraw kd = null;
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            if (pCustomDraws.ContainsKey(itemID))
            {
                kd = pCustomDraws[itemID];
            }
            return kd;
        }

        /// <summary>
        /// 获取一组画线的信息
        /// </summary>
        /// <param name="guid">窗口的唯一标识</param>
        /// <param name="indicatorName">指标名称</param>
        /// <param name="instrumentID">品种</param>
        /// <returns>一组画线对象</returns>
        public static List<KnCustomDraw> GetGroupCustomDraw(Guid guid, string instrumentID, int unit, int period, string indicatorName)
        {
            // A drawing matches only when instrument, unit, period and indicator name are all
            // equal; each match is returned as a copy.
            List<KnCustomDraw> kds = new List<KnCustomDraw>();
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            foreach (var item in pCustomDraws.Values)
            {
                if (item.cdInstrumentID == instrumentID && item.cdUnit == unit && item.cdPeriod == period && item.cdIndicatorName == indicatorName)
                {
                    kds.Add(item.Copy());
                }
            }
            return kds;
        }

        /// <summary>
        /// 获取一组画线的信息
        /// </summary>
        /// <param name="instrumentID">品种ID</param>
        /// <param name="unit">K线度量单位</param>
        /// <param name="period">K线度量周期</param>
        /// <returns>画线对象集合</returns>
        public static List<KnCustomDraw> GetGroupCustomDraw(Guid guid, string instrumentID, int unit, int period)
        {
            // This overload ignores the indicator name, so drawings on every indicator of the same
            // instrument, unit and period are returned, as copies.
            List<KnCustomDraw> kds = new List<KnCustomDraw>();
            IDictionary<string, KnCustomDraw> pCustomDraws = GetCustomDrawData(guid);
            foreach (var item in pCustomDraws.Values)
            {
                if (item.cdInstrumentID == instrumentID && item.cdUnit == unit && item.cdPeriod == period)
                {
                    kds.Add(item.Copy());
                }
            }
            return kds;
        }
    }
}
