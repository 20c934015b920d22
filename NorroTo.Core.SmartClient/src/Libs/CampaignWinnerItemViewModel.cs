/*
 * Bindable row for one campaign winner: the campaign's picture, name and id, the winner's name,
 * time and level, a difficulty, and either a product or a prize amount. Several setters also raise
 * change events for properties computed from them. This keeps DisplayWinnerTime, the three
 * difficulty flags and IsNotProduct in step with their sources.
 */
using Prism.Mvvm;
using System;

namespace NorroTo.Core.SmartClient.Libs
{
    public class CampaignWinnerItemViewModel : BindableBase
    {

        private string campaignPic;
        public string CampaignPic
        {
            get { return campaignPic; }
            set { campaignPic = value; RaisePropertyChanged(nameof(CampaignPic)); }
        }
        private string campaignName;

        public string CampaignName
        {
            get { return campaignName; }
            set { campaignName = value; RaisePropertyChanged(nameof(CampaignName)); }
        }
        private Guid campaignId;

        public Guid CampaignId
        {
            get { return campaignId; }
            set { campaignId = value; RaisePropertyChanged(nameof(CampaignId)); }
        }

        private string winnerName;

        public string WinnerName
        {
            get { return winnerName; }
            set { winnerName = value; RaisePropertyChanged(nameof(WinnerName)); }
        }

        private DateTimeOffset? winnerTime;

        public DateTimeOffset? WinnerTime
        {
            get { return winnerTime; }
            // DisplayWinnerTime has no setter of its own, so this is the only point that tells
            // bindings to re-read it.
            set { winnerTime = value; RaisePropertyChanged(nameof(WinnerTime)); RaisePropertyChanged(nameof(DisplayWinnerTime)); }
        }
        public string DisplayWinnerTime
        {
            get
            {
                if (!WinnerTime.HasValue)
                {
                    return "";
                }
                // Formats in the offset the value already carries, without converting to local
                // time, as zero-padded day/month/year and 24-hour time; a null time gives an empty
                // string, not null.
                return WinnerTime.Value.ToString("dd/MM/yyyy HH:mm");
            }
        }
        private int winnerLevel;

        public int WinnerLevel
        {
            get { return winnerLevel; }
            set { winnerLevel = value; RaisePropertyChanged(nameof(WinnerLevel)); }
        }

        private Lf.DifficultyType difficulty;

        public Lf.DifficultyType Difficulty
        {
            get { return difficulty; }
            // All three flags are raised along with Difficulty because each is read only from it.
            set { difficulty = value; RaisePropertyChanged(nameof(Difficulty)); RaisePropertyChanged(nameof(IsEasy)); RaisePropertyChanged(nameof(IsNormal)); RaisePropertyChanged(nameof(IsHard)); }
        }
        public bool IsEasy
        {
            get
            {
                // Each flag compares against a single member, so at most one is true, and a value
                // that is none of the three leaves all of them false.
                return this.Difficulty == Lf.DifficultyType.Easy;
            }
        }
        public bool IsNormal
        {
            get
            {
                return this.Difficulty == Lf.DifficultyType.Normal;
            }
        }
        public bool IsHard
        {
            get
            {
                return this.Difficulty == Lf.DifficultyType.Hard;
            }
        }

        private string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; RaisePropertyChanged(nameof(ProductName)); }
        }

        private bool isProduct;

        public bool IsProduct
        {
            get { return isProduct; }
            // IsNotProduct is raised here too, so the two bound values stay opposite.
            set { isProduct = value; RaisePropertyChanged(nameof(IsProduct)); RaisePropertyChanged(nameof(IsNotProduct)); }
        }
        public bool IsNotProduct
        {
            get { return !IsProduct; }
        }

        private decimal? prizeAmount;

        public decimal? PrizeAmount
        {
            get { return prizeAmount; }
            set { prizeAmount = value; RaisePropertyChanged(nameof(PrizeAmount)); }
        }


    }
}
