// Stand-in only: no such class exists on a real phone. It is the seam between the stand-in of
// the Android APIs (this folder) and the phone that stubs/AndroidHost plays: the host sets the
// installed package's folders, runs the UI thread and listens to what the app hands to the phone.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.App
{
    public static class Phone
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static int uiThreadId = -1;

        /// <summary>The installed app's assets folder.</summary>
        public static string AssetsDir { get; set; }

        /// <summary>
        /// The installed app's private storage, seen by the app as its personal folder: HOME and
        /// XDG_DOCUMENTS_DIR, which .NET on Linux takes for SpecialFolder.Personal.
        /// </summary>
        public static string DataDir
        {
            get => Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
            set
            {
                Environment.SetEnvironmentVariable("HOME", value);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", value);
            }
        }

        /// <summary>The installed app's AndroidManifest.xml.</summary>
        public static string ManifestPath { get; set; }

        /// <summary>An intent that no activity of the app takes (mail composer, a link, ...).</summary>
        public static event Action<Content.Intent> IntentStarted;

        /// <summary>A link the app opens (Device.OpenUri).</summary>
        public static event Action<Uri> UriOpened;

        /// <summary>A notification the app posts: its id and the notification.</summary>
        public static event Action<int, Notification> NotificationPosted;

        /// <summary>Raised on the UI thread each time its queue runs empty.</summary>
        public static event Action Idle;

        public static bool IsUiThread => Thread.CurrentThread.ManagedThreadId == uiThreadId;

        /// <summary>Queues an action for the UI thread.</summary>
        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs the UI thread on the calling thread until the token is cancelled.</summary>
        public static void RunUiThread(CancellationToken token)
        {
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            try
            {
                while (!token.IsCancellationRequested)
                {
                    queue.Take(token)();
                    if (queue.Count == 0)
                        Idle?.Invoke();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>An alarm the app sets (its next time, local) or cancels (null).</summary>
        public static event Action<PendingIntent, DateTime?> AlarmChanged;

        internal static void ChangeAlarm(PendingIntent operation, DateTime? triggerAt) => AlarmChanged?.Invoke(operation, triggerAt);

        internal static void StartIntent(Content.Intent intent) => IntentStarted?.Invoke(intent);

        internal static void OpenUri(Uri uri) => UriOpened?.Invoke(uri);

        internal static void PostNotification(int id, Notification notification) => NotificationPosted?.Invoke(id, notification);

        /// <summary>The UI thread's looper as seen by await: continuations go back to the queue.</summary>
        private class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsUiThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Phone.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
