using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AndroidLauncher;
using NorroTo.Server;

namespace NorroTo.Tests
{
    // The server stand-in on a free loopback port and the app started through the launcher's
    // driver, as a user starts it, with its own Personal folder.
    public sealed class AppSession : IDisposable
    {
        public readonly string BaseUrl;
        public readonly string Home = Path.Combine(Path.GetTempPath(), "norroto-test-" + Guid.NewGuid().ToString("N"));
        public readonly ServerHost Server;
        // The mail server error reports go to: a free loopback port, where no one listens unless a
        // test starts the mail stand-in there.
        public readonly string Smtp = "127.0.0.1:" + FreePort();
        public Driver App { get; private set; }

        public AppSession(string facebookUserId = "1000", string facebookLogin = "success")
        {
            BaseUrl = "http://127.0.0.1:" + FreePort();
            Server = ServerHost.Start(BaseUrl, 1);
            Environment.SetEnvironmentVariable("NORROTO_BASE_URL", BaseUrl);
            Environment.SetEnvironmentVariable("NORROTO_SMTP", Smtp);
            Environment.SetEnvironmentVariable("FB_USER_ID", facebookUserId);
            Environment.SetEnvironmentVariable("FB_LOGIN", facebookLogin);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Starts (or starts again) the app with the same Personal folder.
        public Driver Start(params string[] args)
        {
            var all = new string[args.Length + 2];
            all[0] = "--home";
            all[1] = Home;
            args.CopyTo(all, 2);
            return App = Driver.Start(all);
        }

        // Logs in from the Login page and waits for the page that follows.
        public Driver LogIn(string page)
        {
            var app = Start();
            app.Tap("Login with Facebook");
            if (!app.WaitFor(page)) throw new InvalidOperationException("No " + page + " after login:\n" + app.Screen());
            return app;
        }

        public void Dispose()
        {
            App?.Stop();
            Server.Dispose();
        }
    }
}
