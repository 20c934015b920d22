/*
 * Gives a blocking client for a remote service that manages delivery addresses and returns
 * country, city, district and sub-district lookups, reached at a fixed path under an injected base
 * URL. The constructor builds the endpoint and attaches a header-inserting behavior taken from the
 * Unity container, and each public method passes its arguments unchanged to Channel. ClientBase
 * gets that Channel from CreateChannel, which returns the nested channel class. That class names
 * each remote operation as a string and sends it through two helpers that start an asynchronous
 * call and wait for it, so every public call returns only after the service replies or fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Unity;
using NorroTo.Core.AppServiceContract;
using Alrato.Core.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using DependencyAttribute = Unity.DependencyAttribute;
using Fs.SmartClient.Client;
using System.Reflection;
using VeldeLin.En.AppServiceContract;

namespace NorroTo.Core.ServiceClient
{
    public class BusinessEntityAddressServiceClient : ClientBase<IBusinessEntityAddressService>, IBusinessEntityAddressService
    {
        /// <summary>
        /// The service path is appended to baseUrl as it is, so a baseUrl ending in "/" produces
        /// "//Modules/..." in the address.
        /// </summary>
        public BusinessEntityAddressServiceClient(IUnityContainer container, [Dependency("BaseUrl")] string baseUrl, [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Sg.AppService/BusinessEntityAddressService.svc"))
        {
            // The behavior goes into the endpoint's Behaviors collection, which is read by
            // reflection as a property declared on the endpoint's own runtime type. A
            // KeyedCollection keyed by Type holds at most one behavior per type, so adding a
            // second MessageHeaderInserterBehavior would throw ArgumentException.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((KeyedCollection<Type, IEndpointBehavior>)this.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(this.Endpoint)).Add(behavior);
        }

        /// <summary>
        /// Returns only when the remote call has completed, and a service fault is thrown from here
        /// rather than returned.
        /// </summary>
        public void AddBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request)
        {
            Channel.AddBusinessEntityDeliveryAddress(request);
        }

        public IList<BusinessEntityDeliveryAddressUpdateRequest> FindBusinessEntityDeliveryAddresses()
        {
            return Channel.FindBusinessEntityDeliveryAddresses();
        }

        public BusinessEntityDeliveryAddressUpdateRequest GetActiveBusinessEntityDeliveryAddress()
        {
            return Channel.GetActiveBusinessEntityDeliveryAddress();
        }

        /// <summary>
        /// A null id is passed through as a null argument, with no check or default applied here.
        /// </summary>
        public BusinessEntityDeliveryAddressUpdateRequest GetBusinessEntityDeliveryAddress(long? id)
        {
            return Channel.GetBusinessEntityDeliveryAddress(id);
        }

        /// <summary>
        /// Each lookup forwards its id as given, including null, and returns the list the service
        /// sends back.
        /// </summary>
        public IList<City> GetCity(Guid? country_ID)
        {
            return Channel.GetCity(country_ID);
        }

        public IList<Country> GetCountryList()
        {
            return Channel.GetCountryList();
        }

        public IList<District> GetDistricts(Guid? city_ID)
        {
            return Channel.GetDistricts(city_ID);
        }

        public IList<SubDistrict> GetSubDistricts(Guid? district_ID)
        {
            return Channel.GetSubDistricts(district_ID);
        }

        public void RemoveBusinessEntityDeliveryAddress(long? addrId, string businessEntityCode)
        {
            Channel.RemoveBusinessEntityDeliveryAddress(addrId, businessEntityCode);
        }

        public void SelectedDeliveryAddress(long? id)
        {
            Channel.SelectedDeliveryAddress(id);
        }

        public void UpdateBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request)
        {
            Channel.UpdateBusinessEntityDeliveryAddress(request);
        }

        /// <summary>
        /// ClientBase calls this to build the Channel used by every public method, so all calls go
        /// through the nested class's invoke-by-name helpers.
        /// </summary>
        protected override IBusinessEntityAddressService CreateChannel()
        {
            return new BusinessEntityAddressServiceClientChannel(this);
        }

        /// <summary>
        /// The string passed to each helper is the only link between an interface method and the
        /// remote operation, so it must match the contract's operation name exactly.
        /// </summary>
        private class BusinessEntityAddressServiceClientChannel : ChannelBase<IBusinessEntityAddressService>, IBusinessEntityAddressService
        {
            public BusinessEntityAddressServiceClientChannel(ClientBase<IBusinessEntityAddressService> client)
                : base(client)
            {
            }

            public void AddBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request)
            {
                this.GenericInvoke("AddBusinessEntityDeliveryAddress", request);
            }

            public void UpdateBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request)
            {
                this.GenericInvoke("UpdateBusinessEntityDeliveryAddress", request);
            }

            public void RemoveBusinessEntityDeliveryAddress(long? addrId, string businessEntityCode)
            {
                // Arguments travel as an object array in declaration order. For example, (null,
                // "A1") becomes { null, "A1" }, and reordering them here would pair values with
                // the wrong remote parameters.
                this.GenericInvoke("RemoveBusinessEntityDeliveryAddress", addrId, businessEntityCode);
            }

            public BusinessEntityDeliveryAddressUpdateRequest GetBusinessEntityDeliveryAddress(long? id)
            {
                return this.GenericInvokeReturn<BusinessEntityDeliveryAddressUpdateRequest>("GetBusinessEntityDeliveryAddress", id);
            }

            public IList<SubDistrict> GetSubDistricts(Guid? district_ID)
            {
                return this.GenericInvokeReturn<IList<SubDistrict>>("GetSubDistricts", district_ID);
            }

            public IList<City> GetCity(Guid? country_ID)
            {
                return this.GenericInvokeReturn<IList<City>>("GetCity", country_ID);
            }

            public IList<District> GetDistricts(Guid? city_ID)
            {
                return this.GenericInvokeReturn<IList<District>>("GetDistricts", city_ID);
            }

            public IList<Country> GetCountryList()
            {
                // With no arguments the params array is empty, so the operation is invoked with
                // zero parameters.
                return this.GenericInvokeReturn<IList<Country>>("GetCountryList");
            }

            public IList<BusinessEntityDeliveryAddressUpdateRequest> FindBusinessEntityDeliveryAddresses()
            {
                return this.GenericInvokeReturn<IList<BusinessEntityDeliveryAddressUpdateRequest>>("FindBusinessEntityDeliveryAddresses");
            }

            public void SelectedDeliveryAddress(long? id)
            {
                this.GenericInvoke("SelectedDeliveryAddress", id);
            }

            public BusinessEntityDeliveryAddressUpdateRequest GetActiveBusinessEntityDeliveryAddress()
            {
                return this.GenericInvokeReturn<BusinessEntityDeliveryAddressUpdateRequest>("GetActiveBusinessEntityDeliveryAddress");
            }

            /// <summary>
            /// Turns the Begin/End pair into a blocking call and casts the untyped result to T1.
            /// </summary>
            T1 GenericInvokeReturn<T1>(string name, params object[] list)
            {
                // The IAsyncResult is taken from the callback rather than from BeginInvoke's
                // return value, and the event makes sure it has been assigned before EndInvoke
                // reads it.
                IAsyncResult asyncResult = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                BeginInvoke(name, list, (t) =>
                {
                    asyncResult = t;
                    resetEvent.Set();
                }, null);
                // Waits with no timeout, so if the callback never runs this thread stays blocked.
                resetEvent.WaitOne();
                // EndInvoke rethrows any fault or communication error on this thread. The returned
                // object must be a T1, or the cast throws.
                return (T1)base.EndInvoke(name, list, asyncResult);
            }

            /// <summary>
            /// Uses the same wait as GenericInvokeReturn for operations without a result. EndInvoke
            /// still runs so that errors reach the caller.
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
        }
    }
}
