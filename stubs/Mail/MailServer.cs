// Stand-in for the mail server the app's error reports go to (NorroTo.App.Droid MainActivity.SendErrorMail): an
// SMTP server on 127.0.0.1 that takes STARTTLS with a certificate it makes at start, signs in the
// one account it holds (the error reporter's, as SendErrorMail gives it) and prints each mail it
// receives: from, to, subject and the first line of the body.
// dotnet NorroTo.Mail.dll 127.0.0.1:PORT CERTFILE, with OPENSSL_CONF naming openssl.cnf beside it;
// the certificate's public part is written to CERTFILE, for the device to trust.
using System;
using System.Buffers;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Mail;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace NorroTo.Mail
{
    public static class MailServer
    {
        const string User = "error-reporter", Password = "<SMTP_PASSWORD>";

        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 2 || !IPEndPoint.TryParse(args[0], out var endpoint))
            {
                Console.Error.WriteLine("usage: dotnet NorroTo.Mail.dll 127.0.0.1:PORT CERTFILE");
                return 2;
            }
            var certificate = MakeCertificate(endpoint.Address);
            File.WriteAllBytes(args[1], certificate.Export(X509ContentType.Cert));
            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(e => e.Endpoint(endpoint).Certificate(certificate).AuthenticationRequired(true)
                    .SupportedSslProtocols(SslProtocols.Tls | SslProtocols.Tls12))
                .Build();
            var services = new ServiceProvider();
            services.Add(new Account());
            services.Add(new Inbox());
            var server = new SmtpServer.SmtpServer(options, services);
            var running = server.StartAsync(CancellationToken.None);
            Console.WriteLine("mail stand-in listening at " + endpoint + " (stop it with Ctrl+C)");
            await running;
            return 0;
        }

        static X509Certificate2 MakeCertificate(IPAddress address)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + address, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(address);
            request.CertificateExtensions.Add(names.Build());
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        }

        sealed class Account : IUserAuthenticator
        {
            public Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken) =>
                Task.FromResult(user == User && password == Password);
        }

        sealed class Inbox : MessageStore
        {
            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                var text = Encoding.UTF8.GetString(buffer.ToArray()).Replace("\r\n", "\n");
                var split = text.IndexOf("\n\n");
                var headers = Regex.Replace(split < 0 ? text : text.Substring(0, split), "\n[ \t]+", " ").Split('\n')
                    .Select(h => h.Split(':', 2)).Where(h => h.Length == 2).ToLookup(h => h[0].Trim().ToLowerInvariant(), h => h[1].Trim());
                var body = split < 0 ? "" : text.Substring(split + 2);
                if (headers["content-transfer-encoding"].FirstOrDefault()?.ToLowerInvariant() == "base64")
                    body = Encoding.UTF8.GetString(Convert.FromBase64String(body));
                Console.WriteLine("mail from " + Address(transaction.From) + " to " + string.Join(", ", transaction.To.Select(Address))
                    + ": " + headers["subject"].FirstOrDefault() + "\n  " + body.Split('\n')[0].TrimEnd('\r'));
                return Task.FromResult(SmtpResponse.Ok);
            }

            static string Address(IMailbox mailbox) => mailbox.User + "@" + mailbox.Host;
        }
    }
}
