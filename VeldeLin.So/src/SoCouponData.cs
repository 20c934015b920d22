/*
 * Records how many of one coupon, given by CouponId, apply to a sale order.
 */
using System;

namespace VeldeLin.So
{
    public class SoCouponData
    {
        public Guid Id { get; set; }

        public Guid SaleOrderId { get; set; }

        public Guid CouponId { get; set; }

        public int Qty { get; set; }
    }
}
