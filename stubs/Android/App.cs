// Stand-in for Mono.Android's Android.App: activities and the application context, the action
// bar, alarms with their pending intents, and notifications handed to the phone.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public bool NoHistory { get; set; }
    }

    /// <summary>The app's process-wide context.</summary>
    public class Application : Context
    {
        private static readonly Application instance = new Application();

        public static Context Context => instance;
    }

    public class Activity : Context
    {
        private ActionBar actionBar;

        /// <summary>
        /// Created on first use and never null here, while on Android the action bar is null when
        /// the activity's theme has none.
        /// </summary>
        public ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar());

        public LayoutInflater LayoutInflater { get; } = new LayoutInflater();

        /// <summary>
        /// Does nothing here, while on Android a subclass that skips the base OnCreate call gets an
        /// exception.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>No layout is inflated here, so no view is found.</summary>
        public T FindViewById<T>(int id) where T : View => null;

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    [Flags]
    public enum ActionBarDisplayOptions
    {
        ShowHome = 2,
        ShowCustom = 16,
    }

    public class ActionBar
    {
        public string Title { get; set; }

        public View CustomView { get; private set; }

        private ActionBarDisplayOptions displayOptions;

        public void SetDisplayOptions(ActionBarDisplayOptions options, ActionBarDisplayOptions mask)
        {
            displayOptions = (displayOptions & ~mask) | (options & mask);
        }

        /// <summary>The layout is not inflated here, so the custom view stays unset.</summary>
        public void SetCustomView(int resId)
        {
        }

        public void SetDisplayShowCustomEnabled(bool showCustom)
        {
            SetDisplayOptions(showCustom ? ActionBarDisplayOptions.ShowCustom : 0, ActionBarDisplayOptions.ShowCustom);
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000,
    }

    /// <summary>
    /// A broadcast the app lets the system send later. Asking again for an equal intent with the
    /// same request code gives the same pending intent, as on Android.
    /// </summary>
    public sealed class PendingIntent
    {
        private static readonly List<PendingIntent> all = new List<PendingIntent>();

        private PendingIntent(int requestCode, Intent intent)
        {
            RequestCode = requestCode;
            Intent = intent;
        }

        internal int RequestCode { get; }

        internal Intent Intent { get; private set; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (all)
            {
                PendingIntent pending = all.Find(p => p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (pending == null)
                    all.Add(pending = new PendingIntent(requestCode, new Intent(intent)));
                else if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    pending.Intent = new Intent(intent);
                return pending;
            }
        }

        /// <summary>Sends the broadcast: a new receiver of the intent's class gets it on the UI thread.</summary>
        internal void Send()
        {
            Intent intent = new Intent(Intent);
            Phone.Post(() => ((BroadcastReceiver)Activator.CreateInstance(intent.Component)).OnReceive(Application.Context, intent));
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
    }

    /// <summary>Fires each pending intent at its time (wall clock, ms since 1970) while the phone runs.</summary>
    public class AlarmManager
    {
        public const long IntervalDay = 24L * 60 * 60 * 1000;

        private readonly Dictionary<PendingIntent, Timer> alarms = new Dictionary<PendingIntent, Timer>();

        internal AlarmManager()
        {
        }

        /// <summary>
        /// The type argument is ignored here, while on Android RtcWakeup wakes the device. This
        /// stub's Timer also fires at exact intervals, whereas Android may deliver repeating alarms
        /// inexactly.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            DateTimeOffset triggerAt = DateTimeOffset.FromUnixTimeMilliseconds(triggerAtMillis);
            TimeSpan due = triggerAt - DateTimeOffset.UtcNow;
            lock (alarms)
            {
                Remove(operation);
                alarms[operation] = new Timer(_ => operation.Send(), null, due < TimeSpan.Zero ? TimeSpan.Zero : due, TimeSpan.FromMilliseconds(intervalMillis));
            }
            Phone.ChangeAlarm(operation, triggerAt.LocalDateTime);
        }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                if (!Remove(operation))
                    return;
            }
            Phone.ChangeAlarm(operation, null);
        }

        private bool Remove(PendingIntent operation)
        {
            if (!alarms.TryGetValue(operation, out Timer timer))
                return false;
            timer.Dispose();
            alarms.Remove(operation);
            return true;
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
    }

    public class Notification
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras { get; } = new Bundle();

        public NotificationDefaults Defaults { get; private set; }

        public int Icon { get; private set; }

        public class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(ExtraText, text);
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.Icon = icon;
                return this;
            }

            public Builder SetDefaults(NotificationDefaults defaults)
            {
                notification.Defaults = defaults;
                return this;
            }

            public Notification Build() => notification;
        }
    }

    public class NotificationManager
    {
        internal NotificationManager()
        {
        }

        public void Notify(int id, Notification notification)
        {
            Phone.PostNotification(id, notification);
        }
    }
}
