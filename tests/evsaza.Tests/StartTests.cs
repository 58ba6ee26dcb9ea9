using Xunit;

namespace evsaza.Tests
{
    [Collection("app")]
    public class StartTests
    {
        readonly ClubApiServer _api;

        public StartTests(ClubApiServer api)
        {
            _api = api;
        }

        [Fact]
        public void StartShowsTheLandingScreen()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                Assert.Contains("button: SUBSCRIBE +", app.Screen);
                Assert.Contains("button: LOGIN +", app.Screen);
                Assert.Equal(0, app.Exit());
            }
        }
    }
}
