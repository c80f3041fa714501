/*
 * Runs the updater end to end under Mono against a local HttpListener that serves packages from
 * the build's data folder. Tests also drive the downloader, extractor and process killer directly.
 * A fake running App.exe, a copy of sleep, must be killed, and a script App.exe records its
 * relaunch in started.log. Each test gets a fresh temp folder, port and listener, and g_Error is
 * reset in the constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using RenvaNor;
using Xunit;

// 所有测试放在一个类中依次运行: 它们共用 CDownLoad.g_Error 和进程名 App
public class UpdaterTests : IDisposable
{
    readonly string m_Temp = Path.Combine(Path.GetTempPath(), "AppUpdaterTest_" + Guid.NewGuid().ToString("N"));
    readonly HttpListener m_Http = new HttpListener();
    readonly string m_Url;

    public UpdaterTests()
    {
        Directory.CreateDirectory(m_Temp);
        // Binding port 0 lets the OS pick a free port, which is released and then reused for the
        // HTTP listener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_Url = "http://127.0.0.1:" + port + "/";
        m_Http.Prefixes.Add(m_Url);
        m_Http.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        // The field is static, so an error left by an earlier test would otherwise make the error
        // checks pass falsely.
        CDownLoad.g_Error = "";
    }

    public void Dispose()
    {
        m_Http.Close();
        try { Directory.Delete(m_Temp, true); } catch { }
    }

    // 提供 data 文件夹中的升级包, 其他地址回答404
    void Serve()
    {
        while (m_Http.IsListening)
        {
            HttpListenerContext ctx;
            // GetContext throws once Dispose closes the listener, which ends this thread.
            try { ctx = m_Http.GetContext(); } catch { return; }
            // Only the last path segment is used, so /update.rar maps to data/update.rar.
            string file = DataFile(Path.GetFileName(ctx.Request.Url.AbsolutePath));
            if (File.Exists(file))
            {
                byte[] data = File.ReadAllBytes(file);
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
            }
            else ctx.Response.StatusCode = 404;
            ctx.Response.Close();
        }
    }

    static string DataFile(string name)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
    }

    string Folder(string name)
    {
        string folder = Path.Combine(m_Temp, name);
        Directory.CreateDirectory(folder);
        return folder;
    }

    static Process Run(string file, string args)
    {
        ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false };
        // Lets Mono resolve the backslash paths that the updater builds by string concatenation.
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        return Process.Start(info);
    }

    static Process StartExecutable(string path, string args)
    {
        MakeExecutable(path);
        return Run(path, args);
    }

    static void MakeExecutable(string path)
    {
        Run("chmod", "+x \"" + path + "\"").WaitForExit();
    }

    // 像主程序那样调用更新程序: app 文件夹中的 App.exe 记录自己被启动,
    // 另一个名为 App.exe 的进程代表正在运行的主程序 (Mono 下脚本的进程名是解释器, 所以用 sleep 的副本)
    // 检查: 运行中的 App.exe 被结束, 升级包的文件(含子文件夹)已复制, App.exe 被重新启动
    string RunUpdater(string package, out string upd)
    {
        upd = Folder("upd");
        // The whole build output is copied so that the updater runs from its own folder, which
        // self-update then rewrites.
        foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            File.Copy(f, Path.Combine(upd, Path.GetFileName(f)));
        string app = Folder("app");
        File.WriteAllText(Path.Combine(app, "readme.txt"), "old readme\n");
        File.WriteAllText(Path.Combine(app, "App.exe"), "#!/bin/sh\necho started >> started.log\n");
        MakeExecutable(Path.Combine(app, "App.exe"));
        string runningExe = Path.Combine(Folder("running"), "App.exe");
        File.Copy("/bin/sleep", runningExe);
        Process running = StartExecutable(runningExe, "60");
        // The caller path is passed with a backslash, as the updater's path handling expects.
        Process updater = Run("mono", "\"" + Path.Combine(upd, "AppUpdater.exe") + "\" -u " + m_Url + package + " -c \"" + app + "\\App.exe\"");
        Assert.True(updater.WaitForExit(60000), "更新程序没有结束");
        Assert.Equal(0, updater.ExitCode);
        // The killed copy of sleep proves that the updater ended processes named App.
        Assert.True(running.HasExited);
        Assert.Equal("new data\n", File.ReadAllText(Path.Combine(app, "sub", "data.txt")));
        // The script writes started.log in its working directory, so this also checks that the
        // caller started in the app folder.
        WaitFor(() => File.Exists(Path.Combine(app, "started.log")));
        return app;
    }

    static void WaitFor(Func<bool> condition)
    {
        // Polls for at most about 10 seconds (100 × 100 ms), then asserts one last time.
        for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
        Assert.True(condition());
    }

    [Fact]
    public void UpdateEndsAppReplacesFilesAndStartsApp()
    {
        string upd;
        string app = RunUpdater("update.rar", out upd);
        Assert.Equal("new readme\n", File.ReadAllText(Path.Combine(app, "readme.txt")));
        // Without an updater in the package, no rename to .old should happen.
        Assert.False(File.Exists(Path.Combine(upd, "AppUpdater.exe.old")));
    }

    [Fact]
    public void PackageWithAppUpdaterReplacesUpdaterAndStartsApp()
    {
        string upd;
        string app = RunUpdater("self.rar", out upd);
        Assert.Equal("new updater\n", File.ReadAllText(Path.Combine(upd, "AppUpdater.exe")));
        // The new updater replaces the one in upd and is not extracted into the caller's folder.
        Assert.False(File.Exists(Path.Combine(app, "AppUpdater.exe")));
    }

    [Fact]
    public void EnhancedDownloaderSavesFileClosedBeforeLastBlock()
    {
        string folder = Folder("obs");
        string file = Path.Combine(folder, "update.rar");
        string content = null;
        ManualResetEvent done = new ManualResetEvent(false);
        CDownLoadEnhanced download = new CDownLoadEnhanced(m_Url + "update.rar", folder);
        download.DownloadFileBlock += (sender, e) =>
        {
            // Intermediate events are ignored. Reading the file at the final event proves that it
            // is complete and no longer held open for writing.
            if (e.Got != e.Length) return;
            content = Convert.ToBase64String(File.ReadAllBytes(file));
            done.Set();
        };
        download.DownLoadStart();
        Assert.True(done.WaitOne(10000), CDownLoad.g_Error);
        Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(DataFile("update.rar"))), content);
    }

    [Fact]
    public void DownloadOfMissingPackageSetsError()
    {
        new CDownLoad(m_Url + "missing.rar", Folder("404")).DownLoadStart();
        WaitFor(() => CDownLoad.g_Error != "");
        // The 404 comes from the WebException message recorded in g_Error.
        Assert.Contains("404", CDownLoad.g_Error);
    }

    [Fact]
    public void DecompressOfBrokenArchiveReturnsError()
    {
        string file = Path.Combine(m_Temp, "broken.rar");
        // Seven bytes that are not a complete archive, so Decompress must return a non-empty
        // message.
        File.WriteAllBytes(file, new byte[] { 0x52, 0x61, 0x72, 0x21, 1, 2, 3 });
        Assert.NotEqual("", CWinRar.Decompress(file, Folder("out")));
    }

    [Fact]
    public void KillProcEndsProcessesOfExeName()
    {
        // The random name keeps any unrelated process from matching, and passing ".exe" checks
        // that the extension is stripped.
        string name = "KillProcTest" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".exe";
        string exe = Path.Combine(m_Temp, name);
        File.Copy("/bin/sleep", exe);
        Process proc = StartExecutable(exe, "60");
        bool bIsRunning = false;
        // Run as a task so that a hang in WaitForExit fails the test after 10 seconds instead of
        // blocking.
        Task<string> kill = Task.Run(() => new CProcKiller().KillProc(name, true, ref bIsRunning));
        Assert.True(kill.Wait(10000), "进程没有被结束");
        Assert.Equal("", kill.Result);
        Assert.True(bIsRunning);
        Assert.True(proc.HasExited);
    }
}
