/*
 * Replaces the running updater exe with the copy found in an extracted package, then relaunches
 * the caller and exits.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RenvaNor
{
    /// <summary>
    /// 升级包中带有新的AppUpdater.exe时, 替换正在运行的更新程序自身
    /// </summary>
    public class SelfUpdater
    {
        public static bool ContainsAppUpdater(string folder)
        {
            return File.Exists(Path.Combine(folder, "AppUpdater.exe"));
        }

        /// <summary>
        /// 换上新的AppUpdater.exe, 删除临时文件夹, 启动主程序并结束本进程
        /// </summary>
        /// <returns>失败时返回错误信息; 成功时不返回</returns>
        public static string PerformSelfUpdate(string sourceFolder, string exePath, string callerPath)
        {
            // 正在运行的exe不能覆盖, 但可以改名
            string oldPath = exePath + ".old";
            try
            {
                if (File.Exists(oldPath)) File.Delete(oldPath);
                // The rename must come first. A leftover .old from an earlier run is deleted so
                // that the rename cannot collide.
                File.Move(exePath, oldPath);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            try
            {
                File.Copy(Path.Combine(sourceFolder, "AppUpdater.exe"), exePath);
            }
            catch (Exception ex)
            {
                // Restores the renamed exe so that the updater is still in place when the copy
                // fails.
                File.Move(oldPath, exePath);
                return ex.Message;
            }
            try
            {
                Directory.Delete(sourceFolder, true);
            }
            catch { }
            Process proc = new Process();
            // The caller starts in its own folder. callerPath must contain a backslash, or
            // Substring throws before anything is launched.
            proc.StartInfo.WorkingDirectory = callerPath.Substring(0, callerPath.LastIndexOf('\\'));
            proc.StartInfo.FileName = callerPath;
            proc.Start();
            // The process exits with code 0 here, so the return below is never reached. The .old
            // file is left behind.
            Environment.Exit(0);
            return "";
        }
    }
}
