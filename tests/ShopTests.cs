/*
 * Exercises the shop and History screens for player 2000, partly through the Driver's screen text
 * and partly by building view models directly. Player builds a Unity container of service clients
 * logged in to the session's server. Tests use it to seed earlier actions, delivery addresses
 * through AddAddress and paid orders through Purchase, before or while the app runs, so the
 * screens show data held by the server. Open, BuyToCart, After and ClosePopup are screen helpers
 * working on one Driver. Navigation records the last page a view model asks for, so navigation can
 * be checked without a screen. Player and AddAddress are also called from the PIN tests.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AndroidLauncher;
using Fs.SmartClient.Client;
using NorroTo.Core;
using NorroTo.Core.AppServiceContract;
using NorroTo.Core.ServiceClient;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.ViewModels;
using Prism.Navigation;
using Unity;
using VeldeLin.Core;
using VeldeLin.En.AppServiceContract;
using VeldeLin.Sc;
using VeldeLin.Sc.AppServiceContract;
using VeldeLin.So;
using VeldeLin.SoTr;
using Xunit;

namespace NorroTo.Tests
{
    // The shop (products, cart, addresses, checkout) and History (purchases, delivery tracking,
    // coin transactions), as the seeded returning player 2000 (11,535 coins) against the server stand-in.
    public class ShopTests
    {
        /// <summary>
        /// Every cart-service call in these tests passes this same value, so AddItem, Get and
        /// Checkout act on the cart the app then shows.
        /// </summary>
        static readonly Guid Ou = new Guid("6f1c2a7e-3b5d-4c8e-9a01-2d4e6f8a0b1c");
        /// <summary>
        /// The seeded price of 120 coins for this product is what Purchase and the totals traced
        /// below rely on.
        /// </summary>
        static readonly Guid DurianChips = new Guid("a0000000-0000-0000-0000-000000000005");

        // Logs in and opens an entry of the side menu: 1 is the shop, 2 History.
        static Driver Open(AppSession session, int menuItem, string page)
        {
            var app = session.LogIn("# page GameSelectPage");
            app.Tap("menu.png");
            // The int overload of Tap addresses a target by its number on screen, so the menu
            // entries are chosen by position and not by text.
            app.Tap(menuItem);
            Assert.True(app.WaitFor(page), app.Screen());
            return app;
        }

        // The quick-buy button under a product of the list, then the popup's "to the cart".
        static void BuyToCart(Driver app, string product)
        {
            // Find gives the number of the product's line. The next number is taken as that row's
            // quick-buy button, which relies on the button following the name.
            app.Tap(app.Find(product) + 1);
            app.Tap("ADD TO CART");
            Assert.True(app.WaitFor("# page MyCartPage"), app.Screen());
        }

        // The number of the first thing to act on showing text below the line showing after (in a list row).
        internal static int After(Driver app, string after, string text)
        {
            // Screen lines carry their number as "[n]". The first line containing after is found,
            // the search goes on from there to the first line containing text, and the digits
            // between the brackets are parsed. For example, "[17] tap: icons8Plus.png" below
            // "Bluetooth speaker" gives 17. If after is absent, FindIndex returns -1 and Skip(-1)
            // searches from the top. If text never follows, First throws.
            var lines = app.Screen().Split('\n');
            var line = lines.Skip(Array.FindIndex(lines, l => l.Contains(after))).First(l => l.Contains(text));
            return int.Parse(line.Substring(line.IndexOf('[') + 1, line.IndexOf(']') - line.IndexOf('[') - 1));
        }

        static void ClosePopup(Driver app, string text)
        {
            // OK is tapped only after the expected text shows, so a missing popup fails here with
            // the screen text.
            Assert.True(app.WaitFor(text), app.Screen());
            app.Tap("tap: OK");
        }

        // The player's services as the app builds them, logged in on the server directly: what the
        // player did before (addresses, purchases) is set up through them.
        internal static IUnityContainer Player(AppSession session)
        {
            // The container is separate from the app's. BaseUrl and BaseBinding are registered by
            // name for the service clients to resolve. The login client is resolved before the
            // service types are registered, because it needs only those two.
            var c = new UnityContainer();
            c.RegisterInstance("BaseUrl", session.BaseUrl);
            // The 64 MiB limit replaces BasicHttpBinding's default of 65,536 bytes, which larger
            // replies could exceed.
            c.RegisterInstance<Binding>("BaseBinding", new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024 });
            // The login string carries the id 2000, the same player each AppSession here is opened
            // for, so seeded data reaches the app's player.
            c.RegisterInstance(new UserProfileToken(c.Resolve<FormAuthenticationServiceClient>().LoginWithToken("FB|2000|Malee|Rakdee|x", AuthType.Facebook, null).Token));
            c.RegisterType<IUserProfileService, UserProfileServiceClient>();
            c.RegisterType<IShoppingCartViewService, ShoppingCartViewServiceClient>();
            c.RegisterType<IProductGroupService, ProductGroupServiceClient>();
            c.RegisterType<IShoppingCartService, ShoppingCartServiceClient>();
            c.RegisterType<IBusinessEntityAddressService, BusinessEntityAddressServiceClient>();
            c.RegisterType<IScTransactionService, ScTransactionServiceClient>();
            return c;
        }

        /// <summary>
        /// Every address gets the same street, postcode and phone, so only the name tells them
        /// apart. Passing active as false stores an address that is not the active one, as the cart
        /// test's Office address shows.
        /// </summary>
        internal static void AddAddress(IUnityContainer player, string name, bool active = true) =>
            player.Resolve<IBusinessEntityAddressService>().AddBusinessEntityDeliveryAddress(new BusinessEntityDeliveryAddressUpdateRequest
            {
                Name = name, Address = "1 Silom Road", Remark = "Malee", ZipCode = "10500", TelNo = "0812345678", IsActive = active,
                CountryId = new Guid("dff8f2f9-e5fe-4e6f-bf55-54ba25a64d4f"), CityId = new Guid("c0000000-0000-0000-0000-000000000001"),
                DistrictId = new Guid("d0000000-0000-0000-0000-000000000002"), SubDistrictId = new Guid("e0000000-0000-0000-0000-000000000003"),
            });

        // Checked-out and paid orders of one bag of durian chips each (120 coins).
        static void Purchase(IUnityContainer player, int orders)
        {
            // Each order is one bag of chips: added, read back for its number, id and total before
            // Checkout, then paid by a Buy transaction of the negated total. The player's coins
            // therefore drop by 120 per order.
            var cart = player.Resolve<IShoppingCartService>();
            for (var i = 0; i < orders; i++)
            {
                cart.AddItem(DurianChips, 1, Ou);
                var order = cart.Get(Ou);
                cart.Checkout(Ou);
                player.Resolve<IScTransactionService>().AddTransaction(-order.TotalPrice, TransactionType.Buy, order.SaleOrderNo, order.Id, "NorroTo");
            }
        }

        [Fact]
        public void BrowseShowsTheCategoriesAndProductsAndFilters()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, 1, "# page ProductListingPage");
                Assert.Contains("tap: Gadgets", app.Screen());
                // The list opens filtered to one category holding 2 of the 6 products. Each row
                // reads name | Price | Stock | price | stock.
                Assert.Contains("list: rows 1-2 of 2", app.Screen());
                Assert.Contains("Jasmine rice 5 kg | Price | Stock | 250 | 30", app.Screen());

                app.Tap("tap: Toys");
                Assert.Contains("Teddy bear", app.Screen());
                Assert.Contains("Farm tractor model", app.Screen());
                Assert.DoesNotContain("Durian chips", app.Screen());

                // The first entry found is the name field. The price-from and price-to fields are
                // the next two numbers, used below as name + 1 and name + 2.
                var name = app.Find("entry:");
                app.Type(name, "rice");
                app.Tap("tap: SEARCH");
                Assert.Contains("rows 1-1 of 1", app.Screen());
                Assert.Contains("Jasmine rice 5 kg", app.Screen());
                app.Tap("tap: Food");
                Assert.Contains("Durian chips", app.Screen());
                Assert.DoesNotContain("Bluetooth speaker", app.Screen());

                // A range of 500 to 1000 drops the 120-coin chips, while the 600-coin teddy bear
                // stays in.
                app.Type(name + 1, "500");
                app.Type(name + 2, "1000");
                app.Tap("tap: SEARCH");
                Assert.True(app.Find("Teddy bear") < app.Find("Power bank"), app.Screen()); // by price
                Assert.DoesNotContain("Durian chips", app.Screen());
            }
        }

        [Fact]
        public void ProductDetailShowsPicturesPriceAndStockAndKeepsTheAmountWithinIt()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, 1, "# page ProductListingPage");
                app.Tap("Teddy bear");
                Assert.True(app.WaitFor("# page ProductDetailPage"), app.Screen());
                // Teddy bear's stock is 8. The guarded loop stops tapping once plus is no longer a
                // tap target; at the cap it shows only as an image and the amount stays at 8.
                Assert.Contains("Stock: 8", app.Screen());
                Assert.Contains("600", app.Screen());
                app.Tap("tap: teddy_2.png");
                Assert.Contains("image: teddy_2.png", app.Screen());

                for (var i = 0; i < 8; i++)
                    if (app.Screen().Contains("tap: icons8Plus.png")) app.Tap("tap: icons8Plus.png");
                Assert.Contains("\n8\n", app.Screen());
                Assert.Contains("image: icons8Plus.png", app.Screen());
                // Minus is still live at the cap and lowers the amount by one.
                app.Tap("tap: icons8subtrac.png");
                Assert.Contains("\n7\n", app.Screen());
            }
        }

        [Fact]
        public void AddToCartFromTheListOrTheDetailButNotWithoutStock()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, 1, "# page ProductListingPage");
                // The tractor model has no stock, so its quick-buy button must open nothing.
                app.Tap(app.Find("Farm tractor model") + 1);
                Assert.DoesNotContain("# popup", app.Screen());

                // Quick-buy opens a popup offering to continue shopping or go to the cart;
                // continuing stays on the list.
                app.Tap(app.Find("Bluetooth speaker") + 1);
                Assert.True(app.WaitFor("The product is in your cart."), app.Screen());
                app.Tap("CONTINUE SHOPPING");
                Assert.Contains("# page ProductListingPage", app.Screen());
                BuyToCart(app, "Bluetooth speaker"); // the cart opens once
                app.Tap("BACK");
                Assert.True(app.WaitFor("# page ProductListingPage"), app.Screen());

                app.Tap("Durian chips");
                app.Tap("tap: icons8Plus.png");
                app.Tap("tap: icons8Plus.png");
                app.Tap("tap: BUY");
                app.Tap("CONTINUE SHOPPING");
                Assert.True(app.WaitFor("# page ProductListingPage"), app.Screen());

                app.Tap("MY CART");
                Assert.True(app.WaitFor("Total 2 item(s)"), app.Screen());
                // "Total 2 item(s)" counts lines, not pieces. Two speakers at 1,500 make 3,000,
                // and three bags of chips at 120 make 360, because the detail amount starts at 1
                // and each plus adds one.
                Assert.Contains("Bluetooth speaker | 3,000", app.Screen());
                Assert.Contains("Durian chips | 360", app.Screen());
                Assert.DoesNotContain("Farm tractor", app.Screen());
            }
        }

        [Fact]
        public void CartChangesAmountsRemovesLinesChoosesTheAddressAndChecksOnConfirm()
        {
            using (var session = new AppSession("2000"))
            {
                var player = Player(session);
                AddAddress(player, "Home");
                AddAddress(player, "Office", false);
                var app = Open(session, 1, "# page ProductListingPage");
                app.Tap("MY CART");
                // Confirming an empty cart is refused with a popup.
                app.Tap("tap: CONFIRM");
                ClosePopup(app, "There is no product in your cart.");

                // Items are added through the player's own cart service while the app shows the
                // cart. BACK followed by MY CART reloads the page to show them.
                player.Resolve<IShoppingCartService>().AddItem(DurianChips, 1, Ou);
                player.Resolve<IShoppingCartService>().AddItem(new Guid("a0000000-0000-0000-0000-000000000001"), 1, Ou);
                app.Tap("BACK");
                app.Tap("MY CART");
                // 1,620 is 120 for the chips plus 1,500 for one speaker.
                Assert.True(app.WaitFor("Net\n1,620"), app.Screen());
                // Each plus adds one speaker at 1,500, so the line reads 3,000, 4,500 and on to
                // 12,000 over seven taps, ending at 8 speakers. After runs on every pass, so the
                // number comes from the current screen.
                for (var amount = 3000; amount <= 12000; amount += 1500)
                {
                    app.Tap(After(app, "Bluetooth speaker", "tap: icons8Plus.png"));
                    Assert.True(app.WaitFor("Bluetooth speaker | " + amount.ToString("#,0")), app.Screen());
                }
                // 12,000 + 120 = 12,120 is above the player's 11,535 coins, so CONFIRM is refused.
                Assert.Contains("Net\n12,120", app.Screen());
                app.Tap("tap: CONFIRM");
                ClosePopup(app, "You don't have enough coin.");

                // One speaker fewer gives 10,500 + 120 = 10,620. Removing the chips line leaves
                // 10,500, which is within the balance.
                app.Tap(After(app, "Bluetooth speaker", "tap: icons8subtrac.png"));
                Assert.Contains("Net\n10,620", app.Screen());
                app.Tap(After(app, "Durian chips", "tap: remove.png"));
                Assert.Contains("Total 1 item(s)", app.Screen());
                Assert.Contains("Net\n10,500", app.Screen());

                // Tapping the inactive Office address chooses it for this order, and the
                // confirmation page ships there.
                app.Tap("tap: Office");
                app.Tap("tap: CONFIRM");
                Assert.True(app.WaitFor("# page MyCartConfirmationPage"), app.Screen());
                Assert.True(app.WaitFor("Shipping: Office"), app.Screen());
            }
        }

        [Fact]
        public void AddressAddedFromTheCartBecomesTheDeliveryAddress()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, 1, "# page ProductListingPage");
                // No address exists for the player here, so CONFIRM leads to the address form
                // after the popup.
                BuyToCart(app, "Durian chips");
                app.Tap("tap: CONFIRM");
                ClosePopup(app, "Please add shipping address before confirm the order.");
                Assert.True(app.WaitFor("# page ProfileAddressPage"), app.Screen());
                FillAddress(app, "Home", "10330");
                app.Tap("button: CONFIRM");
                // After saving, the app returns to the cart with the new address already selected.
                ClosePopup(app, "Record shipping address successfully");

                Assert.True(app.WaitFor("# page MyCartPage"), app.Screen());
                Assert.True(app.WaitFor("tap: Home"), app.Screen());
                app.Tap("tap: CONFIRM");
                Assert.True(app.WaitFor("Shipping: Home"), app.Screen());
                // The confirmation joins the address and the sub-district in one line and shows
                // the district and postcode from the form.
                Assert.Contains("99 Rama IV Road Sub District Lumphini", app.Screen());
                Assert.Contains("Pathum Wan", app.Screen());
                Assert.Contains("10330", app.Screen());
            }
        }

        [Fact]
        public void AddressEditedAndDeletedFromTheProfile()
        {
            using (var session = new AppSession("2000"))
            {
                // Edit must open the form with the stored address's district and sub-district
                // already chosen in the pickers.
                AddAddress(Player(session), "Home");
                var app = session.LogIn("# page GameSelectPage");
                app.Tap("menu.png");
                app.Tap("button: Profile");
                Assert.True(app.WaitFor("1 Silom Road"), app.Screen());
                app.Tap("button: Edit");
                Assert.True(app.WaitFor("# page ProfileAddressPage"), app.Screen());
                Assert.True(app.WaitFor("picker (อำเภอ): Bang Rak {") && app.WaitFor("picker (ตำบล): Silom {"), app.Screen());
                // Find matches a label prefix, so only the start of the place-name label is given.
                app.Type(app.Find("entry (เลือ"), "Office");
                app.Tap("button: CONFIRM");
                ClosePopup(app, "Record shipping address successfully");
                Assert.True(app.WaitFor("# page ProfilePage") && app.WaitFor("Office"), app.Screen());
                app.Tap("button: Delete");
                // Cancelling the first delete must keep the address; the second delete is
                // confirmed.
                app.Tap("tap: CANCEL");
                app.Tap("button: Delete");
                app.Tap("tap: OK");
                Assert.True(SpinWait.SpinUntil(() => !app.Screen().Contains("1 Silom Road"), 10000), app.Screen());
                // No popup may follow the deletion. The server, read through a fresh container,
                // must hold no address.
                Assert.False(app.WaitFor("# popup", 2), app.Screen());
                Assert.Empty(Player(session).Resolve<IBusinessEntityAddressService>().FindBusinessEntityDeliveryAddresses());
            }
        }

        static void FillAddress(Driver app, string name, string postcode)
        {
            // Province, district and sub-district are picked in that order, the same order in
            // which the form's own checks ask for them.
            app.Type(app.Find("entry (เลือ"), name);
            app.Type(app.Find("entry (ชื่อผู้รับสินค้า)"), "Malee Rakdee");
            app.Type(app.Find("entry (ที่อยู่)"), "99 Rama IV Road");
            app.Pick(app.Find("picker (จังหวัด)"), "Bangkok");
            app.Pick(app.Find("picker (อำเภอ)"), "Pathum Wan");
            app.Pick(app.Find("picker (ตำบล)"), "Lumphini");
            app.Type(app.Find("entry (รหัสไปรษณีย์"), postcode);
            app.Type(app.Find("entry (หมายเลขโทรศัพท์)"), "0812345678");
        }

        [Fact]
        public void CheckoutMakesTheOrderTakesTheCoinsAndTheListReloads()
        {
            using (var session = new AppSession("2000"))
            {
                AddAddress(Player(session), "Home");
                var app = Open(session, 1, "# page ProductListingPage");
                BuyToCart(app, "Durian chips");
                app.Tap("tap: CONFIRM");
                Assert.True(app.WaitFor("Shipping: Home"), app.Screen());
                app.Tap("tap: CONFIRM");
                // Checkout asks for one more confirmation, then reports success.
                ClosePopup(app, "Please press \"OK\" to confirm the purchase.");
                ClosePopup(app, "Purchase success.");

                Assert.True(app.WaitFor("# page MyCartPage"), app.Screen());
                // The cart is emptied, and the balance shown is 11,535 − 120 = 11,415.
                Assert.True(app.WaitFor("list: empty\nShipping"), app.Screen());
                Assert.True(app.WaitFor("11,415"), app.Screen());
                app.Tap("BACK");
                // Back on the list, the chips' stock has dropped by one from 50 to 49; 50 is also
                // the StockQty the cart-totals test reads.
                Assert.True(app.WaitFor("Durian chips | Price | Stock | 120 | 49"), app.Screen());
            }
        }

        [Fact]
        public void PurchaseHistoryPagesThroughPastPurchases()
        {
            using (var session = new AppSession("2000"))
            {
                var player = Player(session);
                AddAddress(player, "Home");
                // With the seed's one earlier purchase, 21 orders make 22 rows. The total shown
                // counts only rows loaded so far: it reads 20 after the first load and 22 once a
                // scroll loads the rest.
                Purchase(player, 21);
                var app = Open(session, 2, "# page HistoryPage");
                Assert.True(app.WaitFor("rows 1-10 of 20"), app.Screen());
                Assert.Contains("Durian chips | NOT SEND", app.Screen());
                // Scroll takes the number of the list's rows marker, so each scroll starts from
                // the marker currently shown.
                app.Scroll(app.Find("rows 1-10 of 20"));
                Assert.True(app.WaitFor("rows 11-20 of 22"), app.Screen());
                app.Scroll(app.Find("rows 11-20 of 22"));
                Assert.Contains("rows 21-22 of 22", app.Screen());
                Assert.Contains("EF582345678TH", app.Screen());
            }
        }

        [Fact]
        public void TrackingAShippedPurchaseShowsItsPageAndAnUnshippedOneSaysSo()
        {
            using (var session = new AppSession("2000"))
            {
                var player = Player(session);
                AddAddress(player, "Home");
                Purchase(player, 1);
                var app = Open(session, 2, "# page HistoryPage");
                Assert.True(app.WaitFor("rows 1-2 of 2"), app.Screen());
                // The target after a row's status is its tracking button. An unshipped purchase
                // gives a popup, while the seeded shipped one opens a web page built from the
                // courier address and its number.
                app.Tap(app.Find("NOT SEND") + 1);
                ClosePopup(app, "Item not shipped yet");

                app.Tap(app.Find("EF582345678TH") + 1);
                Assert.True(app.WaitFor("# page DeliveryTrackingPage"), app.Screen());
                Assert.Contains("web: https://track.thailandpost.co.th/?trackNumber=EF582345678TH", app.Screen());
            }
        }

        [Fact]
        public void CoinHistoryFiltersByKindAndDateAndPages()
        {
            using (var session = new AppSession("2000"))
            {
                var player = Player(session);
                AddAddress(player, "Home");
                Purchase(player, 21);
                var app = Open(session, 2, "# page HistoryPage");
                // Coins shows every kind: 21 buys + 1 top-up + 2 game + 4 campaign + 1 reward = 29
                // rows, loaded 20 first.
                app.Tap("tap: Coins");
                Assert.True(app.WaitFor("rows 1-10 of 20"), app.Screen());
                app.Scroll(app.Find("rows 1-10 of 20"));
                Assert.True(app.WaitFor("rows 11-20 of 29"), app.Screen());
                app.Scroll(app.Find("rows 11-20 of 29"));
                Assert.Contains("rows 21-29 of 29", app.Screen());

                app.Tap("tap: Game");
                Assert.True(app.WaitFor("rows 1-2 of 2"), app.Screen());
                Assert.Contains("Play game | -100", app.Screen());
                Assert.Contains("Prize | +361", app.Screen());
                app.Tap("tap: Campaign");
                Assert.True(app.WaitFor("rows 1-4 of 4"), app.Screen());
                app.Tap("tap: Reward");
                Assert.True(app.WaitFor("rows 1-1 of 1"), app.Screen());
                Assert.Contains("Gift coin | +1,000", app.Screen());
                // With the date filter at today, the gift coin disappears, so it is dated earlier.
                app.Tap("tap: By date"); // today's
                Assert.False(app.WaitFor("Gift coin", 3), app.Screen());
                app.Tap("tap: Deposit and buy");
                Assert.True(app.WaitFor("rows 1-10 of 20"), app.Screen());

                // A date 25 days back leaves only the top-up, so the 21 buys made today by
                // Purchase are excluded.
                app.Type(app.Find("date:"), DateTime.Today.AddDays(-25).ToString("yyyy-MM-dd"));
                Assert.True(app.WaitFor("rows 1-1 of 1"), app.Screen());
                Assert.Contains("TopUp | +5,000", app.Screen());
            }
        }

        [Fact]
        public void AddressFormNamesTheFirstMissingFieldAndAShortPostcode()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, 1, "# page ProductListingPage");
                BuyToCart(app, "Durian chips");
                app.Tap("tap: CONFIRM");
                ClosePopup(app, "Please add shipping address");
                Assert.True(app.WaitFor("# page ProfileAddressPage"), app.Screen());
                // Each step fills one more field and expects the popup naming the next missing
                // one, so the steps must stay in the form's checking order. A four-digit postcode
                // is refused before the telephone is asked for.
                var steps = new (Action fill, string missing)[]
                {
                    (() => { }, "Please fill the address name."),
                    (() => app.Type(app.Find("entry (เลือ"), "Home"), "Please fill the name."),
                    (() => app.Type(app.Find("entry (ชื่อผู้รับสินค้า)"), "Malee"), "Please fill the address."),
                    (() => app.Type(app.Find("entry (ที่อยู่)"), "99 Rama IV Road"), "Please fill the province."),
                    (() => app.Pick(app.Find("picker (จังหวัด)"), "Chiang Mai"), "Please fill the district."),
                    (() => app.Pick(app.Find("picker (อำเภอ)"), "Mueang Chiang Mai"), "Please fill the sub district."),
                    (() => app.Pick(app.Find("picker (ตำบล)"), "Si Phum"), "Please fill the post code."),
                    (() => app.Type(app.Find("entry (รหัสไปรษณีย์"), "5020"), "Please make sure that all post code is complete."),
                    (() => app.Type(app.Find("entry (รหัสไปรษณีย์"), "50200"), "Please fill the telephone."),
                };
                foreach (var (fill, missing) in steps)
                {
                    fill();
                    app.Tap("button: CONFIRM");
                    ClosePopup(app, missing);
                }
            }
        }

        [Fact]
        public void EditingAnAddressFillsTheFormFromItAndUpdatesIt()
        {
            using (var session = new AppSession("2000"))
            {
                var player = Player(session);
                AddAddress(player, "Home");
                var addresses = player.Resolve<IBusinessEntityAddressService>();
                // The view model is built directly with the recording Navigation and the player's
                // container, without any screen.
                var form = new ProfileAddressViewModel(new Navigation(), player);
                // Initial with an "Address" parameter fills the form from that address, including
                // the district and sub-district that AddAddress set by id.
                form.Initial(new NavigationParameters { { "Address", addresses.FindBusinessEntityDeliveryAddresses()[0] } });
                Assert.Equal("Malee", form.ReceiverName);
                Assert.Equal("Bang Rak", form.District.Name);
                Assert.Equal("Silom", form.SubDistrict.Name);

                form.PlaceName = "Office";
                // The save is checked by polling the active address for up to 5 seconds. Having a
                // single address afterwards shows the edit updated it instead of adding a second
                // one.
                form.SubmitCommand.Execute();
                Assert.True(SpinWait.SpinUntil(() => addresses.GetActiveBusinessEntityDeliveryAddress().Name == "Office", 5000));
                Assert.Single(addresses.FindBusinessEntityDeliveryAddresses());
            }
        }

        // Records where a view model navigates.
        class Navigation : INavigationService
        {
            /// <summary>
            /// Last holds only the latest name passed to NavigateAsync. Parameters are dropped, and
            /// GoBackAsync records nothing and returns true.
            /// </summary>
            public string Last;
            public Task NavigateAsync(string name) { Last = name; return Task.CompletedTask; }
            public Task NavigateAsync(string name, NavigationParameters parameters) => NavigateAsync(name);
            public Task<bool> GoBackAsync() => Task.FromResult(true);
            public Task<bool> GoBackAsync(NavigationParameters parameters) => Task.FromResult(true);
        }

        /// <summary>
        /// Lines sharing a SequenceNo go together; the cart test pairs a product line with its
        /// discount this way.
        /// </summary>
        static SaleOrderItemDeliveryData Line(int sequence, SaleOrderItemType type, decimal qty, decimal total, decimal delivery = 0) =>
            new SaleOrderItemDeliveryData { Id = Guid.NewGuid(), SequenceNo = sequence, Type = type, ProductId = DurianChips, Qty = qty, TotalPrice = total, DeliveryPrice = delivery };

        [Fact]
        public void CartTotalsCountProductLinesWithDiscountAndDeliveryAndConfirmNeedsTheCoins()
        {
            using (var session = new AppSession("2000"))
            {
                var navigation = new Navigation();
                var cart = new MyCartViewModel(navigation, Player(session));
                var order = new SO006Data<SaleOrderItemDeliveryData>();
                order.SaleOrderItems.Add(Line(1, SaleOrderItemType.Product, 2, 240, 20));
                order.SaleOrderItems.Add(Line(1, SaleOrderItemType.ItemDiscount, 1, -40));
                order.SaleOrderItems.Add(Line(2, SaleOrderItemType.Product, 1, 120));
                cart.Load(order);
                Assert.Equal(2, cart.TotalItems);
                Assert.Equal(20, cart.CartData[0].DeliveryPrice);
                Assert.Equal(200, cart.CartData[0].TotalPrice);
                Assert.Equal(340, cart.TotalPrice);
                // Line never sets stock, so the 50 comes from the product data the cart fetches.
                Assert.Equal(50, cart.CartData[0].StockQty);
                // A line with an amount of 1 cannot be lowered.
                Assert.False(cart.CartData[1].CanDownBuyAmount);

                // An active address is supplied so that only the coins decide. At 339, one short
                // of 340, Confirm navigates nowhere; at exactly 340 it goes to the confirmation
                // page.
                cart.AddressList = new System.Collections.ObjectModel.ObservableCollection<AddressListViewModel> { new AddressListViewModel { IsActive = true } };
                cart.TotalCoins = 339;
                cart.Confirm();
                Assert.Null(navigation.Last);
                cart.TotalCoins = 340;
                cart.Confirm();
                Assert.Equal("MyCartConfirmation", navigation.Last);
            }
        }

        [Fact]
        public void LoadMoreAppendsTheNextPageUntilEveryProductIsListed()
        {
            using (var session = new AppSession("2000"))
            {
                var list = new ProductListingViewModel(new Navigation(), Player(session));
                // A count counts only once UserDialogs shows no loading title, since the list may
                // still be filling. The default page lists all 6 products.
                Func<int, bool> shows = n => SpinWait.SpinUntil(() => list.ShoppingCartProductDatas.Count == n && UserDialogs.LoadingTitle == null, 5000);
                Assert.True(shows(6));
                // With a page size of 4, the search restarts at 4 rows. One load-more appends the
                // other 2, and a further load-more adds nothing once all 6 are listed.
                list.PageSize = 4;
                list.SearchCommand.Execute();
                Assert.True(shows(4));
                list.LoadMoreCommand.Execute(null);
                Assert.True(shows(6));
                list.LoadMoreCommand.Execute(null);
                Assert.Equal(6, list.ShoppingCartProductDatas.Count);
                Assert.Equal("Teddy bear", list.ShoppingCartProductDatas[5].ProductName);
            }
        }

        [Theory]
        [InlineData(ShippingType.ByTrackingNumber, "https://track.example/?no=EF1TH")]
        [InlineData(ShippingType.EMS, "https://track.example/?no=")]
        [InlineData(ShippingType.KERRY, "https://track.example/?no=")]
        public void TrackingUrlTakesTheNumberOnlyForACourierThatWantsIt(ShippingType courier, string url)
        {
            // Only the registrations needed to create the tracking view model are made, and no
            // session is opened.
            var c = new UnityContainer();
            c.RegisterInstance("BaseUrl", "http://127.0.0.1:1");
            c.RegisterInstance<Binding>("BaseBinding", new BasicHttpBinding());
            c.RegisterType<IUserProfileService, UserProfileServiceClient>();
            var tracking = new DeliveryTrackingViewModel(new Navigation(), c)
            {
                TrackingUrl = "https://track.example/?no=", TrackingNo = "EF1TH", ShippingTypeCode = courier,
            };
            // For ByTrackingNumber the number is appended to TrackingUrl; for EMS and KERRY the
            // base URL is kept as it is.
            tracking.Initial();
            Assert.Equal(url, tracking.FullTrackingUrl);
        }
    }
}
