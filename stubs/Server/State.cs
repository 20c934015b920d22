// Stand-in for the game's server: the shared in-memory state behind every hosted contract,
// loaded from seed.xml, with the rules that several services share (session, coins, faults).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Alrato.Core;
using Alrato.Core.Data;
using NorroTo.Core;
using NorroTo.Core.AppServiceContract;
using NorroTo.Lf;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.So;
using VeldeLin.SoTr;

namespace NorroTo.Server
{
    public class User
    {
        public Guid Uid = Guid.NewGuid();
        public string Code, FacebookId, Pin;
        public bool IsEnablePin;
        public UserProfileData Profile;
        public BusinessEntityBankAccountUpdateRequest BankAccount;
    }

    public class Transaction
    {
        public string UserCode;
        public TransactionSearchType Kind;
        public ScTransactionData Data;
        public Guid? RefId;
    }

    public class Play
    {
        public string UserCode;
        public Guid? CampaignId;
        public DifficultyType Difficulty;
        public decimal Bet, Prize;
        public int Cleared;
        public PlayStatus Status;
        public Guid Id = Guid.NewGuid(), ItemId = Guid.NewGuid();
        public List<RevealData> Reveals = new List<RevealData>();
        public DateTimeOffset Start, End;
    }

    public class Campaign
    {
        public CampaignData Data;
        public HashSet<string> Redeemed = new HashSet<string>();
    }

    public class Order
    {
        public string UserCode;
        public bool Paid;
        public SO006Data<SaleOrderItemDeliveryData> Data;
        /// <summary>The courier's delivery once the operator has shipped the order; null before.</summary>
        public VeldeLin.Sc.PurchaseHistoryData Shipped;
    }

    public class Message
    {
        public string UserCode;
        public NotificationMessageData Data;
    }

    public class State
    {
        public readonly Random Random;
        public readonly DateTimeOffset Started = DateTimeOffset.Now;
        public readonly List<SgConfigurationData> Config = new List<SgConfigurationData>();
        public readonly List<ProductGroupData01> Groups = new List<ProductGroupData01>();
        public readonly Dictionary<string, string> GroupParents = new Dictionary<string, string>();
        public readonly List<ShoppingCartViewData> Products = new List<ShoppingCartViewData>();
        public readonly List<BankData01> Banks = new List<BankData01>();
        public readonly List<OuBankAccountDisplayData> OuAccounts = new List<OuBankAccountDisplayData>();
        public readonly List<Country> Countries = new List<Country>();
        public readonly Dictionary<Guid, List<City>> Cities = new Dictionary<Guid, List<City>>();
        public readonly Dictionary<Guid, List<District>> Districts = new Dictionary<Guid, List<District>>();
        public readonly Dictionary<Guid, List<SubDistrict>> SubDistricts = new Dictionary<Guid, List<SubDistrict>>();
        public readonly List<string> Promotions = new List<string>();
        public readonly List<Campaign> Campaigns = new List<Campaign>();
        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        public readonly List<Transaction> Transactions = new List<Transaction>();
        public readonly List<Play> Plays = new List<Play>();
        public readonly List<Order> Orders = new List<Order>();
        public readonly List<BusinessEntityDeliveryAddressUpdateRequest> Addresses = new List<BusinessEntityDeliveryAddressUpdateRequest>();
        public readonly List<Message> Messages = new List<Message>();
        public readonly List<DepositTransactionData> Deposits = new List<DepositTransactionData>();
        public string WelcomeTitle, WelcomeMessage;
        public long NextAddressId = 1;
        public int NextOrderNo = 1;

