/*
 * Drives the bank-transfer deposit screens of the running app through the launcher's driver, then
 * checks what the server holds by reading it back through the app's own deposit client. Most tests
 * log in as the returning player and may give it a bank account straight through the service. They
 * then open the transfer button from the side menu; which page it reaches depends on whether an
 * account exists. Forms are filled by control label, and each validation message is waited for and
 * dismissed before the next step. One theory builds a history row view model on its own, outside
 * any app.
 */
using System;
using System.Linq;
using AndroidLauncher;
using NorroTo.Core;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.SmartClient.Libs;
using Unity;
using VeldeLin.En.AppServiceContract;
using Xunit;

namespace NorroTo.Tests
{
    // Deposit by bank transfer: my bank account, the operator's accounts, a transfer report, the
    // transfer history; a seeded player (2000) without a bank account.
    public class DepositTests
    {
        // The app's own client of the deposit service, as the logged-in user.
        static IDepositService Deposits => (IDepositService)((Prism.Unity.PrismApplication)Xamarin.Forms.Application.Current).Container.Resolve(typeof(IDepositService));

        /// <summary>
        /// Registers an account through the service instead of the form, so a test that needs one
        /// skips the registration page; its number is the one the report form later shows.
        /// </summary>
        static void AddBankAccount() => Deposits.AddUserBankAccount(new BusinessEntityBankAccountUpdateRequest { IsActive = true, AccountName = "Malee Rakdee", AccountNo = "1112223334", BankCode = "SCB" });

        // From the side menu to Deposit, then the bank transfer button.
        static Driver OpenDeposit(AppSession session, bool withAccount, string page)
        {
            var app = session.LogIn("# page GameSelectPage");
            // The account is added after login, since Deposits resolves from the app that login
            // started, and before the menu is opened, so the button already sees it.
            if (withAccount) AddBankAccount();
            app.Tap("menu.png");
            app.Tap("Deposit");
            app.Tap("BANK TRANSFER");
            // page is text that only the expected destination shows; the screen dump becomes the
            // failure message.
            Assert.True(app.WaitFor(page), app.Screen());
            return app;
        }

        /// <summary>
        /// Waits for a popup by its text and dismisses it with the named button, so the next step
        /// acts on the page beneath.
        /// </summary>
        static void Popup(Driver app, string text, string button = "OK")
        {
            Assert.True(app.WaitFor(text), app.Screen());
            app.Tap(button);
        }

        [Fact]
        public void DepositLeadsToMyBankAccountOrToTheTransferDetail()
        {
            using (var session = new AppSession("2000"))
            {
                // Without an account the button leads to the registration page; once one is added,
                // going back and pressing the button again reaches the transfer detail.
                var app = OpenDeposit(session, false, "Kasikorn Bank");
                Assert.Contains("# page CreateBankAccountPage", app.Screen());
                AddBankAccount();
                app.Tap("BACK");
                app.Tap("BANK TRANSFER");
                Assert.True(app.WaitFor("# page BankTransferDetailPage"), app.Screen());
            }
        }

