/*
 * WCF service contract for bank records, offering add, update, remove, count and a sorted, paged
 * find. Every operation repeats the same five FaultContract declarations, so a client can receive
 * any of those detail types as a typed fault from any call. Count and Find take the same
 * BankCriteria01 type, so one filter can drive both a total and a single page of rows.
 */
using Alrato.Core;
using Alrato.Core.Data;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeLin.En.AppServiceContract
{
    [ServiceContract]
    public interface IBankService
    {
        /// <summary>
        /// Takes a BankUpdateRequest, which carries no Id; the operation returns nothing, so the
        /// client learns of a failure only through one of the declared faults.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void Add(BankUpdateRequest request);

        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void Update(BankUpdateRequest request);

        /// <summary>
        /// Takes a single string; nothing in the contract fixes how that string names the banks to
        /// remove.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void Remove(string codes);

        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        int Count(BankCriteria01 criteria);

        /// <summary>
        /// Sorting and paging travel as separate arguments apart from the filter, and rows come
        /// back as BankData01, which unlike the update request includes the Guid Id.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<BankData01> Find(BankCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);
    }
}
