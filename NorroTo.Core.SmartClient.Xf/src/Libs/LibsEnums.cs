/*
 * Option sets for popup size, marquee scroll direction and entry text alignment.
 */
namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public enum PopupSize
    {
        Large,
        Medium
    }

    public enum MarqueeDirection
    {
        RightToLeft,
        LeftToRight,
        UpToDown,
        DownToUp
    }

    public enum FsEntryTextAlignment
    {
    }
}
