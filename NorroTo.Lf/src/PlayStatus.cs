/*
 * Lists play states; InProgress is 0, so a default value reads as InProgress.
 */
namespace NorroTo.Lf
{
    public enum PlayStatus
    {
        InProgress = 0,
        Win,
        Lose
    }
}
