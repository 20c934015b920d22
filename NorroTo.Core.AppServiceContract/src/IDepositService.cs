/*
 * Declares the WCF operations for bank-transfer deposits: recording a deposit transaction, listing
 * and counting transactions, accepting or rejecting them, and managing the bank accounts involved.
 * There are two query families. Count and FindDepositTransaction are filtered by a
 * DepositTransactionCriteria, while CountUserDepositTransaction and GetUserDepositTransaction take
 * no filter argument. Paged reads take a SortingCriteria and a PagingCriteria. Each operation
 * lists the same five fault contracts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;
using VeldeLin.En;
using VeldeLin.En.AppServiceContract;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// WCF contract for deposits by bank transfer and the bank accounts they use; operations without a user argument act on the calling user.
    /// </summary>
    [ServiceContract]
    public interface IDepositService
    {
        /// <summary>
        /// The id is a Guid, like the one GetDepositTransaction takes. smsId is nullable, so the
        /// signature allows accepting without it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Accept(Guid id, Guid? smsId);

        /// <summary>
        /// Takes the same DepositTransactionData that the read operations return. Nothing comes
        /// back, so the stored record can only be seen by reading it back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddDepositTransaction(DepositTransactionData data);

        /// <summary>
        /// Input uses BusinessEntityBankAccountUpdateRequest, while GetCurrentUserBankAccount
        /// returns BusinessEntityBankAccountData01, so the write shape and the read shape differ.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddUserBankAccount(BusinessEntityBankAccountUpdateRequest request);

        /// <summary>
        /// Returns a bool, so a client can test for an account without fetching it through
        /// GetCurrentUserBankAccount.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        bool CheckHasBankAccount();

        /// <summary>
        /// Takes the same criteria as FindDepositTransaction, so the total can be paired with
        /// paging to work out the page count. For example, 45 rows at PageSize 20 give PageIndex 0,
        /// 1 and 2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count(DepositTransactionCriteria criteria);

        /// <summary>
        /// Pairs with GetUserDepositTransaction the way Count pairs with FindDepositTransaction.
        /// Neither of the two takes a user or filter argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int CountUserDepositTransaction();

        /// <summary>
        /// Filter, sort and page are three separate arguments. With PageIndex 2 and PageSize 10,
        /// the page holds rows 20 to 29 of the sorted result, counting from 0.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<DepositTransactionData> FindDepositTransaction(DepositTransactionCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Returns a single account, not a list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        BusinessEntityBankAccountData01 GetCurrentUserBankAccount();

        /// <summary>
        /// Reads one transaction by its Guid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        DepositTransactionData GetDepositTransaction(Guid id);

        /// <summary>
        /// Returns display records chosen by their own criteria type. This is kept apart from the
        /// user's bank-account operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<OuBankAccountDisplayData> GetOuBankAccount(OuBankAccountCriteria criteria);

        /// <summary>
        /// Sorted and paged like FindDepositTransaction, but without a filter argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<DepositTransactionData> GetUserDepositTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes only the id, unlike Accept, which also takes the optional smsId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Reject(Guid id);

        /// <summary>
        /// Takes a whole DepositTransactionData. The contract does not state which of its fields
        /// are applied.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdateDescription(DepositTransactionData data);
    }
}
