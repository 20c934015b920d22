/*
 * Creates the channel behind ProductGroupServiceClient. Each contract method names its service
 * operation as a string and passes its parameters, in order, as the argument list.
 * GenericInvokeReturn and GenericInvoke start the call with BeginInvoke and block the calling
 * thread on a ManualResetEvent until the completion callback fires. They then call EndInvoke,
 * which yields the reply or raises the service's error.
 */
using System;
using VeldeLin.En.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.Threading;
using System.Collections.Generic;
using Alrato.Core.Data;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;
using NorroTo.Core.AppServiceContract;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class ProductGroupServiceClient
	{
		    /// <summary>
		    /// The proxy's Channel property obtains its instance from this override, so every call
		    /// from ProductGroupServiceClient runs through the nested class below.
		    /// </summary>
		    protected override IProductGroupService CreateChannel()
		    {
		        return new ProductGroupServiceClientChannel(this);
		    }

		    private class ProductGroupServiceClientChannel : ClientBase<IProductGroupService>.ChannelBase< IProductGroupService > , IProductGroupService 
		    {
		        public ProductGroupServiceClientChannel(System.ServiceModel.ClientBase<VeldeLin.En.AppServiceContract.IProductGroupService> client) : 
                        base(client)
		        {
		        }

		        /// <summary>
		        /// asyncResult is captured by the lambda and written on the callback's thread. The
		        /// Set and WaitOne pair orders that write before EndInvoke reads it. For value
		        /// types such as Count's int result, the cast to T1 unboxes.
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
		        /// Void counterpart used by AddProductGroup, UpdateProductGroup and
		        /// RemoveProductGroup. The EndInvoke result is discarded, but the call still
		        /// surfaces failures.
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

		        public void AddProductGroup(ProductGroupUpdateRequest productGroupRequest)
		        {
		            this.GenericInvoke("AddProductGroup", productGroupRequest);
		        }

		        public void UpdateProductGroup(ProductGroupUpdateRequest productGroupDailyRequest)
		        {
		            this.GenericInvoke("UpdateProductGroup", productGroupDailyRequest);
		        }

		        public void RemoveProductGroup(string Code)
		        {
		            this.GenericInvoke("RemoveProductGroup", Code);
		        }

		        public IList<ProductGroupData01> FindProductGroup01(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
		        {
		            // The type argument must be one the reply object can be cast to; otherwise the
		            // cast in GenericInvokeReturn throws InvalidCastException.
		            return this.GenericInvokeReturn< IList<ProductGroupData01>>("FindProductGroup01", criteria, sortingCriteria, pagingCriteria);
		        }

		        public IList<ProductGroupData01> FindRootProductGroup(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
		        {
		            return this.GenericInvokeReturn< IList<ProductGroupData01>>("FindRootProductGroup", criteria, sortingCriteria, pagingCriteria);
		        }

		        public IList<VeldeLin.En.AppServiceContract.ProductGroupData01> FindProductGroup01WithPurchesOrderNoAndDeliveryNo(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
		        {
		            return this.GenericInvokeReturn<IList<ProductGroupData01>>("FindProductGroup01WithPurchesOrderNoAndDeliveryNo", criteria, sortingCriteria, pagingCriteria);
		        }

		        public IList<VeldeLin.En.AppServiceContract.ProductGroupData02> FindProductGroup02(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
		        {
		            return this.GenericInvokeReturn<IList<ProductGroupData02>>("FindProductGroup02", criteria, sortingCriteria, pagingCriteria);
		        }

		        public int Count(ProductGroupCriteria01 SearchCriteria)
		        {
		            // The unboxing cast to int throws if the reply is null.
		            return this.GenericInvokeReturn<int>("Count", SearchCriteria);
		        }

		        public ProductGroupData01 GetProductGroup01(string code)
		        {
		            return this.GenericInvokeReturn<ProductGroupData01>("GetProductGroup01", code);
		        }

		        public string GetMainProductGroupCode()
		        {
		            // GenericInvokeReturn receives an empty params array, since the operation
		            // takes no arguments.
		            return this.GenericInvokeReturn<string>("GetMainProductGroupCode");
		        }
		    }
	}
}
