using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using KnVersionUpdate.KnVersionGrid;
using KnVersion;

using System.Runtime.InteropServices;

namespace KnVersionUpdate
{
    public partial class KnNewVersion : Form
    {
        #region  系统调用

        /// <summary>
        /// Called on load to bring this window to the foreground.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Read and write the window class style; SetFormShadow is their only caller.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassLong(IntPtr hwnd, int nIndex);

        /// <summary>
        /// The drop-shadow class style bit and the GetClassLong index for the class style, combined
        /// in SetFormShadow.
        /// </summary>
        private const int CS_DropSHADOW = 0x20000;
        private const int GCL_STYLE = (-26);

        #endregion

        #region 字段

        /// <summary>
        /// Last screen position of the cursor during a drag on pnlBrand; each MouseMove shifts the
        /// form by the change since this point.
        /// </summary>
        int currentXPosition;
        int currentYPosition;

        /// <summary>
        /// Set by CloseMainProcess when it kills the main program, and used to start that program
        /// again after a successful upgrade.
        /// </summary>
        string mainProcessName = string.Empty;

        /// <summary>
        /// Versions already applied while this window is open. A later upgrade click skips them so
        /// a retry resumes after the last success, and their count decides whether the whole
        /// upgrade succeeded.
        /// </summary>
        List<VersionDescription> SucceedVersion = new List<VersionDescription>();

        //设置即将忽略版本
        bool isUnUpdate = false;

        //升级是否成功
        bool isFinishUpdate = false;

        #region 移动形体

        /// <summary>
        /// True between a left-button MouseDown and MouseUp on pnlBrand; the form moves only while
        /// it is set.
        /// </summary>
        bool beginMove = false;

        #endregion
        //存储每一行数据数字分配状态
        Dictionary<string, int> listViewItem = new Dictionary<string, int>();
        #endregion

        #region 页面事件

        public KnNewVersion()
        {
            InitializeComponent();
        }

        private void KnNewVersion_Load(object sender, EventArgs e)
        {
            SwitchToThisWindow(this.Handle, true);

            KnVersionImage.LoadLoginImage();

            this.pnlBrand.BackgroundImage = KnVersionImage.GetImage("brand");
            this.pnlClose.BackColor = Color.Transparent;
            this.pnlClose.BackgroundImage = KnVersionImage.GetImage("close_default");

            this.btnIgnore.BackgroundImage = KnVersionImage.GetImage("ignore_default");
            this.btnUpgrade.BackgroundImage = KnVersionImage.GetImage("upgrade_default");

            // Download progress raised inside KnVersionAction.RunUpgrade reaches the grid through
            // this handler.
            KnVersionAction.OnReceiveProgress += ReceiveProgress;

            this.pnlClose.Click += pnlClose_Click;
            this.pnlClose.MouseEnter += pnlClose_MouseEnter;
            this.pnlClose.MouseLeave += pnlClose_MouseLeave;

            this.btnIgnore.MouseEnter += btnIgnore_MouseEnter;
            this.btnIgnore.MouseLeave += btnIgnore_MouseLeave;

            this.btnUpgrade.MouseEnter += btnUpgrade_MouseEnter;
            this.btnUpgrade.MouseLeave += btnUpgrade_MouseLeave;

            this.btnUpgrade.MouseClick += btnUpgrade_MouseClick;

            this.btnIgnore.MouseClick += btnIgnore_MouseClick;


            this.pnlBrand.MouseDown += pnlBrand_MouseDown;
            this.pnlBrand.MouseMove += pnlBrand_MouseMove;
            this.pnlBrand.MouseUp += pnlBrand_MouseUp;

            if (!File.Exists(@".\update.config"))
                return;

            string versionStr = string.Empty;

            using (StreamReader reader = new StreamReader(@".\update.config", Encoding.UTF8))
            {
                versionStr = reader.ReadToEnd();
            }

            JavaScriptSerializer json = new JavaScriptSerializer();

            // The JSON must map onto KnVersionResult, whose data list holds VersionDescription
            // entries.
            KnVersionResult result = json.Deserialize<KnVersionResult>(versionStr);

            this.Tag = result;

            // Versions are shown up to and including the first one whose forceFlag parses as true,
            // and later ones are dropped. Example: entries A, B (forceFlag "true") and C give grid
            // rows A and B and data [A, B]. bool.TryParse sets forceFlag to false for text it
            // can't parse, so such entries count as optional.
            bool forceFlag = false;

            List<VersionDescription> newList = new List<VersionDescription>();

            foreach (var item in result.data)
            {
                knVersionGrid1.AddItem(item);

                newList.Add(item);

                bool.TryParse(item.forceFlag, out forceFlag);

                if (forceFlag)
                    break;
            }

            // From here on, upgrade, ignore and closing all work on this shortened list.
            result.data = newList;

            // A forced version hides the ignore button and moves upgrade to the middle; otherwise
            // both buttons return to their side-by-side places.
            if (forceFlag)
            {
                this.btnIgnore.Visible = false;
                this.btnUpgrade.Location = new Point(204, 384);
            }
            else
            {
                this.btnIgnore.Visible = true;
                this.btnIgnore.Location = new Point(149, 384);
                this.btnUpgrade.Location = new Point(262, 384);
            }
        }

