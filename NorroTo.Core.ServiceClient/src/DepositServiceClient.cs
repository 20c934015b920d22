/*
 * Gives the client synchronous access to the remote deposit service over WCF. That service covers
 * deposit transactions, the current user's bank account and OU bank account lookups. The
 * constructor fixes the endpoint from a base URL and adds a header-inserting behavior taken from
 * Unity. Each public method then forwards to Channel, which ClientBase creates through the
 * CreateChannel override. The nested channel maps each typed call to an operation name. It starts
 * the call with BeginInvoke, waits on an event that the completion callback sets, and finishes
 * with EndInvoke, so a call does not return until the service has answered or failed.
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
    using NorroTo.Core.AppServiceContract;
    using Unity;
    using DependencyAttribute = Unity.DependencyAttribute;

    #endregion

    public class DepositServiceClient : ClientBase<IDepositService>, IDepositService
    {
        /// <summary>
        /// The endpoint path is appended directly to baseUrl, so a baseUrl that ends in a slash
        /// produces a double slash before Modules.
        /// </summary>
        public DepositServiceClient(
            IUnityContainer container,
            [Dependency("BaseUrl")] string baseUrl,
            [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Rennotia.AppService/DepositService.svc"))
        {
            // The Behaviors property is read by reflection from the endpoint's runtime type.
            // GetDeclaredProperty ignores inherited properties, and the cast requires an
            // ICollection of IEndpointBehavior. The behavior is added in the constructor, so it is
            // on the endpoint before the first call reaches Channel.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((ICollection<IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(behavior);
        }

        /// <summary>
        /// smsId is nullable; when it has no value, it is forwarded as a null argument.
        /// </summary>
        public void Accept(Guid id, Guid? smsId)
        {
            Channel.Accept(id, smsId);
        }

        public void AddDepositTransaction(DepositTransactionData data)
        {
            Channel.AddDepositTransaction(data);
        }

        public void AddUserBankAccount(BusinessEntityBankAccountUpdateRequest request)
        {
            Channel.AddUserBankAccount(request);
        }

        /// <summary>
        /// This operation takes no parameters, and the nested channel sends it an empty argument
        /// array.
        /// </summary>
        public Boolean CheckHasBankAccount()
        {
            return Channel.CheckHasBankAccount();
        }

        public Int32 Count(DepositTransactionCriteria criteria)
        {
            return Channel.Count(criteria);
        }

        public Int32 CountUserDepositTransaction()
        {
            return Channel.CountUserDepositTransaction();
        }

        public IList<DepositTransactionData> FindDepositTransaction(DepositTransactionCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindDepositTransaction(criteria, sortingCriteria, pagingCriteria);
        }

        public BusinessEntityBankAccountData01 GetCurrentUserBankAccount()
        {
            return Channel.GetCurrentUserBankAccount();
        }

        public DepositTransactionData GetDepositTransaction(Guid id)
        {
            return Channel.GetDepositTransaction(id);
        }

        public IList<OuBankAccountDisplayData> GetOuBankAccount(OuBankAccountCriteria criteria)
        {
            return Channel.GetOuBankAccount(criteria);
        }

        public IList<DepositTransactionData> GetUserDepositTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetUserDepositTransaction(sortingCriteria, pagingCriteria);
        }

        public void Reject(Guid id)
        {
            Channel.Reject(id);
        }

        public void UpdateDescription(DepositTransactionData data)
        {
            Channel.UpdateDescription(data);
        }

        /// <summary>
        /// ClientBase invokes this when Channel is first used, which routes every forwarded method
        /// through DepositServiceClientChannel.
        /// </summary>
        protected override IDepositService CreateChannel()
        {
            return new DepositServiceClientChannel(this);
        }

        private class DepositServiceClientChannel : ChannelBase<IDepositService>, IDepositService
        {
            public DepositServiceClientChannel(ClientBase<IDepositService> client) : base(client)
            {
            }

            /// <summary>
            /// BeginInvoke and EndInvoke look the operation up by name, so name must match the
            /// contract and list must match its parameter order. WaitOne has no timeout of its own
            /// and returns only after the callback sets the event. Because a manual-reset event
            /// stays signaled, a callback that completes before WaitOne is still seen.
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
                // The result arrives as object and is cast to T1; for Boolean or Int32, a null
                // result fails at this cast.
                return (T1)EndInvoke(name, list, ar);
            }

            /// <summary>
            /// This is the blocking pattern for operations with no return value. EndInvoke still
            /// runs, because a failed operation's error is raised from it.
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

            public bool CheckHasBankAccount()
            {
                // With no arguments, the params array is empty, so BeginInvoke receives a
                // zero-length argument list.
                return GenericInvokeReturn<Boolean>("CheckHasBankAccount");
            }

            public void AddUserBankAccount(BusinessEntityBankAccountUpdateRequest request)
            {
                GenericInvoke("AddUserBankAccount", request);
            }

            public IList<OuBankAccountDisplayData> GetOuBankAccount(OuBankAccountCriteria criteria)
            {
                return GenericInvokeReturn<IList<OuBankAccountDisplayData>>("GetOuBankAccount", criteria);
            }

            public void AddDepositTransaction(DepositTransactionData data)
            {
                GenericInvoke("AddDepositTransaction", data);
            }

            public IList<DepositTransactionData> FindDepositTransaction(DepositTransactionCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return GenericInvokeReturn<IList<DepositTransactionData>>("FindDepositTransaction", criteria, sortingCriteria, pagingCriteria);
            }

            public DepositTransactionData GetDepositTransaction(Guid id)
            {
                // The Guid is boxed into the argument array and sent as the single parameter of
                // GetDepositTransaction.
                return GenericInvokeReturn<DepositTransactionData>("GetDepositTransaction", id);
            }

            public void Accept(Guid id, Guid? smsId)
            {
                // Both values go in contract order. A smsId without a value boxes to null, so the
                // array holds id followed by null.
                GenericInvoke("Accept", id, smsId);
            }

            public void Reject(Guid id)
            {
                GenericInvoke("Reject", id);
            }

            public BusinessEntityBankAccountData01 GetCurrentUserBankAccount()
            {
                return GenericInvokeReturn<BusinessEntityBankAccountData01>("GetCurrentUserBankAccount");
            }

            public int Count(DepositTransactionCriteria criteria)
            {
                // Count and CountUserDepositTransaction both unbox the reply to Int32, so a null
                // reply would fail at the cast in GenericInvokeReturn.
                return GenericInvokeReturn<Int32>("Count", criteria);
            }

            public void UpdateDescription(DepositTransactionData data)
            {
                GenericInvoke("UpdateDescription", data);
            }

            public IList<DepositTransactionData> GetUserDepositTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                // Only sorting and paging are sent; no criteria object is part of this operation's
                // argument list.
                return GenericInvokeReturn<IList<DepositTransactionData>>("GetUserDepositTransaction", sortingCriteria, pagingCriteria);
            }

            public int CountUserDepositTransaction()
            {
                return GenericInvokeReturn<Int32>("CountUserDepositTransaction");
            }
        }
    }
}
