using VeldeLin.So;

namespace VeldeLin.SoTr
{
    /// <summary>
    /// Adds no members; exists so delivery code has its own order-line type.
    /// </summary>
    public class SaleOrderItemDeliveryData : SaleOrderItemData
    {
        public SaleOrderItemDeliveryData()
        {
        }
    }
}
