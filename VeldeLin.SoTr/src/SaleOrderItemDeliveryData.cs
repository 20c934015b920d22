using VeldeLin.So;

namespace VeldeLin.SoTr
{
    /// <summary>
    /// An order line with the delivery price of one unit.
    /// </summary>
    public class SaleOrderItemDeliveryData : SaleOrderItemData
    {
        public decimal DeliveryPrice { get; set; }

        public SaleOrderItemDeliveryData()
        {
        }
    }
}
