/*
 * Declares the WCF operations a client calls to manage delivery addresses and to fill the
 * cascading place pickers. Addresses travel both ways as
 * BusinessEntityDeliveryAddressUpdateRequest, the one type used for add, update, list and single
 * reads. The place lists form a chain: countries first, then cities by country ID, districts by
 * city ID and sub-districts by district ID. Every operation declares the same five fault
 * contracts, so a client can catch validation, security and not-logged-in faults as typed faults.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VeldeLin.En.AppServiceContract;

namespace NorroTo.Core.AppServiceContract
{
    /// <summary>
    /// WCF contract for the calling user's delivery addresses and the place lists an address is picked from.
    /// </summary>
    [ServiceContract]
    public interface IBusinessEntityAddressService
    {
        /// <summary>
        /// Returns nothing, so the new address's id can only be seen by listing the addresses
        /// again.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void AddBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request);

        /// <summary>
        /// Takes no parameter, so the owner of the addresses cannot come from the request body.
        /// UserNotLoginException is among its faults, so a call made before login can fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<BusinessEntityDeliveryAddressUpdateRequest> FindBusinessEntityDeliveryAddresses();

        /// <summary>
        /// Returns a single record rather than a list. The contract does not say what comes back
        /// when no address is active.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        BusinessEntityDeliveryAddressUpdateRequest GetActiveBusinessEntityDeliveryAddress();

        /// <summary>
        /// The id is a nullable long, unlike the Guid IDs of the place types, so addresses and
        /// places are keyed differently. The signature accepts null.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        BusinessEntityDeliveryAddressUpdateRequest GetBusinessEntityDeliveryAddress(long? id);

        /// <summary>
        /// Second step of the picker chain: it takes a country ID from GetCountryList. The
        /// parameter is nullable, so the signature lets a client send null before a country is
        /// chosen.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<City> GetCity(Guid? country_ID);

        /// <summary>
        /// Root of the chain, and the only place list that takes no parent ID.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<Country> GetCountryList();

        /// <summary>
        /// Takes a city ID from GetCity. The returned District IDs feed GetSubDistricts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<District> GetDistricts(Guid? city_ID);

        /// <summary>
        /// Last step of the chain: it takes a district ID from GetDistricts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        IList<SubDistrict> GetSubDistricts(Guid? district_ID);

        /// <summary>
        /// Unlike the other address operations, it takes a business-entity code along with the
        /// address id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void RemoveBusinessEntityDeliveryAddress(long? addrId, string businessEntityCode);

        /// <summary>
        /// Takes only the id and returns nothing; the address record itself is not sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void SelectedDeliveryAddress(long? id);

        /// <summary>
        /// Takes the same request type as AddBusinessEntityDeliveryAddress. The two differ only in
        /// which operation is called.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Alrato.Core.DataValidationException))]
        [FaultContract(typeof(Alrato.Core.ApplicationSecurityException))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF.ValidationFault))]
        [FaultContract(typeof(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults))]
        [FaultContract(typeof(Alrato.Core.UserNotLoginException))]
        void UpdateBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request);
    }
}
