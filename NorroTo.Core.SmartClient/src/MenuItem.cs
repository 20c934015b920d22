using System;
using System.Linq;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.ViewModels;
using Prism.Commands;
using Prism.Mvvm;
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient
{
    /// <summary>
    /// An entry of the side menu: its title and the page it opens (CurrentPage, a navigation
    /// name), pushed from the page shown now.
    /// </summary>
    public class MenuItem : BindableBase
    {
        public event Func<object, EventArgs, Task> TransitionIn;
        public event Func<object, EventArgs, Task> TransitionOut;

        string title;
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged(nameof(Title)); }
        }
        public string CurrentPage { get; set; }
        public DelegateCommand NavigateCommand { get; }

        public MenuItem()
        {
            NavigateCommand = new DelegateCommand(Navigate);
        }

        void Navigate()
        {
            if (!(Application.Current?.MainPage is MasterDetailPage master))
                return;
            master.IsPresented = false;
            var page = (master.Detail as NavigationPage)?.CurrentPage;
            if (page?.BindingContext is ViewModelBase viewModel)
                viewModel.Navigate(CurrentPage);
        }
    }
}
