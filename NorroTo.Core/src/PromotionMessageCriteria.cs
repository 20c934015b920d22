/*
 * Holds optional filters on promotion messages: a date range and an active flag.
 */
using System;

namespace NorroTo.Core
{
    public class PromotionMessageCriteria
    {
        public DateTimeOffset? StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public bool? IsActive { get; set; }
    }
}
