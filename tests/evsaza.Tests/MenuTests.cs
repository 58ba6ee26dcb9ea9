/*
 * Drives the app through its drop-down menu, the competitions list and the back key, checking the
 * screen text each command returns. Each test logs in from its own LauncherProcess against the
 * shared ClubApiServer and disposes the process at the end.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// The drop-down menu, competitions and the back key.
    /// </summary>
    [Collection("app")]
    public class MenuTests
    {
        readonly ClubApiServer _api;

        public MenuTests(ClubApiServer api)
        {
            _api = api;
        }

        [Fact]
        public void TheDropDownOpensOverThePageAndNavigates()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                string menu = app.Send("tap burger_icon.png");
                Assert.Contains("label: LATEST RESULT", menu);
                // Because . never matches a newline, each .*\n.* allows exactly one line between
                // two labels, so the menu items must appear in this order with one line between
                // each.
                Assert.Matches(@"label: HOME\n.*\n.*label: MOST RECENT\n.*\n.*label: MATCHES\n.*\n.*label: INTERVIEWS\n.*\n.*label: FEATURES\n.*\n.*label: CLASSIC\n.*\n.*label: COMPETITIONS\n.*\n.*label: LOGOUT\n", menu);

                string matches = app.Send("tap MATCHES");
                // The leading bracket and the trailing newline match the footer label ending its
                // own line, not the MATCHES menu item; 1/3 is the first of three pages.
                Assert.Contains("] label: MATCHES 1/3\n", matches);
                // Choosing an item closes the menu, so HOME and LOGOUT below each need it reopened
                // first.
                Assert.DoesNotContain("label: LOGOUT", matches);

                app.Send("tap burger_icon.png");
                Assert.Contains("label: LATEST RESULT", app.Send("tap HOME"));
                app.Send("tap burger_icon.png");
                Assert.Contains("button: LOGIN +", app.Send("tap LOGOUT"));
            }
        }

        [Fact]
        public void CompetitionsListTheirVideosOnceAndOpenTheirDetail()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                app.Send("tap MATCHES");
                app.Send("tap burger_icon.png");
                string list = app.Send("tap COMPETITIONS");
                // The (.*\n)* gaps allow any lines between entries, but the dates must still come
                // newest first.
                Assert.Matches(@"label: 04-12-2026\n.*label: Challenge Cup round 3\n(.*\n)*.*label: 24-11-2026\n.*label: Nines tournament\n(.*\n)*.*label: 14-11-2026\n.*label: Youth cup final\n", list);

                string detail = app.Send("tap Nines tournament");
                Assert.Contains("button: VIEW MORE COMPETITIONS +", detail);
                // Other competitions show on the detail page only after VIEW MORE COMPETITIONS +
                // is tapped.
                Assert.DoesNotContain("Youth cup final", detail);
                Assert.Contains("label: Youth cup final", app.Send("tap VIEW MORE COMPETITIONS +"));

                app.Send("tap burger_icon.png");
                app.Send("tap HOME");
                app.Send("tap burger_icon.png");
                // Opening competitions a second time must show each entry once.
                Assert.Single(Regex.Matches(app.Send("tap COMPETITIONS"), "label: Youth cup final"));

                // The footer's MATCHES counts its pages again after the competitions.
                Assert.Contains("] label: MATCHES 1/3\n", app.Send("tap MATCHES"));
            }
        }

        [Fact]
        public void TheBackKeyGoesFromListToHomeToLandingAndQuits()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.LogIn();
                app.Send("tap MATCHES");
                // Back steps one screen at a time: from the list to home, then to landing, from
                // login to landing, and on landing it quits.
                Assert.Contains("label: LATEST RESULT", app.Send("back"));
                Assert.Contains("button: LOGIN +", app.Send("back"));
                app.Send("tap LOGIN +");
                Assert.Contains("button: SUBSCRIBE +", app.Send("back"));
                Assert.True(app.QuitsOn("back"));
            }
        }
    }
}
