/*
 * Describes one prize in a campaign's PrizeList: its order, optional amount, product flag and
 * identity, winner details, and a ProductStockData object from VeldeLin.In.
 */
using VeldeLin.In;
using System;

namespace NorroTo.Lf
{
    public class PrizeData
    {
        public Guid PrizeId { get; set; }
        public decimal? Amount { get; set; }
        public bool IsProduct { get; set; }
        public int Ordinal { get; set; }
        public Guid? ProductId { get; set; }
        public string ProductName { get; set; }
        public string WinnerBECode { get; set; }
        public string WinnerBEName { get; set; }
        public string WinnerName { get; set; }
        public ProductStockData ProductData { get; set; }

    }
}
