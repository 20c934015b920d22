/*
 * Provides a blocking WCF client for the play statistics service. The constructor targets
 * PlayStatisticsService.svc under the injected base URL with the injected binding. It also adds a
 * message header behavior resolved from the Unity container, which the endpoint must hold before
 * its first call. Each public method passes its arguments unchanged to Channel, and the base class
 * obtains Channel from CreateChannel. The nested channel turns every operation into a named
 * BeginInvoke, blocks on a ManualResetEvent until the completion callback fires, and returns
 * EndInvoke's result cast to the expected type.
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
    public class PlayStatisticsServiceClient : ClientBase<IPlayStatisticsService>, IPlayStatisticsService
    {
        /// <summary>
        /// The two named dependencies must be registered in the container before this client is
        /// resolved. The path is joined to baseUrl after a slash, so the base URL should not end in
        /// one.
        /// </summary>
        public PlayStatisticsServiceClient
        (IUnityContainer container
        , [Dependency("BaseUrl")]string baseUrl
        , [Dependency("BaseBinding")]System.ServiceModel.Channels.Binding binding
        ) : base
        (binding
        , new EndpointAddress($"{baseUrl}/Modules/Rennotia.Lf.AppService/PlayStatisticsService.svc")
        )
        {
             // Behaviors is found by reflection on the endpoint's runtime type and must hold a
             // KeyedCollection keyed by Type. Otherwise the casts throw InvalidCastException, or a
             // null property throws NullReferenceException. Adding happens before Channel is first
             // used, so the behavior is applied when the factory opens.
             MessageHeaderInserterBehavior behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((System.Collections.ObjectModel.Collection<IEndpointBehavior>)((System.Collections.ObjectModel.KeyedCollection<System.Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint))).Add(behavior);
        }
  
        public int CountUserStatistics()
        {
            return Channel.CountUserStatistics();
        }

        public TotalCampaignStatistics GetAllCampaignStatistics (Guid campaignId)
        {
            return Channel.GetAllCampaignStatistics (campaignId);
        }

        public List<CampaignWinnerStatisticsData> GetCampaignWinnerStatistics()
        {
            return Channel.GetCampaignWinnerStatistics();
        }

        /// <summary>
        /// searctType, the nullable date and both criteria objects go to the channel exactly as
        /// given.
        /// </summary>
        public List<NorroTo.Core.ScTransactionData> GetGameHistory (NorroTo.Core.TransactionSearchType searctType, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetGameHistory (searctType, date, sortingCriteria, pagingCriteria);
        }

        public List<PlayStatistics> GetJackpotStatistics()
        {
            return Channel.GetJackpotStatistics();
        }

        public TotalPlayStatistics GetPreviousPlayStatistics (DateTimeOffset? lastQuery)
        {
            return Channel.GetPreviousPlayStatistics (lastQuery);
        }

        public TotalPlayStatistics GetPreviousPlayStatisticsRecords (DateTimeOffset? lastQuery, int records)
        {
            return Channel.GetPreviousPlayStatisticsRecords (lastQuery, records);
        }

        public List<PlayStatistics> GetUserPlayStatistics (SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetUserPlayStatistics (sortingCriteria, pagingCriteria);
        }
        /// <summary>
        /// Channel on the base class uses this override, so every call above reaches the nested
        /// channel class.
        /// </summary>
        protected override IPlayStatisticsService CreateChannel()
        {
            return new PlayStatisticsServiceClientClientChannel(this);
        }

        class PlayStatisticsServiceClientClientChannel : ChannelBase<IPlayStatisticsService>, IPlayStatisticsService
        {
            public PlayStatisticsServiceClientClientChannel(ClientBase<IPlayStatisticsService> client) : base(client)
            {
            }


            /// <summary>
            /// Starts the operation by name and blocks until its callback stores the IAsyncResult
            /// and signals. After that, EndInvoke yields the reply or throws the remote failure.
            /// The cast to T1 unboxes value replies such as int, and for reference types it is a
            /// plain conversion.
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
            /// Mirrors GenericInvokeReturn for operations with no reply. The EndInvoke call still
            /// rethrows a failed call.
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
            /// A DateTimeOffset? without a value boxes to null, so a null lastQuery becomes a null
            /// element in the argument array.
            /// </summary>
            public TotalPlayStatistics GetPreviousPlayStatistics (DateTimeOffset? lastQuery)
            {
                 return GenericInvokeReturn<TotalPlayStatistics>("GetPreviousPlayStatistics", new object[]{lastQuery});
            }

            public List<PlayStatistics> GetUserPlayStatistics (SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                 return GenericInvokeReturn<List<PlayStatistics>>("GetUserPlayStatistics", new object[]{sortingCriteria, pagingCriteria});
            }

            public List<PlayStatistics> GetJackpotStatistics ()
            {
                 return GenericInvokeReturn<List<PlayStatistics>>("GetJackpotStatistics");
            }

            public TotalCampaignStatistics GetAllCampaignStatistics (Guid campaignId)
            {
                 return GenericInvokeReturn<TotalCampaignStatistics>("GetAllCampaignStatistics", new object[]{campaignId});
            }

            public List<CampaignWinnerStatisticsData> GetCampaignWinnerStatistics ()
            {
                 return GenericInvokeReturn<List<CampaignWinnerStatisticsData>>("GetCampaignWinnerStatistics");
            }

            /// <summary>
            /// With no arguments, params gives an empty array. The int reply is unboxed by the
            /// cast, and a null reply would throw.
            /// </summary>
            public int CountUserStatistics ()
            {
                 return GenericInvokeReturn<int>("CountUserStatistics");
            }

            /// <summary>
            /// The four values are sent by position: searctType, date, sortingCriteria,
            /// pagingCriteria. The array order must match the contract's parameter order, or the
            /// server would bind them to the wrong parameters.
            /// </summary>
            public List<NorroTo.Core.ScTransactionData> GetGameHistory (NorroTo.Core.TransactionSearchType searctType, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                 return GenericInvokeReturn<List<NorroTo.Core.ScTransactionData>>("GetGameHistory", new object[]{searctType, date, sortingCriteria, pagingCriteria});
            }

            public TotalPlayStatistics GetPreviousPlayStatisticsRecords (DateTimeOffset? lastQuery, int records)
            {
                 // records is boxed as an int beside the nullable lastQuery. The name string must
                 // match the contract operation exactly, since BeginInvoke resolves the operation
                 // by name.
                 return GenericInvokeReturn<TotalPlayStatistics>("GetPreviousPlayStatisticsRecords", new object[]{lastQuery, records});
            }
        }
    }
}
