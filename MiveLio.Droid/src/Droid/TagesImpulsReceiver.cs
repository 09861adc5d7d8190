/*
 * Receives the alarm broadcast and turns its extras into a notification. The two flags become
 * sound and vibrate defaults, and the title and text are copied unchanged.
 */
using Android.App;
using Android.Content;

namespace MiveLio.Droid
{
    /// <summary>
    /// Posts the daily impulse reminder when its alarm goes off; the intent carries title, text
    /// and whether to ring and vibrate.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class TagesImpulsReceiver : BroadcastReceiver
    {
        /// <summary>
        /// These keys are shared with AndroidNotificationTagesImpuls, which writes the extras read
        /// here.
        /// </summary>
        internal const string ExtraTitle = "title";
        internal const string ExtraContent = "content";
        internal const string ExtraWithBell = "withBell";
        internal const string ExtraWithVibration = "withVibration";

        /// <summary>
        /// A fixed id, so each new reminder replaces the one still shown instead of adding another.
        /// </summary>
        private const int notificationId = 1;

        public override void OnReceive(Context context, Intent intent)
        {
            // Starts from no defaults. With both flags missing or false, the notification neither
            // sounds nor vibrates; with both true, defaults is Sound | Vibrate.
            NotificationDefaults defaults = 0;
            if (intent.GetBooleanExtra(ExtraWithBell, false))
            {
                defaults |= NotificationDefaults.Sound;
            }
            if (intent.GetBooleanExtra(ExtraWithVibration, false))
            {
                defaults |= NotificationDefaults.Vibrate;
            }
            Notification notification = new Notification.Builder(context)
                .SetContentTitle(intent.GetStringExtra(ExtraTitle))
                .SetContentText(intent.GetStringExtra(ExtraContent))
                .SetSmallIcon(Resource.Drawable.icon)
                .SetDefaults(defaults)
                .Build();
            NotificationManager manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            manager.Notify(notificationId, notification);
        }
    }
}
