/*
 * Defines the WCF contract through which clients create, change, delete and search promotion
 * messages, and fetch the list the service calls active. Find and Count take the same criteria
 * type, so a client can show one page of results and size its pager from one filter. Every
 * operation declares the same five typed faults, so a client can catch FaultException<T> to tell
 * validation failures, security failures and calls made without a login apart from a generic
 * fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// Only members marked [OperationContract] are exposed through this [ServiceContract], so a new
    /// method added here without that attribute would not reach callers.
    /// </summary>
    [ServiceContract]
    public interface IPromotionMessageService
    {
        /// <summary>
        /// Returns a Guid, the same key type that Remove takes, so a caller that keeps this value
        /// can delete the record later without a search.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        Guid Add(PromotionMessageData data);

        /// <summary>
        /// There is no separate id argument, so whatever identifies the record being changed has to
        /// travel inside data.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Update(PromotionMessageData data);

        /// <summary>
        /// The only operation here that works from a bare key rather than a data or criteria
        /// object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Remove(Guid id);

        /// <summary>
        /// Results come back one page at a time as set by pagingCriteria, in the order set by
        /// sortingCriteria; the filter itself is the same PromotionMessageCriteria that Count
        /// accepts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<PromotionMessageData> Find(PromotionMessageCriteria criteria, Alrato.Core.Data.SortingCriteria sortingCriteria, Alrato.Core.Data.PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes no sorting or paging, so with the same criteria passed to Find it gives the total
        /// across all pages.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count(PromotionMessageCriteria criteria);

        /// <summary>
        /// Takes no criteria, sorting or paging, so the whole list comes back in one call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<PromotionMessageData> GetAllActiveMessage();
        
    }
}
