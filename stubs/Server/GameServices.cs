// Stand-in for the game's server: Lucky Farm plays (free and in campaigns), campaigns with their
// rankings and rewards, and play statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using Alrato.Core.Data;
using NorroTo.Core;
using NorroTo.Lf;
using NorroTo.Lf.AppServiceContract;

namespace NorroTo.Server
{
    /// <summary>
    /// A game has 5 stages. In each the player picks one of 3 plants (2 on Normal); a random draw
    /// decides which are good: 2 of 3 on Easy, 1 of 2 on Normal, 1 of 3 on Hard. A good pick clears
    /// the stage and raises the prize to the next step of the ladder; a bad one loses the bet.
    /// Clearing stage 5 pays the top prize; taking the prize earlier pays the step reached.
    /// </summary>
    public class PlayService : Service, IPlayService
    {
        public PlayService(State state) : base(state) { }

        static double Multiplier(DifficultyType d) => d == DifficultyType.Easy ? 1.4 : d == DifficultyType.Normal ? 1.9 : 2.8;

        public static List<decimal> Ladder(decimal bet, DifficultyType difficulty) =>
            Enumerable.Range(1, 5).Select(k => Math.Round(bet * (decimal)Math.Pow(Multiplier(difficulty), k), 0, MidpointRounding.AwayFromZero)).ToList();

        RevealData Draw(DifficultyType difficulty)
        {
            if (difficulty == DifficultyType.Normal)
            {
                bool first = S.Random.Next(2) == 0;
                return new RevealData { Choice1 = first, Choice2 = !first };
            }
            int odd = S.Random.Next(3) + 1; // the one bad plant on Easy, the one good plant on Hard
            bool good = difficulty == DifficultyType.Hard;
            return new RevealData { Choice1 = (odd == 1) == good, Choice2 = (odd == 2) == good, Choice3 = (odd == 3) == good };
        }

        public static PlayData ToData(Play p, List<RevealData> reveals = null) => new PlayData
        {
            CampaignId = p.CampaignId, CurrentLevel = Math.Min(p.Cleared + 1, 5), Difficulty = p.Difficulty, InitialBet = p.Bet,
            PlayId = p.Id, PlayItemId = p.ItemId, PrizeList = Ladder(p.Bet, p.Difficulty), Status = p.Status, TotalPrize = p.Prize,
            RevealData = reveals ?? (p.Status == PlayStatus.InProgress ? new List<RevealData>() : p.Reveals),
        };

        Play Pending(User u, Guid? campaignId) =>
            S.Plays.FirstOrDefault(p => p.UserCode == u.Code && p.CampaignId == campaignId && p.Status == PlayStatus.InProgress);

        Play Mine(User u, Func<Play, bool> match) => S.Plays.FirstOrDefault(p => p.UserCode == u.Code && match(p)) ?? throw State.Invalid("The game does not exist.");

        PlayData Start(User u, decimal bet, Campaign campaign, DifficultyType difficulty)
        {
            if (!Enum.IsDefined(typeof(DifficultyType), difficulty))
                throw State.Invalid("Choose a difficulty.");
            if (Pending(u, campaign?.Data.CampaignId) != null)
                throw State.Invalid("Finish the game in progress first.");
            var minimum = campaign?.Data.MinimumBet ?? S.ConfigNumber("MinimumBet");
            if (bet != decimal.Truncate(bet) || bet < minimum || bet > S.ConfigNumber("MaximumBet"))
                throw State.Invalid($"The bet must be a whole number from {minimum:#,0} to {S.ConfigNumber("MaximumBet"):#,0}.");
            var play = new Play { UserCode = u.Code, CampaignId = campaign?.Data.CampaignId, Difficulty = difficulty, Bet = bet, Start = DateTimeOffset.Now };
            S.AddCoins(u, -bet, TransactionType.Bet, State.PlayKind(play), State.PlayKind(play).ToString(), play.Id);
            S.Plays.Add(play);
            return ToData(play);
        }

