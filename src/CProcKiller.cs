/*
 * Kills every running process whose name matches an exe file name, optionally waiting for each to
 * exit.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RenvaNor
{
    /// <summary>
    /// 结束指定exe的所有进程
    /// </summary>
    public class CProcKiller
    {
        /// <param name="exeName">exe文件名, 如 App.exe, 可以为空</param>
        /// <param name="bWaitForExit">是否等待进程结束</param>
        /// <param name="bIsRunning">有进程在运行时设为true</param>
        /// <returns>错误信息，成功返回空字符串</returns>
        public string KillProc(string exeName, bool bWaitForExit, ref bool bIsRunning)
        {
            try
            {
                // GetProcessesByName expects the name without ".exe", so App.exe becomes App.
                string name = Path.GetFileNameWithoutExtension(exeName);
                if (name == "") return "";
                foreach (Process proc in Process.GetProcessesByName(name))
                {
                    // The flag is only ever set to true, never cleared, so the caller must
                    // initialise it to false.
                    bIsRunning = true;
                    proc.Kill();
                    if (bWaitForExit) proc.WaitForExit();
                }
                return "";
            }
            catch (Exception ex)
            {
                // The first failing Kill or lookup ends the loop, and any remaining matching
                // processes are left running.
                return ex.Message;
            }
        }
    }
}
