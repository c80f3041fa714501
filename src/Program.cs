/*
 * Starts the updater. A "--ssl-test" first argument runs the SSL test and returns; otherwise it
 * reads the download URL and caller path and runs frmUpdate until the form closes. Afterwards it
 * checks the static g_Error of CDownLoad, then of CDownLoadEnhanced. If either holds an error and
 * the right password is entered in frmInputBox, it ends the caller process and starts it again
 * with the argument "ignore_update".
 */
using System;
using System.Windows.Forms;

namespace RenvaNor
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // 检查是否要运行SSL测试模式
            if (args.Length > 0 && args[0] == "--ssl-test")
            {
                SSLTestProgram.StartSSLTest();
                return;
            }

            string nextParam = "";
            // Each flag sets the mode for every value after it, so "-u a b" leaves g_url as "b"; a
            // value before any flag is ignored, and '^' stands for a space, as in "My^App" giving
            // "My App".
            foreach(string s in args)
            {
                if (s == "-u") nextParam = s;
                else if (s == "-c") nextParam = s;
                else if (nextParam == "-u") frmUpdate.g_url = s.Replace("^", " ");
                else if (nextParam == "-c") frmUpdate.g_caller_path = s.Replace("^", " ");
            }
            Application.Run(new frmUpdate());
            string m_Error;
            m_Error = "";
            if (CDownLoad.g_Error != "") m_Error = CDownLoad.g_Error;
            else if (CDownLoadEnhanced.g_Error != "") m_Error = CDownLoadEnhanced.g_Error;
            if(m_Error!= "")
            {
                string psw="";
                int ret = frmInputBox.Show("更新失败,请输入管理员密码以重新进入原有系统", "", "确定", "取消", true, false, false, ref psw);
                // Show returns 1 only when the first button or Enter closed the box; Escape or the
                // window's close box give 0.
                if (ret != 1) return;
                if(psw != "<ADMIN_PASSWORD>") return;
                string sAppFullPath="";
                string sAppPath = "";
                if(frmUpdate.g_caller_path != "") {
                    sAppFullPath = frmUpdate.g_caller_path;
                    sAppFullPath = sAppFullPath.Replace("/", "\\");
                    // Keeps only the file name, so "C:\app\main.exe" yields "main.exe"; in test
                    // mode the caller path ends with a backslash, so the name is empty.
                    string[] splits = sAppFullPath.Split('\\');
                    sAppPath = splits[splits.Length - 1];
                }
                CProcKiller killer = new CProcKiller();
                bool bIsRunning = false;
                // The caller is ended by that file name before it is started again.
                killer.KillProc(sAppPath, true, ref bIsRunning);
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.EnableRaisingEvents = false;
                proc.StartInfo.FileName = sAppFullPath;
                proc.StartInfo.Arguments = "ignore_update";                        
                if (frmUpdate.g_caller_path != "") proc.StartInfo.FileName = frmUpdate.g_caller_path;                            
                if (sAppPath != "") proc.Start();   //测试模式下没有原有程序可启动
            }
        }
    }
}
