/*
 * Holds search values for OU delivery addresses, using nearly the same fields as the business
 * entity criteria: branch and bank codes and names, group and type filters, nullable flags and
 * autocomplete text. Id and OuId are non-nullable Guids that default to Guid.Empty, and
 * ForSaleQuotation defaults to false.
 */
using System;
using System.Collections.Generic;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class OuDeliveryAddressCriteria01
    {
        public Guid Id { get; set; }
        public Guid OuId { get; set; }
        public string BranchCode { get; set; }
        public string BankName { get; set; }
        public string BankCode { get; set; }
        public string BranchBankCode { get; set; }
        public string Name { get; set; }
        public string BranchName { get; set; }
        public long? ServiceId { get; set; }
        public IList<string> BusinessEntityGroupCodes { get; set; }
        public string BusinessEntityTypeCode { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsDomestic { get; set; }
        public string GroupCode { get; set; }
        public string[] GroupNames { get; set; }
        public long? Division { get; set; }
        public string BusinessEntityCode { get; set; }
        public bool ForSaleQuotation { get; set; }
        public bool? IsBusinessProfile { get; set; }
        public string AutoCompleteText { get; set; }
    }
}
