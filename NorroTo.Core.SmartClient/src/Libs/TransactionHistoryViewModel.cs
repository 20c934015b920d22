/*
 * Shows one coin transaction for binding. Setters store the value and announce the computed
 * properties that depend on it: TransactionDate drives the date and time text, and Amount drives
 * IsLoss and IsWin. DisplayTransactionType maps the type to a translated label through the
 * resources given to the base class. The TransactionType setter does not announce
 * DisplayTransactionType, so a view picks up that label only when it next reads it.
 */
using Prism.Navigation;
using NorroTo.Core.SmartClient.ViewModels;
using System;
using Unity;
using System.Reflection;

namespace NorroTo.Core.SmartClient.Libs
{
	public class TransactionHistoryViewModel : ViewModelBase
	{
		private TransactionType transactionType;
		public TransactionType TransactionType
		{
			get
			{
				return transactionType;
			}
			set
			{
				transactionType = value;
				RaisePropertyChanged("TransactionType");
			}
		}

		private DateTimeOffset transactionDate;
		public DateTimeOffset TransactionDate
		{
			get
			{
				return transactionDate;
			}
			set
			{
				transactionDate = value;
				RaisePropertyChanged("TransactionDate");
				// Both display strings are formatted from this value, so they are announced
				// together with it.
				RaisePropertyChanged("DisplayTransactionDate");
				RaisePropertyChanged("DisplayTransactionTime");
			}
		}

		private decimal amount;
		public decimal Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount = value;
				RaisePropertyChanged("Amount");
				// The win and loss flags come only from the sign of Amount, so they are refreshed
				// here.
				RaisePropertyChanged("IsLoss");
				RaisePropertyChanged("IsWin");
			}
		}

		private string transactionSource;
		public string TransactionSource
		{
			get
			{
				return transactionSource;
			}
			set
			{
				transactionSource = value;
				RaisePropertyChanged("TransactionSource");
			}
		}


		public string DisplayTransactionType
		{
			get
			{
				// Each listed type maps to its own resource key; any other value gives an empty
				// string instead of a lookup.
				switch (this.TransactionType)
				{
					case TransactionType.Adjust:
						return Translate("History_TransactionTab_Type_Adjust");
					case TransactionType.Bet:
						return Translate("History_TransactionTab_Type_PlayGame");
					case TransactionType.Buy:
						return Translate("History_TransactionTab_Type_Purchase");
					case TransactionType.Deposit:
						return Translate("History_TransactionTab_Type_AddCoin");
					case TransactionType.Prize:
						return Translate("History_TransactionTab_Type_Prize");
					case TransactionType.RegisCoin:
						return Translate("History_TransactionTab_Type_FreeCoin");
					default:
						return "";
				}
			}
		}

		public string DisplayTransactionDate
		{
			get
			{
				// Formatted in the value's own offset, with no conversion to local time, unlike a
				// LocalDateTime-based display.
				return TransactionDate.ToString("dd/MM/yyyy");
			}
		}

		public string DisplayTransactionTime
		{
			get
			{
				return TransactionDate.ToString("HH:mm");
			}
		}

		public bool IsLoss
		{
			get
			{
				return this.Amount < 0;
			}
		}

		public bool IsWin
		{
			get
			{
				// Zero counts as a win. For example, an Amount of 0 makes IsLoss false and so
				// IsWin true, while -5 gives a loss.
				return this.IsLoss == false;
			}
		}

		/// <summary>
		/// Supplies the resource base name and this assembly that Translate uses for the type
		/// labels.
		/// </summary>
		public TransactionHistoryViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(TransactionHistoryViewModel).GetTypeInfo().Assembly, false)
		{

		}



	}
}