        /// <summary>Ends a game: the board shows all 5 stages, and a won prize is paid.</summary>
        void End(User u, Play play, PlayStatus status)
        {
            while (play.Reveals.Count < 5)
                play.Reveals.Add(Draw(play.Difficulty));
            play.Status = status;
            play.End = DateTimeOffset.Now;
            if (status == PlayStatus.Win)
                S.AddCoins(u, play.Prize, TransactionType.Prize, State.PlayKind(play), State.PlayKind(play).ToString(), play.Id);
            else
                play.Prize = 0;
        }

        Campaign OpenCampaign(Guid? id)
        {
            var campaign = S.Campaigns.FirstOrDefault(c => c.Data.CampaignId == id) ?? throw State.Invalid("The campaign does not exist.");
            if (DateTimeOffset.Now < campaign.Data.StartTime || DateTimeOffset.Now >= campaign.Data.EndTime)
                throw State.Invalid("The campaign is not open.");
            return campaign;
        }

        public PlayData CheckGamePending() => Do(u => Pending(u, null) is Play p ? ToData(p) : null);

        public PlayData CheckCampaignGamePending(Guid campaignId) => Do(u => Pending(u, campaignId) is Play p ? ToData(p) : null);

        public List<decimal> InitPrize(decimal bet, DifficultyType difficulty) => Do(u => Ladder(bet, difficulty));

        public PlayData StartGame(decimal bet, DifficultyType difficulty) => Do(u => Start(u, bet, null, difficulty));

        public PlayData StartGameCampaign(decimal bet, Guid campaignId, DifficultyType difficulty) => Do(u => Start(u, bet, OpenCampaign(campaignId), difficulty));

        /// <summary>While the game goes on, RevealData holds only the stage just played; at the end, all 5.</summary>
        public PlayData Choose(int choice, Guid gameItemId) => Do(u =>
        {
            var play = Mine(u, p => p.ItemId == gameItemId && p.Status == PlayStatus.InProgress);
            if (play.CampaignId.HasValue)
                OpenCampaign(play.CampaignId);
            if (choice < 1 || choice > (play.Difficulty == DifficultyType.Normal ? 2 : 3))
                throw State.Invalid("Pick one of the plants.");
            var reveal = Draw(play.Difficulty);
            play.Reveals.Add(reveal);
            bool good = choice == 1 ? reveal.Choice1 : choice == 2 ? reveal.Choice2 : reveal.Choice3 == true;
            if (!good)
            {
                End(u, play, PlayStatus.Lose);
                return ToData(play);
            }
            play.Cleared++;
            play.Prize = Ladder(play.Bet, play.Difficulty)[play.Cleared - 1];
            play.ItemId = Guid.NewGuid();
            if (play.Cleared == 5)
            {
                End(u, play, PlayStatus.Win);
                return ToData(play);
            }
            return ToData(play, new List<RevealData> { reveal });
        });

        public PlayData TakePrize(Guid gameId) => Do(u =>
        {
            var play = Mine(u, p => p.Id == gameId);
            if (play.Status != PlayStatus.InProgress)
                throw State.Invalid("The game has ended.");
            if (play.Cleared == 0)
                throw State.Invalid("Clear a stage first.");
            End(u, play, PlayStatus.Win);
            return ToData(play);
        });

        /// <summary>Ends a game when its campaign's time is up; the prize reached is paid.</summary>
        public PlayData ForceEnd(Guid playId) => Do(u =>
        {
            var play = Mine(u, p => p.Id == playId);
            if (play.Status == PlayStatus.InProgress)
                End(u, play, play.Cleared > 0 ? PlayStatus.Win : PlayStatus.Lose);
            return ToData(play);
        });

        public DateTimeOffset GetServerTime() => Do(u => DateTimeOffset.Now);
    }

    /// <summary>
    /// When a campaign ends, its players are ranked by the most stages cleared in one game (the
    /// earlier first); rank N may redeem the prize of ordinal N once: a product goes to the cart
    /// free of charge, coins go to the wallet.
    /// </summary>
    public class CampaignService : Service, ICampaignService
    {
        public CampaignService(State state) : base(state) { }

        static bool Ended(Campaign c) => DateTimeOffset.Now >= c.Data.EndTime;

        Campaign Find(Guid id) => S.Campaigns.FirstOrDefault(c => c.Data.CampaignId == id) ?? throw State.Invalid("The campaign does not exist.");

