/*
 * Lists campaign states; Open is 0, so a default value reads as Open.
 */
namespace NorroTo.Lf
{
    public enum CampaignStatus
    {
        Open = 0,
        Closed,
        Cancel
    }
}
