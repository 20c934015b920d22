/*
 * Carries one purchase's delivery record as plain settable properties with no logic: status,
 * carrier and tracking details, product name and picture path, planned delivery day, delivery
 * round and signed-for date.
 */
using System;
using VeldeLin.Tr;

namespace VeldeLin.Sc
{
    public class PurchaseHistoryData
    {
        public DeliveryItemStatus? DeliveryItemStatus{get;set;}		
        public string TrackingURL{get;set;}		
        public string TrackingNo{get;set;}		

        /// <summary>
        /// 物流方式
        /// </summary>
        public ShippingType ShippingType{get;set;}		

        public string ProductName{get;set;}		
        public string ProductPicPath{get;set;}		
        public DateTimeOffset? ToDeliveryDay{get;set;}		
        public DeliveryRoundType? DeliveryType{get;set;}		

        /// <summary>
        /// 签收日期
        /// </summary>
        public DateTimeOffset? RecienvedDate{get;set;}		

    }
}
