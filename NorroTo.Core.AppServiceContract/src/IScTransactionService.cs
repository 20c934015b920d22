/*
 * Defines the WCF contract for recording and removing transactions, listing and counting them, and
 * handling manual adjustments with their own criteria, result type, list and count. AddTransaction
 * and AddUserTransaction share the amount, type, reference and source arguments and differ only by
 * userCode. RemoveTransaction locates entries by the reference number and optional reference id
 * that both add methods take, since no add method returns a key. Listing methods share
 * SortingCriteria and PagingCriteria, while Count and CountUserTransaction take no paging so a
 * client can size its pages. Every operation declares the same five typed faults.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// Unlike the promotion contract, list operations here return a concrete List&lt;T&gt; rather
    /// than IList&lt;T&gt;.
    /// </summary>
    [ServiceContract]
    public interface IScTransactionService
    {
        /// <summary>
        /// Returns nothing, so refNo and refId, with refId allowed to be null, are a caller's only
        /// handle on this entry afterwards, for example when calling RemoveTransaction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string transactionSource);

        /// <summary>
        /// Same arguments as AddTransaction plus userCode, which names the user the entry is
        /// recorded against.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddUserTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string userCode, string transactionSource);

        /// <summary>
        /// Takes no transaction key; entries are matched by the reference pair given when they were
        /// added, and refId may be null just as it may be when adding.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void RemoveTransaction(string refNo, Guid? refId);

        /// <summary>
        /// Narrows the list by a TransactionSearchType and an optional date; the DateTimeOffset
        /// carries its UTC offset, so the caller's offset goes along with the value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<ScTransactionData> GetAllScTransactionSpec(TransactionSearchType type, DateTimeOffset? date, Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

        /// <summary>
        /// The unfiltered listing, with only sorting and paging applied.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<ScTransactionData> GetAllScTransaction(Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes no arguments, so it cannot be narrowed by type or date the way
        /// GetAllScTransactionSpec can; its signature pairs with GetAllScTransaction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count();
  

        /// <summary>
        /// Returns TransactionAdjustSearchOnlyData, a type separate from the TransactionAdjustData
        /// that AddAdjustUserTransaction accepts, so search results and adjustment input use
        /// different shapes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        List<TransactionAdjustSearchOnlyData> GetUserTransaction(TransactionAdjustCriteria searchCriteria, Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes the same TransactionAdjustCriteria as GetUserTransaction but no sorting or paging,
        /// giving the total across all pages of that search.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int CountUserTransaction(TransactionAdjustCriteria searchCriteria);

        /// <summary>
        /// Takes a whole TransactionAdjustData rather than the separate arguments of
        /// AddUserTransaction, and returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddAdjustUserTransaction(TransactionAdjustData data);
    }
}
