/*
 * Static entry points that build a new KnMessageBox for each call, configure it through IniView
 * and show it modally, returning the DialogResult of the clicked button. The three-argument form
 * always uses the Asterisk icon.
 */
using System.Windows.Forms;

namespace KnVersionUpdate.KnVersionMessageBox
{
    /// <summary>
    /// KnMessageBox apiMessageBox
    /// </summary>
    public static class KnMessageShow
    {
        /// <summary>
        /// 显示KnMessageBox
        /// </summary>
        public static DialogResult ShowDialog(string text, string title, MessageBoxButtons buttons)
        {
            KnMessageBox messageBox = new KnMessageBox();
            messageBox.IniView(text, title, buttons, MessageBoxIcon.Asterisk);
            // The dialog is shown without an owner window.
            return messageBox.ShowDialog();
        }

        /// <summary>
        /// 显示KnMessageBox
        /// </summary>
        public static DialogResult ShowDialog(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The result follows the button mapping in KnMessageBox.
            KnMessageBox messageBox = new KnMessageBox();
            messageBox.IniView(text, title, buttons, icon);
            return messageBox.ShowDialog();
        }
    }
}