        PrizeData Reward(Campaign c, User u)
        {
            var rank = S.Ranking(c.Data.CampaignId).FindIndex(p => p.UserCode == u.Code) + 1;
            return Ended(c) && rank > 0 ? c.Data.PrizeList.FirstOrDefault(p => p.Ordinal == rank) : null;
        }

        /// <summary>The campaign as the player sees it: their best level, and their reward once it has ended.</summary>
        CampaignData ToData(Campaign c, User u)
        {
            var d = c.Data;
            var ranking = S.Ranking(d.CampaignId);
            var best = S.Plays.Where(p => p.CampaignId == d.CampaignId && p.UserCode == u.Code).Select(p => (int?)p.Cleared).Max();
            var reward = Reward(c, u);
            var product = reward?.ProductId == null ? null : S.Product(reward.ProductId.Value);
            return new CampaignData
            {
                CampaignId = d.CampaignId, CampaignName = d.CampaignName, StartTime = d.StartTime, EndTime = d.EndTime, MinimumBet = d.MinimumBet,
                Status = Ended(c) ? CampaignStatus.Closed : CampaignStatus.Open, CampaignPicPath = d.CampaignPicPath, PictureName = d.PictureName,
                CurrentLevel = best, CanRedeem = reward != null && !c.Redeemed.Contains(u.Code), IsProductRedeem = reward?.IsProduct,
                RedeemProductName = product?.ProductName, RedeemAmount = reward?.Amount, RedeemRank = reward?.Ordinal, RedeemProductUnit = product?.UnitName,
                PrizeList = d.PrizeList.Select(p =>
                {
                    var winner = Ended(c) && p.Ordinal <= ranking.Count ? S.Users.First(x => x.Code == ranking[p.Ordinal - 1].UserCode) : null;
                    return new PrizeData
                    {
                        PrizeId = p.PrizeId, Amount = p.Amount, IsProduct = p.IsProduct, Ordinal = p.Ordinal, ProductId = p.ProductId,
                        ProductName = p.ProductName, ProductData = p.ProductData,
                        WinnerBECode = winner?.Code, WinnerBEName = winner?.Profile.PlayerName, WinnerName = winner?.Profile.PlayerName,
                    };
                }).ToList(),
            };
        }

        /// <summary>Open campaigns, or (isPlayed) the ended campaigns the player took part in.</summary>
        public List<CampaignData> GetAllCurrentCampaign(bool isPlayed) => Do(u => S.Campaigns
            .Where(c => isPlayed
                ? Ended(c) && S.Plays.Any(p => p.CampaignId == c.Data.CampaignId && p.UserCode == u.Code)
                : !Ended(c) && DateTimeOffset.Now >= c.Data.StartTime)
            .Select(c => ToData(c, u)).ToList());

        public CampaignData Get(Guid id) => Do(u => ToData(Find(id), u));

        public void RedeemReward(Guid campaignId, Guid ouId) => Do(u =>
        {
            S.CheckOu(ouId);
            var campaign = Find(campaignId);
            if (!Ended(campaign))
                throw State.Invalid("The campaign has not ended yet.");
            var reward = Reward(campaign, u) ?? throw State.Invalid("Your rank has no reward in this campaign.");
            if (!campaign.Redeemed.Add(u.Code))
                throw State.Invalid("The reward is already redeemed.");
            if (reward.IsProduct)
                S.AddCartLine(S.Cart(u), S.Product(reward.ProductId.Value), reward.Amount ?? 1, 0, "Reward");
            else
                S.AddCoins(u, reward.Amount ?? 0, TransactionType.Prize, TransactionSearchType.Reward, "Reward: " + campaign.Data.CampaignName, campaignId);
        });

        public bool CheckCanEditCampaign() => throw new NotSupportedException();
        public int Count(CampaignCriteria searchCriteria) => throw new NotSupportedException();
        public List<CampaignSearchOnlyData> Find(CampaignCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) => throw new NotSupportedException();
        public string GetConfigCampaignImagePath() => throw new NotSupportedException();
        public string GetConfigCampaignImageURL() => throw new NotSupportedException();
        public void Remove(Guid id) => throw new NotSupportedException();
        public Guid Save(CampaignData data) => throw new NotSupportedException();
    }

