// Stand-in for the game's server: the coin shop (product groups, catalogue, cart and checkout,
// purchase history), delivery addresses and the bank list.
using System;
using System.Collections.Generic;
using System.Linq;
using Alrato.Core.Data;
using NorroTo.Core.AppServiceContract;
using VeldeLin.En;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc;
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.So;
using VeldeLin.SoTr;

namespace NorroTo.Server
{
    public class ProductGroupService : Service, IProductGroupService
    {
        public ProductGroupService(State state) : base(state) { }

        public IList<ProductGroupData01> FindProductGroup01(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(S.Groups.Where(g =>
                    (criteria?.Code == null || g.Code == criteria.Code)
                    && (criteria?.ParentProductGroupCode == null || S.GroupParents[g.Code] == criteria.ParentProductGroupCode))
                .OrderBy(g => g.Code), pagingCriteria).ToList());

        public void AddProductGroup(ProductGroupUpdateRequest productGroupRequest) => throw new NotSupportedException();
        public void UpdateProductGroup(ProductGroupUpdateRequest productGroupDailyRequest) => throw new NotSupportedException();
        public void RemoveProductGroup(string Code) => throw new NotSupportedException();
        public IList<ProductGroupData01> FindRootProductGroup(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public IList<ProductGroupData01> FindProductGroup01WithPurchesOrderNoAndDeliveryNo(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public IList<ProductGroupData02> FindProductGroup02(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public int Count(ProductGroupCriteria01 SearchCriteria) => throw new NotSupportedException();
        public ProductGroupData01 GetProductGroup01(string code) => throw new NotSupportedException();
        public string GetMainProductGroupCode() => throw new NotSupportedException();
    }

    public class ShoppingCartViewService : Service, IShoppingCartViewService
    {
        public ShoppingCartViewService(State state) : base(state) { }

        /// <summary>Products by name part, price range and group (a group, or its parent; "00" or none is all).</summary>
        IEnumerable<ShoppingCartViewData> Search(ShoppingCartViewCriteria c) => S.Products.Where(p =>
            (string.IsNullOrWhiteSpace(c?.ProductName) || p.ProductName.IndexOf(c.ProductName.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
            && (c?.PriceForm == null || p.Price >= c.PriceForm) && (c?.PriceTo == null || p.Price <= c.PriceTo)
            && (string.IsNullOrEmpty(c?.ParentProductGroupCode) || c.ParentProductGroupCode == "00"
                || p.ProductGroupCode == c.ParentProductGroupCode || p.ParentProductGroupCode == c.ParentProductGroupCode));

        public ShoppingCartViewData Get(Guid id) => Do(u => S.Product(id));

        public IList<ShoppingCartViewData> Find(ShoppingCartViewCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(Sort(Search(searchCriteria), sortingCriteria).ThenBy(p => p.ProductGroupCode).ThenBy(p => p.ProductName), pagingCriteria).ToList());

        /// <summary>In the order the app sends (each SortBy names a property of ShoppingCartViewData).</summary>
        static IOrderedEnumerable<ShoppingCartViewData> Sort(IEnumerable<ShoppingCartViewData> products, SortingCriteria sorting)
        {
            var sorted = products.OrderBy(p => 0);
            foreach (var by in sorting ?? new SortingCriteria())
            {
                var property = typeof(ShoppingCartViewData).GetProperty(by.Name);
                sorted = by.Direction == SortDirection.DESC ? sorted.ThenByDescending(p => property.GetValue(p)) : sorted.ThenBy(p => property.GetValue(p));
            }
            return sorted;
        }

        public int Count(ShoppingCartViewCriteria searchCriteria) => Do(u => Search(searchCriteria).Count());
    }

    /// <summary>
    /// The cart is the player's draft sale order. Checkout completes it (stock goes down); the
    /// coins are paid by the Buy transaction the app then adds for that order (ScTransactionService).
    /// </summary>
    public class ShoppingCartService : Service, IShoppingCartService
    {
        public ShoppingCartService(State state) : base(state) { }

        SaleOrderItemDeliveryData Line(Order cart, Guid itemId) =>
            cart.Data.SaleOrderItems.FirstOrDefault(l => l.Id == itemId) ?? throw State.Invalid("The item is not in the cart.");

        static bool IsReward(SaleOrderItemData line) => line.Remarks == "Reward";

        void CheckStock(Order cart, ShoppingCartViewData product, decimal extra)
        {
            var wanted = cart.Data.SaleOrderItems.Where(l => l.ProductId == product.ProductId && !IsReward(l)).Sum(l => l.Qty ?? 0) + extra;
            if (wanted > (product.Quantity ?? 0))
                throw State.Invalid($"Only {product.Quantity:0} {product.UnitName} of {product.ProductName} left in stock.");
        }

        public void AddItem(Guid productId, decimal quantity, Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            var product = S.Product(productId);
            if (quantity <= 0 || quantity != decimal.Truncate(quantity))
                throw State.Invalid("The amount must be a whole number above 0.");
            var cart = S.Cart(u);
            CheckStock(cart, product, quantity);
            var line = cart.Data.SaleOrderItems.FirstOrDefault(l => l.ProductId == productId && !IsReward(l));
            if (line != null)
                line.Qty += quantity;
            else
                S.AddCartLine(cart, product, quantity, product.Price ?? 0, null);
            S.Total(cart);
        });

        public SO006Data<SaleOrderItemDeliveryData> Get(Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            return S.Total(S.Cart(u));
        });

        public SO006Data<SaleOrderItemDeliveryData> UpdateAmount(Guid itemId, decimal quantity, Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            var cart = S.Cart(u);
            var line = Line(cart, itemId);
            if (IsReward(line))
                throw State.Invalid("A reward's amount cannot change.");
            if (quantity < 1 || quantity != decimal.Truncate(quantity))
                throw State.Invalid("The amount must be a whole number of at least 1.");
            CheckStock(cart, S.Product(line.ProductId.Value), quantity - (line.Qty ?? 0));
            line.Qty = quantity;
            return S.Total(cart);
        });

        public SO006Data<SaleOrderItemDeliveryData> RemoveItem(Guid itemId, Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            var cart = S.Cart(u);
            cart.Data.SaleOrderItems.Remove(Line(cart, itemId));
            return S.Total(cart);
        });

        public void Checkout(Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            var cart = S.Cart(u);
            var data = S.Total(cart);
            if (data.SaleOrderItems.Count == 0)
                throw State.Invalid("The cart is empty.");
            var address = S.Addresses.FirstOrDefault(a => a.BusinessEntityCode == u.Code && a.IsActive) ?? throw State.Invalid("Choose a delivery address first.");
            if (S.Coins(u) < data.TotalPrice)
                throw State.Invalid("Not enough S-Coins.");
            foreach (var id in data.SaleOrderItems.Where(l => !IsReward(l)).Select(l => l.ProductId.Value).Distinct())
                CheckStock(cart, S.Product(id), 0);
            foreach (var line in data.SaleOrderItems)
                S.Product(line.ProductId.Value).Quantity -= IsReward(line) ? 0 : line.Qty;
            data.SaleOrderStatus = SaleOrderStatus.Completed;
            data.SaleDate = DateTime.Now;
            data.Remark = address.Name + ": " + address.Address + " " + address.ZipCode;
            cart.Paid = data.TotalPrice == 0;
        });

