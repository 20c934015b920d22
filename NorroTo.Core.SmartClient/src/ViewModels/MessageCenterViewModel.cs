/*
 * Drives a paged message inbox: Load fetches pages from IMessageCenterService, newest first, and
 * fills Messages, and the view binds to its copy, MessageCenterList. Initial starts at page 0 with
 * 20 items per page and runs the first load, and LoadMoreCommand calls Load again through Poke to
 * append the next page. OpenCommand and DeleteCommand take a message id. Opening fetches the
 * detail, marks the local item read and shows it in a popup. Deleting asks for confirmation and
 * removes the message on the service and locally only once the confirm handler runs.
 */
using Acr.UserDialogs;
using Alrato.Core;
using Alrato.Core.Data;
using VeldeLin.Core;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Unity;
using Xamarin.Forms;
using Prism.Commands;
using NorroTo.Core.SmartClient.Resx;
using System.Reflection;
using System.Xml;
using NorroTo.Lf;
using NorroTo.Lf.AppServiceContract;
using NorroTo.Core.SmartClient.Services;

namespace NorroTo.Core.SmartClient.ViewModels
{
    public class MessageCenterViewModel : ViewModelBase
    {
        #region Props        
        public IMessageCenterService MessageCenterService { get; set; }

        public DelegateCommand<Guid?> OpenCommand { get; set; }
        public DelegateCommand<Guid?> DeleteCommand { get; set; }

        List<MessageCenterListViewModel> messages;
        public List<MessageCenterListViewModel> Messages
        {
            get { return messages; }
            set
            {
                messages = value;
                // The event is raised for MessageCenterList rather than Messages, because the
                // bound collection is derived from this list.
                RaisePropertyChanged("MessageCenterList");
            }
        }

        public ObservableCollection<MessageCenterListViewModel> MessageCenterList
        {
            // Each read builds a new collection from Messages. Raising MessageCenterList therefore
            // rebinds the whole list, and changes to Messages are not seen until that event is
            // raised.
            get { return new ObservableCollection<MessageCenterListViewModel>(Messages); }
        }

        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public ICommand LoadMoreCommand { get; private set; }

        /// <summary>
        /// OpenAsync and Remove each return at once while this is true, and each sets it on entry
        /// and clears it when done.
        /// </summary>
        public bool IsPopupOpen { get; set; }
        public bool IsRemoving { get; set; }
        #endregion

        #region Ctors 
        /// <summary>
        /// Messages is set and the service is resolved before Initial because Initial runs Load at
        /// once, which clears Messages and fetches through the service.
        /// </summary>
        public MessageCenterViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(MessageCenterViewModel).GetTypeInfo().Assembly, false)
        {
            Messages = new List<MessageCenterListViewModel>();
            MessageCenterService = Container.Resolve<IMessageCenterService>();
            OpenCommand = new DelegateCommand<Guid?>(OpenAsync);
            DeleteCommand = new DelegateCommand<Guid?>(Remove);
            Initial();
        }
        #endregion

        #region Mets
        public void Initial()
        {
            PageIndex = 0;
            PageSize = 20;

            // Load reads IsPoked to tell a load-more call, made through Poke, from a fresh load.
            LoadMoreCommand = new Command(() => this.Poke(() => { Load(); }));
            Load();
        }

