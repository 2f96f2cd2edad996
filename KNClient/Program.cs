/*
 * Starts the client: it prepares the UI and working directory, then loads the required XML
 * application config and two optional binary config files into KnDataCenter. After that it starts
 * background sync threads and the market, trade, risk, condition and cache services. Next it shows
 * the login form from a plugin, and runs the main window only after a successful login. On the way
 * out it saves both binary configs and ends the process. Startup stops early, before any thread
 * starts, if the XML config is missing or fails to load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using DorriVik;
using System.Threading;
using TorriBex.KnMessageBox;
using IxveZa;
using DorriVik.BravaTor;
using ElteRio;
using KNPlugin;
using ElteRio.RiskControl;
using ElteRio.CacheFile;
using ElteRio.TradeApi;
using ElteRio.Condition;

namespace KNClient
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Both visual-style calls must run before any window is created, otherwise WinForms
            // throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 设置界面的语言
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CN");
            // Every config path below is relative, so the working directory is pinned to the
            // executable's folder whatever directory the program was launched from.
            Environment.CurrentDirectory = Application.StartupPath;

            //开启日志功能
            IxveZa.IxveZa.InitIxveZa("", true);
            // Logging is started before config loading so that the trace writes that follow are
            // recorded.
            IxveZa.IxveZa.InitLogThread();

            if (File.Exists(".\\Config\\AppConfig.xml"))
            {
                try
                {
                    KnDataCenter.AppConfig = KnFileHelper.XmlDeserializeFromFile<KnAppConfig>(".\\Config\\AppConfig.xml");
                }
                catch (Exception ex)
                {
                    // The dialog shows the full exception text with its stack trace; returning
                    // ends Main, so nothing else is initialised.
                    KnMessageShow.ShowDialog("配置文件 .\\Config\\AppConfig.xml 损坏！[" + ex.ToString() + "]", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "SoftName:  {0}", KnDataCenter.AppConfig.SoftName);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "LoginSvrAddress:  {0}", KnDataCenter.AppConfig.LoginSvrAddress);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "ConfigServerAddress:  {0}", KnDataCenter.AppConfig.ConfigServerAddress);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "UseDepthMarket:  {0}", KnDataCenter.AppConfig.UseDepthMarket);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "UpdateServer:  {0}", KnDataCenter.AppConfig.UpdateServer);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "ProductID:  {0}", KnDataCenter.AppConfig.ProductID);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "MarketType:  {0}", KnDataCenter.AppConfig.MarketType);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "Version:  {0}", KnDataCenter.AppConfig.Version);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "IgnoreVersion:  {0}", KnDataCenter.AppConfig.IgnoreVersion);
                IxveZa.IxveZa.Write(IxveZaEnum.Trace, "WebSite:  {0}", KnDataCenter.AppConfig.WebSite);
            }
            else
            {
                KnMessageShow.ShowDialog("程序缺少文件 .\\Config\\AppConfig.xml 启动失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //装载个人配置信息
            if (File.Exists(".\\DataConfig\\IndividualConfig.dat"))
            {
                // A null load result is replaced by a fresh default object, so the rest of startup
                // and the save at exit always have an instance.
                KnDataCenter.IndividualConfig = KnDealBinaryFile.LoadBinaryFile<KnIndividualConfig>(".\\DataConfig\\IndividualConfig.dat");
                if (KnDataCenter.IndividualConfig == null)
                {
                    KnDataCenter.IndividualConfig = new KnIndividualConfig();
                }
            }
            else
            {
                KnDataCenter.IndividualConfig = new KnIndividualConfig();
            }

            if (File.Exists(".\\DataConfig\\SystemParams.dat"))
            {
                // Same fallback as the individual config: a missing file or a null load both give
                // defaults.
                KnDataCenter.sysConfig = KnDealBinaryFile.LoadBinaryFile<KnSystemParams>(".\\DataConfig\\SystemParams.dat");
                if (KnDataCenter.sysConfig == null)
                {
                    KnDataCenter.sysConfig = new KnSystemParams();
                }
            }
            else
            {
                KnDataCenter.sysConfig = new KnSystemParams();
            }


            // A single try covers the whole cleanup, so the first failed delete skips the
            // remaining files and the folder, shows the error, and startup still goes on.
            try
            {
                List<string> vFiles = new List<string>();
                vFiles.Add(Application.StartupPath + "\\ICSharpCode.SharpZipLib.dll");
                vFiles.Add(Application.StartupPath + "\\KNUpdate.dll");
                vFiles.Add(Application.StartupPath + "\\Update.exe");
                vFiles.Add(Application.StartupPath + "\\clear.cmd");

                vFiles.Add(Application.StartupPath + "\\Oem\\AboutSystem.jpg");
                vFiles.Add(Application.StartupPath + "\\Oem\\btn_Cannel_On.png");
                vFiles.Add(Application.StartupPath + "\\Oem\\btn_Cannel_Down.png");

                foreach (string str in vFiles)
                {
                    if (File.Exists(str))
                    {
                        File.Delete(str);
                    }
                }

                if (Directory.Exists(Application.StartupPath + "\\Oem\\update"))
                {
                    // The second argument removes the folder recursively, contents included.
                    Directory.Delete(Application.StartupPath + "\\Oem\\update", true);
                }
            }
            catch (Exception ex)
            {
                KnMessageShow.ShowDialog(ex.ToString(), string.Empty);
            }

            IxveZa.IxveZa.Write(IxveZaEnum.Trace, "启动系统！");


            //开启同步线程
            KnMsCallback.tSyncData = new Thread(KnMsCallback.SyncMdServerData);
            // Background threads do not keep the process alive once Main finishes.
            KnMsCallback.tSyncData.IsBackground = true;
            KnMsCallback.tSyncData.Start();

            KnTradeCallBack.tSyncData = new Thread(KnTradeCallBack.SyncTradeServerData);
            KnTradeCallBack.tSyncData.IsBackground = true;
            KnTradeCallBack.tSyncData.Start();

            //开启状态栏同步线程
            KnTradeCallBack.tSyncStatusData = new Thread(KnTradeCallBack.SyncStatusSendData);
            KnTradeCallBack.tSyncStatusData.IsBackground = true;
            KnTradeCallBack.tSyncStatusData.Start();
            //本地行情API初始化
            ElteRio.KnMsApi.InitHandle();

            //交易API初始化
            KnTradeApi.InitTradeApi();

            //风控中心初始化
            ElteRio.RiskControl.KnRiskControlCenter.BindRiskCenterEvent();

            //触发条件中心初始化
            KnConditionCenter.BindConditionCenterEvent();
            // Event binding is done before the condition center is started.
            KnConditionCenter.StartConditionCenter();

            //缓存中心开启
            KnCacheCenter.StartCacheCenter();

            //加装Json配置文件
            KnDataCenter.LoadJsonHostBuffer();

            //===========================插件化模块开始====================================
            KnPlugins.LoadLoginPlugins();
            // The plugin is looked up by name, which works only after LoadLoginPlugins has run.
            KnIPlugin vLoginPluginInstance = KnPlugins.GetPlugin("KnLogin");
            vLoginPluginInstance.Initialize();
            // The plugin's control is cast to Form; ShowDialog below needs a Form instance.
            Form loginForm = vLoginPluginInstance.GetControl() as Form;

            // Blocks until the login form closes.
            loginForm.ShowDialog();

            // Any result other than OK skips the main window and goes straight to saving and exit.
            if (loginForm.DialogResult == DialogResult.OK)
            {
                // Runs the message loop until the main window closes.
                Application.Run(new KnClient());
            }


            //===========================插件化模块结束====================================



            KnDealBinaryFile.SaveBinaryFile<KnIndividualConfig>(KnDataCenter.IndividualConfig, ".\\DataConfig\\IndividualConfig.dat");
            // Both configs are saved whether or not the login succeeded, overwriting the files
            // they were loaded from.
            KnDealBinaryFile.SaveBinaryFile<KnSystemParams>(KnDataCenter.sysConfig, ".\\DataConfig\\SystemParams.dat");
            IxveZa.IxveZa.Write(IxveZaEnum.Trace, "关闭系统！");

            //彻底关闭所有线程
            Environment.Exit(0);
        }

        /// <summary>
        /// Logs the exception type, message, stack and whether the runtime is terminating, then
        /// shows an error dialog.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            IxveZa.IxveZa.Write(IxveZaEnum.ERROR, "捕获到未处理异常：{0}\r\n异常信息：{1}\r\n异常堆栈：{2}\r\nCLR即将退出：{3}", ex.GetType(), ex.Message, ex.StackTrace, e.IsTerminating);

            KnMessageShow.ShowDialog("捕获到未处理异常，程序即将退出！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Handles exceptions raised on the UI thread; it logs type, message and stack and shows
        /// the same dialog, without the terminating flag.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            IxveZa.IxveZa.Write(IxveZaEnum.ERROR, "捕获到未处理异常：{0}\r\n异常信息：{1}\r\n异常堆栈：{2}", ex.GetType(), ex.Message, ex.StackTrace);
            KnMessageShow.ShowDialog("捕获到未处理异常，程序即将退出！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
