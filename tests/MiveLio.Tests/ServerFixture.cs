using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Starts the built server stand-in (stubs/MiveLioServer) on a free loopback port with a fresh copy of its
    /// data folder plus a users seed file, and points MIVELIO_API_URL at it.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string PremiumUserId = "11111111-1111-1111-1111-111111111111", BasisUserId = "22222222-2222-2222-2222-222222222222";
        public readonly string Url, Data;
        readonly Process _server;

        public ServerFixture() : this(true) { }

        /// <param name="forThisProcess">false: leaves this process's MIVELIO_API_URL alone (a phone passes Url to its own process)</param>
        internal ServerFixture(bool forThisProcess)
        {
            var bin = new DirectoryInfo(AppContext.BaseDirectory); // tests/MiveLio.Tests/bin/<config>/net10.0
            var root = bin;
            while (!File.Exists(Path.Combine(root.FullName, "MiveLio.sln")))
                root = root.Parent!;
            var server = Path.Combine(root.FullName, "stubs", "MiveLioServer");
            Data = Directory.CreateTempSubdirectory("mivelio-server-").FullName;
            var source = Path.Combine(server, "data");
            foreach (var dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(source, Data));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(source, Data));
            // The only place a premium date may come from: seed data the test writes itself.
            File.WriteAllText(Path.Combine(Data, "users.json"), "[{\"Id\":\"" + PremiumUserId
                + "\",\"Name\":\"Pia\",\"Email\":\"pia@mail.example\",\"ReceiveMail\":true,\"PremiumUntil\":\"2031-01-01T00:00:00+00:00\"},{\"Id\":\"" + BasisUserId + "\",\"Name\":\"Bea\",\"Email\":\"bea@mail.example\",\"ReceiveMail\":false}]");

            Url = FreeUrl();
            var dll = Path.Combine(server, "bin", bin.Parent!.Name, "net10.0", "MiveLioServer.dll");
            _server = Process.Start("dotnet", new[] { dll, "--urls", Url, "--data", Data });
            if (forThisProcess)
                Environment.SetEnvironmentVariable("MIVELIO_API_URL", Url);
            using var http = new HttpClient();
            for (var i = 0; ; i++)
            {
                try { http.GetAsync(Url + "api/Exercises").Result.EnsureSuccessStatusCode(); break; }
                catch when (i < 150 && !_server.HasExited) { Thread.Sleep(200); }
            }
        }

        /// <summary>An address on a loopback port that nothing listens on.</summary>
        internal static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            return url;
        }

        public void Dispose()
        {
            _server.Kill(true);
            _server.WaitForExit();
            Directory.Delete(Data, true);
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
