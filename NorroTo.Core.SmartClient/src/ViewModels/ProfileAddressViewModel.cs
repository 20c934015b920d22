/*
 * Backs a form for creating or editing a delivery address. It holds text fields, a cascading city,
 * district and sub-district selection, and a submit command that saves through the business entity
 * address service. On navigation, OnNavigatedTo calls Initial, which loads the three region lists
 * and, when an existing address is passed under the "Address" key, copies it into the form and
 * selects its regions. The City and District setters drive the cascade themselves by reloading the
 * next list down. Submit validates the fields, adds the address when AddressID is null or updates
 * it otherwise, and after a success popup goes back a page.
 */
using Alrato.Core;
using VeldeLin.En.AppServiceContract;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class ProfileAddressViewModel : ViewModelBase
    {
        #region fields
        private INavigationService navigationService;

        private string address;
        private string placeName;
        private string receiverName;
        private string postalCode;
        private string contractNumber;

        private Country country;
        private ObservableCollection<Country> countries;
        private District district;
        private ObservableCollection<District> districts;
        private SubDistrict subDistrict;
        private ObservableCollection<SubDistrict> subDistricts;
        private ObservableCollection<City> cities;
        private City city;

        public DelegateCommand SubmitCommand { get; set; }

        private Guid? BEDeliveryAddressId { get; set; }


        private IBusinessEntityAddressService businessEntityAddressService { get; set; }
        /// <summary>
        /// Null means the form creates a new address, and a value means it edits that one. It is
        /// set only from loaded address data. Submit copies it into the request's ID and chooses
        /// Add or Update from it.
        /// </summary>
        private long? AddressID { get; set; }
        private string BusinessEntityCode { get; set; }
        /// <summary>
        /// Gates Initial in OnNavigatedTo. Once it is false, later navigations to this same view
        /// model keep the lists and field values already in memory instead of reloading them.
        /// </summary>
        private bool FirstLoad { get; set; }

        #endregion

        #region constructor
        public ProfileAddressViewModel(INavigationService navigationService, IUnityContainer container)
            : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(ProfileAddressViewModel).GetTypeInfo().Assembly, false)
        {
            SubmitCommand = new DelegateCommand(Submit);
            // Resolved once here and shared by the three loaders and the address lookups, while
            // Submit resolves a separate instance for its save call.
            businessEntityAddressService = Container.Resolve<IBusinessEntityAddressService>();
            this.navigationService = navigationService;
            FirstLoad = true;

        }
        #endregion

        #region property

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                RaisePropertyChanged("Address");
            }
        }

        public string PlaceName
        {
            get { return placeName; }
            set
            {
                placeName = value;
                RaisePropertyChanged("PlaceName");
            }
        }

        public string ReceiverName
        {
            get { return receiverName; }
            set
            {
                receiverName = value;
                RaisePropertyChanged("ReceiverName");
            }
        }

        public string PostalCode
        {
            get { return postalCode; }
            set
            {
                postalCode = value;
                RaisePropertyChanged("PostalCode");
            }
        }

        public string ContractNumber
        {
            get { return contractNumber; }
            set
            {
                contractNumber = value;
                RaisePropertyChanged("ContractNumber");
            }
        }

        /// <summary>
        /// Changing the country always reloads the city list. LoadCities ignores the selected
        /// country and always uses a fixed country ID.
        /// </summary>
        public Country Country
        {
            get { return country; }
            set
            {
                country = value;
                RaisePropertyChanged("Country");
                LoadCities();
            }
        }

        public ObservableCollection<Country> Countrys
        {
            get { return countries; }
            set
            {
                countries = value;
                RaisePropertyChanged("Countrys");
            }
        }

        public District District
        {
            get { return district; }
            set
            {
                // The picker writes back the district it was given; only a change reloads.
                if (value == district) return;
                district = value;
                RaisePropertyChanged("District");
                // Setting null, as the City setter does, still reaches this reload when a district
                // was selected, and the service is then asked for sub-districts of Guid.Empty.
                LoadSubDistricts();
            }
        }

        public ObservableCollection<District> Districts
        {
            get { return districts; }
            set
            {
                districts = value;
                RaisePropertyChanged("Districts");
            }
        }

        public SubDistrict SubDistrict
        {
            get { return subDistrict; }
            set
            {
                subDistrict = value;
                RaisePropertyChanged("SubDistrict");
            }
        }

        public ObservableCollection<SubDistrict> SubDistricts
        {
            get { return subDistricts; }
            set
            {
                subDistricts = value;
                RaisePropertyChanged("SubDistricts");
            }
        }

        public ObservableCollection<City> Citys
        {
            get { return cities; }
            set
            {
                cities = value;
                RaisePropertyChanged("Citys");
            }
        }

        /// <summary>
        /// Changing the city clears District and SubDistrict and reloads the district list.
        /// </summary>
        public City City
        {
            get { return city; }
            set
            {
                // Writing the current city again returns early, so the district and sub-district
                // already picked are not cleared by a repeated write.
                if (value == city) return;
                city = value;
                RaisePropertyChanged("City");
                // Clearing District before LoadDistricts means no district from the previous city
                // stays selected. Example: switching from one city to another while district D is
                // selected sets District to null, reloads sub-districts for Guid.Empty, clears
                // SubDistrict, then loads the new city's districts.
                District = null;
                SubDistrict = null;
                LoadDistricts();
            }
        }

        /// <summary>
        /// Acts as a busy flag for Submit rather than a bound enable switch. It is true while a
        /// submit runs and for 500 ms after, and it raises no change notification.
        /// </summary>
        public bool EnableSubmit { get; set; }

        public bool isTapped { get; set; }
        #endregion

        #region method
        /// <summary>
        /// Fetches cities synchronously on the calling thread for the fixed country GUID, then
        /// replaces Citys with a new collection rather than changing items in place. On failure
        /// Citys keeps its previous value, which is null if no load has succeeded yet.
        /// </summary>
        private void LoadCities()
        {
            try
            {
                Guid InputCountryId = new Guid("dff8f2f9-e5fe-4e6f-bf55-54ba25a64d4f");
                IList<City> ListCity = businessEntityAddressService.GetCity(InputCountryId);
                Citys = new ObservableCollection<City>(ListCity);
                RaisePropertyChanged(nameof(Citys));
            }
            catch (FaultException<DataValidationException> ex)
            {
                // Each failure kind is handled separately: a validation fault shows the server's
                // message, a login fault goes to UserNotLogin, and an unreachable endpoint or an
                // XML parse error shows a connection message. None of the handlers rethrows, so
                // Initial goes on to its next step after a failed load.
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Any other exception is reported only by mail, with no popup. If no mail service
                // is registered, the exception is dropped and the list stays as it was.
                var emailService = DependencyService.Get<ISendMailService>();
                if (emailService != null) emailService.Send(ex.ToString());
            }
        }

        private void LoadDistricts()
        {
            try
            {
                // With no city selected, the service is asked for districts of Guid.Empty. On the
                // first Initial, City is always still null at this point, and the list is loaded
                // again once GetBEDeliveryAddress or the user sets City.
                Guid? cityId = City == null ? Guid.Empty : City.ID;
                IList<District> ListDistrict = businessEntityAddressService.GetDistricts(cityId);
                Districts = new ObservableCollection<District>(ListDistrict);
                RaisePropertyChanged(nameof(Districts));
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                var emailService = DependencyService.Get<ISendMailService>();
                if (emailService != null) emailService.Send(ex.ToString());
            }
        }

        private void LoadSubDistricts()
        {
            try
            {
                // Same fallback as the district loader: a null District sends Guid.Empty. Setting
                // District afterwards reloads this list for the real ID.
                Guid? districtId = District == null ? Guid.Empty : District.ID;
                IList<SubDistrict> ListSubDistrict = businessEntityAddressService.GetSubDistricts(districtId);
                SubDistricts = new ObservableCollection<SubDistrict>(ListSubDistrict);
                RaisePropertyChanged(nameof(SubDistricts));
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                var emailService = DependencyService.Get<ISendMailService>();
                if (emailService != null) emailService.Send(ex.ToString());
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and reports only the first problem found. For
        /// example, a form missing both the place name and the postal code shows only the
        /// place-name message. It reads the backing fields, which always hold the same values as
        /// the properties.
        /// </summary>
        private bool CheckValidation()
        {
            string title = Translate("Popup_Label_Warning");
            string message = "";
            if (string.IsNullOrEmpty(placeName))
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullAddressName");
            }
            else if (string.IsNullOrEmpty(receiverName))
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullName");
            }
            else if (string.IsNullOrEmpty(address))
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullAddress");
            }
            else if (city == null)
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullProvince");
            }
            else if (district == null)
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullDistrict");
            }
            else if (subDistrict == null)
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullSubDistrict");
            }
            else if (string.IsNullOrEmpty(postalCode))
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullPostCode");
            }
            else if (postalCode.Length < 5)
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NotCompletePostCode");
            }
            else if (string.IsNullOrEmpty(contractNumber))
            {
                message = Translate("Popup_Profile_CreateShippingAddr_NullTel");
            }
            else
            {
                return true;
            }

            DisplayPopup(title, message, Translate("Popup_Button_OK"));
            // A failed validation is the only place FirstLoad is cleared. A later OnNavigatedTo
            // then skips Initial, so it does not overwrite what the user has typed.
            FirstLoad = false;
            return false;
        }

        /// <summary>
        /// Lists are loaded in dependency order, city, then district, then sub-district, because
        /// GetBEDeliveryAddress below can only select items that already exist in these
        /// collections. If the region lists fail to load, the matching selection stays unset.
        /// </summary>
        public void Initial(NavigationParameters parameters)
        {
            LoadCities();
            LoadDistricts();
            LoadSubDistricts();

            // With no "Address" entry the form stays empty and AddressID stays null, so a later
            // Submit adds a new address instead of updating one.
            if (parameters.TryGetValue("Address",
              out BusinessEntityDeliveryAddressUpdateRequest addressModel))
            {
                if (addressModel != null)
                    GetBEDeliveryAddress(addressModel);
            }
        }

        private async void Submit()
        {
            // A second tap while a save is running, or within 500 ms after it, finds EnableSubmit
            // true and returns at once, so one burst of taps sends at most one save.
            if (!EnableSubmit)
            {
                EnableSubmit = true;
                if (CheckValidation())
                {
                    var deliveryAddress = new BusinessEntityDeliveryAddressUpdateRequest();
                    deliveryAddress.Address = Address;
                    deliveryAddress.Name = PlaceName;
                    // The receiver name is stored in Remark, and GetBEDeliveryAddress reads it
                    // back from the same field.
                    deliveryAddress.Remark = ReceiverName;
                    // The country ID must match the one used in LoadCities, or the saved city would
                    // not belong to the saved country.
                    deliveryAddress.CountryId = new Guid("dff8f2f9-e5fe-4e6f-bf55-54ba25a64d4f");
                    // After CheckValidation passes, City, District and SubDistrict are all
                    // non-null, so these checks only guard the ID copies. The IDs come from the
                    // backing fields behind those properties.
                    if (City != null) deliveryAddress.CityId = city.ID;
                    if (District != null) deliveryAddress.DistrictId = district.ID;
                    if (SubDistrict != null) deliveryAddress.SubDistrictId = subDistrict.ID;

                    deliveryAddress.ZipCode = postalCode;
                    deliveryAddress.ID = AddressID;
                    deliveryAddress.TelNo = contractNumber;
                    deliveryAddress.IsActive = true;

                    IBusinessEntityAddressService BusinessEntityAddressService = Container.Resolve<IBusinessEntityAddressService>();

                    var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
                    userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
                    try
                    {
                        // The blocking service call runs on a thread-pool thread so the loading
                        // dialog can appear, and the await resumes here before any popup is shown.
                        await Task.Run(() =>
                        {
                            if (AddressID == null)
                                BusinessEntityAddressService.AddBusinessEntityDeliveryAddress(deliveryAddress);
                            else
                                BusinessEntityAddressService.UpdateBusinessEntityDeliveryAddress(deliveryAddress);
                        });

                        // Removing before adding keeps a single GotoBackPage subscription on
                        // AgreePopupEvent even after repeated successful saves. Confirming the
                        // popup therefore navigates back once.
                        AgreePopupEvent -= GotoBackPage;
                        AgreePopupEvent += GotoBackPage;
                        DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Profile_CreateShippingAddr_RecordSuccess"),
                            Translate("Popup_Button_OK"), AgreePopupEvent);
                    }
                    catch (FaultException<DataValidationException> ex)
                    {
                        DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
                    }
                    catch (FaultException<UserNotLoginException>)
                    {
                        UserNotLogin();
                    }
                    catch (EndpointNotFoundException)
                    {
                        InternetFailed(false);
                    }
                    catch (System.Xml.XmlException)
                    {
                        ConnectionServerError(false);
                    }
                    catch (Exception ex)
                    {
                        // Unlike the loaders, an unexpected error here also shows the
                        // record-unsuccessful popup before the mail report.
                        DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CreateShippingAddr_RecordUnsuccess"), Translate("Popup_Button_OK"));
                        var emailService = DependencyService.Get<ISendMailService>();
                        if (emailService != null) emailService.Send(ex.ToString());
                    }
                    finally
                    {
                        // HideLoading runs on every path, including each caught failure.
                        userDialogs.HideLoading();
                    }
                }
                // The delay runs whether or not validation or the save succeeded, so every attempt
                // blocks further taps for half a second.
                await Task.Delay(500);
                EnableSubmit = false;
            }
        }

        /// <summary>
        /// Unsubscribes itself before doing anything else, so it runs once per success popup.
        /// Submit adds it again before the next one. The popup is closed first and the page
        /// navigation is awaited only after that.
        /// </summary>
        private async Task GotoBackPage(object sender, EventArgs e)
        {
            AgreePopupEvent -= GotoBackPage;
            var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
            userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
            userDialogs.HideLoading();
            await ClosePopup();
            await GoBackPage();
        }
        #endregion

        /// <summary>
        /// Copies a passed address into the form and selects its regions by ID. Setting City clears
        /// both lower selections and reloads districts for that city, and setting District reloads
        /// sub-districts. Each lookup below therefore searches the list belonging to the region
        /// chosen just before it. An ID with no match selects null, which CheckValidation later
        /// reports.
        /// </summary>
        private void GetBEDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest deliveryAddressData)
        {
            var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                AddressID = deliveryAddressData.ID;
                BusinessEntityCode = deliveryAddressData.BusinessEntityCode;
                Address = deliveryAddressData.Address;
                ReceiverName = deliveryAddressData.Remark;
                PlaceName = deliveryAddressData.Name;
                PostalCode = deliveryAddressData.ZipCode;
                ContractNumber = deliveryAddressData.TelNo;

                // Example: if the address's CityId is C and cities holds C, City becomes C and
                // districts is reloaded for C before the district lookup runs. If cities is null
                // because loading failed, City stays null and the district lookup searches the
                // Guid.Empty list.
                if (cities != null)
                    City = cities.Where(t => t.ID == deliveryAddressData.CityId).FirstOrDefault();
                if (districts != null)
                    District = districts.Where(t => t.ID == deliveryAddressData.DistrictId).FirstOrDefault();
                if (subDistricts != null)
                    SubDistrict = subDistricts.Where(t => t.ID == deliveryAddressData.SubDistrictId).FirstOrDefault();
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CreateShippingAddr_RecordUnsuccess"), Translate("Popup_Button_OK"));
                var emailService = DependencyService.Get<ISendMailService>();
                if (emailService != null) emailService.Send(ex.ToString());
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }


        /// <summary>
        /// Fetches the address by ID on a thread-pool thread, then fills the form the same way as
        /// the overload above. Because it is async void, callers cannot await it, and every
        /// exception must be caught here.
        /// </summary>
        private async void GetBEDeliveryAddress(long? addressId)
        {
            BusinessEntityDeliveryAddressUpdateRequest deliveryAddressData;
            var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
            try
            {
                deliveryAddressData = new BusinessEntityDeliveryAddressUpdateRequest();

                userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

                await Task.Run(() =>
                {
                    // The captured local is replaced with the service result. If the result is
                    // null, reading its ID below throws NullReferenceException, which reaches the
                    // last catch and shows the record-unsuccessful popup.
                    deliveryAddressData = businessEntityAddressService.GetBusinessEntityDeliveryAddress(addressId);
                });

                AddressID = deliveryAddressData.ID;
                BusinessEntityCode = deliveryAddressData.BusinessEntityCode;
                Address = deliveryAddressData.Address;
                ReceiverName = deliveryAddressData.Remark;
                PlaceName = deliveryAddressData.Name;
                PostalCode = deliveryAddressData.ZipCode;
                ContractNumber = deliveryAddressData.TelNo;

                if (cities != null)
                    City = cities.Where(t => t.ID == deliveryAddressData.CityId).FirstOrDefault();
                if (districts != null)
                    District = districts.Where(t => t.ID == deliveryAddressData.DistrictId).FirstOrDefault();
                if (subDistricts != null)
                    SubDistrict = subDistricts.Where(t => t.ID == deliveryAddressData.SubDistrictId).FirstOrDefault();
            }
            catch (FaultException<DataValidationException> ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), ex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (System.Xml.XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CreateShippingAddr_RecordUnsuccess"), Translate("Popup_Button_OK"));
                var emailService = DependencyService.Get<ISendMailService>();
                if (emailService != null) emailService.Send(ex.ToString());
            }
            finally
            {
                userDialogs.HideLoading();
            }
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Initial runs on the UI thread before this method returns. The loading dialog below is
        /// hidden once it finishes, and any exception thrown inside Initial is caught by this try
        /// block. FirstLoad becomes false only after a failed validation, which prevents
        /// the fields from being reloaded when navigating back after the user has typed.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
            userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));

            try
            {
                // Because Initial is synchronous, the list loads and any address lookup finish
                // before the finally block hides the loading dialog.
                if (FirstLoad)
                {
                    Initial(parameters);
                }
            }
            catch (Exception)
            {
                DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_CannotLoadingData_Message"), Translate("Popup_Button_OK"));

            }
            finally
            {
                userDialogs.HideLoading();
            }
            // Background music starts on every navigation here, whether Initial ran, was skipped,
            // or failed.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }
    }
}
