/*
 * Walks the category lists after login: paging through them eight videos at a time, playing a free
 * video and closing it, and the offer shown for a premium one. "] label:" means the title carries
 * a tap number, and "n/m" after it gives the page and the page count.
 */
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// Category lists and their videos.
    /// </summary>
    [Collection("app")]
    public class ListTests
    {
        readonly ClubApiServer _api;

        public ListTests(ClubApiServer api)
        {
            _api = api;
        }

        [Fact]
        public void CategoryListsShowEightVideosAPageAndTheArrowsPageThrough()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                string page1 = app.Send("tap MATCHES");
                Assert.Contains("] label: MATCHES 1/3\n", page1);
                // Page one holds eight cards: the first shows PLAY VIDEO and the other seven show
                // a time icon.
                Assert.Single(Regex.Matches(page1, "label: PLAY VIDEO"));
                Assert.Equal(7, Regex.Matches(page1, "image: time_icon.png").Count);
                Assert.Contains("next_icon.png", page1);
                Assert.DoesNotContain("back_icon.png", page1);

                string page2 = app.Send("tap next_icon.png");
                Assert.Contains("] label: MATCHES 2/3\n", page2);
                Assert.Contains("label: 11-10-2026\n", page2);
                Assert.Contains("back_icon.png", page2);
                Assert.Contains("next_icon.png", page2);
                Assert.Contains("] label: MATCHES 1/3\n", app.Send("tap back_icon.png"));

                // A tap on an arrow drops footer taps until App.globalUpdate lets them again (2.5 s).
                Thread.Sleep(3000);
                Assert.Contains("label: CLASSIC", app.Send("tap MORE"));
                // CLASSIC is reached through the MORE tab, and its title has no page count.
                string classic = app.Send("tap CLASSIC");
                Assert.Contains("] label: CLASSIC\n", classic);
                Assert.Contains("label: 1985 Cup final", classic);
            }
        }

        [Fact]
        public void ListsOfSeventeenToTwentyFourVideosHaveThreePagesAndOfEightOneWithoutNextArrow()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                // MATCHES has 17 videos (see the test above), INTERVIEWS 24 and FEATURES 8.
                Assert.Contains("] label: INTERVIEWS 1/3\n", app.Send("tap INTERVIEWS"));
                // 24 videos at 8 a page give exactly 3 pages; "back" leaves that list before
                // FEATURES is opened.
                app.Send("back");
                string features = app.Send("tap FEATURES");
                // Eight videos fill a single page, so the title has no page count and there is no
                // next arrow.
                Assert.Contains("] label: FEATURES\n", features);
                Assert.DoesNotContain("next_icon.png", features);
            }
        }

        [Fact]
        public void AFreeVideoPlaysInLandscapeUntilTheCloseMarkOrTheBackKey()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                app.Send("tap MATCHES");
                string playing = app.Send("tap Riverside RL v Wigan Warriors highlights");
                Assert.Contains("orientation: Landscape", playing);
                Assert.Contains("video: https://video.club.example/1002/sd.mp4 (unlicensed)", playing);

                // Both ways out of the player are checked: the close mark here, then the back key,
                // which must also return to the list's first page.
                string closed = app.Send("tap close_icon.png");
                Assert.Contains("orientation: Portrait", closed);
                Assert.DoesNotContain("video:", closed);

                app.Send("tap Riverside RL v Wigan Warriors highlights");
                string stopped = app.Send("back");
                Assert.Contains("orientation: Portrait", stopped);
                Assert.DoesNotContain("video:", stopped);
                Assert.Contains("] label: MATCHES 1/3\n", stopped);
            }
        }

        [Fact]
        public void APremiumVideoAsksToSubscribeAndTheFeatureCardOpensItsLink()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                app.Send("tap MATCHES");
                // This video is premium, so the tap shows an alert and no player.
                string sorry = app.Send("tap Riverside RL v Leeds Rhinos highlights");
                Assert.Contains("alert: SORRY: You do not have permission to view this video.", sorry);
                Assert.Contains("[Subscribe] [No thanks]", sorry);
                Assert.DoesNotContain("video:", sorry);

                // Declining only closes the alert; Subscribe, after a second tap on the video,
                // opens the club's streaming page.
                string declined = app.Send("tap No thanks");
                Assert.DoesNotContain("alert:", declined);
                Assert.DoesNotContain("opens URL", declined);
                app.Send("tap Riverside RL v Leeds Rhinos highlights");
                Assert.Contains("opens URL http://www.club.example/streaming/", app.Send("tap Subscribe"));

                // The PLAY VIDEO card opens the SD link of video 1001 as a URL and does not play
                // it in the player.
                Assert.Contains("opens URL https://video.club.example/1001/sd.mp4", app.Send("tap PLAY VIDEO"));
            }
        }
    }
}
