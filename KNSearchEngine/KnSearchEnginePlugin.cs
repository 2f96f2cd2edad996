/*
 * Links the search-engine adapter to the suggestion popup. Initialize registers the adapter and
 * subscribes all its events. The popup exists only between a show-keyboard event and a close or
 * empty-result event, and every other handler does nothing while it is null. A show event creates
 * and places the popup without showing it; it becomes visible when the first non-empty result list
 * arrives. Owner and style come from the set-style event and are copied at creation, so they must
 * arrive before the popup is created to take effect.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using KNPlugin;
using ElteRio;
using TorriBex;
using ElteRio.FuncAdapter;
using DorriVik.BravaTor;
using System.Drawing;

namespace KNSearchEngine
{
    public class KnSearchEnginePlugin : KnIPlugin
    {
        /// <summary>
        /// 建议合约窗口
        /// </summary>
        public KnContractFrom contract;

        /// <summary>
        /// 适配器
        /// </summary>
        public KnSearchEngineAdapter adapter = new KnSearchEngineAdapter();

        /// <summary>
        /// Owner form for the popup, set only by the set-style event.
        /// </summary>
        Form findForm;

        KnSearchEngineStyle style = new KnSearchEngineStyle();

        #region IPlugin 成员
        /// <summary>
        /// 初始化插件
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowKeyBoard += new KnSearchEngineAdapter.ShowKeyBoard(adapter_EventShowKeyBoard);
            adapter.EventKeyBoardValue += new KnSearchEngineAdapter.KeyBoardValue(adapter_EventKeyBoardValue);
            adapter.EventChangeSelectValue += new KnSearchEngineAdapter.ChangeSelectValue(adapter_EventChangeSelectValue);
            adapter.OnKeyBoardClose += new KnSearchEngineAdapter.KeyBoardClose(adapter_OnKeyBoardClose);

            adapter.OnGetKeyboardFlag += new KnSearchEngineAdapter.GetKeyboardFlag(adapter_OnGetKeyboardFlag);
            adapter.OnReciveKeyEnter += new KnSearchEngineAdapter.ReciveKeyEnter(adapter_OnReciveKeyEnter);
            adapter.OnSetStyle += new KnSearchEngineAdapter.SetStyle(adapter_OnSetStyle);
        }

        void adapter_OnSetStyle(Form form, KnSearchEngineStyle style)
        {
            findForm = form;
            this.style = style;
        }
        void adapter_OnReciveKeyEnter()
        {
            if(contract==null)
                return;
            contract.KeyEnter();
        }

        /// <summary>
        /// Tells the adapter whether a suggestion popup currently exists.
        /// </summary>
        bool adapter_OnGetKeyboardFlag()
        {
            if (contract == null)
                return false;
            return true;
        }
        void adapter_OnKeyBoardClose()
        {
           if(contract==null)
                return;
            contract.Close();
            // Cleared so the next show event builds a fresh form instead of reusing the closed
            // one.
            contract = null;
        }

        void adapter_EventChangeSelectValue(int flag)
        {
            if(contract ==null)
                return;
            contract.SelectChange(flag);
        }
        void adapter_EventKeyBoardValue(List<KeyBoardData> dataList)
        {
            // An empty result list closes the popup; a non-empty one is shown only if a show event
            // already created the popup.
            if (dataList.Count == 0 && dataList != null)
            {
                if (contract != null)
                {
                    contract.Close();
                    contract = null;
                }
            }
            else
            {
                if (contract == null)
                    return;
                // Shown before loading, so the list is filled on a visible form.
                contract.Show();
                contract.LoadingData(dataList);
            }
        
        }
        /// <summary>
        /// A second show event while the popup exists is ignored, so the popup keeps its first
        /// position; location must be a boxed Point.
        /// </summary>
        void adapter_EventShowKeyBoard(object location)
        {
            if (contract != null)
                return;
            contract = new KnContractFrom(style);
            contract.Owner = findForm;
            contract.SetLocation((Point)location);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {
            
        }
        
        /// <summary>
        /// 反初始化插件
        /// </summary>
        public void UnInitialize()
        {
            // Only the adapter is disposed; an open popup is left as it is.
            adapter.Dispose();
        }
        
        /// <summary>
        /// 获取插件ID
        /// </summary>
        /// <returns>插件ID号</returns>
        public string GetPluginID()
        {
            // Fixed identifier by which the host knows this plugin.
            return "KnSearchEngine";
        }

        /// <summary>
        /// 获取插件Control
        /// </summary>
        /// <returns>插件Control</returns>
        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        { 
            return KnPluginType.FUNCTION;
        }
        #endregion
    }
}
