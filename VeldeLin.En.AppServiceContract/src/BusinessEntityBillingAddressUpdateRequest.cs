/*
 * Request carrying one billing address of a business entity, tied to that entity by the
 * BusinessEntityCode string.
 */
using System;

namespace VeldeLin.En.AppServiceContract {
    public class BusinessEntityBillingAddressUpdateRequest {
        /// <summary>
        /// Nullable, so a request can be built without an Id; the contract itself does not say how
        /// a missing Id is treated.
        /// </summary>
        public Nullable<long> Id { get; set; }
        public string BusinessEntityCode { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
        public string TaxID { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Each location level is its own optional Guid, so any of them can be left null
        /// independently of the others and of ZipCode.
        /// </summary>
        public Nullable<Guid> CountryId { get; set; }
        public Nullable<Guid> StateId { get; set; }
        public Nullable<Guid> CityId { get; set; }
        public Nullable<Guid> DistrictId { get; set; }
        public Nullable<Guid> SubDistrictId { get; set; }
        public string ZipCode { get; set; }
    }
}