        public State(string seedFile, int? seed)
        {
            Random = seed.HasValue ? new Random(seed.Value) : new Random();
            var root = XDocument.Load(seedFile).Root;
            foreach (var e in root.Elements("config"))
                Config.Add(new SgConfigurationData { ConfigurationItemCode = A(e, "code"), ConfigurationItemValue = A(e, "value") });
            foreach (var e in root.Elements("group"))
            {
                Groups.Add(new ProductGroupData01 { Code = A(e, "code"), Name = A(e, "name") });
                GroupParents[A(e, "code")] = A(e, "parent");
            }
            foreach (var e in root.Elements("product"))
            {
                var pictures = A(e, "pictures").Split(' ').ToList();
                var group = A(e, "group");
                Products.Add(new ShoppingCartViewData
                {
                    ProductId = G(e, "id"), ProductName = A(e, "name"), Price = D(e, "price"), Quantity = D(e, "stock"),
                    ProductGroupCode = group, ProductGroupName = Groups.First(g => g.Code == group).Name,
                    ParentProductGroupCode = GroupParents[group], ProductPicPath = pictures[0], ProductPicList = pictures,
                    IsDisplay = true, ProductDescription = A(e, "description"), UnitName = A(e, "unit"),
                });
            }
            foreach (var e in root.Elements("bank"))
                Banks.Add(new BankData01 { Code = A(e, "code"), Name = A(e, "name"), IsActive = true, Id = Guid.NewGuid() });
            foreach (var e in root.Elements("ouAccount"))
                OuAccounts.Add(new OuBankAccountDisplayData
                {
                    Id = G(e, "id"), OuId = OuId, BankCode = A(e, "bank"), BankName = Banks.First(b => b.Code == A(e, "bank")).Name,
                    AccNo = A(e, "no"), AccName = A(e, "name"), BankBranchName = A(e, "branch"), BankLogoPicPath = A(e, "logo"),
                    Description = A(e, "description"),
                });
            foreach (var country in root.Elements("country"))
            {
                Countries.Add(new Country { ID = G(country, "id"), Name = A(country, "name") });
                Cities[G(country, "id")] = country.Elements("city").Select(c => new City { ID = G(c, "id"), Name = A(c, "name") }).ToList();
                foreach (var city in country.Elements("city"))
                {
                    Districts[G(city, "id")] = city.Elements("district").Select(d => new District { ID = G(d, "id"), Name = A(d, "name") }).ToList();
                    foreach (var district in city.Elements("district"))
                        SubDistricts[G(district, "id")] = district.Elements("subDistrict").Select(s => new SubDistrict { ID = G(s, "id"), Name = A(s, "name") }).ToList();
                }
            }
            Promotions.AddRange(root.Elements("promotion").Select(e => A(e, "message")));
            WelcomeTitle = A(root.Element("welcome"), "title");
            WelcomeMessage = A(root.Element("welcome"), "message");
            foreach (var e in root.Elements("campaign"))
            {
                var data = new CampaignData
                {
                    CampaignId = G(e, "id"), CampaignName = A(e, "name"), StartTime = Day(e), EndTime = Day(e, "end"),
                    MinimumBet = D(e, "minimumBet"), CampaignPicPath = A(e, "picture"), PictureName = A(e, "picture"), Status = CampaignStatus.Open,
                };
                foreach (var p in e.Elements("prize"))
                {
                    var product = p.Attribute("product") == null ? null : Product(G(p, "product"));
                    data.PrizeList.Add(new PrizeData
                    {
                        PrizeId = Guid.NewGuid(), Ordinal = (int)D(p, "ordinal"), IsProduct = product != null,
                        Amount = product == null ? D(p, "amount") : 1, ProductId = product?.ProductId, ProductName = product?.ProductName,
                        ProductData = product == null ? null : new VeldeLin.In.ProductStockData
                        {
                            Id = product.ProductId, Name = product.ProductName, Price = product.Price, Quantity = product.Quantity ?? 0,
                            UnitName = product.UnitName, Description = product.ProductDescription, ProductGroupCode = product.ProductGroupCode,
                        },
                    });
                }
                Campaigns.Add(new Campaign { Data = data });
            }
            foreach (var e in root.Elements("user"))
            {
                var user = new User
                {
                    Code = A(e, "code"), FacebookId = A(e, "facebookId"), Pin = A(e, "pin"), IsEnablePin = A(e, "pin") != null,
                    Profile = new UserProfileData
                    {
                        UserId = A(e, "facebookId"), FirstName = A(e, "first"), LastName = A(e, "last"), Email = A(e, "email"),
                        PlayerName = A(e, "player"), AuthType = VeldeLin.Core.AuthType.Facebook,
                    },
                };
                Users.Add(user);
                foreach (var c in e.Elements("coins"))
                {
                    var type = (TransactionType)Enum.Parse(typeof(TransactionType), A(c, "type"));
                    AddCoins(user, D(c, "amount"), type, type == TransactionType.Deposit ? TransactionSearchType.DepositAndBuy : TransactionSearchType.Reward, type.ToString(), null, Day(c));
                }
            }
            foreach (var e in root.Elements("order"))
            {
                var order = Cart(Users.First(u => u.Code == A(e, "user")));
                AddCartLine(order, Product(G(e, "product")), 1, 0, "Reward");
                Total(order).SaleOrderStatus = SaleOrderStatus.Completed;
                order.Data.SaleDate = Day(e).DateTime;
                order.Paid = true;
                order.Shipped = new VeldeLin.Sc.PurchaseHistoryData
                {
                    DeliveryItemStatus = VeldeLin.Tr.DeliveryItemStatus.Completed, ShippingType = VeldeLin.Sc.ShippingType.ByTrackingNumber,
                    TrackingURL = A(e, "url"), TrackingNo = A(e, "tracking"),
                };
            }
            foreach (var e in root.Elements("message"))
                Messages.Add(new Message
                {
                    UserCode = A(e, "user"),
                    Data = new NotificationMessageData { Id = Guid.NewGuid(), Title = A(e, "title"), Message = A(e, "message"), SentTime = Day(e), IsUnread = true, Sender = "NorroTo" },
                });
            foreach (var e in root.Elements("play"))
            {
                var play = new Play
                {
                    UserCode = A(e, "user"), CampaignId = e.Attribute("campaign") == null ? (Guid?)null : G(e, "campaign"),
                    Difficulty = (DifficultyType)Enum.Parse(typeof(DifficultyType), A(e, "difficulty")), Bet = D(e, "bet"),
                    Cleared = (int)D(e, "levels"), Prize = D(e, "prize"), End = Day(e),
                };
                play.Start = play.End.AddMinutes(-3);
                play.Status = play.Prize > 0 ? PlayStatus.Win : PlayStatus.Lose;
                var user = Users.First(u => u.Code == play.UserCode);
                AddCoins(user, -play.Bet, TransactionType.Bet, PlayKind(play), PlayKind(play).ToString(), play.Id, play.Start);
                if (play.Prize > 0)
                    AddCoins(user, play.Prize, TransactionType.Prize, PlayKind(play), PlayKind(play).ToString(), play.Id, play.End);
                Plays.Add(play);
            }
        }

