/*
 * Declares the WCF contract for audit log entries. It covers adding and updating through a shared
 * request type, counting and finding by AuditLogCriteria01, and listing all entries and all
 * categories. Every operation declares the same five fault types as the other contracts in this
 * namespace. No operation is one-way, so callers of Add and Update wait for the reply and can
 * receive those faults.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    [ServiceContract]
    public interface IAuditLogService
    {
        /// <summary>
        /// Add and Update take the same AuditLogUpdateRequest type, so a change to it alters both
        /// operations' messages.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void Add(AuditLogUpdateRequest auditLog);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void Update(AuditLogUpdateRequest auditLog);
        
        /// <summary>
        /// Takes the same criteria type as Find but no sorting or paging, since those do not change
        /// how many entries match.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int Count(AuditLogCriteria01 criteria); 
          
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<AuditLogData01> Find(AuditLogCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// GetAll and GetAllCategory take no parameters, so their results cannot be narrowed or
        /// split and are bounded only by the binding's message size limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<AuditLogData01> GetAll();

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<AuditLogCategoryData01> GetAllCategory();
    }
}
