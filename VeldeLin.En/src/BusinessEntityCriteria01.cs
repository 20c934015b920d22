/*
 * Carries the search fields for business entities: codes and names for the entity, its branch and
 * bank, group and type filters, nullable flags, an OuId, autocomplete text, and contact and
 * billing address ids. It is a plain property bag with no logic; the nullable fields can stay
 * null, while the plain bool and Guid fields always hold a value, false or Guid.Empty by default.
 */
using System;
using System.Collections.Generic;
using VeldeLin.En;

namespace VeldeLin.En
{
	public class BusinessEntityCriteria01
	{
		public string Code { get; set; }
        public string BranchCode { get; set; }
        public string BankName { get; set; }
        public string BankCode { get; set; }
        public string BranchBankCode { get; set; }
		public string Name { get; set; }
		public string BranchName { get; set; }
		public long? ServiceId { get; set; }
		/// <summary>
		/// The group filter is a list of codes and starts out null rather than empty.
		/// </summary>
		public IList<string> BusinessEntityGroupCodes { get; set; }
		public string BusinessEntityTypeCode { get; set; }
		public bool? IsActiveBillingAddress { get; set; }
		public bool? IsActive { get; set; }
		public bool? IsDomestic { get; set; }
		public string GroupCode { get; set; }
		public string[] GroupNames { get; set; }
		public long? Division { get; set; }
		public string BusinessEntityCode { get; set; }
		/// <summary>
		/// OuId is non-nullable, so it reads as Guid.Empty until set.
		/// </summary>
		public Guid OuId { get; set; }
		public bool ForSaleQuotation { get; set; }
		public bool? IsBusinessProfile { get; set; }
		public string AutoCompleteText { get; set; }
		public long? BEContactId { get; set; }
		public string BEContactName { get; set; }
		public long? BEBillingAddressId { get; set; }
		public bool IsFindIdWithStatus { get; set; }
	}
}
