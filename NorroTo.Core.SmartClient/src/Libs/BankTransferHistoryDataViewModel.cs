/*
 * Holds one bank transfer record for display and notifies bound views whenever a field changes.
 * Each plain setter stores its value and then raises change notification for that one property,
 * even when the value is unchanged. Status is the only input to the computed properties. Those are
 * the translated status text and three pairs of opposite flags, which have no setters and are
 * refreshed only through Status's setter. The translated text comes from the resource set chosen
 * in the constructor.
 */
using Prism.Navigation;
using NorroTo.Core.SmartClient.ViewModels;
using System;
using System.Reflection;
using Unity;

namespace NorroTo.Core.SmartClient.Libs
{
    /// <summary>
    /// One bank transfer row; the base is built with the app resource set so status text can be
    /// translated.
    /// </summary>
    public class BankTransferHistoryDataViewModel : ViewModelBase
    {
        /// <summary>
        /// The resource base name is a literal string resolved inside the assembly that contains
        /// this type. If the resource file is renamed or moved, this string must change too, or the
        /// status text will not translate.
        /// </summary>
        public BankTransferHistoryDataViewModel(INavigationService navigationService, IUnityContainer container) : base(navigationService, container, "NorroTo.Core.SmartClient.Resx.AppResources", typeof(BankTransferHistoryDataViewModel).GetTypeInfo().Assembly, false)
        {

        }
        private Guid id;

        public Guid Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(nameof(Id)); }
        }

        /// <summary>
        /// The deposit time and the submit time are stored separately. Nothing here orders or
        /// compares them.
        /// </summary>
        private DateTime depositDateTime;

        public DateTime DepositDateTime
        {
            get { return depositDateTime; }
            set { depositDateTime = value; RaisePropertyChanged(nameof(DepositDateTime)); }
        }

        private DateTime submitDateTime;

        public DateTime SubmitDateTime
        {
            get { return submitDateTime; }
            set { submitDateTime = value; RaisePropertyChanged(nameof(SubmitDateTime)); }
        }

        private string userCode;

        public string UserCode
        {
            get { return userCode; }
            set { userCode = value; RaisePropertyChanged(nameof(UserCode)); }
        }

        private string userName;

        public string UserName
        {
            get { return userName; }
            set { userName = value; RaisePropertyChanged(nameof(UserName)); }
        }

        private string customerBankName;

        public string CustomerBankName
        {
            get { return customerBankName; }
            set { customerBankName = value; RaisePropertyChanged(nameof(CustomerBankName)); }
        }

        private decimal amount;

        /// <summary>
        /// The amount is stored exactly as given. There is no range check, so zero or negative
        /// values pass through unchanged.
        /// </summary>
        public decimal Amount
        {
            get { return amount; }
            set { amount = value; RaisePropertyChanged(nameof(Amount)); }
        }

        /// <summary>
        /// The id, bank name, account number and account name of this account are set
        /// independently. Nothing here keeps them consistent with each other.
        /// </summary>
        private Guid ouBankAccountId;

        public Guid OuBankAccountId
        {
            get { return ouBankAccountId; }
            set { ouBankAccountId = value; RaisePropertyChanged(nameof(OuBankAccountId)); }
        }

        private string ouBankName;

        public string OuBankName
        {
            get { return ouBankName; }
            set { ouBankName = value; RaisePropertyChanged(nameof(OuBankName)); }
        }
        private string ouAccountNo;

        public string OuAccountNo
        {
            get { return ouAccountNo; }
            set { ouAccountNo = value; RaisePropertyChanged(nameof(OuAccountNo)); }
        }
        private string ouAccountName;

        public string OuAccountName
        {
            get { return ouAccountName; }
            set { ouAccountName = value; RaisePropertyChanged(nameof(OuAccountName)); }
        }

        private string customerAccountNo;

        public string CustomerAccountNo
        {
            get { return customerAccountNo; }
            set { customerAccountNo = value; RaisePropertyChanged(nameof(CustomerAccountNo)); }
        }

        private string customerAccountName;

        public string CustomerAccountName
        {
            get { return customerAccountName; }
            set { customerAccountName = value; RaisePropertyChanged(nameof(CustomerAccountName)); }
        }

        /// <summary>
        /// Status drives every flag below, so its setter must raise each of them; a new derived
        /// flag needs a line here as well.
        /// </summary>
        private DepositStatus status;

        public DepositStatus Status
        {
            get { return status; }
            // The backing field is assigned before any notification is raised. Listeners that read
            // the flags or StatusDisplay in response therefore already see the new status.
            set { status = value; RaisePropertyChanged();
                RaisePropertyChanged(nameof(StatusDisplay));
                RaisePropertyChanged(nameof(IsReject));
                RaisePropertyChanged(nameof(IsNotReject));
                RaisePropertyChanged(nameof(IsAccept));
                RaisePropertyChanged(nameof(IsNotAccept));
                RaisePropertyChanged(nameof(IsWaiting));
                RaisePropertyChanged(nameof(IsNotWaiting));
            }
        }
        /// <summary>
        /// Any status other than the three listed shows an empty string.
        /// </summary>
        public string StatusDisplay
        {
            get
            {
                // Each status maps to a resource key, not to literal text. For example, Accept
                // reads the "Approve" key, Reject reads "NotApproved" and Waiting reads "Pending".
                // Renaming a key in the resource file means changing it here as well.
                if (Status == DepositStatus.Accept)
                {
                    return Translate("BankTransferHistory_DepositStatus_Approve");
                }
                else if (Status == DepositStatus.Reject)
                {
                    return Translate("BankTransferHistory_DepositStatus_NotApproved");
                }
                else if (Status == DepositStatus.Waiting)
                {
                    return Translate("BankTransferHistory_DepositStatus_Pending");
                }
                return "";
            }
        }
        /// <summary>
        /// Each pair is exact opposites so the view can bind visibility without a converter.
        /// </summary>
        public bool IsReject
        {
            get { return Status == DepositStatus.Reject; }
        }
        public bool IsNotReject
        {
            // Each "Not" flag is the negation of its partner, not a test for another status. For
            // example, with Status set to Waiting, IsReject is false and IsNotReject is true,
            // IsAccept is false and IsNotAccept is true, and IsWaiting is true while IsNotWaiting
            // is false. So several "Not" flags are true at the same time.
            get { return !IsReject; }
        }
        public bool IsAccept
        {
            get { return Status == DepositStatus.Accept; }
        }
        public bool IsNotAccept
        {
            get { return !IsAccept; }
        }
        public bool IsWaiting
        {
            get { return Status == DepositStatus.Waiting; }
        }
        public bool IsNotWaiting
        {
            get { return !IsWaiting; }
        }

        /// <summary>
        /// The description is independent of Status. Changing it raises only its own notification
        /// and leaves the status text and flags untouched.
        /// </summary>
        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; RaisePropertyChanged(nameof(Description)); }
        }
    }
}
