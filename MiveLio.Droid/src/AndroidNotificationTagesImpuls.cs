using System;
using Android.App;
using Android.Content;
using MiveLio.Droid;

namespace MiveLio
{
    /// <summary>
    /// Android implementation of INotificationTagesImpuls: an alarm every day at the stored
    /// reminder time broadcasts to TagesImpulsReceiver, which posts the notification.
    /// </summary>
    public class AndroidNotificationTagesImpuls : INotificationTagesImpuls
    {
        /// <summary>
        /// Reads the stored settings each time: with the reminder on, any earlier alarm is
        /// replaced by one for the next time of day still to come; with it off, it is cancelled.
        /// </summary>
        public void RegisterTagesImpulsNotification(string title, string content)
        {
            Context context = Application.Context;
            Utils.Settings settings = Utils.Settings.Get();

            Intent intent = new Intent(context, typeof(TagesImpulsReceiver));
            intent.PutExtra(TagesImpulsReceiver.ExtraTitle, title);
            intent.PutExtra(TagesImpulsReceiver.ExtraContent, content);
            intent.PutExtra(TagesImpulsReceiver.ExtraWithBell, settings.bImpulsReminderWithBell);
            intent.PutExtra(TagesImpulsReceiver.ExtraWithVibration, settings.bImpulsReminderWithVibration);
            PendingIntent reminder = PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.UpdateCurrent);

            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            if (!settings.bShowImpulsReminder)
            {
                alarmManager.Cancel(reminder);
                return;
            }
            DateTime next = DateTime.Today + settings.tsImpulsReminder;
            if (next <= DateTime.Now)
            {
                next = next.AddDays(1);
            }
            alarmManager.SetRepeating(AlarmType.RtcWakeup, new DateTimeOffset(next).ToUnixTimeMilliseconds(), AlarmManager.IntervalDay, reminder);
        }
    }
}
