/*
 * Logs in and checks the home screen with and without a latest fixture, and how missing SD links
 * and a missing featured video are handled. Tests that need other data start their own server from
 * an edited copy of the data, and the launcher is disposed before that server.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// The home screen.
    /// </summary>
    [Collection("app")]
    public class HomeTests
    {
        readonly ClubApiServer _api;

        public HomeTests(ClubApiServer api)
        {
            _api = api;
        }

        [Fact]
        public void HomeShowsTheLatestFixtureOverItsImage()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                string home = app.LogIn();
                // Each ".*label:" allows indentation and a tap number, and (.*\n)* allows any
                // lines after the image, so the labels must follow the image in this order.
                Assert.Matches(@"image: https://img.club.example/fixtures/latest.jpg\n(.*\n)*.*label: RIVERSIDE RL\n.*label: 24\n.*label: V\n.*label: 18\n.*label: CATALAN DRAGONS\n.*label: 06-12-2026\n.*label: Riverside Stadium \(Att: 7405\)", home);
                Assert.DoesNotContain("PLAY VIDEO", home);
                Assert.DoesNotContain("opens URL", app.Send("tap LATEST RESULT"));
            }
        }

        [Fact]
        public void WithoutALatestFixtureHomeShowsTheFeaturedVideoAndATapPlaysIt()
        {
            using (var api = new ClubApiServer(data => data.Remove("latest_fixture")))
            using (var app = new LauncherProcess(api.Url))
            {
                string home = app.LogIn();
                Assert.Contains("label: FEATURE - Inside the academy\n", home);
                Assert.Contains("label: 4m 0s\n", home);

                string playing = app.Send("tap PLAY VIDEO");
                Assert.Contains("orientation: Landscape", playing);
                // The stubbed player refuses every licence key, so Play leaves its state as
                // "unlicensed"; only the source is really checked.
                Assert.Contains("video: https://video.club.example/1018/sd.mp4 (unlicensed)", playing);
            }
        }

        [Fact]
        public void VideosWithoutSdLinksPlayTheirHostLinkAndNoFeaturedVideoKeepsHomeOpen()
        {
            // The featured video (1018) and a free match (1002) come with empty SD link lists.
            using (var api = new ClubApiServer(data =>
            {
                foreach (var video in data["videos"].AsArray().Where(v => (int)v["id"] == 1018 || (int)v["id"] == 1002))
                {
                    video["links"]["sd"] = new JsonArray();
                }
            }))
            using (var app = new LauncherProcess(api.Url))
            {
                Assert.Contains("label: LATEST RESULT", app.LogIn());
                app.Send("tap MATCHES");
                // With its SD list empty, video 1002 plays its host link instead of an sd.mp4
                // file.
                Assert.Contains("video: https://video.club.example/1002 (unlicensed)", app.Send("tap Riverside RL v Wigan Warriors highlights"));
            }
            // Each kept node is cloned, because a System.Text.Json node that already has a parent
            // cannot be added to a new array.
            using (var api = new ClubApiServer(data => data["videos"] = new JsonArray(data["videos"].AsArray().Where(v => (string)v["categories"][0]["name"] != "Features").Select(v => v.DeepClone()).ToArray())))
            using (var app = new LauncherProcess(api.Url))
            {
                Assert.Contains("button: SUBSCRIBE +", app.Screen);
                // With no Features video, the app stays on its first screen and still ends with
                // code 0 when its input closes.
                Assert.Equal(0, app.Exit());
            }
        }
    }
}
