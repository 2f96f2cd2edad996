/*
 * Listens on a registered adapter for disconnect notices and opens a reconnect window over the
 * main form. Initialize registers, subscribes and starts the adapter. The style event supplies the
 * style and the main form, and show requests are ignored until that form has a window handle. Each
 * accepted notice is posted to the main form's thread, which reads the handle and starts a new
 * thread with its own message loop for the notice window. UnInitialize disposes the adapter.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using KNPlugin;
using ElteRio.FuncAdapter;

namespace KNDisconnect
{
    public class KnDisconnectPlugin:KnIPlugin
    {
        /// <summary>
        /// 父窗口
        /// </summary>
        private Form mainForm;

        /// <summary>
        /// 打开断线的适配器
        /// </summary>
        private KnDisconnectAdapter adapter = new KnDisconnectAdapter();
        /// <summary>
        /// 断线时显示的样式
        /// </summary>
        private KnDisconnectStyle style = new KnDisconnectStyle();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnShowDisconnect += adapter_OnShowDisconnect;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }
        /// <summary>
        /// Only the latest style and form are kept, and later calls replace them.
        /// </summary>
        private void adapter_OnSetStyle(KnDisconnectStyle style,Form form)
        {
            this.style = style;
            mainForm = form;
        }
        private void adapter_OnShowDisconnect(KnDisconnectEnum disConnect)
        {
            if (disConnect.Equals(KnDisconnectEnum.CloseReconnectFail) || disConnect.Equals(KnDisconnectEnum.ReconnectFail))
            {
                // Final failures produce no window at all.
                return;//不需要显示提示窗口
            }
            if (mainForm == null || !mainForm.IsHandleCreated)//如果需要较长时间才获得的话 后面的会抛出异常
            {
                // Notices that arrive this early are dropped, not queued.
                return;
            }
            try
            {
                // Any exception from posting is swallowed, so that notice is simply lost.
                InvokeOpenDisconnect(disConnect);
            }
            catch (Exception)
            {
            }
        }

        private void InvokeOpenDisconnect(KnDisconnectEnum disConnect)
        {
            // Returns at once, and OpenDisconnect runs later on the main form's UI thread.
            mainForm.BeginInvoke(new Action(() => OpenDisconnect(disConnect)));
        }

        /// <summary>
        /// Wraps a raw handle so the window on the other thread gets the main form as owner without
        /// touching the Form object.
        /// </summary>
        private sealed class OwnerHandle : IWin32Window
        {
            private readonly IntPtr handle;
            public OwnerHandle(IntPtr handle) { this.handle = handle; }
            public IntPtr Handle { get { return handle; } }
        }

        /// <summary>
        /// 开启一个线程用来显示断线窗口,由于本线程的父窗口会阻塞线程想起的运行故自己
        /// 在自己的线程上运行Application.Run()来让窗口显示出来
        /// </summary>
        /// <param name="disConnect"></param>
        private void OpenDisconnect(KnDisconnectEnum disConnect)
        {
            // Read here, on the main form's own thread.
            var owner = new OwnerHandle(mainForm.Handle);
            // The thread is not marked as background, so it keeps the process alive until the
            // notice closes itself.
            var thread = new Thread(() =>
            {
                var form = new KnDisconnect(disConnect);
                form.SetStyle(style);
                // The owner is set from the notice thread by the main form's handle, read on the main form's thread.
                form.Show(owner);
                // Runs the message loop until the form closes, and the thread then ends.
                Application.Run(form);
            });
            thread.Start();
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "Disconect";
        }

        public object GetControl()
        {
            // The plugin object itself is returned, not a control.
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.ToolCtrl;
        }
    }
}
