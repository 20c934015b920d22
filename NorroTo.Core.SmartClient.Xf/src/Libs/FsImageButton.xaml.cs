/*
 * Wraps an image, a label and a frame, all built by InitializeComponent, into one tappable-looking
 * control whose look is driven by bindable properties. Each property's static change callback
 * casts the new value and forwards it through a small Set method to the matching child. The view
 * keeps the last InnerBackground and InnerOutlineColor values in private fields. OnPropertyChanged
 * uses the background copy to swap the frame to gray while disabled and back once enabled.
 * ShowEffect uses the outline copy to flash the frame's outline white for 150 ms and then put it
 * back.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FsImageButton : ContentView
    {
        /// <summary>
        /// Registered one-way with a null default. Like every callback here, it runs only when the
        /// stored value actually changes, so assigning the same text twice does not touch the label
        /// again.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(TextProperty),
            typeof(string),
            typeof(FsImageButton),
            default(string),
            BindingMode.OneWay,
            propertyChanged: OnTextPropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Unlike most callbacks in this class, a null value is passed through rather than ignored,
        /// so clearing Text also clears the label's text.
        /// </summary>
        static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var text = newValue as string;
            button?.SetText(text);
        }

        /// <summary>
        /// Nullable so that "not set" can be told apart from a size. The constructor assigns 1, so
        /// a fresh button starts with a label font size of 1 unless a binding or XAML value
        /// replaces it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            nameof(FontSizeProperty),
            typeof(double?),
            typeof(FsImageButton),
            default(double?),
            BindingMode.OneWay,
            propertyChanged: OnFontSizePropertyChanged);

        public double? FontSize
        {
            get { return (double?)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// When FontSize is set back to null the callback returns without calling SetFontSize, so
        /// the label keeps the last size it was given.
        /// </summary>
        static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var fontSize = newValue as double?;
            if (button != null && fontSize != null)
                button.SetFontSize(fontSize.Value);
        }


        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColorProperty),
            typeof(Color),
            typeof(FsImageButton),
            default(Color),
            BindingMode.OneWay,
            propertyChanged: OnTextColorPropertyChanged);

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Color is a struct, so the cast to Color? yields a value whenever newValue holds a Color.
        /// The null check only guards against a foreign object or a missing bindable.
        /// </summary>
        static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var textColor = newValue as Color?;
            if (button != null && textColor != null)
                button.SetTextColor(textColor.Value);
        }

        /// <summary>
        /// The default is RoundedCorners.blank. Because the callback fires only on a change, that
        /// default is never pushed to the frame; the frame keeps its own setting until another
        /// value is assigned.
        /// </summary>
        public static readonly BindableProperty RoundCornerTypeProperty = BindableProperty.Create(
            nameof(RoundCornerTypeProperty),
            typeof(RoundedCorners),
            typeof(FsImageButton),
            RoundedCorners.blank,
            BindingMode.OneWay,
            propertyChanged: OnRoundCornerTypePropertyChanged);

        public RoundedCorners RoundCornerType
        {
            get { return (RoundedCorners)GetValue(RoundCornerTypeProperty); }
            set { SetValue(RoundCornerTypeProperty, value); }
        }

        static void OnRoundCornerTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var roundedCorner = newValue as RoundedCorners?;
            if (button != null && roundedCorner != null)
                button.SetRoundCornerType(roundedCorner.Value);
        }


        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(
            nameof(VerticalTextAlignmentProperty),
            typeof(TextAlignment?),
            typeof(FsImageButton),
            default(TextAlignment?),
            BindingMode.OneWay,
            propertyChanged: OnVerticalTextAlignmentPropertyChanged);

        public TextAlignment? VerticalTextAlignment
        {
            get { return (TextAlignment?)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// Null is ignored, so resetting VerticalTextAlignment to null leaves the label on its last
        /// alignment rather than restoring a default.
        /// </summary>
        static void OnVerticalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var textAlignment= newValue as TextAlignment?;
            if (button != null && textAlignment != null)
                button.SetVerticalTextAlignment(textAlignment.Value);
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(
            nameof(HorizontalTextAlignmentProperty),
            typeof(TextAlignment?),
            typeof(FsImageButton),
            default(TextAlignment?),
            BindingMode.OneWay,
            propertyChanged: OnHorizontalTextAlignmentPropertyChanged);

        public TextAlignment? HorizontalTextAlignment
        {
            get { return (TextAlignment?)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// Same pattern as the vertical case: a null value leaves the label's current horizontal
        /// alignment in place.
        /// </summary>
        static void OnHorizontalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var textAlignment = newValue as TextAlignment?;
            if (button != null && textAlignment != null)
                button.SetHorizontalTextAlignment(textAlignment.Value);
        }


        /// <summary>
        /// The colour is applied to the frame's inner background, not to this view's own
        /// BackgroundColor.
        /// </summary>
        public static readonly BindableProperty InnerBackgroundProperty = BindableProperty.Create(
            nameof(InnerBackground),
            typeof(Color),
            typeof(FsImageButton),
            default(Color),
            BindingMode.OneWay,
            propertyChanged: OnInnerBackgroundColorPropertyChanged);

        public Color InnerBackground
        {
            get { return (Color)GetValue(InnerBackgroundProperty); }
            set { SetValue(InnerBackgroundProperty, value); }
        }

        /// <summary>
        /// The colour is saved in bBackgroundColor before it is applied, so OnPropertyChanged can
        /// restore it after the button has been grayed out by being disabled.
        /// </summary>
        static void OnInnerBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var color = newValue as Color?;
            if (button != null && color != null)
            {
                button.bBackgroundColor = color.Value;
                button.SetBackgroundColor(color.Value);
            }
        }

        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(
            nameof(ThicknessProperty),
            typeof(float?),
            typeof(FsImageButton),
            default(float?),
            BindingMode.OneWay,
            propertyChanged: OnThicknessPropertyChanged);

        public float? Thickness
        {
            get { return (float?)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        static void OnThicknessPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(
            nameof(HasShadowProperty),
            typeof(bool?),
            typeof(FsImageButton),
            default(bool?),
            BindingMode.OneWay,
            propertyChanged: OnHasShadowPropertyChanged);

        public bool? HasShadow
        {
            get { return (bool?)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        /// <summary>
        /// A null HasShadow is ignored, so the frame keeps whichever shadow setting it last
        /// received.
        /// </summary>
        static void OnHasShadowPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var hasShadow = newValue as bool?;
            if (button != null && hasShadow != null)
                button.SetHasShadow(hasShadow.Value);
        }


        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(
            nameof(IsActiveProperty),
            typeof(bool?),
            typeof(FsImageButton),
            default(bool?),
            BindingMode.OneWay,
            propertyChanged: OnIsActivePropertyChanged);

        public bool? IsActive
        {
            get { return (bool?)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Only non-null values reach SetIsActive. Setting IsActive back to null leaves the outline
        /// as it was.
        /// </summary>
        static void OnIsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var isActive = newValue as bool?;
            if (button != null && isActive != null)
                button.SetIsActive(isActive.Value);
        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadiusProperty),
            typeof(float?),
            typeof(FsImageButton),
            default(float?),
            BindingMode.OneWay,
            propertyChanged: OnCornerRadiusPropertyChanged);

        public float? CornerRadius
        {
            get { return (float?)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }


        /// <summary>
        /// The float value goes straight to the frame. No range is checked here, so whatever the
        /// frame accepts is what appears.
        /// </summary>
        static void OnCornerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var cornerRadius = newValue as float?;
            if (button != null && cornerRadius != null)
                button.SetCornerRadius(cornerRadius.Value);
        }

        public static readonly BindableProperty InnerOutlineColorProperty = BindableProperty.Create(
            nameof(InnerOutlineColorProperty),
            typeof(Color),
            typeof(FsImageButton),
            default(Color),
            BindingMode.OneWay,
            propertyChanged: OnOutlineColorPropertyChanged);

        public Color InnerOutlineColor
        {
            get { return (Color)GetValue(InnerOutlineColorProperty); }
            set { SetValue(InnerOutlineColorProperty, value); }
        }

        /// <summary>
        /// Saving into bOutlineColor is what lets ShowEffect return the outline to this colour
        /// after its white flash.
        /// </summary>
        static void OnOutlineColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var color = newValue as Color?;
            if (button != null && color != null)
            {
                button.bOutlineColor = color.Value;
                button.SetOutlineColor(color.Value);
            }
        }


        /// <summary>
        /// Holds a file name, not an ImageSource object. The default is an empty string, and since
        /// callbacks fire only on change, the image gets no source until a non-empty value is
        /// assigned.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSourceProperty),
            typeof(string),
            typeof(FsImageButton),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: OnImageSourcePropertyChanged);

        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// The string is handed on as-is; SetImageSource turns it into a file-based source.
        /// </summary>
        static void OnImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as FsImageButton;
            var imageSource = newValue as string;
            button?.SetImageSource(imageSource);
        }

        /// <summary>
        /// InitializeComponent must run first, because it creates the image, label and frame that
        /// every Set method writes to. Assigning FontSize = 1 changes the value from its null
        /// default, so OnFontSizePropertyChanged runs and the label gets size 1 at once.
        /// </summary>
        public FsImageButton()
        {
            InitializeComponent();
            FontSize = 1;
        }

        /// <summary>
        /// ImageSource.FromFile resolves the name as a platform file or bundled resource.
        /// </summary>
        void SetImageSource(string imageSource)
        {
            if (image != null)
                image.Source = Xamarin.Forms.ImageSource.FromFile(imageSource);
        }

        void SetText(string text)
        {
            if (label != null)
                label.Text = text;
        }

        void SetHorizontalTextAlignment(TextAlignment textAlignment)
        {
            if (label != null)
                label.HorizontalTextAlignment = textAlignment;
        }

        void SetVerticalTextAlignment(TextAlignment textAlignment)
        {
            if (label != null)
                label.VerticalTextAlignment = textAlignment;
        }

        /// <summary>
        /// Writes to the label's FsFontSize rather than to a standard FontSize.
        /// </summary>
        void SetFontSize(double size)
        {
            if (label != null)
                label.FsFontSize = size;
        }

        /// <summary>
        /// Last colour assigned through InnerBackground. Until that property is set, the field
        /// holds default(Color), and OnPropertyChanged only reads it once IsSet confirms a value
        /// was assigned.
        /// </summary>
        private Color bBackgroundColor { get; set; }

        /// <summary>
        /// Each Set helper checks for null because a property change can arrive before
        /// InitializeComponent has assigned the named child.
        /// </summary>
        void SetBackgroundColor(Color color)
        {
            if (frame != null)
                frame.InnerBackground = color;
        }

        void SetThickness(float thickness)
        {
            if (frame != null)
                frame.Thickness = thickness;
        }

        void SetHasShadow(bool hasShadow)
        {
            if (frame != null)
                frame.HasShadow = hasShadow;
        }

        void SetCornerRadius(float cornerRadius)
        {
            if (frame != null)
                frame.CornerRadius = cornerRadius;
        }

        /// <summary>
        /// Last colour assigned through InnerOutlineColor, read back by ShowEffect. Outline changes
        /// made by SetIsActive do not update it.
        /// </summary>
        private Color bOutlineColor { get; set; }

        void SetOutlineColor(Color outlineColor)
        {
            if (frame != null)
                frame.OutlineColor = outlineColor;
        }

        void SetTextColor(Color textColor)
        {
            if (label != null)
                label.TextColor = textColor;
        }

        void SetRoundCornerType(RoundedCorners roundedCorner)
        {
            if (frame != null)
                frame.RoundCornerType = roundedCorner;
        }

        /// <summary>
        /// Active shows a white outline, inactive a transparent one, without touching
        /// bOutlineColor. For example, after InnerOutlineColor = Red and IsActive = true the
        /// outline is white, and a later ShowEffect ends with it Red.
        /// </summary>
        void SetIsActive(bool isActive)
        {
            if (isActive)
                frame.OutlineColor = Color.White;
            else
                frame.OutlineColor = Color.Transparent;
        }

        /// <summary>
        /// Runs for every property change on this view, not only IsEnabled, so the enabled or
        /// disabled colouring is re-checked on each change.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "IsEnabled")
        {
            base.OnPropertyChanged(propertyName);

            // Both branches compare before writing, so repeated property changes do not reassign
            // the frame. For example, with InnerBackground = Blue, disabling paints the frame Gray
            // and re-enabling restores Blue. IsSet keeps an enabled button whose InnerBackground
            // was never assigned from being painted with the default colour.
            if (IsEnabled && frame != null && IsSet(InnerBackgroundProperty) && frame.InnerBackground != bBackgroundColor)
            {
                SetBackgroundColor(bBackgroundColor);
            }
            else if (!IsEnabled && frame != null && frame.InnerBackground != Color.Gray)
            {
                // A disabled button is always shown gray, whatever InnerBackground holds. The
                // stored colour is kept for when IsEnabled turns true again.
                SetBackgroundColor(Color.Gray);
            }
        }

        /// <summary>
        /// Gives a brief visual press cue and does nothing while the view is disabled. The returned
        /// task completes once the outline has been restored, so callers can await it before
        /// acting.
        /// </summary>
        public async Task ShowEffect()
        {
            if (IsEnabled)
            {
                frame.OutlineColor = Color.White;
                // Awaiting the delay keeps the white outline on screen for about 150 ms without
                // blocking the calling thread.
                await Task.Delay(150);

                // Restores the InnerOutlineColor value rather than whatever the outline held
                // before the flash, so an outline set through IsActive is replaced here.
                frame.OutlineColor = bOutlineColor;
            }
        }
    }
}
