/*
 * Request carrying one delivery address of a business entity, with contact, map, remark and route
 * fields alongside the location levels.
 */
using System;

namespace VeldeLin.En.AppServiceContract {
    public class BusinessEntityDeliveryAddressUpdateRequest {
        /// <summary>
        /// Spelled ID here but Id in the billing address request, so code that copies or binds
        /// these requests by member name must use each spelling.
        /// </summary>
        public Nullable<long> ID { get; set; }
        public String BusinessEntityCode { get; set; }
        public String Name { get; set; }
        public String Address { get; set; }
        public String BusinessEntityName { get; set; }
        public String TelNo { get; set; }
        public String Map { get; set; }
        public String Remark { get; set; }
        public bool IsActive { get; set; }
        public string RouteCode { get; set; }
        /// <summary>
        /// A district can be given both as this code string and as DistrictId below; they are
        /// separate properties and nothing here keeps them in step.
        /// </summary>
        public string DistrictCode { get; set; }
        public Nullable<Guid> CountryId { get; set; }
        public Nullable<Guid> StateId { get; set; }
        public Nullable<Guid> CityId { get; set; }
        public Nullable<Guid> DistrictId { get; set; }
        public Nullable<Guid> SubDistrictId { get; set; }
        public string ZipCode { get; set; }
    }
}
