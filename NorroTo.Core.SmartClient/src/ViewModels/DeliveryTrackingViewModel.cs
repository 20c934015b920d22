/*
 * Builds the tracking link shown for a parcel from values passed in on navigation. OnNavigatedTo
 * copies the optional "TrackingURL", "TrackingNo" and "ShippingTypeCode" parameters into bindable
 * properties, then calls Initial to compose FullTrackingUrl from them. For
 * ShippingType.ByTrackingNumber the number is appended to the base URL; any other type uses the
 * base URL alone. No service is called on this screen.
 */
using System.Reflection;
using System.ServiceModel;

using NorroTo.Core.SmartClient.Libs;

using Acr.UserDialogs;
using Xamarin.Forms;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;

using Unity;
using Unity.Resolution;
using Unity.Lifetime;

using NorroTo.Core.AppServiceContract;
using VeldeLin.En.AppServiceContract;
using VeldeLin.En;
using Alrato.Core.Data;
using Alrato.Core;
using VeldeLin.Core;
using VeldeLin.Sc;
using NorroTo.Core.SmartClient.Services;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Shows a parcel's tracking link built from the navigation parameters.
    /// </summary>
    public class DeliveryTrackingViewModel : ViewModelBase
    {
        private string fullTrackingUrl;
        private string trackingUrl;
        private string trackingNo;
        private ShippingType shippingTypeCode;

        /// <summary>
        /// Unlike the other screens' constructors, this one does not call Initial, so
        /// FullTrackingUrl stays null until OnNavigatedTo runs.
        /// </summary>
        public DeliveryTrackingViewModel(INavigationService navigationService, IUnityContainer container) :
            base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(DeliveryTrackingViewModel).GetTypeInfo().Assembly)
        {
        }

        /// <summary>
        /// String concatenation treats null as empty. For example, "base/" and "A1" give "base/A1",
        /// a null URL with "A1" gives "A1", and both null give an empty string rather than null.
        /// </summary>
        public void Initial()
        {
            // Reads the backing fields, which the setters have already updated from OnNavigatedTo.
            if (ShippingTypeCode == ShippingType.ByTrackingNumber) FullTrackingUrl = trackingUrl + trackingNo;
            else FullTrackingUrl = trackingUrl;
        }


        /// <summary>
        /// Bound by the view; any change raises notification, so setting it again in Initial
        /// refreshes the displayed link.
        /// </summary>
        public string FullTrackingUrl
        {
            get { return fullTrackingUrl; }
            set
            {
                fullTrackingUrl = value;
                RaisePropertyChanged("FullTrackingUrl");
            }
        }
        public string TrackingUrl
        {
            get { return trackingUrl; }
            set
            {
                trackingUrl = value;
                RaisePropertyChanged("TrackingUrl");
            }
        }

        public string TrackingNo
        {
            get { return trackingNo; }
            set
            {
                trackingNo = value;
                RaisePropertyChanged("TrackingNo");
            }
        }

        public ShippingType ShippingTypeCode
        {
            get { return shippingTypeCode; }
            set
            {
                shippingTypeCode = value;
                RaisePropertyChanged("ShippingTypeCode");
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            string strTrackingUrl;
            // A missing parameter keeps whatever value the property held before, which could be
            // one left over from an earlier navigation.
            if (parameters.TryGetValue("TrackingURL", out strTrackingUrl))
            {
                TrackingUrl = strTrackingUrl;
            }
            
            string strTrackingNo;
            if (parameters.TryGetValue("TrackingNo", out strTrackingNo))
            {
                TrackingNo = strTrackingNo;
            }

            ShippingType objStippingCode;
            // If this parameter is never supplied, shippingTypeCode keeps the enum's default
            // value, and Initial compares that value against ByTrackingNumber.
            if (parameters.TryGetValue("ShippingTypeCode", out objStippingCode))
            {
                ShippingTypeCode = objStippingCode;
            }

            // Called after all three parameters are read, because the URL depends on both the
            // tracking number and the shipping type.
            Initial();

            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }


    }
}
