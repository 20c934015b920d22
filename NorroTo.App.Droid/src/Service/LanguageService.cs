/*
 * Reads the current thread's culture and applies a given culture for formatting and UI resource
 * lookup.
 */
using System.Globalization;
using System.Threading;
using NorroTo.Core.SmartClient.Service;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.LanguageService))]

namespace NorroTo.App.Droid.Service
{
    public class LanguageService : ILanguageService
    {
        public CultureInfo GetCulture()
		{
            return Thread.CurrentThread.CurrentCulture;
		}

        public void SetCulture(CultureInfo ci)
		{
            // DefaultThreadCurrentCulture also applies to threads created later. The
            // Thread.CurrentThread assignments change only the calling thread.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
	}
}