        static string A(XElement e, string name) => (string)e.Attribute(name);
        static Guid G(XElement e, string name) => Guid.Parse(A(e, name));
        static decimal D(XElement e, string name) => decimal.Parse(A(e, name), CultureInfo.InvariantCulture);
        DateTimeOffset Day(XElement e, string name = null) =>
            Started.AddDays(double.Parse(A(e, name ?? (e.Attribute("day") != null ? "day" : "start")), CultureInfo.InvariantCulture));

        public string ConfigValue(string code) => Config.FirstOrDefault(c => c.ConfigurationItemCode == code)?.ConfigurationItemValue;
        public Guid OuId => Guid.Parse(ConfigValue("OuId"));
        public decimal ConfigNumber(string code) => decimal.Parse(ConfigValue(code) ?? "0", CultureInfo.InvariantCulture);

        public static FaultException<DataValidationException> Invalid(string message) =>
            new FaultException<DataValidationException>(new DataValidationException { Message = message }, message);

        public static FaultException<UserNotLoginException> NotLoggedIn() =>
            new FaultException<UserNotLoginException>(new UserNotLoginException { Message = "Please log in." }, "Please log in.");

        /// <summary>The user whose session token the request's "UserProfileToken" header carries, or null.</summary>
        public User FindCurrentUser()
        {
            var headers = OperationContext.Current?.IncomingMessageHeaders;
            var index = headers == null ? -1 : headers.FindHeader("UserProfileToken", "urn:Fs.SmartClient.Client");
            if (index < 0)
                return null;
            var token = headers.GetHeader<string>(index);
            return token != null && Sessions.TryGetValue(token, out var code) ? Users.First(u => u.Code == code) : null;
        }

        public User CurrentUser() => FindCurrentUser() ?? throw NotLoggedIn();

        public ShoppingCartViewData Product(Guid id) => Products.FirstOrDefault(p => p.ProductId == id) ?? throw Invalid("Unknown product.");

        public void CheckOu(Guid ouId)
        {
            if (ouId != OuId)
                throw Invalid("Unknown shop.");
        }

        public decimal Coins(User user) => Transactions.Where(t => t.UserCode == user.Code).Sum(t => t.Data.Amount);

        public void AddCoins(User user, decimal amount, TransactionType type, TransactionSearchType kind, string source, Guid? refId, DateTimeOffset? time = null)
        {
            if (amount < 0 && Coins(user) + amount < 0)
                throw Invalid("Not enough S-Coins.");
            Transactions.Add(new Transaction
            {
                UserCode = user.Code, Kind = kind, RefId = refId,
                Data = new ScTransactionData { Amount = amount, TransactionType = type, TransactionSource = source, TransactionDate = time ?? DateTimeOffset.Now },
            });
        }

        public static TransactionSearchType PlayKind(Play play) => play.CampaignId.HasValue ? TransactionSearchType.Campaign : TransactionSearchType.Game;

