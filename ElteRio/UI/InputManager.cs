/*
 * Keeps per-form input state in one static dictionary: the active adapter, whether an editable
 * child is active, and whether the form takes keyboard messages. Setters create an entry on first
 * use. Getters return null or false for unknown forms and drop the entry when they find the form
 * disposed. HandleKeyEvents combines the message flag with the active adapter to forward keys, and
 * CopyFromMainForm seeds a child form's entry from its main form. Entries are removed only by
 * those getters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteRio.UI
{
    public static class InputManager
    {
        /// <summary>
        /// GetActiveMarketGridAdapter falls back to this when the form's own adapter is missing or
        /// is not KnAdapter.ADAPTEROPTIONAL. While it is null, that path returns null.
        /// </summary>
        public static Func<Form, KnIAdapter> QueryActiveMarketGridAdapter = null;

        private static Dictionary<Form, FormActiveAdapterStorage> formAdapters = new Dictionary<Form, FormActiveAdapterStorage>();

        /// <summary>
        /// All three values start as null or false, so a form registered through one setter reports
        /// false for the other flags until they are set.
        /// </summary>
        private class FormActiveAdapterStorage
        {
            private KnIAdapter activeAdapter = null;
            public bool HasActiveEditableControl { get; set; }

            public bool IsHandleMessage { get; set; }

            public KnIAdapter ActiveAdapter
            {
                set { activeAdapter = value; }
                get { return activeAdapter; }
            }

        }
        public static System.Collections.Generic.KeyValuePair<Keys, bool> keyValuePair;

        /// <summary>
        /// Copies only ActiveAdapter and HasActiveEditableControl. IsHandleMessage starts false in
        /// the child's entry, so HandleKeyEvents ignores the child until SetIsHandleMessage(true)
        /// is called for it.
        /// </summary>
        public static void CopyFromMainForm(Form mainForm, Form activeForm)
        {
            if (mainForm == null)
            {
                throw new System.ArgumentNullException("mainForm");
            }

            if (activeForm == null)
            {
                throw new System.ArgumentNullException("activeForm");
            }

            if (mainForm == activeForm)
            {
                throw new System.ArgumentException("mainForm和activeForm不能是同一个对象");
            }

            //如果当前mainForm包含在formAdapters则复制到childForm里面
            if (formAdapters.ContainsKey(mainForm) == true)
            {
                // Reached only when mainForm has an entry. Otherwise the call does nothing, and
                // activeForm keeps whatever entry it had.
                FormActiveAdapterStorage tempForm = formAdapters[mainForm];
                FormActiveAdapterStorage actFormAdapter = new FormActiveAdapterStorage();
                actFormAdapter.ActiveAdapter = tempForm.ActiveAdapter;
                actFormAdapter.HasActiveEditableControl = tempForm.HasActiveEditableControl;

                //如果重复，那么就仅替换
                if (formAdapters.ContainsKey(activeForm) == true)
                {
                    // The child's existing entry is replaced rather than merged, so a child that
                    // already had IsHandleMessage set loses it.
                    formAdapters[activeForm] = actFormAdapter;

                }
                else
                {
                    formAdapters.Add(activeForm, actFormAdapter);
                }
            }
        }

        /// <summary>
        /// 设置当前窗口激活着的适配器
        /// </summary>
        public static void SetActiveAdapter(Form activeForm, KnIAdapter knIAdapter)
        {
            if (activeForm == null)
            {
                throw new System.ArgumentNullException("activeForm");
            }

            // Unlike the two flag setters, this accepts a disposed form. A null adapter is stored
            // as is, which makes HandleKeyEvents report the key as unhandled.
            if (formAdapters.ContainsKey(activeForm) == true)
            {
                FormActiveAdapterStorage formAdapter = formAdapters[activeForm];
                formAdapter.ActiveAdapter = knIAdapter;

            }
            else
            {
                formAdapters[activeForm] = new FormActiveAdapterStorage() { ActiveAdapter = knIAdapter };
            }
        }

        public static KnIAdapter GetActiveAdapter(Form activeForm)
        {
            if (activeForm == null)
            {
                return null;
            }

            // A disposed form's entry is removed here, so its adapter and flags are discarded on
            // the first lookup after disposal.
            if (formAdapters.ContainsKey(activeForm) == true)
            {
                if (activeForm.IsDisposed == true)
                {
                    formAdapters.Remove(activeForm);
                    return null;
                }

                return formAdapters[activeForm].ActiveAdapter;
            }

            return null;
        }

        /// <summary>
        /// 获取处于激活状态的KnMarketGridAdapter,
        /// 注意这个Adapter只限于KnMarketGrid，如果传进的form获取的激活控件是Chart控件则认为返回空
        /// </summary>
        public static KnIAdapter GetActiveMarketGridAdapter(Form activeForm)
        {
            if (activeForm == null)
            {
                throw new System.ArgumentNullException("activeForm");
            }

            // An adapter of type ADAPTEROPTIONAL is returned directly. Any other adapter,
            // including a chart adapter, or no adapter at all, goes to the
            // QueryActiveMarketGridAdapter hook when one is set.
            var adapter = GetActiveAdapter(activeForm);
            if (adapter != null && adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
            {
                return adapter;
            }
            else if (QueryActiveMarketGridAdapter != null)
            {
                return QueryActiveMarketGridAdapter(activeForm);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取处于激活状态的KnChartAdapter,
        /// </summary>
        public static KnIAdapter GetActiveChartAdapter(Form activeForm)
        {
            // A null form passes through GetActiveAdapter and yields null here, whereas
            // GetActiveMarketGridAdapter throws for the same input.
            var adapter = GetActiveAdapter(activeForm);
            if (adapter != null && (adapter.GetAdapterType() == KnAdapter.ADAPTERCHART || adapter.GetAdapterType() == KnAdapter.ADAPTERTICKMAP || adapter.GetAdapterType() == KnAdapter.ADAPTERHANDICAP))
            {
                return adapter;
            }
            else
            {
                return null;
            }
        }

        public static void HandleKeyEvents(Form activeForm, KeyEventArgs e, bool isKeyDownOrKeyUp, ref bool handled)
        {
            if (activeForm == null)
            {
                throw new System.ArgumentNullException("activeForm");
            }
            // handled starts as the form's IsHandleMessage flag, so a form that never opted in
            // returns unhandled without touching e.
            handled = GetIsHandleMessage(activeForm);
            if (handled == false)
            {
                return;
            }

            if (activeForm == null)
            {
                return;
            }

            // IsHandleMessage can be true only for a registered, undisposed form, so this branch
            // always runs when reached. The key goes to the adapter as SendMessage(KEYBOARDEVENT,
            // [e, isKeyDownOrKeyUp]).
            if (formAdapters.ContainsKey(activeForm) == true)
            {
                FormActiveAdapterStorage formAdapter = formAdapters[activeForm];
                if (formAdapter.ActiveAdapter != null)
                {
                    formAdapter.ActiveAdapter.SendMessage(KnOperMessage.KEYBOARDEVENT, new object[] { e, isKeyDownOrKeyUp });
                    handled = e.Handled = true;
                }
                else
                {
                    handled = false;
                }
            }
        }

        /// <summary>
        /// 判断form是否有子控件处于激活状态，这个主要用于FormActive
        /// </summary>
        public static bool HasActiveEditableControl(Form form)
        {
            if (form == null)
            {
                return false;
            }

            // Uses the same lazy cleanup as GetActiveAdapter: a disposed form's entry is dropped
            // and false is returned.
            if (formAdapters.ContainsKey(form) == true)
            {
                if (form.IsDisposed == true)
                {
                    formAdapters.Remove(form);
                    return false;
                }

                return formAdapters[form].HasActiveEditableControl;
            }

            return false;
        }

        /// <summary>
        /// 主动设置一个子control处于激活状态
        /// </summary>
        public static void SetHasActiveEditableControl(Form form, bool value)
        {
            if (form == null)
            {
                return;
            }

            // A null form is silently ignored, but a disposed one throws, so callers must check
            // IsDisposed first.
            if (form.IsDisposed == true)
            {
                throw new System.InvalidOperationException("无法在一个已经释放的Form注册适配器");
            }

            if (formAdapters.ContainsKey(form) == false)
            {
                // A new entry gets only this flag; its adapter stays null and IsHandleMessage
                // stays false.
                formAdapters[form] = new FormActiveAdapterStorage() { HasActiveEditableControl = value };
            }
            else
            {
                FormActiveAdapterStorage formAdapter = formAdapters[form];
                formAdapter.HasActiveEditableControl = value;
            }
        }

        /// <summary>
        /// 获取当前窗口，是否处理接收到的键盘消息
        /// </summary>
        public static bool GetIsHandleMessage(Form form)
        {
            if (form == null)
            {
                return false;
            }
            if (formAdapters.ContainsKey(form) == true)
            {
                if (form.IsDisposed == true)
                {
                    formAdapters.Remove(form);
                    return false;
                }
                // HandleKeyEvents checks this flag first, so false here means keys are never
                // forwarded for the form.
                return formAdapters[form].IsHandleMessage;
            }
            return false;
        }

        /// <summary>
        /// 设置form是否可以接收键盘消息
        /// </summary>
        public static void SetIsHandleMessage(Form form, bool value)
        {
            if (form == null)
            {
                return;
            }
            if (form.IsDisposed == true)
            {
                throw new System.InvalidOperationException("无法在一个已经释放的Form注册适配器");
            }
            if (formAdapters.ContainsKey(form) == false)
            {
                // An entry created here has a null ActiveAdapter, so keys are reported unhandled
                // until SetActiveAdapter gives the form an adapter.
                formAdapters[form] = new FormActiveAdapterStorage() { IsHandleMessage = value };
            }
            else
            {
                FormActiveAdapterStorage formAdapter = formAdapters[form];
                formAdapter.IsHandleMessage = value;
            }
        }
    }
}
