/*
 * Lists the sound effects, numbered from 1, so the default value 0 matches no member.
 */
namespace NorroTo.Core.SmartClient.Libs
{
    public enum SoundEffectList
    {
        Correct = 1,
        Incorrect
    }
}