        [Fact]
        public void RegisteringMyBankAccountStoresItAndShowsTheTransferDetail()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, false, "Kasikorn Bank");
                app.Pick("picker (Bank)", "Bangkok Bank");
                app.Type("entry (Account name)", "Malee Rakdee");
                app.Type("entry (Account number)", "1234567890");
                app.Tap("CONFIRM");
                // Confirming shows two popups in turn, a reminder and then the success notice, and
                // each must be dismissed before the transfer detail appears.
                Popup(app, "Transfer only from the bank account you registered");
                Popup(app, "Add bank account information success");
                Assert.True(app.WaitFor("# page BankTransferDetailPage"), app.Screen());
                var account = Deposits.GetCurrentUserBankAccount();
                // The stored account carries the typed name and number and the name of the picked
                // bank.
                Assert.Equal(new[] { "Malee Rakdee", "1234567890", "Bangkok Bank" }, new[] { account.AccountName, account.AccountNo, account.BankName });
                app.Tap("BACK");
                Assert.True(app.WaitFor("# page DepositPage"), app.Screen());
            }
        }

        [Fact]
        public void TransferDetailListsTheOperatorAccountsAndCopiesANumber()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, true, "Siam Commercial Bank");
                Assert.Contains("Kasikorn Bank", app.Screen());
                // The number is shown after a colon; tapping it puts just the digits on the
                // clipboard.
                app.Tap(": 9876543210");
                Assert.Equal("9876543210", app.Clipboard);
            }
        }

        [Fact]
        public void ReportingATransferStoresItAsWaiting()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, true, "REPORT A TRANSFER");
                app.Tap("REPORT A TRANSFER");
                Assert.True(app.WaitFor("1112223334"), app.Screen());
                app.Type("entry (Amount)", "1500");
                app.Pick("picker (Bank)", "Siam Commercial Bank");
                // A past date keeps the report valid; the date and time fields take text in
                // yyyy-MM-dd and HH:mm form.
                var yesterday = DateTime.Today.AddDays(-1);
                app.Type("date:", yesterday.ToString("yyyy-MM-dd"));
                app.Type("time:", "13:45");
                app.Type("entry (Comment)", "Top up");
                app.Type("entry (Telephone)", "0812345678");
                app.Tap("CONFIRM");
                Popup(app, "Confirm your transfer");
                Popup(app, "Confirm transfer have been successfully");
                Assert.True(app.WaitFor("# page DepositPage"), app.Screen());
                // Read back without filters, exactly one transfer exists: amount 1500, status
                // Waiting, the picked operator account, and date plus time combined in local time
                // as yesterday at 13:45.
                var deposit = Deposits.GetUserDepositTransaction(null, null).Single();
                Assert.Equal(DepositStatus.Waiting, deposit.Status);
                Assert.Equal(1500m, deposit.Amount);
                Assert.Equal("9876543210", deposit.OuAccountNo);
                Assert.Equal(yesterday.AddHours(13).AddMinutes(45), deposit.DepositDateTime.LocalDateTime);
                Assert.Equal(new[] { "Top up", "0812345678" }, new[] { deposit.Comment, deposit.Tel });
            }
        }

        [Fact]
        public void TransferHistoryShowsMyTransfersWithTheirStatusPageByPage()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, true, "Transfer history");
                var ou = Deposits.GetOuBankAccount(new VeldeLin.En.OuBankAccountCriteria()).First();
                // Seeds 31 transfers with amounts 100 to 3,100, transfer i placed i hours back, so
                // transfer 1 is the newest.
                for (var i = 1; i <= 31; i++)
                    Deposits.AddDepositTransaction(new DepositTransactionData { Amount = i * 100, OuBankAccountId = ou.Id, DepositDateTime = DateTimeOffset.Now.AddHours(-i) });
                app.Tap("Transfer history");
                // The first load brings 30 rows with 10 in view; the top row is the newest, 100,
                // its Waiting status shown as Pending.
                Assert.True(app.WaitFor("rows 1-10 of 30"), app.Screen());
                Assert.Contains("row 1: ", app.Screen());
                Assert.Contains("| 100 | Pending", app.Screen());
                var list = app.Find("list: ");
                // Three scrolls reach the end, where the 31st and oldest transfer, 3,100, arrives
                // with a second load.
                app.Scroll(list);
                app.Scroll(list);
                app.Scroll(list);
                Assert.True(app.WaitFor("rows 31-31 of 31"), app.Screen());
                Assert.Contains("3,100 | Pending", app.Screen());
            }
        }

        [Fact]
        public void MyBankAccountNeedsABankANameAndANumberOfTenCharacters()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, false, "Kasikorn Bank");
                // Checks fire one at a time in this order: bank, account name, account number,
                // then length; nine digits give the incomplete message, since ten are needed.
                app.Tap("CONFIRM");
                Popup(app, "Please select bank");
                app.Pick("picker (Bank)", "Kasikorn Bank");
                app.Tap("CONFIRM");
                Popup(app, "Enter an account name");
                app.Type("entry (Account name)", "Malee Rakdee");
                app.Tap("CONFIRM");
                Popup(app, "Enter an account number");
                app.Type("entry (Account number)", "123456789");
                app.Tap("CONFIRM");
                Popup(app, "Enter an account number completely");
                // None of the refused attempts stored an account.
                Assert.False(Deposits.CheckHasBankAccount());
            }
        }

        [Fact]
        public void TransferReportNeedsAnAmountABankAndATimeNotInTheFuture()
        {
            using (var session = new AppSession("2000"))
            {
                var app = OpenDeposit(session, true, "REPORT A TRANSFER");
                app.Tap("REPORT A TRANSFER");
                Assert.True(app.WaitFor("1112223334"), app.Screen());
                // An empty amount and a zero amount give the same message; the bank is checked
                // next, and then a date after today is refused.
                app.Tap("CONFIRM");
                Popup(app, "Your transfer balance is null");
                app.Type("entry (Amount)", "0");
                app.Tap("CONFIRM");
                Popup(app, "Your transfer balance is null");
                app.Type("entry (Amount)", "500");
                app.Tap("CONFIRM");
                Popup(app, "Please select bank");
                app.Pick("picker (Bank)", "Kasikorn Bank");
                app.Type("date:", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
                app.Tap("CONFIRM");
                Popup(app, "A confirmation can be express only");
                // None of the refused reports reached the server.
                Assert.Equal(0, Deposits.CountUserDepositTransaction());
            }
        }

        [Theory]
        [InlineData(DepositStatus.Waiting, "Pending", false)]
        [InlineData(DepositStatus.Accept, "Approved", false)]
        [InlineData(DepositStatus.Reject, "Not Approved", true)]
        public void TransferStatusIsShownInWords(DepositStatus status, string text, bool isReject)
        {
            // A bare container holding a null user profile service lets the row view model be
            // built without the app; only Status is set.
            var container = new UnityContainer();
            container.RegisterInstance<IUserProfileService>(null);
            var row = new BankTransferHistoryDataViewModel(null, container) { Status = status };
            // Waiting, Accept and Reject show as Pending, Approved and Not Approved, and only
            // Reject sets IsReject.
            Assert.Equal(text, row.StatusDisplay);
            Assert.Equal(isReject, row.IsReject);
        }
    }
}
