/*
 * Gives the client synchronous access to the remote promotion-message service over WCF, covering
 * adding, updating, removing, searching and counting messages and listing the active ones. The
 * constructor builds the endpoint from a base URL and adds a header-inserting behavior resolved
 * from Unity. Each public method forwards to Channel, which ClientBase creates through the
 * CreateChannel override. The nested channel converts each typed call into a named BeginInvoke,
 * waits for a manual-reset event that the callback sets, and then calls EndInvoke. Every method
 * therefore blocks until the service replies or fails.
 */
namespace NorroTo.Core.ServiceClient
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Threading;
    using Alrato.Core.Data;
    using Fs.SmartClient.Client;
    using NorroTo.Core.AppServiceContract;
    using Unity;
    using DependencyAttribute = Unity.DependencyAttribute;

    #endregion

    public class PromotionMessageServiceClient : ClientBase<IPromotionMessageService>, IPromotionMessageService
    {
        /// <summary>
        /// The service path is appended to baseUrl as given, so a baseUrl that ends in a slash
        /// leaves a double slash before Modules.
        /// </summary>
        public PromotionMessageServiceClient(
            IUnityContainer container,
            [Dependency("BaseUrl")] string baseUrl,
            [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Rennotia.AppService/PromotionMessageService.svc"))
        {
            // The endpoint's Behaviors property is reached by reflection on its runtime type;
            // GetDeclaredProperty skips inherited properties, and the cast expects an ICollection
            // of IEndpointBehavior. Adding the behavior here ensures it is on the endpoint before
            // the first call goes through Channel.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((ICollection<IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(behavior);
        }

        /// <summary>
        /// Returns the Guid that the service sends back for the added message.
        /// </summary>
        public Guid Add(PromotionMessageData data)
        {
            return Channel.Add(data);
        }

        public Int32 Count(PromotionMessageCriteria criteria)
        {
            return Channel.Count(criteria);
        }

        public IList<PromotionMessageData> Find(PromotionMessageCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.Find(criteria, sortingCriteria, pagingCriteria);
        }

        public IList<PromotionMessageData> GetAllActiveMessage()
        {
            return Channel.GetAllActiveMessage();
        }

        public void Remove(Guid id)
        {
            Channel.Remove(id);
        }

        public void Update(PromotionMessageData data)
        {
            Channel.Update(data);
        }

        /// <summary>
        /// ClientBase calls this when Channel is first required, so every forwarded method above is
        /// carried by PromotionMessageServiceClientChannel.
        /// </summary>
        protected override IPromotionMessageService CreateChannel()
        {
            return new PromotionMessageServiceClientChannel(this);
        }

        private class PromotionMessageServiceClientChannel : ChannelBase<IPromotionMessageService>, IPromotionMessageService
        {
            public PromotionMessageServiceClientChannel(ClientBase<IPromotionMessageService> client) : base(client)
            {
            }

            /// <summary>
            /// BeginInvoke and EndInvoke identify the operation by name, so name must equal the
            /// contract operation and list must keep its parameter order. WaitOne blocks with no
            /// timeout until the callback has stored the IAsyncResult and set the event; the event
            /// stays set, so an early callback is not lost.
            /// </summary>
            private T1 GenericInvokeReturn<T1>(String name, params object[] list)
            {
                var ar = default(IAsyncResult);
                var evt = new ManualResetEvent(false);
                BeginInvoke(
                    name,
                    list,
                    t =>
                    {
                        ar = t;
                        evt.Set();
                    },
                    null);
                evt.WaitOne();
                // The object reply is cast to T1; for Guid or Int32, a null reply fails at this
                // cast.
                return (T1)EndInvoke(name, list, ar);
            }

            /// <summary>
            /// This variant discards the result but still calls EndInvoke, which completes the call
            /// and is where a failure is raised to the caller.
            /// </summary>
            private void GenericInvoke(String name, params object[] list)
            {
                var ar = default(IAsyncResult);
                var evt = new ManualResetEvent(false);
                BeginInvoke(
                    name,
                    list,
                    t =>
                    {
                        ar = t;
                        evt.Set();
                    },
                    null);
                evt.WaitOne();
                EndInvoke(name, list, ar);
            }

            public Guid Add(PromotionMessageData data)
            {
                // The reply is unboxed to Guid by GenericInvokeReturn.
                return GenericInvokeReturn<Guid>("Add", data);
            }

            public void Update(PromotionMessageData data)
            {
                GenericInvoke("Update", data);
            }

            public void Remove(Guid id)
            {
                GenericInvoke("Remove", id);
            }

            public IList<PromotionMessageData> Find(PromotionMessageCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return GenericInvokeReturn<IList<PromotionMessageData>>("Find", criteria, sortingCriteria, pagingCriteria);
            }

            public int Count(PromotionMessageCriteria criteria)
            {
                return GenericInvokeReturn<Int32>("Count", criteria);
            }

            public IList<PromotionMessageData> GetAllActiveMessage()
            {
                // No arguments are given, so the params array is empty and the operation is sent
                // with a zero-length argument list.
                return GenericInvokeReturn<IList<PromotionMessageData>>("GetAllActiveMessage");
            }
        }
    }
}
