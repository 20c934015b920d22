/*
 * Checks that an error a view model raises is mailed out. A separate mail server process listens
 * on the session's mail port, a server call is made to fail, and the test reads the lines that
 * process printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NorroTo.Tests
{
    // Error reports: what the view models mail reaches the mail stand-in.
    public class ErrorReportTests
    {
        [Fact]
        public void AnErrorTheAppMailsArrivesAtTheMailStandIn()
        {
            using (var session = new AppSession("2000"))
            {
                var tests = Path.GetDirectoryName(new Uri(typeof(ErrorReportTests).Assembly.CodeBase).LocalPath);
                // The mail server build is found relative to the test assembly, in a folder named
                // like the one above the test assembly's own folder.
                var mail = Path.GetFullPath(Path.Combine(tests, "../../../../stubs/Mail/bin", Path.GetFileName(Path.GetDirectoryName(tests)), "net10.0"));
                var certificate = session.Home + ".cer";
                var start = new ProcessStartInfo("dotnet", $"\"{mail}/NorroTo.Mail.dll\" {session.Smtp} \"{certificate}\"") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["OPENSSL_CONF"] = mail + "/openssl.cnf";
                Environment.SetEnvironmentVariable("NORROTO_MAIL_CERT", certificate);
                using (var server = Process.Start(start))
                {
                    Assert.StartsWith("mail stand-in listening", server.StandardOutput.ReadLine());
                    var app = session.LogIn("# page GameSelectPage");
                    app.Tap("envelopeunread.png");
                    Assert.True(app.WaitFor("Harvest Moon Cup results"), app.Screen());
                    // Clearing the server's messages under the lock on its state makes opening the
                    // listed message fail with a data validation fault, which the app mails.
                    lock (session.Server.State) session.Server.State.Messages.Clear();
                    app.Tap("Harvest Moon Cup results");
                    // Killing the process closes its output, so ReadToEnd returns all it printed.
                    server.Kill();
                    var received = server.StandardOutput.ReadToEnd().Split('\n');
                    Assert.Equal("mail from error-reporter@mail.example to support@mail.example: NorroTo Error Message", received[0]);
                    Assert.Contains("FaultException`1[Alrato.Core.DataValidationException]: The message does not exist.", received[1]);
                }
                File.Delete(certificate);
            }
        }
    }
}
