/*
 * Describes one user with a coin balance and a PIN flag.
 */
using Alrato.Core;

namespace NorroTo.Core
{
    public class NorroToUserData
    {
        public string Code { get; set; }

        public string BECode { get; set; }

        public string PlayerName { get; set; }

        public decimal CurrentCoins { get; set; }

        /// <summary>
        /// Built on each read, e.g. PlayerName "Ann" and Code "A7" give "Ann [A7]".
        /// </summary>
        public string AutoCompleteDisplay { get { return string.Format("{0} [{1}]", PlayerName, Code); } }

        public bool IsEnablePin { get; set; }
    }
}
