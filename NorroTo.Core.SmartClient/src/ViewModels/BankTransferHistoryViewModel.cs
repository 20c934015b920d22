/*
 * Shows deposit transactions from the deposit service page by page, newest deposit first.
 * Construction resolves the service and runs the first Search. The load-more command runs Search
 * again through Poke, and Search either starts over at page 0 or moves to the next page depending
 * on IsPoked. Each page is fetched off the UI thread, mapped into row view models, appended to
 * BankTransferHistories and published through BankTransferHistoryList. Failures are sent to
 * base-class handlers by exception type, and any other exception is sent as text through a mail
 * service when one is registered.
 */
namespace NorroTo.Core.SmartClient.ViewModels {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Reflection;
	using System.Windows.Input;
	using Unity;
	using Prism.Navigation;
	using System.ServiceModel;
	using Xamarin.Forms;
	using NorroTo.Core.SmartClient.Services;
	using NorroTo.Core.SmartClient.Resx;


	using NorroTo.Core.AppServiceContract;
	using NorroTo.Core.SmartClient.Libs;
using System.Collections.ObjectModel;

	public class BankTransferHistoryViewModel : ViewModelBase {
		public IDepositService DepositService { get; set; }

		public ICommand LoadMoreCommand { get; private set; }
		INavigationService NavigationService { get; set; }
		IUnityContainer Container { get; set; }

		/// <summary>
		/// Container must be assigned before Initial runs, because Initial resolves the deposit
		/// service from it.
		/// </summary>
		public BankTransferHistoryViewModel(INavigationService navigationService, IUnityContainer container) 
			: base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(BankTransferHistoryViewModel).GetTypeInfo().Assembly, false)  {
			Container = container;
			NavigationService = navigationService;
			Initial();
		}

		/// <summary>
		/// BankTransferHistories is created before the first Search, because Search clears it and
		/// appends to it.
		/// </summary>
		public void Initial() {
			PageIndex = 0;
			PageSize = 30;
			DepositService = Container.Resolve<IDepositService>();
			BankTransferHistories = new List<BankTransferHistoryDataViewModel>();

			LoadMoreCommand = new Command(() => Poke(() => Search()));

			Search();
		}

		/// <summary>
		/// A new collection is built from BankTransferHistories on every read, so clearing or
		/// adding to it changes nothing. Bindings see new rows only when Search raises the change.
		/// </summary>
		public ObservableCollection<BankTransferHistoryDataViewModel> BankTransferHistoryList 
			=> new ObservableCollection<BankTransferHistoryDataViewModel>(BankTransferHistories);
		public List<BankTransferHistoryDataViewModel> BankTransferHistories { get; set; }
		/// <summary>
		/// Zero-based page number, sent as-is to the service's paging criteria.
		/// </summary>
		public int PageIndex { get; set; }
		public int PageSize { get; set; }

