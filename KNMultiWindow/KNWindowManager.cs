/*
 * Holds the window configurations and layout nodes of every tab in two flat static lists, saves
 * them to a binary file, and builds nested split containers with plugin windows from them. Layout
 * nodes form a binary tree: each node has two slots, and each slot holds either a window
 * configuration (Value1/Value2) or a child node (Child1/Child2), with LayoutType recording which.
 * AddWindow and DeleteWindow change the layout tree and the live control tree in step.
 * LoadTabPageWindows rebuilds controls through the Handle methods and InitializeWindowContent,
 * which creates content through SetContent. Most mutating calls end in SaveConfig, and a timer
 * also saves when windows report pending changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using KNPlugin;
using System.Threading.Tasks;
using System.IO;
using DorriVik;
using ElteRio;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using TorriBex.KnMessageBox;

namespace KNMultiWindow
{
    /// <summary>
    /// 窗体管理，负责管理窗口，布局，配置等等
    /// </summary>
    public static class KNWindowManager
    {
        /// <summary>
        /// Relative path, so File.Exists, the loader and the writer resolve it against the
        /// process's current directory; LoadConfig and SaveConfig both use it.
        /// </summary>
        private const string tabPageWindowsDataPath = "DataConfig/TabPageWindows.dat";
        /// <summary>
        /// KNWindowConfiguration集合，保存窗口的数据
        /// </summary>
        private static List<KNWindowConfiguration> windowConfigurations = new List<KNWindowConfiguration>();

        /// <summary>
        /// KNWindowLayoutInfo集合，保存窗口的排列方式
        /// </summary>
        private static List<KNWindowLayoutInfo> windowLayoutInfos = new List<KNWindowLayoutInfo>();

        private static bool run = true;

        /// <summary>
        /// Maps each window control to the adapter of the content it currently hosts. SetContent
        /// adds the entry and RemoveContent drops it; lookups by adapter scan the values linearly.
        /// </summary>
        private static Dictionary<KNWindowControl, KnIAdapter> windowControlAdapters = new Dictionary<KNWindowControl, KnIAdapter>();

        /// <summary>
        /// Only key presence is read (ContainsKey), so the bool carries no meaning. This state is
        /// not part of what SaveConfig writes.
        /// </summary>
        private static Dictionary<KnIAdapter, bool> checkedAdapters = new Dictionary<KnIAdapter, bool>();
        /// <summary>
        /// Live IKNWindow instances per tab Guid, filled by SetContent and emptied by RemoveContent
        /// and DeleteWindow; entries are created on demand by GetTabWindowsContainer.
        /// </summary>
        private static Dictionary<Guid, List<IKNWindow>> tabWindows = new Dictionary<Guid, List<IKNWindow>>();
        /// <summary>
        /// While set, SetContent swaps in fixed parameters and skips the instance-limit check, and
        /// split layouts load their child subtree synchronously.
        /// </summary>
        private static bool isRunTest = false;

        /// <summary>
        /// Serializes the snapshot-and-write in SaveConfig so two saves never write the file at the
        /// same time.
        /// </summary>
        private static Object writeLock = new Object();

        /// <summary>
        /// Raised by SetContent after new content is bound to a control, with the hosting form, its
        /// configuration and the content type.
        /// </summary>
        public static event Action<Form, KNWindowConfiguration, Type> OnSetWindowContentType;
        /// <summary>
        /// Raised by RemoveContent and DeleteWindow while the content instance is still attached,
        /// so handlers can read its type.
        /// </summary>
        public static event Action<Form, KNWindowConfiguration, Type> OnRemoveWindowContentType;

        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the thread that first touched this class,
        /// and only while that thread pumps messages.
        /// </summary>
        static KNWindowManager()
        {
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += Timer_Tick;
            t.Start();
        }
        /// <summary>
        /// Polls every configuration's live instance. Any positive NeedSaveCount is reset to 0, and
        /// one save that also captures parameters runs if any was pending. Example: counts 2, 0 and
        /// 5 become 0, 0 and 0, count is 2, and SaveConfig(true) runs once.
        /// </summary>
        private static void Timer_Tick(object sender, EventArgs e)
        {
            int count = 0;
            foreach (KNWindowConfiguration config in windowConfigurations)
            {
                if (config.Instance != null && config.Instance.NeedSaveCount > 0)
                {
                    config.Instance.NeedSaveCount = 0;
                    count++;
                }
            }
            if (count > 0)
            {
                SaveConfig(true);
            }
        }
        /// <summary>
        /// Stress run: grows the window set from first to 50 controls by adding random types next
        /// to random existing windows, then deletes random windows until 5 remain. If the user asks
        /// to go on, it recurses with the first survivor.
        /// </summary>
        public static void RunTest(KNWindowControl first)
        {
            isRunTest = true;
            Type[] types = KNWindowManager.GetWindowTypes().Select(x => x.Item1).ToArray();
            List<KNWindowControl> windows = new List<KNWindowControl>();
            windows.Add(first);
            while(windows.Count < 50)
            {
                Random ran = new Random();
                int typeIndex = ran.Next(0, types.Length);
                // ran.Next(1, 4) yields 1, 2 or 3, cast directly to a KNWindowPosition value.
                KNWindowPosition position = (KNWindowPosition)ran.Next(1, 4);
                int windowIndex = ran.Next(0, windows.Count);
                // AddWindow returns null when the reference window's layout node refuses a split,
                // so only successful additions count toward the 50.
                KNWindowControl window = AddWindow(windows[windowIndex], types[typeIndex], position, null);
                if (window != null)
                {
                    windows.Add(window);
                }
            }

            // For a window whose node is OneControl, DeleteWindow only empties the content and
            // leaves the control in place, yet the control is still dropped from this list.
            while (windows.Count > 5)
            {
                int windowIndex = new Random().Next(0, windows.Count);
                KNWindowControl window = windows[windowIndex];
                DeleteWindow(window);
                windows.Remove(window);
            }
            if (MessageBox.Show("是否继续测试?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                RunTest(windows.First());
            }
            isRunTest = false;
        }

        /// <summary>
        /// 改变content的类型，但不移除窗口界面
        /// </summary>
        /// <param name="windowControl"></param>
        /// <param name="newType"></param>
        public static void ChangeContentType(KNWindowControl windowControl, Type newType)
        {
            // Reads the instrument currently shown by the window's adapter. If that is non-empty
            // and the new type is chart-like, SetContent replaces the content and passes the
            // instrument as the single InstrumentId parameter; otherwise nothing changes.
            KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(windowControl.Window);
            String instrumentId = adapter.GetAssignData(KnOperMessage.GETINSTRUMENT).ToString();
            if (String.IsNullOrEmpty(instrumentId) == false)
            {
                KeyValuePair<String, Object>[] parameters = new KeyValuePair<String, Object>[1];
                if (newType.IsChartControl())
                {
                    parameters[0] = new KeyValuePair<String, Object>("InstrumentId", instrumentId);
                    KNWindowManager.SetContent(windowControl.WindowConfiguration.TabGuid, windowControl, newType, parameters);
                }
            }
        }
        /// <summary>
        /// 获取选中的adapter
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static KnIAdapter[] GetCheckedAdapters(Guid guid)
        {
            // Maps each live window of the tab to its adapter and keeps those present in
            // checkedAdapters, in the order the windows were added to the tab. An unknown guid
            // registers an empty list as a side effect.
            return GetTabWindowsContainer(guid)
                .ToArray()
                .Select(x => KnAdapters.GetAdapterFromPlugin(x))
                .ToArray()
                .Where(x => checkedAdapters.ContainsKey(x)).ToArray();
        }

        /// <summary>
        /// 设置窗口为当前active的窗口
        /// </summary>
        /// <param name="knIAdapter"></param>
        public static void SetActiveWindow(KnIAdapter knIAdapter)
        {
            if (knIAdapter == null)
            {
                return;
            }
            // Reverse lookup from adapter to control; an adapter with no hosting control leaves
            // selection unchanged.
            KNWindowControl windowControl = windowControlAdapters.FirstOrDefault(x => x.Value == knIAdapter).Key;
            if (windowControl != null)
            {
                SetIsSelected(windowControl.WindowConfiguration, true);
            }
        }

        /// <summary>
        /// 自选窗口map
        /// </summary>
        private static IList<IKNWindow> GetTabWindowsContainer(Guid guid)
        {
            // Creating the list on demand means every guid yields a list and never null, but
            // querying any guid also registers an entry for it.
            if (tabWindows.ContainsKey(guid) == false)
            {
                List<IKNWindow> container = new List<IKNWindow>();
                tabWindows.Add(guid, container);
            }
            return tabWindows[guid];
        }
        public static IKNWindow[] GetTabWindows(Guid guid)
        {
            // Returns a copy, so callers such as RemoveTabPageWindows can iterate while
            // RemoveContent removes windows from the underlying list.
            return GetTabWindowsContainer(guid).ToArray();
        }

        /// <summary>
        /// 判断一个Type类型是不是ChartControl
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsChartControl(this Type type)
        {
            // Only the first KNWindowDescriptionAttribute declared directly on the type counts
            // (inherit is false). The type is chart-like when that attribute's adapter type is
            // chart, handicap or tick map; a type without the attribute is not.
            if (type == null)
            {
                throw new ArgumentNullException("window");
            }
            Object[] attributes = type.GetCustomAttributes(typeof(KNWindowDescriptionAttribute), false) as KNWindowDescriptionAttribute[];
            if (attributes.Length > 0)
            {
                KNWindowDescriptionAttribute attr = attributes[0] as KNWindowDescriptionAttribute;
                return attr.AdapterType == KnAdapter.ADAPTERCHART || attr.AdapterType == KnAdapter.ADAPTERHANDICAP || attr.AdapterType == KnAdapter.ADAPTERTICKMAP;
            }
            return false;
        }

        /// <summary>
        /// 判断一个Type类型是不是自选列表控件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsMarketGridControl(this Type type)
        {
            // Same attribute lookup as IsChartControl, but tests the window kind: true only for
            // KNWindowType.MarketGrid.
            if (type == null)
            {
                throw new ArgumentNullException("window");
            }
            Object[] attributes = type.GetCustomAttributes(typeof(KNWindowDescriptionAttribute), false) as KNWindowDescriptionAttribute[];
            return attributes.Length > 0 && (attributes[0] as KNWindowDescriptionAttribute).WindowType == KNWindowType.MarketGrid;
        }

        /// <summary>
        /// Null and non-chart windows are ignored. Only value true on an adapter not yet present
        /// adds it. Every other case, including true on an adapter already present, falls into the
        /// else branch and removes it.
        /// </summary>
        public static void SetIsChecked(this IKNWindow window, bool value)
        {
            if (window == null || window.GetType().IsChartControl() == false)
            {
                return;
            }

            KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(window);
            if (value && !checkedAdapters.ContainsKey(adapter))
            {
                checkedAdapters.Add(adapter, value);
            }
            else
            {
                checkedAdapters.Remove(adapter);
            }
            KNWindowManager.SaveConfig();
        }
        /// <summary>
        /// 设置当前窗口选中状态
        /// </summary>
        /// <param name="windowConfig"></param>
        /// <param name="value"></param>
        public static void SetIsSelected(this KNWindowConfiguration windowConfig, bool value)
        {
            // Whatever value is passed, a configuration that has a live instance ends up selected,
            // and every other configuration of the same tab is deselected. A configuration without
            // an instance is left untouched, and no save happens.
            if (windowConfig == null)
            {
                throw new ArgumentNullException(nameof(windowConfig));
            }
            if (windowConfig.Instance == null)
            {
                return;
            }

            Guid tabPageGuid = windowConfig.TabGuid;

            // Siblings are matched by reference inequality and equal TabGuid, so only windows of
            // the same tab lose selection.
            foreach (KNWindowConfiguration config in windowConfigurations.ToArray().Where(x => x != windowConfig && x.TabGuid == tabPageGuid))
            {
                config.IsSelected = false;
            }
            windowConfig.IsSelected = true;

            if (windowConfig.Instance != null)
            {
                KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(windowConfig.Instance);
                KnAdapter adapterType = adapter.GetAdapterType();
                // For chart, handicap and tick-map content, selection also asks the history
                // deal/consign adapter to load records for the selected instrument.
                if (adapterType == KnAdapter.ADAPTERCHART || adapterType == KnAdapter.ADAPTERHANDICAP || adapterType == KnAdapter.ADAPTERTICKMAP)
                {
                    String instrumentId = adapter.GetAssignData(KnOperMessage.GETINSTRUMENT).ToString();
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHISTORYDEALCONSIGN, KnOperMessage.REQUESTHISTORYDEALCONSIGN, instrumentId, false, false, true, true, KNTOffset.Unknown, KNTDirection.None, KNTHedgeFlag.Speculation, 0, "WindowModeAdapter");
                }
            }
            KNWindowManager.SaveConfig();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void LoadConfig()
        {
            // Loaded entries are appended to the existing lists rather than replacing them. A
            // missing file or a null load result leaves the lists unchanged. The loader is given
            // the object type's own serialization binder.
            if (File.Exists(tabPageWindowsDataPath))
            {
                WindowConfigurationBinaryObject wcbo = KnDealBinaryFile.LoadBinaryFile<WindowConfigurationBinaryObject>(tabPageWindowsDataPath, new WindowConfigurationBinaryObjectSerializationBinder());
                if (wcbo != null)
                {
                    windowConfigurations.AddRange(wcbo.WindowsConfigurationData);
                    windowLayoutInfos.AddRange(wcbo.WindowsLayoutInfoData);
                }
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        public static void SaveConfig(bool saveParameters = false)
        {
            // Takes array snapshots of both lists under the lock and writes them to the data file.
            // With saveParameters, each configuration with a live instance first gets a fresh copy
            // of that instance's parameters. The arrays hold the same configuration objects, so
            // this refresh also changes the in-memory list. A failure while copying one item is
            // swallowed so the rest still save; write errors reach the caller.
            try
            {
                WindowConfigurationBinaryObject wcbo = new WindowConfigurationBinaryObject();
                lock (writeLock)
                {
                    wcbo.WindowsConfigurationData = windowConfigurations.ToArray();
                    wcbo.WindowsLayoutInfoData = windowLayoutInfos.ToArray();
                    if (saveParameters)
                    {
                        foreach (KNWindowConfiguration item in wcbo.WindowsConfigurationData)
                        {
                            try
                            {
                                if (item.Instance != null)
                                {
                                    item.Parameters = new List<KeyValueObject>(item.Instance.Parameters.Select(x => new KeyValueObject() { Key = x.Key, Value = x.Value }));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    KnDealBinaryFile.SaveBinaryFile(wcbo, tabPageWindowsDataPath);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获取插件的窗口
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Tuple<Type, String>> GetWindowTypes()
        {
            // Lazy iterator: KnPlugins.GetWindowTypes runs at the first enumeration. Plugin types
            // without KNWindowDescriptionAttribute are skipped, so every yielded pair carries the
            // attribute's description.
            Type[] windowTypes = KnPlugins.GetWindowTypes();
            if (windowTypes == null || windowTypes.Length == 0)
            {
                yield break;
            }
            foreach (Type type in windowTypes)
            {
                string description = "未命名的窗口";
                KNWindowDescriptionAttribute descriptionAttr = type.GetCustomAttributes(false).FirstOrDefault(x => x is KNWindowDescriptionAttribute) as KNWindowDescriptionAttribute;
                if (descriptionAttr == null)
                {
                    continue;
                }
                description = descriptionAttr.Description;
                yield return new Tuple<Type, string>(type, description);
            }
        }

        /// <summary>
        /// 添加一个窗口
        /// </summary>
        /// <param name="control">参考的那个窗口</param>
        /// <param name="type">要添加的窗口类型</param>
        /// <param name="windowPosition">要添加窗口的方向</param>
        public static KNWindowControl AddWindow(KNWindowControl control, Type type, KNWindowPosition windowPosition, KNWindowConfiguration config)
        {
            // Preconditions: the reference control must be non-null, parented, given a real
            // position and bound to a configuration. A supplied config is used as is, with no
            // layout change here. Otherwise the layout tree is changed first, and a null result
            // means the reference node cannot be split, so the controls are left as they were.
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }
            if (control.Parent == null)
            {
                throw new InvalidOperationException("control必须添加到父控件");
            }
            if (windowPosition == KNWindowPosition.None)
            {
                throw new ArgumentException("windowPosition不能为KNWindowPosition.None");
            }
            if (control.WindowConfiguration == null)
            {
                throw new InvalidOperationException("control的WindowConfiguration不能为null");
            }

            if (config == null)
            {
                config = CreateWindowLayoutAndConfiguration(control.WindowConfiguration, windowPosition, type);
            }
            if (config == null)
            {
                return null;
            }

            KNWindowControl newWindowControl = new KNWindowControl(config);
            newWindowControl.Dock = DockStyle.Fill;
            // Wraps the reference control and the new one in a split container at the reference's
            // old place, in the order the layout just recorded.
            AddControlsToSplitContainer(control.Parent, control, newWindowControl, windowPosition);

            // Content is created only when a type was given. InitializeWindowContent reads the
            // type back from the configuration's TypeName, and the reference window's TabGuid is
            // used for it.
            if (type != null)
            {
                InitializeWindowContent(control.WindowConfiguration.TabGuid, newWindowControl);
            }

            SaveConfig();

            return newWindowControl;
        }

        /// <summary>
        /// 创建布局和window配置
        /// </summary>
        /// <param name="config1"></param>
        /// <param name="windowPosition"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static KNWindowConfiguration CreateWindowLayoutAndConfiguration(KNWindowConfiguration config1, KNWindowPosition windowPosition, Type type)
        {
            // Finds the node that holds config1. A missing node or a Split1Split2 node (which
            // holds no windows) returns null before anything is added. Otherwise it registers a
            // new configuration config2 for the type and places config1 and config2 side by side
            // in a Control1Control2 node. That node is config1's own node if it was OneControl;
            // otherwise a new node is created and takes over the slot config1 occupied.
            if (config1 == null)
            {
                throw new ArgumentNullException(nameof(config1));
            }
            if (windowPosition == KNWindowPosition.None)
            {
                throw new ArgumentException("windowPosition不能是KNWindowPosition.None");
            }
            KNWindowLayoutInfo layoutInfo = config1.LayoutInfo;
            if (layoutInfo == null)
            {
                return null;
            }
            if (layoutInfo.LayoutType == LayoutType.Split1Split2)
            {
                return null;
            }
            // TypeName stores the assembly-qualified name so Type.GetType in
            // InitializeWindowContent can resolve it after a restart; a null type gives an empty
            // window.
            KNWindowConfiguration config2 = new KNWindowConfiguration()
            {
                TabGuid = config1.TabGuid,
                Guid = Guid.NewGuid(),
                TypeName = type == null ? null : type.AssemblyQualifiedName,
                LayoutGuid = layoutInfo.Guid
            };
            windowConfigurations.Add(config2);
            if (layoutInfo != null && layoutInfo.LayoutType == LayoutType.OneControl)
            {
                layoutInfo.LayoutType = LayoutType.Control1Control2;
            }
            else
            {
                // The new child node is registered at once. The branches below hang it into the
                // parent slot that held config1: that Value slot is cleared to Guid.Empty and the
                // matching Child slot points to the new node.
                KNWindowLayoutInfo layoutInfo1 = new KNWindowLayoutInfo()
                {
                    Guid = Guid.NewGuid(),
                    LayoutType = LayoutType.Control1Control2
                };
                windowLayoutInfos.Add(layoutInfo1);
                switch (layoutInfo.LayoutType)
                {
                    case LayoutType.OneControl:
                        return null;
                    case LayoutType.Control1Control2:
                        // Example: node N is Control1Control2 holding A at index 0 and B at index
                        // 1; adding C to the right of A turns N into Split1Control2 with Child1
                        // the new node M, and M later receives A and C horizontally.
                        int valueIndex = layoutInfo.GetValueIndex(config1);
                        if (valueIndex == 0)
                        {
                            layoutInfo.LayoutType = LayoutType.Split1Control2;
                            layoutInfo.Value1Guid = Guid.Empty;
                            layoutInfo.Child1Guid = layoutInfo1.Guid;
                            layoutInfo1.ParentGuid = layoutInfo.Guid;
                        }
                        else if (valueIndex == 1)
                        {
                            layoutInfo.LayoutType = LayoutType.Control1Split2;
                            layoutInfo.Value2Guid = Guid.Empty;
                            layoutInfo.Child2Guid = layoutInfo1.Guid;
                            layoutInfo1.ParentGuid = layoutInfo.Guid;
                        }
                        else
                        {
                            // GetValueIndex returning neither 0 nor 1 means config1 is not stored
                            // in the node it points to, and the method throws instead of choosing
                            // a slot.
                            throw new Exception("数据错误");
                        }
                        layoutInfo = layoutInfo1;
                        break;
                    case LayoutType.Split1Control2:
                        // A Split1Control2 node holds its window only in slot 1, so that is the
                        // slot turned into a child; the result has children on both sides.
                        valueIndex = layoutInfo.GetValueIndex(config1);
                        if (valueIndex == 1)
                        {
                            layoutInfo.LayoutType = LayoutType.Split1Split2;
                            layoutInfo.Value2Guid = Guid.Empty;
                            layoutInfo.Child2Guid = layoutInfo1.Guid;
                            layoutInfo1.ParentGuid = layoutInfo.Guid;
                        }
                        layoutInfo = layoutInfo1;
                        break;
                    case LayoutType.Control1Split2:
                        // A Control1Split2 node holds its window only in slot 0, mirroring the
                        // case above.
                        valueIndex = layoutInfo.GetValueIndex(config1);
                        if (valueIndex == 0)
                        {
                            layoutInfo.LayoutType = LayoutType.Split1Split2;
                            layoutInfo.Value1Guid = Guid.Empty;
                            layoutInfo.Child1Guid = layoutInfo1.Guid;
                            layoutInfo1.ParentGuid = layoutInfo.Guid;
                        }
                        layoutInfo = layoutInfo1;
                        break;
                }
            }
            // Left and Top put the new window first, Right and Bottom second.
            // WindowOrientation.Horizontal means side by side, which the loaders turn into a
            // Windows Forms Orientation.Vertical splitter.
            switch (windowPosition)
            {
                case KNWindowPosition.Left:
                    layoutInfo.SetChildren(config2, config1, WindowOrientation.Horizontal);
                    break;
                case KNWindowPosition.Top:
                    layoutInfo.SetChildren(config2, config1, WindowOrientation.Vertical);
                    break;
                case KNWindowPosition.Right:
                    layoutInfo.SetChildren(config1, config2, WindowOrientation.Horizontal);
                    break;
                case KNWindowPosition.Bottom:
                    layoutInfo.SetChildren(config1, config2, WindowOrientation.Vertical);
                    break;
                case KNWindowPosition.None:
                default:
                    break;
            }
            SaveConfig();
            return config2;
        }

        /// <summary>
        /// 向SplitContainer中添加两个控件
        /// </summary>
        /// <param name="root">父窗体</param>
        /// <param name="control1"></param>
        /// <param name="control2"></param>
        /// <param name="windowPosition"></param>
        private static void AddControlsToSplitContainer(Control root, Control control1, Control control2, KNWindowPosition windowPosition)
        {
            // Replaces control1 in root with a new split container that holds control1 and
            // control2. Left and Top put control2 in Panel1; Right and Bottom put it in Panel2,
            // matching SetChildren's order so a reload rebuilds the same arrangement. AddWindow
            // rejects None before it reaches here.
            if (root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }
            if (control1 == null)
            {
                throw new ArgumentNullException(nameof(control1));
            }
            if (control2 == null)
            {
                throw new ArgumentNullException(nameof(control2));
            }

            root.Controls.Remove(control1);

            KNSplitContainer splitContainer = new KNSplitContainer();
            splitContainer.SplitterWidth = 2;

            switch (windowPosition)
            {
                case KNWindowPosition.Left:
                    control1.Dock = DockStyle.Fill;
                    // In Windows Forms, Orientation.Vertical means a vertical splitter bar with
                    // the panels side by side.
                    splitContainer.Orientation = Orientation.Vertical;
                    splitContainer.Panel1.Controls.Add(control2);
                    splitContainer.Panel2.Controls.Add(control1);
                    break;
                case KNWindowPosition.Top:
                    control1.Dock = DockStyle.Fill;
                    splitContainer.Orientation = Orientation.Horizontal;
                    splitContainer.Panel1.Controls.Add(control2);
                    splitContainer.Panel2.Controls.Add(control1);
                    break;
                case KNWindowPosition.Right:
                    control1.Dock = DockStyle.Fill;
                    splitContainer.Orientation = Orientation.Vertical;
                    splitContainer.Panel1.Controls.Add(control1);
                    splitContainer.Panel2.Controls.Add(control2);
                    break;
                case KNWindowPosition.Bottom:
                    control1.Dock = DockStyle.Fill;
                    splitContainer.Orientation = Orientation.Horizontal;
                    splitContainer.Panel1.Controls.Add(control1);
                    splitContainer.Panel2.Controls.Add(control2);
                    break;
            }
            splitContainer.Dock = DockStyle.Fill;
            root.Controls.Add(splitContainer);
        }
        /// <summary>
        /// 获取按位置获取分割窗体
        /// </summary>
        /// <param name="windowPosition"></param>
        /// <returns></returns>
        private static SplitContainer GetEmptySplitContainer(KNWindowPosition windowPosition)
        {
            // Empty split container for the loaders, oriented by position as in
            // AddControlsToSplitContainer. Other positions keep the orientation the container was
            // constructed with.
            KNSplitContainer splitContainer = new KNSplitContainer();
            splitContainer.SplitterWidth = 2;
            switch (windowPosition)
            {
                case KNWindowPosition.Left:
                    splitContainer.Orientation = Orientation.Vertical;
                    break;
                case KNWindowPosition.Top:
                    splitContainer.Orientation = Orientation.Horizontal;
                    break;
                case KNWindowPosition.Right:
                    splitContainer.Orientation = Orientation.Vertical;
                    break;
                case KNWindowPosition.Bottom:
                    splitContainer.Orientation = Orientation.Horizontal;
                    break;
                default:
                    break;
            }
            splitContainer.Dock = DockStyle.Fill;
            return splitContainer;
        }
        /// <summary>
        /// 删除窗口
        /// </summary>
        /// <param name="control">要删除的控件</param>
        public static void DeleteWindow(KNWindowControl control)
        {
            // Removes a window slot from both the layout tree and the control tree. In a
            // OneControl node the window is the tab's only one, so only its content is removed and
            // the control stays. Otherwise the sibling of the deleted window, which is a window or
            // a subtree, takes the place of the split that held both.
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }

            KNWindowLayoutInfo layoutInfo = control.WindowConfiguration.LayoutInfo;
            KNWindowLayoutInfo layoutInfoClone = new KNWindowLayoutInfo();
            layoutInfoClone.ParentGuid = layoutInfo.ParentGuid;
            layoutInfoClone.Value1Guid = layoutInfo.Value1Guid;
            layoutInfoClone.Value2Guid = layoutInfo.Value2Guid;
            layoutInfoClone.Child1Guid = layoutInfo.Child1Guid;
            layoutInfoClone.Child2Guid = layoutInfo.Child2Guid;
            layoutInfoClone.Guid = layoutInfo.Guid;
            layoutInfoClone.LayoutType = layoutInfo.LayoutType;
            layoutInfoClone.Orientation = layoutInfo.Orientation;

            int indexOfValueIndex = -1;

            // Slot of the deleted window in its node: 0 or 1. It selects which sibling survives
            // below.
            indexOfValueIndex = layoutInfo.GetValueIndex(control.WindowConfiguration);

            KNWindowConfiguration windowConfiguration = control.WindowConfiguration;
            KNWindowConfiguration windowConfigurationRemainToParent = null;
            switch (layoutInfo.LayoutType)
            {
                case LayoutType.OneControl:
                    RemoveContent(windowConfiguration.TabGuid, control);
                    SaveConfig();
                    return;
                // Both slots hold windows, and the other window survives. At the root the node
                // falls back to OneControl with the survivor in slot 0. Deeper down, the survivor
                // moves into the parent's slot that pointed at this node, and this node is
                // discarded.
                case LayoutType.Control1Control2:
                    if (indexOfValueIndex == 0)
                    {
                        windowConfigurationRemainToParent = layoutInfo.Value2;
                    }
                    else if (indexOfValueIndex == 1)
                    {
                        windowConfigurationRemainToParent = layoutInfo.Value1;
                    }
                    if (layoutInfo.Parent == null)
                    {
                        layoutInfo.LayoutType = LayoutType.OneControl;
                        layoutInfo.SetValue(0, windowConfigurationRemainToParent);
                        layoutInfo.SetValue(1, null);
                    }
                    else
                    {
                        int layoutInfoIndex = layoutInfo.Parent.GetChildIndex(layoutInfo);
                        layoutInfo.Parent.SetChildValue(layoutInfoIndex, null);
                        windowConfigurationRemainToParent.LayoutGuid = layoutInfo.Parent.Guid;
                        // The parent's new type depends on whether its other slot still holds a
                        // child node. Example: parent P is Split1Split2 with this node N as Child1
                        // and Q as Child2; N holds A and B, and deleting A makes B P's Value1 and
                        // P becomes Control1Split2.
                        if (layoutInfoIndex == 0)
                        {
                            layoutInfo.Parent.Value1Guid = windowConfigurationRemainToParent.Guid;
                            if (layoutInfo.Parent.Child2 == null)
                            {
                                layoutInfo.Parent.LayoutType = LayoutType.Control1Control2;
                            }
                            else
                            {
                                layoutInfo.Parent.LayoutType = LayoutType.Control1Split2;
                            }
                        }
                        else if (layoutInfoIndex == 1)
                        {
                            layoutInfo.Parent.Value2Guid = windowConfigurationRemainToParent.Guid;
                            if (layoutInfo.Parent.Child1 == null)
                            {
                                layoutInfo.Parent.LayoutType = LayoutType.Control1Control2;
                            }
                            else
                            {
                                layoutInfo.Parent.LayoutType = LayoutType.Split1Control2;
                            }
                        }
                        windowLayoutInfos.Remove(layoutInfo);
                    }

                    break;
                // These nodes hold one window and one child subtree; deleting the window promotes
                // the subtree into this node's place.
                case LayoutType.Split1Control2:
                case LayoutType.Control1Split2:

                    if (layoutInfo.Parent == null)
                    {
                        KNWindowLayoutInfo childLayoutInfo = null;
                        if (indexOfValueIndex == 0)
                        {
                            childLayoutInfo = layoutInfo.Child2;
                        }
                        else if (indexOfValueIndex == 1)
                        {
                            childLayoutInfo = layoutInfo.Child1;
                        }
                        if (childLayoutInfo != null)
                        {
                            childLayoutInfo.ParentGuid = Guid.Empty;
                            // The promoted child inherits the root's Guid because the tab locates
                            // its root by a fixed Guid (see GetDefaultLayoutInfo and
                            // LoadTabPageWindows). Its direct windows and children must then be
                            // re-pointed to that Guid.
                            childLayoutInfo.Guid = layoutInfo.Guid;
                            if (childLayoutInfo.LayoutType == LayoutType.Split1Split2)
                            {
                                childLayoutInfo.Child1.ParentGuid = childLayoutInfo.Guid;
                                childLayoutInfo.Child2.ParentGuid = childLayoutInfo.Guid;
                            }
                            else if (childLayoutInfo.LayoutType == LayoutType.Control1Control2)
                            {
                                childLayoutInfo.Value1.LayoutGuid = childLayoutInfo.Guid;
                                childLayoutInfo.Value2.LayoutGuid = childLayoutInfo.Guid;
                            }
                            else if (childLayoutInfo.LayoutType == LayoutType.Control1Split2)
                            {
                                childLayoutInfo.Value1.LayoutGuid = childLayoutInfo.Guid;
                                childLayoutInfo.Child2.ParentGuid = childLayoutInfo.Guid;
                            }
                            else if (childLayoutInfo.LayoutType == LayoutType.Split1Control2)
                            {
                                childLayoutInfo.Value2.LayoutGuid = childLayoutInfo.Guid;
                                childLayoutInfo.Child1.ParentGuid = childLayoutInfo.Guid;
                            }
                        }
                    }
                    else
                    {
                        int layoutInfoIndex = layoutInfo.Parent.GetChildIndex(layoutInfo);
                        // Deeper down, the subtree is attached to the grandparent in this node's
                        // slot and takes this node's parent Guid.
                        KNWindowLayoutInfo childLayoutInfo = indexOfValueIndex == 0 ? layoutInfo.Child2 : layoutInfo.Child1;
                        layoutInfo.Parent.SetChildValue(layoutInfoIndex, childLayoutInfo);
                        childLayoutInfo.ParentGuid = layoutInfo.ParentGuid;
                    }
                    windowLayoutInfos.Remove(layoutInfo);
                    break;
                // Split1Split2 nodes hold no windows, so a window control can never point to one.
                case LayoutType.Split1Split2:
                    throw new Exception("拆分容器不应该到这里");
            }
            GetTabWindowsContainer(windowConfiguration.TabGuid).Remove(control.Window);
            // Focus passes to the tab's first remaining window, in the order windows were added.
            ElteRio.UI.InputManager.SetActiveAdapter(control.FindForm(), KnAdapters.GetAdapterFromPlugin(GetTabWindows(windowConfiguration.TabGuid).FirstOrDefault()));
            int count = windowConfigurations.Count(x => x.TabGuid == control.WindowConfiguration.TabGuid);

            // The control sits in a panel of a KNSplitContainer, since every non-OneControl window
            // was placed into one by AddWindow or the loaders. The container is replaced in its
            // parent by whatever control remains in the other panel.
            KNSplitContainer container = control.Parent.Parent as KNSplitContainer;
            Control parent = container.Parent;
            Control remainControl = null;

            if (container.Panel1.Controls.Contains(control))
            {
                container.Panel1.Controls.Remove(control);
                remainControl = container.Panel2.Controls[0];
            }
            else if (container.Panel2.Controls.Contains(control))
            {
                container.Panel2.Controls.Remove(control);
                remainControl = container.Panel1.Controls[0];
            }
            parent.Controls.Remove(container);
            parent.Controls.Add(remainControl);
            if (control.Window != null)
            {
                // Content is uninitialized and the removal event raised only after the control
                // tree has been rearranged; the configuration is dropped last, then saved.
                control.Window.UnInitialize();
            }
            if (OnRemoveWindowContentType != null && control.Window != null)
            {
                OnRemoveWindowContentType(control.FindForm(), control.WindowConfiguration, control.Window.GetType());
            }
            windowConfigurations.Remove(control.WindowConfiguration);
            SaveConfig();
        }


        /// <summary>
        /// 判断这个Type是否有实例限制
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool HasInstanceLimit(Guid tabGuid, Type type)
        {
            // True only when the type's description attribute sets HasInstanceLimit and the tab
            // already hosts a window of exactly this type; subclasses are not counted. SetContent
            // uses it to refuse a second instance.
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (type.GetCustomAttributes(typeof(KNWindowDescriptionAttribute), false)
            .Select(x => x as KNWindowDescriptionAttribute)
            .FirstOrDefault()
            .HasInstanceLimit)
            {
                if (GetTabWindowsContainer(tabGuid).Any(x => x.GetType() == type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取一个adapter的windowControl
        /// </summary>
        /// <param name="knIAdapter"></param>
        /// <returns></returns>
        public static KNWindowControl GetWindowControl(KnIAdapter knIAdapter)
        {
            // Linear reverse search of windowControlAdapters; an unknown adapter yields the
            // default pair, whose Key is null.
            if (knIAdapter == null)
            {
                return null;
            }
            return windowControlAdapters.FirstOrDefault(x => x.Value == knIAdapter).Key;
        }

        /// <summary>
        /// 设置窗口中的content
        /// </summary>
        /// <param name="type"></param>
        /// <param name="windowControl"></param>
        public static void SetContent(Guid tabGuid, KNWindowControl windowControl, Type type, KeyValuePair<String, Object>[] parameters)
        {
            // Replaces the control's content with a new instance of type. The type must expose a
            // public static CreateInstance that takes the hosting form and the parameter array and
            // returns an IKNWindow. If no instance comes back, the whole window slot is deleted
            // through DeleteWindow.
            if (isRunTest)
            {
                // Test mode overrides the parameters with a fixed instrument, chosen by a
                // case-sensitive substring match on the type name, checked in this order.
                if (type.Name.Contains("Candlestick"))
                {
                    parameters = new KeyValuePair<String, Object>[1] { new KeyValuePair<String, Object>("InstrumentId", "IC1809") };
                }
                else
                if (type.Name.Contains("Tick"))
                {
                    parameters = new KeyValuePair<String, Object>[1] { new KeyValuePair<String, Object>("InstrumentId", "IC1809") };
                }
                else
                if (type.Name.Contains("Handicap"))
                {
                    parameters = new KeyValuePair<String, Object>[1] { new KeyValuePair<String, Object>("InstrumentId", "IC1809") };
                }
                else
                if (type.Name.Contains("MarketGrid"))
                {
                    parameters = new KeyValuePair<String, Object>[1] { new KeyValuePair<String, Object>("Instruments", new List<String>() { "IC1809" }) };
                }
            }
            else
            {
                // Outside test mode a limited type already present in the tab triggers a dialog.
                // The method returns before the existing content is touched.
                if (isRunTest == false && HasInstanceLimit(tabGuid, type))
                {
                    KnMessageShow.ShowDialog("一个选项卡内只能创建一个自选列表。", String.Empty);
                    return;
                }
            }
            // The old content is removed before the new one is created, so windowControlAdapters
            // never receives a duplicate key for this control.
            RemoveContent(tabGuid, windowControl);
            IKNWindow window = null;

            MethodInfo method = type.GetMethod("CreateInstance", BindingFlags.Static | BindingFlags.Public);
            if (method != null)
            {
                Form form = windowControl.FindForm();
                if (form == null)
                {
                    throw new InvalidOperationException("必须把windowControl添加到Form中");
                }
                window = method.Invoke(null, new object[] { form, parameters }) as IKNWindow;
            }
            if (window == null)
            {
                DeleteWindow(windowControl);
                return;
            }
            // On activation: the realtime timer of the previously active chart adapter is stopped
            // if focus moves to a different adapter. This control is then selected, focused and
            // registered as the form's active adapter, and chart-like content requests history
            // records for its instrument.
            window.Actived += (s, e) =>
            {
                KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(window);
                KnIAdapter active = ElteRio.UI.InputManager.GetActiveAdapter(windowControl.FindForm());
                if (active != null && adapter != active)
                {
                    if (active.GetAdapterType() == KnAdapter.ADAPTERCHART)
                    {
                        active.SendMessage(KnOperMessage.REALTIMETIMERSTOP);
                    }
                }
                windowControl.IsSelected = true;
                KNWindowManager.SetIsSelected(windowControl.WindowConfiguration, true);
                windowControl.Focus();
                ElteRio.UI.InputManager.SetActiveAdapter(windowControl.FindForm(), adapter);
                ElteRio.UI.InputManager.SetIsHandleMessage(windowControl.FindForm(), true);
                KnAdapter adapterType = adapter.GetAdapterType();
                if (adapterType == KnAdapter.ADAPTERCHART || adapterType == KnAdapter.ADAPTERHANDICAP || adapterType == KnAdapter.ADAPTERTICKMAP)
                {
                    String instrumentId = adapter.GetAssignData(KnOperMessage.GETINSTRUMENT).ToString();
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHISTORYDEALCONSIGN, KnOperMessage.REQUESTHISTORYDEALCONSIGN, instrumentId, false, false, true, true, KNTOffset.Unknown, KNTDirection.None, KNTHedgeFlag.Speculation, 0, "WindowModeAdapter");
                }
            };

            System.EventHandler OnWindowLoaded = null;
            // Kept attached, so WindowModeInitialize runs each time the window raises Loaded.
            OnWindowLoaded = (s, e) =>
            {
                window.WindowModeInitialize();
            };
            window.Loaded += OnWindowLoaded;
            windowControl.Window = window;
            windowControl.WindowConfiguration.Instance = window;
            // Stores the actual instance's type name, which may differ from type if CreateInstance
            // returned a subclass; reloads recreate that type.
            windowControl.WindowConfiguration.TypeName = window.GetType().AssemblyQualifiedName;
            GetTabWindowsContainer(tabGuid).Add(window);
            if (OnSetWindowContentType != null)
            {
                OnSetWindowContentType(windowControl.FindForm(), windowControl.WindowConfiguration, window.GetType());
            }
            // Selection is set before the adapter mapping is added, then the new state is saved.
            windowControl.WindowConfiguration.SetIsSelected(true);
            windowControlAdapters.Add(windowControl, KnAdapters.GetAdapterFromPlugin(window));
            SaveConfig();
        }
        /// <summary>
        /// 移除content，设置为空窗体
        /// </summary>
        /// <param name="tabGuid"></param>
        /// <param name="windowControl"></param>
        private static void RemoveContent(Guid tabGuid, KNWindowControl windowControl)
        {
            // No-op when the control is empty. Otherwise it releases the candlestick configuration
            // keyed by the adapter's GUID, raises the removal event, clears the configuration so a
            // reload finds an empty slot, uninitializes the content and disposes it if it is a
            // Control.
            if (windowControl.Window != null)
            {
                KNWindowConfiguration windowConfiguration = windowControl.WindowConfiguration;
                if (windowControl.Window != null)
                {
                    KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(windowControl.Window);
                    if (adapter != null)
                    {
                        // GETGUID must return a boxed Guid; the unboxing cast throws for any other
                        // value.
                        KNCandlestickConfigObject.RemoveConfig((Guid)adapter.GetAssignData(KnOperMessage.GETGUID));
                    }
                }

                if (OnRemoveWindowContentType != null)
                {
                    OnRemoveWindowContentType(windowControl.FindForm(), windowControl.WindowConfiguration, windowControl.Window.GetType());
                }

                windowConfiguration.IsChecked = false;
                windowConfiguration.Parameters = null;
                windowConfiguration.Instance = null;
                windowConfiguration.TypeName = null;
                windowControl.Window.UnInitialize();
                Control control = windowControl.Window as Control;
                if (control != null)
                {
                    control.Dispose();
                }
                if (windowControl.WindowConfiguration.IsSelected)
                {
                    windowControl.IsSelected = false;
                    // Instance was set to null above, so this call returns at SetIsSelected's
                    // Instance check; only the control's own IsSelected flag changes here.
                    windowConfiguration.SetIsSelected(false);
                }
                // Must run while windowControl.Window still refers to the content, since the list
                // entry is matched by that reference.
                GetTabWindowsContainer(tabGuid).Remove(windowControl.Window);
                windowControlAdapters.Remove(windowControl);
                windowControl.Window = null;
                ElteRio.UI.InputManager.SetActiveAdapter(windowControl.FindForm(), KnAdapters.GetAdapterFromPlugin(GetTabWindows(tabGuid).FirstOrDefault()));
                // This configuration's Instance is already null, so the parameter refresh in
                // SaveConfig skips it and its Parameters stay null.
                SaveConfig(true);
            }
        }

        /// <summary>
        /// 读取布局
        /// </summary>
        /// <param name="tabGuid"></param>
        /// <param name="root"></param>
        /// <param name="rootLayoutInfoGuid"></param>
        public static Boolean LoadTabPageWindows(Guid tabGuid, Control root, Guid rootLayoutInfoGuid)
        {
            // Recursively builds controls under root for the node with this Guid. Returns false
            // for an unknown node, or when the node's window slots do not match its LayoutType;
            // that check logs to the console and leaves the controls built so far in place. A true
            // result can arrive before deferred subtrees have loaded.
            KNWindowLayoutInfo rootLayoutInfo = GetWindowLayoutInfo(rootLayoutInfoGuid);
            if (rootLayoutInfo == null)
            {
                return false;
            }
            switch (rootLayoutInfo.LayoutType)
            {
                case LayoutType.OneControl:
                    LoadDefaultControl(tabGuid, root, rootLayoutInfo);
                    break;
                case LayoutType.Control1Control2:
                    if (rootLayoutInfo.Value1 == null || rootLayoutInfo.Value2 == null)
                    {
                        Console.WriteLine("窗口数据错误");
                        return false;
                    }
                    HandleControl1Control2(tabGuid, root, rootLayoutInfo);
                    break;
                case LayoutType.Split1Control2:
                    // Split1Control2 must have no window in slot 1's partner position: Value1
                    // empty and Value2 set; the other cases check their own patterns the same way.
                    if (rootLayoutInfo.Value1 != null || rootLayoutInfo.Value2 == null)
                    {
                        Console.WriteLine("窗口数据错误");
                        return false;
                    }
                    HandleSplit1Control2(tabGuid, root, rootLayoutInfo);
                    break;
                case LayoutType.Control1Split2:
                    if (rootLayoutInfo.Value1 == null || rootLayoutInfo.Value2 != null)
                    {
                        Console.WriteLine("窗口数据错误");
                        return false;
                    }
                    HandleControl1Split2(tabGuid, root, rootLayoutInfo);
                    break;
                case LayoutType.Split1Split2:
                    if (rootLayoutInfo.Value1 != null || rootLayoutInfo.Value2 != null)
                    {
                        Console.WriteLine("窗口数据错误");
                        return false;
                    }
                    HandleSplit1Split2(tabGuid, root, rootLayoutInfo);
                    break;
            }
            return true;
        }
        /// <summary>
        /// 处理控件类型为Split1Split2的情况
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowLayoutInfo"></param>
        private static void HandleSplit1Split2(Guid tabGuid, Control root, KNWindowLayoutInfo windowLayoutInfo)
        {
            // Both children are subtrees, loaded synchronously in order; their return values are
            // not checked.
            KNWindowPosition windowPosition = KNWindowPosition.None;
            switch (windowLayoutInfo.Orientation)
            {
                case WindowOrientation.Horizontal:
                    windowPosition = KNWindowPosition.Right;
                    break;
                case WindowOrientation.Vertical:
                    windowPosition = KNWindowPosition.Bottom;
                    break;
            }
            SplitContainer splitContainer = GetEmptySplitContainer(windowPosition);
            root.Controls.Add(splitContainer);
            LoadTabPageWindows(tabGuid, splitContainer.Panel1, windowLayoutInfo.Child1.Guid);
            LoadTabPageWindows(tabGuid, splitContainer.Panel2, windowLayoutInfo.Child2.Guid);
        }

        /// <summary>
        /// 处理控件类型为HandleControl1Control2的情况
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowLayoutInfo"></param>
        private static void HandleControl1Control2(Guid tabGuid, Control root, KNWindowLayoutInfo windowLayoutInfo)
        {
            // Horizontal maps to Right, giving a side-by-side splitter; Vertical maps to Bottom,
            // giving panels stacked one above the other.
            KNWindowPosition windowPosition = KNWindowPosition.None;
            switch (windowLayoutInfo.Orientation)
            {
                case WindowOrientation.Horizontal:
                    windowPosition = KNWindowPosition.Right;
                    break;
                case WindowOrientation.Vertical:
                    windowPosition = KNWindowPosition.Bottom;
                    break;
            }
            SplitContainer splitContainer = GetEmptySplitContainer(windowPosition);
            root.Controls.Add(splitContainer);
            KNWindowControl control1 = CreateAndInitializeWindowControl(tabGuid, splitContainer.Panel1, windowLayoutInfo.Value1);
            KNWindowControl control2 = CreateAndInitializeWindowControl(tabGuid, splitContainer.Panel2, windowLayoutInfo.Value2);
        }

        /// <summary>
        /// 创建并初始化一个WindowControl
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowConfiguration1"></param>
        /// <returns></returns>
        private static KNWindowControl CreateAndInitializeWindowControl(Guid tabGuid, Control root, KNWindowConfiguration windowConfiguration1)
        {
            // The control is parented before its content is created, because SetContent needs
            // FindForm to return the hosting form.
            KNWindowControl control1 = new KNWindowControl(windowConfiguration1);
            control1.Dock = DockStyle.Fill;
            root.Controls.Add(control1);
            InitializeWindowContent(tabGuid, control1);
            return control1;
        }

        /// <summary>
        /// 加载只有一个窗口的布局
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowLayoutInfo"></param>
        private static KNWindowControl LoadDefaultControl(Guid tabGuid, Control root, KNWindowLayoutInfo windowLayoutInfo)
        {
            // Uses only slot 0 (Value1), where OneControl nodes and DeleteWindow's root collapse
            // keep the window.
            KNWindowControl control1 = new KNWindowControl(windowLayoutInfo.Value1);
            control1.Dock = DockStyle.Fill;
            root.Controls.Add(control1);
            InitializeWindowContent(tabGuid, control1);
            return control1;
        }

        /// <summary>
        /// 处理控件类型为HandleControl1Split2的情况
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowLayoutInfo"></param>
        private static void HandleControl1Split2(Guid tabGuid, Control root, KNWindowLayoutInfo windowLayoutInfo)
        {
            KNWindowPosition windowPosition = KNWindowPosition.None;
            switch (windowLayoutInfo.Orientation)
            {
                case WindowOrientation.Horizontal:
                    windowPosition = KNWindowPosition.Right;
                    break;
                case WindowOrientation.Vertical:
                    windowPosition = KNWindowPosition.Bottom;
                    break;
            }
            SplitContainer splitContainer = GetEmptySplitContainer(windowPosition);
            root.Controls.Add(splitContainer);
            // The window side loads now. The subtree is queued to the thread pool, which marshals
            // back with root.Invoke, so it builds on root's UI thread after this call returns.
            // root needs a window handle by then.
            KNWindowControl control1 = CreateAndInitializeWindowControl(tabGuid, splitContainer.Panel1, windowLayoutInfo.Value1);
            if (isRunTest)
            {
                // In test mode the subtree loads synchronously, so RunTest's next step sees the
                // complete control tree.
                LoadTabPageWindows(tabGuid, splitContainer.Panel2, windowLayoutInfo.Child2.Guid);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    root.Invoke(new Action(() =>
                    {
                        LoadTabPageWindows(tabGuid, splitContainer.Panel2, windowLayoutInfo.Child2.Guid);
                    }));
                });
            }
        }
        /// <summary>
        /// 处理控件类型为Split1Control2的情况
        /// </summary>
        /// <param name="root"></param>
        /// <param name="windowLayoutInfo"></param>
        private static void HandleSplit1Control2(Guid tabGuid, Control root, KNWindowLayoutInfo windowLayoutInfo)
        {
            KNWindowPosition windowPosition = KNWindowPosition.None;
            switch (windowLayoutInfo.Orientation)
            {
                case WindowOrientation.Horizontal:
                    windowPosition = KNWindowPosition.Right;
                    break;
                case WindowOrientation.Vertical:
                    windowPosition = KNWindowPosition.Bottom;
                    break;
            }
            SplitContainer splitContainer = GetEmptySplitContainer(windowPosition);
            root.Controls.Add(splitContainer);
            // Mirror of HandleControl1Split2: the window in Panel2 loads now and the subtree in
            // Panel1 is deferred unless testing.
            KNWindowControl control2 = CreateAndInitializeWindowControl(tabGuid, splitContainer.Panel2, windowLayoutInfo.Value2);
            if (isRunTest)
            {
                LoadTabPageWindows(tabGuid, splitContainer.Panel1, windowLayoutInfo.Child1.Guid);
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    root.Invoke(new Action(() =>
                    {
                        LoadTabPageWindows(tabGuid, splitContainer.Panel1, windowLayoutInfo.Child1.Guid);
                    }));
                });
            }
        }

        /// <summary>
        /// 初始化窗口内容
        /// </summary>
        /// <param name="tabGuid"></param>
        /// <param name="newWindowControl"></param>
        public static void InitializeWindowContent(Guid tabGuid, KNWindowControl newWindowControl)
        {
            // Does nothing for a null control, a missing configuration, an empty TypeName, or a
            // type name Type.GetType cannot resolve. Otherwise saved KeyValueObject parameters
            // become key/value pairs for SetContent; when none were saved, null parameters are
            // passed.
            if (newWindowControl == null)
            {
                return;
            }
            KNWindowConfiguration config = newWindowControl.WindowConfiguration;
            if (config == null)
            {
                return;
            }
            if (config.TypeName != null)
            {
                Type type = Type.GetType(config.TypeName);
                if (type != null)
                {
                    KeyValuePair<String, Object>[] parameters = null;
                    if (config.Parameters != null)
                    {
                        parameters = config.Parameters.Select(x => new KeyValuePair<String, Object>(x.Key, x.Value)).ToArray();
                    }

                    SetContent(tabGuid, newWindowControl, type, parameters);
                }
            }
        }

        /// <summary>
        /// 交换两个窗口的布局
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        public static void Swap(KNWindowConfiguration first, KNWindowConfiguration second)
        {
            // Exchanges the slots of two windows of the same tab; windows from different tabs are
            // ignored. Both may sit in the same node, in which case its two slots trade places.
            // Only the layout data changes here.
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }
            if (second == null)
            {
                throw new ArgumentNullException("second");
            }
            if (first.TabGuid != second.TabGuid)
            {
                return;
            }
            KNWindowLayoutInfo firstLayoutInfo = windowLayoutInfos.FirstOrDefault(x => x.HasValue(first));
            KNWindowLayoutInfo secondLayoutInfo = windowLayoutInfos.FirstOrDefault(x => x.HasValue(second));
            int firstIndex = firstLayoutInfo.GetValueIndex(first);
            int secondIndex = secondLayoutInfo.GetValueIndex(second);
            firstLayoutInfo.SetValue(firstIndex, second);
            secondLayoutInfo.SetValue(secondIndex, first);
            SaveConfig();
        }

        /// <summary>
        /// Returns the tab's root node, creating it on first use with the given Guid and one empty
        /// configuration in slot 0 so the tab always has a window to show.
        /// </summary>
        public static KNWindowLayoutInfo GetDefaultLayoutInfo(Guid tabGuid, Guid rootLayoutInfoGuid)
        {
            KNWindowLayoutInfo rootLayoutInfo = GetWindowLayoutInfo(rootLayoutInfoGuid);
            if (rootLayoutInfo == null)
            {
                rootLayoutInfo = new KNWindowLayoutInfo();
                rootLayoutInfo.Guid = rootLayoutInfoGuid;
                KNWindowConfiguration defaultConfiguration = new KNWindowConfiguration();
                defaultConfiguration.Guid = Guid.NewGuid();
                defaultConfiguration.TabGuid = tabGuid;
                defaultConfiguration.LayoutGuid = rootLayoutInfo.Guid;
                rootLayoutInfo.Value1Guid = defaultConfiguration.Guid;
                windowConfigurations.Add(defaultConfiguration);
                windowLayoutInfos.Add(rootLayoutInfo);
                SaveConfig();
            }
            return rootLayoutInfo;
        }

        /// <summary>
        /// 移除所有的windowConfiguration
        /// </summary>
        /// <param name="tabGuid"></param>
        /// <param name="rootLayoutGuid"></param>
        public static void RemoveTabPageWindows(Guid tabGuid, Guid rootLayoutGuid)
        {
            // Empties every live window of the tab through its control, then drops all of the
            // tab's configurations and the root layout node, and saves.
            foreach (IKNWindow win in GetTabWindows(tabGuid))
            {
                KNWindowControl control = KNWindowManager.GetWindowControl(KnAdapters.GetAdapterFromPlugin(win));
                RemoveContent(tabGuid, control);
            }
            foreach (KNWindowConfiguration child in windowConfigurations.ToArray().Where(x => x.TabGuid == tabGuid))
            {
                windowConfigurations.Remove(child);
            }
            KNWindowLayoutInfo rootLayoutInfo = windowLayoutInfos.FirstOrDefault(x => x.Guid == rootLayoutGuid);
            windowLayoutInfos.Remove(rootLayoutInfo);
            SaveConfig();
        }

        /// <summary>
        /// 获取根据guid获取布局信息
        /// </summary>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static KNWindowLayoutInfo GetWindowLayoutInfo(Guid guid)
        {
            // Linear search; null when no node has this Guid.
            return windowLayoutInfos.FirstOrDefault(x => x.Guid == guid);
        }

        /// <summary>
        /// 获取根据guid获取KNWindowConfiguration信息
        /// </summary>
        /// <param name="guid">guid</param>
        /// <returns></returns>
        public static KNWindowConfiguration GetWindowConfiguration(Guid guid)
        {
            // Linear search across all tabs; null when no configuration has this Guid.
            return windowConfigurations.FirstOrDefault(x => x.Guid == guid);
        }
    }
}
