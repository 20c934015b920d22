using System;

namespace NorroTo.Core.SmartClient.Libs
{
    /// <summary>
    /// Bets grow in steps: step n is floor(Mutiplier^n * MinimumnBet), capped by MaximumnBet and by
    /// the coins held.
    /// </summary>
    public class BetCalulator
    {
        double Mutiplier;
        long MinimumnBet;
        long MaximumnBet;
        /// <summary>
        /// Fractional coins are dropped; with a minimum of 10, 9.99 coins cannot play.
        /// </summary>
        public bool CanPlay(decimal totalCoins)
        {
            long creditMoney = (long)Math.Floor(totalCoins);
            if (creditMoney <= 0 || creditMoney < MinimumnBet)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// False once the bet reaches the maximum, or while a round is being played.
        /// </summary>
        public bool CanBetUp(decimal totalCoins, decimal initialBet, bool isNotPlaying)
        {
            if (initialBet >= MaximumnBet)
            {
                return false;
            }
            return isNotPlaying && Math.Floor(totalCoins) > initialBet;
        }
        public BetCalulator(double mutiplier, long minimumnBet, long maximumnBet)
        {
            this.Mutiplier = mutiplier;
            this.MinimumnBet = minimumnBet;
            this.MaximumnBet = maximumnBet;
        }
        /// <summary>
        /// A negative step counts as step 0. With multiplier 2 and minimum 10, step 2 gives 10*2^3
        /// = 80.
        /// </summary>
        public long GetNextBetCoin(int currentStep, decimal totalCoins)
        {
            if (currentStep < 0)
            {
                currentStep = 0;
            }
            long creditMoney = (long)Math.Floor(totalCoins);
            long result = (long)Math.Floor(Math.Pow(this.Mutiplier, currentStep + 1) * this.MinimumnBet);
            // Over the maximum, the maximum is returned only when the coins cover it; otherwise
            // the coin check below applies.
            if (result > this.MaximumnBet)
            {
                if (creditMoney >= this.MaximumnBet)
                {
                    return this.MaximumnBet;
                }
            }
            // Too few coins for the step gives every whole coin held.
            if (creditMoney < result)
            {
                return creditMoney;
            }
            return result;
        }
        public long GetPreviousBetCoin(int currentStep, decimal totalCoins)
        {
            // At step 0 or below there is nothing lower than the minimum.
            if (currentStep <= 0)
            {
                return this.MinimumnBet;
            }
            long creditMoney = (long)Math.Floor(totalCoins);
            long result = (long)Math.Floor(Math.Pow(this.Mutiplier, currentStep - 1) * this.MinimumnBet);
            // Falls back to the minimum, not to the coins, when the lower step cannot be paid.
            if (creditMoney < result)
            {
                return this.MinimumnBet;
            }
            return result;
        }
        /// <summary>
        /// Reverses the step formula: the first step whose value reaches the bet. With multiplier 2
        /// and minimum 10, a bet of 25 gives step 2 (value 40).
        /// </summary>
        public int GetCurrentBetStep(decimal iCurrentBet)
        {
            long currentBet = (long)Math.Floor(iCurrentBet);
            int i = 0;
            long r = MinimumnBet;
            if (r >= currentBet)
            {
                return i;
            }
            // With a multiplier of 1 or less, r stops growing and a bet above the minimum never
            // ends this loop.
            while (r < currentBet)
            {
                i++;
                r = (long)Math.Floor(Math.Pow(this.Mutiplier, i) * this.MinimumnBet);
            }
            if (i > 0)
            {
                return i;
            }
            return 0;
        }
    }
}
