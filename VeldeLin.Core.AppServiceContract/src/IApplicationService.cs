/*
 * Declares the WCF contract for one service that finds, counts, adds, updates and removes
 * applications, operations, roles and ACL entries, using the request, data and criteria types from
 * the imported namespaces. Every operation declares the same five fault types, so a client built
 * from the contract's metadata can receive any of them as a typed fault from any call. No
 * operation sets IsOneWay, so even the void ones are request-reply: the caller waits for the reply
 * and can get faults back. Find operations that take sorting and paging criteria have count
 * operations taking the same criteria type without them.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core;
using Alrato.Core.Data;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// Marking the interface as a service contract exposes each OperationContract member as an
    /// operation. WCF names operations after their methods by default, so a method name overloaded
    /// here would need an explicit Name on one of the overloads to keep operation names unique.
    /// </summary>
    [ServiceContract]
    public interface IApplicationService
    {
        /// <summary>
        /// The criteria filter the records, and the separate sorting and paging objects order and
        /// slice the result. Each fault attribute adds its detail type to the contract; a type not
        /// listed here cannot be caught by clients as a typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ApplicationData01> Find(ApplicationCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Has no criteria, sorting or paging parameters, so the caller cannot narrow or split the
        /// result. It comes back in one reply, bounded by the binding's message size limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ApplicationData01> GetAll();

        /// <summary>
        /// Takes the same ApplicationCriteria01 type as Find but no sorting or paging, since those
        /// do not change how many records match.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int Count(ApplicationCriteria01 criteria);

        /// <summary>
        /// AddOperation and UpdateOperation share the OperationUpdateRequest type, so changing that
        /// type changes the messages of both operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void AddOperation(OperationUpdateRequest operationRequest);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void UpdateOperation(OperationUpdateRequest operationRequest);

        /// <summary>
        /// The parentRole is typed as OperationData01, like the list items, and one application
        /// code covers the whole call. WCF wraps all three parameters into one request message, so
        /// the service works on deserialized copies, not the caller's instances.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void RemoveOperation(OperationData01 parentRole, IList<OperationData01> list, string appCode);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<OperationData01> FindOperationData01(OperationCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Has the same parameter and return types as FindOperationData01, so clients tell the two
        /// apart only by operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<OperationData01> FindApplicationOperations(OperationCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes the OperationCriteria01 type that the two operation finders use, without their
        /// sorting and paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int CountOperation(OperationCriteria01 operationCriteria);

        /// <summary>
        /// Also takes OperationCriteria01, under a parameter name different from CountOperation's,
        /// so the two counts differ only by operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int CountRoleOperation(OperationCriteria01 roleOperationSearchCriteria);

        /// <summary>
        /// AddRole and UpdateRole share the RoleUpdateRequest type, so changing it alters both
        /// messages.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void AddRole(RoleUpdateRequest request);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void UpdateRole(RoleUpdateRequest request);

        /// <summary>
        /// Roles are identified by code strings, with a single application code for the whole list,
        /// so one call cannot span two application codes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void RemoveRole(IList<string> roleCodes, string applicationCode);

        /// <summary>
        /// Takes OperationCriteria01 rather than a role-specific criteria type, the same type that
        /// the operation finders use.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<RoleData01> FindRoleData01(OperationCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes the same OperationCriteria01 type as FindRoleData01, without sorting or paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int CountRole(OperationCriteria01 RoleSearchCriteria);

        /// <summary>
        /// Unlike the other find operations, it takes ApplicationCriteria01 and has no sorting or
        /// paging parameters, so the whole matching set comes back in one reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<RoleData01> FindApplicationRole(ApplicationCriteria01 criteria);

        /// <summary>
        /// ACL queries use their own ACLCriteria01 type, which is shared with CountACL.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ACLData01> FindACL(ACLCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        int CountACL(ACLCriteria01 criteria);

        /// <summary>
        /// AddACL and UpdateACL share the ACLUpdateRequest type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void AddACL(ACLUpdateRequest request);

        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void UpdateACL(ACLUpdateRequest request);

        /// <summary>
        /// ACL entries are identified by long ids with one sourceCode per call. The parameter is
        /// the concrete List&lt;long&gt;, which WCF serializes as a collection, so generated
        /// proxies may expose it as an array or a list depending on proxy settings.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void RemoveACL(List<long> ids, string sourceCode);

        /// <summary>
        /// Operations are passed as code strings, and every code in the list shares the one
        /// application code and role code given for the call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(ValidationResults))]
        [FaultContract(typeof(UserNotLoginException))]
        void AddOperations(string applicationCode, string roleCode, IList<string> operations);
    }
}
