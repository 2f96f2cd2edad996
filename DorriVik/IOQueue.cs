/*
 * Hands a native handle for each file name from one thread to the next. A locked static dictionary
 * keeps, per name, the last handle registered and the thread that registered it. SetLastHandle
 * from another thread first blocks, with no timeout, on the earlier handle and then takes the
 * entry over. Wait blocks on the recorded handle and then zeroes it, so a repeated Wait returns at
 * once. The lock covers only lookup and insert; entry fields are changed outside it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// IO线程使用一个队列，对打开的IO句柄进行等待，等待上一个支持异步操作的IO完成后，才可以继续执行。
namespace DorriVik
{
    /// <summary>
    /// IO同步类
    /// </summary>
    public static class IOQueue
    {
        /// <summary>
        /// 等待线程结束的信息
        /// </summary>
        class WaitInfo
        {
            public IntPtr Handle;
            public Thread Thread;
        }

        /// <summary>
        /// Guarded by locking on the dictionary itself; entries are added here but never removed.
        /// </summary>
        private static readonly Dictionary<string, WaitInfo> ioHandles = new Dictionary<string, WaitInfo>();

        /// <summary>
        /// 设置文件句柄
        /// </summary>
        public static void SetLastHandle(string fileName, IntPtr handle)
        {
            WaitInfo wi;
            lock (ioHandles)
            {
                // On a first registration the entry is added and wi stays null, so the method
                // returns without waiting.
                if (!ioHandles.TryGetValue(fileName, out wi))
                    ioHandles.Add(fileName, new WaitInfo { Thread = Thread.CurrentThread, Handle = handle });
            }
            if (wi != null)
            {
                if (wi.Thread == Thread.CurrentThread)
                    // 同一个线程多次使用导致句柄被覆盖，就应该可以直接重用了。
                    wi.Handle = handle;
                else
                {
                    var lastHandle = wi.Handle;
                    Console.WriteLine("正在等待文件{0}关闭", fileName);
                    // The wait result is ignored, so the entry is taken over even when the wait
                    // fails.
                    WaitHandleNative(lastHandle);
                    wi.Handle = handle;
                    wi.Thread = Thread.CurrentThread;
                }
            }
        }

        /// <summary>
        /// 等待文件关闭
        /// </summary>
        public static bool Wait(string fileName)
        {
            var result = true;
            var lastHandle = IntPtr.Zero;
            WaitInfo wi;
            lock (ioHandles)
                ioHandles.TryGetValue(fileName, out wi);
            if (wi != null)
            {
                lastHandle = wi.Handle;
                // A zero handle marks an entry that Wait has already cleared.
                if (lastHandle == IntPtr.Zero)
                    return true;
                Console.WriteLine("正在等待文件{0}关闭", fileName);
                result = WaitHandleNative(lastHandle);
                Console.WriteLine("等待{0}{1}", fileName, result ? "成功" : "失败");
                // Cleared whether the wait succeeded or not.
                wi.Handle = IntPtr.Zero;
            }
            else
            {
                /// 不存在则认为等待成功。
                return true;
            }

            return result;
        }

        [DllImport("kernel32.dll")]
        private static extern uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

        private const uint WAIT_ABANDONED = 0x00000080;
        private const uint WAIT_OBJECT_0 = 0x00000000;
        private const uint WAIT_TIMEOUT = 0x00000102;
        private const uint WAIT_FAILED = 0xFFFFFFFF;

        private static bool WaitHandleNative(IntPtr handle)
        {
            // -1 is INFINITE, so the call returns only when the object is signaled or the wait
            // fails.
            var returnValue = WaitForSingleObject(handle, -1);
            // Only WAIT_OBJECT_0 gives true; every other code gives false.
            switch (returnValue)
            {
                case WAIT_ABANDONED:
                    return false;
                case WAIT_OBJECT_0:
                    return true;
                case WAIT_TIMEOUT:
                    return false;
                case WAIT_FAILED:
                    return false;
                default:
                    return false;
            }
        }
    }
}
