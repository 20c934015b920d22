/*
 * Drives the app end to end through the launcher's Driver. Each test opens an AppSession for a
 * Facebook user id, logs in, moves between pages with Tap, Type and Scroll, and checks the text
 * that Screen returns, using WaitFor for anything that shows up later. The coin figures in the
 * assertions are traced from the player's starting balance through each bet and prize, so changing
 * one step shifts every later number in that test. The using block disposes the session, which
 * stops the app and the server; tests that end on a game page call Leave first. The last test
 * checks BetCalculator directly, without an app.
 */
using System;
using AndroidLauncher;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Lf;
using NorroTo.Server;
using Xunit;

namespace NorroTo.Tests
{
    // The games: the game menu, Lucky Farm, campaigns, campaign play, rewards and statistics, as
    // the player "2000" (11,535 coins) or a new player (1,000 coins) reaches them. The server
    // draws with seed 1, so each pick below always has the same outcome.
    public class GameTests
    {
        // NorroTo.Lf.SmartClient's resx (Thai): Gameplay_Button_Take, Popup_CampaignList_Congratulations_Label,
        // Popup_GPforCampaign_CampaignTimeUp_Label.
        const string Take = "เอาเลย", Congratulations = "แสดงความยินดี", TimeUp = "เวลาแคมเปญหมดแล้ว";

        /// <summary>
        /// A null tap opens Lucky Farm from the game menu's panel. Any other value goes through the
        /// side menu: "Campaign" taps the fifth entry and anything else taps the sixth. The page
        /// name is given without the "# page " prefix, which is added here. Login must land on
        /// GameSelectPage, so a player who is shown SecuritySelectPage after login cannot be opened
        /// this way.
        /// </summary>
        static Driver Open(AppSession session, string tap, string page)
        {
            var app = session.LogIn("# page GameSelectPage");
            if (tap == null) app.Tap("newluckyfarmpanel.png");
            else
            {
                app.Tap("menu.png");
                app.Tap(tap == "Campaign" ? 5 : 6); // the side menu's fifth and sixth entries
            }
            Assert.True(app.WaitFor("# page " + page), app.Screen());
            return app;
        }

        // A game page polls the server on a timer until it is left; leaving it keeps the polls of
        // this app from reaching the next test's app (Mono's timers carry no trace of their app).
        static void Leave(Driver app, string back = "Choose a game")
        {
            app.Tap("tap: BACK");
            Assert.True(app.WaitFor(back), app.Screen());
        }

        [Fact]
        public void GameMenuShowsThePromotionTickerAndLuckyFarm()
        {
            using (var session = new AppSession("2000"))
            {
                var app = session.LogIn("# page GameSelectPage");
                Assert.True(app.WaitFor("Songkran Farm Festival is on"), app.Screen());
                Assert.Contains("tap: newluckyfarmpanel.png", app.Screen());
            }
        }

        [Fact]
        public void LuckyFarmTakesTheBetPaysThePrizeAndResumes()
        {
            using (var session = new AppSession("2000"))
            {
                // Lucky Farm starts on Easy with the minimum bet of 10.
                var app = Open(session, null, "GamePlayPage");
                Assert.Contains("54\n", app.Screen()); // Easy at 10: 14, 20, 27, 38, 54
                app.Tap("Hard");
                Assert.True(app.WaitFor("1,721"), app.Screen()); // Hard at 10: 28 ... 1,721
                app.Tap("Easy");
                // Typed bets are clamped to the range: 5 shows as the minimum of 10 and 99999 as
                // the maximum of 5000.
                app.Type("entry:", "5");
                Assert.Contains("entry: 10", app.Screen());
                app.Type("entry:", "99999");
                Assert.Contains("entry: 5000", app.Screen());
                app.Type("entry:", "600");
                app.Tap("tap: -"); // 600 is on the step of 640; one step down is 320
                Assert.Contains("entry: 320", app.Screen());
                app.Tap("tap: Play");
                // 11,535 - 320 = 11,215: the bet is taken when play starts.
                Assert.Contains("11,215", app.Screen());
                app.Tap("treestage1.png | 2");
                // 448 is 1.4 times the bet of 320, just as the first Easy prize of 14 is for a bet
                // of 10.
                Assert.Contains("tap: " + Take + " 448", app.Screen());

                // Leaving in the middle of a round and opening Lucky Farm again brings the same
                // round back, still offering 448.
                app.Tap("tap: BACK");
                Assert.True(app.WaitFor("newluckyfarmpanel.png"), app.Screen());
                app.Tap("newluckyfarmpanel.png");
                Assert.True(app.WaitFor(Take + " 448"), app.Screen());
                app.Tap("treestage1.png | 2");
                app.Tap("treestage1.png | 3");
                app.Tap("tap: " + Take + " 878");
                Assert.True(app.WaitFor("12,093"), app.Screen()); // 11,215 + 878
                Assert.Contains("tap: Play", app.Screen());
                Leave(app);
            }
        }

