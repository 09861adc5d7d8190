/*
 * Tests the quote page, the FAQ, the author, imprint, privacy and about pages, the share page, and
 * the links out of the app. Most run without a server on data files written into the app's folder
 * before start. Open waits for the side menu to be filled before tapping. Stored reads back the
 * JSON the app saved, so the tests can check what a page persisted.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Jobs 10 to 14: the quote of the month, the FAQ, the pages about the app and its maker, sharing, and the
    /// links out of the app (Facebook, blog, feedback mail, store review).
    /// </summary>
    public sealed class InfoPageTests
    {
        /// <summary>A voucher in force, the way a test may unlock the Basis entries.</summary>
        internal static readonly (string, string) Voucher = ("S_Settings.json", "{\"dtoVoucherValidUntil\":\"2031-01-01T00:00:00+00:00\"}");

        /// <summary>Taps the side menu's entry once the menu is filled (a moment after the start).</summary>
        internal static void Open(Phone phone, string entry)
        {
            // The menu is filled a moment after start. Waiting for its last entry avoids tapping
            // an entry that is not there yet.
            phone.Send("menu");
            phone.Expect("    - Impressum\n");
            phone.Send("tap " + entry);
        }

        /// <summary>
        /// Parses a JSON file from the app's data folder as the app left it.
        /// </summary>
        internal static JObject Stored(Phone phone, string file) => JObject.Parse(File.ReadAllText(Path.Combine(phone.Data, file)));

        [Fact]
        public void The_quote_page_shows_the_stored_quote_and_saves_its_switch()
        {
            // A prewritten quote file lets the page show a quote without a server.
            using var phone = Phone.Start(false, ("Quote.json", "{\"Author\":\"Seneca\",\"Id\":\"q-1\",\"Text\":\"Nicht weil es schwer ist, wagen wir es nicht.\"}"));
            phone.Expect("== MainPage ==");
            phone.Send("tap Zitat des Monats");
            // Expect returns the text up to the author label, so the quote text must come before
            // it.
            Assert.Contains("  Label: Nicht weil es schwer ist, wagen wir es nicht.\n", phone.Expect("  Label: Seneca\n"));
            phone.Send("toggle OnOffSwitch");
            phone.Expect("Switch OnOffSwitch: on");
            // The switch is saved right away into the settings file as IsShowNewQuotes.
            Assert.True((bool)Stored(phone, "S_Settings.json")["IsShowNewQuotes"]!);
        }

        [Fact]
        public void The_FAQ_lists_the_stored_questions_and_a_tap_shows_the_answer()
        {
            using var phone = Phone.Start(false);
            Open(phone, "FAQ");
            phone.Expect("== FAQ ==");
            var items = Stored(phone, "FAQ.json")["Items"]!;
            // Waiting for the last stored question means the whole list has been shown before
            // every question is checked.
            var list = phone.Expect("    - " + items.Last!["Question"] + "\n");
            Assert.All(items, i => Assert.Contains("    - " + i["Question"] + "\n", list));
            // Tapping the second question shows its question and answer on the answer page.
            phone.Send("tap " + items[1]!["Question"]);
            phone.Expect("== FAQ - Antwort ==");
            phone.Expect($"  Label: {items[1]!["Question"]}\n  Label: {items[1]!["Answer"]}\n");
        }

        [Fact]
        public void Author_imprint_with_the_manifests_version_privacy_and_about_with_newsletter_and_blog()
        {
            // The manifest is found five levels above the test binaries. Its android:versionName
            // value must appear in the imprint title; if the attribute is absent, the group value
            // is an empty string.
            var manifest = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../MiveLio.Droid/Properties/AndroidManifest.xml"));
            var version = Regex.Match(manifest, "android:versionName=\"([^\"]+)\"").Groups[1].Value;
            using var phone = Phone.Start(false);
            Open(phone, "Max M. Muster");
            phone.Expect("== Max M. Muster ==\n  ToolbarItem: Exit\n  Label: Jan Beispiel\n");
            Open(phone, "Impressum");
            phone.Expect($"== Impressum ==\n  ToolbarItem: Exit\n  Label nameImpressum: Impressum ({version})\n  Label lblCopyright: Copyright {DateTime.Now.Year},\n");
            Open(phone, "Datenschutzerklärung");
            phone.Expect("== Datenschutzerklärung ==\n  ToolbarItem: Exit\n  Label: Datenschutzerklärung\n");
            Open(phone, "Über sellarex");
            phone.Expect("== Über sellarex ==");
            phone.Send("tap Zum Newsletter");
            phone.Expect("-> link https://seu2.cleverreach.com/f/");
            phone.Send("tap Zur Website");
            phone.Expect("== Blog ==");
        }

        [Fact]
        public void The_share_page_composes_the_mail_and_opens_each_share_link()
        {
            using var phone = Phone.Start(false);
            Open(phone, "Teilen");
            phone.Expect("== Teilen ==");
            phone.Send("tap E-Mail");
            phone.Expect("-> intent android.intent.action.SEND message/rfc822\n   email: \n   subject: sellarex\n   text: Ich habe die App");
            // The mail text up to the store link must hold no "<br>" markup.
            Assert.DoesNotContain("<br>", phone.Expect("https://play.google.com/store/apps/details?id=com.example.droid\n"));
            // Each share label is tapped and only the start of its link is checked, because Expect
            // matches any text that contains it.
            foreach (var (label, link) in new[] { ("SMS", "sms:?body=Ich habe die App"), ("WhatsApp", "whatsapp://send/?text=Ich habe die App"),
                ("Facebook", "http://m.facebook.com/sharer.php?u=http%3A%2F%2Fwww.wellness-app.example&t="), ("Twitter", "https://twitter.com/intent/tweet?text="),
                ("Xing", "https://www.xing.com/spi/shares/new?url="), ("LinkedIn", "http://www.linkedin.com/shareArticle?mini=true&url=www.wellness-app.example"),
                ("Google+", "https://plus.google.com/share?url=www.wellness-app.example") })
            {
                phone.Send("tap " + label);
                phone.Expect("-> link " + link);
            }
        }

        [Fact]
        public void Facebook_blog_feedback_mail_and_the_store_review_open_their_targets()
        {
            // The voucher in force unlocks the menu entries this test needs.
            using var phone = Phone.Start(false, Voucher);
            Open(phone, "Facebook");
            phone.Send("tap Zu Facebook");
            phone.Expect("-> link https://www.facebook.com/");
            Open(phone, "Blog");
            phone.Send("tap Zum Blog");
            phone.Expect("-> link http://www.product-site.example/blog");
            Open(phone, "Feedback");
            phone.Expect("-> intent android.intent.action.SEND message/rfc822\n   email: info@mailbox.example\n   subject: Feedback\n");
            phone.Send("tap sellarex bewerten"); // the mail leaves the menu open
            phone.Expect("-> link https://play.google.com/store/apps/details?id=com.example.droid\n");
        }
    }
}
