/*
 * Backs a popup that collects an email address and submits it to the user profile service. Submit
 * validates the field, runs the update on a background task under a loading dialog, then picks a
 * follow-up from the result and the page argument it was given. It stores that argument in
 * nextPage, which the OK handlers read later. Service faults and connection errors are each turned
 * into their own popup or base-class handler.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Alrato.Core;
using Prism.Commands;
using Prism.Navigation;
using NorroTo.Core.AppServiceContract;
using Unity;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.ViewModels
{
	public class SecurityEmailViewModel : ViewModelBase
	{
		private string email;

		private IUserProfileService userProfileService { get; set; }
		private INavigationService NavigationService { get; set; }
		private string nextPage { get; set; }
		public DelegateCommand<string> SubmitCommand { get; set; }

		/// <summary>
		/// The container holds the screen sizes as named ints, which are widened to double here.
		/// </summary>
		public double PopupWidth => Container.Resolve<int>("ScreenWidth");
		public double PopupHeight => Container.Resolve<int>("ScreenHeight");
		/// <summary>
		/// The header is 10% of the popup height, so a height of 800 gives 80.
		/// </summary>
		public double HeaderHeight => PopupHeight * 0.1;
		public double ExitWidth => PopupWidth * 0.0625;

		public SecurityEmailViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container,
			"NorroTo.Core.SmartClient.Resx.AppResources", typeof(SecurityEmailViewModel).GetTypeInfo().Assembly, false)
		{
			Container = container;
			NavigationService = navigationService;
			userProfileService = Container.Resolve<IUserProfileService>();

			SubmitCommand = new DelegateCommand<string>(Submit);
		}

		public string Email
		{
			get => email;
			set
			{
				email = value;
				RaisePropertyChanged(nameof(Email));
			}
		}

		private async void Submit(string navigateToPage)
		{
			nextPage = navigateToPage;

			// Only null or empty input is rejected here; whitespace goes on to the service.
			if (string.IsNullOrEmpty(email))
			{
				DisplayPopup(Translate("Popup_Label_Warning"), Translate("Popup_Profile_InvalidEmail_Message"), Translate("Popup_Button_OK"));
				return;
			}

			var userDialog = UserDialogs.Instance;
			userDialog.ShowLoading(Translate("ProgressDialog_Loading"));

			try
			{
				var sendEmailResult = default(SendEmailResult);
				// The service call runs off the UI thread and hands its result back through the
				// captured local. Results other than the two checked below show no popup.
				await Task.Run(() =>
				{
					return sendEmailResult = userProfileService.UpdateEmail(email);
				});

				if(sendEmailResult == SendEmailResult.Success)
				{
					if (!string.IsNullOrEmpty(nextPage))
					{
						// Removing before adding keeps repeated submits from subscribing the
						// handler twice.
						AgreePopupEvent -= NavigateToGameSelect;
						AgreePopupEvent += NavigateToGameSelect;
						DisplayPopup(Translate("Popup_Label_Message"),
							Translate("Popup_Profile_EmailSent_Message"), Translate("Popup_Button_OK"), AgreePopupEvent);
						// This is awaited right after the popup is requested; navigation waits for
						// the OK event.
						await StartSecurityPin();
					}
					else
					{
						AgreePopupEvent -= CloseEmailPopup;
						AgreePopupEvent += CloseEmailPopup;
						DisplayPopup(Translate("Popup_Label_Message"),
							Translate("Popup_Profile_EmailSent_Message"), Translate("Popup_Button_OK"), AgreePopupEvent);
					}
				}
				else if(sendEmailResult == SendEmailResult.Wrong_Email_Format)
				{
					DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Profile_InvalidEmail_Message"), Translate("Popup_Button_OK"));
				}
			}
			catch (FaultException<DataValidationException> exception)
			{
				DisplayPopup(Translate("Popup_Label_Warning"), exception.Detail.Message, Translate("Popup_Button_OK"));
			}
			catch (FaultException<UserNotLoginException>)
			{
				UserNotLogin();
			}
			catch(System.ServiceModel.EndpointNotFoundException)
			{
				InternetFailed(false);
			}
			catch (System.Xml.XmlException)
			{
				ConnectionServerError(false);
			}
			catch (Exception)
			{
				DisplayPopup(Translate("Popup_Label_Message"), Translate("Popup_Profile_InvalidEmail_Message"), Translate("Popup_Button_OK"));
			}
			finally
			{
				// The early return above happens before ShowLoading, so only paths that show the
				// dialog reach this.
				userDialog.HideLoading();
			}
		}

		private async Task CloseEmailPopup(object sender, EventArgs e)
		{
			AgreePopupEvent -= CloseEmailPopup;
			await ClosePopup();
			await ClosePopup();
		}

		private async Task NavigateToGameSelect(object sender, EventArgs e)
		{
			AgreePopupEvent -= NavigateToGameSelect;
			HideMenu = true;
			
			Device.BeginInvokeOnMainThread(() =>
			{
				// For example, a nextPage of "GameSelect" navigates to
				// "/Main/Navigation/GameSelect".
				Navigate("/Main/Navigation/" + nextPage);
			});
		}
	}
}
