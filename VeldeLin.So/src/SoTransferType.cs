/*
 * Transfer kinds In, Out and Out2, numbered 0 to 2, each with a display key equal to its default.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum SoTransferType
    {
        [LanguageDisplay(Key = "IN", Default = "IN")]
        In,
        [LanguageDisplay(Key = "OUT", Default = "OUT")]
        Out,
        [LanguageDisplay(Key = "OUT2", Default = "OUT2")]
        Out2
    }
}
