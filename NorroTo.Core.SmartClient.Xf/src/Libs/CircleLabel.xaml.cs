/*
 * ContentView pairing an image with a text label, with the image file, text color and font size
 * chosen at construction. These values are kept in fields and applied to the image and label
 * elements whenever the parent is set, while Text is forwarded to the label as it changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleLabel : ContentView
    {
        ImageSource iImage;
        Color iTextColor;
        double iFontSize;
        public CircleLabel(string _image, Color textColor, double fontSize)
        {
            Initial(_image, textColor, fontSize);
        }

        public CircleLabel()
        {
            Initial("levelmark.png", Color.FromHex("#FFCC00"), 0.3);
        }

        /// <summary>
        /// Fields are stored before InitializeComponent; if loading the image source throws, the
        /// fields keep their defaults (null image, zero size) and OnParentSet skips them.
        /// </summary>
        void Initial(string _image, Color textColor, double fontSize)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            try
            {
                iImage = (ImageSource)ImageSource.FromFile(_image);
                iTextColor = textColor;
                iFontSize = fontSize;
            }
            catch (Exception)
            {
            }
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (image != null && iImage != null)
                image.Source = iImage;

            // Color and size are applied together and only for a positive size, so zero or less
            // keeps the label's current color and size.
            if (label != null && iFontSize > 0)
            {
                label.TextColor = iTextColor;
                label.FsFontSize = iFontSize;
            }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(TextProperty),
                typeof(string),
                typeof(CircleLabel),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnTextPropertyChanged);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var label = bindable as CircleLabel;
            // A non-string value reaches the label as null text.
            var strValue = newValue as string;
            if (label != null)
                label.SetText(strValue);
        }

        void SetText(string text)
        {
            if (label != null)
                label.Text = text;
        }
    }
}
