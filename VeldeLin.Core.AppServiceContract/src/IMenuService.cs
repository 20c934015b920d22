/*
 * Declares the WCF operations behind menus. It offers a sorted and paged menu search, two lists of
 * menu identifiers as Guids, and the list of available languages. Unlike the other contracts here,
 * these operations declare only three fault types. Enterprise Library validation faults are
 * therefore not listed as typed faults for this service.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// The marked contract for the menu operations.
    /// </summary>
    [ServiceContract]
    public interface IMenuService
    {
        /// <summary>
        /// Only the core validation, security and not-logged-in faults are listed on this
        /// operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<MenuData01> Find(MenuCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Takes no arguments, so the caller's identity can reach the service only through the call
        /// context, not through parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<Guid> GetAccessibleMenuList();

        /// <summary>
        /// Has the same shape as the accessible-menu list above: no input and a list of Guids back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<Guid> GetManageMenuList();

        /// <summary>
        /// Returns every language as LanguageData in one reply, with no criteria or paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<LanguageData> GetAllLanguage();
    }
}
