/*
 * Gives the client synchronous access to the remote configuration service over WCF, for reading
 * all configuration entries and the deposit multiplier. The constructor builds the endpoint from a
 * base URL and attaches a header-inserting behavior resolved from Unity. Both public methods
 * forward to Channel, which ClientBase obtains from the CreateChannel override. The nested channel
 * issues each operation by name with BeginInvoke, blocks on an event set by the completion
 * callback, and reads the reply with EndInvoke.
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
    using Fs.SmartClient.Client;
    using NorroTo.Core.AppServiceContract;
    using Unity;
    using DependencyAttribute = Unity.DependencyAttribute;

    #endregion

    public class SgConfigurationServiceClient : ClientBase<ISgConfigurationService>, ISgConfigurationService
    {
        /// <summary>
        /// baseUrl is joined to the service path without adjustment, so a trailing slash on baseUrl
        /// results in a double slash before Modules.
        /// </summary>
        public SgConfigurationServiceClient(
            IUnityContainer container,
            [Dependency("BaseUrl")] string baseUrl,
            [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Rennotia.AppService/SgConfigurationService.svc"))
        {
            // Behaviors is read by reflection from the endpoint's runtime type, and
            // GetDeclaredProperty finds only properties declared there. Adding the behavior in the
            // constructor places it on the endpoint before any call reaches Channel.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((ICollection<IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(behavior);
        }

        public IList<SgConfigurationData> GetAllConfiguration()
        {
            return Channel.GetAllConfiguration();
        }

        public decimal GetDepositMultiplier()
        {
            return Channel.GetDepositMultiplier();
        }

        /// <summary>
        /// ClientBase calls this when Channel is first accessed, so both forwarding methods run
        /// through SgConfigurationServiceClientChannel.
        /// </summary>
        protected override ISgConfigurationService CreateChannel()
        {
            return new SgConfigurationServiceClientChannel(this);
        }

        private class SgConfigurationServiceClientChannel : ChannelBase<ISgConfigurationService>, ISgConfigurationService
        {
            public SgConfigurationServiceClientChannel(ClientBase<ISgConfigurationService> client) : base(client)
            {
            }

            /// <summary>
            /// name must match the contract operation, because EndInvoke receives the same name and
            /// arguments to match the call. The callback assigns ar before setting the event, so ar
            /// is available once WaitOne returns.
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
                // The reply is cast from object to T1; when T1 is decimal, a null reply fails
                // here.
                return (T1)EndInvoke(name, list, ar);
            }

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

            public decimal GetDepositMultiplier()
            {
                // Sent with an empty argument list; the boxed reply is unboxed to decimal.
                return GenericInvokeReturn<decimal>("GetDepositMultiplier");
            }

            public IList<SgConfigurationData> GetAllConfiguration()
            {
                return GenericInvokeReturn<IList<SgConfigurationData>>("GetAllConfiguration");
            }
        }
    }
}
