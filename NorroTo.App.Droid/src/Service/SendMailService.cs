using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.SendMailService))]

namespace NorroTo.App.Droid.Service
{
    /// <summary>
    /// Mails an error report the way MainActivity mails a crash.
    /// </summary>
    public class SendMailService : ISendMailService
    {
        public void Send(string text)
        {
            (MainActivity.Activity as MainActivity)?.SendErrorMail(text);
        }
    }
}
