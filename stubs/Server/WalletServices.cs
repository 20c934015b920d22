// Stand-in for the game's server: the S-Coin wallet (transactions) and deposits by bank transfer.
using System;
using System.Collections.Generic;
using System.Linq;
using Alrato.Core.Data;
using NorroTo.Core;
using NorroTo.Core.AppServiceContract;
using VeldeLin.En;
using VeldeLin.En.AppServiceContract;
using VeldeLin.So;

namespace NorroTo.Server
{
    public class ScTransactionService : Service, IScTransactionService
    {
        public ScTransactionService(State state) : base(state) { }

        /// <summary>
        /// The app adds only the payment of a checked-out order: a Buy of minus the order's total,
        /// referring to the order. Every other coin movement is made by the operation that causes it.
        /// </summary>
        public void AddTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string transactionSource) => Do(u =>
        {
            if (transactionType != TransactionType.Buy)
                throw State.Invalid("Only a purchase can be paid here.");
            var order = S.Orders.FirstOrDefault(o => o.UserCode == u.Code && o.Data.Id == refId && o.Data.SaleOrderStatus == SaleOrderStatus.Completed)
                ?? throw State.Invalid("The order does not exist.");
            if (order.Paid)
                throw State.Invalid("The order is already paid.");
            if (amount != -order.Data.TotalPrice)
                throw State.Invalid("The amount does not match the order.");
            S.AddCoins(u, amount, TransactionType.Buy, TransactionSearchType.DepositAndBuy, transactionSource ?? refNo, refId);
            order.Paid = true;
        });

        public List<ScTransactionData> GetAllScTransactionSpec(TransactionSearchType type, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => S.TransactionPage(u, t => type == TransactionSearchType.Default || t.Kind == type, date, pagingCriteria));

        public List<ScTransactionData> GetAllScTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => S.TransactionPage(u, t => true, null, pagingCriteria));

        public int Count() => Do(u => S.Transactions.Count(t => t.UserCode == u.Code));

        public void AddUserTransaction(decimal amount, TransactionType transactionType, string refNo, Guid? refId, string userCode, string transactionSource) => throw new NotSupportedException();
        public void RemoveTransaction(string refNo, Guid? refId) => throw new NotSupportedException();
        public List<TransactionAdjustSearchOnlyData> GetUserTransaction(TransactionAdjustCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public int CountUserTransaction(TransactionAdjustCriteria searchCriteria) => throw new NotSupportedException();
        public void AddAdjustUserTransaction(TransactionAdjustData data) => throw new NotSupportedException();
    }

    /// <summary>A reported transfer is stored as Waiting; the operator's acceptance is not part of the app.</summary>
    public class DepositService : Service, IDepositService
    {
        public DepositService(State state) : base(state) { }

        public bool CheckHasBankAccount() => Do(u => u.BankAccount != null);

        public void AddUserBankAccount(BusinessEntityBankAccountUpdateRequest request) => Do(u =>
        {
            if (!S.Banks.Any(b => b.Code == request?.BankCode))
                throw State.Invalid("Choose a bank.");
            if (string.IsNullOrWhiteSpace(request.AccountName))
                throw State.Invalid("Fill in the account name.");
            if (request.AccountNo == null || request.AccountNo.Length < 10 || !request.AccountNo.All(char.IsDigit))
                throw State.Invalid("The account number must have at least 10 digits.");
            u.BankAccount = request;
        });

        public BusinessEntityBankAccountData01 GetCurrentUserBankAccount() => Do(u => u.BankAccount == null ? null : new BusinessEntityBankAccountData01
        {
            AccountName = u.BankAccount.AccountName, AccountNo = u.BankAccount.AccountNo, BankName = S.Banks.First(b => b.Code == u.BankAccount.BankCode).Name,
        });

        public IList<OuBankAccountDisplayData> GetOuBankAccount(OuBankAccountCriteria criteria) =>
            Do(u => S.OuAccounts.Where(a => (criteria?.OuId == null || a.OuId == criteria.OuId) && (criteria?.Id == null || a.Id == criteria.Id)).ToList());

        public void AddDepositTransaction(DepositTransactionData data) => Do(u =>
        {
            if (u.BankAccount == null)
                throw State.Invalid("Register your bank account first.");
            if (data == null || data.Amount <= 0)
                throw State.Invalid("The amount must be above 0.");
            var account = S.OuAccounts.FirstOrDefault(a => a.Id == data.OuBankAccountId) ?? throw State.Invalid("Choose the bank account you transferred to.");
            if (data.DepositDateTime > DateTimeOffset.Now.AddMinutes(1))
                throw State.Invalid("The transfer time is in the future.");
            data.Id = Guid.NewGuid();
            data.SubmitDateTime = DateTimeOffset.Now;
            data.Status = DepositStatus.Waiting;
            data.UserCode = u.Code;
            data.UserName = u.Profile.PlayerName;
            data.OuBankName = account.BankName;
            data.OuAccountNo = account.AccNo;
            data.OuAccountName = account.AccName;
            data.CustomerAccountName = data.CustomerAccountName ?? u.BankAccount.AccountName;
            data.CustomerAccountNo = data.CustomerAccountNo ?? u.BankAccount.AccountNo;
            data.CustomerBankName = data.CustomerBankName ?? S.Banks.First(b => b.Code == u.BankAccount.BankCode).Name;
            S.Deposits.Add(data);
        });

        IEnumerable<DepositTransactionData> Mine(User u) => S.Deposits.Where(d => d.UserCode == u.Code);

        public IList<DepositTransactionData> GetUserDepositTransaction(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(Mine(u).OrderByDescending(d => d.DepositDateTime), pagingCriteria).ToList());

        public int CountUserDepositTransaction() => Do(u => Mine(u).Count());

        public void Accept(Guid id, Guid? smsId) => throw new NotSupportedException();
        public int Count(DepositTransactionCriteria criteria) => throw new NotSupportedException();
        public IList<DepositTransactionData> FindDepositTransaction(DepositTransactionCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public DepositTransactionData GetDepositTransaction(Guid id) => throw new NotSupportedException();
        public void Reject(Guid id) => throw new NotSupportedException();
        public void UpdateDescription(DepositTransactionData data) => throw new NotSupportedException();
    }
}
