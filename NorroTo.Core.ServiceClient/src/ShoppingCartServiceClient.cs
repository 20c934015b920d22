/*
 * Gives a blocking client for a remote shopping-cart service reached at a fixed path under the
 * injected base URL. Cart operations take an ouId alongside product or item ids, and Get,
 * RemoveItem and UpdateAmount return the service's SO006Data result. Each public method forwards
 * to Channel, which ClientBase obtains from CreateChannel. The nested channel sends each call by
 * operation name and blocks the calling thread until the asynchronous reply arrives or fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Unity;
using VeldeLin.Sc.AppServiceContract;
using Alrato.Core.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using DependencyAttribute = Unity.DependencyAttribute;
using Fs.SmartClient.Client;
using System.Reflection;
using VeldeLin.Sc;
using VeldeLin.SoTr;
using VeldeLin.So;

namespace NorroTo.Core.ServiceClient
{
    public class ShoppingCartServiceClient : ClientBase<IShoppingCartService>, IShoppingCartService
    {
        /// <summary>
        /// This path uses the "Sc.AppService" module segment. The endpoint is only contacted on the
        /// first call, so a wrong path shows up then and not here.
        /// </summary>
        public ShoppingCartServiceClient(IUnityContainer container, [Dependency("BaseUrl")] string baseUrl, [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Sc.AppService/ShoppingCartService.svc"))
        {
            // Resolves the header behavior from the container and adds it by reflection to the
            // endpoint's type-keyed Behaviors collection, which allows one instance per behavior
            // type.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((KeyedCollection<Type, IEndpointBehavior>)this.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(this.Endpoint)).Add(behavior);
        }

        /// <summary>
        /// quantity is a decimal, so fractional amounts are passed on unchanged.
        /// </summary>
        public void AddItem(Guid productId, decimal quantity, Guid ouId)
        {
            Channel.AddItem(productId, quantity, ouId);
        }

        public void AddPromotion(string promoCode, Guid ouId)
        {
            Channel.AddPromotion(promoCode, ouId);
        }

        public void Checkout(Guid ouId)
        {
            Channel.Checkout(ouId);
        }

        /// <summary>
        /// Returns the count as an int; GetPurchaseHistory takes the sorting and paging to read one
        /// page.
        /// </summary>
        public int CountPurchaseHistory()
        {
            return Channel.CountPurchaseHistory();
        }

        public SO006Data<SaleOrderItemDeliveryData> Get(Guid ouId)
        {
            return Channel.Get(ouId);
        }

        public IList<PurchaseHistoryData> GetPurchaseHistory(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetPurchaseHistory(sortingCriteria, pagingCriteria);
        }

        public SO006Data<SaleOrderItemDeliveryData> RemoveItem(Guid itemId, Guid ouId)
        {
            return Channel.RemoveItem(itemId, ouId);
        }

        public SO006Data<SaleOrderItemDeliveryData> UpdateAmount(Guid itemId, decimal quantity, Guid ouId)
        {
            return Channel.UpdateAmount(itemId, quantity, ouId);
        }

        /// <summary>
        /// Called by ClientBase to create the Channel behind every public method.
        /// </summary>
        protected override IShoppingCartService CreateChannel()
        {
            return new ShoppingCartServiceClientChannel(this);
        }

        /// <summary>
        /// Each method names its remote operation as a string, and that string must match the
        /// contract's operation name.
        /// </summary>
        private class ShoppingCartServiceClientChannel : ChannelBase<IShoppingCartService>, IShoppingCartService
        {
            public ShoppingCartServiceClientChannel(ClientBase<IShoppingCartService> client)
                : base(client)
            {
            }

            /// <summary>
            /// T1 can be a constructed generic such as SO006Data&lt;SaleOrderItemDeliveryData&gt;.
            /// The cast succeeds only if EndInvoke returns that type or a subtype.
            /// </summary>
            T1 GenericInvokeReturn<T1>(string name, params object[] list)
            {
                IAsyncResult asyncResult = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                BeginInvoke(name, list, (t) =>
                {
                    asyncResult = t;
                    resetEvent.Set();
                }, null);
                // Blocks until the callback has stored the IAsyncResult, with no timeout.
                resetEvent.WaitOne();
                return (T1)base.EndInvoke(name, list, asyncResult);
            }

            /// <summary>
            /// The void variant still calls EndInvoke, so failures of calls such as Checkout are
            /// thrown to the caller.
            /// </summary>
            void GenericInvoke(string name, params object[] list)
            {
                IAsyncResult asyncResult = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                BeginInvoke(name, list, (t) =>
                {
                    asyncResult = t;
                    resetEvent.Set();
                }, null);
                resetEvent.WaitOne();
                base.EndInvoke(name, list, asyncResult);
            }



            /// <summary>
            /// For example, (productId, 2.5m, ouId) becomes { productId, 2.5m, ouId }, with the
            /// Guids and the decimal boxed in parameter order.
            /// </summary>
            public void AddItem(Guid productId, decimal quantity, Guid ouId)
            {
                this.GenericInvoke("AddItem", productId, quantity, ouId);
            }

            public void AddPromotion(string promoCode, Guid ouId)
            {
                this.GenericInvoke("AddPromotion", promoCode, ouId);
            }

            public void Checkout(Guid ouId)
            {
                this.GenericInvoke("Checkout", ouId);
            }

            public SO006Data<SaleOrderItemDeliveryData> Get(Guid ouId)
            {
                return this.GenericInvokeReturn<SO006Data<SaleOrderItemDeliveryData>>("Get", ouId);
            }

            public SO006Data<SaleOrderItemDeliveryData> RemoveItem(Guid itemId, Guid ouId)
            {
                return this.GenericInvokeReturn<SO006Data<SaleOrderItemDeliveryData>>("RemoveItem", itemId, ouId);
            }

            public SO006Data<SaleOrderItemDeliveryData> UpdateAmount(Guid itemId, decimal quantity, Guid ouId)
            {
                return this.GenericInvokeReturn<SO006Data<SaleOrderItemDeliveryData>>("UpdateAmount", itemId, quantity, ouId);
            }

            public IList<PurchaseHistoryData> GetPurchaseHistory(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return this.GenericInvokeReturn<IList<PurchaseHistoryData>>("GetPurchaseHistory", sortingCriteria, pagingCriteria);
            }

            public int CountPurchaseHistory()
            {
                // Invokes "CountPurchaseHistory" with an empty argument array and unboxes the
                // reply as int.
                return this.GenericInvokeReturn<int>("CountPurchaseHistory");
            }
        }
    }
}
