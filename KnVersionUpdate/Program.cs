using System;
using System.Windows.Forms;

namespace KnVersionUpdate
{
    /// <summary>
    /// The updater's start: KnVersion writes .\update.config and .\updatepid.config beside the
    /// main exe and starts .\KnVersionUpdate.exe with no arguments; KnNewVersion reads both.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The .\ paths (update.config, Config\AppConfig.xml, update\) are beside the exe.
            Environment.CurrentDirectory = Application.StartupPath;
            Application.Run(new KnNewVersion());
        }
    }
}
