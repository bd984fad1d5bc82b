/*
 * Writes timestamped error lines to the console's error stream.
 */
using System;

namespace LoggerServices
{
    /// <summary>
    /// 日志服务
    /// </summary>
    public static class LoggerService
    {
        /// <summary>
        /// 错误日志：时间、消息及异常写入控制台错误流
        /// </summary>
        public static void Error(string message, Exception ex)
        {
            // A null exception leaves only time, level and message; otherwise the exception's text
            // follows on its own line.
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + (ex == null ? string.Empty : Environment.NewLine + ex));
        }
    }
}
