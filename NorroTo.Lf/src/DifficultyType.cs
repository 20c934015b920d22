/*
 * Lists difficulty levels numbered from 1, so 0 matches no named member.
 */
namespace NorroTo.Lf
{
    public enum DifficultyType
    {
        Easy = 1,
        Normal,
        Hard
    }
}
