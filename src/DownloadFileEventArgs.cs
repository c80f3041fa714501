/*
 * Progress event data for CDownLoad: the total length and the number of bytes received so far.
 */
using System;

namespace RenvaNor
{
    public delegate void DownloadFileEventHandler(object sender, DownloadFileEventArgs e);

    /// <summary>
    /// 下载进度事件参数
    /// </summary>
    public class DownloadFileEventArgs : EventArgs
    {
        /// <summary>
        /// CDownLoad never sends a negative value here. When the server gives no length, the final
        /// event carries Got.
        /// </summary>
        public long Length;    //文件总长度
        /// <summary>
        /// Got equal to Length marks the last event, sent after the file is closed.
        /// </summary>
        public long Got;       //已收到的字节数

        public DownloadFileEventArgs(long length, long got)
        {
            Length = length;
            Got = got;
        }
    }
}
