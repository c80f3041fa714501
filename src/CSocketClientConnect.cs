/*
 * Receives an update file over TCP. StartUpdateFile connects, sends the version, and reads the
 * announced length synchronously. When the length is positive, it hands the rest of the transfer
 * to a background Receive thread, which writes the file next to the caller's exe. Other threads
 * can watch the transfer through m_ReceivedLen against m_FileLen.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RenvaNor
{
    /// <summary>
    /// 通过socket从服务器接收升级文件:
    /// 发送目标版本号(UTF-8, 以换行结束), 收到4字节文件长度(0表示服务器尚无文件), 再收文件内容
    /// </summary>
    public class CSocketClientConnect
    {
        public bool m_bUpdateFileReady = false;  //服务器已有升级文件
        public int m_FileLen = 0;
        public int m_ReceivedLen = 0;
        TcpClient m_client;

        public void StartUpdateFile(string server, int port, string toVer, int timeoutSeconds, ref bool bResult, ref string err)
        {
            try
            {
                m_client = new TcpClient();
                // The connect runs as a task so that its wait can be bounded by the timeout.
                if (!m_client.ConnectAsync(server, port).Wait(timeoutSeconds * 1000))
                    throw new TimeoutException("连接服务器超时");
                // From here on, each read that stalls longer than the timeout throws.
                m_client.ReceiveTimeout = timeoutSeconds * 1000;
                NetworkStream stream = m_client.GetStream();
                byte[] ver = Encoding.UTF8.GetBytes(toVer + "\n");
                stream.Write(ver, 0, ver.Length);
                // Reads exactly four bytes in little-endian order. The BinaryReader is not
                // disposed, so the stream stays open for Receive.
                m_FileLen = new BinaryReader(stream).ReadInt32();
                // A zero or negative length leaves the flag false and starts no thread, yet
                // bResult is still true.
                m_bUpdateFileReady = m_FileLen > 0;
                if (m_bUpdateFileReady)
                {
                    Thread thread = new Thread(Receive);
                    thread.IsBackground = true;
                    thread.Start();
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                if (m_client != null) m_client.Close();
                bResult = false;
                err = ex.Message;
            }
        }

        void Receive()
        {
            string caller = frmUpdate.g_caller_path;
            // The file goes in the caller exe's folder, so g_caller_path must contain a backslash.
            string file = caller.Substring(0, caller.LastIndexOf('\\')) + "\\" + frmUpdate.g_update_file;
            try
            {
                NetworkStream stream = m_client.GetStream();
                using (FileStream output = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[8192];
                    while (m_ReceivedLen < m_FileLen && !frmUpdate.g_bCanceling)
                    {
                        // The read size is capped at the remaining byte count. With m_FileLen
                        // 10000, the reads are at most 8192 and then 1808, so nothing past the
                        // file is consumed.
                        int n = stream.Read(buffer, 0, Math.Min(buffer.Length, m_FileLen - m_ReceivedLen));
                        // A read returning zero means the server closed the connection before the
                        // full length arrived.
                        if (n <= 0) throw new IOException("服务器断开连接");
                        output.Write(buffer, 0, n);
                        m_ReceivedLen += n;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go into the downloader's shared g_Error, so callers poll a single field
                // for both transfer paths.
                CDownLoad.g_Error = "接收升级文件失败:" + ex.Message;
            }
            m_client.Close();
        }
    }
}
