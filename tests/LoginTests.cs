/*
 * Checks start and Facebook login against the session's server. The user id picks a first-time
 * user (1000) or a returning one (2000). The login result makes the Facebook step succeed, fail or
 * cancel.
 */
using System;
using Xunit;

namespace NorroTo.Tests
{
    // Start and login, from MainActivity, against the server stand-in.
    public class LoginTests
    {
        [Fact]
        public void StartShowsLogin()
        {
            using (var session = new AppSession())
            {
                var app = session.Start();
                Assert.Contains("# page LoginPage", app.Screen());
                Assert.Contains("Login with Facebook", app.Screen());
            }
        }

        [Fact]
        public void FirstLoginAddsTheUserAndShowsSecuritySelect()
        {
            using (var session = new AppSession("1000"))
            {
                // A new user lands on security select with 1,000 shown.
                var app = session.LogIn("# page SecuritySelectPage");
                Assert.Contains("Set a PIN now", app.Screen());
                Assert.Contains("1,000", app.Screen());
            }
        }

        [Fact]
        public void ReturningLoginShowsGameSelectWithTheCoins()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                Assert.True(app.WaitFor("11,535"), app.Screen());
            }
        }

        [Fact]
        public void NextStartLogsInWithoutATap()
        {
            using (var session = new AppSession("2000"))
            {
                // The second start reuses the same Personal folder, so the stored login takes the
                // app past the Login page with no tap.
                session.LogIn("# page GameSelectPage").Stop();
                var app = session.Start();
                Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
            }
        }

        [Fact]
        public void LoginWithTheServerDownShowsTheErrorAndStaysOnLogin()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.Start();
                // Stopping the server after the app is up makes the login call itself fail. The
                // app must show the error popup, stay on Login and leave the driver's error list
                // empty.
                session.Server.Dispose();
                app.Tap("Login with Facebook");
                Assert.True(app.WaitFor("Facebook Login Error"), app.Screen());
                Assert.Contains("# page LoginPage", app.Screen());
                Assert.Empty(app.Errors);
            }
        }

        [Theory]
        [InlineData("fail", true)]
        [InlineData("cancel", false)]
        public void FailedFacebookLoginShowsTheErrorAndStaysOnLogin(string result, bool error)
        {
            using (var session = new AppSession("2000", result))
            {
                var app = session.Start();
                app.Tap("Login with Facebook");
                // A cancel must show no error, so a short wait is enough to show the popup stays
                // away; a failure gets the longer wait.
                Assert.Equal(error, app.WaitFor("Facebook Login Error", error ? 15 : 2));
                Assert.Contains("# page LoginPage", app.Screen());
            }
        }
    }
}