		public async void Search() {
			var userDialogs = Acr.UserDialogs.UserDialogs.Instance;
			try {
				// When IsPoked is false, everything is reset to page 0; otherwise the next page is
				// requested.
				if (!IsPoked) {
					this.PageIndex = 0;
					this.BankTransferHistoryList.Clear();
					this.BankTransferHistories.Clear();
				} else this.PageIndex++;
			} catch(Exception ex) { }
			// The first page always loads; later pages load only if the total count exceeds the
			// rows already requested. With PageSize 30 and PageIndex 2, a count of 60 returns
			// here, while 61 loads the page holding row 61. The check runs after PageIndex has
			// been increased.
			if (this.PageIndex > 0 && this.Count() <= this.PageIndex * this.PageSize) return;
			try {
				userDialogs.ShowLoading(Translate("ProgressDialog_Loading"));
				// The service call runs on a worker thread, so the UI is not blocked. The rows are
				// appended and the list is only published after the await, when RaisePropertyChanged raises the
				// change.
				var pageIndex = PageIndex;
				var loaded = new List<BankTransferHistoryDataViewModel>();
				await Task.Run(() => {
					var depositService = DepositService;
					var criteria = CreateDefaultCriteria();
					var paging = new Alrato.Core.Data.PagingCriteria();
					paging.PageIndex = pageIndex;
					paging.PageSize = PageSize;
					foreach (var item in depositService.GetUserDepositTransaction(criteria, paging).ToList()) {
						var bankTransferHistoryDataViewModel = new BankTransferHistoryDataViewModel(NavigationService, Container) {
							Amount = item.Amount,
							CustomerAccountName = item.CustomerAccountName,
							CustomerAccountNo = item.CustomerAccountNo,
							CustomerBankName = item.CustomerBankName,
							DepositDateTime = item.DepositDateTime.DateTime,
							Description = item.Description,
							Id = item.Id,
							OuAccountName = item.OuAccountName,
							OuAccountNo = item.OuAccountNo,
							OuBankName = item.OuBankName,
							Status = item.Status,
							SubmitDateTime = item.SubmitDateTime.DateTime,
							UserCode = item.UserCode,
							UserName = item.UserName,
						};
						loaded.Add(bankTransferHistoryDataViewModel);
					}
				});
				this.BankTransferHistories.AddRange(loaded);
				userDialogs.HideLoading();
				// Raising the change makes bindings read the property again and receive a new
				// collection that includes the appended rows.
				RaisePropertyChanged(nameof(BankTransferHistoryList));
			} catch(FaultException<Alrato.Core.UserNotLoginException> ex) {
				UserNotLogin();
			} catch(EndpointNotFoundException ex) {
				InternetFailed(false);
			} catch(System.Xml.XmlException ex) {
				ConnectionServerError(false);
			} catch(Exception ex) {
				// Other errors are sent as the exception's full text, but only when a mail service
				// is registered; otherwise they are dropped.
				var sendMailService = DependencyService.Get<ISendMailService>();
				if(sendMailService != null) {
					sendMailService.Send($"{ex}");
				}
			} finally {
				userDialogs.HideLoading();
			}
		}

		/// <summary>
		/// Runs synchronously on the calling thread and returns 0 on any failure. That zero makes
		/// the page guard in Search stop loading later pages.
		/// </summary>
		int Count() {
			try {
				return this.DepositService.CountUserDepositTransaction();
			} catch(FaultException<Alrato.Core.UserNotLoginException> ex) {
				UserNotLogin();
				return 0;
			} catch(EndpointNotFoundException ex) {
				InternetFailed(false);
				return 0;
			} catch(System.Xml.XmlException ex) {
				ConnectionServerError(false);
				return 0;
			} catch(Exception ex) {
				var sendMailService = DependencyService.Get<ISendMailService>();
				if(sendMailService != null) {
					sendMailService.Send($"{ex}");
				}
				return 0;
			}
		}

		Alrato.Core.Data.SortingCriteria CreateDefaultCriteria() {
			var sortingCriteria = new Alrato.Core.Data.SortingCriteria();
			// Sorts by the server-side field "DepositDate" in descending order, so page 0 holds
			// the most recent deposits.
			sortingCriteria.Add(new Alrato.Core.Data.SortBy() { Direction = Alrato.Core.Data.SortDirection.DESC, Name = "DepositDate" });
			return sortingCriteria;
		}

		private void LoadPage() {
			var depositService = DepositService;
			var criteria = CreateDefaultCriteria();
			var paging = new Alrato.Core.Data.PagingCriteria();
			paging.PageIndex = PageIndex;
			paging.PageSize = PageSize;
			foreach(var item in depositService.GetUserDepositTransaction(criteria, paging).ToList()) {
				var bankTransferHistoryDataViewModel = new BankTransferHistoryDataViewModel(NavigationService, Container) {
					Amount = item.Amount,
					CustomerAccountName = item.CustomerAccountName,
					CustomerAccountNo = item.CustomerAccountNo,
					CustomerBankName = item.CustomerBankName,
					DepositDateTime = item.DepositDateTime.DateTime,
					Description = item.Description,
					Id = item.Id,
					OuAccountName = item.OuAccountName,
					OuAccountNo = item.OuAccountNo,
					OuBankName = item.OuBankName,
					Status = item.Status,
					SubmitDateTime = item.SubmitDateTime.DateTime,
					UserCode = item.UserCode,
					UserName = item.UserName,
				};
				this.BankTransferHistories.Add(bankTransferHistoryDataViewModel);
			}
		}
	}
}
