/*
 * Holds one campaign's data for display: its identity, time window, name, minimum bet, status,
 * picture, the user's level, redemption details, and its prizes as PrizeListViewModel items. Every
 * settable property stores its field and raises change notification. The CurrentLevel and
 * CanRedeem setters also raise the properties computed from them, so bound views refresh both.
 * Label properties join text from the inherited Translate with a value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NorroTo.Lf.SmartClient.Resx;
using NorroTo.Core.SmartClient.ViewModels;
using Unity;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;

namespace NorroTo.Lf.SmartClient.Libs
{
	public class CampaignListViewModel : ViewModelBase
	{
		Guid campaignId;
		public Guid CampaignId
		{
			get { return campaignId; }
			set { campaignId = value; RaisePropertyChanged("CampaignId"); }
		}

		DateTimeOffset startTime;
		public DateTimeOffset StartTime
		{
			get { return startTime; }
			set { startTime = value; RaisePropertyChanged("StartTime"); }
		}

		DateTimeOffset endTime;
		public DateTimeOffset EndTime
		{
			get { return endTime; }
			set { endTime = value; RaisePropertyChanged("EndTime"); }
		}

		string campaignName;
		public string CampaignName
		{
			get { return campaignName; }
			set { campaignName = value; RaisePropertyChanged("CampaignName"); }
		}

		decimal minimumBet;
		public decimal MinimumBet
		{
			get { return minimumBet; }
			set { minimumBet = value; RaisePropertyChanged("MinimumBet"); }
		}
		/// <summary>
		/// "#,0" groups thousands and drops decimals with rounding, so in a culture that groups
		/// with commas a MinimumBet of 1234.6 shows as "1,235" after the label.
		/// </summary>
		public string CampaignPageBetLabel
		{
			get { return $"{Translate("CampaignPage_Label_Bet")} {MinimumBet:#,0}"; }
		}

		CampaignStatus status;
		public CampaignStatus Status
		{
			get { return status; }
			set { status = value; RaisePropertyChanged("Status"); }
		}

		string campaignPicPath;
		public string CampaignPicPath
		{
			get { return campaignPicPath; }
			set { campaignPicPath = value; RaisePropertyChanged("CampaignPicPath"); }
		}

		string pictureName;
		public string PictureName
		{
			get { return pictureName; }
			set { pictureName = value; RaisePropertyChanged("PictureName"); }
		}

		int? currentLevel;
		public int? CurrentLevel
		{
			get { return currentLevel; }
			set { currentLevel = value; RaisePropertyChanged("CurrentLevel"); RaisePropertyChanged("DisplayCurrentLevel"); }
		}

		bool isExpanded;
		public bool IsExpanded
		{
			get { return isExpanded; }
			set { isExpanded = value; RaisePropertyChanged("IsExpanded"); }
		}

		bool canRedeem;
		public bool CanRedeem
		{
			get { return canRedeem; }
			set { canRedeem = value; RaisePropertyChanged("CanRedeem"); RaisePropertyChanged("CannotRedeem"); }
		}
		/// <summary>
		/// Always the opposite of CanRedeem; the CanRedeem setter raises this name so bindings to
		/// either one update together.
		/// </summary>
		public bool CannotRedeem
		{
			get { return !CanRedeem; }
		}
		/// <summary>
		/// Empty when no level is set; a level of 3 gives the translated level label, a space, then
		/// "3". It is recomputed on every read and refreshed in bindings because the CurrentLevel
		/// setter raises this name.
		/// </summary>
		public string DisplayCurrentLevel
		{
			get
			{
				if (CurrentLevel == null)
					return "";
				else
					return $"{Translate("CampaignPage_Label_Level")} {CurrentLevel.Value}";
			}
		}

		bool? isProductRedeem;
		public bool? IsProductRedeem
		{
			get { return isProductRedeem; }
			set { isProductRedeem = value; RaisePropertyChanged("IsProductRedeem"); }
		}

		string redeemProductName;
		public string RedeemProductName
		{
			get { return redeemProductName; }
			set { redeemProductName = value; RaisePropertyChanged("RedeemProductName"); }
		}

		decimal? redeemAmount;
		public decimal? RedeemAmount
		{
			get { return redeemAmount; }
			set { redeemAmount = value; RaisePropertyChanged("RedeemAmount"); }
		}

		int? redeemRank;
		public int? RedeemRank
		{
			get { return redeemRank; }
			set { redeemRank = value; RaisePropertyChanged("RedeemRank"); }
		}

		string redeemProductUnit;
		public string RedeemProductUnit
		{
			get { return redeemProductUnit; }
			set { redeemProductUnit = value; RaisePropertyChanged("RedeemProductUnit"); }
		}

		protected override void SetLocalLanguage()
		{
			base.SetLocalLanguage();
		}

		/// <summary>
		/// Passes the base the resource base name and this assembly, and starts PrizeList as an
		/// empty list so readers can enumerate it before any prizes are assigned.
		/// </summary>
		public CampaignListViewModel(INavigationService navigationService, IUnityContainer container)
			: base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(CampaignListViewModel).GetTypeInfo().Assembly, false)
		{
			PrizeList = new List<PrizeListViewModel>();
		}

		public override void UpdateMenu()
		{
			
		}

		List<PrizeListViewModel> prizeList;
		/// <summary>
		/// Only assigning a new list raises notification; adding or removing items in the existing
		/// List raises nothing, so views see changes only after a reassignment.
		/// </summary>
		public List<PrizeListViewModel> PrizeList
		{
			get { return prizeList; }
			set { prizeList = value; RaisePropertyChanged("PrizeList"); }
		}
	}
}