        /// <summary>
        /// Only the left button starts a drag. Screen coordinates are stored so the offset doesn't
        /// change as the form moves under the cursor.
        /// </summary>
        private void pnlBrand_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left != e.Button)
                return;

            this.beginMove = true;
            this.currentXPosition = Control.MousePosition.X;
            this.currentYPosition = Control.MousePosition.Y;
        }

        private void pnlBrand_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.beginMove)
                return;

            // Example: the cursor moves from x 400 to 430, so Left grows by 30. The new position
            // is then stored, so the next move adds only its own change.
            this.Left += Control.MousePosition.X - this.currentXPosition;//根据鼠标x坐标确定窗体的左边坐标x
            this.Top += Control.MousePosition.Y - this.currentYPosition;//根据鼠标的y坐标窗体的顶部，即Y坐标

            this.currentXPosition = Control.MousePosition.X;
            this.currentYPosition = Control.MousePosition.Y;
        }

        private void pnlBrand_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left != e.Button)
                return;

            // Clearing the state ends the drag, so later moves without a button press do nothing.
            this.currentXPosition = 0;
            this.currentYPosition = 0;
            this.beginMove = false;
        }

        /// <summary>
        /// These hover handlers swap each panel-style button between its _default and _mouse images
        /// from KnVersionImage.
        /// </summary>
        private void pnlClose_MouseLeave(object sender, EventArgs e)
        {
            this.pnlClose.BackgroundImage = KnVersionImage.GetImage("close_default");
        }

        private void pnlClose_MouseEnter(object sender, EventArgs e)
        {
            this.pnlClose.BackgroundImage = KnVersionImage.GetImage("close_mouse");
        }

        private void btnUpgrade_MouseLeave(object sender, EventArgs e)
        {
            this.btnUpgrade.BackgroundImage = KnVersionImage.GetImage("upgrade_default");
        }

        private void btnUpgrade_MouseEnter(object sender, EventArgs e)
        {
            this.btnUpgrade.BackgroundImage = KnVersionImage.GetImage("upgrade_mouse");
        }

        private void btnIgnore_MouseLeave(object sender, EventArgs e)
        {
            this.btnIgnore.BackgroundImage = KnVersionImage.GetImage("ignore_default");
        }

        private void btnIgnore_MouseEnter(object sender, EventArgs e)
        {
            this.btnIgnore.BackgroundImage = KnVersionImage.GetImage("ignore_mouse");
        }

        /// <summary>
        /// Applies every version not yet in SucceedVersion, in list order. Each version is first
        /// downloaded and then applied one action at a time, and the first failure stops the loop.
        /// </summary>
        private void btnUpgrade_MouseClick(object sender, MouseEventArgs e)
        {
            isFinishUpdate = false;

            // A disabled upgrade button also tells FormClosing that an update is running, which
            // adds an extra confirmation.
            this.btnUpgrade.Enabled = false;

            // Stops the main program before any file is replaced; this also sets mainProcessName
            // for the restart below.
            CloseMainProcess();

            KnVersionResult versionResult = (KnVersionResult)this.Tag;

            if (versionResult == null)
                return;

            foreach (var version in versionResult.data)
            {
                if (SucceedVersion.Contains(version))
                    continue;

                // Each action is worth 50/count percent of the second half. Example: with 4
                // actions the step is 12.5, so progress goes 50, 62.5, 75, 87.5 and 100.
                // RunUpgrade covers 0–50 in the same steps.
                double baseStatus = 50.0 / version.actionDescription.Count;

                double currentStatus = 0;

                ReceiveProgress(version.version, string.Empty, currentStatus, "版本 " + version.version + " 开始下载更新文件！");

                // A failed download ends the loop, so later versions are not tried and the overall
                // check below fails.
                if (!KnVersionAction.RunUpgrade(version))
                {
                    isFinishUpdate = false;
                    break;
                }

                currentStatus = 50.0;

                ReceiveProgress(version.version, string.Empty, currentStatus, "版本 " + version.version + " 文件下载完毕，开始复制到本地文件！");

                bool isSuccess = true;

                foreach (var action in version.actionDescription)
                {
                    // "whole" actions copy or delete a complete file and "config" actions edit an
                    // XML node. Any other operWay only advances progress.
                    if (action.operWay == "whole")
                    {
                        ReceiveProgress(version.version, action.file, currentStatus, "版本 " + version.version + " 文件 " + action.file + " 正在 " + action.action + " 文件！");

                        if (!IsInsideFolder(@".\", action.file) || !IsInsideFolder(@".\update\", action.file))
                        {
                            isSuccess = false;
                            break;
                        }

                        if (!File.Exists(@".\update\" + action.file) && action.action != "delete")
                        {
                            isSuccess = false;
                            break;
                        }

                        // The parent folder comes from the last backslash, or from the last
                        // forward slash only if there is no backslash. Example: "plugins\a.dll"
                        // creates .\plugins before the copy. A name with no separator goes
                        // straight into the application folder.
                        int index = action.file.LastIndexOf(@"\");

                        if (index == -1)
                            index = action.file.LastIndexOf(@"/");

                        if (index != -1 && !Directory.Exists(@".\" + action.file.Substring(0, index)))
                            Directory.CreateDirectory(@".\" + action.file.Substring(0, index));

                        if (action.action == "add")
                            File.Copy(@".\update\" + action.file, @".\" + action.file, true);

                        else if (action.action == "update")
                            File.Copy(@".\update\" + action.file, @".\" + action.file, true);

                        else if (action.action == "delete")
                        {
                            // Deleting a file that is already absent still counts as done.
                            if (File.Exists(@".\" + action.file))
                                File.Delete(@".\" + action.file);
                        }
                        currentStatus += baseStatus;
                        ReceiveProgress(version.version, action.file, currentStatus, "版本 " + version.version + " 文件" + action.action + "完成");
                    }
                    else if (action.operWay != "config")
                    {
                        currentStatus += baseStatus;
                        ReceiveProgress(version.version, action.file, currentStatus, "版本 " + version.version + " 文件" + action.action + "完成");
                    }
                    else
                    {
                        // A config file outside the application folder fails the version with
                        // progress reset to 0.
                        if (!IsInsideFolder(@".\", action.file))
                        {
                            ReceiveProgress(version.version, action.file, 0, "版本 " + version.version + " 文件 " + action.file + " 配置更新失败，key:" + action.key + " value:" + action.value);
                            isSuccess = false;
                            break;
                        }

                        // The key is a dotted path whose last segment is the node name. Example:
                        // "KnAppConfig.Server.Port" gives path "KnAppConfig.Server" and name
                        // "Port"; update passes the whole key instead. A key with a single segment
                        // fails.
                        string[] keys = action.key.Split('.');
                        if (keys.Count() < 2)
                        {
                            ReceiveProgress(version.version, action.file, 0, "版本 " + version.version + " 文件 " + action.file + " 配置更新失败，key:" + action.key + " value:" + action.value);
                            isSuccess = false;
                            break;
                        }

                        string path = string.Empty;
                        // Joins every segment but the last with dots, with no dot after the final
                        // one joined.
                        for (int i = 0; i < keys.Count() - 1; i++)
                        {
                            path += keys[i];

                            if (i != keys.Count() - 2)
                                path += ".";
                        }

                        if (action.action == "add")
                        {
                            KnXmlFileAdjust.KnAddNode(action.file, path, keys[keys.Count() - 1], action.value);
                        }
                        else if (action.action == "update")
                        {
                            KnXmlFileAdjust.KnUpdateNode(action.file, action.key, action.value);
                        }
                        else if (action.action == "delete")
                        {
                            KnXmlFileAdjust.KnRemoveNode(action.file, path, keys[keys.Count() - 1]);
                        }
                        currentStatus += baseStatus;

                        ReceiveProgress(version.version, action.file, currentStatus, "版本 " + version.version + " 文件 " + action.file + " 配置更新完成！");
                    }
                }

                // The failed version is not recorded. Versions applied before it stay in
                // SucceedVersion, so another click resumes at this version.
                if (!isSuccess)
                {
                    ReceiveProgress(version.version, @"-", 0, "版本 " + version.version + " 更新失败！");
                    isFinishUpdate = false;
                    break;
                }

                ReceiveProgress(version.version, string.Empty, 100, "版本 " + version.version + " 更新成功！");

                SucceedVersion.Add(version);

                // Each version is written to AppConfig.xml as soon as it is applied, so the stored
                // version follows partial progress.
                KnXmlFileAdjust.KnUpdateNode(@".\Config\AppConfig.xml", "KnAppConfig.Version", version.version);
            }

            // Counts as complete only when every version in the shortened list has been applied,
            // in this click or an earlier one.
            if (SucceedVersion.Count == versionResult.data.Count)
            {
                ReceiveProgress(string.Empty, string.Empty, 100, "更新成功！");

                if (File.Exists(@".\updatepid.config"))
                    File.Delete(@".\updatepid.config");

                if (File.Exists(@".\update.config"))
                    File.Delete(@".\update.config");

                if (Directory.Exists(@".\update"))
                    Directory.Delete(@".\update", true);

                // Relies on mainProcessName, which CloseMainProcess set when it killed the
                // program.
                if (KnVersionMessageBox.KnMessageShow.ShowDialog("升级成功，启动登陆？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    Process process = Process.Start(@".\" + mainProcessName);
                }

                this.btnIgnore.Enabled = true;
                this.btnUpgrade.Enabled = true;
                // Setting isFinishUpdate before Close makes FormClosing skip its prompts and only
                // clean up.
                isFinishUpdate = true;
                this.Close();
            }
            else
            {
                // Re-enabling upgrade lets the user retry from the failed version.
                this.btnUpgrade.Enabled = true;
            }
        }

        /// <summary>
        /// After confirmation, refuses if any listed version is forced. Otherwise it stores the
        /// last listed version as IgnoreVersion, removes the update files and closes. With an empty
        /// list nothing is stored, but the files are still removed.
        /// </summary>
        private void btnIgnore_MouseClick(object sender, MouseEventArgs e)
        {
            if (KnVersionMessageBox.KnMessageShow.ShowDialog("是否确定执行忽略操作？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            KnVersionResult versionResult = (KnVersionResult)this.Tag;

            if (versionResult.data.Count != 0)
            {
                bool forceFlag = false;

                foreach (var version in versionResult.data)
                {
                    forceFlag = false;

                    bool.TryParse(version.forceFlag, out forceFlag);

                    if (forceFlag)
                    {
                        KnVersionMessageBox.KnMessageShow.ShowDialog("本次更新存在强制版本，无法忽略！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                KnXmlFileAdjust.KnUpdateNode(@".\Config\AppConfig.xml", "KnAppConfig.IgnoreVersion", versionResult.data.Last().version);
            }

            if (File.Exists(@".\updatepid.config"))
                File.Delete(@".\updatepid.config");

            if (File.Exists(@".\update.config"))
                File.Delete(@".\update.config");

            if (Directory.Exists(@".\update"))
                Directory.Delete(@".\update", true);

            // Tells FormClosing to skip the give-up prompt, since the user already confirmed.
            this.isUnUpdate = true;
            this.Close();
        }

        private void pnlClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private static bool IsInsideFolder(string baseFolder, string relativePath)
        {
            try
            {
                string basePath = Path.GetFullPath(baseFolder);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(baseFolder, relativePath));
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares each running process id, written as text, with pid, so pid must be plain
        /// decimal digits with no spaces. Returns the first match, or null.
        /// </summary>
        private static Process GetPidProcess(string pid)
        {
            var list = Process.GetProcesses();

            var items = list.Where(i => i.Id.ToString() == pid).ToList();

            if (items.Count == 0)
                return null;

            return items[0];
        }
        #endregion

        #region 方法
        /// <summary>
        /// Shared by this form and KnVersionAction; only version and percentage reach the grid row.
        /// </summary>
        private void ReceiveProgress(string version, string fileName, double percentage, string perMessage)
        {
            knVersionGrid1.SetGridItemPrograss(version, percentage);
        }

        /// <summary>
        /// Unless isFinishUpdate is set, asks before closing. With a forced version, OK kills the
        /// main program and Cancel keeps the window open. Otherwise it asks whether to give up the
        /// update (skipped after ignore), and asks again while the upgrade button is disabled.
        /// Every close that goes ahead removes the update files.
        /// </summary>
        private void KnNewVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.isFinishUpdate)
            {
                bool forceFlag = false;

                if (this.Tag != null)
                {
                    KnVersionResult versionResult = (KnVersionResult)this.Tag;

                    if (versionResult != null)
                    {
                        foreach (var version in versionResult.data)
                        {
                            bool.TryParse(version.forceFlag, out forceFlag);

                            if (forceFlag)
                            {
                                break;
                            }
                        }
                    }
                }

                if (forceFlag)
                {
                    if (KnVersionMessageBox.KnMessageShow.ShowDialog("由于存在强制升级版本，退出将同步关闭主程序，确定执行此操作？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        CloseMainProcess();
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    if (!isUnUpdate)
                    {
                        //取消
                        if (KnVersionMessageBox.KnMessageShow.ShowDialog("退出可能会导致本次升级功能无法使用，确定放弃更新？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    // Cleared so that if the next prompt cancels the close, a later close asks
                    // again.
                    isUnUpdate = false;

                    if (!btnUpgrade.Enabled)
                    {
                        if (KnVersionMessageBox.KnMessageShow.ShowDialog("系统正在更新，退出可能会导致系统运行异常，确定执行此操作？", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }

            // This may repeat cleanup already done by upgrade or ignore; the Exists checks keep
            // the repeat harmless.
            if (File.Exists(@".\updatepid.config"))
                File.Delete(@".\updatepid.config");

            if (File.Exists(@".\update.config"))
                File.Delete(@".\update.config");

            if (Directory.Exists(@".\update"))
                Directory.Delete(@".\update", true);
        }

        /// <summary>
        /// ORs the shadow bit into the current class style so the other style bits are kept. The
        /// class style belongs to the window class, not to this single handle.
        /// </summary>
        public static void SetFormShadow(IntPtr hwnd)
        {
            SetClassLong(hwnd, GCL_STYLE, GetClassLong(hwnd, GCL_STYLE) | CS_DropSHADOW);
        }

        /// <summary>
        /// Reads updatepid.config, but only its first line is split into key and value by
        /// KnXmlFileAdjust.KnSplitString. If the key is "main", it kills the process with that id
        /// and keeps its name. A missing or empty file, another key or no matching process changes
        /// nothing.
        /// </summary>
        private void CloseMainProcess()
        {
            List<string> pids = new List<string>();

            if (File.Exists(@".\updatepid.config"))
            {
                using (StreamReader reader = new StreamReader(@".\updatepid.config", Encoding.UTF8))
                {
                    string str = string.Empty;

                    while ((str = reader.ReadLine()) != null)
                    {
                        pids.Add(str);
                    }
                }
            }

            if (pids.Count == 0)
                return;

            string keyStr = string.Empty;

            string valueStr = string.Empty;

            if (KnXmlFileAdjust.KnSplitString(pids[0], ref keyStr, ref valueStr))
            {
                if (keyStr == "main")
                {
                    Process process = GetPidProcess(valueStr);

                    if (process != null)
                    {
                        mainProcessName = process.ProcessName;
                        process.Kill();
                    }
                }
            }
        }
        #endregion
    }
}
