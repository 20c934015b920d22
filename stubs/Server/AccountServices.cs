// Stand-in for the game's server: configuration, sign-in (Facebook token), player profiles,
// promotion messages and the message centre.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Alrato.Core.Data;
using NorroTo.Core;
using NorroTo.Core.AppServiceContract;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;

namespace NorroTo.Server
{
    public class SgConfigurationService : Service, ISgConfigurationService
    {
        public SgConfigurationService(State state) : base(state) { }

        public IList<SgConfigurationData> GetAllConfiguration() => Open(() => S.Config.ToList());

        public decimal GetDepositMultiplier() => Do(u => S.ConfigNumber("DepositMultiplier"));
    }

    public class FormAuthenticationService : Service, IFormAuthenticationService
    {
        public FormAuthenticationService(State state) : base(state) { }

        /// <summary>
        /// Reads the Facebook stand-in's token, "FB|id|first|last|email" (each part URI-escaped);
        /// null when it is not one.
        /// </summary>
        public static string[] ReadFacebookToken(string token)
        {
            var parts = token?.Split('|');
            return parts != null && parts.Length == 5 && parts[0] == "FB" && parts[1] != ""
                ? parts.Skip(1).Select(Uri.UnescapeDataString).ToArray() : null;
        }

        public LoginResult LoginWithToken(string token, AuthType authType, string realm = null) => Open(() =>
        {
            var facebook = authType == AuthType.Facebook ? ReadFacebookToken(token) : null;
            var user = facebook == null ? null : S.Users.FirstOrDefault(u => u.FacebookId == facebook[0]);
            if (user == null)
                return new LoginResult { LoginResultCode = LoginResultCode.Failed };
            var session = Guid.NewGuid().ToString("N");
            S.Sessions[session] = user.Code;
            return new LoginResult { LoginResultCode = LoginResultCode.Success, Token = session };
        });

        public LoginResult LoginWithToken(string token, string realm = null) => LoginWithToken(token, AuthType.Facebook, realm);

        public UserProfile GetCurrentUserProfile(bool isThrowEx = true) => Open(() =>
        {
            var user = S.FindCurrentUser();
            if (user == null && isThrowEx)
                throw State.NotLoggedIn();
            return user == null ? null : new UserProfile { UserUID = user.Uid, UserCode = user.Code };
        });

        public void Logout() => Open(() =>
        {
            var user = S.CurrentUser();
            foreach (var session in S.Sessions.Where(s => s.Value == user.Code).Select(s => s.Key).ToList())
                S.Sessions.Remove(session);
            return 0;
        });

        public LoginResult Login(string login, string password, string realm = null) => throw new NotSupportedException();
        public LoginResult Login(string login, string password, AuthType authType, string realm = null) => throw new NotSupportedException();
        public bool CheckPasswordExpire(string loginName, AuthType authType = AuthType.Local) => throw new NotSupportedException();
    }

    public class FacebookAuthenticationService : Service, IFacebookAuthenticationService
    {
        public FacebookAuthenticationService(State state) : base(state) { }

        public ApplicationProfileData GetFaceBookProfile(string token)
        {
            var facebook = FormAuthenticationService.ReadFacebookToken(token) ?? throw State.Invalid("The Facebook token is not valid.");
            return new ApplicationProfileData { FirstName = facebook[1], LastName = facebook[2], Email = facebook[3] };
        }
    }

    public class UserProfileService : Service, IUserProfileService
    {
        public UserProfileService(State state) : base(state) { }

        public static string Md5(string text) =>
            string.Concat(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(text)).Select(b => b.ToString("x2")));

        public void AddUser(UserProfileData userData) => Open(() =>
        {
            if (string.IsNullOrEmpty(userData?.UserId))
                throw State.Invalid("The sign-in gave no user id.");
            if (S.Users.Any(u => u.FacebookId == userData.UserId))
                throw State.Invalid("This player is already registered.");
            userData.PlayerName = string.IsNullOrWhiteSpace(userData.PlayerName) ? userData.FirstName : userData.PlayerName;
            var user = new User { Code = $"NT{S.Users.Count + 1:D5}", FacebookId = userData.UserId, Profile = userData };
            S.Users.Add(user);
            var coins = S.ConfigNumber("RegisterCoins");
            if (coins > 0)
                S.AddCoins(user, coins, TransactionType.RegisCoin, TransactionSearchType.Reward, "Register", null);
            S.Send(user, S.WelcomeTitle, S.WelcomeMessage);
            return 0;
        });

        public UserProfileData GetCurrentProfile() => Do(u => u.Profile);

        public decimal GetTotalCoins() => Do(u => S.Coins(u));

