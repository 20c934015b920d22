/*
 * Button whose caption and enabled state are driven by four bindable inputs: the play caption, the
 * take caption, a game-not-playing flag and a can-take-prize flag. Changes to the take caption or
 * either flag call OnEnableButton, which recomputes Text and IsEnabled from the current values. A
 * change to the play caption alone stores the value but does not refresh Text until one of those
 * other properties changes.
 */
using Xamarin.Forms;
using NorroTo.Core.SmartClient.Xf.Libs;

namespace NorroTo.Lf.SmartClient.Xf.Libs
{
	public class GamePlayButton : DefaultButton
	{
		public GamePlayButton ()
		{
			InnerBackground = Color.FromHex ("#89A817");
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
		}

		public static readonly BindableProperty PlayButtonTextProperty =
			BindableProperty.Create (
				propertyName: "PlayButtonTextProperty",
				returnType: typeof(string),
				declaringType: typeof(GamePlayButton),
				defaultValue: default(string),
				propertyChanged: OnPlayButtonTextPropertyChanged);

		/// <summary>
		/// Null new values are ignored, so binding null leaves the previous caption in place.
		/// </summary>
		private static void OnPlayButtonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

			if(newValue != null)
			{
				(bindable as GamePlayButton).PlayButtonText = (string)newValue;
			}

		}

		public static readonly BindableProperty TakeButtonTextProperty =
			BindableProperty.Create (
				propertyName: "TakeButtonTextProperty",
				returnType: typeof(string),
				declaringType: typeof(GamePlayButton),
				defaultValue: default(string),
				propertyChanged: OnTakeButtonTextPropertyChanged);

		private static void OnTakeButtonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

			// Re-evaluating here lets a newly arrived take caption replace the displayed text
			// while a game is in progress.
			if(newValue != null)
			{
				(bindable as GamePlayButton).TakeButtonText = (string)newValue;
                (bindable as GamePlayButton).OnEnableButton();
            }

		}

        public string PlayButtonText
        {
            get { return (string)GetValue(PlayButtonTextProperty); }
            set { SetValue(PlayButtonTextProperty, value); }
        }

        public string TakeButtonText
        {
            get { return (string)GetValue(TakeButtonTextProperty); }
            set { SetValue(TakeButtonTextProperty, value); }
        }

        /// <summary>
        /// Declared as nullable bool with a null default, so until a value is bound OnEnableButton
        /// cannot be evaluated.
        /// </summary>
        public static readonly BindableProperty IsGameNotPlayingProperty =
			BindableProperty.Create (
				propertyName: "IsGameNotPlayingProperty",
				returnType: typeof(bool?),
				declaringType: typeof(GamePlayButton),
				defaultValue: default(string),
				propertyChanged: OnIsNotPlayingPropertyChanged);

		private static void OnIsNotPlayingPropertyChanged(BindableObject bindable, object oldValue, object newValue) {

			// OnEnableButton reads IsGameNotPlaying.Value and, when that is false,
			// IsCanTakePrize.Value, so both must already hold values for this call to succeed.
			if(newValue != null)
			{
				(bindable as GamePlayButton).IsGameNotPlaying = (bool)newValue;
				(bindable as GamePlayButton).OnEnableButton();
			}
		}
        public bool? IsGameNotPlaying
        {
            get { return (bool?)GetValue(IsGameNotPlayingProperty); }
            set { SetValue(IsGameNotPlayingProperty, value); }
        }

        public static readonly BindableProperty IsCanTakePrizeProperty =
			BindableProperty.Create (
				propertyName: "IsCanTakePrizeProperty",
				returnType: typeof(bool?),
				declaringType: typeof(GamePlayButton),
				defaultValue: default(string),
				propertyChanged: OnIsCanTakePrizePropertyChanged);

		private static void OnIsCanTakePrizePropertyChanged(BindableObject bindable, object oldValue, object newValue) {

			if(newValue != null)
			{
                (bindable as GamePlayButton).IsEnabled = (bool)newValue;
                (bindable as GamePlayButton).OnEnableButton();
			}
		}

        public bool? IsCanTakePrize
        {
            get { return (bool?)GetValue(IsCanTakePrizeProperty); }
            set { SetValue(IsCanTakePrizeProperty, value); }
        }

		/// <summary>
		/// Example: not playing true gives PlayButtonText and enabled; not playing false with
		/// can-take true gives TakeButtonText and enabled; both false gives TakeButtonText and
		/// disabled.
		/// </summary>
		private void OnEnableButton() {
            if (IsGameNotPlaying.Value) {
                Text = PlayButtonText;
                IsEnabled = true;
			}
            else
            {
                Text = TakeButtonText;
                if(IsCanTakePrize.Value)
                {
                    IsEnabled = true;    
                }
                else
                {
                    IsEnabled = false;
                }
            }
		}
    }
}
