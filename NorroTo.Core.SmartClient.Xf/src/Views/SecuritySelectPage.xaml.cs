/*
 * Shows a security setup screen whose body holds one of three content views at a time: a selection
 * view, a password view and an email view. All three are built once when the page is created, and
 * the selection view is shown first. When a SecuritySelectViewModel arrives as the binding
 * context, the page passes each child view its own view model and subscribes to view-model events.
 * Those events switch the body to the password or email view and update the header text.
 */
namespace NorroTo.Core.SmartClient.Xf.Views
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Libs;
    using ViewModels;
    using Contents;
    using System.Diagnostics;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySelectPage : DefaultPage
    {
        #region [-Private_Properties-]
        /// <summary>
        /// The three views persist for the page's lifetime, so switching views keeps each view's
        /// state and binding.
        /// </summary>
        SecurityPasswordContentView securityPasswordContentView;
        SecuritySelectContentView securitySelectContentView;
        SecurityEmailContent securityEmailContentView;
        SecuritySelectViewModel securitySelectViewModel;
        /// <summary>
        /// The view now placed in MainContent, tracked so the next switch can remove it.
        /// </summary>
        View childView;
        /// <summary>
        /// Becomes 1 once the selection view has been shown, and is never reset.
        /// OnBindingContextChanged uses it to decide whether to show the selection label in the
        /// header.
        /// </summary>
        private byte isPage { get; set; } = 0;
        /// <summary>
        /// Write-only: assigning a view type switches the body at once through ChangeChildContent.
        /// </summary>
        private SecurityContentViewTypes securityContentViewTypes
        {
            set
            {
                ChangeChildContent(value);
            }
        }
        #endregion

        #region [-Constructors-]
        public SecuritySelectPage()
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, because Initial ends by adding a view to
            // MainContent, which comes from the XAML.
            Initial();
        }
        #endregion       

        #region [-OnBindingContextChanged-]
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context is ignored, leaving the child views unbound and the events
            // unsubscribed.
            if (BindingContext != null && BindingContext is SecuritySelectViewModel)
            {
                securitySelectViewModel = BindingContext as SecuritySelectViewModel;
                // The selection view's submit button runs the view model's navigation command.
                securitySelectContentView.SubmitCommand = securitySelectViewModel.NavigateToSecurityCommand;
                securitySelectViewModel.ChangeToPasswordContent += ChangeToPasswordContent;
                securitySelectViewModel.SecurityPasswordVM.ChangeToEditEmailContent += ChangeToEditEmailContent;
                securityPasswordContentView.BindingContext = securitySelectViewModel.SecurityPasswordVM;
                securityEmailContentView.BindingContext = securitySelectViewModel.SecurityEmailViewModel;

                if (isPage == 1)
                    header.Text = securitySelectViewModel.SecuritySelectLabel;
            }
        }

        /// <summary>
        /// Raised by the view model, and wrapped in try/catch so a failed switch is written to
        /// debug output instead of reaching the event's caller.
        /// </summary>
        private async Task ChangeToPasswordContent(object sender, EventArgs e)
        {
            try
            {
                ChangeChildContent(SecurityContentViewTypes.SecurityPassword_1);
            }
            catch (Exception ex)
            {

                Debug.WriteLine(ex.Message);
            }
        }

        private async Task ChangeToEditEmailContent(object sender, EventArgs e)
        {
            try
            {
                ChangeChildContent(SecurityContentViewTypes.SecurityEmail);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
        private void Initial()
        {
            securityPasswordContentView = new SecurityPasswordContentView();
            securityPasswordContentView.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            securityPasswordContentView.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;

            securitySelectContentView = new SecuritySelectContentView();
            securitySelectContentView.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            securitySelectContentView.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;

            securityEmailContentView = new SecurityEmailContent();
            securityEmailContentView.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            securityEmailContentView.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;

            // Showing the selection view does not read securitySelectViewModel, so this works
            // before any binding context exists.
            securityContentViewTypes = SecurityContentViewTypes.SecuritySelect;
        }

        /// <summary>
        /// The password and email branches read labels from securitySelectViewModel, so they need a
        /// SecuritySelectViewModel binding context to be set first.
        /// </summary>
        private void ChangeChildContent(SecurityContentViewTypes securityContentViewTypes)
        {
            try
            {
                var childs = MainContent.Children;
                var index = childs.IndexOf(childView);
                if (childs != null && childs.IndexOf(childView) >= 0 && childView != null)
                    MainContent.Children.Remove(childView);

            }
            catch (Exception)
            {

            }

            // For a value not matched here, childView stays the view just removed, and that view
            // is added back.
            if (securityContentViewTypes == SecurityContentViewTypes.SecuritySelect)
            {
                isPage = 1;
                childView = securitySelectContentView;
            }

            else if (securityContentViewTypes == SecurityContentViewTypes.SecurityPassword_1)
            {
                this.header.Text = securitySelectViewModel.SetPersonalPasswordLabel;
                childView = securityPasswordContentView;
            }

            else if (securityContentViewTypes == SecurityContentViewTypes.SecurityEmail)
            {
                 this.header.Text = securitySelectViewModel.EnterEmailLabel;
                childView = securityEmailContentView;
            }
            childView.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            childView.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            // Places the view in row 0, column 0 of the MainContent grid.
            MainContent.Children.Add(childView, 0, 0);
            MainContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            MainContent.HorizontalOptions = LayoutOptions.FillAndExpand;
        }
        #endregion
    }
}
