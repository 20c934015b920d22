/*
 * Reports through one static method whether this app's package is absent from the foreground: the
 * result is false when the package is found and true otherwise. On API levels above 20 it scans
 * the running processes of foreground importance and their package lists. On older levels it
 * compares the top activity of the most recent task.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace NorroTo.App.Droid.Service
{
    public class CheckForegroundService
    {
        public static bool CheckIfForeground()
        {
            var foreground = true;
            var activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);

            if ((int)Android.OS.Build.VERSION.SdkInt > 20)
            {
                var foregroundProcess = (activityManager.RunningAppProcesses.ToList()).Where(process => process.Importance == Importance.Foreground);
                foreach (var process in foregroundProcess)
                {
                    foreach (var activeProcess in process.PkgList)
                    {
                        if (activeProcess.Equals(Application.Context.PackageName))
                        {
                            // The loops do not break, so later matches only set the same value
                            // again.
                            foreground = false;
                        }
                    }
                }
            }
            else
            {
                foreground = activityManager.GetRunningTasks(1).ElementAt(0).TopActivity.PackageName.Equals(Application.Context.PackageName) ? false : true;
            }

            return foreground;
        }
    }
}