        IEnumerable<PurchaseHistoryData> History(User u) =>
            S.Orders.Where(o => o.UserCode == u.Code && o.Data.SaleOrderStatus == SaleOrderStatus.Completed)
                .OrderByDescending(o => o.Data.SaleDate)
                .SelectMany(o => o.Data.SaleOrderItems.Select(l => new PurchaseHistoryData
                {
                    ProductName = l.ProductName, ProductPicPath = l.PictureUrl, ShippingType = o.Shipped?.ShippingType ?? ShippingType.EMS,
                    ToDeliveryDay = new DateTimeOffset(o.Data.SaleDate.Value.AddDays(7)), DeliveryItemStatus = o.Shipped?.DeliveryItemStatus,
                    TrackingURL = o.Shipped?.TrackingURL, TrackingNo = o.Shipped?.TrackingNo,
                }));

        public IList<PurchaseHistoryData> GetPurchaseHistory(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(History(u), pagingCriteria).ToList());

        public int CountPurchaseHistory() => Do(u => History(u).Count());

        public void AddPromotion(string promoCode, Guid ouId) => throw new NotSupportedException();
    }

    public class BusinessEntityAddressService : Service, IBusinessEntityAddressService
    {
        public BusinessEntityAddressService(State state) : base(state) { }

        IEnumerable<BusinessEntityDeliveryAddressUpdateRequest> Mine(User u) => S.Addresses.Where(a => a.BusinessEntityCode == u.Code);

