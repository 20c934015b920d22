using Acr.UserDialogs;

namespace NorroTo.Core.SmartClient.Xf.Popups
{
    /// <summary>
    /// Names the kinds of progress window a page's ProgressDialogService shows.
    /// </summary>
    public static class ProgressDialogVM
    {
        public const string ProgressWindowType = "Progress";
    }

    /// <summary>
    /// Shows and hides a page's progress window: the loading indicator.
    /// </summary>
    public class ProgressDialogService
    {
        public void Show(string windowType) => UserDialogs.Instance.ShowLoading();

        public void Dismiss(string windowType) => UserDialogs.Instance.HideLoading();
    }
}
