using System;
using System.IO;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 日志帮助类：每天一个文件，写在程序目录的 Logs 下
    /// </summary>
    public static class LogHelper
    {
        private static readonly object objlock = new object();

        /// <summary>
        /// 写错误日志
        /// </summary>
        public static void Error(string message, Exception ex = null)
        {
            Write("ERROR", message);
        }

        /// <summary>
        /// 写信息日志
        /// </summary>
        public static void Info(string message)
        {
            Write("INFO", message);
        }

        private static void Write(string level, string message)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            lock (objlock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
            }
        }
    }
}