    public class PlayStatisticsService : Service, IPlayStatisticsService
    {
        public PlayStatisticsService(State state) : base(state) { }

        IEnumerable<Play> Finished => S.Plays.Where(p => p.Status != PlayStatus.InProgress).OrderByDescending(p => p.End);

        PlayStatistics ToStatistics(Play p) => new PlayStatistics
        {
            UserName = S.PlayerName(p.UserCode), InitialBet = p.Bet, IsWin = p.Status == PlayStatus.Win, Prize = p.Prize,
            Level = p.Cleared, Difficulty = p.Difficulty, EndTime = p.End,
        };

        /// <summary>The newest finished free games after lastQuery, with the totals of all of them.</summary>
        public TotalPlayStatistics GetPreviousPlayStatisticsRecords(DateTimeOffset? lastQuery, int records) => Do(u =>
        {
            var free = Finished.Where(p => p.CampaignId == null).ToList();
            var list = free.Where(p => lastQuery == null || p.End > lastQuery).Take(records).ToList();
            return new TotalPlayStatistics
            {
                TotalPlay = free.Count, TotalPrize = free.Sum(p => p.Prize), PlayStatisticsList = list.Select(ToStatistics).ToList(),
                LastQuery = list.Count > 0 ? list[0].End : lastQuery,
            };
        });

        public List<PlayStatistics> GetUserPlayStatistics(SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => State.Page(Finished.Where(p => p.UserCode == u.Code), pagingCriteria).Select(ToStatistics).ToList());

        public int CountUserStatistics() => Do(u => Finished.Count(p => p.UserCode == u.Code));

        /// <summary>Games that cleared all 5 stages.</summary>
        public List<PlayStatistics> GetJackpotStatistics() => Do(u => Finished.Where(p => p.Cleared == 5).Take(50).Select(ToStatistics).ToList());

        public List<CampaignWinnerStatisticsData> GetCampaignWinnerStatistics() => Do(u => S.Campaigns
            .Where(c => DateTimeOffset.Now >= c.Data.EndTime)
            .OrderByDescending(c => c.Data.EndTime)
            .SelectMany(c => S.Ranking(c.Data.CampaignId).Take(c.Data.PrizeList.Count).Select((p, i) =>
            {
                var prize = c.Data.PrizeList.FirstOrDefault(x => x.Ordinal == i + 1);
                return new CampaignWinnerStatisticsData
                {
                    CampaignId = c.Data.CampaignId, CampaignName = c.Data.CampaignName, CampaignPic = c.Data.CampaignPicPath,
                    WinnerName = S.PlayerName(p.UserCode), WinnerTime = p.End, WinnerLevel = p.Cleared, Difficulty = p.Difficulty,
                    IsProduct = prize?.IsProduct ?? false, ProductName = prize?.ProductName, PrizeAmount = prize?.Amount,
                };
            })).ToList());

        /// <summary>A campaign's plays and prizes, and its ranking so far (top 10).</summary>
        public TotalCampaignStatistics GetAllCampaignStatistics(Guid campaignId) => Do(u =>
        {
            var plays = S.Plays.Where(p => p.CampaignId == campaignId).ToList();
            return new TotalCampaignStatistics
            {
                TotalPlay = plays.Count, TotalPrize = plays.Where(p => p.Status == PlayStatus.Win).Sum(p => p.Prize),
                CampaignStatisticsList = S.Ranking(campaignId).Take(10).Select((p, i) => new CampaignStatisticsData
                {
                    Rank = i + 1, Name = S.PlayerName(p.UserCode), Level = p.Cleared, Difficulty = p.Difficulty, DateTime = p.End,
                    IsUser = p.UserCode == u.Code, PlayId = p.Id,
                }).ToList(),
            };
        });

        public List<ScTransactionData> GetGameHistory(TransactionSearchType searctType, DateTimeOffset? date, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria) =>
            Do(u => S.TransactionPage(u, t => t.Kind == searctType, date, pagingCriteria));

        public TotalPlayStatistics GetPreviousPlayStatistics(DateTimeOffset? lastQuery) => throw new NotSupportedException();
    }
}