        public void UpdatePin(string pin) => Do(u =>
        {
            if (pin == null || pin.Length != 6 || !pin.All(char.IsDigit))
                throw State.Invalid("The PIN must be 6 digits.");
            u.Pin = pin;
            // A new PIN turns the auto PIN lock on (the first-login setup and the profile expect it).
            u.IsEnablePin = true;
        });

        public void UpdatePlayerName(string playerName) => Do(u =>
        {
            if (string.IsNullOrWhiteSpace(playerName) || playerName.Trim().Length > 30)
                throw State.Invalid("The nickname must have 1 to 30 characters.");
            u.Profile.PlayerName = playerName.Trim();
        });

        public bool CheckPin(string pin) => Do(u => u.Pin != null && u.Pin == pin);

        public SendEmailResult UpdateEmail(string newEmail) => Do(u =>
        {
            if (string.IsNullOrWhiteSpace(newEmail))
                return SendEmailResult.No_Email;
            if (!System.Text.RegularExpressions.Regex.IsMatch(newEmail.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return SendEmailResult.Wrong_Email_Format;
            u.Profile.Email = newEmail.Trim();
            Console.WriteLine($"mail to {u.Profile.Email}: your security e-mail is set.");
            return SendEmailResult.Success;
        });

        public SendEmailResult RecoveryPin() => Do(u =>
        {
            if (string.IsNullOrWhiteSpace(u.Profile.Email))
                return SendEmailResult.No_Email;
            if (u.Pin == null)
                return SendEmailResult.Error;
            // Mail to a domain under the reserved ".invalid" top-level domain cannot be delivered.
            if (u.Profile.Email.Trim().EndsWith(".invalid", StringComparison.OrdinalIgnoreCase))
                return SendEmailResult.CannotSendEmail;
            Console.WriteLine($"mail to {u.Profile.Email}: your PIN is {u.Pin}.");
            return SendEmailResult.Success;
        });

        /// <summary>The PIN as the app compares it: MD5, lower-case hex; null when none is set.</summary>
        public string GetPin() => Do(u => u.Pin == null ? null : Md5(u.Pin));

        public NorroToUserData GetUser(string userCode) => Do(u =>
        {
            var user = S.Users.FirstOrDefault(x => x.Code == userCode) ?? throw State.Invalid("Unknown player.");
            return new NorroToUserData
            {
                Code = user.Code, BECode = user.Code, PlayerName = user.Profile.PlayerName, CurrentCoins = S.Coins(user), IsEnablePin = user.IsEnablePin,
            };
        });

        public void SetEnableAutoPin(bool isEnable) => Do(u =>
        {
            if (isEnable && u.Pin == null)
                throw State.Invalid("Set a PIN first.");
            u.IsEnablePin = isEnable;
        });

        public void ConfirmedUpdateEmail(Guid token) => throw new NotSupportedException();
        public IList<NorroToUserData> FindUser(NorroToUserCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public int CountUser(NorroToUserCriteria searchCriteria) => throw new NotSupportedException();
    }

    public class PromotionMessageService : Service, IPromotionMessageService
    {
        public PromotionMessageService(State state) : base(state) { }

        public IList<PromotionMessageData> GetAllActiveMessage() => Do(u => S.Promotions.Select(m => new PromotionMessageData { Message = m }).ToList());

        public Guid Add(PromotionMessageData data) => throw new NotSupportedException();
        public void Update(PromotionMessageData data) => throw new NotSupportedException();
        public void Remove(Guid id) => throw new NotSupportedException();
        public IList<PromotionMessageData> Find(PromotionMessageCriteria criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public int Count(PromotionMessageCriteria criteria) => throw new NotSupportedException();
    }

    /// <summary>The messages of the logged-in player (the userCode argument names the same player).</summary>
    public class MessageCenterService : Service, IMessageCenterService
    {
        public MessageCenterService(State state) : base(state) { }

        IEnumerable<Message> Mine(User u) => S.Messages.Where(m => m.UserCode == u.Code);

        Message Find(User u, Guid id) => Mine(u).FirstOrDefault(m => m.Data.Id == id) ?? throw State.Invalid("The message does not exist.");

        public int Count(string userCode) => Do(u => Mine(u).Count());

        public int CountUnread(string userCode) => Do(u => Mine(u).Count(m => m.Data.IsUnread));

        public IList<NotificationMessageData> GetAllMessages(string userCode, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(Mine(u).Select(m => m.Data).OrderByDescending(m => m.SentTime), pagingCriteria).ToList());

        public NotificationMessageData OpenMessage(Guid messageId) => Do(u =>
        {
            var message = Find(u, messageId);
            message.Data.IsUnread = false;
            return message.Data;
        });

        public void Remove(Guid messageId) => Do(u => { S.Messages.Remove(Find(u, messageId)); });
    }
}
