using System;
using System.IO;

namespace AlleTo.dal
{
    class ErrorMsg
    {
        // The update, connect and network-test threads log too; one at a time, or a line is lost.
        static readonly object logLock = new object();

        /// <summary>
        /// 记录错误日志到程序目录下的error.log，在catch中调用，自身不抛出异常
        /// </summary>
        public void RecordError(string msg)
        {
            lock (logLock)
            try
            {
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "error.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
            }
            catch
            {
                // ignored
            }
        }
    }
}
