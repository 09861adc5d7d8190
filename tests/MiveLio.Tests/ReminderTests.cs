using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Job 9: the daily impulse settings. A class of its own, so its wait for the alarm runs beside the other tests.
    /// </summary>
    public sealed class ReminderTests
    {
        [Fact]
        public async Task The_reminder_is_saved_scheduled_posted_at_its_time_and_cancelled()
        {
            using var phone = Phone.Start(false, InfoPageTests.Voucher);
            InfoPageTests.Open(phone, "Tagesimpulseinstellungen");
            phone.Expect("Switch swVibes: off");
            // The next minute still to come once the taps are done: the alarm fires at its start.
            var now = DateTime.Now.AddSeconds(65);
            var at = now.Date.AddHours(now.Hour).AddMinutes(now.Minute);
            if (at.TimeOfDay == TimeSpan.Zero)
                at = at.AddMinutes(1); // 00:00 counts as unset and becomes 08:00
            phone.Send($"time Picker {at:HH:mm}");
            phone.Send("tap btnActivateImpuls");
            phone.Expect($"-> alarm at {at:yyyy-MM-dd HH:mm}");
            phone.Expect($"Label lblReminderText: Du wirst täglich um {at:HH:mm} an deinen Tagesimpuls erinnert");
            phone.Send("toggle swGong");
            phone.Send("toggle swVibes");
            phone.Expect("Switch swVibes: on");
            var stored = InfoPageTests.Stored(phone, "S_Settings.json");
            Assert.Equal((true, true, true, at.TimeOfDay), ((bool)stored["bShowImpulsReminder"]!, (bool)stored["bImpulsReminderWithBell"]!,
                (bool)stored["bImpulsReminderWithVibration"]!, TimeSpan.Parse((string)stored["tsImpulsReminder"]!)));

            var wait = at - DateTime.Now;
            if (wait > TimeSpan.Zero)
                await Task.Delay(wait); // frees the test thread meanwhile
            phone.Expect("-> notification 1\n   title: sellarex\n   text: Mein Tagesimpuls\n");
            InfoPageTests.Open(phone, "Tagesimpulseinstellungen");
            phone.Expect($"  Button btnChangeTimeForImpulsReminder: {at:HH:mm}\n  TimePicker Picker: {at:HH:mm}\n  Label: Mit Gong\n  Switch swGong: on\n");
            phone.Send("tap btnActivateImpuls");
            phone.Expect("-> alarm cancelled");
            phone.Expect("Du wirst zur Zeit nicht an deinen Tagesimpuls erinnert");
            Assert.False((bool)InfoPageTests.Stored(phone, "S_Settings.json")["bShowImpulsReminder"]!);
        }
    }
}
