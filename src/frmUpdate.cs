/*
 * Runs the update once the form is shown. It takes the package name from g_url, then either asks
 * CSocketClientConnect for the file or starts one of two HTTP downloaders, whose block events land
 * in DownloadFileBlock. When the download is complete, that handler ends the caller process and
 * extracts the package into a temporary folder. It then copies the files over the caller's folder,
 * hands off to SelfUpdater if the package holds AppUpdater.exe, and restarts the caller. timer1
 * polls m_pbarMax, m_pbarValue, m_progress, m_bFinished and the static g_Error values to redraw
 * the labels, close on error and exit when finished.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RenvaNor
{
    public partial class frmUpdate : Form
    {
        public static string g_url = "";    //主程序传入的新版本下载路径
        public static string g_caller_path = "";//主程序传入的调用此更新程序的完整路径

        /// <summary>
        /// Progress in units of 100 bytes, written by DownloadFileBlock or by the socket branch of
        /// timer1_Tick and copied to pbar on each tick.
        /// </summary>
        public int m_pbarMax = 0;
        public int m_pbarValue = 0;
        /// <summary>
        /// True only in test mode, where completion exits right after the download.
        /// </summary>
        public static bool g_bTesting = false;
        public static string g_to_ver = "";
        public bool m_bFinished = false;
        public static bool g_bCanceling = false;
        public static string g_server = "";
        public static int g_serverPort = 9933;
        public static string g_update_style = "";  // socket
        /// <summary>
        /// Only one of m_download and m_downloadEnhanced is created; the extraction error path uses
        /// m_downloadEnhanced != null to tell which one ran.
        /// </summary>
        CDownLoad m_download;
        CDownLoadEnhanced m_downloadEnhanced;  // 增强下载器
        public static string g_update_file = "";
        public static bool g_bDownloadBySocket = false;
        /// <summary>
        /// Replaced by a fresh instance when the socket style starts; the timer reads its
        /// m_bUpdateFileReady, m_FileLen and m_ReceivedLen.
        /// </summary>
        CSocketClientConnect m_sock = new CSocketClientConnect();   // socket 传送文件
        public string m_progress = "";  // download, kill, replace, run
        public frmUpdate()
        {
            InitializeComponent();            
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        private void frmUpdate_Shown(object sender, EventArgs e)
        {
            // 检查是否是测试模式
            if (g_caller_path == "")
            {
                // Without a caller path only Yes goes on; No, Cancel or closing the box ends the
                // process.
                DialogResult ret = MessageBox.Show("必须使用命令行调用我哦~,想测试一下下载能力吗？", "", MessageBoxButtons.YesNoCancel);
                if(ret != DialogResult.Yes)
                {
                    Environment.Exit(0);
                    return ;
                }
                g_bTesting = true;
                // The trailing backslash means that cutting at the last backslash yields the
                // startup folder itself.
                g_caller_path = Application.StartupPath + "\\";
                g_url = "http://download.example/Upload/app/update1.35.rar";
            }
            m_progress = "download";
            // The timer starts before the download, so the labels follow each stage from the first
            // block.
            timer1.Enabled = true;
            //开始下载升级包并替换文件
            string[] names = g_url.Split('/');
            // Split always returns at least one element, so the last segment is taken; a URL
            // ending in "/pkg.rar" gives "pkg.rar", which is later looked up in the caller's
            // folder.
            if(names.Length != 0) g_update_file = names[names.Length-1];
            if (g_update_style == "socket")
            {
                m_sock = new CSocketClientConnect();
                bool bResult = false;
                string err = "";
                m_sock.StartUpdateFile(g_server, g_serverPort, g_to_ver,60, ref bResult, ref err);
            }
            else
            {
                // g_caller_path must contain a backslash, otherwise LastIndexOf gives -1 and
                // Substring throws; "C:\app\main.exe" gives body "C:\app".
                int nPos = g_caller_path.LastIndexOf('\\');
                string body = g_caller_path.Substring(0, nPos);
                // 检查是否使用HTTPS且为华为云OBS，如果是则使用增强下载器
                if (g_url.StartsWith("https://") && (g_url.Contains("obs.") || g_url.Contains("huaweicloud.com")))
                {
                    // Both downloaders report through the same DownloadFileBlock handler.
                    m_downloadEnhanced = new CDownLoadEnhanced(g_url, body);
                    this.lblUrl.Text = g_url;
                    m_downloadEnhanced.DownloadFileBlock += new DownloadFileEventHandler(DownloadFileBlock);
                    m_downloadEnhanced.DownLoadStart();
                }
                else
                {
                    m_download = new CDownLoad(g_url, body);
                    this.lblUrl.Text = g_url;
                    m_download.DownloadFileBlock += new DownloadFileEventHandler(DownloadFileBlock);
                    m_download.DownLoadStart();
                }
            }
        }

        void DownloadFileBlock(object sender, DownloadFileEventArgs e)
        {
            try
            {
                // Example: Length 250000 and Got 120000 give max 2500 and value 1200, which the
                // timer shows as 120K/250K/.
                m_pbarMax = (int)(e.Length / 100);
                long pbarValue = e.Got / 100;
                // Keeps the value within the maximum, since a ProgressBar rejects a Value above
                // its Maximum.
                if (pbarValue <= m_pbarMax) m_pbarValue = (int)pbarValue;
                // Only a block with Got equal to Length starts the install steps; earlier blocks
                // just update the progress fields.
                if (e.Got == e.Length)
                {
                    if(g_bTesting)
                    {
                        // Test mode stops here: the process exits without ending, extracting or
                        // restarting anything.
                        this.Invoke(new MethodInvoker(() => {
                            this.lblDetail.Text = "下载测试完毕";
                            Environment.Exit(0);
                        }));
                        return;
                                
                    }
                    //=====================下载完成
                    this.m_progress = "kill";
                    this.m_pbarValue = this.m_pbarMax;
                    CProcKiller killer = new CProcKiller();
                    bool bIsRunning = false;
                    string[] splits = g_caller_path.Split('\\');
                    // "C:\app\main.exe" splits into sAppPath "main.exe" and appFolder "C:\app".
                    string sAppPath = splits[splits.Length - 1];
                    int nPos = g_caller_path.LastIndexOf('\\');
                    string appFolder = g_caller_path.Substring(0, nPos);
                    string err = killer.KillProc(sAppPath, true, ref bIsRunning);
                    // A failed kill is shown in lblDetail but does not stop the update.
                    if (err != "")
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.lblDetail.Text = "杀进程出错:" + err;
                        }));
                    }
                    Thread.Sleep(2000);
                    this.m_progress = "replace";
                    // 确保在复制文件前释放所有可能的文件锁
                    Thread.Sleep(1000); // 给系统时间释放文件锁
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    Thread.Sleep(500);
                    
                    // 不在同一个文件夹中解压，而是创建临时目录
                    string tempExtractFolder = Path.Combine(Path.GetTempPath(), "AppUpdater_" + DateTime.Now.Ticks.ToString());
                    Directory.CreateDirectory(tempExtractFolder);
                    
                    // The archive is read from the caller's folder under the name taken from the
                    // URL.
                    err = CWinRar.Decompress(appFolder + "\\" + g_update_file, tempExtractFolder);
                    if (err != "")
                    {
                        string errMsg = "解压更新包发生错误:" + err;
                        // The message goes into the g_Error of the downloader that ran, so
                        // timer1_Tick shows it and Program.Main offers the password fallback after
                        // the form closes.
                        if (m_downloadEnhanced != null)
                        {
                            CDownLoadEnhanced.g_Error = errMsg;
                        }
                        else
                        {
                            CDownLoad.g_Error = errMsg;
                        }
                        MessageBox.Show(errMsg);
                        try
                        {
                            // Cleanup failures are swallowed, so the extraction error is what the
                            // user sees.
                            Directory.Delete(tempExtractFolder, true);
                        }
                        catch { }
                        Close();
                        return;
                    }
                    // 复制文件，但排除AppUpdater.exe（避免自我覆盖）
                    err = CopyFilesExceptAppUpdater(tempExtractFolder, appFolder);
                    if (err != "")
                    {
                        MessageBox.Show("复制文件时发生错误:" + err);
                        try
                        {
                            Directory.Delete(tempExtractFolder, true);
                        }
                        catch { }
                        Close();
                        return ;
                    }
                    // 检查是否包含AppUpdater.exe，如果有则进行自我更新
                    if (SelfUpdater.ContainsAppUpdater(tempExtractFolder))
                    {
                        // SelfUpdater receives the temp folder, this program's path and the caller
                        // path.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.lblDetail.Text = "检测到AppUpdater更新，正在自动更新...";
                        }));
                        
                        // 执行自我更新
                        string selfUpdateErr = SelfUpdater.PerformSelfUpdate(tempExtractFolder, Application.ExecutablePath, g_caller_path);
                        // A non-empty string means failure; the application update goes on after a
                        // 1-second pause with the warning shown.
                        if (selfUpdateErr != "")
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.lblDetail.Text = "AppUpdater自更新失败，继续更新应用程序...";
                            }));
                            // 自更新失败不阻止应用程序更新，只显示警告
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            // 自更新成功，直接返回
                            return;
                        }
                    }
                    
                    // 清理临时文件夹
                    try
                    {
                        Directory.Delete(tempExtractFolder, true);
                    }
                    catch { }
                    Thread.Sleep(1000);
                    m_progress= "run";
                    // Starting the caller and setting m_bFinished run on the form's thread; the
                    // next tick then exits on the HTTP path or closes on the socket path.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        Process proc = new Process();
                        proc.EnableRaisingEvents = false;
                        // With an empty caller path nothing starts, but the update is still marked
                        // finished.
                        if (g_caller_path != "")
                        {
                            proc.StartInfo.WorkingDirectory = appFolder;
                            proc.StartInfo.FileName = g_caller_path;
                            proc.Start();
                        }
                        m_bFinished = true;
                    }));
                }
            }
            catch (System.Exception err)
            {
                // The handler ends after the message with m_bFinished still false, so the timer
                // keeps the form open.
                MessageBox.Show("DownloadFIleBlock中发生错误:"+err.Message);
                return;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // 先检查错误状态
                string error = "";
                // CDownLoad's error is checked first; if both are set, only that one is shown.
                if (CDownLoad.g_Error != "")
                {
                    error = CDownLoad.g_Error;
                }
                else if (CDownLoadEnhanced.g_Error != "")
                {
                    error = CDownLoadEnhanced.g_Error;
                }
                
                if (error != "")
                {
                    // The timer stops first, so ticks during the modal message box do not show it
                    // again.
                    timer1.Enabled = false;
                    MessageBox.Show(error);
                    Close();
                }
                
                // Maximum is set before Value, so the new value fits the new range.
                this.pbar.Maximum = this.m_pbarMax;
                this.pbar.Value = this.m_pbarValue;
                if (g_update_style == "socket")
                {
                    // If the server has not readied the file, the update stops with a message.
                    if (!m_sock.m_bUpdateFileReady)
                    {
                        timer1.Enabled = false;
                        MessageBox.Show("服务器端尚未更新文件, 请先更新服务器端后, 重新登录客户端");
                        Close();
                    }
                    else
                    {
                        if(m_progress == "download")
                        {
                            // A zero file length means the transfer has not begun.
                            if(m_sock.m_FileLen ==0) lblPrompt.Text = "正在准备下载........";
                            else if(m_sock.m_ReceivedLen < m_sock.m_FileLen)
                            {
                                // Same /100 scaling as the HTTP path; once ReceivedLen reaches
                                // FileLen, the stage moves to "kill".
                                this.m_pbarValue = m_sock.m_ReceivedLen / 100;
                                this.m_pbarMax = m_sock.m_FileLen / 100;
                                this.pbar.Maximum = this.m_pbarMax;
                                this.pbar.Value = this.m_pbarValue;
                                lblPrompt.Text = "正在下载........"+ (m_pbarValue/10).ToString() +"K/" + (m_pbarMax/10).ToString() +"K/";
                            }
                            else
                            {
                                this.m_pbarValue = m_sock.m_ReceivedLen / 100;
                                this.m_pbarMax = m_sock.m_FileLen / 100;
                                this.pbar.Maximum = this.m_pbarMax;
                                this.pbar.Value = this.m_pbarValue;
                                m_progress = "kill";                                
                            }
                        }
                        else if (m_progress == "kill")
                        {
                            lblPrompt.Text = "正在结束原有进程......";
                            this.m_pbarValue = this.m_pbarMax;
                        }
                        else if (m_progress == "replace")
                        {
                            lblPrompt.Text = "正在替换文件......";
                        }
                        else if (m_progress == "run")
                        {
                            lblPrompt.Text = "升级成功,正在启动......";
                        }
                    }
                    // The socket path closes the form when finished, after which Main checks for
                    // errors.
                    if (m_bFinished)
                    {
                        Close();
                    }
                }                   
                else
                {
                    // Example: value 1200 and max 2500 read 120K/250K/.
                    if(m_progress == "download") lblPrompt.Text = "正在下载........"+ (m_pbarValue/10).ToString() +"K/" + (m_pbarMax/10).ToString() +"K/";
                    else if (m_progress == "kill")
                    {
                        lblPrompt.Text = "正在结束原有进程......";
                    }
                    else if (m_progress == "replace")
                    {
                        lblPrompt.Text = "正在替换文件......";
                    }
                    else if (m_progress == "run")
                    {
                        lblPrompt.Text = "升级成功,正在启动......";
                    }
                    // The HTTP path ends the whole process once finished, so Main's error check
                    // after Application.Run does not run.
                    if (m_bFinished)
                    {
                        timer1.Enabled = false;
                        Environment.Exit(0);
                    }
                }
            }
            catch(Exception err)
            {
                // An error in a tick only shows a message; the timer keeps running.
                MessageBox.Show("timer1_tick中出错"+err.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Sets the shared cancel flag, pauses 500 ms, then ends the process with code 0
            // without returning to Main.
            g_bCanceling = true;                
            Thread.Sleep(500);
            Environment.Exit(0);
        }

        /// <summary>
        /// 复制文件夹中的文件，但排除AppUpdater.exe
        /// </summary>
        /// <param name="sourceFolder">源文件夹</param>
        /// <param name="targetFolder">目标文件夹</param>
        /// <returns>错误信息，成功返回空字符串</returns>
        private string CopyFilesExceptAppUpdater(string sourceFolder, string targetFolder)
        {
            // Returns "" on success or the first exception's message; files copied before the
            // failure stay in place.
            try
            {
                CopyDirectoryRecursive(sourceFolder, targetFolder, true);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 递归复制文件夹
        /// </summary>
        /// <param name="sourceDir">源目录</param>
        /// <param name="targetDir">目标目录</param>
        /// <param name="skipAppUpdater">是否跳过AppUpdater.exe</param>
        private void CopyDirectoryRecursive(string sourceDir, string targetDir, bool skipAppUpdater)
        {
            // 确保目标目录存在
            if (!Directory.Exists(targetDir))
            {
                // Creates missing folders at each level, so new subfolders in the package appear
                // in the target.
                Directory.CreateDirectory(targetDir);
            }

            // 复制文件
            string[] files = Directory.GetFiles(sourceDir);
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                
                // 跳过AppUpdater.exe
                if (skipAppUpdater && fileName.Equals("AppUpdater.exe", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                string destFile = Path.Combine(targetDir, fileName);
                // Overwrite is on, so same-named files in the target are replaced, and files found
                // only in the target are left alone.
                File.Copy(file, destFile, true);
            }

            // 递归复制子目录
            string[] subDirs = Directory.GetDirectories(sourceDir);
            foreach (string subDir in subDirs)
            {
                // GetFileName on a folder path gives its last name, so "tmp\bin" is copied into
                // target\bin.
                string dirName = Path.GetFileName(subDir);
                string destSubDir = Path.Combine(targetDir, dirName);
                // The skip flag is passed down, so AppUpdater.exe is left out at every depth.
                CopyDirectoryRecursive(subDir, destSubDir, skipAppUpdater);
            }
        }
    }
}
