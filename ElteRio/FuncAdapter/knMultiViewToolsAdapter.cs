using DorriVik.BravaTor;
using IxveZa;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 提供分屏窗体的工具接口
    /// </summary>
    public class KnMultiViewToolsAdapter : KnIAdapter
    {
        /// <summary>
        /// 设置指定名称工具的状态的委托
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isSelected"></param>
        public delegate void SetToolsSelected(string name, bool isSelected);

        /// <summary>
        /// 设置指定名称工具的状态
        /// </summary>
        public event SetToolsSelected OnSetToolsSelected;

        /// <summary>
        /// 设置所有工具状态的代理
        /// </summary>
        /// <param name="isSelected"></param>
        public delegate void SetAllToolsSelected(bool isSelected);

        /// <summary>
        /// 设置所有工具状态的委托
        /// </summary>
        public event SetAllToolsSelected OnSetAllToolsSelected;

        /// <summary>
        /// 设置工具条样式的委托
        /// </summary>
        /// <param name="toolStyle"></param>
        public delegate void SetToolsStyle(ref KnToolStyle toolStyle);

        /// <summary>
        /// 设置工具条样式的委托
        /// </summary>
        public event SetToolsStyle OnSetToolsStyle;

        /// <summary>
        /// 资源释放
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // Identifies this adapter as the split-screen toolbar one.
            return KnAdapter.ADAPTERMULTIVIEWTOOLS;
        }

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // The toolbar adapter answers no queries.
            return null;
        }

        /// <summary>
        /// 记录设置工具条选中状态的内容，在启动时发送
        /// </summary>
        object[] setToolSelectedParams = null;

        /// <summary>
        /// 记录设置工具条所有项选中状态的内容，在启动时发送
        /// </summary>
        object[] setAllToolSelectedParams = null;

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // The last accepted item and select-all requests are kept so that Start can replay them
            // to plug-ins that subscribe later.
            switch (message)
            {
                #region 设定工具条选中状态
                case KnOperMessage.SETTOOLITEMSELECTED:
                    bool isEnable = false;
                    // The parameters are a tool name and then a bool or its text. For example,
                    // ("Cross", "True") parses, while ("Cross", "yes") is logged and dropped.
                    if (sendParams.Count() < 2 || !bool.TryParse(sendParams[1].ToString(), out isEnable))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[ToolAdapter] 设置工具条选中状态错误 :{0}", sendParams);
                        // Requests that fail validation are not recorded, so they are never
                        // replayed.
                        break;
                    }
                    //记录参数
                    setToolSelectedParams = sendParams;
                    if (OnSetToolsSelected == null)
                        break;
                    // The name is taken from the first parameter's text.
                    OnSetToolsSelected(sendParams[0].ToString(), isEnable);
                    break;
                #endregion

                #region 设定工具条所有项选中状态
                // A single bool, or its text, applies to every tool item.
                case KnOperMessage.SETALLTOOLITEMSELECTED:
                    bool isSelected = false;
                    if (sendParams.Count() == 0 || !bool.TryParse(sendParams[0].ToString(), out isSelected))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[ToolAdapter] 设置工具条所有项选中状态错误 :{0}", sendParams);
                        break;
                    }
                    //记录参数
                    setAllToolSelectedParams = sendParams;
                    if (OnSetAllToolsSelected == null)
                        break;
                    OnSetAllToolsSelected(isSelected);
                    break;
                #endregion

                #region 设定工具条样式
                case KnOperMessage.SETTOOLSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[ToolAdapter] 设置工具条样式错误 :{0}", sendParams);
                        break;
                    }
                    // The first parameter must be a KnToolStyle. It is passed by ref, so
                    // subscriber changes reach only this local copy, not the caller's array.
                    KnToolStyle style = (KnToolStyle)sendParams[0];
                    if (OnSetToolsStyle == null)
                        break;
                    OnSetToolsStyle(ref style);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {
            //如果记录下要设置的参数，则再发送一遍
            // The select-all state is replayed before the single item, so the saved item selection
            // wins.
            if (setAllToolSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETALLTOOLITEMSELECTED, setAllToolSelectedParams);
            }
            if (setToolSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETTOOLITEMSELECTED, setToolSelectedParams);
            }
        }

    }
}
