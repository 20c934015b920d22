/*
 * Works out bet sizes on a geometric ladder from minimumBet up to maximumBet, bounded by the
 * floored coin balance. GetCurrentBetStep maps a bet back to its step, which GetNextBetCoin and
 * GetPreviousBetCoin then move up or down from, while CanPlay and CanBetUp gate those moves.
 */
using System;

namespace NorroTo.Core.SmartClient.Libs
{
    /// <summary>
    /// Bets grow in steps: step n is floor(multiplier^n * minimumBet), capped by maximumBet and by
    /// the coins held.
    /// </summary>
    public class BetCalculator
    {
        double multiplier;
        long minimumBet;
        long maximumBet;
        public bool CanPlay(decimal totalCoins)
        {
            long creditMoney = (long)Math.Floor(totalCoins);
            // Coins are floored first, so 9.99 coins with a minimumBet of 10 cannot play.
            if (creditMoney <= 0 || creditMoney < minimumBet)
            {
                return false;
            }
            return true;
        }
        public bool CanBetUp(decimal totalCoins, decimal initialBet, bool isNotPlaying)
        {
            if (initialBet >= maximumBet)
            {
                return false;
            }
            return isNotPlaying && Math.Floor(totalCoins) > initialBet;
        }
        public BetCalculator(double multiplier, long minimumBet, long maximumBet)
        {
            this.multiplier = multiplier;
            this.minimumBet = minimumBet;
            this.maximumBet = maximumBet;
        }
        public long GetNextBetCoin(int currentStep, decimal totalCoins)
        {
            if (currentStep < 0)
            {
                currentStep = 0;
            }
            long creditMoney = (long)Math.Floor(totalCoins);
            // Worked example: multiplier 2, minimumBet 10, maximumBet 50 and step 2 give
            // floor(2^3*10)=80; with 100 coins that exceeds the maximum and 50 is returned, while
            // with 30 coins 30 is returned.
            long result = (long)Math.Floor(Math.Pow(this.multiplier, currentStep + 1) * this.minimumBet);
            if (result > this.maximumBet)
            {
                if (creditMoney >= this.maximumBet)
                {
                    return this.maximumBet;
                }
            }
            if (creditMoney < result)
            {
                return creditMoney;
            }
            return result;
        }
        public long GetPreviousBetCoin(int currentStep, decimal totalCoins)
        {
            if (currentStep <= 0)
            {
                return this.minimumBet;
            }
            long creditMoney = (long)Math.Floor(totalCoins);
            // If the coins cannot cover the step below, the bet drops straight to minimumBet
            // rather than to the balance.
            long result = (long)Math.Floor(Math.Pow(this.multiplier, currentStep - 1) * this.minimumBet);
            if (creditMoney < result)
            {
                return this.minimumBet;
            }
            return result;
        }
        public int GetCurrentBetStep(decimal iCurrentBet)
        {
            long currentBet = (long)Math.Floor(iCurrentBet);
            int i = 0;
            long r = minimumBet;
            if (r >= currentBet)
            {
                return i;
            }
            // Counts steps until the ladder reaches the bet, so a bet between steps rounds up:
            // with multiplier 2 and minimumBet 10, a bet of 25 gives step 2, whose value is 40.
            while (r < currentBet)
            {
                i++;
                r = (long)Math.Floor(Math.Pow(this.multiplier, i) * this.minimumBet);
            }
            if (i > 0)
            {
                return i;
            }
            return 0;
        }
    }
}
