using MiveLio.Api.Models;
using Newtonsoft.Json;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Job 1: the start on the phone: the bundled payload, the main page and the side menu, merged with the
    /// server's list when it answers and kept when it does not.
    /// </summary>
    public sealed class StartTests
    {
        // Formula, Philosophy, Introduction, HandPositioning: the exercises that come unpacked.
        static readonly string[] Unpacked = { "cb7535f7-45b5-42cc-a802-6938e9653f13", "dc3c06a3-0fac-4783-824e-aa9ccaaf3b7e", "17c7ebf1-4949-4c54-b9fd-9f47879b42f3", "2ec1ddf2-9786-4a13-9463-5c147cd7a73a" };

        /// <summary>
        /// The side menu as shown once it holds the text, or after 20 tries: it is filled when the lists have
        /// been asked of the server, and the phone prints a page only when it comes into view.
        /// </summary>
        static string Menu(Phone phone, string text)
        {
            for (var i = 0; ; i++)
            {
                phone.Send("menu");
                phone.Send("back");
                var menu = phone.Expect("== MainPage ==");
                if (menu.Contains(text) || i == 20)
                    return menu;
                Thread.Sleep(500);
            }
        }

        [Fact]
        public void First_start_unpacks_the_payload_and_fills_the_menu_with_the_bundled_exercises()
        {
            using var phone = Phone.Start(withServer: false);
            phone.Expect("== MainPage ==");
            var menu = Menu(phone, "Impressum");
            foreach (var entry in new[] { "Philosophie", "Einführung", "Handhaltungen", "hf.png | 12 Minuten", "hf.png | 24 Minuten", "hf.png | formula flash", "Timer", "FAQ" })
                Assert.Contains("    - " + entry + "\n", menu);
            Assert.Matches(@"- Ergänzende Übungen\n    - Neu\.png \| Zen-Geschichten\b.*\n    - sound\.png \| Schlafgeschichten\b.*\n    - FAQ\n", menu);

            foreach (var file in new[] { "stepImagePlaceholderM.png", "FAQ.json", "VideoList.json", "DailyImpulseList.json" })
                Assert.True(File.Exists(Path.Combine(phone.Data, file)), file);
            var exercises = JsonConvert.DeserializeObject<List<Exercise>>(File.ReadAllText(Path.Combine(phone.Data, "ExerciseList.json")))!;
            foreach (var exercise in exercises.Where(e => Unpacked.Contains(e.Id)))
                Assert.Equal(exercise.Steps.SelectMany(s => s.ImageFiles.Append(s.AudioFile)).Distinct().Order(),
                    Directory.GetFiles(Path.Combine(phone.Data, exercise.Id)).Select(Path.GetFileName).Order());
            Assert.Equal(4, exercises.Count(e => Unpacked.Contains(e.Id)));
        }

        [Fact]
        public void The_servers_new_items_come_after_the_supplementary_entry_and_a_start_without_it_keeps_the_exercises()
        {
            using var phone = Phone.Start(withServer: true);
            phone.Expect("== MainPage ==");
            var menu = Menu(phone, "Abendruhe");
            Assert.Matches(@"- Ergänzende Übungen\n    - Neu\.png \| Abendruhe\b.*\n(.*\n)*    - sound\.png \| Atemraum\b", menu);
            Assert.Contains("sound.png | Zen-Geschichten", menu);

            phone.Restart(withServer: false);
            phone.Expect("== MainPage ==");
            menu = Menu(phone, "Impressum");
            Assert.Contains("    - hf.png | 12 Minuten\n", menu);
            Assert.Contains("Zen-Geschichten", menu);
        }
    }
}
