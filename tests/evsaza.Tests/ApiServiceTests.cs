using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// ApiService against the club's API stand-in.
    /// </summary>
    [Collection("app")]
    public class ApiServiceTests
    {
        readonly ApiService _service;

        public ApiServiceTests(ClubApiServer api)
        {
            Environment.SetEnvironmentVariable("CLUBTV_URL", api.Url);
            _service = new ApiService();
        }

        [Fact]
        public async Task VideosAreAskedByTheCategoryIdOfTheirNameAndPagedByOffset()
        {
            // Mixed-case and upper-case names must find the same category. The category's 17
            // videos, at 8 a page, come back as 8, 8 and 1, newest first across the page
            // boundaries.
            var page1 = await _service.GetVideosTest("Matches", 1, 8);
            var page2 = await _service.GetVideosTest("MATCHES", 2, 8);
            var page3 = await _service.GetVideosTest("MATCHES", 3, 8);

            Assert.Equal(new[] { 8, 8, 1 }, new[] { page1.Count, page2.Count, page3.Count });
            Assert.All(page1.Concat(page2).Concat(page3), v => Assert.Equal(26, v.Categories[0].Id));
            Assert.True(page1[7].Date > page2[0].Date && page2[7].Date > page3[0].Date);
        }

        [Fact]
        public async Task GetVideosAsksForTheCategoriesGiven()
        {
            var videos = await _service.GetVideos(CancellationToken.None, new[] { ApiModels.Category.Matches });

            Assert.NotEmpty(videos);
            Assert.All(videos, v => Assert.Equal(26, v.Categories[0].Id));
        }

        [Fact]
        public async Task MostRecentTakesEveryCategoryUpToTwelve()
        {
            // A page size of 10000 still yields only 12, so the cap does not come from the size
            // asked for.
            var videos = await _service.GetVideosTest("MOST RECENT", 1, 10000);

            Assert.Equal(12, videos.Count);
            Assert.True(videos.Select(v => v.Categories[0].Id).Distinct().Count() > 1);
        }

        [Fact]
        public async Task OnlyVideosWhoseCategoryHasTheNameAskedAreKept()
        {
            // A name must match a category whole: the singular finds nothing, and neither does
            // MORE.
            Assert.Equal(3, (await _service.GetVideosTest("Competitions", 1, 100)).Count);
            Assert.Empty(await _service.GetVideosTest("Competition", 1, 100));
            Assert.Empty(await _service.GetVideosTest("MORE", 1, 100));
        }

        [Fact]
        public async Task ARefusedCustomerGetsNoIdAndAPremiumVideoCannotBeWatched()
        {
            // The id comes back as the string "101" and is then passed to CanWatch as the number
            // 101.
            Assert.Null(await _service.LogInUser("fan@club.example", "not-the-password"));
            Assert.Equal("101", await _service.LogInUser("fan@club.example", "riverside-1895"));

            var videos = await _service.GetVideosTest("MATCHES", 1, 8);
            Assert.False(await _service.CanWatch(videos.First(v => v.Premium).Id, 101));
            Assert.True(await _service.CanWatch(videos.First(v => !v.Premium).Id, 101));
        }
    }
}
