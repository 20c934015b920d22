/*
 * Animates between two colors and returns a task that completes when the animation ends or is
 * aborted. The caller applies each interpolated color through the callback.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorroTo.Lf.SmartClient.Xf.Libs
{
    public static class ViewExtensions
    {
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            // Each RGBA channel is interpolated linearly by progress t; for example red going from
            // 0.2 to 1.0 gives 0.6 at t = 0.5.
            Func<double, Color> transform = (t) =>
                Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R),
                                fromColor.G + t * (toColor.G - fromColor.G),
                                fromColor.B + t * (toColor.B - fromColor.B),
                                fromColor.A + t * (toColor.A - fromColor.A));
            return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
        }

        public static void CancelAnimation(this VisualElement self)
        {
            // Only animations started under the name "ColorTo" are aborted, which is the name
            // ColorTo registers.
            self.AbortAnimation("ColorTo");
        }

        static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
        {
            // A null easing falls back to linear progress.
            easing = easing ?? Easing.Linear;
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // Frames run every 16 ms. The finished callback passes the cancelled flag as the task
            // result, so awaiting callers see true after CancelAnimation and false after a normal
            // finish.
            element.Animate<Color>(name, transform, callback, 16, length, easing, (v, c) => taskCompletionSource.SetResult(c));
            return taskCompletionSource.Task;
        }
    }
}
