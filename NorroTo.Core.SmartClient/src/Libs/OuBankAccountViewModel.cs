/*
 * Bindable record of one bank account with its own Id and an OuId: bank and branch names and
 * codes, a logo picture path, the account number and name, and a description. Each setter stores
 * the value and raises PropertyChanged for that property alone, with no cross-property
 * notifications or validation.
 */
using System;
using Prism.Mvvm;

namespace NorroTo.Core.SmartClient.Libs
{
    public class OuBankAccountViewModel : BindableBase
    {
     
        private string bankName;

        public string BankName
        {
            get { return bankName; }
            set { bankName = value; RaisePropertyChanged(nameof(BankName)); }
        }
        private string bankBranchName;

        public string BankBranchName
        {
            get { return bankBranchName; }
            set { bankBranchName = value; RaisePropertyChanged(nameof(BankBranchName)); }
        }

        /// <summary>
        /// Id and OuId are non-nullable Guids, so an unset value reads as Guid.Empty rather than
        /// null.
        /// </summary>
        private Guid id;

        public Guid Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(nameof(Id)); }
        }

        private Guid ouId;

        public Guid OuId
        {
            get { return ouId; }
            set { ouId = value; RaisePropertyChanged(nameof(OuId)); }
        }

        private string bankCode;

        public string BankCode
        {
            get { return bankCode; }
            set { bankCode = value; RaisePropertyChanged(nameof(BankCode)); }
        }

        private string bankBranchCode;

        public string BankBranchCode
        {
            get { return bankBranchCode; }
            set { bankBranchCode = value; RaisePropertyChanged(nameof(BankBranchCode)); }
        }

        /// <summary>
        /// BankLogoPicPath holds only a path string; no image is loaded here.
        /// </summary>
        private string bankLogoPicPath;

        public string BankLogoPicPath
        {
            get { return bankLogoPicPath; }
            set { bankLogoPicPath = value; RaisePropertyChanged(nameof(BankLogoPicPath)); }
        }

        /// <summary>
        /// The account number is a string, so leading zeros and separators are kept as given.
        /// </summary>
        private string accountNo;

        public string AccountNo
        {
            get { return accountNo; }
            set { accountNo = value; RaisePropertyChanged(nameof(AccountNo)); }
        }

        private string accountName;

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; RaisePropertyChanged(nameof(AccountName)); }
        }

        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; RaisePropertyChanged(nameof(Description)); }
        }
    }
}
