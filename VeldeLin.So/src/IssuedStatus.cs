/*
 * Enumerates three picking states, numbered 0, 1 and 2 in declaration order. Each carries a
 * LanguageDisplay key equal to its default text.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum IssuedStatus
    {
        [LanguageDisplay(Key = "NOT_PICKING", Default = "NOT_PICKING")]
        NotPicking,
        [LanguageDisplay(Key = "PICKING", Default = "PICKING")]
        Picking,
        [LanguageDisplay(Key = "DONE_PICKING", Default = "DONE_PICKING")]
        DonePicking
    }
}
