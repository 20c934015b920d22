/*
 * Builds the channel for the form authentication proxy. Every contract method turns its call into
 * an operation name plus an argument array and runs it through one of two helpers. Each helper
 * starts the call with BeginInvoke, blocks until the completion callback signals, and finishes
 * with EndInvoke.
 */
using System;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.Threading;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class FormAuthenticationServiceClient
	{
		    protected override IFormAuthenticationService CreateChannel()
		    {
		        return new FormAuthenticationServiceClientChannel(this);
		    }

		    private class FormAuthenticationServiceClientChannel : ClientBase<IFormAuthenticationService>.ChannelBase< IFormAuthenticationService > , IFormAuthenticationService, IAuthenticationService 
		    {
		        public FormAuthenticationServiceClientChannel(System.ServiceModel.ClientBase<VeldeLin.Core.AppServiceContract.IFormAuthenticationService> client) : 
                        base(client)
		        {
		        }

		        /// <summary>
		        /// The argument array must follow the operation's parameter order: login, password,
		        /// realm.
		        /// </summary>
		        public LoginResult Login(string login, string password, string realm = null)
		        {
		            return this.GenericInvokeReturn<LoginResult>("Login", login, password, realm);
		        }

		        /// <summary>
		        /// This overload goes to a separately named operation, LoginByAuthType, because
		        /// operations are looked up by name and two overloads cannot share one.
		        /// LoginWithTokenByAuthType below follows the same rule.
		        /// </summary>
		        public LoginResult Login(string login, string password, AuthType authType, string realm)
		        {
		            return this.GenericInvokeReturn<LoginResult>("LoginByAuthType", login, password, authType, realm);
		        }

		        public LoginResult LoginWithToken(string token, string realm)
		        {
		            return this.GenericInvokeReturn<LoginResult>("LoginWithToken", token, realm);
		        }

		        public LoginResult LoginWithToken(string token, AuthType authType, string realm)
		        {
		            return this.GenericInvokeReturn<LoginResult>("LoginWithTokenByAuthType", token, authType, realm);
		        }

		        public bool CheckPasswordExpire(string loginName, AuthType authType)
		        {
		            return this.GenericInvokeReturn<bool>("CheckPasswordExpire", loginName, authType);
		        }

		        public UserProfile GetCurrentUserProfile(bool isThrowEx = true)
		        {
		            return this.GenericInvokeReturn<UserProfile>("GetCurrentUserProfile", isThrowEx);
		        }

		        public void Logout()
		        {
		            this.GenericInvoke("Logout");
		        }

		        /// <summary>
		        /// A ManualResetEvent starts unsignaled, so WaitOne holds the caller until the
		        /// callback has stored the IAsyncResult and called Set. If the callback already ran
		        /// before BeginInvoke returned, the event is set and WaitOne returns at once.
		        /// </summary>
		        private T1 GenericInvokeReturn<T1>(string name, params object[] list)
		        {
		            IAsyncResult asyncResult = null;
		            var resetEvent = new ManualResetEvent(false);
		            base.BeginInvoke(name, list, result =>
		            {
		                asyncResult = result;
		                resetEvent.Set();
		            }, null);
		            resetEvent.WaitOne();
		            // For bool results, as CheckPasswordExpire uses, the cast unboxes, so that
		            // reply must carry a value.
		            return (T1)base.EndInvoke(name, list, asyncResult);
		        }

		        /// <summary>
		        /// Used by Logout, which has no result. EndInvoke is still called so that a service
		        /// failure is thrown here.
		        /// </summary>
		        private void GenericInvoke(string name, params object[] list)
		        {
		            IAsyncResult asyncResult = null;
		            var resetEvent = new ManualResetEvent(false);
		            base.BeginInvoke(name, list, result =>
		            {
		                asyncResult = result;
		                resetEvent.Set();
		            }, null);
		            resetEvent.WaitOne();
		            base.EndInvoke(name, list, asyncResult);
		        }
		    }
	}
}
