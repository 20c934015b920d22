/*
 * Forwards the create, reset and stop requests for the PIN timer to MainActivity's static events
 * and passes itself as the sender. Each call uses a null-conditional invoke, so it does nothing
 * while no handler is attached to that event.
 */
using System;
using NorroTo.Core.SmartClient.Service;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.SecurityPinService))]

namespace NorroTo.App.Droid.Service
{
    /// <summary>
    /// Drives MainActivity's PIN timer: the popup shows after 20 s without input.
    /// </summary>
    public class SecurityPinService : ISecurityPinService
    {
        public void CreateTimer()
        {
            MainActivity.OnStartTime?.Invoke(this, EventArgs.Empty);
        }

        public void ResetTimer()
        {
            MainActivity.OnResetTime?.Invoke(this, EventArgs.Empty);
        }

        public void StopTimer()
        {
            MainActivity.OnStopTime?.Invoke(this, EventArgs.Empty);
        }
    }
}
