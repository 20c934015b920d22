/*
 * Provides the channel behind the shopping cart view proxy. Get, Find and Count each become a
 * named operation whose arguments are handed to BeginInvoke. The caller waits on a
 * ManualResetEvent until the completion callback fires, and EndInvoke then returns the typed
 * reply.
 */
using System;
using VeldeLin.Sc.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.Threading;
using System.Collections.Generic;
using Alrato.Core.Data;
using VeldeLin.Sc;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class ShoppingCartViewServiceClient
	{
		    protected override IShoppingCartViewService CreateChannel()
		    {
		        return new ShoppingCartViewServiceClientChannel(this);
		    }

		    private class ShoppingCartViewServiceClientChannel : ClientBase<IShoppingCartViewService>.ChannelBase< IShoppingCartViewService > , IShoppingCartViewService 
		    {
		        public ShoppingCartViewServiceClientChannel(System.ServiceModel.ClientBase<VeldeLin.Sc.AppServiceContract.IShoppingCartViewService> client) : 
                        base(client)
		        {
		        }

		        /// <summary>
		        /// WaitOne is called without a timeout, so the caller waits as long as the callback
		        /// takes to arrive. The stored IAsyncResult then pairs EndInvoke with this
		        /// BeginInvoke.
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
		        /// Void variant of the same pattern; EndInvoke runs only to complete the call and
		        /// rethrow any failure.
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

                public ShoppingCartViewData Get(System.Guid id)
                {
                    // The Guid is boxed into the object argument array sent with the operation
                    // name Get.
                    return this.GenericInvokeReturn<ShoppingCartViewData>("Get", id);
                }

                public IList<ShoppingCartViewData> Find(ShoppingCartViewCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
                {
                    return this.GenericInvokeReturn<IList<ShoppingCartViewData>>("Find", searchCriteria, sortingCriteria, pagingCriteria);
                }

                public int Count(ShoppingCartViewCriteria searchCriteria)
                {
                    // Count gets its int by unboxing the reply in GenericInvokeReturn.
                    return this.GenericInvokeReturn<int>("Count", searchCriteria);
                }
		    }
	}
}
