/*
 * Gives callers a blocking WCF client for the remote campaign operations. The constructor builds
 * the endpoint address from the injected base URL, uses the injected binding, and attaches a
 * message header behavior resolved from the Unity container. Each public method forwards to
 * Channel, which the base class obtains from the CreateChannel override, so every call ends in the
 * nested channel class. That class starts the named operation with BeginInvoke, blocks on an event
 * until the completion callback runs, then calls EndInvoke to return the reply or raise the
 * failure.
 */
using System;
using System.Collections.Generic;
using Alrato.Core.Data;
using NorroTo.Lf.AppServiceContract;
using System.ServiceModel;
using System.ServiceModel.Description;
using DependencyAttribute = Unity.DependencyAttribute;
using Unity;
using Fs.SmartClient.Client;
using System.Threading;
using System.Reflection;
namespace NorroTo.Lf.ServiceClient
{
    public class CampaignServiceClient : ClientBase<ICampaignService>, ICampaignService
    {
        public CampaignServiceClient
        (IUnityContainer container
        , [Dependency("BaseUrl")]string baseUrl
        , [Dependency("BaseBinding")]System.ServiceModel.Channels.Binding binding
        ) : base
        (binding
        , new EndpointAddress($"{baseUrl}/Modules/Rennotia.Lf.AppService/CampaignService.svc")
        )
        {
             // The behavior is added here, before any call goes through Channel, so it is in place
             // when the channel factory opens. Behaviors is read by reflection from the endpoint's
             // runtime type and cast to a KeyedCollection keyed by Type, then to its Collection
             // base so Add can be called. If that type does not declare the property, the null
             // result throws NullReferenceException. A second behavior of the same type would
             // repeat the key and throw.
             MessageHeaderInserterBehavior behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((System.Collections.ObjectModel.Collection<IEndpointBehavior>)((System.Collections.ObjectModel.KeyedCollection<System.Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint))).Add(behavior);
        }
  
        /// <summary>
        /// Throws NotSupportedException at once and sends no request.
        /// </summary>
        public bool CheckCanEditCampaign()
        {
            throw new NotSupportedException();
        }

        public int Count (CampaignCriteria searchCriteria)
        {
            return Channel.Count (searchCriteria);
        }

        public List<CampaignSearchOnlyData> Find (CampaignCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.Find (searchCriteria, sortingCriteria, pagingCriteria);
        }

        public CampaignData Get (Guid id)
        {
            return Channel.Get (id);
        }

        public List<CampaignData> GetAllCurrentCampaign (Boolean isPlayed)
        {
            return Channel.GetAllCurrentCampaign (isPlayed);
        }

        public string GetConfigCampaignImagePath()
        {
            return Channel.GetConfigCampaignImagePath();
        }

        public string GetConfigCampaignImageURL()
        {
            return Channel.GetConfigCampaignImageURL();
        }

        public void RedeemReward (Guid campaignId, Guid ouId)
        {
            Channel.RedeemReward (campaignId, ouId);
        }

        public void Remove (Guid id)
        {
            Channel.Remove (id);
        }

        public Guid Save (CampaignData data)
        {
            return Channel.Save (data);
        }
        /// <summary>
        /// Channel on the base class gets its proxy from here, so all the forwarding methods above
        /// run through the nested channel.
        /// </summary>
        protected override ICampaignService CreateChannel()
        {
            return new CampaignServiceClientChannel(this);
        }

        class CampaignServiceClientChannel : ChannelBase<ICampaignService>, ICampaignService
        {
            public CampaignServiceClientChannel(ClientBase<ICampaignService> client) : base(client)
            {
            }


            /// <summary>
            /// Bridges the async channel API to a blocking call. The callback stores the
            /// IAsyncResult before it signals, and WaitOne blocks the caller until then, so
            /// retValue is set by the time EndInvoke reads it. EndInvoke returns the reply as
            /// object, and the cast unboxes value results such as Guid or int. A remote fault comes
            /// out of EndInvoke as an exception.
            /// </summary>
            T1 GenericInvokeReturn<T1>(string name, params object[] list)
            {
                IAsyncResult retValue = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);

                BeginInvoke(name, list, (result) =>
                {
                    retValue = result;
                    resetEvent.Set();
                }, null);
                resetEvent.WaitOne();
                return (T1)EndInvoke(name, list, retValue);
            }

            /// <summary>
            /// Uses the same wait for operations with no reply. EndInvoke is still called, so a
            /// failed call throws here and is not lost.
            /// </summary>
            void GenericInvoke(string name, params object[] list)
            {
                IAsyncResult retValue = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);

                BeginInvoke(name, list, (result) =>
                {
                    retValue = result;
                    resetEvent.Set();
                }, null);
                resetEvent.WaitOne();
                EndInvoke(name, list, retValue);
            }

            /// <summary>
            /// BeginInvoke looks the operation up by this name, so the string must match the
            /// contract's operation name and the array must follow its parameter order. The
            /// explicit array is passed as the params array itself, so three arguments are sent and
            /// not one nested array.
            /// </summary>
            public List<CampaignSearchOnlyData> Find (CampaignCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                 return GenericInvokeReturn<List<CampaignSearchOnlyData>>("Find", new object[]{searchCriteria, sortingCriteria, pagingCriteria});
            }

            public CampaignData Get (Guid id)
            {
                 return GenericInvokeReturn<CampaignData>("Get", new object[]{id});
            }

            public Guid Save (CampaignData data)
            {
                 return GenericInvokeReturn<Guid>("Save", new object[]{data});
            }

            public int Count (CampaignCriteria searchCriteria)
            {
                 return GenericInvokeReturn<int>("Count", new object[]{searchCriteria});
            }

            public void Remove (Guid id)
            {
                GenericInvoke("Remove", new object[]{id});
            }

            public string GetConfigCampaignImageURL ()
            {
                 // With no arguments after the name, params supplies an empty array.
                 return GenericInvokeReturn<string>("GetConfigCampaignImageURL");
            }

            public string GetConfigCampaignImagePath ()
            {
                 return GenericInvokeReturn<string>("GetConfigCampaignImagePath");
            }

            public List<CampaignData> GetAllCurrentCampaign (Boolean isPlayed)
            {
                 return GenericInvokeReturn<List<CampaignData>>("GetAllCurrentCampaign", new object[]{isPlayed});
            }

            public void RedeemReward (Guid campaignId, Guid ouId)
            {
                // Both Guids are boxed into the array in contract order, campaignId and then ouId.
                GenericInvoke("RedeemReward", new object[]{campaignId, ouId});
            }

            public bool CheckCanEditCampaign()
            {
                throw new NotSupportedException();
            }
        }
    }
}
