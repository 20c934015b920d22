namespace Fs.SmartClient.Client
{
    /// <summary>
    /// The session token of the logged-in user, registered in the container at login.
    /// </summary>
    public class UserProfileToken
    {
        public UserProfileToken(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }
}
