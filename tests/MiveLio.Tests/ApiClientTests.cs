/*
 * Checks each group of ApiClient calls (users, quotes, exercises, videos, daily impulses, content,
 * tracking, consulting) against a running server, and shows that a non-200 answer surfaces as
 * HttpOperationException. xUnit builds a fresh instance per test, so each test gets its own
 * ApiClient and disposes it afterwards. The "server" collection keeps these tests from running in
 * parallel with other classes in that collection. The tests share the seeded premium user, and
 * several change server data.
 */
using System.IO.Compression;
using System.Net;
using Microsoft.Rest;
using MiveLio.Api;
using MiveLio.Api.Models;
using Xunit;

namespace MiveLio.Tests
{
    /// <summary>
    /// Job 20: each group of client calls of 003 through ApiClient against the server stand-in.
    /// </summary>
    [Collection("server")]
    public sealed class ApiClientTests : IDisposable
    {
        /// <summary>
        /// Id of the exercise that must have more than one step.
        /// </summary>
        const string ZenStories = "f3cd2d3a-ad83-4954-8913-3c8713b262ff";
        readonly ApiClient _api = new ApiClient();

        /// <summary>
        /// Calls that take a receipt identify the user by this id; the receipt text and
        /// StoreType.Google are fixed.
        /// </summary>
        static Receipt For(string userId) => new Receipt(userId, "receipt", StoreType.Google);

        public void Dispose() => _api.Dispose();

        [Fact]
        public async Task Users_are_created_updated_found_and_deleted_but_never_made_premium()
        {
            var seeded = await _api.Users.FindUserAsync(For(ServerFixture.PremiumUserId));
            Assert.Equal("Pia", seeded.Name);
            Assert.NotNull(seeded.PremiumUntil);

            var id = Guid.NewGuid().ToString();
            var premium = DateTimeOffset.Now.AddYears(1);
            // PremiumUntil is sent on create and on update, yet the lookup below returns null. The
            // server does not take a premium date from the client.
            await _api.Users.CreateUserAsync(new User { Id = id, Name = "Max", Email = "max@mail.example", PremiumUntil = premium });
            await _api.Users.UpdateUserAsync(new User { Id = id, Name = "Moritz", Email = "max@mail.example", ReceiveMail = true, PremiumUntil = premium });
            var found = await _api.Users.FindUserAsync(For(id));
            Assert.Equal("Moritz", found.Name);
            Assert.True(found.ReceiveMail);
            Assert.Null(found.PremiumUntil);

            // The delete answer's body carries the deleted user's id. The lookup that follows must
            // then fail with 404.
            Assert.Equal(id, (await _api.Users.DeleteUserWithOperationResponseAsync(id)).Body.Id);
            var ex = await Assert.ThrowsAsync<HttpOperationException>(() => _api.Users.FindUserAsync(For(id)));
            Assert.Equal(HttpStatusCode.NotFound, ex.Response.StatusCode);
        }

        [Fact]
        public async Task Quotes_give_the_newest_quote()
        {
            var quote = await _api.Quotes.GetRecentQuoteAsync(For(ServerFixture.PremiumUserId));
            Assert.Equal("quote-2025-06", quote.Id);
            Assert.Equal("Buddha", quote.Author);
        }

        [Fact]
        public async Task Exercises_are_listed_and_each_download_holds_the_files_its_steps_name()
        {
            var exercises = await _api.Exercises.GetExercisesAsync();
            // Single throws unless exactly one listed exercise has this id.
            Assert.True(exercises.Single(e => e.Id == ZenStories).Steps.Count > 1);
            foreach (var exercise in exercises)
            {
                var url = await _api.Exercises.RequestExerciseDataAsync(exercise.Id, For(ServerFixture.PremiumUserId));
                // The whole archive is read into memory through the client's own HttpClient.
                var zip = new ZipArchive(new MemoryStream(await _api.HttpClient.GetByteArrayAsync(url)));
                // Expected entries are every step's image files plus its audio file, deduplicated
                // and sorted. Because the entry names are not deduplicated, a missing, extra or
                // repeated entry fails the check.
                Assert.Equal(exercise.Steps.SelectMany(s => s.ImageFiles.Append(s.AudioFile)).Distinct().OrderBy(f => f),
                    zip.Entries.Select(e => e.FullName).OrderBy(f => f));
            }
        }

