// Stand-in for the device's certificate store: the one certificate it trusts is the one in the
// file the setting NORROTO_MAIL_CERT names (the mail stand-in's); a TLS server showing any other
// certificate is refused, as on a device whose store does not hold it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Android.App
{
    internal static class CertificateStore
    {
        internal static void Install() => ServicePointManager.ServerCertificateValidationCallback = Trusts;

        static bool Trusts(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) =>
            certificate != null && Environment.GetEnvironmentVariable("NORROTO_MAIL_CERT") is string file && File.Exists(file)
            && certificate.GetRawCertData().SequenceEqual(File.ReadAllBytes(file));
    }
}
