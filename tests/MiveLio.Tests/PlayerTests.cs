using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Jobs 6 and 7: the step player and the timer, reached with a voucher the test writes into the phone's
    /// settings before the first start (both need a Basis account or more).
    /// </summary>
    public sealed class PlayerTests
    {
        const string Formula = "cb7535f7-45b5-42cc-a802-6938e9653f13";

        static Phone Start() => Phone.Start(false, InfoPageTests.Voucher);

        [Fact]
        public void The_player_plays_pauses_skips_seeks_shows_the_text_and_moves_on_at_the_end_of_a_track()
        {
            using var phone = Start();
            phone.Expect("== MainPage ==");
            // The first step's track made 7.92 s long: 110 silent MPEG 2.5 layer III frames of 72 bytes at 8 kbit/s.
            Track(phone, "formel1.mp3", 110);
            phone.Send("tap 12 Minuten");
            phone.Expect("    - Die Formel | 12 Minuten");
            phone.Send("tap Ankommen");
            phone.Expect("SubTitleLabel: Ankommen");
            phone.Expect("LengthPos: 0:01 / 0:07");

            phone.Send("tap Text lesen");
            phone.Send("back");
            Assert.Contains("  Label: Ankommen: Lies den Text in Ruhe und höre dann zu.\n", phone.Expect("== 12 Minuten =="));
            phone.Send("tap btnPause");
            phone.Expect("btnPlay: Abspielen");
            Thread.Sleep(2500);
            phone.Send("tap btnPlay");
            Assert.True(phone.Expect("btnPause: Pause").Split("LengthPos").Length <= 2, "the time ran on while paused");
            phone.Send("tap Weiter");
            phone.Expect("SubTitleLabel: Die Formel");
            phone.Expect("seekBar: 0"); // its short track has ended
            phone.Send("tap Zurück");
            phone.Expect("SubTitleLabel: Ankommen");

            // A jump of more than 5 s on the seek bar seeks; the track then ends and the next step plays.
            phone.Send("slide seekBar 7");
            Assert.DoesNotContain("0:06", phone.Expect("LengthPos: 0:07 / 0:07"));
            var end = phone.Expect("SubTitleLabel: Die Formel");
            Assert.Contains("/formel2.png\n", end + phone.Expect("LengthPos: 0:00 / 0:00"));

            // From late in a 20 s track to a step of 8 s: the new track plays from its start.
            Track(phone, "formel1.mp3", 278);
            Track(phone, "formel2.mp3", 111);
            phone.Send("tap Zurück");
            phone.Expect("LengthPos: 0:01 / 0:20");
            phone.Send("slide seekBar 15");
            phone.Expect("LengthPos: 0:15 / 0:20");
            phone.Send("tap Weiter");
            Assert.DoesNotContain("0:07 / 0:07", phone.Expect("LengthPos: 0:01 / 0:07"));
        }

        /// <summary>Writes a silent track of the given number of 72 ms frames over a step's track.</summary>
        static void Track(Phone phone, string name, int frames) => File.WriteAllBytes(Path.Combine(phone.Data, Formula, name),
            Enumerable.Repeat(new byte[] { 0xFF, 0xE3, 0x18, 0xC4 }.Concat(new byte[68]), frames).SelectMany(f => f).ToArray());

        [Fact]
        public void The_timer_sets_total_interval_and_steps_and_counts_down_until_stopped()
        {
            using var phone = Start();
            phone.Expect("== MainPage ==");
            phone.Send("tap Timer");
            phone.Expect("lblIntervallSteps: 1 Schritt");
            phone.Send("tap btnPlusIntervallSteps");
            Assert.Contains("lblIntervallMinutes: 06:00 Minuten", phone.Expect("lblIntervallSteps: 2 Schritte"));
            phone.Send("tap btnPlusIntervallMinutes");
            Assert.Contains("lblMinutes: 14:00", phone.Expect("lblIntervallMinutes: 07:00 Minuten"));
            for (var i = 0; i < 13; i++)
                phone.Send("tap btnMinusMinutes");
            phone.Expect("lblMinutes: 01:00\n  Label lblIntervallMinutes: 00:30 Minuten");

            // Started: the bell rings (no sound on this phone), the rest counts down, the settings hide until it stops.
            phone.Send("tap Timer starten");
            phone.Expect("lblGesamtZeit: Restzeit in Minuten");
            phone.Expect("lblMinutes: 00:58");
            phone.Send("tap Timer stoppen");
            var stopped = phone.Expect("btnStartStop: Timer starten");
            Assert.Contains("lblMinutes: 01:00", stopped);
            Assert.Contains("Button btnPlusMinutes: +", stopped);

            // An hour in all: shown whole, kept when the steps change, and counted down.
            phone.Send("tap Exit");
            phone.Send("tap Timer");
            phone.Expect("lblIntervallSteps: 1 Schritt");
            phone.Send("tap btnPlusIntervallSteps");
            for (var i = 0; i < 24; i++)
                phone.Send("tap btnPlusIntervallMinutes");
            phone.Expect("lblMinutes: 60:00\n  Label lblIntervallMinutes: 30:00 Minuten");
            phone.Send("tap btnPlusIntervallSteps");
            phone.Expect("lblIntervallMinutes: 20:00 Minuten");
            phone.Send("tap Timer starten");
            phone.Expect("lblMinutes: 59:58");
        }
    }
}
