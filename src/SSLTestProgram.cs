/*
 * Prompts for an https URL, enables TLS 1.2, sends one request, and shows either the HTTP status
 * and length or the error.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace RenvaNor
{
    /// <summary>
    /// SSL测试: AppUpdater.exe --ssl-test
    /// </summary>
    public class SSLTestProgram
    {
        public static void StartSSLTest()
        {
            string url = "https://";
            // Any result other than 1 from the input box cancels the test.
            if (frmInputBox.Show("请输入要测试的https地址", "SSL测试", "确定", "取消", ref url) != 1) return;
            CDownLoadEnhanced.EnableTls12();
            string msg;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Only success statuses reach this line, because error statuses make
                    // GetResponse throw.
                    msg = "连接成功\r\nHTTP状态:" + (int)response.StatusCode + " " + response.StatusDescription
                        + "\r\n长度:" + response.ContentLength;
                }
            }
            catch (Exception ex)
            {
                msg = "连接失败:" + ex.Message;
                // The inner exception is appended because the outer WebException message alone may
                // not show the underlying cause.
                if (ex.InnerException != null) msg += "\r\n内部错误:" + ex.InnerException.Message;
            }
            MessageBox.Show(msg, "SSL测试");
        }
    }
}
