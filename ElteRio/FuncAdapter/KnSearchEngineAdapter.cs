/*
 * Serves the quick-search popup. Keyboard messages from the main window open or close it, move its
 * selection, confirm with Enter, or set its style. A search text is turned into a list of matching
 * indicators and instruments, which is raised through EventKeyBoardValue. GetAssignData asks the
 * popup through OnGetKeyboardFlag whether it is open and returns that answer boxed. The adapter
 * keeps no state of its own, and Start and Dispose do nothing.
 */
using System.Collections.Generic;
using DorriVik;
using DorriVik.BravaTor;
using System.Windows.Forms;
using DorriVik.KnCandlestick;
using System.Reflection;
using System;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    /// <summary>
    /// 快速搜索窗口的接口
    /// </summary>
    public class KnSearchEngineAdapter : KnIAdapter
    {
        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERKEYBOARD;
        }

        /// <summary>
        /// 搜索窗口委托
        /// </summary>
        public delegate void ShowKeyBoard(object location);

        /// <summary>
        /// 搜索窗口事件
        /// </summary>
        public event ShowKeyBoard EventShowKeyBoard;

        /// <summary>
        /// 搜索内容委托
        /// </summary>
        public delegate void KeyBoardValue(List<KeyBoardData> dataList);

        /// <summary>
        /// 搜索内容事件
        /// </summary>
        public event KeyBoardValue EventKeyBoardValue;

        /// <summary>
        /// 改变快速搜索列表选中项
        /// </summary>
        /// <param name="flag"></param>
        public delegate void ChangeSelectValue(int flag);

        /// <summary>
        /// 改变快速搜索列表选中项
        /// </summary>
        public event ChangeSelectValue EventChangeSelectValue;

        /// <summary>
        /// 当界面关闭时触发的委托
        /// </summary>
        public delegate void KeyBoardClose();

        /// <summary>
        /// 当界面关闭时触发的事件
        /// </summary>
        public event KeyBoardClose OnKeyBoardClose;

        /// <summary>
        /// 获得快速搜索是否打开的标识位
        /// </summary>
        /// <returns></returns>
        public delegate bool GetKeyboardFlag();

        /// <summary>
        /// 获得快速搜索是否打开的标识位
        /// </summary>
        public event GetKeyboardFlag OnGetKeyboardFlag;

        /// <summary>
        /// 接受回车事件委托
        /// </summary>
        public delegate void ReciveKeyEnter();

        /// <summary>
        /// 接受回车事件
        /// </summary>
        public event ReciveKeyEnter OnReciveKeyEnter;

        /// <summary>
        /// 设置快速搜索窗体样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetStyle(Form form, KnSearchEngineStyle style);

        /// <summary>
        /// 设置快速搜索窗体样式
        /// </summary>
        public event SetStyle OnSetStyle;


        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Only GETKEYBOARDFLAG is answered. The result is the subscriber's bool, boxed, or
            // null when nobody subscribes, so callers must handle null as well as false. With
            // several subscribers, the value returned is the last one invoked.
            if (message == KnOperMessage.GETKEYBOARDFLAG)
            {
                if (OnGetKeyboardFlag != null)
                {
                    return OnGetKeyboardFlag();
                }
            }
            return null;
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETKEYBOARDSTYLE:
                    if (OnSetStyle != null)
                    {
                        // The Form comes at index 0 and the style at index 1, the reverse of the
                        // style-then-Form order other adapters use.
                        OnSetStyle((Form)sendParams[0], (KnSearchEngineStyle)sendParams[1]);
                    }
                    break;
                case KnOperMessage.KEYBOARD:
                    if (EventShowKeyBoard == null)
                        break;
                    // The location at index 0 is passed through untyped.
                    EventShowKeyBoard(sendParams[0]);
                    break;
                case KnOperMessage.KEYBOARDVALUE:
                    // The list is not built at all when nobody subscribes. Index 0 holds the typed
                    // text and index 1 the search mode.
                    if (EventKeyBoardValue == null || sendParams.Count() == 0)
                        break;
                    //构造搜索内容
                    List<KeyBoardData> dataList = new List<KeyBoardData>();
                    //如果是综合搜索，添加指标
                    if (sendParams[1].ToString() == "Candlestick")
                    {
                        // Every public field of IndicatorEnum is mapped by name through
                        // KnFuncHelp.StringToIndicator, and names that map to an empty string are
                        // skipped.
                        FieldInfo[] _params = typeof(IndicatorEnum).GetFields();
                        foreach (var item in _params)
                        {
                            string strSearch = KnFuncHelp.StringToIndicator(item.Name);
                            if (strSearch == string.Empty)
                                continue;
                            // Matching is a case-sensitive substring test against the upper-cased
                            // input: "ma" becomes "MA" and keeps any indicator text that contains
                            // "MA". Indicators are added before instruments.
                            if (!strSearch.Contains(sendParams[0].ToString().ToUpper()))
                                continue;
                            dataList.Add(new KeyBoardData { value = strSearch, valueType = KnKeyBoardEnum.Indicator });
                        }

                    }
                    //添加合约
                    List<KNInstrumentField> allData = KnDataCenter.GetInstrumentByString(sendParams[0].ToString().ToUpper(), KnFuncHelp.ConvertChinase(sendParams[0].ToString()).ToUpper());
                    // KnDataCenter is queried with the upper-cased input and with the upper-cased
                    // result of KnFuncHelp.ConvertChinase on that input.
                    if (allData.Count != 0)
                    {
                        foreach (var item in allData)
                        {
                            // Each instrument is listed as its ID and name joined by " | ", so ID
                            // "X1" and name "Y" give "X1 | Y".
                            dataList.Add(new KeyBoardData { value = item.szInstrumentID + " | " + item.szInstrumentName, valueType = KnKeyBoardEnum.InstremuntID });
                        }
                    }
                    // The event is raised even when both searches found nothing, so the popup then
                    // receives an empty list.
                    EventKeyBoardValue(dataList);
                    break;
                case KnOperMessage.KEYDOWN:
                    if (EventChangeSelectValue == null)
                        break;
                    // The down key sends +1 and the up key sends -1; the sign is the only
                    // difference between the two cases.
                    EventChangeSelectValue(1);
                    break;
                case KnOperMessage.KEYUP:
                    if (EventChangeSelectValue == null)
                        break;
                    EventChangeSelectValue(-1);
                    break;
                case KnOperMessage.KEYBOARDCLOSE:
                    if (OnKeyBoardClose == null)
                        break;
                    OnKeyBoardClose();
                    break;
                case KnOperMessage.KEYENTER:
                    if (OnReciveKeyEnter == null)
                        break;
                    OnReciveKeyEnter();
                    break;
            }

        }

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {

        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {

        }
    }
}
