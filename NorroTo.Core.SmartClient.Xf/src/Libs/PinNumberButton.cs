/*
 * A PIN pad key: a frame with no padding or shadow, whose content is one centred white label.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A key of the PIN pad: a frame that shows its Text.
    /// </summary>
    public class PinNumberButton : AdvancedFrame
    {
        /// <summary>
        /// The change callback copies each new value into the label, so setting Text directly or
        /// through a binding updates what shows. The default is null, so the label starts empty.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(PinNumberButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((PinNumberButton)bindable).label.Text = (string)newValue);

        readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public PinNumberButton()
        {
            Padding = 0;
            HasShadow = false;
            Content = label;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
