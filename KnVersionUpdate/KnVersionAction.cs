using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace KnVersionUpdate
{
    public static class KnVersionAction
    {
        #region 委托事件

        /// <summary>
        /// Arguments: version number, file name (empty for version-level messages), percentage and
        /// a readable message.
        /// </summary>
        public delegate void ReceiveProgress(string version, string fileName, double percentage, string perMessage);

        public static event ReceiveProgress OnReceiveProgress;

        #endregion

        #region 方法
        /// <summary>
        /// 执行升级
        /// </summary>
        public static bool RunUpgrade(VersionDescription version)
        {
            bool isSuccess = true;

            if (!Directory.Exists(@".\update"))
            {
                Directory.CreateDirectory(@".\update");
            }

            // Example: 5 actions give a step of 10, so when all are handled progress reaches 50.
            double baseStatus = 50.0 / version.actionDescription.Count;

            double currentStatus = 0;

            SendReceivePrograss(version.version, string.Empty, currentStatus, "开始下载版本 " + version.version + " 文件");

            foreach (var action in version.actionDescription)
            {
                // Skipped actions still advance progress, so the total reaches 50 whatever the mix
                // of actions.
                if (action.operWay == "config" || action.action == "delete")
                {
                    currentStatus += baseStatus;

                    SendReceivePrograss(version.version, action.file, currentStatus, "开始下载版本 " + version.version + " 文件 " + action.file);

                    continue;
                }

                SendReceivePrograss(version.version, action.file, currentStatus, "开始下载版本 " + version.version + " 文件 " + action.file);

                if (!IsInsideFolder(@".\update\", action.file))
                {
                    SendReceivePrograss(version.version, action.file, 0, "下载版本 " + version.version + " 文件 " + action.file + " 失败！ ");
                    return false;
                }

                int index = action.file.LastIndexOf(@"\");

                if (index == -1)
                    index = action.file.LastIndexOf(@"/");

                if (index != -1 && !Directory.Exists(@".\update\" + action.file.Substring(0, index)))
                    Directory.CreateDirectory(@".\update\" + action.file.Substring(0, index));

                Stream reader = null;

                FileStream fileWrite = null;

                try
                {
                    // Any exception from the request, the response or writing the file lands in
                    // the catch below.
                    var request = (HttpWebRequest)WebRequest.Create(action.address);

                    var response = (HttpWebResponse)request.GetResponse();

                    reader = response.GetResponseStream();

                    fileWrite = new FileStream(@".\update\" + action.file, FileMode.Create);

                    long readSize = 0;

                    byte[] buf = new byte[1024];

                    // Copies in 1024-byte blocks until Read returns 0. Application.DoEvents lets
                    // the window handle messages because the download runs on the caller's thread.
                    int size = reader.Read(buf, 0, buf.Length);

                    while (size > 0)
                    {
                        readSize = size + readSize;
                        Application.DoEvents();
                        fileWrite.Write(buf, 0, size);
                        size = reader.Read(buf, 0, buf.Length);
                    }

                    currentStatus += baseStatus;
                    SendReceivePrograss(version.version, string.Empty, currentStatus, "版本 " + version.version + " 文件下载完成");
                }
                catch (Exception ex)
                {
                    SendReceivePrograss(version.version, action.file, 0, "下载版本 " + version.version + " 文件 " + action.file + " 失败！ " + ex.Message);
                    return false;
                }
                finally
                {
                    // Runs on success and failure, so the file and the response stream are closed
                    // each time.
                    if (fileWrite != null)
                        fileWrite.Close();

                    if (reader != null)
                        reader.Close();
                }
            }
            return isSuccess;
        }

        #endregion

        /// <summary>
        /// Same containment check as the form's: the trailing separator blocks sibling-prefix
        /// matches, and paths Path rejects return false.
        /// </summary>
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
        /// Raising the event is skipped when nothing is subscribed.
        /// </summary>
        static void SendReceivePrograss(string version, string fileName, double percentage, string perMessage)
        {
            if (OnReceiveProgress == null)
                return;

            OnReceiveProgress(version, fileName, percentage, perMessage);
        }

    }
}
