/*
 * Holds the display state of one purchased item for binding. Each stored property's setter saves
 * the value and raises a change notification by name. The delivery flags and status text are not
 * stored: they are computed on every read from DeliveryStatus and DeliveryType, and translated
 * through the resources passed to the base class. DeliveryType raises no notification. Set it
 * before DeliveryStatus, because the notifications raised by DeliveryStatus then refresh views
 * that depend on both.
 */
using VeldeLin.Sc;
using VeldeLin.Tr;
using Prism.Navigation;
using NorroTo.Core.SmartClient.ViewModels;
using System;
using System.Reflection;
using Unity;

namespace NorroTo.Core.SmartClient.Libs
{
	public class PurchaseHistoryViewModel : ViewModelBase
	{
		private string productPicPath;
		public string ProductPicPath
		{
			get
			{
				return productPicPath;
			}
			set
			{
				productPicPath = value;
				RaisePropertyChanged("ProductPicPath");
			}
		}

		private string productName;
		public string ProductName
		{
			get
			{
				return productName;
			}
			set
			{
				productName = value;
				RaisePropertyChanged("ProductName");
			}
		}

		private DeliveryItemStatus? deliveryStatus;
		public DeliveryItemStatus? DeliveryStatus
		{
			get
			{
				return deliveryStatus;
			}
			set
			{
				deliveryStatus = value;
				// Every computed delivery flag and the status text read this value, so each is
				// announced here along with the value itself.
				RaisePropertyChanged("DeliveryStatus");
				RaisePropertyChanged("IsWaiting");
				RaisePropertyChanged("IsSending");
				RaisePropertyChanged("IsRecieved");
				RaisePropertyChanged("DisplayDeliveryStatus");
			}
		}

		public DeliveryRoundType? DeliveryType { get; set; }

		public bool IsWaiting
		{
			get
			{
				// True only when no status has been set and the item is not confirmed; a null
				// status with DeliveryType Confirmed gives false.
				return !DeliveryStatus.HasValue && IsRecieved == false;
			}
		}

		public bool IsSending
		{
			get
			{
				// A Completed status counts as sending until DeliveryType becomes Confirmed, and
				// then IsRecieved takes over.
				return  DeliveryStatus == DeliveryItemStatus.Completed && IsRecieved == false;
			}
		}

		public bool IsRecieved
		{
			get
			{
				return DeliveryType == DeliveryRoundType.Confirmed;
			}
		}

		/// <summary>
		/// Computed on read with no notification of its own, so a view sees a change only when it
		/// next reads this property.
		/// </summary>
		public bool IsVisibleTrackingButton
		{
			get
			{
				return IsRecieved == false;
			}
		}

		public string DisplayDeliveryStatus
		{
			get
			{
				// Checks run in priority order: received, then sending, then waiting. A non-null
				// status other than Completed, without confirmation, makes all three flags false
				// and still falls through to the waiting text.
				if (IsRecieved)
				{
					return Translate("History_PurchaseTab_DeliveryStatus_Recieved");
				}
				else if (IsSending)
				{
					return Translate("History_PurchaseTab_DeliveryStatus_Sent");
				}
				else
				{
					return Translate("History_PurchaseTab_DeliveryStatus_Waiting");
				}
			}
		}


		private string trackingURL;
		public string TrackingURL
		{
			get
			{
				return trackingURL;
			}
			set
			{
				trackingURL = value;
				RaisePropertyChanged("TrackingURL");
			}
		}

		private string trackingNo;
		public string TrackingNo
		{
			get
			{
				return trackingNo;
			}
			set
			{
				trackingNo = value;
				RaisePropertyChanged("TrackingNo");
			}
		}


		private ShippingType shippingType;
		public ShippingType ShippingType
		{
			get
			{
				return shippingType;
			}
			set
			{
				shippingType = value;
				RaisePropertyChanged("ShippingType");
			}
		}


		private DateTimeOffset? toDeliveryDay;
		public DateTimeOffset? ToDeliveryDay
		{
			get
			{
				return toDeliveryDay;
			}
			set
			{
				toDeliveryDay = value;
				RaisePropertyChanged("ToDeliveryDay");
				RaisePropertyChanged("DisplayToDeliveryDay");
			}
		}

		private DateTimeOffset? recievedDate;
		public DateTimeOffset? RecievedDate
		{
			get
			{
				return recievedDate;
			}
			set
			{
				recievedDate = value;
				RaisePropertyChanged("RecievedDate");
			}
		}

		public string DisplayToDeliveryDay
		{
			get
			{
				// With no delivery day, the result is an empty string rather than the translated
				// prefix alone.
				if (ToDeliveryDay.HasValue == false)
				{
					return "";
				}

				// The date is formatted in its own offset, not converted to local time, and "/" in
				// a custom format becomes the current culture's date separator.
				return string.Format("{0} {1}", Translate("History_PurchaseTab_DeliveryStatus_WillDeliver"), ToDeliveryDay.Value.ToString("dd/MM/yyyy"));
			}
		}

		/// <summary>
		/// Passes the resource base name and this assembly to the base class, which Translate uses
		/// to look up the status texts.
		/// </summary>
		public PurchaseHistoryViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(PurchaseHistoryViewModel).GetTypeInfo().Assembly, false)
		{

		}

	}
}
