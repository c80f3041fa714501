/*
 * Same downloader as CDownLoad, except that constructing it adds TLS 1.2 to the protocols that
 * https requests may use.
 */
using System.Net;

namespace RenvaNor
{
    /// <summary>
    /// 增强下载器: 启用TLS 1.2后下载, 用于华为云OBS等https地址
    /// </summary>
    public class CDownLoadEnhanced : CDownLoad
    {
        public CDownLoadEnhanced(string url, string folder) : base(url, folder)
        {
            EnableTls12();
        }

        /// <summary>
        /// 允许https请求使用TLS 1.2
        /// </summary>
        public static void EnableTls12()
        {
            // The OR keeps the protocols already enabled, and the setting applies to every later
            // request in the process.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
