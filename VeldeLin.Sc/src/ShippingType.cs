namespace VeldeLin.Sc
{
    /// <summary>
    /// 物流方式
    /// </summary>
    public enum ShippingType
    {
        /// <summary>
        /// Explicit values; keep existing numbers unchanged when adding couriers, since
        /// ShippingType defaults to EMS.
        /// </summary>
        EMS = 0,
        KERRY = 1,
        /// <summary>
        /// A carrier whose tracking page takes the tracking number appended to its URL.
        /// </summary>
        ByTrackingNumber = 2
    }
}
