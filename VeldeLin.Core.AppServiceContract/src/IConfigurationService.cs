/*
 * Declares the WCF operations a client uses to read and change application configuration. It
 * covers listing configuration categories, searching configuration items with sorting, paging and
 * a matching count, and reading or setting several stored dates, and it returns a handful of
 * string settings. Every operation carries the same five fault contracts. Clients can therefore
 * catch validation, security and not-logged-in failures as typed faults rather than as a bare
 * communication error. The interface only fixes the wire shape; the behaviour and any call order
 * live in whatever class implements it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alrato.Core.Data;

namespace VeldeLin.Core.AppServiceContract
{
    /// <summary>
    /// ServiceContract makes the interface a WCF contract. Renaming it, or any method, changes the
    /// action names that existing client proxies send, so those proxies must be regenerated.
    /// </summary>
    [ServiceContract]
    public interface IConfigurationService
    {
        /// <summary>
        /// Takes no criteria, so it returns the whole category list in one message, and that
        /// message is bounded by the binding's size limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ConfigurationCategoryItemData01> FindAllConfugrationCategory();

        /// <summary>
        /// Returns the same element type as the parameterless listing above, narrowed by the
        /// criteria object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ConfigurationCategoryItemData01> FindConfigurationCategory(ConfigurationCategoryCriteria criteria);

        /// <summary>
        /// One-way in shape only: it returns nothing, so success is the absence of a fault. A
        /// failed update reaches the client as one of the declared fault types.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void Update(ConfigurationUpdateRequest request);

        /// <summary>
        /// Find and Count take the same ConfigurationCriteria01 type, but Count has no sorting or
        /// paging. A caller can therefore ask for the total once and then page through Find with
        /// the same criteria.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ConfigurationItemData01> Find(ConfigurationCriteria01 SearchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria);

        /// <summary>
        /// Uses the same criteria type as Find but has no sorting or paging arguments, so the full
        /// matching set comes back in one reply.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<ConfigurationItemData01> FindIndicator(ConfigurationCriteria01 SearchCriteria);        

        /// <summary>
        /// Returns only a number and applies no sorting or paging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        int Count(ConfigurationCriteria01 SearchCriteria);

        /// <summary>
        /// Pairs with GetLastClosingDate below: this one writes a date and that one reads a date
        /// back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdateClosing(DateTime Date);

        /// <summary>
        /// Returns a DateTime value type, so there is no null result. A caller cannot tell an unset
        /// date from a real one through this signature alone.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        DateTime GetLastClosingDate();

        /// <summary>
        /// Returns a single ClosingData01 rather than a list, although it takes the same criteria
        /// type as the list searches.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        ClosingData01 FindClosing(ConfigurationCriteria01 SearchCriteria);

        /// <summary>
        /// This and the next two operations take no input and return a plain string, so any
        /// formatting or validation of the value is left to the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        string GetConfigurationMapUrl();

        /// <summary>
        /// Returns a string the same way as the operation above it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        string GetConfigurationScanFileUrl();

        /// <summary>
        /// Returns a string the same way as the two operations above it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        string GetConfigurationScanFilePath();

        /// <summary>
        /// Looks up one ConfigurationItemData01 by its string code, unlike Find, which returns a
        /// list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        ConfigurationItemData01 GetConfig(string code);

        /// <summary>
        /// Returns nothing, so success is signalled only by the absence of a fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdateLastProcessDate(DateTime Date);

        /// <summary>
        /// Writes a plain DateTime. The matching read below returns an AccountClosedData01 object
        /// instead of a date, so the two calls are not symmetric.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdateAccountClosedDate(DateTime AccountClosedDate);

        /// <summary>
        /// Reads back the value stored by UpdateAccountClosedDate, wrapped in an
        /// AccountClosedData01 rather than as a bare DateTime.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        AccountClosedData01 GetAccountClosedDate();
    }
}
