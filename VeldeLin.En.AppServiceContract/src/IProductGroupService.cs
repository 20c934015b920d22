/*
 * WCF service contract for product groups. Add and update share one ProductGroupUpdateRequest
 * type, removal takes a single code, and every finder takes ProductGroupCriteria01 plus separate
 * sorting and paging arguments, so reads can be filtered by parent group code, root status and
 * active flag. Every operation declares the same five fault types; the FaultContract attributes
 * appear in a different order on some methods, which has no effect in WCF. ValidationResult here
 * resolves to the System.ComponentModel.DataAnnotations type through the using directive.
 */
using Alrato.Core;
using Alrato.Core.Data;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel;

namespace VeldeLin.En.AppServiceContract
{
    [ServiceContract()]
    public interface IProductGroupService
    {
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void AddProductGroup(ProductGroupUpdateRequest productGroupRequest);

        /// <summary>
        /// Takes the same request type as AddProductGroup, so adding or changing a field on
        /// ProductGroupUpdateRequest affects both operations.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void UpdateProductGroup(ProductGroupUpdateRequest productGroupDailyRequest);

        /// <summary>
        /// Parameter names become element names in the WCF message, so renaming Code here, or
        /// SearchCriteria in Count, changes the wire contract for existing clients.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        void RemoveProductGroup(String Code);

        [OperationContract()]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ProductGroupData01> FindProductGroup01(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Same inputs and row type as FindProductGroup01, so any root-only restriction lives in
        /// the implementation rather than in the signature.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ProductGroupData01> FindRootProductGroup(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        [OperationContract()]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ProductGroupData01> FindProductGroup01WithPurchesOrderNoAndDeliveryNo(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Same inputs as the 01 finders, but the rows come back as ProductGroupData02, a separate
        /// type from ProductGroupData01.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        IList<ProductGroupData02> FindProductGroup02(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        [OperationContract()]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(UserNotLoginException))]
        int Count(ProductGroupCriteria01 SearchCriteria);

        /// <summary>
        /// Looks up one group by its code string and returns a single ProductGroupData01 rather
        /// than a list.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(UserNotLoginException))]
        ProductGroupData01 GetProductGroup01(String code);

        /// <summary>
        /// Takes no arguments and returns only a code string; a caller who needs the full record
        /// must pass that code to GetProductGroup01.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(DataValidationException))]
        [FaultContract(typeof(ApplicationSecurityException))]
        [FaultContract(typeof(ValidationFault))]
        [FaultContract(typeof(ValidationResult))]
        [FaultContract(typeof(UserNotLoginException))]
        string GetMainProductGroupCode();
    }
}
