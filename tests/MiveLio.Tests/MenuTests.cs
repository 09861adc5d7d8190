/*
 * Each test runs the app through Phone. Before launch it seeds files into the app's data folder or
 * the server's. It then types lines and waits for shown text with Expect, and finally reads the
 * files the app has stored. Expect only searches past its previous match, so the expected texts
 * must come in the order the app prints them. SeedAccount, AwaitPremium and AwaitQuote prepare or
 * wait on the stored account and settings. Menu waits until the side menu holds the server's
 * items.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Jobs 3, 5, 15 and 16: the side menu's access rules, exercise downloads and updates, favourites and
    /// videos, each through the phone with a server of its own; then a broken archive.
    /// </summary>
    public sealed class MenuTests
    {
        /// <summary>
        /// The exercise's id, used as its folder name under the server's content folder and in the
        /// app's data folder.
        /// </summary>
        const string Atemraum = "8c3d00c5-fe36-4dc7-8546-c9bd8665d335";

        /// <summary>
        /// Writes the stored account as JSON, with doubled braces escaping the interpolated string;
        /// SeedAccount(p, id, 1) writes {"Id":"id","Status":1}.
        /// </summary>
        static void SeedAccount(Phone phone, string id, int status = 0) =>
            File.WriteAllText(Path.Combine(phone.Data, "Account"), $"{{\"Id\":\"{id}\",\"Status\":{status}}}");

        /// <summary>Waits until the app's own status check has stored the premium date of the server's seed.</summary>
        static void AwaitPremium(Phone phone) => Assert.True(SpinWait.SpinUntil(
            () => File.ReadAllText(Path.Combine(phone.Data, "Account")).Contains("\"Status\":2"), 20000), "no premium status stored");

        /// <summary>
        /// Waits until the start has stored the server's quote: it saves the settings it read when the app
        /// started, so a setting changed before that is lost (AppStart/QuoteLoader, not this group's files).
        /// </summary>
        static void AwaitQuote(Phone phone) => Assert.True(SpinWait.SpinUntil(
            () => File.ReadAllText(Path.Combine(phone.Data, "S_Settings.json")).Contains("\"LastSucessfullQuoteLoad\":\"20"), 20000), "no quote stored");

        /// <summary>Opens the side menu once it holds the server's exercises and videos (a page comes into view printed whole).</summary>
        static void Menu(Phone phone)
        {
            phone.Expect("== MainPage ==");
            // Up to 20 tries with half a second between them, because the server's items can reach
            // the menu after the main page is shown.
            for (var i = 0; i < 20; i++)
            {
                phone.Send("menu");
                // The menu's last row ends the printed menu, so Expect returns the whole menu for
                // the check below.
                var menu = phone.Expect("- Impressum\n");
                if (menu.Contains("Atemraum") && menu.Contains("Der Atem"))
                    return;
                // Closes the menu so that the next "menu" prints it afresh.
                phone.Send("back");
                Thread.Sleep(500);
            }
            Assert.Fail("the server's items never reached the menu");
        }

        /// <summary>
        /// Reads the file anew on each call, so each assertion sees what the app saved most
        /// recently.
        /// </summary>
        static JObject Settings(Phone phone) => JObject.Parse(File.ReadAllText(Path.Combine(phone.Data, "S_Settings.json")));

        [Fact]
        public void An_anonymous_user_is_led_to_the_registration_and_a_basis_user_opens_basis_entries_but_not_premium_ones()
        {
            using var phone = Phone.Start(withServer: true);
            Menu(phone);
            phone.Send("tap Timer");
            phone.Expect("!! Anmelden");
            phone.Send("Anmelden");
            phone.Expect("== Anmeldung ==");

            // Written while the app runs; the restart on the same data folder makes the app read
            // the basis account at start.
            SeedAccount(phone, ServerFixture.BasisUserId, 1);
            phone.Restart(withServer: true);
            Menu(phone);
            phone.Send("tap Atemraum");
            phone.Send("tap Philosophie");
            var shown = phone.Expect("== Philosophie ==");
            // No dialog line and no Atemraum page means the basis entry opened directly.
            Assert.DoesNotContain("!!", shown);
            Assert.DoesNotContain("== Atemraum", shown);
            phone.Send("menu");
            phone.Send("tap Timer");
            phone.Expect("== Timer ==");
        }

        [Fact]
        public void An_exercise_not_yet_downloaded_is_loaded_on_confirmation_and_its_steps_lead_to_the_player()
        {
            using var phone = Phone.Start(withServer: true, p =>
            {
                // The seed runs before launch, so these files exist when the app first reads its
                // folder.
                SeedAccount(p, ServerFixture.PremiumUserId);
                // What a download cut off earlier left behind, longer than the archive.
                File.WriteAllBytes(Path.Combine(p.Data, "65cfef3a-dc63-43b5-b210-2851d1492e08.tmp"), new byte[200000]);
            });
            AwaitPremium(phone);
            Menu(phone);
            phone.Send("tap Abendruhe");
            phone.Expect("!! Übung noch nicht vorhanden.");
            phone.Send("OK");
            // The loading row has to be shown before the finished row, since Expect searches
            // forward from its previous match.
            phone.Expect("- Neu.png | Abendruhe (lädt) |");
            phone.Expect("- Neu.png | Abendruhe |");
            Assert.True(File.Exists(Path.Combine(phone.Data, "65cfef3a-dc63-43b5-b210-2851d1492e08", "abend2.mp3")));

            phone.Send("tap Abendruhe");
            phone.Expect("== Abendruhe ==");
            phone.Expect("- Einschlafen | Abendruhe");
            phone.Send("tap Einschlafen");
            phone.Expect("SubTitleLabel: Einschlafen");
        }

        [Fact]
        public void A_newer_server_version_is_offered_loaded_and_kept()
        {
            using var phone = Phone.Start(withServer: true, p =>
            {
                var list = Path.Combine(p.ServerData!, "exercises.json");
                // Raises Philosophie's published year from 2024 to 2026, with ${1} keeping the
                // captured prefix, so the server offers a newer version than the installed one.
                File.WriteAllText(list, Regex.Replace(File.ReadAllText(list), "(\"Philosophie\",\\s*\"Published\": \")2024", "${1}2026"));
            });
            Menu(phone);
            // A download that fails leaves the update on offer.
            var content = Path.Combine(phone.ServerData!, "content", "dc3c06a3-0fac-4783-824e-aa9ccaaf3b7e");
            // With its content folder moved away the server cannot deliver the exercise, so the
            // download ends in error E7005.
            Directory.Move(content, content + ".gone");
            phone.Send("tap Philosophie");
            phone.Expect("!! Update verfügbar");
            phone.Send("Jetzt laden");
            phone.Expect("(E7005)");
            Directory.Move(content + ".gone", content);
            // The restart checks that the failed download left the update on offer.
            phone.Restart(withServer: true);

            Menu(phone);
            phone.Send("tap Philosophie");
            phone.Expect("!! Update verfügbar");
            phone.Send("Jetzt laden");
            phone.Expect("- Philosophie (lädt)");
            phone.Expect("- Philosophie\n");
            phone.Send("tap Philosophie");
            phone.Expect("== Philosophie ==");

            // A third start shows that the loaded version was kept, because no update is offered
            // again.
            phone.Restart(withServer: true);
            Menu(phone);
            phone.Send("tap Philosophie");
            Assert.DoesNotContain("Update", phone.Expect("== Philosophie =="));
        }

        [Fact]
        public void The_heart_of_an_inserted_item_toggles_and_is_stored()
        {
            using var phone = Phone.Start(withServer: true);
            Menu(phone);
            // The row's heart image is part of the tap text, so the heart is tapped rather than
            // the entry.
            phone.Send("tap Atemraum heart_gray.png");
            phone.Expect("- sound.png | Atemraum | heart_green.png");
            // Favourites are stored by title.
            Assert.Equal(new[] { "Atemraum" }, Settings(phone)["lFavoriten"]!.ToObject<string[]>());
            phone.Send("tap Atemraum heart_green.png");
            phone.Expect("- sound.png | Atemraum | heart_gray.png");
            Assert.Empty(Settings(phone)["lFavoriten"]!);
        }

        [Fact]
        public void A_video_warns_of_streaming_until_told_not_to_and_opens_its_page()
        {
            using var phone = Phone.Start(withServer: true, p =>
            {
                SeedAccount(p, ServerFixture.PremiumUserId);
                // The list an earlier start saved, with a title the server has changed since.
                File.WriteAllText(Path.Combine(p.Data, "VideoList.json"),
                    "[{\"Id\":\"176aa4bc-a123-4095-8ab7-b4225584b09e\",\"Title\":\"Die Hände 2024\",\"Link\":\"1\",\"Published\":\"2024-01-01T00:00:00+00:00\"}]");
            });
            AwaitPremium(phone);
            // Both waits come before the warning is dismissed, because the start saves the
            // settings it read at launch and would overwrite the stored flag.
            AwaitQuote(phone);
            Menu(phone);
            phone.Send("tap Der Atem");
            phone.Expect("!! Hinweis");
            phone.Send("Nicht mehr warnen");
            phone.Expect("== Der Atem ==");
            phone.Expect("Label: Wie der Atem fließt.");
            // The choice is kept in the settings, so the second video below opens without the
            // warning.
            Assert.True((bool)Settings(phone)["SuppressStreamingWarning"]!);

            phone.Send("menu");
            phone.Send("tap Die Hände");
            var shown = phone.Expect("== Die Hände ==");
            Assert.DoesNotContain("!!", shown);
            phone.Expect("ExtendedVideoPlayer Player");

            // Without the server the menu shows the titles it showed last.
            phone.Restart(withServer: false);
            phone.Expect("(E3002)");
            phone.Send("Ok");
            phone.Send("menu");
            var menu = phone.Expect("- Impressum\n");
            Assert.Contains("Die Hände", menu);
            // The saved list held the old title, so the menu shows the one the previous start
            // stored from the server.
            Assert.DoesNotContain("Die Hände 2024", menu);
        }

        [Fact]
        public void A_broken_archive_is_removed_and_the_user_told()
        {
            using var phone = Phone.Start(withServer: true, p =>
            {
                SeedAccount(p, ServerFixture.PremiumUserId);
                // An entry name with a drive colon, which the app refuses to unpack.
                File.WriteAllText(Path.Combine(p.ServerData!, "content", Atemraum, "c:atem.mp3"), "x");
            });
            AwaitPremium(phone);
            Menu(phone);
            phone.Send("tap Atemraum");
            phone.Send("OK");
            phone.Expect("!! Fehler\n   Die heruntergeladene Übung ist fehlerhaft.");
            // Cleanup can finish after the message is shown, so this polls for up to 5 s until
            // both the folder and the partial .tmp download are gone.
            Assert.True(SpinWait.SpinUntil(() => !Directory.Exists(Path.Combine(phone.Data, Atemraum)) && !File.Exists(Path.Combine(phone.Data, Atemraum + ".tmp")), 5000));
        }
    }
}
