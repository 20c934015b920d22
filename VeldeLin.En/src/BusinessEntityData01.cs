/*
 * Holds a business entity record for display and comparison: identity, contact and address fields,
 * credit terms and group codes, plus two computed display strings. Equality and hashing both use
 * Code alone, so two records with the same Code count as one in sets and dictionaries even when
 * every other field differs.
 */
using System;
using System.Collections.Generic;

namespace VeldeLin.En
{
	public class BusinessEntityData01
	{
		public Guid Id { get; set; }
		public string Code { get; set; }
		public string UserName { get; set; }
		public string UserCode { get; set; }
		public int? CustomerCreditTerm { get; set; }
		public int? SupplierCreditTerm { get; set; }
		public string CustomerPaymentCondition { get; set; }
		public string SupplierPaymentCondition { get; set; }
		public String Name { get; set; }
		public String Surname { get; set; }
		public string FullName
		{
			// Joins Name to Surname with two spaces between them, but only when Surname is
			// non-empty. Name "Alpha" with Surname "Beta" gives "Alpha  Beta"; with no Surname it
			// gives just "Alpha". A null Name formats as an empty string.
			get { return String.Format("{0}{1}", Name, !String.IsNullOrEmpty(Surname) ? "  " + Surname : String.Empty); }
		}
		public string BranchCode { get; set; }
		public string BranchName { get; set; }
		public string TaxID { get; set; }
		public DateTime? DOB { get; set; }
		public bool? IsDomestic { get; set; }
		public string Address { get; set; }
		public string ZipCode { get; set; }
		public string TelNo { get; set; }
		public string FaxNo { get; set; }
		public string Email { get; set; }
		public string Remark { get; set; }
		public bool? IsActive { get; set; }
		public bool IsCorporate { get; set; }
		public string OtherContact { get; set; }
		public Guid? CountryId { get; set; }
		public Guid? StateId { get; set; }
		public Guid? CityId { get; set; }
		public Guid? DistrictId { get; set; }
		public Guid? SubDistrictId { get; set; }
		public String PersonalPrefixCode { get; set; }
		public String PersonalPrefixName { get; set; }
		public String CorporateTypeCode { get; set; }
		
		public IList<string> BusinessEntityGroupCodes { get; set; }

		public Guid? ResourceUID { get; set; }
		
		public string BillingInformation { get; set; }

		public string ChequeReceivingInformation { get; set; }

		public string DisplayName { get; set; }

		public string BusinessEntityTypeCodeShow { get; set; }

		public string BillingDateRemark { get; set; }

		public string AutoCompleteDisplay
		{
			// Puts the code in brackets, then Name for corporate entities or FullName otherwise.
			// For example, Code "C01" with corporate Name "Alpha" gives "[C01] Alpha".
			get { return String.Format("[{0}] {1}", Code, this.IsCorporate ? Name : FullName); }
		}
		public bool? IsIncludeTax { get; set; }
		public override bool Equals(object obj)
		{
			// The runtime types must match exactly, so a subclass instance never equals a base
			// instance, even with the same Code.
			if(obj == null || ! GetType().Equals(obj.GetType()))
			{
				return false;
			}
			else
			{
				BusinessEntityData01 other = obj as BusinessEntityData01;
				// Two records whose Codes are both null also count as equal.
				return this.Code == other.Code;
			}
		}
		/// <summary>
		/// Hashes by Code, falling back to zero when Code is null or empty. Changing
		/// Code while the record sits in a hash set or dictionary moves its bucket.
		/// </summary>
		public override int GetHashCode()
		{
			if (string.IsNullOrEmpty(this.Code))
				return 0;
			else
				return this.Code.GetHashCode();
		}
	} 
}
