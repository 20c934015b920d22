/*
 * Holds the state of a popup that gets its title, detail, button texts, async handlers and an
 * opaque payload from navigation parameters, and shows one of two button layouts. OnNavigatingTo
 * copies the parameters in before display, and OnNavigatedTo stops the PIN timer. Either button
 * first closes the popup, restarting the timer when IsEnablePin is true, and then runs the
 * matching handler under a loading dialog. Each handler is cleared after it runs, so it fires at
 * most once per assignment.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using System;
using System.Reflection;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
    /// <summary>
    /// Popup with a title, detail and one of two button layouts; optional async actions run after
    /// it closes.
    /// </summary>
    public class SgAlertPopupViewModel : ViewModelBase
    {
        #region PopupSetting

        /// <summary>
        /// Both sizes derive from the registered screen height, e.g. 1000 gives width 800 and
        /// height 700.
        /// </summary>
        public double Width => Container.Resolve<int>("ScreenHeight") * 0.8;
        /// <summary>
        /// Both sizes are worked out again on each read rather than stored, so they follow whatever
        /// int is registered under "ScreenHeight" at that moment.
        /// </summary>
        public double Height => this.Container.Resolve<int>("ScreenHeight") * 0.7;

        #endregion

        /// <summary>
        /// Created in the constructor and bound to Submit; CancelCommand is bound to Cancel the
        /// same way.
        /// </summary>
        public DelegateCommand<string> SubmitCommand { set; get; }
        public DelegateCommand CancelCommand { set; get; }

        private INavigationService navigationService { get; set; }

        /// <summary>
        /// These are set only from navigation parameters and reset to null after they run; while
        /// null, the matching button just closes the popup.
        /// </summary>
        public AsyncEvent<EventArgs> AgreeButton_Event { set; get; }
        public AsyncEvent<EventArgs> CancelButton_Event { set; get; }

        /// <summary>
        /// Supplies the loading indicator that wraps each handler.
        /// </summary>
        private IUserDialogs Dialog { get; set; }

        public SgAlertPopupViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(SgAlertPopupViewModel).GetTypeInfo().Assembly, true)
        {
            this.navigationService = navigationService;
            // Both layouts start hidden; if no button text is ever passed, neither tab becomes
            // visible.
            this.isShowTab1 = false;
            this.isShowTab2 = false;

            this.SubmitCommand = new DelegateCommand<string>(Submit);
            this.CancelCommand = new DelegateCommand(Cancel);

            this.AgreeButton_Event = null;
            this.CancelButton_Event = null;

            Dialog = UserDialogs.Instance;
        }

        public override void UpdateMenu()
        {
        }

        /// <summary>
        /// An opaque payload carried through navigation; this view model only stores it and never
        /// reads it.
        /// </summary>
        object parameters;
        public object Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        #region Data Bind Setup

        private bool isShowTab1;
        public bool IsShowTab1
        {
            get { return isShowTab1; }
            // Raises a change even when the value is the same, unlike the guarded setters in
            // SettingViewModel.
            set { isShowTab1 = value; this.RaisePropertyChanged("IsShowTab1"); }
        }

        private bool isShowTab2;
        public bool IsShowTab2
        {
            get { return isShowTab2; }
            set { isShowTab2 = value; this.RaisePropertyChanged("IsShowTab2"); }
        }

        private string topic;
        public string Topic
        {
            get { return topic; }
            set { topic = value; this.RaisePropertyChanged("Topic"); }
        }

        private string detail;
        public string Detail
        {
            get { return detail; }
            set { detail = value; this.RaisePropertyChanged("Detail"); }
        }

        private string agreeButtonText;
        public string AgreeButtonText
        {
            get { return agreeButtonText; }
            set { agreeButtonText = value; this.RaisePropertyChanged("AgreeButtonText"); }
        }

        private string cancelButtonText;
        public string CancelButtonText
        {
            get { return cancelButtonText; }
            set { cancelButtonText = value; this.RaisePropertyChanged("CancelButtonText"); }
        }

        #endregion

        #region Command

        /// <summary>
        /// The popup closes first; the agree action then runs under a loading dialog. Any exception
        /// is swallowed and the handler is cleared so it runs once.
        /// </summary>
        private async void Submit(string parameters)
        {
            // ClosePopup is async void, so it is started rather than awaited; the handler check
            // below runs once ClosePopup reaches its first pending await.
            ClosePopup();

            if (AgreeButton_Event != null)
            {
                try
                {
                    // The disposable from Loading hides the indicator when the using block ends,
                    // including when the handler throws; the last argument shows it at once.
                    using (this.Dialog.Loading(Translate("ProgressDialog_Loading"), null, null, true))
                    {
                        // The handler gets this view model as sender and null event args.
                        await AgreeButton_Event.InvokeAsync(this, null);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Clearing in finally means a handler that throws is also dropped, so the next
                    // tap cannot run it again.
                    AgreeButton_Event = null;
                }
            }
        }

        /// <summary>
        /// Same flow as Submit for the cancel action; its handler is also cleared afterwards.
        /// </summary>
        private async void Cancel()
        {
            ClosePopup();

            if (CancelButton_Event != null)
            {
                try
                {
                    using (this.Dialog.Loading(Translate("ProgressDialog_Loading"), null, null, true))
                    {
                        await CancelButton_Event.InvokeAsync(this, null);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    CancelButton_Event = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// With a PIN enabled, the security timer is restarted and popup events re-registered
        /// before closing, since OnNavigatedTo stopped the timer.
        /// </summary>
        private async void ClosePopup()
        {
            // When the "IsEnablePin" flag is false, the timer stopped in OnNavigatedTo is not
            // restarted here.
            if (Container.Resolve<bool>("IsEnablePin"))
            {
                // The timer is created before it is reset.
                DependencyService.Get<ISecurityPinService>().CreateTimer();
                DependencyService.Get<ISecurityPinService>().ResetTimer();

                UnRegisterPopupEvent();
                RegisterPopupEvent();
            }

            // The base close runs last, after the timer restart and the event re-registration.
            await base.ClosePopup();
        }

        #region Navigation

        /// <summary>
        /// Only non-empty values overwrite current ones; missing keys keep previous values.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Null leaves tab visibility unchanged; false shows tab 1, true shows tab 2.
            bool? _secondFormat = null;

            //data assignment
            if (parameters.TryGetValue(nameof(Topic), out string _topic))
            {
                // An empty string counts as missing, so it cannot blank out a title left from an
                // earlier show.
                if (!string.IsNullOrEmpty(_topic))
                {
                    this.Topic = _topic;
                }
            }

            if (parameters.TryGetValue(nameof(Detail), out string _detail))
            {
                if (!string.IsNullOrEmpty(_detail))
                {
                    this.Detail = _detail;
                }
            }

            if (parameters.TryGetValue("AgreeButton_Text", out string _agreeButtonText))
            {
                if (!string.IsNullOrEmpty(_agreeButtonText))
                {
                    this.AgreeButtonText = _agreeButtonText;
                    // Agree text alone selects the first layout.
                    _secondFormat = false;
                }
            }

            // Checked after the agree text, so passing both texts selects the second layout.
            if (parameters.TryGetValue("CancelButton_Text", out string _cancelButtonText))
            {
                if (!string.IsNullOrEmpty(_cancelButtonText))
                {
                    this.CancelButtonText = _cancelButtonText;
                    _secondFormat = true;
                }
            }

            // A null handler is ignored, so a handler assigned earlier and not yet run stays in
            // place.
            if (parameters.TryGetValue(nameof(AgreeButton_Event), out AsyncEvent<EventArgs> _agreeButton_Event))
            {
                if (_agreeButton_Event != null)
                {
                    this.AgreeButton_Event = _agreeButton_Event;
                }
            }

            if (parameters.TryGetValue(nameof(CancelButton_Event), out AsyncEvent<EventArgs> _cancelButton_Event))
            {
                if (_cancelButton_Event != null)
                {
                    this.CancelButton_Event = _cancelButton_Event;
                }
            }

            // A null payload does not replace the stored one.
            if (parameters.TryGetValue(nameof(Parameters), out object _parameters))
            {
                if (_parameters != null)
                {
                    this.Parameters = _parameters;
                }
            }

            // Only AgreeButton_Text gives tab 1; AgreeButton_Text plus CancelButton_Text, or
            // CancelButton_Text alone, gives tab 2; with neither, the visibility from the last
            // show, or both hidden on first use, stays.
            if (_secondFormat == true)
            {
                this.IsShowTab1 = false;
                this.IsShowTab2 = true;
            }
            else if (_secondFormat == false)
            {
                this.IsShowTab1 = true;
                this.IsShowTab2 = false;
            }
        }

        /// <summary>
        /// Stops the PIN timer while the popup is open; ClosePopup restarts it.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Runs whether or not "IsEnablePin" is set, while ClosePopup restarts the timer only
            // when it is.
            DependencyService.Get<ISecurityPinService>().StopTimer();
        }
        #endregion
    }
}
