using Android.App;
using Android.Content;
using NorroTo.Core.SmartClient.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.ClipboardService))]

namespace NorroTo.App.Droid.Service
{
    /// <summary>
    /// Puts a text on Android's clipboard as a plain-text clip.
    /// </summary>
    public class ClipboardService : IClipboardService
    {
        public void SetText(string text)
        {
            var clipboard = (ClipboardManager)Application.Context.GetSystemService(Context.ClipboardService);
            clipboard.PrimaryClip = ClipData.NewPlainText(text, text);
        }
    }
}
