/*
 * Saves and loads objects as BinaryFormatter files. Saving recreates the file and retries every
 * 100 ms for as long as an IOException occurs. A null or empty path writes nothing, and other
 * exceptions go to the caller. Both loads check the path with KnFileHelper.VerifyFilePath and also
 * retry on IOException. They return null for an empty file, a null or wrong-typed result, or any
 * other exception. The second load routes type resolution through a caller-supplied
 * SerializationBinder.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;

namespace DorriVik
{
    /// <summary>
    /// 对二进制文件处理的类
    /// </summary>
    public class KnDealBinaryFile
    {
        /// <summary>
        /// 保存二进制文件
        /// </summary>
        public static void SaveBinaryFile<T>(T t, string filePath)
        {
            while (true)
            {
                try
                {
                    if (filePath == null || filePath == "")
                    {
                        // Exits without writing and without raising an error.
                        break;
                    }

                    //写文件
                    FileStream fStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    //创建BinaryFormatter对象
                    BinaryFormatter bFormatter = new BinaryFormatter();
                    //调用BinaryFlmatter对象的Serialize写文件
                    bFormatter.Serialize(fStream, t);
                    fStream.Close();
                }
                catch (DirectoryNotFoundException)
                {
                    // DirectoryNotFoundException derives from IOException, so it must be caught
                    // first; otherwise a missing folder would send the loop into endless retries.
                    throw;
                }
                //如果在文件序列化重复操作异常
                catch (IOException e)
                {
                    // For example, the file is held by another process: the message is logged and
                    // the write is tried again 100 ms later, with no limit on attempts.
                    Console.WriteLine(e.Message);
                    Thread.Sleep(100);
                    continue;
                }
                catch (Exception)
                {
                    throw;
                }

                break;
            }
        }

        /// <summary>
        /// 对反序列化的加载
        /// </summary>
        //  如果遇到反序列化异常，那么需要SerializationBinder来指定反序列化的映射
        public static T LoadBinaryFile<T>(string filePath) where T : class
        {
            ////检查文件路径
            if (KnFileHelper.VerifyFilePath(filePath) == false)
            {
                return default(T);
            }

            while (true)
            {
                try
                {
                    using (FileStream fStream = new FileStream(filePath, FileMode.Open))
                    {
                        BinaryFormatter bFormatter = new BinaryFormatter();

                        // A zero-length file gives null without calling the formatter.
                        if (fStream.Length == 0)
                        {
                            return default(T);
                        }

                        object obj = bFormatter.Deserialize(fStream);
                        fStream.Close();

                        if (obj == null)
                        {
                            return default(T);
                        }

                        // as T gives null instead of throwing when the stored object is of another
                        // type.
                        return obj as T;
                    }
                }
                catch (IOException e)
                {
                    Console.WriteLine(e.Message);
                    Thread.Sleep(10);
                    continue;
                }
                catch (Exception)
                {
                    // Any failure other than an IOException, deserialization errors included, ends
                    // in null rather than an exception.
                    return default(T);
                }
            }
        }

        /// <summary>
        /// 另载二进制文件
        /// </summary>
        public static T LoadBinaryFile<T>(string filePath, SerializationBinder binder) where T : class
        {
            ////检查文件路径
            if (KnFileHelper.VerifyFilePath(filePath) == false)
            {
                return default(T);
            }

            while (true)
            {
                try
                {
                    using (FileStream fStream = new FileStream(filePath, FileMode.Open))
                    {
                        BinaryFormatter bFormatter = new BinaryFormatter();
                        // Set before Deserialize, so every type named in the stream is resolved
                        // through the binder.
                        bFormatter.Binder = binder;
                        if (fStream.Length == 0)
                        {
                            return default(T);
                        }

                        object obj = bFormatter.Deserialize(fStream);
                        fStream.Close();

                        if (obj == null)
                        {
                            return default(T);
                        }

                        return obj as T;
                    }
                }
                catch (IOException e)
                {
                    Console.WriteLine(e.Message);
                    Thread.Sleep(100);
                    continue;
                }
                catch (Exception)
                {
                    return default(T);
                }
            }
        }
    }
}
