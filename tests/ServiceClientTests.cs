/*
 * Tests that resolve the app's WCF client classes from a Unity container and call a ServerHost
 * started on a loopback port. The constructor starts the server and registers the named "BaseUrl"
 * and "BaseBinding" instances before any client is resolved. xUnit builds a new instance for each
 * test, so each test gets its own server and container, and Dispose stops that server. The login
 * tests then register a UserProfileToken, so clients resolved after that point are built with it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Alrato.Core;
using Fs.SmartClient.Client;
using NorroTo.Core.ServiceClient;
using NorroTo.Lf.ServiceClient;
using NorroTo.Server;
using Unity;
using VeldeLin.Core;
using Xunit;

namespace NorroTo.Tests
{
    // The app's WCF clients, built from a Unity container as the app builds them, against the
    // server stand-in on a free loopback port.
    public sealed class ServiceClientTests : IDisposable
    {
        private readonly ServerHost server;
        private readonly IUnityContainer container = new UnityContainer();

        public ServiceClientTests()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped once the port is read,
            // so ServerHost can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var baseUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = ServerHost.Start(baseUrl, 1);
            // 64 * 1024 * 1024 = 67,108,864 bytes, which replaces the binding's default
            // 65,536-byte limit on received messages.
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024 };
            container.RegisterInstance("BaseUrl", baseUrl);
            container.RegisterInstance<Binding>("BaseBinding", binding);
        }

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Escaping each field keeps a "|" inside a value from splitting it. For example, ("2000",
        /// "Malee", "Rakdee") gives "FB|2000|Malee|Rakdee|2000%40facebook.example".
        /// </summary>
        private static string FacebookToken(string userId, string first, string last) =>
            "FB|" + string.Join("|", new[] { userId, first, last, userId + "@facebook.example" }.Select(Uri.EscapeDataString));

        [Fact]
        public void ConfigurationReadReturnsTheSeededItems()
        {
            var items = container.Resolve<SgConfigurationServiceClient>().GetAllConfiguration();
            var codes = items.Select(i => i.ConfigurationItemCode).ToList();
            foreach (var code in new[] { "BetMultiplier", "MinimumBet", "MaximumBet", "OuId", "ServerCode", "DepositWarningMsg" })
                Assert.Contains(code, codes);
            // Single fails unless exactly one OuId item exists, and Guid.Parse throws if its value
            // is not a GUID.
            Guid.Parse(items.Single(i => i.ConfigurationItemCode == "OuId").ConfigurationItemValue);
        }

        [Fact]
        public void CallWithoutTokenIsAnsweredNotLoggedIn()
        {
            // Nothing in this test registers a UserProfileToken, so the call must fault with
            // UserNotLoginException.
            Assert.Throws<FaultException<UserNotLoginException>>(() => container.Resolve<UserProfileServiceClient>().GetTotalCoins());
        }

        [Fact]
        public void AfterLoginCallsCarryTheToken()
        {
            var auth = container.Resolve<FormAuthenticationServiceClient>();
            var result = auth.LoginWithToken(FacebookToken("2000", "Malee", "Rakdee"), AuthType.Facebook, null);
            Assert.Equal(LoginResultCode.Success, result.LoginResultCode);

            // The token is registered only after a successful login, so only clients resolved from
            // here on are built with it.
            container.RegisterInstance(new UserProfileToken(result.Token));
            Assert.Equal("NT00001", auth.GetCurrentUserProfile(true).UserCode);
            Assert.True(container.Resolve<UserProfileServiceClient>().GetTotalCoins() > 0);
            Assert.NotEmpty(container.Resolve<CampaignServiceClient>().GetAllCurrentCampaign(false));
        }

        [Fact]
        public void UnknownPlayerRegistersThenLogsIn()
        {
            var auth = container.Resolve<FormAuthenticationServiceClient>();
            var token = FacebookToken("4242", "Anong", "Kaewdee");
            // User 4242 has no profile yet, so the first login must not succeed.
            Assert.NotEqual(LoginResultCode.Success, auth.LoginWithToken(token, AuthType.Facebook, null).LoginResultCode);

            var profile = container.Resolve<FacebookAuthenticationServiceClient>().GetFaceBookProfile(token);
            Assert.Equal("Anong", profile.FirstName);
            // AddUser is called before any token is registered.
            container.Resolve<UserProfileServiceClient>().AddUser(new NorroTo.Core.AppServiceContract.UserProfileData
            {
                UserId = "4242", FirstName = profile.FirstName, LastName = profile.LastName, Email = profile.Email, AuthType = AuthType.Facebook,
            });
            var result = auth.LoginWithToken(token, AuthType.Facebook, null);
            Assert.Equal(LoginResultCode.Success, result.LoginResultCode);
            container.RegisterInstance(new UserProfileToken(result.Token));
            // The newly added player is expected to start with 1000 coins.
            Assert.Equal(1000m, container.Resolve<UserProfileServiceClient>().GetTotalCoins());
        }
    }
}
