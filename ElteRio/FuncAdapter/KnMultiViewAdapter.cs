/*
 * Carries styling and focus requests to a split-screen window. SendMessage unpacks a KnFormStyle
 * from the first parameter and raises OnStyleChanged or OnSetMenuStyle, or raises
 * OnSwitchToThisWindow with no data. Nothing is registered at Start or released at Dispose, and
 * GetAssignData answers null, so the adapter holds no state beyond its subscribers.
 */
using DorriVik.BravaTor;
using IxveZa;
using System;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 分屏窗体需要实现的接口，通过该接口可以管理分屏窗口
    /// </summary>
    public class KnMultiViewAdapter : KnIAdapter
    {
        /// <summary>
        /// 委托类型,用来设置菜单栏样式
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetMenuStyle(KnFormStyle style);

        /// <summary>
        /// 委托类型，设置窗口的样式
        /// </summary>
        /// <param name="style"></param>
        public delegate void StyleChangedEventHandler(KnFormStyle style);

        /// <summary>
        /// 设置菜单样式
        /// </summary>
        public event SetMenuStyle OnSetMenuStyle;

        /// <summary>
        /// 设置窗口的样式的委托
        /// </summary>
        public event StyleChangedEventHandler OnStyleChanged;

        /// <summary>
        /// 切换分屏窗口，用于让顶级窗口抢占桌面焦点
        /// </summary>
        public event Action OnSwitchToThisWindow;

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
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERMULTIVIEW;
        }

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // There is nothing to query, so every message yields null.
            return null;
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Messages other than the three below are ignored.
            switch (message)
            {
                case KnOperMessage.SETSTYLE:
                    // An empty parameter list is logged at Trace level and produces no event;
                    // otherwise index 0 is cast to KnFormStyle, which throws InvalidCastException
                    // if it holds another type.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[MenuAdapter] 设置分屏窗体样式失败 :{0}", sendParams);
                        break;
                    }
                    KnFormStyle style = (KnFormStyle)sendParams[0];
                    if (this.OnStyleChanged != null)
                    {
                        this.OnStyleChanged(style);
                    }
                    break;
                case KnOperMessage.SETMENUSTYLE:
                    // Same checks as the window-style case, but the style goes to the menu-bar
                    // subscribers instead.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[MenuAdapter] 设置顶部菜单栏样式失败 :{0}", sendParams);
                        break;
                    }
                    KnFormStyle style1 = (KnFormStyle)sendParams[0];
                    if (OnSetMenuStyle != null)
                    {
                        this.OnSetMenuStyle(style1);
                    }
                    break;
                case KnOperMessage.SWITHTOTHISWINDOW:
                    // This case needs no parameters and ignores any that are passed.
                    if (this.OnSwitchToThisWindow != null)
                    {
                        this.OnSwitchToThisWindow();
                    }
                    break;
            }
        }

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {
        }

    }
}
