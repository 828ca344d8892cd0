/*
 * Runs one example program as a child mono process so a test can drive it. Lines sent go to the
 * program's standard input, and its standard output and error are gathered into one text that
 * tests poll. WaitFor and WaitForPort give up after 20 seconds, Exits waits for the program to end
 * by itself, and Dispose kills its process tree.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using Xunit;

// One of the programs, started under mono as the README says; collects what it prints and ends it.
sealed class Mono : IDisposable
{
    static readonly string Root = FindRoot(AppContext.BaseDirectory);
    readonly Process process;
    readonly StringBuilder output = new();

    public Mono(string folder, string? proxy = null)
    {
        // The executable is named after the folder's last part, so "stubs/Pachube" runs
        // stubs/Pachube/bin/Debug/net48/Pachube.exe.
        var info = new ProcessStartInfo("mono", Path.Combine(Root, folder, "bin/Debug/net48", Path.GetFileName(folder) + ".exe"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        if (proxy != null)
            info.Environment["http_proxy"] = proxy;
        process = Process.Start(info)!;
        // Both handlers run on reader threads, so every append and every read of Output takes the
        // same lock.
        process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public string Output { get { lock (output) return output.ToString(); } }

    public void Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    public void WaitFor(string text)
    {
        for (var clock = Stopwatch.StartNew(); !Output.Contains(text); Thread.Sleep(50))
            if (clock.Elapsed.TotalSeconds > 20)
                Assert.Fail($"no '{text}' in:\n{Output}");
    }

    public bool Exits(int seconds)
    {
        if (!process.WaitForExit(seconds * 1000))
            return false;
        // The untimed wait after a successful timed one lets the asynchronous readers finish, so
        // Output also holds the last lines.
        process.WaitForExit();
        return true;
    }

    // Waits until a server program accepts connections on the port.
    public void WaitForPort(int port)
    {
        for (var clock = Stopwatch.StartNew(); ; Thread.Sleep(100))
        {
            try
            {
                using var client = new TcpClient("127.0.0.1", port);
                return;
            }
            catch (SocketException) when (clock.Elapsed.TotalSeconds < 20 && !process.HasExited)
            {
            }
        }
    }

    public void Dispose()
    {
        process.Kill(true);
        process.Dispose();
    }

    static string FindRoot(string dir) =>
        File.Exists(Path.Combine(dir, "NetduinoExamples.slnx")) ? dir : FindRoot(Path.GetDirectoryName(dir)!);
}
