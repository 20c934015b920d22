/*
 * Builds a tappable-looking difficulty button as a Xamarin.Forms content view whose XAML supplies
 * a frame, a label and an image. Each bindable property has a static change callback that casts
 * the bindable object to this control, unwraps the new value and hands it to a private setter,
 * which writes it to one child element if that element exists. The InnerBackground and
 * InnerOutlineColor values are also cached in private properties, because IsActive swaps in fixed
 * active or inactive colours and ShowEffect later restores the cached outline. As a result, the
 * order in which IsActive and the colour properties are set decides what the button finally shows.
 */
using Prism.Events;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using Prism.Services;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FsDifficultySelectButton : ContentView
    {
        /// <summary>
        /// The constructor's order matters: the XAML children must exist before any property
        /// callback reaches a setter, otherwise that setter skips and the value is lost.
        /// </summary>
        public FsDifficultySelectButton()
        {
            // Creates the frame, label and image fields from the XAML, which every private setter
            // below depends on.
            InitializeComponent();
            // FontSize starts as null, so assigning 1.0 is a real change: the callback fires and
            // writes 1.0 to the label's FsFontSize immediately. A size set later in XAML or by
            // binding replaces it through the same callback path.
            this.FontSize = 1.0f;
        }

        /// <summary>
        /// The private setters each forward one value to a single child element. When that element
        /// is null they skip silently; the value is kept nowhere else and nothing reapplies it
        /// later.
        /// </summary>
        private void SetImageSource(string imageSource)
        {
            // The type name is fully qualified because, inside this class, the bare name
            // ImageSource resolves to the string property declared below rather than to the
            // Xamarin.Forms type.
            if(this.image != null)
                this.image.Source = Xamarin.Forms.ImageSource.FromFile(imageSource);
        }

        private void SetText(string text)
        {
            if(this.label != null)
                this.label.Text = text;
        }

        private void SetHorizontalTextAlignment(TextAlignment textAlignment)
        {
            if(this.label != null)
                this.label.HorizontalTextAlignment = textAlignment;
        }

        private void SetVerticalTextAlignment(TextAlignment textAlignment)
        {
            if(this.label != null)
                this.label.VerticalTextAlignment = textAlignment;
        }

        /// <summary>
        /// FsFontSize belongs to the label's own type, and the value is passed through unchanged,
        /// with no conversion or scaling here.
        /// </summary>
        private void SetFontSize(double size)
        {
            if(this.label != null)
                this.label.FsFontSize = size;
        }

        /// <summary>
        /// Holds the last non-null InnerBackground value. It reaches the frame only through
        /// SetIsActive(true), so changing InnerBackground on its own never alters what is drawn.
        /// </summary>
        private Color bBackgroundColor { get; set; }
        private void SetBackgroundColor(Color color)
        {
            if(this.frame != null)
                this.frame.InnerBackground = color;
        }

        private void SetThickness(float thickness)
        {
            if(this.frame != null)
                this.frame.Thickness = thickness;
        }

        private void SetHasShadow(bool hasShadow)
        {
            if(this.frame != null)
                this.frame.HasShadow = hasShadow;
        }

        private void SetCornerRadius(float cornerRadius)
        {
            if(this.frame != null)
                this.frame.CornerRadius = cornerRadius;
        }

        /// <summary>
        /// Holds the last InnerOutlineColor value so that ShowEffect can return the outline to it
        /// after the white flash. SetIsActive overwrites the frame outline but leaves this field as
        /// it was.
        /// </summary>
        private Color bOutlineColor { get; set; }
        private void SetOutlineColor(Color outlineColor)
        {
            if(this.frame != null)
                this.frame.OutlineColor = outlineColor;
        }

        private void SetTextColor(Color textColor)
        {
            if(this.label != null)
                this.label.TextColor = textColor;
        }

        private void SetRoundCornerType(RoundedCorners roundedCorner)
        {
            if(this.frame != null)
                this.frame.RoundCornerType = roundedCorner;
        }

        /// <summary>
        /// Switches between two fixed looks. This overrides the outline and text colour chosen
        /// through InnerOutlineColor and TextColor, but leaves those property values and
        /// bOutlineColor untouched, so a later change to either property can replace part of this
        /// look.
        /// </summary>
        private void SetIsActive(bool isActive)
        {
            if(isActive)
            {
                // In the active look the outline is white, the fill is the cached InnerBackground
                // colour and the text is black. If InnerBackground has not been set yet, the fill
                // is whatever bBackgroundColor holds at this moment. Setting InnerBackground
                // afterwards does not refresh the fill until IsActive changes to false and back to
                // true.
                this.frame.OutlineColor = Color.White;
                SetBackgroundColor(this.bBackgroundColor);
                SetTextColor(Color.FromHex("#000000"));
            }
            else
            {
                // The inactive look uses a transparent outline plus a fixed fill colour and text
                // colour. These ignore both InnerBackground and TextColor.
                this.frame.OutlineColor = Color.Transparent;
                SetBackgroundColor(Color.FromHex("#091A1B"));
                SetTextColor(Color.FromHex("#FFCC00"));
            }
        }

        /// <summary>
        /// Flashes the outline white for 150 milliseconds, then sets it to bOutlineColor. It does
        /// nothing unless IsActive is true; when IsActive is null or false, the returned task is
        /// already complete. Example: with InnerOutlineColor red and IsActive true, the outline is
        /// white (as SetIsActive left it), stays white for 150 ms, then turns red. After the first
        /// call, the active outline is therefore no longer white.
        /// </summary>
        public async Task ShowEffect()
        {
            // A null IsActive counts as not active here, just like false.
            if (this.IsActive.HasValue && this.IsActive.Value == true)
            {
                this.frame.OutlineColor = Color.White;
                // Overlapping calls each run their own delay. Whichever finishes last sets the
                // final outline, and that is always bOutlineColor.
                await Task.Delay(150);
                this.frame.OutlineColor = this.bOutlineColor;
            }

        }

        #region "Properties"
    
        /// <summary>
        /// Every property below follows the same pattern: the framework calls the static callback
        /// only when the stored value actually changes, so re-assigning the same value does
        /// nothing. The name passed at registration is the field's own name, so
        /// nameof(TextProperty) gives "TextProperty".
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: nameof(TextProperty), 
                                                                                   returnType: typeof(string),
                                                                                   declaringType: typeof(FsDifficultySelectButton), 
                                                                                   defaultValue: default(string), 
                                                                                   defaultBindingMode: BindingMode.OneWay, 
                                                                                   propertyChanged: OnTextPropertyChanged);
        public string Text 
        {
            get => (string)GetValue(TextProperty); 
            set => SetValue(TextProperty, value);  
        }
        /// <summary>
        /// A null or non-string value is passed on as null, which clears the label text.
        /// </summary>
        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var textValue = newValue as string;

            // The as-cast yields null when the bindable object is some other type, and in that
            // case nothing is written.
            if (control != null)
            {
                control.SetText(textValue);
            }
        }

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(propertyName: nameof(FontSizeProperty), 
                                                                                       returnType: typeof(double?),
                                                                                       declaringType: typeof(FsDifficultySelectButton), 
                                                                                       defaultValue: default(double?), 
                                                                                       defaultBindingMode: BindingMode.OneWay, 
                                                                                       propertyChanged: OnFontSizePropertyChanged);
        public double? FontSize 
        {
            get => (double?)GetValue(FontSizeProperty); 
            set => SetValue(FontSizeProperty, value);  
        }
        /// <summary>
        /// The as-cast gives null both for a null value and for a value of another type. Either
        /// case is skipped, so the label keeps its previous size.
        /// </summary>
        private static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var fontSizeValue = newValue as double?;

            // Setting FontSize back to null therefore does not undo the 1.0 assigned in the
            // constructor.
            if (control != null && fontSizeValue != null)
            {
                control.SetFontSize(fontSizeValue.Value);
            }
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(propertyName: nameof(TextColorProperty), 
                                                                                           returnType: typeof(Color),
                                                                                           declaringType: typeof(FsDifficultySelectButton), 
                                                                                           defaultValue: default(Color), 
                                                                                           defaultBindingMode: BindingMode.OneWay, 
                                                                                           propertyChanged: OnTextColorPropertyChanged);
        public Color TextColor 
        {
            get => (Color)GetValue(TextColorProperty); 
            set => SetValue(TextColorProperty, value);  
        }
        /// <summary>
        /// Color is a struct, so casting the boxed value to Nullable&lt;Color&gt; unwraps it.
        /// SetIsActive overwrites the text colour set here whenever IsActive changes, and a later
        /// TextColor change overwrites that in turn.
        /// </summary>
        private static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var textColorValue = newValue as Nullable<Color>;

            if (control != null && textColorValue != null)
            {
                control.SetTextColor(textColorValue.Value);
            }
        }

        /// <summary>
        /// The property defaults to RoundedCorners.blank. Because callbacks run only on change,
        /// that default is never pushed to the frame, which keeps its own setting until a different
        /// value is assigned.
        /// </summary>
        public static readonly BindableProperty RoundCornerTypeProperty = BindableProperty.Create(propertyName: nameof(RoundCornerTypeProperty), 
                                                                                                  returnType: typeof(RoundedCorners),
                                                                                                  declaringType: typeof(FsDifficultySelectButton), 
                                                                                                  defaultValue: RoundedCorners.blank, 
                                                                                                  defaultBindingMode: BindingMode.OneWay, 
                                                                                                  propertyChanged: OnRoundCornerTypePropertyChanged);
        public RoundedCorners RoundCornerType 
        {
            get => (RoundedCorners)GetValue(RoundCornerTypeProperty); 
            set => SetValue(RoundCornerTypeProperty, value);  
        }
        /// <summary>
        /// Enum values arrive boxed; a value of any other type becomes null in the as-cast and is
        /// ignored.
        /// </summary>
        private static void OnRoundCornerTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var roundCornerTypeValue = newValue as Nullable<RoundedCorners>;

            if (control != null && roundCornerTypeValue != null)
            {
                control.SetRoundCornerType(roundCornerTypeValue.Value);
            }
        }

        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(propertyName: nameof(VerticalTextAlignmentProperty), 
                                                                                                        returnType: typeof(TextAlignment?),
                                                                                                        declaringType: typeof(FsDifficultySelectButton), 
                                                                                                        defaultValue: default(TextAlignment?), 
                                                                                                        defaultBindingMode: BindingMode.OneWay, 
                                                                                                        propertyChanged: OnVerticalTextAlignmentPropertyChanged);
        public TextAlignment? VerticalTextAlignment 
        {
            get => (TextAlignment?)GetValue(VerticalTextAlignmentProperty); 
            set => SetValue(VerticalTextAlignmentProperty, value);  
        }
        /// <summary>
        /// The alignment arrives as TextAlignment?. Null is ignored, so clearing the property
        /// leaves the label with its last vertical alignment.
        /// </summary>
        private static void OnVerticalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var verticalTextAlignmentValue = newValue as Nullable<TextAlignment>;

            if (control != null && verticalTextAlignmentValue != null)
            {
                control.SetVerticalTextAlignment(verticalTextAlignmentValue.Value);
            }
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(propertyName: nameof(HorizontalTextAlignmentProperty), 
                                                                                                          returnType: typeof(TextAlignment?),
                                                                                                          declaringType: typeof(FsDifficultySelectButton), 
                                                                                                          defaultValue: default(TextAlignment?), 
                                                                                                          defaultBindingMode: BindingMode.OneWay, 
                                                                                                          propertyChanged: OnHorizontalTextAlignmentPropertyChanged);
        public TextAlignment? HorizontalTextAlignment 
        {
            get => (TextAlignment?)GetValue(HorizontalTextAlignmentProperty); 
            set => SetValue(HorizontalTextAlignmentProperty, value);  
        }
        /// <summary>
        /// Works the same way as the vertical callback but writes the label's horizontal alignment;
        /// null again leaves the previous value in place.
        /// </summary>
        private static void OnHorizontalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var verticalTextAlignmentValue = newValue as Nullable<TextAlignment>;

            if (control != null && verticalTextAlignmentValue != null)
            {
                control.SetHorizontalTextAlignment(verticalTextAlignmentValue.Value);
            }
        }

        /// <summary>
        /// Registered under the literal name "InnerBackground", which is the CLR property name,
        /// whereas the other properties here use their field names.
        /// </summary>
        public static readonly BindableProperty InnerBackgroundProperty = BindableProperty.Create(propertyName: "InnerBackground", 
                                                                                                  returnType: typeof(Color),
                                                                                                  declaringType: typeof(FsDifficultySelectButton), 
                                                                                                  defaultValue: default(Color), 
                                                                                                  defaultBindingMode: BindingMode.OneWay, 
                                                                                                  propertyChanged: OnInnerBackgroundColorPropertyChanged);
        public Color InnerBackground 
        {
            get => (Color)GetValue(InnerBackgroundProperty); 
            set => SetValue(InnerBackgroundProperty, value);  
        }
        /// <summary>
        /// Only caches the colour in bBackgroundColor. Nothing is drawn until IsActive next changes
        /// to true.
        /// </summary>
        private static void OnInnerBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var backgroundColorValue = newValue as Nullable<Color>;

            // The frame is not touched here, so an InnerBackground change made while the button is
            // already active has no visible effect.
            if(control != null && backgroundColorValue != null && backgroundColorValue != null)
            {
                control.bBackgroundColor = backgroundColorValue.Value;
            }

        }

        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(propertyName: nameof(ThicknessProperty), 
                                                                                        returnType: typeof(float?),
                                                                                        declaringType: typeof(FsDifficultySelectButton), 
                                                                                        defaultValue: default(float?), 
                                                                                        defaultBindingMode: BindingMode.OneWay, 
                                                                                        propertyChanged: OnThicknessPropertyChanged);
        public float? Thickness 
        {
            get => (float?)GetValue(ThicknessProperty); 
            set => SetValue(ThicknessProperty, value);  
        }
        /// <summary>
        /// The callback is empty, so Thickness is kept only as a bindable value and never reaches
        /// the frame.
        /// </summary>
        private static void OnThicknessPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        { }

        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(propertyName: nameof(HasShadowProperty), 
                                                                                        returnType: typeof(bool?),
                                                                                        declaringType: typeof(FsDifficultySelectButton), 
                                                                                        defaultValue: default(bool?), 
                                                                                        defaultBindingMode: BindingMode.OneWay, 
                                                                                        propertyChanged: OnHasShadowPropertyChanged);
        public bool? HasShadow 
        {
            get => (bool?)GetValue(HasShadowProperty); 
            set => SetValue(HasShadowProperty, value);  
        }
        /// <summary>
        /// A null value is ignored, and the frame keeps whatever shadow setting it had before.
        /// </summary>
        private static void OnHasShadowPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var hasShadowValue = newValue as bool?;

            if(control != null && hasShadowValue != null)
            {
                control.SetHasShadow(hasShadowValue.Value);
            }

        }

        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(propertyName: nameof(IsActiveProperty), 
                                                                                        returnType: typeof(bool?),
                                                                                        declaringType: typeof(FsDifficultySelectButton), 
                                                                                        defaultValue: default(bool?), 
                                                                                        defaultBindingMode: BindingMode.OneWay, 
                                                                                        propertyChanged: OnIsActivePropertyChanged);
        public bool? IsActive 
        {
            get => (bool?)GetValue(IsActiveProperty); 
            set => SetValue(IsActiveProperty, value);  
        }
        /// <summary>
        /// Drives SetIsActive whenever the value changes between true and false. Clearing IsActive
        /// to null is ignored, so the last look stays in place.
        /// </summary>
        private static void OnIsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var isActiveValue = newValue as bool?;

            // Changing IsActive from null to false still applies the inactive look, because null
            // and false are different stored values.
            if (control != null && isActiveValue != null)
            {
                control.SetIsActive(isActiveValue.Value);
            }

        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(propertyName: nameof(CornerRadiusProperty), 
                                                                                        returnType: typeof(float?),
                                                                                        declaringType: typeof(FsDifficultySelectButton), 
                                                                                        defaultValue: default(float?), 
                                                                                        defaultBindingMode: BindingMode.OneWay, 
                                                                                        propertyChanged: OnCornerRadiusPropertyChanged);
        public float? CornerRadius 
        {
            get => (float?)GetValue(CornerRadiusProperty); 
            set => SetValue(CornerRadiusProperty, value);  
        }
        /// <summary>
        /// A null radius is ignored. Any other value goes to the frame's CornerRadius through the
        /// guarded setter.
        /// </summary>
        private static void OnCornerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var cornerRadiusValue = newValue as float?;

            if (control != null && cornerRadiusValue != null)
            {
                control.SetCornerRadius(cornerRadiusValue.Value);
            }

        }

        public static readonly BindableProperty InnerOutlineColorProperty = BindableProperty.Create(propertyName: nameof(InnerOutlineColorProperty), 
                                                                                                  returnType: typeof(Color),
                                                                                                  declaringType: typeof(FsDifficultySelectButton), 
                                                                                                  defaultValue: default(Color), 
                                                                                                  defaultBindingMode: BindingMode.OneWay, 
                                                                                                  propertyChanged: OnOutlineColorPropertyChanged);
        public Color InnerOutlineColor 
        {
            get => (Color)GetValue(InnerOutlineColorProperty); 
            set => SetValue(InnerOutlineColorProperty, value);  
        }
        /// <summary>
        /// Updates both the cache and the frame. Order matters: if IsActive changes after this,
        /// SetIsActive replaces the outline with white or transparent; if this is set after
        /// IsActive, its colour shows until IsActive changes again.
        /// </summary>
        private static void OnOutlineColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var outlineColorValue = newValue as Nullable<Color>;

            if (control != null && outlineColorValue != null)
            {
                // The colour is cached before the frame check, so ShowEffect can still restore it
                // even if the frame was missing when this ran.
                control.bOutlineColor = outlineColorValue.Value;
                control.SetOutlineColor(outlineColorValue.Value);
            }
        }

        /// <summary>
        /// The default is an empty string. Because no change occurs at construction, that empty
        /// path is never passed to the image.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(propertyName: nameof(ImageSourceProperty), 
                                                                                              returnType: typeof(string),
                                                                                              declaringType: typeof(FsDifficultySelectButton), 
                                                                                              defaultValue: string.Empty, 
                                                                                              defaultBindingMode: BindingMode.OneWay, 
                                                                                              propertyChanged: OnImageSourcePropertyChanged);
        public string ImageSource 
        {
            get => (string)GetValue(ImageSourceProperty); 
            set => SetValue(ImageSourceProperty, value);  
        }
        /// <summary>
        /// Unlike most of the callbacks here, a null new value is forwarded too. Each new path is
        /// turned into a file image source by SetImageSource.
        /// </summary>
        private static void OnImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsDifficultySelectButton;
            var imageSourceValue = newValue as string;

            // Only the control cast is checked; the image element's own null check happens inside
            // SetImageSource.
            if (control != null)
            {
                control.SetImageSource(imageSourceValue);
            }
        }
        #endregion

    }
}
