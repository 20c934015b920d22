/*
 * View model for a single message center entry, shown as a page through Prism navigation. On
 * navigating to it, the page copies its fields from another instance passed in the navigation
 * parameters. While it is shown the security pin timer is stopped, and on leaving the timer is
 * created and reset again if the pin setting is on. Its size comes from the screen height
 * registered in the Unity container.
 */
using Prism.Navigation;
using NorroTo.Core.SmartClient.ViewModels;
using System;
using System.Reflection;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Libs
{
    public class MessageCenterListViewModel : ViewModelBase
    {
        /// <summary>
        /// Passes the base class a resource base name and the assembly of MessageCenterViewModel.
        /// </summary>
        public MessageCenterListViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(NorroTo.Core.SmartClient.ViewModels.MessageCenterViewModel).GetTypeInfo().Assembly, false)
        { }
        public double Width
        {
            get
            {
                // Width is derived from the screen height, not the width: a registered
                // ScreenHeight of 1000 gives 800 here and 700 for Height. The value is resolved
                // from the container on every read.
                int screenHeight = Container.Resolve<int>("ScreenHeight");
                return screenHeight * 0.8;
            }
        }
        public double Height
        {
            get
            {
                int screenHeight = Container.Resolve<int>("ScreenHeight");
                return screenHeight * 0.7;
            }
        }
        private Guid id;

        public Guid Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(nameof(Id)); }
        }

        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged(nameof(Title)); }
        }

        private string message;

        public string Message
        {
            get { return message; }
            set { message = value; RaisePropertyChanged(nameof(Message)); }
        }


        private DateTimeOffset sentTime;

        public DateTimeOffset SentTime
        {
            get { return sentTime; }
            set { sentTime = value; RaisePropertyChanged(nameof(SentTime)); }
        }
        public string DisplayDate
        {
            get
            {
                var sentDate = SentTime;
                // Converted to the device's local time zone before formatting, so near midnight
                // the shown date can differ from the date in the stored offset.
                sentDate = sentDate.ToLocalTime();
                return sentDate.ToString("dd/MM/yyyy");
            }
        }
        public string DisplayTime
        {
            get
            {
                var tempSentTime = SentTime;
                tempSentTime = tempSentTime.ToLocalTime();
                return tempSentTime.ToString("HH:mm");
            }
        }
        private bool isUnread;

        public bool IsUnread
        {
            get { return isUnread; }
            // IsRead is raised with IsUnread so both bindings stay in step.
            set { isUnread = value; RaisePropertyChanged(nameof(IsUnread)); RaisePropertyChanged(nameof(IsRead)); }
        }
        public bool IsRead
        {
            get { return !IsUnread; }
        }


        private Guid? userUID;

        public Guid? UserUID
        {
            get { return userUID; }
            set { userUID = value; RaisePropertyChanged(nameof(UserUID)); }
        }
        private string sender;

        public string Sender
        {
            get { return sender; }
            set { sender = value; RaisePropertyChanged(nameof(Sender)); }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            MessageCenterListViewModel createMessageItemVM;
            // Values are read from the source's fields and assigned through this instance's
            // setters so each raises PropertyChanged; if the parameter is absent nothing changes.
            if (parameters.TryGetValue<MessageCenterListViewModel>("CreateMessageItemVM", out createMessageItemVM))
            {

                this.Sender = createMessageItemVM.sender;
                this.UserUID = createMessageItemVM.userUID;
                this.IsUnread = createMessageItemVM.isUnread;
                this.SentTime = createMessageItemVM.sentTime;
                this.Id = createMessageItemVM.id;
                this.Title = createMessageItemVM.title;
                this.Message = createMessageItemVM.message;

            }
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The pin timer is stopped before base handling, so it does not run while this page is
            // shown.
            DependencyService.Get<Service.ISecurityPinService>().StopTimer();
            base.OnNavigatedTo(parameters);
        }
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // The timer is restarted only when the IsEnablePin flag resolves true; otherwise it
            // stays stopped after leaving.
            if (Container.Resolve<bool>("IsEnablePin"))
            {
                DependencyService.Get<Service.ISecurityPinService>().CreateTimer();
                DependencyService.Get<Service.ISecurityPinService>().ResetTimer();
                // Unregistering first means the popup event is set up afresh each time the page is
                // left, instead of building on an earlier registration.
                UnRegisterPopupEvent();
                RegisterPopupEvent();
            }

        }

    }
}
