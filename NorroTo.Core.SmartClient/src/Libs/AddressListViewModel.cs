/*
 * Holds one address record for data binding: an identity, business entity code and name, contact
 * details, route and district codes, a chain of optional location identifiers from country down to
 * sub-district, and a zip code. Every property is a plain backing field whose setter raises
 * PropertyChanged under its own name, so a bound view refreshes each field separately. No property
 * is computed from another, and nothing here validates the location identifiers or links them to
 * each other.
 */
using Prism.Mvvm;
using System;

namespace NorroTo.Core.SmartClient.Libs
{
    public class AddressListViewModel : BindableBase
    {
        /// <summary>
        /// Nullable, so null can stand apart from any real ID, zero included.
        /// </summary>
        private long? id;
        public long? ID
        {
            get { return id; }
            // RaisePropertyChanged fires unconditionally, so assigning the same value again still
            // notifies bindings; this holds for every setter in the class.
            set { id = value; RaisePropertyChanged(nameof(ID)); }
        }
        private string businessEntityCode;

        public string BusinessEntityCode
        {
            get { return businessEntityCode; }
            set { businessEntityCode = value; RaisePropertyChanged(nameof(BusinessEntityCode)); }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged(nameof(Name)); }
        }

        private string address;

        public string Address
        {
            get { return address; }
            set { address = value; RaisePropertyChanged(nameof(Address)); }
        }

        private string businessEntityName;

        public string BusinessEntityName
        {
            get { return businessEntityName; }
            set { businessEntityName = value; RaisePropertyChanged(nameof(BusinessEntityName)); }
        }

        private string telNo;

        public string TelNo
        {
            get { return telNo; }
            set { telNo = value; RaisePropertyChanged(nameof(TelNo)); }
        }

        private string map;

        public string Map
        {
            get { return map; }
            set { map = value; RaisePropertyChanged(nameof(Map)); }
        }

        private string remark;

        public string Remark
        {
            get { return remark; }
            set { remark = value; RaisePropertyChanged(nameof(Remark)); }
        }

        /// <summary>
        /// IsActive is a plain bool and reads false until it is set.
        /// </summary>
        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; RaisePropertyChanged(nameof(IsActive)); }
        }

        private string routeCode;

        public string RouteCode
        {
            get { return routeCode; }
            set { routeCode = value; RaisePropertyChanged(nameof(RouteCode)); }
        }

        private string districtCode;

        public string DistrictCode
        {
            get { return districtCode; }
            set { districtCode = value; RaisePropertyChanged(nameof(DistrictCode)); }
        }

        /// <summary>
        /// The location identifiers are nullable Guids, so an unset level reads as null rather than
        /// Guid.Empty; setting CountryId does not clear StateId or the levels below it.
        /// </summary>
        private Guid? countryId;

        public Guid? CountryId
        {
            get { return countryId; }
            set { countryId = value; RaisePropertyChanged(nameof(CountryId)); }
        }

        private Guid? stateId;

        public Guid? StateId
        {
            get { return stateId; }
            set { stateId = value; RaisePropertyChanged(nameof(StateId)); }
        }

        private Guid? cityId;

        public Guid? CityId
        {
            get { return cityId; }
            set { cityId = value; RaisePropertyChanged(nameof(CityId)); }
        }

        private Guid? districtId;

        public Guid? DistrictId
        {
            get { return districtId; }
            set { districtId = value; RaisePropertyChanged(nameof(DistrictId)); }
        }

        private Guid? subDistrictId;

        public Guid? SubDistrictId
        {
            get { return subDistrictId; }
            set { subDistrictId = value; RaisePropertyChanged(nameof(SubDistrictId)); }
        }

        /// <summary>
        /// ZipCode is kept as a string, so leading zeros and non-digit characters stay as entered.
        /// </summary>
        private string zipCode;

        public string ZipCode
        {
            get { return zipCode; }
            set { zipCode = value; RaisePropertyChanged(nameof(ZipCode)); }
        }


    }
}
