// Stand-in of the phone itself (no such program exists on a device): it installs the Android
// head's package (private data folder, assets, manifest), starts its launcher activity, runs the
// UI thread and passes the typed lines of stdin to the Screen as the user's touches.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;

namespace AndroidHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "--data");
            if (i < 0 || i + 1 >= args.Length)
            {
                Console.Error.WriteLine("usage: AndroidHost --data DIR");
                return 2;
            }

            // The app's private storage, kept between runs: HOME, and its personal folder (which
            // .NET on Linux takes from XDG_DOCUMENTS_DIR, else HOME/Documents).
            string data = Path.GetFullPath(args[i + 1]);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("HOME", data);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", data);

            // The installed package: the Android head's assembly with its assets and manifest.
            Assembly app = Assembly.Load("MiveLio.Droid");
            string dir = Path.GetDirectoryName(app.Location);
            Phone.AssetsDir = Path.Combine(dir, "Assets");
            Phone.ManifestPath = Path.Combine(dir, "AndroidManifest.xml");
            Type launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            var screen = new Screen();
            var ui = new CancellationTokenSource();
            Phone.Post(() =>
            {
                var activity = (Activity)Activator.CreateInstance(launcher);
                typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(Bundle) })
                    .Invoke(activity, BindingFlags.DoNotWrapExceptions, null, new object[] { null }, null);
            });

            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string typed = line.Trim();
                    if (typed.Length > 0)
                        Phone.Post(() => screen.Command(typed));
                }
                // End of input: the queued work still runs, then the phone stops a moment later.
                Phone.Post(() => ui.CancelAfter(1000));
            }) { IsBackground = true };
            reader.Start();

            Phone.RunUiThread(ui.Token);
            return 0;
        }
    }
}
