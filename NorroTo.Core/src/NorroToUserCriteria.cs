/*
 * Holds text filters for looking up users by code, name or autocomplete input.
 */
namespace NorroTo.Core
{
    public class NorroToUserCriteria
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string AutoCompleteText { get; set; }
    }
}
