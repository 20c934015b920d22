/*
 * Supplies the channel behind the Facebook proxy. CreateChannel returns a ChannelBase subclass
 * whose contract method passes its operation name and arguments to BeginInvoke. The calling thread
 * then blocks on an event until the completion callback runs, and EndInvoke collects the reply.
 */
using System;
using NorroTo.Core.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.Threading;
using VeldeLin.Core;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class FacebookAuthenticationServiceClient
	{
		    protected override IFacebookAuthenticationService CreateChannel()
		    {
		        return new FacebookAuthenticationServiceClientChannel(this);
		    }

		    private class FacebookAuthenticationServiceClientChannel : ClientBase<IFacebookAuthenticationService>.ChannelBase< IFacebookAuthenticationService > , IFacebookAuthenticationService 
		    {
		        public FacebookAuthenticationServiceClientChannel(System.ServiceModel.ClientBase<NorroTo.Core.AppServiceContract.IFacebookAuthenticationService> client) : 
                        base(client)
		        {
		        }

		        public ApplicationProfileData GetFaceBookProfile(string token)
		        {
		            // The string must match the operation name in IFacebookAuthenticationService
		            // for ChannelBase to find the operation.
		            return this.GenericInvokeReturn<ApplicationProfileData>("GetFaceBookProfile", token);
		        }

		        /// <summary>
		        /// The callback stores the IAsyncResult before calling Set, so the local is filled
		        /// by the time WaitOne returns. EndInvoke takes the same name and arguments as
		        /// BeginInvoke and raises any service error. Its object reply is cast to T1.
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
		            return (T1)base.EndInvoke(name, list, asyncResult);
		        }

		        /// <summary>
		        /// Same wait pattern for operations with no reply. EndInvoke is still called so
		        /// that a failure reaches the caller.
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
