/*
 * Lists the background music tracks, numbered from 1, so the default value 0 matches no member.
 */
namespace NorroTo.Core.SmartClient.Libs
{
    public enum BackgroundMusicList
    {
        NorroToTheme = 1,
        FarmFamily
    }
}
