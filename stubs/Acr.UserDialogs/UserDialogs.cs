// Stand-in for Acr.UserDialogs: the loading indicator. It keeps the title of the indicator on
// screen in LoadingTitle (stand-in only), which the Android launcher prints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AndroidLauncher")]

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Clear, Gradient, None }

    public interface IProgressDialog : IDisposable { }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
    }

    public class UserDialogs : IUserDialogs
    {
        // Indicators on screen, the last on top.
        static readonly List<ProgressDialog> Shown = new List<ProgressDialog>();
        ProgressDialog _loading;

        public static IUserDialogs Instance { get; } = new UserDialogs();

        // The title of the indicator on top ("" for none), or null when no indicator shows.
        public static string LoadingTitle
        {
            get { lock (Shown) return Shown.LastOrDefault()?.Title; }
        }

        public static void Init(Android.App.Activity activity) { }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (Shown)
            {
                if (_loading != null) _loading.Title = title ?? "";
                else _loading = (ProgressDialog)Loading(title, null, null, true, maskType);
            }
        }

        public void HideLoading()
        {
            lock (Shown)
            {
                _loading?.Dispose();
                _loading = null;
            }
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog { Title = title ?? "" };
            if (show) lock (Shown) Shown.Add(dialog);
            return dialog;
        }

        // For a new start of the app.
        internal static void Reset()
        {
            lock (Shown) Shown.Clear();
            ((UserDialogs)Instance)._loading = null;
        }

        class ProgressDialog : IProgressDialog
        {
            public string Title;

            public void Dispose()
            {
                lock (Shown) Shown.Remove(this);
            }
        }
    }
}
