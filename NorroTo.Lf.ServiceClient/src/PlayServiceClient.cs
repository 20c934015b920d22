/*
 * Wraps the remote play service in a blocking WCF client. Construction points the endpoint at the
 * PlayService path under the injected base URL and adds the message header behavior taken from the
 * Unity container. Public methods only forward to Channel. The base class gets Channel from
 * CreateChannel, which returns the nested channel. That channel runs each operation as a named
 * BeginInvoke, waits on an event for the callback, and then finishes with EndInvoke.
 */
using System;
using System.Collections.Generic;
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
    public class PlayServiceClient : ClientBase<IPlayService>, IPlayService
    {
        /// <summary>
        /// BaseUrl and BaseBinding must both be registered by name. The address is the base URL
        /// followed by "/Modules/Rennotia.Lf.AppService/PlayService.svc", so a trailing slash on
        /// the base URL doubles the slash.
        /// </summary>
        public PlayServiceClient
        (IUnityContainer container
        , [Dependency("BaseUrl")]string baseUrl
        , [Dependency("BaseBinding")]System.ServiceModel.Channels.Binding binding
        ) : base
        (binding
        , new EndpointAddress($"{baseUrl}/Modules/Rennotia.Lf.AppService/PlayService.svc")
        )
        {
             // The behavior is added before the first call through Channel opens the factory. The
             // reflected Behaviors value is keyed by behavior type, so only one behavior of this
             // type can be added, and a second Add throws.
             MessageHeaderInserterBehavior behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((System.Collections.ObjectModel.Collection<IEndpointBehavior>)((System.Collections.ObjectModel.KeyedCollection<System.Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint))).Add(behavior);
        }
  
        public PlayData Choose (int choice, Guid gameItemId)
        {
            return Channel.Choose (choice, gameItemId);
        }

        public PlayData CheckGamePending()
        {
            return Channel.CheckGamePending();
        }

        public PlayData StartGame (decimal bet, DifficultyType difficulty)
        {
            return Channel.StartGame (bet, difficulty);
        }

        public PlayData StartGameCampaign (decimal bet, Guid campaignId, DifficultyType difficulty)
        {
            return Channel.StartGameCampaign (bet, campaignId, difficulty);
        }

        public PlayData TakePrize (Guid gameId)
        {
            return Channel.TakePrize (gameId);
        }

        public List<decimal> InitPrize (decimal bet, DifficultyType difficulty)
        {
            return Channel.InitPrize (bet, difficulty);
        }

        public PlayData CheckCampaignGamePending (Guid campaignId)
        {
            return Channel.CheckCampaignGamePending (campaignId);
        }

        public DateTimeOffset GetServerTime()
        {
            return Channel.GetServerTime();
        }

        public PlayData ForceEnd (Guid playId)
        {
            return Channel.ForceEnd (playId);
        }
        /// <summary>
        /// The base class's Channel property takes its proxy from here, so each public method above
        /// ends in the nested class below.
        /// </summary>
        protected override IPlayService CreateChannel()
        {
            return new PlayServiceClientClientChannel(this);
        }

        class PlayServiceClientClientChannel : ChannelBase<IPlayService>, IPlayService
        {
            public PlayServiceClientClientChannel(ClientBase<IPlayService> client) : base(client)
            {
            }


            /// <summary>
            /// WaitOne has no timeout of its own, so the caller stays blocked until the channel
            /// completes the call, either with a reply or with a failure that EndInvoke rethrows.
            /// The callback writes retValue before Set, which makes the value visible once WaitOne
            /// returns.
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
            /// Waits the same way for operations that return nothing, then calls EndInvoke so that
            /// a failure still surfaces as an exception.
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
            /// The operation is found by this exact name. choice is boxed as an int and gameItemId
            /// as a Guid, in the contract's parameter order.
            /// </summary>
            public PlayData Choose (int choice, Guid gameItemId)
            {
                 return GenericInvokeReturn<PlayData>("Choose", new object[]{choice, gameItemId});
            }

            public PlayData StartGame (decimal bet, DifficultyType difficulty)
            {
                 return GenericInvokeReturn<PlayData>("StartGame", new object[]{bet, difficulty});
            }

            public PlayData StartGameCampaign (decimal bet, Guid campaignId, DifficultyType difficulty)
            {
                 // Three arguments go in positional order: bet, campaignId, then difficulty.
                 // Swapping them would mismatch the contract.
                 return GenericInvokeReturn<PlayData>("StartGameCampaign", new object[]{bet, campaignId, difficulty});
            }

            public PlayData TakePrize (Guid gameId)
            {
                 return GenericInvokeReturn<PlayData>("TakePrize", new object[]{gameId});
            }

            public PlayData CheckGamePending ()
            {
                 // No arguments follow the name, so params gives an empty array for the
                 // parameterless operation.
                 return GenericInvokeReturn<PlayData>("CheckGamePending");
            }

            public List<decimal> InitPrize (decimal bet, DifficultyType difficulty)
            {
                 return GenericInvokeReturn<List<decimal>>("InitPrize", new object[]{bet, difficulty});
            }

            public PlayData CheckCampaignGamePending (Guid campaignId)
            {
                 return GenericInvokeReturn<PlayData>("CheckCampaignGamePending", new object[]{campaignId});
            }

            public DateTimeOffset GetServerTime ()
            {
                 // DateTimeOffset is a struct, so the cast unboxes the object from EndInvoke. A
                 // null reply would throw instead of giving a default value.
                 return GenericInvokeReturn<DateTimeOffset>("GetServerTime");
            }

            public PlayData ForceEnd (Guid playId)
            {
                 return GenericInvokeReturn<PlayData>("ForceEnd", new object[]{playId});
            }
        }
    }
}
