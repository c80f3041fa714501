/*
 * Downloads a URL on a background thread into a folder, naming the file after the URL's last
 * segment, and reports progress through DownloadFileBlock. Progress events fire only while fewer
 * bytes than the announced length have arrived. One final event with Got equal to Length fires
 * after the file is closed. Errors reach callers only through the static g_Error. Cancelling
 * through frmUpdate.g_bCanceling ends the thread with neither a final event nor an error.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace RenvaNor
{
    /// <summary>
    /// 在后台线程中下载升级包, 每收到一块数据触发一次 DownloadFileBlock
    /// </summary>
    public class CDownLoad
    {
        /// <summary>
        /// Static, so it is shared by every downloader and by CSocketClientConnect, and nothing
        /// here resets it between downloads.
        /// </summary>
        public static string g_Error = "";  //下载出错信息, 空表示没有错误
        public event DownloadFileEventHandler DownloadFileBlock;
        string m_Url;
        string m_File;  //保存的文件: 文件夹\网址最后一段

        public CDownLoad(string url, string folder)
        {
            m_Url = url;
            string[] names = url.Split('/');
            m_File = folder + "\\" + names[names.Length - 1];
        }

        public void DownLoadStart()
        {
            Thread thread = new Thread(DownLoad);
            thread.IsBackground = true;
            thread.Start();
        }

        void DownLoad()
        {
            try
            {
                long length;
                long got = 0;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_Url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(m_File, FileMode.Create, FileAccess.Write))
                {
                    length = response.ContentLength;
                    byte[] buffer = new byte[8192];
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (frmUpdate.g_bCanceling) return;
                        output.Write(buffer, 0, n);
                        got += n;
                        // With ContentLength 20000 and full 8192-byte reads, events fire at 8192
                        // and 16384. The read that reaches 20000 is skipped here and reported only
                        // after the file closes. With no length (-1), no event fires inside the
                        // loop.
                        if (got < length) OnBlock(length, got);
                    }
                }
                if (length < 0) length = got;   //服务器没有给出长度
                // A short body, such as 15000 of 20000 bytes, stops here with an error and no
                // final event.
                if (got != length)
                {
                    g_Error = "下载不完整:" + got + "/" + length;
                    return;
                }
                //文件已关闭, 最后一次通知时调用者会立即解压
                OnBlock(length, got);
            }
            catch (Exception ex)
            {
                // A non-success HTTP status makes GetResponse throw a WebException, so a 404 ends
                // up here with the status in the message.
                g_Error = "下载升级包失败:" + ex.Message;
            }
        }

        void OnBlock(long length, long got)
        {
            if (DownloadFileBlock != null) DownloadFileBlock(this, new DownloadFileEventArgs(length, got));
        }
    }
}