        public List<ScTransactionData> TransactionPage(User user, Func<Transaction, bool> filter, DateTimeOffset? date, PagingCriteria paging) =>
            Page(Transactions.Where(t => t.UserCode == user.Code && filter(t)
                    && (!date.HasValue || t.Data.TransactionDate.ToOffset(date.Value.Offset).Date == date.Value.Date))
                .Select(t => t.Data).OrderByDescending(t => t.TransactionDate), paging).ToList();

        public static IEnumerable<T> Page<T>(IEnumerable<T> items, PagingCriteria paging) =>
            paging == null || paging.PageSize <= 0 ? items : items.Skip(paging.PageIndex * paging.PageSize).Take(paging.PageSize);

        public void Send(User user, string title, string message) =>
            Messages.Add(new Message
            {
                UserCode = user.Code,
                Data = new NotificationMessageData { Id = Guid.NewGuid(), Title = title, Message = message, SentTime = DateTimeOffset.Now, IsUnread = true, Sender = "NorroTo", UserUID = user.Uid },
            });

        /// <summary>The user's draft sale order, which is the shopping cart; made on first use.</summary>
        public Order Cart(User user)
        {
            var cart = Orders.FirstOrDefault(o => o.UserCode == user.Code && o.Data.SaleOrderStatus == SaleOrderStatus.Draft);
            if (cart == null)
            {
                cart = new Order
                {
                    UserCode = user.Code,
                    Data = new SO006Data<SaleOrderItemDeliveryData>
                    {
                        Id = Guid.NewGuid(), OUId = OuId, SaleOrderNo = $"SO{NextOrderNo++:D6}", BusinessEntityCode = user.Code,
                        BusinessEntityName = user.Profile.PlayerName, OwnerUserCode = user.Code, SaleOrderStatus = SaleOrderStatus.Draft,
                    },
                };
                Orders.Add(cart);
            }
            return cart;
        }

        /// <summary>Renumbers the cart's lines and sums its totals.</summary>
        public SO006Data<SaleOrderItemDeliveryData> Total(Order cart)
        {
            var data = cart.Data;
            for (int i = 0; i < data.SaleOrderItems.Count; i++)
            {
                var line = data.SaleOrderItems[i];
                line.SequenceNo = i + 1;
                line.TotalPrice = (line.UnitPrice ?? 0) * (line.Qty ?? 0);
            }
            data.TotalSaleOrderItem = data.SaleOrderItems.Count;
            data.TotalPrice = data.SoTotalPrice = data.TotalExcludeTax = data.SaleOrderItems.Sum(l => l.TotalPrice + l.DeliveryPrice * (l.Qty ?? 0));
            return data;
        }

        public void AddCartLine(Order cart, ShoppingCartViewData product, decimal quantity, decimal unitPrice, string remarks)
        {
            cart.Data.SaleOrderItems.Add(new SaleOrderItemDeliveryData
            {
                Id = Guid.NewGuid(), SaleOrderId = cart.Data.Id, Type = SaleOrderItemType.Product, ProductId = product.ProductId,
                ProductName = product.ProductName, ProductGroupCode = product.ProductGroupCode, Qty = quantity, UnitName = product.UnitName,
                UnitPrice = unitPrice, PictureUrl = product.ProductPicPath, Remarks = remarks,
            });
        }

        public string PlayerName(string userCode) => Users.First(u => u.Code == userCode).Profile.PlayerName;

        /// <summary>Each player's best finished play in a campaign: most stages cleared, then the earliest.</summary>
        public List<Play> Ranking(Guid campaignId) =>
            Plays.Where(p => p.CampaignId == campaignId && p.Status != PlayStatus.InProgress)
                .GroupBy(p => p.UserCode)
                .Select(g => g.OrderByDescending(p => p.Cleared).ThenBy(p => p.End).First())
                .OrderByDescending(p => p.Cleared).ThenBy(p => p.End).ToList();
    }

    /// <summary>
    /// Base of every hosted service: one instance per host, calls run one at a time over the shared state.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public abstract class Service
    {
        protected readonly State S;

        protected Service(State state)
        {
            S = state;
        }

        /// <summary>Runs f for the logged-in user; a call without a valid token faults.</summary>
        protected T Do<T>(Func<User, T> f)
        {
            lock (S)
                return f(S.CurrentUser());
        }

        protected void Do(Action<User> f) => Do<object>(u => { f(u); return null; });

        /// <summary>Runs f without needing a login.</summary>
        protected T Open<T>(Func<T> f)
        {
            lock (S)
                return f();
        }
    }
}
