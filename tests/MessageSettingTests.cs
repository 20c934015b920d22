/*
 * Exercises the message centre, settings page, push notifications, deep links and menu pages of
 * the running app as the returning player, mostly through the driver's screen text. Some tests
 * change the server directly, by sending messages through its State or by acting as the same
 * player from a second client that OtherDevice builds. They then check that the app picks up the
 * change. Two tests call the app's settings and notification-topic services straight from its
 * dependency service after a start. The settings test restores the process culture it changes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Alrato.Core;
using Fs.SmartClient.Client;
using NorroTo.Core.ServiceClient;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Core.SmartClient.Services;
using NorroTo.Lf;
using NorroTo.Lf.ServiceClient;
using Unity;
using VeldeLin.Core;
using Xamarin.Forms;
using Xunit;

namespace NorroTo.Tests
{
    // Messages, settings, push notifications, deep links and the static pages, as player 2000
    // (one unread message from the seed data).
    public class MessageSettingTests
    {
        /// <summary>
        /// Deep link prefix; the page name follows the equals sign.
        /// </summary>
        const string Link = "https://deeplink.example/?page=";

        [Fact]
        public void OpeningAMessageShowsItAndMarksItRead()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                // msgmark.png is the unread marker in the header; opening the message clears it,
                // and the row's envelope turns from unread to read once the popup closes.
                Assert.True(app.WaitFor("msgmark.png"), app.Screen());
                app.Tap("envelopeunread.png");
                Assert.True(app.WaitFor("envelopeunread.png | NorroTo | Harvest Moon Cup results"), app.Screen());
                app.Tap("Harvest Moon Cup results");
                Assert.Contains("# popup MessageDetailPopup", app.Screen());
                Assert.Contains("You came first in the Harvest Moon Cup.", app.Screen());
                Assert.DoesNotContain("msgmark.png", app.Screen());
                app.Tap("CLOSE");
                Assert.Contains("enveloperead.png | NorroTo | Harvest Moon Cup results", app.Screen());
            }
        }

        [Fact]
        public void MessagesComeTwentyAPage()
        {
            using (var session = new AppSession("2000"))
            {
                var state = session.Server.State;
                var player = state.Users.First(u => u.Code == "NT00001");
                // 24 sent plus the one seeded message make 25.
                for (var i = 1; i <= 24; i++)
                    state.Send(player, "News " + i, "Message " + i);
                var app = session.LogIn("# page GameSelectPage");
                app.Tap("envelopeunread.png");
                // The first page holds 20 messages with 10 in view; two scrolls load the remaining
                // 5, and the seeded message is among them.
                Assert.True(app.WaitFor("rows 1-10 of 20"), app.Screen());
                var list = app.Find("list: ");
                app.Scroll(list);
                app.Scroll(list);
                Assert.True(app.WaitFor("rows 21-25 of 25"), app.Screen());
                Assert.Contains("Harvest Moon Cup results", app.Screen());
            }
        }

        [Fact]
        public void DeletingAMessageAsksThenRemovesIt()
        {
            using (var session = new AppSession("2000"))
            {
                var state = session.Server.State;
                state.Send(state.Users.First(u => u.Code == "NT00001"), "Rice festival", "Come to the rice festival.");
                var app = session.LogIn("# page GameSelectPage");
                app.Tap("envelopeunread.png");
                Assert.True(app.WaitFor("Harvest Moon Cup results"), app.Screen());
                // Taps what ShopTests.After returns for the row text and the remove icon; the
                // confirmation popup is then cancelled, so nothing is removed yet.
                app.Tap(ShopTests.After(app, "Rice festival", "remove.png"));
                Assert.Contains("# popup SgAlertPopup", app.Screen());
                app.Tap("CANCEL");
                app.Tap(ShopTests.After(app, "Harvest Moon Cup results", "remove.png"));
                app.Tap("OK");
                // Confirming removes the seeded message, leaving only the sent one.
                Assert.Contains("list: rows 1-1 of 1", app.Screen());
                Assert.Contains("Rice festival", app.Screen());
            }
        }

        [Fact]
        public void SettingsTakeEffectAndStayForTheNextStart()
        {
            // Saved here because choosing th-TH sets the process-wide default culture, which would
            // otherwise carry into later tests.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            try
            {
                using (var session = new AppSession("2000"))
                {
                    var app = session.LogIn("# page GameSelectPage");
                    // Music plays and two topics are subscribed before any change.
                    Assert.NotEmpty(app.Playing);
                    Assert.Equal(2, app.Topics.Count);
                    app.Tap("settings.png");
                    Assert.True(app.WaitFor("# page SettingPage"), app.Screen());
                    // Options are tapped by offset from the first radio button: offset 1 stops the
                    // music, 5 empties the topics, and 6 sets th-TH and returns to game select.
                    var music = app.Find("RadioBtn");
                    app.Tap(music + 1);
                    Assert.Empty(app.Playing);
                    app.Tap(music + 5);
                    Assert.Empty(app.Topics);
                    app.Tap(music + 6);
                    Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
                    Assert.Equal("th-TH", CultureInfo.DefaultThreadCurrentCulture.Name);

                    app.Stop();
                    // Resetting the default cultures makes the next start behave like a new
                    // process, so th-TH must come from the stored settings.
                    CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture; // a new process
                    app = session.Start();
                    Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
                    Assert.Equal("th-TH", CultureInfo.DefaultThreadCurrentCulture.Name);
                    Assert.Empty(app.Playing);
                    Assert.Empty(app.Topics);
                    app.Tap("settings.png");
                    Assert.True(app.WaitFor("# page SettingPage"), app.Screen());
                    // Each radio button yields whether it is selected; offsets 1, 5 and 6 read as
                    // selected, so the changes survived the restart.
                    var options = app.Screen().Split('\n').Where(l => l.Contains("RadioBtn")).Select(l => l.Contains("RadioBtnSelected"));
                    Assert.Equal(new[] { false, true, true, false, false, true, true, false }, options);
                }
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
        }

        [Fact]
        public void APushNotifiesRefreshesTheHeaderAndOpensTheMessages()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                // Both the coin count and the unread marker must be on screen before the other
                // device acts, so later changes can only come from the push refresh.
                Assert.True(app.WaitFor("11,535") && app.WaitFor("msgmark.png"), app.Screen());
                // Meanwhile the player reads the message and bets 10 on another device.
                var other = OtherDevice(session);
                var message = other.Resolve<MessageCenterServiceClient>().GetAllMessages("NT00001", null, null).Single();
                other.Resolve<MessageCenterServiceClient>().OpenMessage(message.Id);
                other.Resolve<PlayServiceClient>().StartGame(10, DifficultyType.Easy);

                // The last argument becomes the badge count, and the notification reads title,
                // colon, text.
                app.Push("Harvest Moon Cup", "Your reward is waiting", "Campaign", 3);
                Assert.Equal(3, app.Badge);
                Assert.Equal(new[] { "Harvest Moon Cup: Your reward is waiting" }, app.Notifications());
                // The push makes the app reload the header: 11,535 less the bet of 10 gives
                // 11,525, and the marker goes because the message was read elsewhere.
                Assert.True(app.WaitFor("11,525"), app.Screen());
                Assert.DoesNotContain("msgmark.png", app.Screen());
                app.OpenNotification(1);
                Assert.True(app.WaitFor("# page MessageCenterPage"), app.Screen());

                // From the background: through Login to the message centre over GameSelect.
                app.Tap("settings.png");
                Assert.True(app.WaitFor("# page SettingPage"), app.Screen());
                // With the app in the background, opening the notification goes through Login, and
                // BACK from the message centre lands on game select.
                app.Sleep();
                app.Push("News", "A new campaign starts today", "News", 1);
                app.OpenNotification(1);
                Assert.True(app.WaitFor("# page MessageCenterPage"), app.Screen());
                app.Tap("BACK");
                Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
            }
        }

        [Fact]
        public void ADeepLinkOpensItsPageOnceSignedInToFacebook()
        {
            using (var session = new AppSession("2000"))
            {
                // A link given at start does not skip login. After login the app shows game
                // select, and a link sent then opens its page.
                var app = session.Start("--data", Link + "MessageCenter");
                Assert.Contains("# page LoginPage", app.Screen());
                app.Tap("Login with Facebook");
                Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
                app.Link(Link + "MessageCenter");
                Assert.True(app.WaitFor("Harvest Moon Cup results"), app.Screen());
                Assert.Contains("# page MessageCenterPage", app.Screen());
            }
        }

        [Fact]
        public void TermsAndWatchAdsOpenFromTheMenu()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                app.Tap("menu.png");
                app.Tap("Terms and conditions");
                Assert.True(app.WaitFor("# page TermsAndConditionsPage"), app.Screen());
                Assert.Contains("Lucky Farm", app.Screen());
                app.Tap("BACK");
                Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
                app.Tap("menu.png");
                app.Tap("Watch ads");
                Assert.True(app.WaitFor("Welcome to WatchAdsPage"), app.Screen());
            }
        }

        // The rules the jobs rest on.

        [Fact]
        public void SettingsFileRoundTrip()
        {
            using (var session = new AppSession())
            {
                session.Start();
                // The settings service comes from the dependency service once the app has started.
                var service = DependencyService.Get<IManageSettingService>();
                var shipped = service.Read();
                // Shipped defaults: en-US, the BGM, SFX and notification settings on, auto login
                // off.
                Assert.Equal("en-US", shipped.LangSettingValue);
                Assert.True(shipped.BGMSetting && shipped.SFXSetting && shipped.NotiSetting && !shipped.IsAutoLogin);

                service.Write(new Settings { LangSettingValue = "th-TH", BGMSetting = false, SFXSetting = true, NotiSetting = false, IsAutoLogin = true });
                var read = service.Read();
                Assert.Equal("th-TH", read.LangSettingValue);
                // LangSetting is a culture built from LangSettingValue, and the values are written
                // as XML to mSetting.xml in the session's Personal folder.
                Assert.Equal("th-TH", read.LangSetting.Name);
                Assert.True(!read.BGMSetting && read.SFXSetting && !read.NotiSetting && read.IsAutoLogin);
                Assert.Contains("<LangSettingValue>th-TH</LangSettingValue>", File.ReadAllText(Path.Combine(session.Home, "mSetting.xml")));
            }
        }

        [Fact]
        public void TopicNames()
        {
            using (var session = new AppSession())
            {
                var app = session.Start();
                var service = DependencyService.Get<INotificationSubscriberService>();
                var user = new Guid("0b6c3d55-2d1e-4c51-9f0e-3f7f2a6f1e01");
                // Topic names are built from the second argument, the user id or news, and a
                // platform suffix, and each unsubscribe removes only its own topic.
                service.UserSubscribe(user, "local");
                service.UserSubscribeGlobal("local");
                Assert.Equal(new[] { "fs_norroto_local_0b6c3d55-2d1e-4c51-9f0e-3f7f2a6f1e01_android", "fs_norroto_local_news_android" }, app.Topics.OrderBy(t => t));
                service.UserUnsubscribe(user, "local");
                Assert.Equal(new[] { "fs_norroto_local_news_android" }, app.Topics);
                service.UserUnsubscribeGlobal("local");
                Assert.Empty(app.Topics);
            }
        }

        [Fact]
        public void TheLinksPageParameterNamesThePage()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                // Other query parameters are ignored, whether before or after page.
                app.Link(Link + "Setting&from=mail");
                Assert.True(app.WaitFor("# page SettingPage"), app.Screen());
                app.Link("https://deeplink.example/?from=mail&page=MessageCenter");
                Assert.True(app.WaitFor("# page MessageCenterPage"), app.Screen());
            }
        }

        // The same player signed in on another device: a client of the same server with its token.
        static IUnityContainer OtherDevice(AppSession session)
        {
            // Registers the base URL and a basic HTTP binding for the service clients to resolve,
            // and logs in with a fixed Facebook token. It then registers the returned profile
            // token so clients resolved afterwards act as that player.
            var container = new UnityContainer();
            container.RegisterInstance("BaseUrl", session.BaseUrl);
            container.RegisterInstance<System.ServiceModel.Channels.Binding>("BaseBinding", new BasicHttpBinding());
            var token = "FB|2000|Somchai|Jaidee|2000%40facebook.example";
            var login = container.Resolve<FormAuthenticationServiceClient>().LoginWithToken(token, AuthType.Facebook, null);
            container.RegisterInstance(new UserProfileToken(login.Token));
            return container;
        }
    }
}
