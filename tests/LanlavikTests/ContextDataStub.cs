/*
 * An xunit class fixture that runs the context-data Python script as a child process. The
 * constructor first registers the WCF contracts, then starts the script with its output collected
 * in d_log, and polls the configured port until it accepts a TCP connection. If the port never
 * opens, it stops the process and throws with the collected output. Dispose ends the process when
 * the test class is done.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LanlavikTests
{
    /// <summary>
    /// xunit class fixture: runs the context-data stand-in (stubs/contextdata/contextdata_stub.py)
    /// on the port of the base address in App.config for as long as the test class runs. Also
    /// makes the WCF clients of new WebServAccessor() constructible under Mono (MonoWcfContracts).
    /// </summary>
    public sealed class ContextDataStub : IDisposable
    {
        private readonly Process d_process;
        /// <summary>
        /// Collects the script's stdout and stderr lines. The data handlers run on other threads,
        /// so every access takes a lock on it.
        /// </summary>
        private readonly StringBuilder d_log = new StringBuilder();

        /// <summary>The stand-in's data folder, stubs/contextdata/data.</summary>
        public readonly string DataFolder;

        public ContextDataStub()
        {
            // Done first, so the registration holds before any test creates a WebServAccessor.
            MonoWcfContracts.Register();
            // Only the port of the configured base address is used; the readiness check below
            // always connects to 127.0.0.1.
            int port = new Uri(ConfigurationManager.AppSettings["KontextdatenBaseUrl"]).Port;
            string stubFolder = Path.Combine(RepoRoot(), "stubs", "contextdata");
            string script = Path.Combine(stubFolder, "contextdata_stub.py");
            DataFolder = Path.Combine(stubFolder, "data");
            // The script path is quoted so that a repository folder with spaces stays one
            // argument.
            var start = new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1}", script, port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            d_process = Process.Start(start);
            d_process.OutputDataReceived += (s, e) => { lock (d_log) d_log.AppendLine(e.Data); };
            d_process.ErrorDataReceived += (s, e) => { lock (d_log) d_log.AppendLine(e.Data); };
            // The asynchronous reads start only after both handlers are attached, and they keep
            // the redirected pipes drained.
            d_process.BeginOutputReadLine();
            d_process.BeginErrorReadLine();

            // Polls up to 100 times, 100 ms apart (about 10 s), and stops early if the script
            // exits. The first accepted connection means the server listens, and the constructor
            // returns.
            for (int i = 0; i < 100 && !d_process.HasExited; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // The process is stopped before throwing, because a constructor that throws leaves no
            // caller with a reference to dispose.
            Dispose();
            lock (d_log)
                throw new InvalidOperationException("context-data stand-in did not start on port " + port + ":\n" + d_log);
        }

        /// <summary>The folder holding elrevan.sln, found upwards from the test assembly.</summary>
        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up parent folders from the test assembly's base directory until one contains
            // elrevan.sln.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "elrevan.sln")))
                dir = dir.Parent;
            if (dir == null)
                throw new DirectoryNotFoundException("elrevan.sln not found above " + AppDomain.CurrentDomain.BaseDirectory);
            return dir.FullName;
        }

        public void Dispose()
        {
            // Kills only a process that is still running, then waits up to 5 s for it to end
            // before releasing the handle.
            if (!d_process.HasExited)
            {
                d_process.Kill();
                d_process.WaitForExit(5000);
            }
            d_process.Dispose();
        }
    }
}
