using Newtonsoft.Json.Linq;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Jobs 17 and 18 from the main page's buttons: the announcement preview, and the live coaching: a slot
    /// booked, shown as booked, cancelled, and the message when no slot is free.
    /// </summary>
    public sealed class CoachingTests
    {
        /// <summary>The consulting record the server holds, to read or change between two requests.</summary>
        internal static JObject Record(Phone phone, Action<JObject>? change = null)
        {
            var file = Path.Combine(phone.ServerData!, "consulting.json");
            var record = JObject.Parse(File.ReadAllText(file));
            if (change != null)
            {
                change(record);
                File.WriteAllText(file, record.ToString());
            }
            return record;
        }

        /// <summary>Opens the booking page from the main page; returns it as shown with its slots.</summary>
        internal static string Slots(Phone phone)
        {
            phone.Send("tap Live-Coaching mit Max");
            phone.Expect("btnConsRegister: Termin vereinbaren");
            phone.Send("tap Termin vereinbaren");
            return phone.Expect("btnDoRegister: Termin buchen");
        }

        [Fact]
        public void The_preview_shows_the_servers_announcement_and_its_image()
        {
            using var phone = Phone.Start(withServer: true);
            phone.Expect("== MainPage ==");
            phone.Send("tap Vorschau");
            var page = phone.Expect("lblText3: Zwei Schritte zum Einschlafen.");
            Assert.Contains("  Label lblText1: Neu ab 01.07.2025\n  Image imgVorschau: Xamarin.Forms.StreamImageSource\n  Label lblText2: Neue Übung: Abendruhe\n", page);

            // Without its image the announcement is shown all the same.
            File.Delete(Path.Combine(phone.ServerData!, "images", "vorschau.png"));
            phone.Send("tap Exit");
            phone.Expect("== MainPage ==");
            phone.Send("tap Vorschau");
            Assert.DoesNotContain("StreamImageSource", phone.Expect("lblText3: Zwei Schritte zum Einschlafen."));
        }

        [Fact]
        public void A_free_slot_is_booked_shown_as_booked_and_cancelled_and_none_free_is_told()
        {
            using var phone = Phone.Start(withServer: true);
            phone.Expect("== MainPage ==");
            // Slot 2 is taken, 7 to 10 have no link: five are offered.
            Assert.Equal(5, Slots(phone).Split("\n    - 14.06.2030 | ").Length - 1);
            phone.Send("tap 14.06.2030");
            phone.Send("enter eName Uli");
            phone.Send("enter eMail uli@mail.example");
            phone.Send("tap Termin buchen");
            phone.Expect("Danke. Dein Termin ist registriert!");
            Assert.StartsWith("Uli|uli@mail.example|", (string)Record(phone)["UserSlot1"]!);
            phone.Send("OK");
            phone.Expect("== MainPage ==");

            phone.Send("tap Live-Coaching mit Max");
            var booked = phone.Expect("btnConsCancel: Termin stornieren");
            Assert.Contains("lblDatumZeit: 14.06.2030 ", booked);
            Assert.Contains("  Label lblName: Uli\n  Label lblMail: uli@mail.example\n  Label lblLink: https://meet.example/coaching-1\n  Label lblRaum: Raum 1\n", booked);
            phone.Send("tap Termin stornieren");
            phone.Expect("[Stornieren] [Abbruch]");
            phone.Send("Stornieren");
            phone.Expect("Dein Termin wurde storniert!");
            Assert.Equal("", (string)Record(phone)["UserSlot1"]!);
            phone.Send("OK");
            phone.Expect("== MainPage ==");

            Record(phone, r => { for (var n = 1; n <= 6; n++) r["UserSlot" + n] = "Anna|anna@mail.example|01.05.30 10:00"; });
            phone.Send("tap Live-Coaching mit Max");
            phone.Expect("btnConsRegister: Termin vereinbaren");
            phone.Send("tap Termin vereinbaren");
            phone.Expect("lblWaiting: Leider gibt es zur Zeit keinen freien Termin.");
        }
    }
}
