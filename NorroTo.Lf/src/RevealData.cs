/*
 * Holds two required choice flags and an optional third one.
 */
namespace NorroTo.Lf
{
    public class RevealData
    {
        public bool Choice1 { get; set; }
        public bool Choice2 { get; set; }
        public bool? Choice3 { get; set; }
    }
}
