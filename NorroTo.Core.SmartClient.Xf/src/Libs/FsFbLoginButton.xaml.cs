/*
 * Wraps a label, an image and a frame from the companion XAML into a reusable login button whose
 * look is driven by bindable properties. Each property's change callback casts the bindable back
 * to this control and forwards the new value to one of those named children, so nothing reaches
 * the children until a value is set or changed. The inner background and outline colors are also
 * kept in private properties so they can be put back later. OnPropertyChanged restores the
 * background when the control is re-enabled after turning gray, and ShowEffect restores the
 * outline after a short white flash. The constructor runs InitializeComponent before setting
 * FontSize so the label exists when its callback fires.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FsFbLoginButton : ContentView
    {
        // Properties
        public static readonly BindableProperty TextProperty = BindableProperty.Create("TextProperty", typeof(string), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnTextPropertyChanged);

        public string Text
        {
            set => SetValue(TextProperty, value);
            get => (string) GetValue(TextProperty);
        }

        /// <summary>
        /// The as-cast yields null if the bindable is some other type, and the null-conditional
        /// call then does nothing.
        /// </summary>
        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            loginContainerViewCtrl?.SetText(newValue as string);
        }

        /// <summary>
        /// Defaults to null. A null boxed value fails the is double? test in the callback, so
        /// clearing FontSize leaves the label at its last size instead of resetting it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnFontSizePropertyChanged);

        public double? FontSize
        {
            set => SetValue(FontSizeProperty, value);
            get => (double?) GetValue(FontSizeProperty);
        }

        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is double?))
                loginContainerViewCtrl.SetFontSize(((double?) newValue).Value);
        }

        /// <summary>
        /// Because the default is default(Color), the callback does not run until a different color
        /// is set, and until then the label keeps the text color from its own markup.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColorProperty", typeof(Color), typeof(FsFbLoginButton), default(Color), BindingMode.OneWay, null, OnTextColorPropertyChanged);

        public Color TextColor
        {
            set => SetValue(TextColorProperty, value);
            get => (Color) GetValue(TextColorProperty);
        }

        private static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fsLoginButton = bindable as FsFbLoginButton;
            if ((fsLoginButton != null) && (newValue is Color?))
                fsLoginButton.SetTextColor(((Color?) newValue).Value);
        }

        /// <summary>
        /// Starts at RoundedCorners.blank, so the frame's corner type is only pushed once a
        /// different value is assigned.
        /// </summary>
        public static readonly BindableProperty RoundCornerTypeProperty = BindableProperty.Create("RoundCornerTypeProperty", typeof(RoundedCorners), typeof(FsFbLoginButton), RoundedCorners.blank, BindingMode.OneWay, null, OnRoundCornerTypePropertyChanged);

        public RoundedCorners RoundCornerType
        {
            set => SetValue(RoundCornerTypeProperty, value);
            get => (RoundedCorners) GetValue(RoundCornerTypeProperty);
        }

        private static void OnRoundCornerTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is RoundedCorners?))
                loginContainerViewCtrl.SetRoundCornerType(((RoundedCorners?) newValue).Value);
        }

        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignmentProperty", typeof(TextAlignment?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnVerticalTextAlignmentPropertyChanged);

        public TextAlignment? VerticalTextAlignment
        {
            set => SetValue(VerticalTextAlignmentProperty, value);
            get => (TextAlignment?) GetValue(VerticalTextAlignmentProperty);
        }

        private static void OnVerticalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            // A null alignment fails the is test and is ignored, which leaves the label's current
            // alignment in place; the horizontal callback below works the same way.
            if ((loginContainerViewCtrl != null) && (newValue is TextAlignment?))
                loginContainerViewCtrl.SetVerticalTextAlignment(((TextAlignment?) newValue).Value);
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignmentProperty", typeof(TextAlignment?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnHorizontalTextAlignmentPropertyChanged);

        public TextAlignment? HorizontalTextAlignment
        {
            set => SetValue(HorizontalTextAlignmentProperty, value);
            get => (TextAlignment?) GetValue(HorizontalTextAlignmentProperty);
        }

        private static void OnHorizontalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is TextAlignment?))
                loginContainerViewCtrl.SetHorizontalTextAlignment(((TextAlignment?) newValue).Value);
        }

        /// <summary>
        /// Besides pushing the color to the frame, the callback records it in bBackgroundColor, the
        /// value OnPropertyChanged puts back after the gray shown while the control is disabled.
        /// </summary>
        public static readonly BindableProperty InnerBackgroundProperty = BindableProperty.Create("InnerBackground", typeof(Color), typeof(FsFbLoginButton), default(Color), BindingMode.OneWay, null, OnInnerBackgroundColorPropertyChanged);

        public Color InnerBackground
        {
            set => SetValue(InnerBackgroundProperty, value);
            get => (Color) GetValue(InnerBackgroundProperty);
        }

        private static void OnInnerBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fsLoginButton = bindable as FsFbLoginButton;
            if ((fsLoginButton != null) && (newValue is Color?))
            {
                var color = ((Color?) newValue).Value;
                fsLoginButton.bBackgroundColor = color;
                fsLoginButton.SetBackgroundColor(color);
            }
        }

        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create("ThicknessProperty", typeof(float?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnThicknessPropertyChanged);

        public float? Thickness
        {
            set => SetValue(ThicknessProperty, value);
            get => (float?) GetValue(ThicknessProperty);
        }

        private static void OnThicknessPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create("HasShadowProperty", typeof(bool?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnHasShadowPropertyChanged);

        public bool? HasShadow
        {
            set => SetValue(HasShadowProperty, value);
            get => (bool?) GetValue(HasShadowProperty);
        }

        private static void OnHasShadowPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is bool?))
                loginContainerViewCtrl.SetHasShadow(((bool?) newValue).Value);
        }

        /// <summary>
        /// Setting true draws a white frame outline and false makes it transparent. Neither updates
        /// bOutlineColor, so a later ShowEffect ends on the InnerOutlineColor value, not on the
        /// outline IsActive chose.
        /// </summary>
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create("IsActiveProperty", typeof(bool?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnIsActivePropertyChanged);

        public bool? IsActive
        {
            set => SetValue(IsActiveProperty, value);
            get => (bool?) GetValue(IsActiveProperty);
        }

        private static void OnIsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is bool?))
                loginContainerViewCtrl.SetIsActive(((bool?) newValue).Value);
        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadiusProperty", typeof(float?), typeof(FsFbLoginButton), null, BindingMode.OneWay, null, OnCornerRadiusPropertyChanged);

        public float? CornerRadius
        {
            set => SetValue(CornerRadiusProperty, value);
            get => (float?) GetValue(CornerRadiusProperty);
        }

        private static void OnCornerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            if ((loginContainerViewCtrl != null) && (newValue is float?))
                loginContainerViewCtrl.SetCornerRadius(((float?) newValue).Value);
        }

        /// <summary>
        /// The callback records the color in bOutlineColor, the value ShowEffect returns to after
        /// its flash.
        /// </summary>
        public static readonly BindableProperty InnerOutlineColorProperty = BindableProperty.Create("InnerOutlineColorProperty", typeof(Color), typeof(FsFbLoginButton), default(Color), BindingMode.OneWay, null, OnOutlineColorPropertyChanged);

        public Color InnerOutlineColor
        {
            set => SetValue(InnerOutlineColorProperty, value);
            get => (Color) GetValue(InnerOutlineColorProperty);
        }

        private static void OnOutlineColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fsLoginButton = bindable as FsFbLoginButton;
            if ((fsLoginButton != null) && (newValue is Color?))
            {
                var color = ((Color?) newValue).Value;
                fsLoginButton.bOutlineColor = color;
                fsLoginButton.SetOutlineColor(color);
            }
        }

        /// <summary>
        /// Defaults to an empty string. Each new value is passed to ImageSource.FromFile, so it
        /// names a file for the platform image loader, not a URI.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSourceProperty", typeof(string), typeof(FsFbLoginButton), string.Empty, BindingMode.OneWay, null, OnImageSourcePropertyChanged);

        public string ImageSource
        {
            set => SetValue(ImageSourceProperty, value);
            get => (string) GetValue(ImageSourceProperty);
        }

        private static void OnImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loginContainerViewCtrl = bindable as FsFbLoginButton;
            loginContainerViewCtrl?.SetImageSource(newValue as string);
        }

        // Constructor
        public FsFbLoginButton()
        {
            InitializeComponent();

            // Set after InitializeComponent so the callback finds label already assigned. Changing
            // from the null default to 1 fires the callback and gives the label an initial font
            // size of 1.
            FontSize = 1;
        }

        // Method
        private void SetImageSource(string imageSource)
        {
            // The named children are fields assigned by InitializeComponent, and this check and
            // the matching ones in the other setters make a call that arrives while they are still
            // null a no-op.
            if (image != null)
                image.Source = Xamarin.Forms.ImageSource.FromFile(imageSource);
        }

        private void SetText(string text)
        {
            label?.SetValue(FsLabel.TextProperty, text);
        }

        private void SetHorizontalTextAlignment(TextAlignment textAlignment)
        {
            label?.SetValue(FsLabel.HorizontalTextAlignmentProperty, textAlignment);
        }

        private void SetVerticalTextAlignment(TextAlignment textAlignment)
        {
            label?.SetValue(FsLabel.VerticalTextAlignmentProperty, textAlignment);
        }

        private void SetFontSize(double size)
        {
            if (label != null)
                label.FsFontSize = size;
        }

        /// <summary>
        /// Holds the last InnerBackground value apart from frame.InnerBackground, because the
        /// disabled state overwrites the frame's color with gray and the original must survive
        /// that.
        /// </summary>
        private Color bBackgroundColor { set; get; }

        private void SetBackgroundColor(Color color)
        {
            if (frame != null)
                frame.InnerBackground = color;
        }

        private void SetThickness(float thickness)
        {
            if (frame != null)
                frame.Thickness = thickness;
        }

        private void SetHasShadow(bool hasShadow)
        {
            if (frame != null)
                frame.HasShadow = hasShadow;
        }

        private void SetCornerRadius(float cornerRadius)
        {
            if (frame != null)
                frame.CornerRadius = cornerRadius;
        }

        /// <summary>
        /// Holds the last InnerOutlineColor value so that ShowEffect can restore it after
        /// temporarily painting the outline white.
        /// </summary>
        private Color bOutlineColor { set; get; }

        private void SetOutlineColor(Color outlineColor)
        {
            if (frame != null)
                frame.OutlineColor = outlineColor;
        }

        private void SetTextColor(Color textColor)
        {
            if (this.label != null)
                label.TextColor = textColor;
        }

        private void SetRoundCornerType(RoundedCorners roundedCorner)
        {
            if (frame != null)
                frame.RoundCornerType = roundedCorner;
        }

        /// <summary>
        /// Writes the frame outline directly, replacing whatever InnerOutlineColor last applied
        /// until another outline value is set.
        /// </summary>
        private void SetIsActive(bool isActive)
        {
            if (isActive)
            {
                frame.OutlineColor = Color.White;
            }
            else
            {
                frame.OutlineColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Runs on every property change, not only IsEnabled, so the background is re-checked
        /// against the enabled state whenever anything on the control changes.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "IsEnabled")
        {
            base.OnPropertyChanged(propertyName);
            // Example: InnerBackground is set to blue, then IsEnabled goes false and the frame
            // turns gray; when IsEnabled goes true, the frame's gray differs from the stored blue,
            // so blue is restored. IsSet keeps default(Color) from being applied when
            // InnerBackground was never set, so in that case the frame stays gray after
            // re-enabling. The inequality tests skip writes when the frame already shows the
            // wanted color.
            if (this.IsEnabled && frame != null && IsSet(InnerBackgroundProperty) && frame.InnerBackground != bBackgroundColor)
            {
                SetBackgroundColor(bBackgroundColor);
            }
            else if (this.IsEnabled == false && frame != null && frame.InnerBackground != Color.Gray)
            {
                SetBackgroundColor(Color.Gray);
            }
        }

        /// <summary>
        /// When enabled, the outline is painted white for 150 ms and then set back to
        /// bOutlineColor. When disabled, the method returns a completed task without touching the
        /// frame, so callers can always await it before continuing.
        /// </summary>
        public async Task ShowEffect()
        {
            if (this.IsEnabled)
            {
                frame.OutlineColor = Color.White;
                await Task.Delay(150);
                frame.OutlineColor = bOutlineColor;
            }
        }
    }
}
