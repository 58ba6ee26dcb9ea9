using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// Paths of the built projects the tests start as processes.
    /// </summary>
    static class Built
    {
        /// <summary>
        /// With a test folder such as .../tests/evsaza.Tests/bin/Debug/net10.0, the parent's name
        /// gives Debug, so the launched projects come from the same configuration.
        /// </summary>
        static readonly string TestFolder = Path.GetDirectoryName(typeof(Built).Assembly.Location);
        static readonly string Configuration = new DirectoryInfo(TestFolder).Parent.Name;

        public static string Root
        {
            get
            {
                var folder = new DirectoryInfo(TestFolder);
                while (!File.Exists(Path.Combine(folder.FullName, "evsaza.sln")))
                {
                    folder = folder.Parent;
                }
                return folder.FullName;
            }
        }

        public static string Output(string project, string assembly)
        {
            return Path.Combine(Root, project, "bin", Configuration, "net10.0", assembly);
        }
    }

    /// <summary>
    /// The club's API stand-in on a free port of 127.0.0.1, serving data.json or a changed copy.
    /// </summary>
    public sealed class ClubApiServer : IDisposable
    {
        readonly Process _process;
        readonly string _dataFile;

        public string Url { get; }

        public ClubApiServer() : this(null)
        {
        }

        internal ClubApiServer(Action<JsonObject> changeData)
        {
            // With a change, data.json is read, edited by the caller and written to a temporary
            // file passed as the third argument; without one, no file argument is passed.
            if (changeData != null)
            {
                var data = JsonNode.Parse(File.ReadAllText(Path.Combine(Built.Root, "stubs/ClubApi/data.json"))).AsObject();
                changeData(data);
                _dataFile = Path.GetTempFileName();
                File.WriteAllText(_dataFile, data.ToJsonString());
            }

            // Binding port 0 lets the system pick a free port; the listener is stopped at once so
            // the server process can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Built.Output("stubs/ClubApi", "ClubApi.dll"));
            start.ArgumentList.Add(port.ToString());
            if (_dataFile != null)
            {
                start.ArgumentList.Add(_dataFile);
            }
            _process = Process.Start(start);
            // The first output line is awaited so no request is sent before the server reports
            // that it is listening; a server that ends silently gives null, shown as "(no
            // output)".
            string line = _process.StandardOutput.ReadLine();
            Assert.Contains("listening", line ?? "(no output)");
            Url = $"http://127.0.0.1:{port}";
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            if (_dataFile != null)
            {
                File.Delete(_dataFile);
            }
        }
    }

    /// <summary>
    /// xUnit creates one ClubApiServer for all classes marked [Collection("app")], passes it to
    /// their constructors and disposes it after the last one; tests in one collection do not run in
    /// parallel.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ClubApiServer>
    {
    }

    /// <summary>
    /// The launcher running MainActivity as a process: commands go to its input, and each answer
    /// is what it printed up to the end of the next screen.
    /// </summary>
    public sealed class LauncherProcess : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        readonly Process _process;
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        readonly bool _ownStorage;

        public string Screen { get; private set; }
        public string Storage { get; }

        /// <summary>
        /// Starts the app with a storage folder of its own, or in the one given.
        /// </summary>
        public LauncherProcess(string apiUrl, string storage = null, bool offline = false)
        {
            // Only a folder created here is deleted on Dispose; a folder that is passed in
            // outlives the process, so another launcher can start on what this one stored.
            _ownStorage = storage == null;
            Storage = storage ?? Directory.CreateTempSubdirectory("evsaza-").FullName;
            // Offline runs the launcher under "unshare -n", in a network namespace of its own with
            // only a loopback interface, which the stubbed connectivity check ignores.
            var start = new ProcessStartInfo(offline ? "unshare" : "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            if (offline)
            {
                start.ArgumentList.Add("-n");
                start.ArgumentList.Add("dotnet");
            }
            start.ArgumentList.Add(Built.Output("stubs/Launcher", "Launcher.dll"));
            start.ArgumentList.Add(Built.Output("evsaza.Droid", "evsaza.Droid.dll"));
            start.Environment["CLUBTV_URL"] = apiUrl;
            // On Linux, .NET takes the local application data folder from XDG_DATA_HOME, so what
            // the app stores goes under Storage.
            start.Environment["XDG_DATA_HOME"] = Storage;
            _process = Process.Start(start);
            // A null line means the output has ended; completing the queue makes ReadScreen stop
            // at once instead of waiting out the timeout.
            _process.OutputDataReceived += (_, e) => { if (e.Data != null) { _lines.Add(e.Data); } else { _lines.CompleteAdding(); } };
            _process.ErrorDataReceived += (_, e) => { if (e.Data != null) { _lines.Add("stderr: " + e.Data); } };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // The launcher prints a first screen without a command; reading it here lets each
            // later Send return the screen its own command produced.
            Screen = ReadScreen();
        }

        /// <summary>
        /// From the landing screen to the home screen as a data file customer.
        /// </summary>
        public string LogIn()
        {
            Send("tap LOGIN +");
            Send("type Email Address = fan@club.example");
            Send("type Password = riverside-1895");
            return Send("tap LOGIN +");
        }

        public string Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.Flush();
            return Screen = ReadScreen();
        }

        /// <summary>
        /// True when the command ends the app, with input still open.
        /// </summary>
        public bool QuitsOn(string command)
        {
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.Flush();
            return _process.WaitForExit((int)Timeout.TotalMilliseconds) && _process.ExitCode == 0;
        }

        /// <summary>
        /// Ends the input, as the end of a session, and returns the exit code.
        /// </summary>
        public int Exit()
        {
            _process.StandardInput.Close();
            Assert.True(_process.WaitForExit((int)Timeout.TotalMilliseconds), "the launcher did not end");
            // After a timed WaitForExit succeeds, this call also waits until the redirected output
            // and error handlers have finished.
            _process.WaitForExit();
            return _process.ExitCode;
        }

        string ReadScreen()
        {
            var text = new StringBuilder();
            while (_lines.TryTake(out string line, Timeout))
            {
                text.AppendLine(line);
                if (line == "--- end ---")
                {
                    return text.ToString();
                }
            }
            throw new Exception("no screen came; the launcher printed:\n" + text);
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit();
            if (_ownStorage)
            {
                Directory.Delete(Storage, true);
            }
        }
    }
}
