/*
 * Runs the client's Facebook sign-in. Login checks for an existing access token, attaches handlers
 * to the Facebook service's events and starts its login. The OnLogin handler trades the Facebook
 * token for a server token, then registers that token and the current user profile in the shared
 * Unity container. After that, SetupNotification reads those container entries to turn push
 * notifications on or off. CreateNewUser and CreateUserData build a new user record from the
 * Facebook profile and add it through the user profile service.
 */
using VeldeLin.Core.AppServiceContract;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using System;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Service
{
    public class AuthenicationService : IAuthenicationService
    {
        public IFacebookService FacebookLoginService { get; set; }
        public IFormAuthenticationService FormAuthenticationService { get; set; }
        private IUnityContainer Container { get; set; }
        /// <summary>
        /// The form authentication service comes from the Unity container, while the Facebook
        /// service comes from the Xamarin DependencyService, which supplies the platform-specific
        /// implementation.
        /// </summary>
        public AuthenicationService(IUnityContainer container)
        {
            Container = container;
            FormAuthenticationService = Container.Resolve<IFormAuthenticationService>();
            FacebookLoginService = DependencyService.Get<IFacebookService>();
        }

        /// <summary>
        /// Returning true only means an access token existed and a login was started; the outcome
        /// arrives later through OnLogin or LoginFailed. Any exception is swallowed and reported as
        /// false.
        /// </summary>
        public bool Login()
        {
            try
            {
                //If User login with facebook
                if (FacebookLoginService.CheckAccessToken())
                {
                    // Removing the handlers before adding them keeps repeated Login calls from
                    // attaching them twice, which would run the token exchange twice.
                    FacebookLoginService.OnLogin -= FacebookLoginService_OnLogin;
                    FacebookLoginService.LoginFailed -= FacebookLoginService_LoginFailed;
                    FacebookLoginService.OnLogin += FacebookLoginService_OnLogin;
                    FacebookLoginService.LoginFailed += FacebookLoginService_LoginFailed;
                    FacebookLoginService.Login();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private void FacebookLoginService_LoginFailed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A login event without an access token is treated as not logged in and throws.
        /// </summary>
        private void FacebookLoginService_OnLogin(object sender, EventArgs e)
        {
            var result = (e as FacebookEventArgs);
            if (result.AccessToken == null)
            {
                throw new Exception("User not login");
            }

            ProfileData profileData = new ProfileData()
            {
                FirstName = result.FirstName,
                MiddleName = result.MiddleName,
                LastName = result.LastName,
                UserId = result.UserId,
                AppId = result.AppId,
                Token = result.AccessToken,
                AuthType = VeldeLin.Core.AuthType.Facebook
            };

            // The server token is registered as a UserProfileToken, so later resolves of that type
            // get the token from this login.
            var loginResult = FormAuthenticationService.LoginWithToken(profileData.Token, profileData.AuthType);
            Container.RegisterInstance(new Fs.SmartClient.Client.UserProfileToken(loginResult.Token));
            var userProfile = FormAuthenticationService.GetCurrentUserProfile(true);
            Container.RegisterInstance(userProfile);

            // SetupNotification reads the user profile back from the container, so it must run
            // after the registration above.
            SetupNotification();

        }

        /// <summary>
        /// When NotiSetting is on, this subscribes the user and the global channel for the server
        /// code; when it is off, it unsubscribes both. The per-user step is skipped when UserUID
        /// has no value, but the global step always runs.
        /// </summary>
        private void SetupNotification()
        {
            var setting = Container.Resolve<Settings>("Settings");
            var serverCode = Container.Resolve<string>("ServerCode");
            var currentUserProfile = Container.Resolve<VeldeLin.Core.UserProfile>();

            if (setting.NotiSetting)
            {
                if (currentUserProfile.UserUID != null)
                {
                    DependencyService.Get<NorroTo.Core.SmartClient.Services.INotificationSubscriberService>().UserSubscribe(currentUserProfile.UserUID.Value, serverCode);
                }

                DependencyService.Get<NorroTo.Core.SmartClient.Services.INotificationSubscriberService>().UserSubscribeGlobal(serverCode);
            }
            else
            {
                if (currentUserProfile.UserUID != null)
                {
                    DependencyService.Get<NorroTo.Core.SmartClient.Services.INotificationSubscriberService>().UserUnsubscribe(currentUserProfile.UserUID.Value, serverCode);
                }

                DependencyService.Get<NorroTo.Core.SmartClient.Services.INotificationSubscriberService>().UserUnsubscribeGlobal(serverCode);
            }

        }

        /// <summary>
        /// As an async void method, it cannot be awaited, and its exceptions never reach a caller.
        /// The Facebook profile fetch and AddUser both run on background tasks.
        /// </summary>
        private async void CreateNewUser(ProfileData data)
        {
            var facebookAuthenticationService = Container.Resolve<IFacebookAuthenticationService>();
            var userProfileService = Container.Resolve<IUserProfileService>();

            var facebookResultData = await Task.Run(() =>
            {
                return facebookAuthenticationService.GetFaceBookProfile(data.Token);
            });
            var userProfileData = CreateUserData(facebookResultData, data);

            await Task.Run(() =>
            {
                userProfileService.AddUser(userProfileData);
            });
        }

        private UserProfileData CreateUserData(VeldeLin.Core.ApplicationProfileData facebookResultData, ProfileData profileData)
        {
            if (facebookResultData == null)
            {
                throw new Exception("Not FacebookLogin");
            }

            // Gender "male" maps to 0, and any other value, including null, maps to 1. A null
            // BirthDate stays null. UserId comes from the login profile data, not the Facebook
            // result.
            UserProfileData data = new UserProfileData()
            {
                FirstName = facebookResultData.FirstName,
                LastName = facebookResultData.LastName,
                Email = facebookResultData.Email,
                GenderCode = (byte)(facebookResultData.Gender == "male" ? 0 : 1),
                BirthDate = facebookResultData.BirthDate == null ? (DateTimeOffset?)null : facebookResultData.BirthDate.GetValueOrDefault(),
                PhotoByte = facebookResultData.PictureByte,
                UserId = profileData.UserId,
                AuthType = VeldeLin.Core.AuthType.Facebook
            };

            return data;
        }

    }
}
