using System;

namespace VeldeLin.Core
{
    /// <summary>
    /// The logged-in user as the authentication service sees it.
    /// </summary>
    public class UserProfile
    {
        public Guid? UserUID { get; set; }
        public string UserCode { get; set; }
    }

    /// <summary>
    /// Local is 0, the default that IFormAuthenticationService names.
    /// </summary>
    public enum AuthType
    {
        Local,
        Facebook
    }

    public enum LoginResultCode
    {
        Success,
        Failed
    }

    public class LoginResult
    {
        public string Token { get; set; }
        public LoginResultCode LoginResultCode { get; set; }
    }

    /// <summary>
    /// A profile read from an outside sign-in (Facebook).
    /// </summary>
    public class ApplicationProfileData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public DateTime? BirthDate { get; set; }
        public byte[] PictureByte { get; set; }
    }

    public class FileInfoCriteria
    {
    }
}