        static object Lock = new object();
        /// <summary>
        /// This is async void, so callers cannot await it or catch its errors, and every error is
        /// handled inside. The check below always lets page 0 load, and later pages only while the
        /// integer total divided by PageSize exceeds the current index. With 45 messages and
        /// PageSize 20, 45/20 is 2, so loads go ahead at index 0 and 1 and stop once the index
        /// reaches 2.
        /// </summary>
        public async void Load()
        {
            try
            {                
                IUserDialogs dialogs = UserDialogs.Instance;                
                
                /// Clear list on initialize
                if (PageIndex <= 0 || (Count() / PageSize) > PageIndex)
                {                    
                    // A load-more call advances to the next page and appends. Any other call
                    // starts over at page 0 with an empty list.
                    if (this.IsPoked)
                    {
                        this.PageIndex++;
                    }
                    else
                    {
                        this.PageIndex = 0;
                        Messages.Clear();
                    } 

                    var userProfile = Container.Resolve<UserProfile>();                    
                    // With a null profile nothing is fetched, and the list stays as left above.
                    if (userProfile != null)
                    {
                        dialogs.ShowLoading(Translate("ProgressDialog_Loading"));                        

                        // The service call runs off the UI thread. Messages is only changed after
                        // the await, back in this method.
                        var pageIndex = this.PageIndex;
                        var messageList = await Task.Run(() =>
                        {
                            // CreateDefaultCriteria supplies the newest-first ordering, and the
                            // page index is the copy taken before the await.
                            var result = MessageCenterService.GetAllMessages(userProfile.UserCode, CreateDefaultCriteria(), new PagingCriteria { PageIndex = pageIndex, PageSize = this.PageSize })
                            .ToList();

                            return result;
                        });

                        dialogs.HideLoading();
                        
                        foreach (var item in messageList)
                        {
                            // Null entries in the returned page are skipped.
                            if (item != null)
                            {
                                Messages.Add(CreateMessageItemVM(item));
                            }
                        }

                        // Messages was changed in place, so the bound copy must be rebuilt
                        // explicitly.
                        RaisePropertyChanged("MessageCenterList");
                    }
                }            
            }
            catch (FaultException<DataValidationException> fvalex)
            {
                // Each known fault goes to its own user-facing handler, and none is rethrown.
                DisplayPopup(Translate("Popup_Label_Warning"), fvalex.Detail.Message, Translate("Popup_Button_OK"));
            }
            catch (FaultException<UserNotLoginException>)
            {
                UserNotLogin();
            }
            catch (EndpointNotFoundException)
            {
                InternetFailed(false);
            }
            catch (XmlException)
            {
                ConnectionServerError(false);
            }
            catch (Exception ex)
            {
                // Any other error is sent as text through ISendMailService when the platform
                // registers one; otherwise it is dropped.
                var service = DependencyService.Get<ISendMailService>();
                service?.Send(ex.ToString());
            }
            finally
            {
                // HideLoading is repeated here so the loading dialog also closes when the fetch
                // throws before the earlier HideLoading call.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// The detail is fetched synchronously before the popup opens. The local item is marked
        /// read first, so the list shows the change without a reload.
        /// </summary>
        public async void OpenAsync(Guid? messageId)
        {
            try
            {
                /// Validate user profile
                var userProfile = Container.Resolve<UserProfile>();

                if (IsPopupOpen) { return; }
                IsPopupOpen = true;

                if (messageId != null)
                {
                    /// Open Message Detail
                    var messageDetail = MessageCenterService.OpenMessage(messageId.Value);

                    /// Acess to message to read
                    if (messageDetail != null)
                    {
                        var p = new NavigationParameters();
                        p.Add("CreateMessageItemVM", CreateMessageItemVM(messageDetail));

                        var msgItem = Messages.Where(t => t.Id == messageId).FirstOrDefault();
                        if (msgItem != null && msgItem.IsUnread) msgItem.IsUnread = false;

                        await OpenMessagePopup("MessageDetail", p);
                    }
                }

            }
            catch (Exception ex)
            {
                var service = DependencyService.Get<ISendMailService>();
                service?.Send(ex.ToString());
            }
            finally
            {
                // This is cleared only after the popup await finishes, so a second open is refused
                // until that call returns.
                IsPopupOpen = false;

                // This runs after success and after failure alike.
                GetCount();
            }
        }

        /// <summary>
        /// Holds the confirm handler attached to AgreePopupEvent, so it can be detached before a
        /// new one is attached or once it has run. At most one pending removal stays subscribed.
        /// </summary>
        Func<object, EventArgs, Task> removeHandler;

        public void Remove(Guid? messageId)
        {
            if (IsPopupOpen) { return; }
            IsPopupOpen = true;

            /// Validate
            if (messageId != null)
            {
                /// Confirm dialog
                if (removeHandler != null) AgreePopupEvent -= removeHandler;
                // The lambda captures this call's messageId, so confirming deletes the message
                // most recently asked for.
                removeHandler = (object sender, EventArgs e) => RemoveInternal(messageId);
                AgreePopupEvent += removeHandler;

                DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_MessageCenter_DeleteMessage_Label")
                        , Translate("Popup_Button_OK"), Translate("Popup_Button_Cancel"), AgreePopupEvent);
            }

            // Cleared right after DisplayPopup returns, and also when messageId is null.
            IsPopupOpen = false;
        }


        /// <summary>
        /// Used by Load for list rows and by OpenAsync for the detail passed to the popup.
        /// </summary>
        MessageCenterListViewModel CreateMessageItemVM(NotificationMessageData data)
        {
            return new MessageCenterListViewModel(_navigationService, Container)
            {
                Id = data.Id,
                IsUnread = data.IsUnread,
                Message = data.Message,
                SentTime = data.SentTime,
                Title = data.Title,
                UserUID = data.UserUID,
                Sender = data.Sender
            };
        }

        /// <summary>
        /// Sorts by TimeReceived descending, so page 0 holds the newest messages.
        /// </summary>
        private SortingCriteria CreateDefaultCriteria()
        {
            var result = new SortingCriteria
            {
                new SortBy
                {
                    Direction = SortDirection.DESC,
                    Name = "TimeReceived"
                }
            };
            return result;
        }


        async Task RemoveInternal(Guid? messageId)
        {
            try
            {
                /// Validate user profile
                var userProfile = Container.Resolve<UserProfile>();

                // Detached first, so the same confirmation cannot run the removal again.
                this.AgreePopupEvent -= removeHandler;

                /// Remove messages
                if (messageId != null)
                {
                    // The service removal happens before the local list changes. If it throws, the
                    // local item stays and the error is reported below.
                    MessageCenterService.Remove(messageId.Value);
                    var msgItem = Messages.Where(t => t.Id == messageId).FirstOrDefault();
                    RaisePropertyChanged("MessageCenterList");
                    if (msgItem != null)
                    {
                        Messages.Remove(msgItem);
                        RaisePropertyChanged("MessageCenterList");
                    }
                }

            }
            catch (Exception ex)
            {
                var service = DependencyService.Get<ISendMailService>();
                service?.Send(ex.ToString());
            }
            finally
            {
                GetCount();
            }
        }


        /// <summary>
        /// Only clears IsPopupOpen.
        /// </summary>
        void ReadInternal(Guid? messageId)
        {
            IsPopupOpen = false;
        }

        /// <summary>
        /// Gives the user's total message count, which Load uses to decide whether another page
        /// exists. A null profile or any failure yields 0, and that stops further pages, since 0
        /// divided by PageSize never exceeds a positive PageIndex.
        /// </summary>
        int Count()
        {
            try
            {
                var userProfile = Container.Resolve<UserProfile>();
                return userProfile != null ? MessageCenterService.Count(userProfile.UserCode) : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

        #region Mets Override

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Starts the theme music each time the page is navigated to.
            PlayBackgroundMusic(BackgroundMusicList.NorroToTheme);
        }
        #endregion
    }
}
