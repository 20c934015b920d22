/*
 * Declares one WCF operation that searches resources with sorting and paging and returns a list of
 * ResourceData01.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// The marked contract for the resource search.
    /// </summary>
    [ServiceContract]
    public interface IResourceService
    {
        /// <summary>
        /// The first parameter's name does not match its ResourceCriteria01 type. The argument is
        /// still just the search criteria, and no count operation is offered alongside it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ResourceData01> FindResourceData01(ResourceCriteria01 productGroupCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);
    }
}
