/*
 * Starts the app in fresh LauncherProcess instances and checks the landing screen, an offline
 * start, the subscribe and lost-password links, the login form, and signing in with and without
 * remember me. Every process runs against the shared ClubApiServer. The remember-me test also
 * passes a temporary storage folder, so successive processes read the same saved state.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace evsaza.Tests
{
    /// <summary>
    /// Start, landing, login screen, log in, remember me.
    /// </summary>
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
                Assert.Contains("Terms & Conditions and Privacy Policy", app.Screen);
                // Closing from the landing screen must report exit code 0.
                Assert.Equal(0, app.Exit());
            }
        }

        [Fact]
        public void StartWithoutANetworkShowsNoConnectionAndDoesNotCrash()
        {
            using (var app = new LauncherProcess(_api.Url, offline: true))
            {
                Assert.Contains("NO CONNECTION", app.Screen);
                // With no network the landing buttons are not shown at all.
                Assert.DoesNotContain("LOGIN +", app.Screen);
                Assert.Equal(0, app.Exit());
            }
        }

        [Fact]
        public void SubscribeAndForgotPasswordOpenTheirPages()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                // Send returns the URL the app opens, and the test then taps LOGIN + on the
                // landing screen.
                Assert.Contains("opens URL http://www.club.example/streaming/", app.Send("tap SUBSCRIBE +"));
                app.Send("tap LOGIN +");
                Assert.Contains("opens URL http://www.club.example/my-account/lost-password/", app.Send("tap Forgot your password?"));
            }
        }

        [Fact]
        public void LoginScreenShowsItsFieldsAndTheBackArrowReturnsToLanding()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                string login = app.Send("tap LOGIN +");
                Assert.Matches(@"label: LOGIN\n", login);
                // Each (.*\n)* permits any lines between fields, so only the order Email,
                // Password, Remember me, LOGIN +, OR, SUBSCRIBE + is fixed; both entries must
                // start empty.
                Assert.Matches(@"entry: Email Address = \n(.*\n)*.*entry: Password = \n(.*\n)*.*label: Remember me\n(.*\n)*.*button: LOGIN \+\n.*label: OR\n.*button: SUBSCRIBE \+", login);

                string landing = app.Send("tap back_icon.png");
                Assert.DoesNotContain("entry:", landing);
                Assert.Contains("button: LOGIN +", landing);
            }
        }

        [Fact]
        public void LogInGoesHomeOnlyWithTheRightEmailAndPassword()
        {
            using (var app = new LauncherProcess(_api.Url))
            {
                app.Send("tap LOGIN +");
                // The first tap opens the form; tapping LOGIN + again with empty fields stays on
                // it.
                Assert.Contains("entry: Email Address", app.Send("tap LOGIN +"));
                // This mixed-case address later signs in with the right password, so the case of
                // the email does not block login.
                app.Send("type Email Address = Fan@Club.example");
                app.Send("type Password = not-the-password");
                Assert.Contains("entry: Email Address", app.Send("tap LOGIN +"));
                app.Send("type Password = riverside-1895");

                string home = app.Send("tap LOGIN +");
                Assert.DoesNotContain("entry:", home);
                Assert.Contains("label: LATEST RESULT", home);
            }
        }

        [Fact]
        public void RememberMeSignsInOnTheNextStartUntilLogout()
        {
            string storage = Directory.CreateTempSubdirectory("evsaza-").FullName;
            try
            {
                using (var app = new LauncherProcess(_api.Url, storage))
                {
                    app.Send("tap LOGIN +");
                    app.Send("type Email Address = fan@club.example");
                    app.Send("type Password = riverside-1895");
                    // The check box is the tap area just before its label.
                    app.Send("tap " + Regex.Match(app.Screen, @"\[(\d+)\] tap area\n\s*label: Remember me").Groups[1].Value);
                    app.Send("tap LOGIN +");
                    Assert.Equal(0, app.Exit());
                }
                // The saved property store must not hold the password in plain text.
                Assert.DoesNotContain("riverside-1895", File.ReadAllText(Path.Combine(storage, "evsaza.Droid", "PropertyStore.forms")));
                // Even with a remembered sign-in, an offline start shows NO CONNECTION.
                using (var app = new LauncherProcess(_api.Url, storage, offline: true))
                {
                    Assert.Contains("NO CONNECTION", app.Screen);
                }
                using (var app = new LauncherProcess(_api.Url, storage))
                {
                    // Online with the same storage, the app opens straight on home.
                    Assert.Contains("label: LATEST RESULT", app.Screen);
                    app.Send("tap burger_icon.png");
                    Assert.Contains("button: LOGIN +", app.Send("tap LOGOUT"));
                    Assert.Equal(0, app.Exit());
                }
                using (var app = new LauncherProcess(_api.Url, storage))
                {
                    // After LOGOUT the remembered sign-in is gone.
                    Assert.Contains("button: LOGIN +", app.Screen);
                }
            }
            finally
            {
                // Deleting recursively in finally removes the temporary store even when an
                // assertion fails.
                Directory.Delete(storage, true);
            }
        }
    }
}