        BusinessEntityDeliveryAddressUpdateRequest Find(User u, long? id) =>
            Mine(u).FirstOrDefault(a => a.ID == id) ?? throw State.Invalid("The address does not exist.");

        void Check(User u, BusinessEntityDeliveryAddressUpdateRequest r)
        {
            if (new[] { r.Name, r.Address, r.TelNo }.Any(string.IsNullOrWhiteSpace) || r.ZipCode == null || r.ZipCode.Trim().Length < 5)
                throw State.Invalid("Fill in the place name, address, postcode and telephone.");
            if (r.CityId == null || r.DistrictId == null || r.SubDistrictId == null
                || !(S.Cities.TryGetValue(r.CountryId ?? Guid.Empty, out var cities) && cities.Any(c => c.ID == r.CityId))
                || !S.Districts[r.CityId.Value].Any(d => d.ID == r.DistrictId)
                || !S.SubDistricts.TryGetValue(r.DistrictId.Value, out var subs) || !subs.Any(s => s.ID == r.SubDistrictId))
                throw State.Invalid("Choose the province, district and sub-district.");
            r.BusinessEntityCode = u.Code;
            r.BusinessEntityName = u.Profile.PlayerName;
        }

        /// <summary>An address saved as active, or the only one, becomes the player's active address.</summary>
        void Activate(User u, BusinessEntityDeliveryAddressUpdateRequest r)
        {
            if (r.IsActive || !Mine(u).Any(a => a.IsActive))
                Select(u, r);
        }

        void Select(User u, BusinessEntityDeliveryAddressUpdateRequest active)
        {
            foreach (var a in Mine(u))
                a.IsActive = false;
            active.IsActive = true;
        }

        public void AddBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request) => Do(u =>
        {
            Check(u, request);
            request.ID = S.NextAddressId++;
            S.Addresses.Add(request);
            Activate(u, request);
        });

        public void UpdateBusinessEntityDeliveryAddress(BusinessEntityDeliveryAddressUpdateRequest request) => Do(u =>
        {
            var old = Find(u, request.ID);
            Check(u, request);
            S.Addresses[S.Addresses.IndexOf(old)] = request;
            Activate(u, request);
        });

        public IList<BusinessEntityDeliveryAddressUpdateRequest> FindBusinessEntityDeliveryAddresses() => Do(u => Mine(u).ToList());

        public BusinessEntityDeliveryAddressUpdateRequest GetActiveBusinessEntityDeliveryAddress() => Do(u => Mine(u).FirstOrDefault(a => a.IsActive));

        public BusinessEntityDeliveryAddressUpdateRequest GetBusinessEntityDeliveryAddress(long? id) => Do(u => Find(u, id));

        public IList<Country> GetCountryList() => Do(u => S.Countries.ToList());

        public IList<City> GetCity(Guid? country_ID) => Do(u => S.Cities.TryGetValue(country_ID ?? Guid.Empty, out var list) ? list : new List<City>());

        public IList<District> GetDistricts(Guid? city_ID) => Do(u => S.Districts.TryGetValue(city_ID ?? Guid.Empty, out var list) ? list : new List<District>());

        public IList<SubDistrict> GetSubDistricts(Guid? district_ID) => Do(u => S.SubDistricts.TryGetValue(district_ID ?? Guid.Empty, out var list) ? list : new List<SubDistrict>());

        public void RemoveBusinessEntityDeliveryAddress(long? addrId, string businessEntityCode) => Do(u =>
        {
            var address = Find(u, addrId);
            S.Addresses.Remove(address);
            var next = Mine(u).FirstOrDefault();
            if (address.IsActive && next != null)
                next.IsActive = true;
        });

        public void SelectedDeliveryAddress(long? id) => Do(u => Select(u, Find(u, id)));
    }

    public class BankService : Service, IBankService
    {
        public BankService(State state) : base(state) { }

        public IList<BankData01> Find(BankCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(S.Banks.Where(b =>
                    (criteria?.Code == null || b.Code == criteria.Code)
                    && (criteria?.Name == null || b.Name.IndexOf(criteria.Name, StringComparison.OrdinalIgnoreCase) >= 0)
                    && (criteria?.IsActive == null || b.IsActive == criteria.IsActive)), pagingCriteria).ToList());

        public void Add(BankUpdateRequest request) => throw new NotSupportedException();
        public void Update(BankUpdateRequest request) => throw new NotSupportedException();
        public void Remove(string codes) => throw new NotSupportedException();
        public int Count(BankCriteria01 criteria) => throw new NotSupportedException();
    }
}
