/*
 * Gives a blocking client for a remote user-profile service covering profile and user lookup, PIN
 * handling, the coin total, and email and player-name updates. The constructor points ClientBase
 * at a fixed path under the injected base URL and attaches a header behavior from the Unity
 * container. Public methods forward to Channel, except ConfirmedUpdateEmail, which throws
 * NotSupportedException in both the client and the channel and sends nothing. UpdateEmail exists
 * as a public void method and as the interface's SendEmailResult version, and both end in the
 * channel's "UpdateEmail" call, which blocks until the reply arrives.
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

namespace NorroTo.Core.ServiceClient
{
    public class UserProfileServiceClient : ClientBase<IUserProfileService>, IUserProfileService
    {
        /// <summary>
        /// The service path is appended directly to baseUrl, and the binding comes from the
        /// "BaseBinding" registration.
        /// </summary>
        public UserProfileServiceClient(IUnityContainer container, [Dependency("BaseUrl")] string baseUrl, [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Sg.AppService/UserProfileService.svc"))
        {
            // The behavior is added by reflection to the type-keyed Behaviors collection, so only
            // one behavior of this type can be present.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((KeyedCollection<Type, IEndpointBehavior>)this.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(this.Endpoint)).Add(behavior);
        }

        public void AddUser(UserProfileData userData)
        {
            Channel.AddUser(userData);
        }

        /// <summary>
        /// The bool comes back boxed and is unboxed by the helper's cast, so a null reply would
        /// throw.
        /// </summary>
        public bool CheckPin(string pin)
        {
            return Channel.CheckPin(pin);
        }

        /// <summary>
        /// Throws on every call, and no request reaches the service.
        /// </summary>
        public void ConfirmedUpdateEmail(Guid token)
        {
            throw new NotSupportedException();
        }

        public UserProfileData GetCurrentProfile()
        {
            return Channel.GetCurrentProfile();
        }

        public string GetPin()
        {
            return Channel.GetPin();
        }

        public decimal GetTotalCoins()
        {
            return Channel.GetTotalCoins();
        }

        public SendEmailResult RecoveryPin()
        {
            return Channel.RecoveryPin();
        }

        /// <summary>
        /// Calls the interface's UpdateEmail through Channel and discards the SendEmailResult it
        /// returns.
        /// </summary>
        public void UpdateEmail(string newEmail)
        {
            Channel.UpdateEmail(newEmail);
        }
        
        public void UpdatePin(string pin)
        {
            Channel.UpdatePin(pin);
        }

        public void UpdatePlayerName(string playerName)
        {
            Channel.UpdatePlayerName(playerName);
        }

        /// <summary>
        /// This explicit implementation is reached only through an IUserProfileService reference,
        /// and callers using that reference get the SendEmailResult back.
        /// </summary>
        SendEmailResult IUserProfileService.UpdateEmail(string newEmail)
        {
            return Channel.UpdateEmail(newEmail);
        }

        /// <summary>
        /// Forwards the search, sorting and paging objects unchanged; CountUser takes the same
        /// search criteria.
        /// </summary>
        public IList<NorroToUserData> FindUser(NorroToUserCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindUser(searchCriteria, sortingCriteria, pagingCriteria);
        }

        public int CountUser(NorroToUserCriteria searchCriteria)
        {
            return Channel.CountUser(searchCriteria);
        }

        public NorroToUserData GetUser(string userCode)
        {
            return Channel.GetUser(userCode);
        }

        public void SetEnableAutoPin(bool isEnable)
        {
            Channel.SetEnableAutoPin(isEnable);
        }

        /// <summary>
        /// Supplies the Channel that every forwarding method above uses.
        /// </summary>
        protected override IUserProfileService CreateChannel()
        {
            return new UserProfileServiceClientChannel(this);
        }

        /// <summary>
        /// Maps each contract method to a remote operation by its string name.
        /// </summary>
        private class UserProfileServiceClientChannel : ChannelBase<IUserProfileService>, IUserProfileService
        {
            public UserProfileServiceClientChannel(ClientBase<IUserProfileService> client)
                : base(client)
            {
            }

            /// <summary>
            /// Blocks on the event until the callback delivers the IAsyncResult, then casts
            /// EndInvoke's object to T1. Any fault is thrown from EndInvoke on this thread.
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
                resetEvent.WaitOne();
                return (T1)base.EndInvoke(name, list, asyncResult);
            }

            /// <summary>
            /// Same blocking sequence without a result, and EndInvoke is still required so that
            /// errors reach the caller.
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

            public void AddUser(UserProfileData userData)
            {
                this.GenericInvoke("AddUser", userData);
            }

            public UserProfileData GetCurrentProfile()
            {
                return this.GenericInvokeReturn<UserProfileData>("GetCurrentProfile");
            }

            /// <summary>
            /// The reply must be a boxed decimal, because unboxing a different numeric type throws
            /// InvalidCastException.
            /// </summary>
            public decimal GetTotalCoins()
            {
                return this.GenericInvokeReturn<decimal>("GetTotalCoins");
            }

            public void UpdatePin(string pin)
            {
                this.GenericInvoke("UpdatePin", pin);
            }

            public void UpdatePlayerName(string playerName)
            {
                this.GenericInvoke("UpdatePlayerName", playerName);
            }

            public bool CheckPin(string pin)
            {
                return this.GenericInvokeReturn<bool>("CheckPin", pin);
            }

            /// <summary>
            /// Sends "UpdateEmail" like the explicit version but drops the result. The client's
            /// Channel is typed as the interface, so its calls go to the explicit version.
            /// </summary>
            public void UpdateEmail(string email)
            {
                this.GenericInvoke("UpdateEmail", email);
            }

            /// <summary>
            /// Shares the operation name "UpdateEmail" with the void method above, and only the
            /// return handling differs.
            /// </summary>
            SendEmailResult IUserProfileService.UpdateEmail(string newEmail)
            {
                return this.GenericInvokeReturn<SendEmailResult>("UpdateEmail", newEmail);
            }

            /// <summary>
            /// Throws for every token, without sending a request.
            /// </summary>
            public void ConfirmedUpdateEmail(Guid token)
            {
                throw new NotSupportedException();
            }

            public string GetPin()
            {
                return this.GenericInvokeReturn<string>("GetPin");
            }

            public SendEmailResult RecoveryPin()
            {
                return this.GenericInvokeReturn<SendEmailResult>("RecoveryPin");
            }

            public IList<NorroToUserData> FindUser(NorroToUserCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                // The three criteria objects are sent in this order as one argument array.
                return this.GenericInvokeReturn<IList<NorroToUserData>>("FindUser", searchCriteria,  sortingCriteria, pagingCriteria);
            }

            public int CountUser(NorroToUserCriteria searchCriteria)
            {
                return this.GenericInvokeReturn<int>("CountUser", searchCriteria);
            }

            public NorroToUserData GetUser(string userCode)
            {
                // userCode is sent as given, including null.
                return this.GenericInvokeReturn<NorroToUserData>("GetUser", userCode);
            }

            public void SetEnableAutoPin(bool isEnable)
            {
                this.GenericInvoke("SetEnableAutoPin", isEnable);
            }
        }
    }
}
