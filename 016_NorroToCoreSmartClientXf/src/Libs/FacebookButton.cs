namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using System;
        using Xamarin.Forms;

        /// <summary>
        /// Button that hands login results to whatever handler is set in OnLogin.
        /// </summary>
        public class FacebookButton : Button
        {
                /// <summary>
                /// ログイン様子
                /// </summary>
                public Action<object, FacebookEventArgs> OnLogin;
                /// <summary>
                /// Does nothing when OnLogin is unset; the sender and arguments are passed on
                /// unchanged.
                /// </summary>
                public void Login(object sender, FacebookEventArgs args)
                {
                        if(OnLogin != null)
                        {
                                this.OnLogin(sender, args);
                        }
                }
        }

        /// <summary>
        /// Facebook event arguments.
        /// </summary>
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
