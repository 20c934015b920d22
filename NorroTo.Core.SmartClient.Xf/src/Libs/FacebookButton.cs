/*
 * Button exposing a public OnLogin delegate. Login forwards its sender and FacebookEventArgs to
 * that delegate when one is assigned and does nothing otherwise.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
        using System;
        using NorroTo.Core.SmartClient.Service;
        using Xamarin.Forms;

        public class FacebookButton : Button
        {
                /// <summary>
                /// ログイン様子
                /// </summary>
                public Action<object, FacebookEventArgs> OnLogin;
                public void Login(object sender, FacebookEventArgs args)
                {
                        if(OnLogin != null)
                        {
                                this.OnLogin(sender, args);
                        }
                }
        }
}
