/*
 * A Xamarin.Forms page that listens to events from its GamePlayViewModel, resets the plant images
 * when a game starts or the bet changes, and locks the bet and play controls while the bet entry
 * is being edited. Handlers are attached in OnBindingContextChanged and OnAppearing and detached
 * in OnDisappearing. The view model's timer follows the same lifecycle: OnDisappearing stops it
 * and OnAppearing restarts it. The view model owns the game state. The page reads IsNotNormal and
 * the CanBet/CannotBet flags, and writes InputBet, IsInputting and IsEnabledButton.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorroTo.Lf.SmartClient.ViewModels;
using NorroTo.Core.SmartClient.Xf;
using NorroTo.Core.SmartClient.Xf.Libs;
using NorroTo.Core.SmartClient;
using Xamarin.Forms.Xaml;

namespace NorroTo.Lf.SmartClient.Xf.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GamePlayPage : DefaultPage
	{
		public GamePlayPage()
		{
			InitializeComponent();

		}

		protected override void OnParentSet()
		{
			base.OnParentSet();
		}


		/// <summary>
		/// Each handler is removed before it is added again. So if the binding context is set to
		/// the same view model more than once, this method leaves only one subscription per
		/// handler. A null context, or one of another type, is ignored.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var vm = BindingContext as GamePlayViewModel;

			if (vm != null)
			{
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionOut -= Vm_TransitionOut;
				vm.CorrectChoose -= Vm_CorrectChoose;
				vm.IncorrectChoose -= Vm_IncorrectChoose;
				vm.TransitionLevelOut -= Vm_TransitionLevelOut;
				vm.TransitionLevelIn -= Vm_TransitionLevelIn;
				vm.StartGame -= Vm_StartGame;
				vm.EndGame -= Vm_EndGame;
				vm.BetChange -= Vm_BetChange;

				vm.TransitionIn += Vm_TransitionIn;
				vm.TransitionOut += Vm_TransitionOut;
				vm.CorrectChoose += Vm_CorrectChoose;
				vm.IncorrectChoose += Vm_IncorrectChoose;
				vm.TransitionLevelOut += Vm_TransitionLevelOut;
				vm.TransitionLevelIn += Vm_TransitionLevelIn;
				vm.StartGame += Vm_StartGame;
				vm.EndGame += Vm_EndGame;
				vm.BetChange += Vm_BetChange;
			}
		}

		private async Task Vm_TransitionOut(object sender, EventArgs e)
		{
		}

		private async Task Vm_TransitionIn(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// All nine handlers are detached and the timer is stopped before the base call. A context
		/// that is not a GamePlayViewModel skips this step.
		/// </summary>
		protected override void OnDisappearing()
		{
			var vm = BindingContext as GamePlayViewModel;

			if (vm != null)
			{
				vm.TransitionIn -= Vm_TransitionIn;
				vm.TransitionOut -= Vm_TransitionOut;
				vm.CorrectChoose -= Vm_CorrectChoose;
				vm.IncorrectChoose -= Vm_IncorrectChoose;
				vm.TransitionLevelOut -= Vm_TransitionLevelOut;
				vm.TransitionLevelIn -= Vm_TransitionLevelIn;
				vm.StartGame -= Vm_StartGame;
				vm.EndGame -= Vm_EndGame;
				vm.BetChange -= Vm_BetChange;

				vm.StopTimer();
			}

			base.OnDisappearing();
		}

		/// <summary>
		/// Attaches the same nine handlers that OnDisappearing detaches. It then restarts the timer
		/// and re-enables the view model's buttons.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			var vm = BindingContext as GamePlayViewModel;
			if (vm != null)
			{
				vm.TransitionIn += Vm_TransitionIn;
				vm.TransitionOut += Vm_TransitionOut;
				vm.CorrectChoose += Vm_CorrectChoose;
				vm.IncorrectChoose += Vm_IncorrectChoose;
				vm.TransitionLevelOut += Vm_TransitionLevelOut;
				vm.TransitionLevelIn += Vm_TransitionLevelIn;
				vm.StartGame += Vm_StartGame;
				vm.EndGame += Vm_EndGame;
				vm.BetChange += Vm_BetChange;

				vm.RestartTimer();
				vm.IsEnabledButton = true;
			}
		}

		private void Vm_EndGame(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Puts every plant image back to the picture for its own stage, so plant N at stage K
		/// shows treestageK.png. IsNotNormal picks the layout. When true, the three-plant set is
		/// reset: 3 plants × 5 stages = 15 images. When false, the two-plant set with the Normal
		/// suffix is reset: 2 × 5 = 10 images.
		/// </summary>
		private void Vm_StartGame(object sender, EventArgs e)
		{
			var vm = BindingContext as GamePlayViewModel;
			if (vm != null)
			{

				if (vm.IsNotNormal)
				{
					PlantChoice1.Source = "treestage1.png";
					PlantChoice2.Source = "treestage1.png";
					PlantChoice3.Source = "treestage1.png";
					Plant1Stage2.Source = "treestage2.png";
					Plant2Stage2.Source = "treestage2.png";
					Plant3Stage2.Source = "treestage2.png";
					Plant1Stage3.Source = "treestage3.png";
					Plant2Stage3.Source = "treestage3.png";
					Plant3Stage3.Source = "treestage3.png";
					Plant1Stage4.Source = "treestage4.png";
					Plant2Stage4.Source = "treestage4.png";
					Plant3Stage4.Source = "treestage4.png";
					Plant1Stage5.Source = "treestage5.png";
					Plant2Stage5.Source = "treestage5.png";
					Plant3Stage5.Source = "treestage5.png";
				}
				else
				{
					PlantChoice1Normal.Source = "treestage1.png";
					PlantChoice2Normal.Source = "treestage1.png";
					Plant1Stage2Normal.Source = "treestage2.png";
					Plant2Stage2Normal.Source = "treestage2.png";
					Plant1Stage3Normal.Source = "treestage3.png";
					Plant2Stage3Normal.Source = "treestage3.png";
					Plant1Stage4Normal.Source = "treestage4.png";
					Plant2Stage4Normal.Source = "treestage4.png";
					Plant1Stage5Normal.Source = "treestage5.png";
					Plant2Stage5Normal.Source = "treestage5.png";
				}
			}
		}

		/// <summary>
		/// Has the same body as Vm_StartGame, so a bet change also returns the images to their
		/// starting stages. If either method changes, the other must change with it to keep the
		/// reset the same.
		/// </summary>
		private void Vm_BetChange(object sender, EventArgs e)
		{
			var vm = BindingContext as GamePlayViewModel;
			if (vm != null)
			{
				if (vm.IsNotNormal)
				{
					PlantChoice1.Source = "treestage1.png";
					PlantChoice2.Source = "treestage1.png";
					PlantChoice3.Source = "treestage1.png";
					Plant1Stage2.Source = "treestage2.png";
					Plant2Stage2.Source = "treestage2.png";
					Plant3Stage2.Source = "treestage2.png";
					Plant1Stage3.Source = "treestage3.png";
					Plant2Stage3.Source = "treestage3.png";
					Plant3Stage3.Source = "treestage3.png";
					Plant1Stage4.Source = "treestage4.png";
					Plant2Stage4.Source = "treestage4.png";
					Plant3Stage4.Source = "treestage4.png";
					Plant1Stage5.Source = "treestage5.png";
					Plant2Stage5.Source = "treestage5.png";
					Plant3Stage5.Source = "treestage5.png";
				}
				else
				{
					PlantChoice1Normal.Source = "treestage1.png";
					PlantChoice2Normal.Source = "treestage1.png";
					Plant1Stage2Normal.Source = "treestage2.png";
					Plant2Stage2Normal.Source = "treestage2.png";
					Plant1Stage3Normal.Source = "treestage3.png";
					Plant2Stage3Normal.Source = "treestage3.png";
					Plant1Stage4Normal.Source = "treestage4.png";
					Plant2Stage4Normal.Source = "treestage4.png";
					Plant1Stage5Normal.Source = "treestage5.png";
					Plant2Stage5Normal.Source = "treestage5.png";
				}
			}
		}
		private async Task Vm_TransitionLevelIn(object arg1, EventArgs arg2)
		{
		}

		private async Task Vm_TransitionLevelOut(object arg1, EventArgs arg2)
		{
		}

		private async Task Vm_CorrectChoose(object sender, EventArgs e)
		{
		}

		private async Task Vm_IncorrectChoose(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// While the bet entry has focus, the play button is disabled and each bet button is
		/// swapped for its disabled twin. These control changes happen even if the binding context
		/// is not a GamePlayViewModel.
		/// </summary>
		void BetEntry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			PlayButton.IsEnabled = false;
			BetUpButton.IsVisible = false;
			BetUpDisableButton.IsVisible = true;
			BetDownButton.IsVisible = false;
			BetDownDisableButton.IsVisible = true;

			var vm = BindingContext as GamePlayViewModel;
			if (vm != null)
			{
				// Clears the pending input bet and marks the view model as inputting, so it knows
				// an edit is in progress.
				vm.InputBet = null;
				vm.IsInputting = true;
				vm.IsEnabledButton = false;
			}
		}

		/// <summary>
		/// Undoes the focus lockdown, but only when a GamePlayViewModel is bound. With no such
		/// context, the controls stay disabled.
		/// </summary>
		void BetEntry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			var vm = BindingContext as GamePlayViewModel;
			if (vm != null)
			{
				// Called before the Can/Cannot flags are read, so the bet buttons show the flags
				// as they stand after this call. Each pair uses complementary flags, so one
				// visible button is expected per direction.
				vm.ChangeInputInitialBet();
				vm.IsInputting = false;
				vm.IsEnabledButton = true;
				BetDownButton.IsVisible = vm.CanBetDown;
				BetDownDisableButton.IsVisible = vm.CannotBetDown;
				BetUpButton.IsVisible = vm.CanBetUp;
				BetUpDisableButton.IsVisible = vm.CannotBetUp;

				PlayButton.IsEnabled = true;
			}
		}
	}
}
