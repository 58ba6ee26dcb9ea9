using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// Job 6: the home screen.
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
                Assert.Matches(@"image: https://img.club.example/fixtures/latest.jpg\n(.*\n)*.*label: RIVERSIDE RL\n.*label: 24\n.*label: V\n.*label: 18\n.*label: CATALAN DRAGONS\n.*label: 06-12-2026\n.*label: Riverside Stadium \(Att: 7405\)", home);
                Assert.DoesNotContain("PLAY VIDEO", home);
                Assert.DoesNotContain("opens URL", app.Send("tap LATEST RESULT"));
            }
        }

        [Fact]
        public void WithoutALatestFixtureHomeShowsTheFeaturedVideoAndATapPlaysIt()
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(Built.Root, "stubs/ClubApi/data.json"))).AsObject();
            data.Remove("latest_fixture");
            string dataFile = Path.GetTempFileName();
            File.WriteAllText(dataFile, data.ToJsonString());
            try
            {
                using (var api = new ClubApiServer(dataFile))
                using (var app = new LauncherProcess(api.Url))
                {
                    string home = app.LogIn();
                    Assert.Contains("label: FEATURE - Inside the academy\n", home);
                    Assert.Contains("label: 4m 0s\n", home);

                    string playing = app.Send("tap PLAY VIDEO");
                    Assert.Contains("orientation: Landscape", playing);
                    Assert.Contains("video: https://video.club.example/1018/sd.mp4 (unlicensed)", playing);
                }
            }
            finally
            {
                File.Delete(dataFile);
            }
        }
    }
}
