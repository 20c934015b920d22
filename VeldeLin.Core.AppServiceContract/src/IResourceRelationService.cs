/*
 * Declares WCF search operations over resource relations: a sorted and paged list and a count that
 * takes the same criteria type. Both operations declare the same five fault types.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// The marked contract for the resource relation search and count.
    /// </summary>
    [ServiceContract]
    public interface IResourceRelationService
    {
        /// <summary>
        /// Returns one page of results, shaped by the sorting and paging arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ResourceRelationData01> Find(ResourceRelationCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes the same ResourceRelationCriteria01 as Find but no paging, so a caller can use the
        /// total to work out how many pages Find will yield.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count(ResourceRelationCriteria01 criteria);
    }
}
