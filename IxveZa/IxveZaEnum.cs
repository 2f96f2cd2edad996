/*
 * Keeps a daily log for the process: callers queue entries with Write, a background thread started
 * by InitLogThread drains the queue, colours each entry on the console and hands it to
 * FileWriteLine, which encrypts it and appends it to the file opened by InitIxveZa. InitIxveZa
 * must run before entries reach disk, since FileWriteLine skips writing while no writer is open.
 * The shared stream, writer and write counter are guarded by the type-wide lock that the
 * synchronized methods take. On start the log thread also deletes dated .log files older than 30
 * days. RegisterRemoting separately publishes a RemoteObject over a TCP remoting channel on the
 * first free port from 1234 upward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;


/// ****************************************
/// 
/// **程序日志文件 
/// **按天生成
/// **日志文件保存30天
/// 
/// ****************************************
namespace IxveZa
{

    public static class IxveZa
    {
        /// <summary>
        /// Path of the current log file, set by InitIxveZa and reused by FileWriteLine when it
        /// reopens the file; empty until the first initialisation.
        /// </summary>
        private static string filePath=string.Empty;
        /// <summary>
        /// 关闭日志
        /// </summary>
        public static void UnInitializeLog()
        {
            // Closing the writer also flushes its buffered text and closes the stream beneath it;
            // if writer is already null the exception is swallowed before the fields are cleared,
            // so they keep their old values.
            try
            {
                writer.Close();
                stream.Close();
                stream = null;
                writer = null;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 初始化日志服务
        /// </summary>
        /// <param name="accountId">顺便带带上账户id区分日志</param>
        [MethodImpl(MethodImplOptions.Synchronized)] // the log thread's FileWriteLine shares the writer it reopens
        public static void InitIxveZa(string accountId = "", bool printSystemInfo = true)
        {
            if (!Directory.Exists(".\\Log"))
            {
                Directory.CreateDirectory(".\\Log");
            }
            // With no account id an already open writer is kept, so only the first call opens a
            // file; filePath still moves to today's name, and that is the file FileWriteLine
            // reopens after 100 writes.
            if (accountId == string.Empty)
            {
                filePath = ".\\Log\\" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            }
            else
            {
                // Example: account id A1 gives .\Log\yyyyMMdd-A1.log with the day filled in; the
                // old writer is disposed, closing its stream, so the null checks below open this
                // file instead.
                filePath = ".\\Log\\" + DateTime.Now.ToString("yyyyMMdd") + "-" + accountId + ".log";
                if (writer != null)
                {
                    writer.Dispose();
                }
                stream = null;
                writer = null; 
            }
            if (!File.Exists(filePath))
            {
                File.WriteAllText(filePath, "\r\n", Encoding.UTF8);
            }
            if ( stream == null )
            {
                // FileShare.ReadWrite lets other readers and writers open the file while this
                // handle is held.
                stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            }

            if ( writer == null )
            {
                writer = new StreamWriter(stream, Encoding.UTF8);
            }
            
            if (!printSystemInfo)
            {
                return;
            }
            // 记录操作系统、CPU、内存等
            SystemInformation();
            
        }

        #region 写日志文件
        static FileStream stream = null;
        static StreamWriter writer = null;
        /// <summary>
        /// Number of FileWriteLine calls since the file was last opened; drives the periodic close
        /// and reopen.
        /// </summary>
        static int count = 0;
        /// <summary>
        /// Synchronized takes the lock on the IxveZa type, the same lock InitIxveZa holds, so a
        /// reopen never overlaps a write.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static void FileWriteLine(string msg)
        {
            // Trace: count starts at 0 and rises by one per call, so the 102nd call sees 101,
            // closes the writer (flushing it and releasing the handle), opens a new append stream
            // on filePath and resets count; that call then writes and count becomes 1.
            if (count > 100) //数量多了，就关闭文件，释放出来，可能是怕日志多了拖死自己，也怕关闭后，后续文件被删了，流一直在
            {
                if ( writer != null )
                {
                    writer.Close();
                    stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    writer = new StreamWriter(stream);
                }
                count = 0;
            }
            // With no writer, before InitIxveZa or after UnInitializeLog, the message is dropped
            // but still counted; StreamWriter buffers, so written text may stay in memory until
            // the buffer fills or the writer is closed.
            if ( writer != null && writer.BaseStream.CanWrite)
            {
                // Each line is stored as Base64 of DES ciphertext, or as plain text if encryption
                // fails.
                writer.WriteLine(EncryptDES(msg, "PLACEHOLDER_KEY"));
            }
            count++;
        }
        private static byte[] vectorKeys = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// DESC加密
        /// </summary>
        /// <param name="encryptString">需要加密的内容</param>
        /// <param name="encryptKey">密钥</param>
        /// <returns>加密后的数据</returns>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            // Only the first 8 characters of the key are used; as UTF-8 they form the 8-byte DES
            // key when each is a single-byte character. A key shorter than 8 characters makes
            // Substring throw, and any failure returns the input unchanged.
            try
            {
                byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = vectorKeys;
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                // The provider's defaults apply (CBC with PKCS7 padding), so output fills whole
                // 8-byte blocks: a 10-byte input becomes 16 bytes, which is 24 Base64 characters.
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch 
            {
                return encryptString;
            }
        }
        #endregion
        #region 系统信息
        /// <summary>
        /// Writes one line per environment property straight to the file, bypassing the queue, so
        /// these lines carry no level or timestamp and are not shown on the console.
        /// </summary>
        private static void SystemInformation()
        {
            FileWriteLine(string.Format("Operation System:  {0}", Environment.OSVersion)); //操作系统
            FileWriteLine(string.Format("CurrentDirectory:  {0}", Environment.CurrentDirectory)); //从中启动应用程序的目录的完整限定路径
            FileWriteLine(string.Format("SystemDirectory:  {0}", Environment.SystemDirectory));//获取系统目录的完全限定路径
            FileWriteLine(string.Format("ProcessorCount:  {0}", Environment.ProcessorCount));//获取此本地计算机上的处理器数目
            FileWriteLine(string.Format("UserDomainName:  {0}", Environment.UserDomainName));//获取用户网络域名
            FileWriteLine(string.Format("UserName: {0}", Environment.UserName));//当前操作系统陛案的用户名
            FileWriteLine(string.Format("Version:  {0}", Environment.Version));//获取公共语言运行库的主版本号、次版本号、内部版本号和修订号
            // 磁盘信息和CPU信息可以用WMI获取，这里就不尝试了
        }
        #endregion

        #region 远程观察日志功能
        //远程传送日志给观察日志端
        private static RemoteObject marshal_obj = null;
        /// <summary>
        /// 注册远程服务
        /// </summary>
        public static void RegisterRemoting()
        {
            //创建信道（Channel）  
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();
            serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
            IDictionary props = new Dictionary<string, int>();
            // Scans upward from 1234: if 1234 and 1235 have active TCP listeners, 1236 is used.
            int port = 1234;
            while (true)
            {
                if (PortInUse(port) == false)
                {
                    break;
                }
                port++;
            }
            props["port"] = port;
            Write(IxveZaEnum.Test, "端口号为：" + port);
            ChannelServices.RegisterChannel(new TcpChannel(props, clientSinkProvider, serverSinkProvider), false);

            marshal_obj = new RemoteObject();
            // Publishes this one instance under the object URI url on the channel just registered,
            // so every client reaches the same object.
            RemotingServices.Marshal(marshal_obj, "url");
        }
        /// <summary>
        /// 端口是否被占用
        /// </summary>
        public static bool PortInUse(int port)
        {
            bool inUse = false;

            // Only listening TCP endpoints are examined, and the port number is compared whatever
            // the address.
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
        #endregion
        

        #region 写本地日志

        /// <summary>
        /// 日志缓存
        /// </summary>
        static List<LogMessage> logMessage = new List<LogMessage>();
        /// <summary>
        /// 初始线程
        /// </summary>
        static Thread logThread = null;

        /// <summary>
        /// windows服务端初始化日志线程
        /// </summary>
        public static void InitLogThread()
        {
            logThread = new Thread(ThreadWrite);
            // A background thread does not keep the process alive once the foreground threads end.
            logThread.IsBackground = true;
            logThread.Start();
        }
        /// <summary>
        /// 关闭子线程
        /// </summary>
        public static void CloseLogThread()
        {
            logThread.Abort();
        }
        /// <summary>
        /// 线程
        /// </summary>
        private static void ThreadWrite()
        {
            try
            {
                string folder = ".\\Log\\";
                string strFile = "";
                string extension = "";
                DateTime date = DateTime.Now;
                if (Directory.Exists(folder))
                {
                    DirectoryInfo di = new DirectoryInfo(folder);
                    FileInfo[] fis = di.GetFiles();
                    foreach (FileInfo x in fis)
                    {
                        strFile = x.Name;
                        extension = strFile.Substring(strFile.LastIndexOf(".") + 1, strFile.Length - strFile.LastIndexOf(".") - 1);
                        // The extension after the last dot must be log, and the first 8
                        // characters, turned from yyyyMMdd into yyyy/MM/dd, must parse as a date;
                        // names with an account suffix such as yyyyMMdd-A1.log match too, since
                        // only the first 8 characters are read.
                        if ( strFile.Length >= 8 && extension == "log"  //格式必须是日期+.log
                            && DateTime.TryParse(strFile.Substring(0,8).Insert(4, "/").Insert(7, "/"), out date)  //日期文件格式必须是yyyyMMdd，查看——》将字符串转换为日期
                            && DateDiff(date, DateTime.Now) > 30) //保留30天内的日志
                            System.IO.File.Delete(folder + strFile);
                    }
                }
            }
            catch (Exception e)
            {
                // One failure ends the whole cleanup pass; the error goes to the console in red
                // and directly to the file.
                string strTemp = "[IxveZa] 删除过期日志文件时出错，出错信息：" + e;
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(strTemp, "Red");
                FileWriteLine(strTemp);
            }
            while (true)
            {
                // Polls about every millisecond; entries are copied out under the lock and
                // formatted afterwards, so Write callers wait only for the copy, not for console
                // or file output.
                Thread.Sleep(1);
                List<LogMessage> list = new List<LogMessage>();
                lock (logMessage)
                {
                    foreach (LogMessage lm in logMessage)
                    {
                        list.Add(lm.Copy());
                    }
                    logMessage.Clear();
                }
                foreach (LogMessage lm in list)
                {
                    Console.BackgroundColor = ConsoleColor.Black;

                    // Without format arguments the message is used as is, so braces in it are not
                    // parsed; output looks like [ERROR] (yyyy-MM-dd HH:mm:ss) ->text.
                    string strTemp = string.Format("[{0}] ({1}) ->{2}", lm.level.ToString(), lm.time.ToString("yyyy-MM-dd HH:mm:ss"), lm.param == null || lm.param.Length == 0 ? lm.msg : string.Format(lm.msg, lm.param));
                    // Only ERROR, WARNING and Trace entries are printed and written; entries with
                    // other levels are taken off the queue and discarded.
                    if (lm.level == IxveZaEnum.ERROR)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine(strTemp);
                        FileWriteLine(strTemp);
                    }
                    else if (lm.level == IxveZaEnum.WARNING)
                    {
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine(strTemp);
                        FileWriteLine(strTemp);
                    }
                    else if (lm.level == IxveZaEnum.Trace)
                    {
                        Console.ForegroundColor = ConsoleColor.DarkGreen;
                        Console.WriteLine(strTemp);
                        FileWriteLine(strTemp);

                    }
                    Console.ForegroundColor = ConsoleColor.White;
                    Console.ResetColor();
                }
            }
        }

        /// <summary>
        /// Counts whole days only: a file dated midnight 30 days and 20 hours ago gives 30 and is
        /// kept, while 31 days gives 31 and is deleted by the greater-than-30 test.
        /// </summary>
        private static int DateDiff(DateTime dateStart, DateTime dateEnd)
        {
            TimeSpan ts = dateEnd.Subtract(dateStart);
            return ts.Days;
        }
        /// <summary>
        /// 线程输出日志
        /// </summary>
        public static void Write(IxveZaEnum level, string msg, params object[] param)
        {
            // Entries are appended under the same lock the log thread uses to drain the list; a
            // call with no extra arguments passes an empty param array.
            lock (logMessage)
            {
                LogMessage li = new LogMessage();
                li.level = level;
                li.msg = msg;
                li.param = param;
                li.time = DateTime.Now;
                logMessage.Add(li);
            }
        }
        #endregion
    }


    /// <summary>
    /// 日志等级
    /// </summary>
    public enum IxveZaEnum
    {

        /// <summary>
        /// 出错日志
        /// </summary>
        ERROR, // 错误日志

        /// <summary>
        /// 警告日志
        /// </summary>
        WARNING, //警告日志


        /// <summary>
        /// 跟踪日志
        /// </summary>
        Trace,//调试日志

        /// <summary>
        /// 信息日志
        /// </summary>
        INFO,

        //命令名称
        RtnMarket,//全推数据
        RspTickHistory,            //Tick实时数据
        RtnCandlestickData,        //多周期行情实时推送
        RspCandlestickData,        //多周期行情
        RtnMarketTradeDetail,      //成交明细数据实时推送 
        RspMarketTradeDetail,      //成交明细数据响应
        RtnMarketDepthPrice,       //五档行情实时推送
        RtnMarketDepth,            //deepth行情实时推送
        RtnMouseMoveData,          //鼠标移动事件
        RtnPosition,
        /// <summary>
        /// Test is the level RegisterRemoting uses when it queues the chosen port.
        /// </summary>
        Test,
    }
}
