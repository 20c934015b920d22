/*
 * Bridges Facebook login to the shared IFacebookService events. Login reports an existing access
 * token straight through OnLogin. Without a token, it starts a read-permission login on
 * MainActivity and registers the callback built in the constructor on
 * MainActivity.CallbackManager. On success, that callback stores IsAutoLogin=true through
 * ManageSettingService, fills FacebookEventArgs from the profile and token, and raises OnLogin.
 * Errors raise LoginFailed, and cancel does nothing. FacebookCallback adapts the Java callback
 * interface to settable delegates.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.FacebookService))]

namespace NorroTo.App.Droid.Service
{
    public class FacebookService : IFacebookService
    {
        /// <summary>
        /// Built once per instance in the constructor and handed to LoginManager each time a fresh
        /// login starts.
        /// </summary>
        private IFacebookCallback loginCallback = null;
        public event EventHandler OnLogin;
        public event EventHandler LoginFailed;

        public FacebookService()
        {
            loginCallback = new FacebookCallback<LoginResult>()
            {
                HandleSuccess = loginResult =>
                {
                    // The flag is written to the settings file before any OnLogin listener runs.
                    this.SetAutoLogin(true);
                    FacebookEventArgs fbEvent = new FacebookEventArgs();

                    // If no profile is loaded yet, the name fields stay unset and only the token
                    // fields are filled.
                    Profile profile = Profile.CurrentProfile;
                    if (profile != null)
                    {
                        fbEvent.FirstName = profile.FirstName;
                        fbEvent.LastName = profile.LastName;
                        // An empty middle name is passed on as null, so listeners see either a
                        // real value or null.
                        fbEvent.MiddleName = string.IsNullOrEmpty(profile.MiddleName) ? null : profile.MiddleName;
                    }

                    if (loginResult.AccessToken != null)
                    {
                        fbEvent.AppId = loginResult.AccessToken.ApplicationId;
                        fbEvent.UserId = loginResult.AccessToken.UserId;
                        fbEvent.AccessToken = loginResult.AccessToken.Token;
                    }

                    OnLogin?.Invoke(this, fbEvent);

                },
                HandleCancel = () =>
                {

                },
                HandleError = loginError => {
                    // Raised with a null sender and empty args, unlike OnLogin, which passes this
                    // service and the filled event args.
                    LoginFailed?.Invoke(null, EventArgs.Empty);
                }
            };
        }

        public void AutoLogin(bool isAutoLogin)
        {
            SetAutoLogin(isAutoLogin);
        }

        public void Login()
        {
            // With a token already present, no login UI appears, and every event field comes from
            // the current token and profile.
            if (AccessToken.CurrentAccessToken != null)
            {
                FacebookEventArgs fbEvent = new FacebookEventArgs();

                Profile profile = Profile.CurrentProfile;
                if (profile != null)
                {
                    fbEvent.FirstName = profile.FirstName;
                    fbEvent.LastName = profile.LastName;
                    fbEvent.MiddleName = string.IsNullOrEmpty(profile.MiddleName) ? null : profile.MiddleName;
                }

                fbEvent.AppId = AccessToken.CurrentAccessToken.ApplicationId;
                fbEvent.UserId = AccessToken.CurrentAccessToken.UserId;
                fbEvent.AccessToken = AccessToken.CurrentAccessToken.Token;

                if (OnLogin != null)
                {
                    OnLogin.Invoke(this, fbEvent);
                }
            }
            else
            {
                // Each call without a token registers loginCallback again on the shared
                // LoginManager, after requesting the public_profile and email permissions.
                LoginManager.Instance.LogInWithReadPermissions(MainActivity.Activity, new List<string> { "public_profile", "email" });
                LoginManager.Instance.RegisterCallback(MainActivity.CallbackManager, loginCallback);
            }
        }
        public bool CheckAccessToken()
        {
            if (AccessToken.CurrentAccessToken != null)
            {
                return true;
            }

            return false;
        }

        public void Logout()
        {
            LoginManager.Instance.LogOut();
        }

        /// <summary>
        /// Reads the whole settings object, changes one flag and writes all of it back, so the file
        /// must be readable for this to succeed.
        /// </summary>
        public void SetAutoLogin(bool autoLogin)
        {
            ManageSettingService ss = new ManageSettingService();
            Settings sett = ss.Read();
            sett.IsAutoLogin = autoLogin;
            ss.Write(sett);
        }
    }

    /// <summary>
    /// Implements IFacebookCallback through three optional delegates; an unset delegate makes its
    /// callback do nothing.
    /// </summary>
    public class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
    {
        public Action HandleCancel { get; set; }
        public Action<FacebookException> HandleError { get; set; }
        public Action<TResult> HandleSuccess { get; set; }

        public void OnCancel()
        {
            // Copying the delegate to a local means the null check and the call see the same
            // value.
            var c = HandleCancel;
            if (c != null)
                c();
        }

        public void OnError(FacebookException error)
        {
            var c = HandleError;
            if (c != null)
                c(error);
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            var c = HandleSuccess;
            // JavaCast converts the Java result object to TResult, which is LoginResult where
            // FacebookService uses it.
            if (c != null)
                c(result.JavaCast<TResult>());
        }
    }
}
