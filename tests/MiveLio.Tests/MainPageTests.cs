/*
 * Covers what only the main page starts or reaches. This includes the quote of the month loaded at
 * start, the daily impulse with its zen story download, registration followed by the status check,
 * and the pages behind the main page's buttons and the author's menu entry. Each Phone has a
 * server of its own, and Restart keeps the data folder. Tests therefore can check what survives a
 * restart and how the app behaves once its server is gone. Where the app works in the background,
 * the tests poll for its result.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// The main page and what only it starts or reaches: the quote of the month at start, the daily impulse and its
    /// zen story, registration, and the pages its buttons and the author's menu entry open.
    /// </summary>
    public sealed class MainPageTests
    {
        /// <summary>
        /// JSON fragment that places a voucher in force inside a settings file.
        /// </summary>
        const string Voucher = "\"dtoVoucherValidUntil\":\"2031-01-01T00:00:00+00:00\"";

        [Fact]
        public void The_servers_newer_quote_opens_its_page_at_start_only_when_the_switch_is_on()
        {
            // The quote is loaded for members only: a registered Basis account.
            var basis = ("Account", $"{{\"Id\":\"{ServerFixture.BasisUserId}\",\"Status\":1}}");
            // Two phones with their own servers share the same Basis account and differ only in
            // the quote switch.
            using var on = Phone.Start(true, ("S_Settings.json", "{\"IsShowNewQuotes\":true}"), basis);
            using var off = Phone.Start(true, basis);
            on.Expect("== Zitat des Monats ==");
            Assert.Contains("Label: Der Geist ist alles. Was du denkst, das wirst du.\n  Label: Buddha\n", on.Expect("Switch OnOffSwitch: on"));

            off.Expect("== MainPage ==");
            var quote = Path.Combine(off.Data, "Quote.json");
            // The quote is loaded in the background. The loop polls for it up to 100 times at 200
            // ms, about 20 s, before the assertion below decides.
            for (var i = 0; i < 100 && !(File.Exists(quote) && File.ReadAllText(quote).Contains("Buddha")); i++)
                Thread.Sleep(200);
            Assert.Contains("Buddha", File.ReadAllText(quote));
            off.Send("tap Zitat des Monats");
            var shown = off.Expect("Switch OnOffSwitch: off");
            // Splitting on the page header and skipping the first part leaves one part per header
            // shown. Exactly one means the page opened only on the tap, not at start.
            Assert.Single(shown.Split("== Zitat des Monats ==").Skip(1));
            Assert.Contains("Label: Buddha", shown);
        }

        [Fact]
        public void Tagesimpuls_shows_the_days_impulse_all_day_and_its_zen_story_is_downloaded_and_plays_the_linked_step()
        {
            // The first impulse was shown on an earlier day, so today's is the second, which links zen-3.
            using var phone = Phone.Start(true, ("S_Settings.json", "{" + Voucher + ",\"ShownImpulses\":[\"4b1f0e6a-6d7c-4a53-9c1e-2f7d8a0b5c11\"]}"));
            // The story's audio is stored in a folder named after the exercise id.
            var story = Path.Combine(phone.Data, "f3cd2d3a-ad83-4954-8913-3c8713b262ff", "zen3.mp3");
            phone.Expect("== MainPage ==");
            phone.Send("tap Tagesimpuls");
            phone.Expect("== Tagesimpuls ==");
            Assert.Contains("Label ImpulsLabel: Ich lasse los, was ich nicht ändern kann.\n", phone.Expect("Button ZenStoryButton: Zen-Geschichte anhören"));
            // The story is not downloaded until its button is tapped.
            Assert.False(File.Exists(story));

            phone.Send("tap ZenStoryButton");
            phone.Expect("== Zen-Geschichten ==");
            var player = phone.Expect("Button btnPause: Pause");
            Assert.Contains("Label SubTitleLabel: Der Bambus\n", player);
            Assert.DoesNotContain("Die Teetasse", player);
            Assert.True(File.Exists(story));

            // After a restart on the same day, the same impulse is shown again.
            phone.Restart(withServer: true);
            phone.Expect("== MainPage ==");
            phone.Send("tap Tagesimpuls");
            phone.Expect("== Tagesimpuls ==");
            Assert.Contains("Label ImpulsLabel: Ich lasse los, was ich nicht ändern kann.\n", phone.Expect("Button ZenStoryButton"));
        }

        [Fact]
        public void Registering_stores_the_account_creates_the_user_on_the_server_and_debug_info_shows_user_and_last_error()
        {
            using var phone = Phone.Start(true);
            phone.Expect("== MainPage ==");
            phone.Send("tap Timer");
            phone.Expect("[Anmelden]");
            phone.Send("Anmelden");
            phone.Expect("== Anmeldung ==");
            foreach (var line in new[] { "enter NamEntry Pia", "enter MailEntry pia@mail.example", "toggle swPrivacy", "tap Register" })
                phone.Send(line);
            phone.Expect("== Über sellarex ==");
            var account = JObject.Parse(File.ReadAllText(Path.Combine(phone.Data, "Account")));
            // Registration stores the name and mail in the Account file, together with an id used
            // below.
            Assert.Equal(("Pia", "pia@mail.example"), ((string)account["Name"]!, (string)account["Mail"]!));

            // At the next start the status check finds the user on the server by the stored id.
            phone.Restart(withServer: true);
            phone.Expect("== MainPage ==");
            // The status check runs in the background after start. The debug page is reopened up
            // to 21 times, 300 ms apart, until the user shows. On the last try the assertion runs
            // anyway, so a failure shows what was displayed.
            for (var i = 0; ; i++)
            {
                phone.Send("tap DebugInfo");
                phone.Expect("Label Info: Error: Kein Fehler");
                phone.Expect("User: ");
                phone.Send("tap Exit");
                // Expect returns the text after "User: " up to the main page header, so it starts
                // with the user's name.
                var user = phone.Expect("== MainPage ==");
                if (user.StartsWith("Pia") || i == 20)
                {
                    // The user is shown as name, mail and stored id on separate lines.
                    Assert.StartsWith("Pia\n      pia@mail.example\n      " + account["Id"] + "\n", user);
                    break;
                }
                Thread.Sleep(300);
            }

            phone.Restart(withServer: false);
            // Started without a server, the app reports the failed status check in an alert. Debug
            // info then shows the connection error and no user.
            phone.Expect("(E3002)");
            phone.Send("Ok");
            phone.Send("tap DebugInfo");
            phone.Expect("Label Info: Error: Connection refused");
            phone.Expect("User: Kein Anwender");
        }

        [Fact]
        public void The_author_entry_and_the_main_pages_preview_and_live_coaching_buttons_open_their_pages()
        {
            using var phone = Phone.Start(true);
            phone.Expect("== MainPage ==");
            phone.Send("menu");
            phone.Send("tap Max M. Muster");
            phone.Expect("== Max M. Muster ==");
            phone.Expect("Label: Jan Beispiel ist Coach");
            phone.Send("tap Exit");
            phone.Send("tap Vorschau");
            phone.Expect("== Vorschau ==");
            phone.Expect("Label lblText2: Neue Übung: Abendruhe");
            phone.Send("tap Exit");
            phone.Send("tap Live-Coaching mit Max");
            phone.Expect("== Live-Coaching mit Max ==");
            phone.Expect("Button btnConsRegister: Termin vereinbaren");
        }
    }
}
