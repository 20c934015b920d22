/*
 * Ends the app by killing its own process, and is registered as the Xamarin.Forms dependency
 * behind ICloseApplication.
 */
using Android.App;
using Android.OS;
using NorroTo.Core.SmartClient.Service;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.CloseApplication))]

namespace NorroTo.App.Droid.Service
{
    public class CloseApplication : ICloseApplication
    {
        public void Close()
        {
            Process.KillProcess(Process.MyPid());
        }
    }
}