        [Fact]
        public void WinningTheLastStagePaysThePrizeIntoTheHeader()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, null, "GamePlayPage");
                app.Tap("tap: Play");
                // Each character is the plant to pick at one stage, and with seed 1 these five
                // picks win all five stages on the default Easy bet of 10.
                foreach (var pick in "22111")
                    app.Tap("treestage1.png | " + pick);
                Assert.True(app.WaitFor("11,579"), app.Screen()); // 11,535 - 10 + 54
                Leave(app);
            }
        }

        [Fact]
        public void AWrongPickEndsTheGameAndTooFewCoinsGetTheMinimumBetPopup()
        {
            // Player "1000" is shown SecuritySelectPage after login, so Open cannot be used and
            // Skip leads to the game menu.
            using (var session = new AppSession("1000"))
            {
                var app = session.LogIn("# page SecuritySelectPage");
                app.Tap("Skip");
                Assert.True(app.WaitFor("# page GameSelectPage"), app.Screen());
                app.Tap("newluckyfarmpanel.png");
                Assert.True(app.WaitFor("# page GamePlayPage"), app.Screen());
                app.Type("entry:", "99999");
                Assert.Contains("entry: 1000", app.Screen()); // the maximum, capped by the coins
                app.Type("entry:", "1000");
                app.Tap("tap: Play");
                app.Tap("treestage1.png | 1"); // the bad plant
                Assert.True(app.WaitFor("tap: Play"), app.Screen());
                // Losing the whole 1,000 bet leaves the balance at 0.
                Assert.Contains("\n0\n", app.Screen());
                // With no coins left, even the minimum bet of 10 brings up the popup.
                app.Type("entry:", "10");
                Assert.True(app.WaitFor("This campaign cannot be access or viewed."), app.Screen());
                app.Tap("ตกลง");
                Leave(app);
            }
        }

        [Fact]
        public void CampaignsShowTheCurrentAndPlayedOnesAndAPrizeProduct()
        {
            using (var session = new AppSession("2000"))
            {
                // Campaign lists are reached through the side menu's fifth entry.
                var app = Open(session, "Campaign", "CampaignPage");
                Assert.True(app.WaitFor("Songkran Farm Festival"), app.Screen());
                app.Tap("Songkran Farm Festival");
                app.Tap("Bluetooth speaker");
                Assert.True(app.WaitFor("# page ProductDetailPage"), app.Screen());
                Assert.Contains("A small speaker with a 10-hour battery.", app.Screen());
                app.Tap("tap: BACK");
                Assert.True(app.WaitFor("# page CampaignPage"), app.Screen());
                app.Tap("My played campaigns");
                Assert.True(app.WaitFor("Rainy Season Cup"), app.Screen());
                Assert.Contains("Harvest Moon Cup", app.Screen());
                // The played list holds only finished campaigns, so the current Songkran one is
                // missing here.
                Assert.DoesNotContain("Songkran", app.Screen());
            }
        }

        [Fact]
        public void CampaignPlayCountsDownAndTheServerEndsTheRoundWhenTimeIsUp()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, "Campaign", "CampaignPage");
                Assert.True(app.WaitFor("Morning Sprint"), app.Screen());
                app.Tap(app.Find("Morning Sprint") + 1); // its JOIN
                Assert.True(app.WaitFor("# page GamePlayForCampaignPage"), app.Screen());
                Assert.Contains("0 Day 00:00:", app.Screen());
                // One step up doubles the campaign's starting bet of 200 (the cost that Start
                // takes in the last-stage test below) to 400.
                app.Tap("tap: +");
                app.Tap("tap: Start");
                Assert.Contains("11,135", app.Screen()); // 11,535 - 400
                app.Tap("treestage1.png");
                Assert.Contains("Level\n2", app.Screen());
                app.Tap("tap: Take the prize");
                // Taking the level-1 prize adds 760 to the 11,135 left after the bet.
                Assert.True(app.WaitFor("11,895"), app.Screen()); // 11,135 + 760
                app.Tap("tap: Start");
                Assert.Contains("11,495", app.Screen()); // + 760 - 400
                // The wait is given 40 here, unlike elsewhere, because the round only ends once
                // the campaign's remaining time runs out on the server.
                Assert.True(app.WaitFor(TimeUp, 40), app.Screen());
                app.Tap("ตกลง");
                Assert.True(app.WaitFor("tap: Start"), app.Screen());
                Leave(app, "# page CampaignPage");
            }
        }

        [Fact]
        public void WinningTheLastCampaignStageEndsTheRoundAndPaysThePrize()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, "Campaign", "CampaignPage");
                Assert.True(app.WaitFor("Songkran Farm Festival"), app.Screen());
                app.Tap(app.Find("Songkran Farm Festival") + 1); // its JOIN
                Assert.True(app.WaitFor("# page GamePlayForCampaignPage"), app.Screen());
                app.Tap("tap: Start");
                Assert.Contains("11,335", app.Screen()); // 11,535 - 200
                // With seed 1 these picks win all five stages, and no bet step is tapped, so each
                // round costs 200.
                foreach (var pick in "11122")
                    app.Tap(app.Find("tap: treestage1.png") + pick - '1'); // the first or the second plant
                Assert.True(app.WaitFor("16,287"), app.Screen()); // 11,335 + 4,952 for stage 5
                Assert.Contains("tap: Start", app.Screen());
                Leave(app, "# page CampaignPage");
            }
        }

        [Fact]
        public void RedeemingPaysCoinsAndPutsAProductInTheCart()
        {
            using (var session = new AppSession("2000"))
            {
                var app = Open(session, "Campaign", "CampaignPage");
                app.Tap("My played campaigns");
                Assert.True(app.WaitFor("Rainy Season Cup"), app.Screen());
                app.Tap(app.Find("Rainy Season Cup") + 1); // its GET PRIZE: rank 2, 3,000 coins
                Assert.True(app.WaitFor(Congratulations), app.Screen());
                Assert.Contains("3,000 S-Coins", app.Screen());
                app.Tap("ตกลง"); // Popup_Button_OK
                // 11,535 + 3,000 = 14,535 once the popup is closed.
                Assert.True(app.WaitFor("14,535"), app.Screen());
                Assert.True(app.WaitFor("Harvest Moon Cup"), app.Screen());
                app.Tap(app.Find("Harvest Moon Cup") + 1); // rank 1: the teddy bear
                Assert.True(app.WaitFor("Teddy bear"), app.Screen());
                Assert.Contains("Cart", app.Screen());
            }
        }

        [Fact]
        public void StatisticsShowMyPlaysJackpotsAndCampaignWinners()
        {
            using (var session = new AppSession("2000"))
            {
                for (var i = 0; i < 57; i++) // with my 3 finished plays, 60: a page of 50 and one of 10
                    session.Server.State.Plays.Add(new Play { UserCode = "NT00001", Difficulty = DifficultyType.Easy, Bet = 10, Status = PlayStatus.Lose, End = DateTimeOffset.Now });
                var app = Open(session, "Statistics", "StatisticsPage");
                Assert.True(app.WaitFor("rows 1-10 of 50"), app.Screen());
                var list = app.Find("list: ");
                for (var i = 0; i < 5; i++)
                    app.Scroll(list);
                Assert.True(app.WaitFor("rows 51-60 of 60"), app.Screen());
                app.Tap("Jackpots");
                Assert.True(app.WaitFor("Somsak"), app.Screen());
                app.Tap("Campaign winners");
                Assert.True(app.WaitFor("Harvest Moon Cup"), app.Screen());
                Assert.Contains("Napat", app.Screen());
            }
        }

        [Fact]
        public void BetStepsDoubleFromTheMinimumWithinTheMaximumAndTheCoins()
        {
            // Bet steps are 10 times powers of two: step 0 is 10, step 2 is 40 and step 8 is
            // 2,560.
            var bets = new BetCalculator(2, 10, 5000);
            Assert.False(bets.CanPlay(9.99m));
            Assert.True(bets.CanPlay(10));
            Assert.Equal(0, bets.GetCurrentBetStep(10));
            // 25 lies between 20 and 40, so it counts as step 2, the step of 40.
            Assert.Equal(2, bets.GetCurrentBetStep(25));
            // The step after step 2 (40) is 80, well under both the maximum and the coins.
            Assert.Equal(80, bets.GetNextBetCoin(2, 1000));
            Assert.Equal(5000, bets.GetNextBetCoin(8, 100000)); // 5,120 is over the maximum
            Assert.Equal(3000, bets.GetNextBetCoin(8, 3000)); // all the coins held
            // Step 0 has no step below it, so the minimum of 10 is expected.
            Assert.Equal(10, bets.GetPreviousBetCoin(0, 1000));
            Assert.Equal(40, bets.GetPreviousBetCoin(3, 1000));
            // The step below step 3 is 40, which is more than the 30 coins held, and the expected
            // result is the minimum of 10 rather than 30.
            Assert.Equal(10, bets.GetPreviousBetCoin(3, 30));
            Assert.True(bets.CanBetUp(100, 50, true));
            // A bet equal to the coins held cannot go up, nor can one at the maximum of 5000. With
            // the last argument false, no raise is expected even far below both limits.
            Assert.False(bets.CanBetUp(100, 100, true));
            Assert.False(bets.CanBetUp(100000, 5000, true));
            Assert.False(bets.CanBetUp(100000, 50, false));
        }
    }
}
