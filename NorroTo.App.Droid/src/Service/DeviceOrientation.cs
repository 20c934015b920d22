/*
 * Reports landscape or portrait to Xamarin.Forms callers, based on the current rotation of the
 * default display.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using NorroTo.Core.SmartClient.Xf.Services;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.DeviceOrientation))]

namespace NorroTo.App.Droid.Service
{
	public class DeviceOrientation : IDeviceOrientation
	{
		public DeviceOrientations GetOrientation()
		{
			var windowManager = Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
			var rotation = windowManager.DefaultDisplay.Rotation;
			// Rotation is measured from the display's natural orientation. Rotation90 and
			// Rotation270 count as landscape, while Rotation0 and Rotation180 count as portrait.
			var isLandscape = rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270;

            return isLandscape ? DeviceOrientations.Landscape : DeviceOrientations.Portrait;
		}
	}
}
