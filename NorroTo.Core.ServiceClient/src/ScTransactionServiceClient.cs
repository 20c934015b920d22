/*
 * Gives a blocking client for a remote transaction service that adds and removes transactions and
 * lists and counts them with sorting and paging. The constructor points ClientBase at a fixed path
 * under the injected base URL and attaches a header-inserting behavior resolved from the Unity
 * container. Each public method forwards its arguments unchanged to Channel. ClientBase builds
 * that Channel through CreateChannel, which returns the nested channel class. That class sends
 * each call by operation name through two helpers that block until the asynchronous reply has
 * arrived.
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
    public class ScTransactionServiceClient : ClientBase<IScTransactionService>, IScTransactionService
    {
        /// <summary>
        /// The base URL and binding come from Unity registrations named "BaseUrl" and
        /// "BaseBinding". The service path is concatenated with no separator check.
        /// </summary>
        public ScTransactionServiceClient(IUnityContainer container, [Dependency("BaseUrl")] string baseUrl, [Dependency("BaseBinding")] Binding binding)
            : base(binding, new EndpointAddress(baseUrl + "/Modules/Sg.AppService/ScTransactionService.svc"))
        {
            // A new behavior is resolved for each client and added by reflection to the Behaviors
            // property declared on the endpoint's runtime type. If that exact type does not
            // declare the property, GetDeclaredProperty yields null and the constructor throws
            // NullReferenceException.
            var behavior = container.Resolve<MessageHeaderInserterBehavior>();
            ((KeyedCollection<Type, IEndpointBehavior>)this.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(this.Endpoint)).Add(behavior);
        }

        public void AddAdjustUserTransaction(TransactionAdjustData data)
        {
            Channel.AddAdjustUserTransaction(data);
        }

        /// <summary>
        /// refNo, refId and transactionSource are sent as given, nulls included. RemoveTransaction
        /// takes the same refNo and refId parameters.
        /// </summary>
        public void AddTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string transactionSource)
        {
            Channel.AddTransaction(amount, transactionType, refNo, refId, transactionSource);
        }

        public void AddUserTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string userCode, string transactionSource)
        {
            Channel.AddUserTransaction(amount, transactionType, refNo, refId, userCode, transactionSource);
        }

        public int Count()
        {
            return Channel.Count();
        }

        public int CountUserTransaction(TransactionAdjustCriteria searchCriteria)
        {
            return Channel.CountUserTransaction(searchCriteria);
        }

        /// <summary>
        /// The sorting and paging objects are forwarded untouched, and no defaults are filled in on
        /// the client side.
        /// </summary>
        public List<ScTransactionData> GetAllScTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetAllScTransaction(sortingCriteria, pagingCriteria);
        }

        public List<ScTransactionData> GetAllScTransactionSpec(TransactionSearchType type, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetAllScTransactionSpec(type, date, sortingCriteria, pagingCriteria);
        }

        public List<TransactionAdjustSearchOnlyData> GetUserTransaction(TransactionAdjustCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.GetUserTransaction(searchCriteria, sortingCriteria, pagingCriteria);
        }

        public void RemoveTransaction(string refNo, Guid? refId)
        {
            Channel.RemoveTransaction(refNo, refId);
        }

        /// <summary>
        /// Supplies the Channel that every public method above calls into.
        /// </summary>
        protected override IScTransactionService CreateChannel()
        {
            return new ScTransactionServiceClientChannel(this);
        }

        /// <summary>
        /// Maps each contract method to a remote operation by its string name. A misspelled name
        /// would fail only when that method is called.
        /// </summary>
        private class ScTransactionServiceClientChannel : ChannelBase<IScTransactionService>, IScTransactionService
        {
            public ScTransactionServiceClientChannel(ClientBase<IScTransactionService> client)
                : base(client)
            {
            }

            /// <summary>
            /// Count and CountUserTransaction use int for T1, so EndInvoke must return a boxed int.
            /// A null result would make the unboxing cast throw NullReferenceException.
            /// </summary>
            T1 GenericInvokeReturn<T1>(string name, params object[] list)
            {
                IAsyncResult asyncResult = null;
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                // The callback can run on another thread, which is why the IAsyncResult is handed
                // back through a captured variable and signalled with the event.
                BeginInvoke(name, list, (t) =>
                {
                    asyncResult = t;
                    resetEvent.Set();
                }, null);
                // This wait is what makes the call synchronous. Without it, asyncResult could
                // still be null when EndInvoke runs.
                resetEvent.WaitOne();
                return (T1)base.EndInvoke(name, list, asyncResult);
            }

            /// <summary>
            /// Runs the same sequence for void operations and discards EndInvoke's result, but it
            /// still surfaces errors.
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
            /// The five arguments become { amount, transactionType, refNo, refId, transactionSource
            /// }, with value types boxed, and the order must match the remote operation's
            /// parameters.
            /// </summary>
            public void AddTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string transactionSource)
            {
                this.GenericInvoke("AddTransaction", amount, transactionType, refNo, refId, transactionSource);
            }

            public void RemoveTransaction(string refNo, Guid? refId)
            {
                this.GenericInvoke("RemoveTransaction", refNo, refId);
            }

            public List<ScTransactionData> GetAllScTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return this.GenericInvokeReturn<List<ScTransactionData>>("GetAllScTransaction", sortingCriteria, pagingCriteria);
            }

            public List<ScTransactionData> GetAllScTransactionSpec(TransactionSearchType type, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                // A null date is sent as a null element of the argument array.
                return this.GenericInvokeReturn<List<ScTransactionData>>("GetAllScTransactionSpec", type, date, sortingCriteria, pagingCriteria);
            }

            /// <summary>
            /// Invokes "Count" with an empty argument array.
            /// </summary>
            public int Count()
            {
                return this.GenericInvokeReturn<int>("Count");
            }

            public void AddUserTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string userCode, string transactionSource)
            {
                this.GenericInvoke("AddUserTransaction", amount, transactionType, refNo, refId, userCode, transactionSource);
            }

            public List<TransactionAdjustSearchOnlyData> GetUserTransaction(TransactionAdjustCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
            {
                return this.GenericInvokeReturn<List<TransactionAdjustSearchOnlyData>>("GetUserTransaction", searchCriteria, sortingCriteria, pagingCriteria);
            }

            public int CountUserTransaction(TransactionAdjustCriteria searchCriteria)
            {
                return this.GenericInvokeReturn<int>("CountUserTransaction", searchCriteria);
            }

            public void AddAdjustUserTransaction(TransactionAdjustData data)
            {
                // The whole TransactionAdjustData object is sent as a single argument.
                this.GenericInvoke("AddAdjustUserTransaction", data);
            }
        }
    }
}
