/*
 * Carries one Facebook login result (user id, access token and its expiry, name parts, app id),
 * which the OnLogin handler copies into profile data.
 */
using System;

namespace NorroTo.Core.SmartClient.Service
{
    public class FacebookEventArgs : EventArgs
    {
        public string UserId { get; set; }
        public string AccessToken { get; set; }
        public DateTime TokenExpiration { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string AppId { get; set; }
    }
}
