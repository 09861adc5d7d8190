/*
 * Drives the app through a Phone on the paths where things go wrong. These are registration
 * refusals, starts with no server answering, a booking the server refuses with Conflict, and a
 * cancellation that cannot reach the server. Each test writes lines and waits for text with
 * Expect, which consumes output in order, so each expected text must appear after the previous
 * one. Some tests change the server's or the app's data files between steps.
 */
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// The error paths the jobs rest on: registration's refusals, a start without the server, a booking the
    /// server refuses because the slot was taken meanwhile, a cancellation without the server.
    /// </summary>
    public sealed class ErrorPathTests
    {
        [Fact]
        public void Registration_refuses_without_consent_name_or_valid_mail()
        {
            // Without a server the app gets an address where nothing answers.
            using var phone = Phone.Start(withServer: false);
            phone.Expect("== MainPage ==");
            // With no account stored, the Timer button asks the user to register first.
            phone.Send("tap Timer");
            phone.Expect("[Anmelden]");
            phone.Send("Anmelden");
            phone.Expect("Button Register: Anmelden");
            // Each round adds one more valid input and still sends the invalid mail "uli@". The
            // first round has consent missing, the second the name, the third only the mail. This
            // shows consent is checked before the name, and the name before the mail.
            foreach (var (input, alert) in new[] { ("", "!! Datenschutz"), ("toggle swPrivacy", "!! Name"), ("enter NamEntry Uli", "!! EMail") })
            {
                if (input != "")
                    phone.Send(input);
                phone.Send("enter MailEntry uli@");
                phone.Send("tap Anmelden");
                phone.Expect(alert);
                // Dismisses the alert so the next round starts on the registration page.
                phone.Send("Ok");
            }
            // With a valid mail, registration goes to the about page even though no server
            // answers.
            phone.Send("enter MailEntry uli@mail.example");
            phone.Send("tap Anmelden");
            phone.Expect("== Über sellarex ==");
        }

        [Fact]
        public void Without_the_server_the_preview_and_the_coaching_say_so_and_the_menu_stays_usable()
        {
            // All shown text is collected so that one final check covers every screen for an
            // alert.
            using var phone = Phone.Start(withServer: false);
            var shown = phone.Expect("== MainPage ==");
            phone.Send("tap Vorschau");
            shown += phone.Expect("lblText1: Die aktuelle Ankündigung konnte nicht geladen werden.");
            phone.Send("tap Exit");
            shown += phone.Expect("== MainPage ==");
            phone.Send("tap Live-Coaching mit Max");
            shown += phone.Expect("btnConsRegister: Termin vereinbaren");
            phone.Send("tap Termin vereinbaren");
            shown += phone.Expect("lblWaiting: Leider gibt es zur Zeit keinen freien Termin.");
            phone.Send("tap Exit");
            phone.Send("menu");
            // The menu's last entry shows that the menu is still filled and usable.
            shown += phone.Expect("    - Impressum\n");
            // Alerts are shown with a "!! " prefix, so none may appear on this path.
            Assert.DoesNotContain("!! ", shown);
        }

        [Fact]
        public void A_slot_taken_meanwhile_is_refused_by_the_server_and_told_to_the_user()
        {
            using var phone = Phone.Start(withServer: true);
            phone.Expect("== MainPage ==");
            // The slots are loaded first. Only then is slot 1 taken in the server's record, as if
            // by someone else, so the app still offers it.
            CoachingTests.Slots(phone);
            CoachingTests.Record(phone, r => r["UserSlot1"] = "Bea|bea@mail.example|01.05.30 10:00");
            phone.Send("tap 14.06.2030");
            phone.Send("enter eName Uli");
            phone.Send("enter eMail uli@mail.example");
            phone.Send("tap Termin buchen");
            // The server reads the record on this request, finds slot 1 taken and answers
            // Conflict, which the app reports.
            phone.Expect("Fehlermeldung des Servers: Conflict");
            phone.Send("OK");
            phone.Expect("lblSearchingDates: Achtung! Dein Termin konnte nicht registriert werden!");
            // The other booking stays in place; the refused one did not overwrite it.
            Assert.StartsWith("Bea|", (string)CoachingTests.Record(phone)["UserSlot1"]!);
            phone.Send("tap Exit");
            phone.Send("tap Live-Coaching mit Max");
            // No booking was stored locally, so no cancel button is offered.
            Assert.DoesNotContain("Termin stornieren", phone.Expect("btnConsRegister: Termin vereinbaren"));
        }

        [Fact]
        public void A_cleared_booking_date_opens_the_booking_and_a_cancellation_without_the_server_is_told()
        {
            // An empty booking date and time in the settings count as no booking, so the register
            // button is shown.
            using var phone = Phone.Start(false, ("S_Settings.json", "{\"strConsDatum\":\"\",\"strConsUhrzeit\":\"\"}"));
            phone.Expect("== MainPage ==");
            phone.Send("tap Live-Coaching mit Max");
            phone.Expect("btnConsRegister: Termin vereinbaren");

            // A stored date, time, id and slot number make the app treat the coaching as booked
            // after the restart.
            File.WriteAllText(Path.Combine(phone.Data, "S_Settings.json"),
                "{\"strConsDatum\":\"14.06.2030\",\"strConsUhrzeit\":\"18:00\",\"strConsID\":\"c-1\",\"nConsSlotnummer\":1}");
            phone.Restart(withServer: false);
            phone.Expect("== MainPage ==");
            phone.Send("tap Live-Coaching mit Max");
            phone.Send("tap Termin stornieren");
            phone.Expect("[Stornieren] [Abbruch]");
            phone.Send("Stornieren");
            // The cancellation cannot reach the server, and the app says so.
            phone.Expect("Dein Termin konnte nicht storniert werden!");
        }
    }
}
