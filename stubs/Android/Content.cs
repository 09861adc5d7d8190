// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: the
// context of the installed app (its assets, its manifest's package and version, its system
// services), intents and broadcast receivers.
using System;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";

        private static readonly AlarmManager alarmManager = new AlarmManager();
        private static readonly NotificationManager notificationManager = new NotificationManager();

        public virtual Context ApplicationContext => Application.Context;

        public AssetManager Assets { get; } = new AssetManager();

        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => PackageManager.Manifest.Root.Attribute("package")?.Value;

        public object GetSystemService(string name)
        {
            switch (name)
            {
                // Only the alarm and notification services are known here, and any other name
                // gives null, including names Android serves with a system service.
                case AlarmService: return alarmManager;
                case NotificationService: return notificationManager;
                default: return null;
            }
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// An intent for an activity of the app creates and starts that activity; any other one
        /// goes to the phone, which picks the app that takes it.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            // The activity is created and its create step runs at once, before this call returns.
            // Android only asks the system to start the activity, then creates it later on the UI
            // thread.
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
                ((Activity)Activator.CreateInstance(intent.Component)).PerformCreate(null);
            else
                Phone.StartIntent(intent);
        }
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            // The context is ignored here. Android takes the package for the intent's component
            // from it.
            Component = type;
        }

        internal Intent(Intent other)
        {
            Action = other.Action;
            Type = other.Type;
            Component = other.Component;
            Extras.PutAll(other.Extras);
        }

        public string Action { get; }

        public string Type { get; private set; }

        /// <summary>The class of the app the intent is for (an explicit intent), or null.</summary>
        public Type Component { get; }

        /// <summary>
        /// This is never null and is the intent's own bundle, so changing it changes the intent.
        /// Android gives null when no extra was put, and otherwise a copy.
        /// </summary>
        public Bundle Extras { get; } = new Bundle();

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value);

        public string GetStringExtra(string name) => Extras.Get(name) as string;

        public string[] GetStringArrayExtra(string name) => Extras.Get(name) as string[];

        public Java.Lang.ICharSequence GetCharSequenceExtra(string name) => Extras.Get(name) as Java.Lang.ICharSequence;

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.Get(name) is bool value ? value : defaultValue;

        /// <summary>Same action, type and target, as Android compares intents (extras aside).</summary>
        internal bool FilterEquals(Intent other) => Action == other.Action && Type == other.Type && Component == other.Component;

        private Intent Put(string name, object value)
        {
            Extras.Put(name, value);
            return this;
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>Knows the one package installed here: the app, by its AndroidManifest.xml.</summary>
    public class PackageManager
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal XDocument Manifest => XDocument.Load(Phone.ManifestPath);

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XElement root = Manifest.Root;
            if (root.Attribute("package")?.Value != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = root.Attribute(android + "versionName")?.Value,
                VersionCode = int.Parse(root.Attribute(android + "versionCode")?.Value ?? "0"),
            };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's assets: the files of its Assets folder.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(PathOf(fileName));

        public AssetFileDescriptor OpenFd(string fileName)
        {
            string path = PathOf(fileName);
            // The offset is 0 and the length is the file's own length here. In Android the
            // descriptor is of the APK, and StartOffset is where the asset begins inside it.
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, new FileInfo(path).Length);
        }

        private static string PathOf(string fileName)
        {
            string path = Path.Combine(Phone.AssetsDir, fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return path;
        }
    }

    public class AssetFileDescriptor
    {
        internal AssetFileDescriptor(Java.IO.FileDescriptor fileDescriptor, long startOffset, long length)
        {
            FileDescriptor = fileDescriptor;
            StartOffset = startOffset;
            Length = length;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }

        /// <summary>Nothing is held open by this stand-in's descriptor.</summary>
        public void Close()
        {
        }
    }

    public class Resources
    {
        /// <summary>The system's resources: the phone's screen and the user's font size.</summary>
        public static Resources System { get; } = new Resources();

        /// <summary>
        /// The font scale is fixed at 1 here, whatever the user's text size setting.
        /// </summary>
        public Configuration Configuration { get; } = new Configuration { FontScale = 1.0f };

        /// <summary>
        /// These screen values are fixed here. Android reports the device's real screen.
        /// </summary>
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3.0f };
    }

    public class Configuration
    {
        public float FontScale { get; set; }
    }
}
