/*
 * Carries search filters for sale orders. The nullable SoItemId and Status can be left unset,
 * unlike the non-nullable Id and OUId.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO006Criteria
    {
        public Guid Id { get; set; }

        public Guid? SoItemId { get; set; }

        public Byte? Status { get; set; }

        public String QuotationNo { get; set; }

        public String SaleOrderNo { get; set; }

        public String BusinessEntityCode { get; set; }

        public Guid OUId { get; set; }
    }
}
