/*
 * Holds price history search values, each of which can be null: id, date, entity code, buy
 * quantity, unit and total price, product id, an FIType and a PriceHistoryType document type.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class PriceHistoryCriteria01
    {
        public long? Id { get; set; }
        public DateTime? Date { get; set; }
        public string BusinessEntityCode { get; set; }
        public decimal? BuyQuantity { get; set; }
        public decimal? UnitPrice { get; set; }
        public Guid? ProductId { get; set; }
        public decimal? TotalPrice { get; set; }
        public FIType? FIType { get; set; }
        public PriceHistoryType? DocType { get; set; }
    }
}
