using System;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using KNPlugin;
using TorriBex.KnMessageBox;

namespace KNModifyPwd
{
    /// <summary>
    /// 修改密码插件: on MODIFYPWD (sent by the menu) it shows the window; 确定 sends the change
    /// to the trade server, whose answer either closes the window or shows why it was refused.
    /// </summary>
    public class KnModifyPwdPlugin : KnIPlugin
    {
        private KnModifyPwdAdapter adapter = new KnModifyPwdAdapter();

        private KnModifyPwdStyle style = new KnModifyPwdStyle();

        /// <summary>Account sent by the adapter when it starts.</summary>
        private string accountID = string.Empty;

        private KnModifyPwdForm modifyPwdForm;

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowModifyPwd += adapter_EventShowModifyPwd;
            adapter.EventReciveModifyPwd += adapter_EventReciveModifyPwd;
            adapter.OnSetStyle += adapter_OnSetStyle;
            // The adapter attaches the password-reply handler only when the account is listened
            // for, so this is subscribed before Start.
            adapter.EventReciveAccountID += id => accountID = id;
            adapter.Start();
        }

        private void adapter_OnSetStyle(KnModifyPwdStyle style)
        {
            this.style = style;
        }

        private void adapter_EventShowModifyPwd()
        {
            if (modifyPwdForm != null && !modifyPwdForm.IsDisposed)
            {
                modifyPwdForm.Activate();
                return;
            }
            // The plug-in starts before the trade login, so the account is read again here.
            string account = KnDataCenter.GetFirstTradeLoginInfoKey();
            modifyPwdForm = new KnModifyPwdForm(string.IsNullOrEmpty(account) ? accountID : account);
            modifyPwdForm.SetStyle(style);
            modifyPwdForm.OnModify += (oldPassword, newPassword) =>
            {
                if (!KnTradeApi.KNReqModifyPassword(oldPassword, newPassword))
                {
                    KnMessageShow.ShowDialog("修改密码请求发送失败，请确认交易账户已登录。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            modifyPwdForm.ShowDialog();
            modifyPwdForm.Dispose();
            modifyPwdForm = null;
        }

        private void adapter_EventReciveModifyPwd(KNTUserPasswordUpdateField data, KNTRspInfoField rspInfo)
        {
            KnModifyPwdForm form = modifyPwdForm;
            if (form == null || form.IsDisposed || !form.IsHandleCreated)
            {
                return;
            }
            form.BeginInvoke(new Action(() =>
            {
                if (rspInfo.ErrorID != 0)
                {
                    KnMessageShow.ShowDialog("修改密码失败：" + rspInfo.ErrorMsg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                KnMessageShow.ShowDialog("密码修改成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                form.Close();
            }));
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
            return "ModifyPwd";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.FUNCTION;
        }
    }
}
