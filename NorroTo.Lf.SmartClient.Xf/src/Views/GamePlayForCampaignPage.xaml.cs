/*
 * Drives a campaign game screen and builds its ranking rows in code. The page ties its handlers to
 * the view model's events whenever the binding context changes or the page appears, and it unties
 * them when the page disappears. Pick events swap one of two plant images for a result image.
 * Start and transition events put both plants back to the starting image. Ranking cells come from
 * LoadDataTemplate, and prize cells come from PrizeRowTemplate.
 */
using System;
using System.Threading.Tasks;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Lf.SmartClient.ViewModels;
using Xamarin.CustomControls;
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Xf;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GamePlayForCampaignPage : DefaultPage
    {
        public GamePlayForCampaignPage()
        {
            InitializeComponent();
            // DataTemplate calls the loader once for each cell it creates, so every ranking row
            // gets its own fresh ViewCell and controls.
            Ranking.ItemTemplate = new DataTemplate(LoadDataTemplate);
            // A new PrizeRowTemplate is made here and only its loader method is kept for the prize
            // list's cells.
            Prizes.ItemTemplate = new DataTemplate(new PrizeRowTemplate().LoadDataTemplate);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Removing before adding means a repeated call does not stack a second copy of each
            // handler on the same view model, since this also runs from OnAppearing.
            Subscribe(false);
            Subscribe(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Appearing again after OnDisappearing re-attaches the handlers, and the removal first
            // keeps the count at one if the binding-context path already added them.
            Subscribe(false);
            Subscribe(true);
        }

        protected override void OnDisappearing()
        {
            // Handlers are removed before the base call, so view model events raised after the
            // page leaves no longer change its images.
            Subscribe(false);
            base.OnDisappearing();
        }

        // The view model's events, as GamePlayPage takes them: a pick shows its plant, a new round
        // or level shows fresh plants.
        void Subscribe(bool add)
        {
            // With no GamePlayForCampaignViewModel bound, such as before the context is set, there
            // is nothing to attach to and nothing happens.
            if (!(BindingContext is GamePlayForCampaignViewModel vm))
                return;
            if (add)
            {
                vm.CorrectChoose += Vm_CorrectChoose;
                vm.IncorrectChoose += Vm_IncorrectChoose;
                vm.TransitionLevelIn += Vm_TransitionIn;
                vm.TransitionBoardIn += Vm_TransitionIn;
                vm.StartGame += Vm_StartGame;
            }
            else
            {
                vm.CorrectChoose -= Vm_CorrectChoose;
                vm.IncorrectChoose -= Vm_IncorrectChoose;
                vm.TransitionLevelIn -= Vm_TransitionIn;
                vm.TransitionBoardIn -= Vm_TransitionIn;
                vm.StartGame -= Vm_StartGame;
            }
        }

        /// <summary>
        /// The sender carries the picked slot as a boxed int, and the cast throws if it carries
        /// anything else.
        /// </summary>
        async Task Vm_CorrectChoose(object sender, EventArgs e) => Reveal((int)sender, "mediumcorrectstage1.png");

        async Task Vm_IncorrectChoose(object sender, EventArgs e) => Reveal((int)sender, "mediumincorrectstage1.png");

        /// <summary>
        /// Slot 1 selects PlantChoice1, and every other value, 2 or otherwise, selects
        /// PlantChoice2.
        /// </summary>
        void Reveal(int choice, string image) => (choice == 1 ? PlantChoice1 : PlantChoice2).Source = image;

        /// <summary>
        /// Level and board transitions reuse the start handling, so each new round shows both
        /// plants at the starting image again.
        /// </summary>
        async Task Vm_TransitionIn(object sender, EventArgs e) => Vm_StartGame(sender, e);

        void Vm_StartGame(object sender, EventArgs e)
        {
            PlantChoice1.Source = "treestage1.png";
            PlantChoice2.Source = "treestage1.png";
        }

		object LoadDataTemplate()
		{
			// Each row is a StackLayout holding a content grid above a thin separator grid.
			var root = new ViewCell();
			var myLay1 = new StackLayout()
			{ Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
			// The eleven star widths add up to 5.6, so the name column, at 1 star, gets about
			// 1/5.6 ≈ 18% of the row. Columns 0, 2, 5, 7 and 10 hold no child and act as gaps. The
			// rows are sized 7:24:7 out of 38, so with a height of 21 the middle row gets about
			// 13.3.
			var grdMiddle = new Grid()
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				BackgroundColor = Color.Transparent,
				HeightRequest = 21,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				ColumnDefinitions = {
						new ColumnDefinition {Width = new GridLength(0.05, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(.5, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(1,GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.6, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.1, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.8, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength (0.05, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.65, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(0.25, GridUnitType.Star) },
					},
				RowDefinitions = {
						new RowDefinition { Height = new GridLength(7, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength (24,GridUnitType.Star) },
						new RowDefinition { Height = new GridLength(7, GridUnitType.Star) },
					},

			};
			Grid.SetRow(grdMiddle, 0);
			// When the item's IsUser matches "True", the row gets a translucent background, and
			// the labels below swap white text for the highlight color, so the player's own entry
			// stands out.
			grdMiddle.Triggers.Add(new DataTrigger(typeof(Grid)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#80001B25") } } });
			var lblRank = new FsLabel()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FsFontSize = 0.6,
				TextColor = Color.White
			};
			Grid.SetColumn(lblRank, 1);
			Grid.SetRow(lblRank, 0);
			// Spanning all three rows centers the text over the full row height, unlike the
			// difficulty icons, which sit only in the middle row.
			Grid.SetRowSpan(lblRank, 3);
			lblRank.SetBinding(Label.TextProperty, "Rank");
			lblRank.Triggers.Add(new DataTrigger(typeof(FsLabel)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#F7BD2A") } } });
			grdMiddle.Children.Add(lblRank);

			var lblName = new FsLabel()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				FsFontSize = 0.6,
				TextColor = Color.White
			};
			Grid.SetColumn(lblName, 3);
			Grid.SetRow(lblName, 0);
			Grid.SetRowSpan(lblName, 3);
			lblName.SetBinding(Label.TextProperty, "Name");
			lblName.Triggers.Add(new DataTrigger(typeof(FsLabel)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#F7BD2A") } } });
			grdMiddle.Children.Add(lblName);

			var lblLevel = new FsLabel()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FsFontSize = 0.6,
				TextColor = Color.White
			};
			Grid.SetColumn(lblLevel, 4);
			Grid.SetRow(lblLevel, 0);
			Grid.SetRowSpan(lblLevel, 3);
			lblLevel.SetBinding(Label.TextProperty, "Level");
			lblLevel.Triggers.Add(new DataTrigger(typeof(FsLabel)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#F7BD2A") } } });
			grdMiddle.Children.Add(lblLevel);

			// The three difficulty icons share column 6, row 1. Which one shows depends on IsEasy,
			// IsNormal and IsHard, and if more than one flag is true the icons overlap.
			var imgEasy = new UnshrinkCachedImage
			{
				Source = "easy.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			Grid.SetColumn(imgEasy, 6);
			Grid.SetRow(imgEasy, 1);
			imgEasy.SetBinding(IsVisibleProperty, "IsEasy");
			grdMiddle.Children.Add(imgEasy);

			var imgMedium = new UnshrinkCachedImage
			{
				Source = "medium.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			Grid.SetColumn(imgMedium, 6);
			Grid.SetRow(imgMedium, 1);
			imgMedium.SetBinding(IsVisibleProperty, "IsNormal");
			grdMiddle.Children.Add(imgMedium);

			var imgHard = new UnshrinkCachedImage
			{
				Source = "hard.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			Grid.SetColumn(imgHard, 6);
			Grid.SetRow(imgHard, 1);
			imgHard.SetBinding(IsVisibleProperty, "IsHard");
			grdMiddle.Children.Add(imgHard);

			// The date and time labels use a slightly larger font scale, 0.65, than the rank, name
			// and level labels, which use 0.6.
			var lblDate = new FsLabel()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FsFontSize = 0.65,
				TextColor = Color.White
			};
			Grid.SetColumn(lblDate, 8);
			Grid.SetRow(lblDate, 0);
			Grid.SetRowSpan(lblDate, 3);
			lblDate.SetBinding(Label.TextProperty, "DisplayDate");
			lblDate.Triggers.Add(new DataTrigger(typeof(FsLabel)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#F7BD2A") } } });
			grdMiddle.Children.Add(lblDate);

			var lblTime = new FsLabel()
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FsFontSize = 0.65,
				TextColor = Color.White
			};
			Grid.SetColumn(lblTime, 9);
			Grid.SetRow(lblTime, 0);
			Grid.SetRowSpan(lblTime, 3);
			lblTime.SetBinding(Label.TextProperty, "DisplayTime");
			lblTime.Triggers.Add(new DataTrigger(typeof(FsLabel)) { Binding = new Binding("IsUser"), Value = "True", Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#F7BD2A") } } });
			grdMiddle.Children.Add(lblTime);

			myLay1.Children.Add(grdMiddle);

			// The separator grid is 0.7 high, and its line fills only the middle 87 of 97 stars,
			// leaving about 5% uncovered on each side.
			var grdHeader = new Grid()
			{
				ColumnSpacing = 0,
				HeightRequest = 0.7,
				ColumnDefinitions = {
						new ColumnDefinition {Width = new GridLength(5, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(87, GridUnitType.Star) },
						new ColumnDefinition {Width = new GridLength(5, GridUnitType.Star) },
					}
			};
			var boxView = new BoxView { BackgroundColor = Color.FromHex("#1A1A1A") };
			Grid.SetColumn(boxView, 1);
			grdHeader.Children.Add(boxView);
			myLay1.Children.Add(grdHeader);

			root.View = myLay1;
			return root;
		}
    }
}
