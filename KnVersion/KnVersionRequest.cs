/*
 * Asks an update server whether a newer version exists and, if so, refreshes KnVersionUpdate.exe
 * and starts it as a separate process. KnVerifyVersion drives the flow: it calls VerifyVersion to
 * read ProductID, Version and UpdateServer from the XML config at versionPath and POST them to
 * each listed server until one answers, then UpdateExeUpgrade to download the updater binary. Two
 * marker files in the working directory are shared with the updater: update.config holds the
 * server's JSON and updatepid.config holds the main and updater process ids. While either marker
 * exists, later calls only check whether those processes are alive and delete the markers once
 * none is.
 */
using IxveZa;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace KnVersion
{
    using IxveZa = global::IxveZa.IxveZa;
    public static class KnVersionRequest
    {
        /// <summary>
        /// 检查版本信息
        /// </summary>
        /// <param name="versionPath"></param>
        /// <param name="versionResult"></param>
        /// <param name="resultJson"></param>
        /// <returns></returns>
        static bool VerifyVersion(string versionPath, ref KnVersionResult versionResult, ref string resultJson)
        {
            // Both outputs are reset first, so a caller sees null and an empty string when the
            // config is incomplete or every server fails.
            versionResult = null;
            resultJson = string.Empty;
            // Keys are dotted paths that KnGetNode turns into XPath, e.g. KnAppConfig.Version
            // becomes KnAppConfig/Version; a missing node or unreadable file yields an empty
            // string.
            var productId = KnXmlFileAdjust.KnGetNode(versionPath, "KnAppConfig.ProductID");
            var Version = KnXmlFileAdjust.KnGetNode(versionPath, "KnAppConfig.Version");
            var UpdateServer = KnXmlFileAdjust.KnGetNode(versionPath, "KnAppConfig.UpdateServer");
            if (productId == string.Empty || Version == string.Empty || UpdateServer == string.Empty)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] 更新异常，配置文件错误！");
                return false;
            }

            // UpdateServer may list several base addresses separated by semicolons; they are tried
            // in order, and the first that answers and deserializes ends the loop, so later
            // entries only act as fallbacks.
            var serverAddresss = UpdateServer.Split(';');
            foreach (var serverAddress in serverAddresss)
            {
                var requestUrl = serverAddress;
                // An empty entry, such as one left by a trailing semicolon, is reported, but the
                // remaining servers are still tried.
                if (requestUrl == string.Empty)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] 更新异常，配置文件错误！");
                    continue;
                }

                if (requestUrl.Last() != '/' && requestUrl.Last() != '\\')
                    requestUrl += "/";

                requestUrl = requestUrl.Replace('\\', '/');
                requestUrl += "UpgradeService.asmx/VerifyVersion";

                try
                {
                    var request = (HttpWebRequest) WebRequest.Create(requestUrl);
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    // The body is a single-quoted JSON-like string sent under a form-urlencoded
                    // content type, with productId and Version inserted as read from the config.
                    var data = "{'product':'" + productId + "','version':'" + Version + "'}";
                    // Each server gets 5000 ms before the attempt throws and the loop moves on to
                    // the next address.
                    request.Timeout = 5000;
                    var bytes = Encoding.UTF8.GetBytes(data);
                    request.ContentLength = bytes.Length;

                    var stream = request.GetRequestStream();
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();

                    // Any network, HTTP or deserialization exception lands in the catch below, so
                    // the next server is tried.
                    var response = (HttpWebResponse) request.GetResponse();

                    var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    resultJson = reader.ReadToEnd();

                    var serializer = new JavaScriptSerializer();
                    // The raw text is kept in resultJson as well as parsed, because
                    // KnVerifyVersion writes it to update.config.
                    versionResult = serializer.Deserialize<KnVersionResult>(resultJson);

                    // True means only that a reply was parsed; whether an update exists is decided
                    // by KnVerifyVersion from status and data.
                    return true;
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] {0}！", ex.Message);
                }
            }

            // Reached when the config values exist but no server produced a parsed reply.
            return false;
        }

        /// <summary>
        /// Compares the numeric id of every running process, as text, with pid; a pid string with
        /// spaces or leading zeros matches nothing.
        /// </summary>
        static bool PidRuning(string pid)
        {
            var processes = Process.GetProcesses();

            return processes.Where(i => (i.Id.ToString()) == pid).Count() != 0;
        }

        /// <summary>
        /// Returns true only when more than one process has this name, so the caller alone counts
        /// once and a second instance of the same program makes it true.
        /// </summary>
        static bool ProcessIsRuning(string name)
        {
            // GetProcessesByName skips a process that exits during the scan, where reading
            // ProcessName of every process would throw under Mono.
            return Process.GetProcessesByName(name).Length > 1;
        }

        /// <summary>
        /// Downloads the updater named by the last data entry whose updateVersion differs from
        /// curUpdateExeVersion into KnVersionUpdate.exe in the working directory, then stores that
        /// updateVersion under KnAppConfig.UpdateExeVersion. Returns true when nothing needs
        /// downloading or the copy finishes, false when the request or file write throws.
        /// </summary>
        public static bool UpdateExeUpgrade(string curUpdateExeVersion, KnVersionResult version, string versionPath)
        {
            // FindLast picks the matching entry nearest the end, e.g. with updateVersion values
            // 1.0, 2.0, 2.0 and a current 1.0, the third entry is used; when every entry matches
            // the current value, nothing is downloaded.
            var updateExeVersion = version.data.FindLast(i => i.updateVersion != curUpdateExeVersion);
            if (updateExeVersion == null)
                return true;

            Stream requestStream = null;
            Stream responseStream = null;
            try
            {
                var request = (HttpWebRequest) WebRequest.Create(updateExeVersion.updateVersionAddress);
                var response = (HttpWebResponse) request.GetResponse();
                long fileLength = response.ContentLength; //下载文件的总长度
                requestStream = response.GetResponseStream();
                responseStream = new FileStream(@".\KnVersionUpdate.exe", FileMode.Create); //创建本地文件写入流
                byte[] buffer = new byte[1024];
                // The first 1024-byte read is checked alone: an empty body returns true at once,
                // the finally block still closes both streams, and the config entry is left
                // unchanged.
                int iBytesSize = requestStream.Read(buffer, 0, buffer.Length);
                if (iBytesSize == 0)
                    return true;

                responseStream.Write(buffer, 0, iBytesSize);
                // Copies the rest in chunks until Read returns 0 at end of stream.
                while ((iBytesSize = requestStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    responseStream.Write(buffer, 0, iBytesSize);
                }

                requestStream.Close();
                responseStream.Close();
            }
            catch (Exception ex)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] 更新程序升级异常 {0}！", ex.Message);
                return false;
            }
            finally
            {
                if (requestStream != null)
                {
                    requestStream.Close();
                }

                if (responseStream != null)
                    responseStream.Close();
            }

            // Runs only after a non-empty download completed; the result of the config write is
            // ignored.
            KnXmlFileAdjust.KnUpdateNode(versionPath, "KnAppConfig.UpdateExeVersion", updateExeVersion.updateVersion);
            return true;
        }

        /// <summary>
        /// 检查版本
        /// </summary>
        /// <param name="versionPath"></param>
        /// <param name="lastVersion"></param>
        /// <param name="enableIgnoreVersion"></param>
        public static void KnVerifyVersion(string versionPath, ref KnVersionResult lastVersion, bool enableIgnoreVersion)
        {
            // needUpdate becomes true only when a server replied; lastVersion is filled by
            // VerifyVersion through ref and later read for status and data.
            var needUpdate = false;
            var resultJson = string.Empty;
            // With neither marker file present no update is in progress and the server is asked;
            // otherwise the server is not contacted and the branch below only manages the markers.
            if (!File.Exists(@".\update.config") && !File.Exists(@".\updatepid.config"))
            {
                needUpdate = VerifyVersion(versionPath, ref lastVersion, ref resultJson);
            }
            else
            {
                // update.config without updatepid.config is left in place and the call ends.
                if (!File.Exists(@".\updatepid.config"))
                {
                    return;
                }

                // updatepid.config holds up to two lines written further down, main:<pid> then
                // update:<pid>; each is split on ':' to get the id.
                var readLines = new List<string>();
                using (var reader = new StreamReader(@".\updatepid.config", Encoding.UTF8))
                {
                    var line = string.Empty;
                    while ((line = reader.ReadLine()) != null)
                    {
                        readLines.Add(line);
                    }
                }

                var key = string.Empty;
                var value = string.Empty;
                var isSpilit = false;
                if (readLines.Count > 0)
                {
                    isSpilit = KnXmlFileAdjust.KnSplitString(readLines[0], ref key, ref value);
                    // A still-running main process from the first line means an update is under
                    // way, so the markers are kept.
                    if (isSpilit && PidRuning(value))
                        return;
                }

                if (readLines.Count > 1)
                {
                    KnXmlFileAdjust.KnSplitString(readLines[1], ref key, ref value);
                    if (isSpilit && PidRuning(value))
                        return;
                }


                // No recorded process is alive, so both markers are deleted and the next call
                // queries the server again.
                if (File.Exists(@".\updatepid.config"))
                    File.Delete(@".\updatepid.config");

                if (File.Exists(@".\update.config"))
                    File.Delete(@".\update.config");

                return;
            }

            // The update is skipped when KnVersionUpdate.exe is absent from the working directory
            // or another process shares this program's name.
            var process = Process.GetCurrentProcess();
            if (!File.Exists(@".\KnVersionUpdate.exe") || ProcessIsRuning(process.ProcessName))
                return;

            if (!needUpdate)
                return;

            var curUpdateExeVersion = KnXmlFileAdjust.KnGetNode(versionPath, "KnAppConfig.UpdateExeVersion");
            var enableUpdate = true;

            // With enableIgnoreVersion, the last data entry's version is compared with
            // KnAppConfig.IgnoreVersion; if equal, no updater starts, though a non-201 status is
            // still reported below.
            if (enableIgnoreVersion)
            {
                var ignoreVersion = KnXmlFileAdjust.KnGetNode(versionPath, "KnAppConfig.IgnoreVersion");
                if (lastVersion.data.Count != 0) 
                    enableUpdate = ignoreVersion != lastVersion.data.Last().version;
            }

            // Only a reply with status "201" and at least one data entry launches the updater; the
            // updater binary is refreshed first, and a failed refresh stops the launch.
            if (lastVersion != null && (lastVersion.status == "201" && lastVersion.data.Count != 0) && enableUpdate)
            {
                if (!UpdateExeUpgrade(curUpdateExeVersion, lastVersion, versionPath))
                    return;

                // update.config is overwritten with the raw server JSON; its presence alone makes
                // later calls skip the server query.
                using(var writer = new StreamWriter(@".\update.config", false, Encoding.UTF8))
                    writer.Write(resultJson);

                // updatepid.config is appended to, with this process as main:<pid> and a CRLF, so
                // the updater's id written after launch lands on the second line.
                using (var writer = new StreamWriter(@".\updatepid.config", true, Encoding.UTF8))
                    writer.Write("main:" + Process.GetCurrentProcess().Id.ToString() + "\r\n");
                    

                try
                {
                    // If the start throws, the error goes to IxveZa.Write and the markers keep
                    // only the main line, so later calls delete them once this process has exited.
                    var p = Process.Start(@".\KnVersionUpdate.exe");
                    using(var writer = new StreamWriter(@".\updatepid.config", true, Encoding.UTF8))
                        writer.Write("update:" + p.Id.ToString());
                    
                }
                catch (Exception ex)
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] {0}！", ex.Message);
                }
            }
            else if (lastVersion != null && lastVersion.status != "201")
            {
                // Status "200" is written as a warning and any other non-201 status as an error,
                // each carrying the server's msg text.
                if (lastVersion.status == "200")
                {
                    IxveZa.Write(IxveZaEnum.WARNING, "[KnVersion] {0}！", lastVersion.msg);
                }
                else
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "[KnVersion] {0}！", lastVersion.msg);
                }
            }
        }
    }
}
