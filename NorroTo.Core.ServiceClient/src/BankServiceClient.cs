/*
 * Gives the client synchronous access to the remote bank service over WCF. The constructor builds
 * the endpoint from a base URL and attaches a header-inserting behavior resolved from Unity. Each
 * public method forwards to Channel, which ClientBase obtains from the CreateChannel override as a
 * nested ChannelBase instance. That nested channel turns each typed call into a named BeginInvoke,
 * blocks until the completion callback signals an event, and then calls EndInvoke, so callers see
 * an ordinary blocking method.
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
    using VeldeLin.En;
    using VeldeLin.En.AppServiceContract;
    using Fs.SmartClient.Client;
    using Unity;
    using DependencyAttribute = Unity.DependencyAttribute;

    #endregion

    public class BankServiceClient : ClientBase<IBankService>, IBankService
    {
        /// <summary>
        /// The service path is appended to baseUrl exactly as given, so a baseUrl that ends in a
        /// slash yields a double slash before Modules.
        /// </summary>
        public BankServiceClient(
            IUnityContainer container,
            [Dependency("BaseUrl")] string baseUrl,
            [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/En.AppService/BankService.svc"))
        {
            // Behaviors is found by reflection on the endpoint's runtime type. GetDeclaredProperty
            // sees only properties declared on that exact type, and the cast fails unless the
            // value is an ICollection of IEndpointBehavior. Adding the behavior here puts it on
            // the endpoint before any call reaches Channel.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((ICollection<IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(behavior);
        }

        public void Add(BankUpdateRequest request)
        {
            Channel.Add(request);
        }

        public int Count(BankCriteria01 criteria)
        {
            return Channel.Count(criteria);
        }

        public IList<BankData01> Find(BankCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.Find(criteria, sortingCriteria, pagingCriteria);
        }

        public void Remove(String codes)
        {
            Channel.Remove(codes);
        }

        public void Update(BankUpdateRequest request)
        {
            Channel.Update(request);
        }

        /// <summary>
        /// ClientBase calls this when Channel is first needed, so every forwarded method above goes
        /// through the nested channel.
        /// </summary>
        protected override IBankService CreateChannel()
        {
            return new BankServiceClientChannel(this);
        }

        private class BankServiceClientChannel : ChannelBase<IBankService>, IBankService
        {
            public BankServiceClientChannel(ClientBase<IBankService> client) : base(client)
            {
            }

            /// <summary>
            /// name must equal the contract operation name and list must follow its parameter
            /// order, because BeginInvoke and EndInvoke find the operation by that name. The
            /// callback assigns ar before setting the event, so ar is filled once WaitOne returns.
            /// A manual-reset event stays set, so a callback that runs before WaitOne is not
            /// missed.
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
                // The boxed result is cast to T1; when T1 is a value type such as Int32, a null
                // result fails at this cast.
                return (T1)EndInvoke(name, list, ar);
            }

            /// <summary>
            /// Uses the same blocking pattern but keeps no result. EndInvoke must still run,
            /// because it completes the call and raises a failed operation's error to the caller.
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

            /// <summary>
            /// Each channel method passes its arguments under its own operation name, in the same
            /// order as the contract.
            /// </summary>
            public void Add(BankUpdateRequest request)
            {
                GenericInvoke("Add", request);
            }

            public void Update(BankUpdateRequest request)
            {
                GenericInvoke("Update", request);
            }

            public void Remove(String codes)
            {
                GenericInvoke("Remove", codes);
            }

            public int Count(BankCriteria01 criteria)
            {
                return GenericInvokeReturn<Int32>("Count", criteria);
            }

            public IList<BankData01> Find(BankCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return GenericInvokeReturn<IList<BankData01>>("Find", criteria, sortingCriteria, pagingCriteria);
            }
        }
    }
}