        [Fact]
        public async Task Videos_are_listed_with_a_download_link()
        {
            var videos = await _api.Videos.GetVideosAsync();
            Assert.Equal(2, videos.Count);
            var url = await _api.Videos.RequestVideoDataAsync(videos[0].Id, For(ServerFixture.PremiumUserId));
            // The link is built from the client's base address, the "content/" path, the video id
            // and ".zip".
            Assert.Equal(_api.BaseUri + "content/" + videos[0].Id + ".zip", url);
        }

        [Fact]
        public async Task DailyImpulses_are_listed_with_their_zen_story_and_a_download_link()
        {
            var impulses = await _api.DailyImpulses.GetDailyImpulsesAsync();
            Assert.Equal(3, impulses.Count);
            Assert.Equal("zen-1", impulses[0].Id_zenstory);
            var url = await _api.DailyImpulses.RequestDailyImpulseDataAsync(impulses[0].Id, For(ServerFixture.PremiumUserId));
            // The first impulse's archive must hold exactly one entry.
            Assert.Single(new ZipArchive(new MemoryStream(await _api.HttpClient.GetByteArrayAsync(url))).Entries);
        }

        [Fact]
        public async Task Content_gives_the_recent_faq()
        {
            var faq = (await _api.Content.GetRecentFaqWithOperationResponseAsync()).Body;
            Assert.Equal(3, faq.Items.Count);
            Assert.Equal("Handhaltungen", faq.Items[2].Link.Title);
        }

        [Fact]
        public async Task Tracking_accepts_events()
        {
            var events = new[] { new TrackingEvent("AppStart") { Recorded = DateTimeOffset.Now, Data = "test" } };
            Assert.Equal(HttpStatusCode.OK, (await _api.Tracking.TrackEventWithOperationResponseAsync(events)).Response.StatusCode);
        }

        [Fact]
        public async Task Consulting_slot_is_booked_once_and_cancelled()
        {
            // The record loads itself from the server and is sent back as its own argument. Slot 1
            // starts empty.
            var consulting = new Consulting();
            await consulting.LoadReceintConsultingDataAsync();
            Assert.Equal("", consulting.UserSlot1);
            consulting.Text = "1";
            consulting.UserSlot1 = "Max|max@mail.example|01.06.30 10:00";
            Assert.Equal(204, (int)(await consulting.UpdateConsultingWithOperationResponseAsync(consulting)).Response.StatusCode);
            // Sending the same booking a second time finds slot 1 taken and gets 409.
            Assert.Equal(409, (int)(await consulting.UpdateConsultingWithOperationResponseAsync(consulting)).Response.StatusCode);

            // Setting Infotrans to "Storno" turns the update into a cancellation. A freshly loaded
            // record then shows slot 1 empty again.
            consulting.Infotrans = "Storno";
            Assert.Equal(204, (int)(await consulting.UpdateConsultingWithOperationResponseAsync(consulting)).Response.StatusCode);
            var reloaded = new Consulting();
            await reloaded.LoadReceintConsultingDataAsync();
            Assert.Equal("", reloaded.UserSlot1);
        }

        [Fact]
        public async Task A_non_200_answer_raises_HttpOperationException()
        {
            // An unknown exercise id gets 404, which the client raises as an exception instead of
            // returning it.
            var ex = await Assert.ThrowsAsync<HttpOperationException>(() => _api.Exercises.RequestExerciseDataAsync("no-such-id", For(ServerFixture.PremiumUserId)));
            Assert.Equal(HttpStatusCode.NotFound, ex.Response.StatusCode);
        }
    }
}
