/*
 * Relays toolbar messages to the toolbar view: item selection, select-all, style and tool-group
 * enabling. SendMessage parses and validates where needed, caches the last accepted selection and
 * select-all params, and raises an event only if a handler is attached. Start replays those two
 * cached messages. GetAssignData always returns null.
 */
using System;
using System.Linq;
using DorriVik.BravaTor;
using IxveZa;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnToolsAdapter : KnIAdapter
    {
        public delegate void SetToolsSelected(string name, bool isSelected);

        public delegate void SetAllToolsSelected(bool isSelected);

        public delegate void SetToolsStyle(ref KnToolStyle toolStyle);

        public delegate void SetToolGroupEnabled(ToolGroup toolGroup);

        public event SetToolsSelected OnSetToolsSelected;

        public event SetAllToolsSelected OnSetAllToolsSelected;

        public event SetToolsStyle OnSetToolsStyle;

        public event SetToolGroupEnabled OnSetToolGroupEnabled;

        private object[] setToolSelectedParams = null;

        private object[] setAllToolSelectedParams = null;

        #region 对外
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERTOOLS;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETTOOLITEMSELECTED:
                    bool selected = false;
                    // Expects {name, selected} with at least two items. Index 1 is parsed from its
                    // ToString, so true and "True" both work.
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[1].ToString(), out selected))
                    {
                        IxveZa.Write( IxveZaEnum.ERROR,"[ToolAdapter] 设置工具条选中状态错误 :{0}", sendParams);
                        return;
                    }
                    setToolSelectedParams = sendParams;
                    if (OnSetToolsSelected == null)
                    {
                        return;
                    }
                    OnSetToolsSelected(sendParams[0].ToString(), selected);
                    break;
                case KnOperMessage.SETALLTOOLITEMSELECTED:
                    bool isSelectedAll = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(), out isSelectedAll))
                    {
                        IxveZa.Write( IxveZaEnum.ERROR, "[ToolAdapter] 设置工具条所有项选中状态错误 :{0}", sendParams);
                        return;
                    }
                    setAllToolSelectedParams = sendParams;
                    if (OnSetAllToolsSelected == null)
                    {
                        return;
                    }
                    OnSetAllToolsSelected(isSelectedAll);
                    break;
                case KnOperMessage.SETTOOLSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write( IxveZaEnum.ERROR,"[ToolAdapter] 设置工具条样式错误 :{0}", sendParams);
                        return;
                    }

                    // Index 0 is cast directly and passed to the handler by reference, so the
                    // handler can change this local style value.
                    KnToolStyle toolStyle = (KnToolStyle)sendParams[0];
                    if (OnSetToolsStyle == null)
                    {
                        return;
                    }

                    OnSetToolsStyle(ref toolStyle);
                    break;
                case  KnOperMessage.SETTOOLGROUP:
                    // SETTOOLGROUP expects a ToolGroup at index 0. It is not cached, so Start does
                    // not replay it; the same holds for SETTOOLSTYLE.
                    ToolGroup toolGroup = (ToolGroup)sendParams[0];
                    if (OnSetToolGroupEnabled != null)
                    {
                        this.OnSetToolGroupEnabled(toolGroup);
                    }
                    break;            
	        }   
        }
        #endregion

        public void Start()
        {
            // Select-all is replayed before the single item, so the last single item's state is
            // applied on top of the bulk state.
            if (setAllToolSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETALLTOOLITEMSELECTED, setAllToolSelectedParams);
            }
            if (setToolSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETTOOLITEMSELECTED, setToolSelectedParams);
            }
        }

        public void Dispose()
        {

        }
    }
}
