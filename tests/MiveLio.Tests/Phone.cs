using System.Diagnostics;
using System.Text;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// The app as its user runs it: stubs/AndroidHost in a process of its own on a fresh data folder, with a
    /// server stand-in of its own (or an address where nothing answers); lines typed in, text shown out.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        static readonly string Bin = AppContext.BaseDirectory; // tests/MiveLio.Tests/bin/<config>/net10.0/
        static readonly string Host = Path.GetFullPath(Path.Combine(Bin, "../../../../../stubs/AndroidHost/bin", new DirectoryInfo(Bin).Parent!.Name, "net10.0/AndroidHost.dll"));

        /// <summary>The app's private storage (its personal folder).</summary>
        public readonly string Data = Directory.CreateTempSubdirectory("mivelio-phone-").FullName;
        /// <summary>The server's data folder (null without a server); it reads its data files on each request.</summary>
        public string? ServerData => _server?.Data;
        readonly StringBuilder _out = new();
        readonly string _url;
        ServerFixture? _server;
        Process _host = null!;
        int _seen;

        Phone(bool withServer, (string File, string Text)[] files, Action<Phone>? seed = null)
        {
            foreach (var (file, text) in files)
                File.WriteAllText(Path.Combine(Data, file), text);
            _server = withServer ? new ServerFixture(false) : null;
            _url = _server?.Url ?? ServerFixture.FreeUrl();
            seed?.Invoke(this);
            Launch();
        }

        /// <param name="files">written into the data folder before the app starts, e.g. ("S_Settings.json", "{...}")</param>
        public static Phone Start(bool withServer, params (string File, string Text)[] files) => new Phone(withServer, files);

        /// <param name="seed">writes into Data and ServerData before the app starts</param>
        public static Phone Start(bool withServer, Action<Phone> seed) => new Phone(withServer, new (string, string)[0], seed);

        void Launch()
        {
            var start = new ProcessStartInfo("dotnet", new[] { Host, "--data", Data })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardInputEncoding = new UTF8Encoding(false),
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["MIVELIO_API_URL"] = _url;
            _host = Process.Start(start)!;
            _host.OutputDataReceived += (_, e) =>
            {
                lock (_out)
                {
                    _out.Append(e.Data).Append('\n');
                    Monitor.PulseAll(_out);
                }
            };
            _host.BeginOutputReadLine();
        }

        /// <summary>Ends the app as its user does and starts it again on the same data folder; without the server, that is gone.</summary>
        public void Restart(bool withServer)
        {
            _host.StandardInput.Close();
            if (!_host.WaitForExit(10000))
                _host.Kill(true);
            if (!withServer)
            {
                _server?.Dispose();
                _server = null;
            }
            Launch();
        }

        public void Send(string line) => _host.StandardInput.WriteLine(line);

        /// <summary>Waits up to 30 s for the text; returns what was shown since the last expected text, up to this one.</summary>
        public string Expect(string text)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            lock (_out)
            {
                int at;
                while ((at = _out.ToString().IndexOf(text, _seen, StringComparison.Ordinal)) < 0)
                {
                    var left = until - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_out, left))
                        Assert.Fail($"\"{text}\" not shown within 30 s; shown:\n{_out.ToString(_seen, _out.Length - _seen)}");
                }
                var shown = _out.ToString(_seen, at + text.Length - _seen);
                _seen = at + text.Length;
                return shown;
            }
        }

        public void Dispose()
        {
            _host.Kill(true);
            _host.WaitForExit();
            _server?.Dispose();
            Directory.Delete(Data, true);
        }
    }
}
