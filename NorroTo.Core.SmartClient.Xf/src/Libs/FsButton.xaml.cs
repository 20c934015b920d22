/*
 * A reusable button-like view that wraps a XAML-declared label and frame. It exposes bindable
 * properties whose change callbacks cast the sender to FsButton, drop null values (except for
 * Text) and forward the value to a private setter that writes it into the label or the frame. Two
 * private fields keep the last inner background and outline colors, so that the enabled-state
 * handling and the tap effect can restore them after temporarily overwriting the frame. Because
 * all setters skip a null label or frame, values only take effect after InitializeComponent has
 * run in the constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FsButton : ContentView
    {
        /// <summary>
        /// Registered under the name "TextProperty" rather than "Text", so the property name that
        /// change notifications carry is that string. The callback runs only when the stored value
        /// actually changes.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: "TextProperty", returnType: typeof(string), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnTextPropertyChanged);
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Unlike the other callbacks, a null value is not filtered out here, so setting Text to
        /// null clears the label text instead of keeping the old one.
        /// </summary>
        static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as string;

            if (control == null)
            {
                return;
            }
            control.SetText(changedValue);
        }
        /// <summary>
        /// The default is null, and the constructor sets 1 right after InitializeComponent. That
        /// change from null to 1 fires the callback, so the label's FsFontSize starts at 1 rather
        /// than at its XAML value.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(propertyName: "FontSizeProperty", returnType: typeof(double?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnFontSizePropertyChanged);
        public double? FontSize
        {
            get { return (double?)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        static void OnFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as double?;

            // A null value is ignored, so resetting FontSize to null leaves the label at its last
            // applied size.
            if (control == null || changedValue == null)
            {
                return;
            }
            control.SetFontSize(changedValue.Value);
        }

        /// <summary>
        /// Text Color.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(propertyName: "TextColorProperty", returnType: typeof(Color), declaringType: typeof(FsButton), defaultValue: default(Color), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnTextColorPropertyChanged);
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
        static void OnTextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            // The boxed Color unboxes into Color? here, so the null check only rejects a null
            // newValue.
            var changedValue = newValue as Color?;

            if (control == null || changedValue == null)
            {
                return;
            }

            control.SetTextColor(changedValue.Value);
        }

        /// <summary>
        /// Round corner type.
        /// </summary>
        public static readonly BindableProperty RoundCornerTypeProperty = BindableProperty.Create(propertyName: "RoundCornerTypeProperty", returnType: typeof(RoundedCorners), declaringType: typeof(FsButton), defaultValue: RoundedCorners.blank, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnRoundCornerTypePropertyChanged);
        /// <summary>
        /// The default is RoundedCorners.blank. Since the callback only fires on a change, a button
        /// that never sets this keeps whatever corner type the frame has from XAML.
        /// </summary>
        public RoundedCorners RoundCornerType
        {
            get { return (RoundedCorners)GetValue(RoundCornerTypeProperty); }
            set { SetValue(RoundCornerTypeProperty, value); }
        }
        static void OnRoundCornerTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as RoundedCorners?;

            if (control == null || changedValue == null)
            {
                return;
            }
            control.SetRoundCornerType(changedValue.Value);
        }
        
        /// <summary>
        /// Vertical text alignment
        /// </summary>
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(propertyName: "VerticalTextAlignmentProperty", returnType: typeof(TextAlignment?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnVerticalTextAlignmentPropertyChanged);
        /// <summary>
        /// Nullable so that "not set" differs from any real alignment. Null values are skipped, and
        /// the label keeps its previous alignment.
        /// </summary>
        public TextAlignment? VerticalTextAlignment
        {
            get { return (TextAlignment?)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }
        static void OnVerticalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as TextAlignment?;

            if (control == null || changedValue == null)
            {
                return;
            }
            control.SetVerticalTextAlignment(changedValue.Value);
        }

        /// <summary>
        /// Horizontal Alignment
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(propertyName: "HorizontalTextAlignmentProperty", returnType: typeof(TextAlignment?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnHorizontalTextAlignmentPropertyChanged);
        public TextAlignment? HorizontalTextAlignment
        {
            get { return (TextAlignment?)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }
        static void OnHorizontalTextAlignmentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as TextAlignment?;

            if (control == null || changedValue == null)
            {
                return;
            }
            control.SetHorizontalTextAlignment(changedValue.Value);
        }


        /// <summary>
        /// Background Color of inner content,if round corners the corner would be transparent
        /// since outer background is transparent to maintain corner radius.
        /// </summary>
        public static readonly BindableProperty InnerBackgroundProperty = BindableProperty.Create(propertyName: "InnerBackground", returnType: typeof(Color), declaringType: typeof(FsButton),
            defaultValue: default(Color), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnInnerBackgroundColorPropertyChanged);
        /// <summary>
        /// Besides being applied to the frame, each new value is remembered in bBackgroundColor so
        /// that the enabled-state handling in OnPropertyChanged can repaint it after the gray
        /// disabled color.
        /// </summary>
        public Color InnerBackground
        {
            get { return (Color)GetValue(InnerBackgroundProperty); }
            set { SetValue(InnerBackgroundProperty, value); }
        }
        static void OnInnerBackgroundColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedValue = newValue as Color?;

            if (control == null || changedValue == null)
            {
                return;
            }
            // The color must be stored before it is applied, because the restore logic compares
            // the frame's current color against this stored copy.
            control.bBackgroundColor = changedValue.Value;
            control.SetBackgroundColor(changedValue.Value);
        }

        /// <summary>
        /// Inner content thickness
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(propertyName: "ThicknessProperty", returnType: typeof(float?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnThicknessPropertyChanged);
        public float? Thickness
        {
            get { return (float?)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
        static void OnThicknessPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }


        /// <summary>
        /// Display out line shadow
        /// </summary>
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(propertyName: "HasShadowProperty", returnType: typeof(bool?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnHasShadowPropertyChanged);
        /// <summary>
        /// Forwards to the frame's HasShadow. Null is ignored, so clearing the property keeps the
        /// last shadow setting.
        /// </summary>
        public bool? HasShadow
        {
            get { return (bool?)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }
        static void OnHasShadowPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedvalue = newValue as bool?;
            if (control == null || changedvalue == null)
            {
                return;
            }
            control.SetHasShadow(changedvalue.Value);
        }


        /// <summary>
        /// Is button active
        /// </summary>
        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(propertyName: "IsActiveProperty", returnType: typeof(bool?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnIsActivePropertyChanged);
        /// <summary>
        /// IsActive, InnerOutlineColor and ShowEffect all write frame.OutlineColor, so whichever
        /// ran last decides the outline that is shown.
        /// </summary>
        public bool? IsActive
        {
            get { return (bool?)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        static void OnIsActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedvalue = newValue as bool?;
            if (control == null || changedvalue == null)
            {
                return;
            }
            control.SetIsActive(changedvalue.Value);
        }


        /// <summary>
        /// custom corner radius.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(propertyName: "CornerRadiusProperty", returnType: typeof(float?), declaringType: typeof(FsButton), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnCornerRadiusPropertyChanged);
        /// <summary>
        /// Forwards to frame.CornerRadius. A null value is ignored, leaving the previous radius in
        /// place.
        /// </summary>
        public float? CornerRadius
        {
            get { return (float?)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        static void OnCornerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedvalue = newValue as float?;
            if (control == null || changedvalue == null)
            {
                return;
            }
            control.SetCornerRadius(changedvalue.Value);
        }


        /// <summary>
        /// The callback keeps the value in bOutlineColor as well as applying it, so ShowEffect can
        /// put it back after its white flash.
        /// </summary>
        public static readonly BindableProperty InnerOutlineColorProperty = BindableProperty.Create(propertyName: "InnerOutlineColorProperty", returnType: typeof(Color), declaringType: typeof(FsButton), defaultValue: default(Color), defaultBindingMode: BindingMode.OneWay, validateValue: null, propertyChanged: OnOutlineColorPropertyChanged);
        public Color InnerOutlineColor
        {
            get { return (Color)GetValue(InnerOutlineColorProperty); }
            set { SetValue(InnerOutlineColorProperty, value); }
        }
        static void OnOutlineColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsButton;
            var changedvalue = newValue as Color?;
            if (control == null || changedvalue == null)
            {
                return;
            }
            // Stored first so that a ShowEffect already waiting in its delay restores this new
            // color rather than the old one.
            control.bOutlineColor = changedvalue.Value;
            control.SetOutlineColor(changedvalue.Value);
        }

        /// <summary>
        /// InitializeComponent creates label and frame, so it must come before FontSize = 1.
        /// Otherwise SetFontSize would find a null label and the value would be dropped, not
        /// queued.
        /// </summary>
        public FsButton()
        {
            InitializeComponent();
            FontSize = 1;
        }

        /// <summary>
        /// The null check means text set before the XAML tree exists is lost; later changes are
        /// applied directly.
        /// </summary>
        private void SetText(string text)
        {
            if (label != null)
            {
                label.Text = text;
            }
        }
        private void SetHorizontalTextAlignment(TextAlignment textAlignment)
        {
            if (label != null)
            {
                label.HorizontalTextAlignment = textAlignment;
            }
        }
        private void SetVerticalTextAlignment(TextAlignment textAlignment)
        {
            if (label != null)
            {
                label.VerticalTextAlignment = textAlignment;
            }
        }
        private void SetFontSize(double size)
        {
            if (label != null)
            {
                label.FsFontSize = size;
            }
        }
        /// <summary>
        /// The last InnerBackground value. It keeps default(Color) until that property is set,
        /// which is why OnPropertyChanged checks IsSet before using it.
        /// </summary>
        private Color bBackgroundColor { get; set; }
        private void SetBackgroundColor(Color color)
        {
            if (frame != null)
            {
                frame.InnerBackground = color;
            }
        }
        private void SetThickness(float thickness)
        {
            if (frame != null)
            {
                frame.Thickness = thickness;
            }
        }
        private void SetHasShadow(bool hasShadow)
        {
            if (frame != null)
            {
                frame.HasShadow = hasShadow;
            }
        }
        private void SetCornerRadius(float cornerRadius)
        {
            if (frame != null)
            {
                frame.CornerRadius = cornerRadius;
            }
        }
        /// <summary>
        /// The last InnerOutlineColor value. If that property was never set, it stays
        /// default(Color), and ShowEffect restores that.
        /// </summary>
        private Color bOutlineColor { get; set; }
        private void SetOutlineColor(Color outlineColor)
        {
            if (frame != null)
            {
                frame.OutlineColor = outlineColor;
            }
        }
        private void SetTextColor(Color textColor)
        {
            if (label != null)
            {
                label.TextColor = textColor;
            }
        }
        private void SetRoundCornerType(RoundedCorners roundedCorner)
        {
            if (frame != null)
            {
                frame.RoundCornerType = roundedCorner;
            }
        }

        /// <summary>
        /// Active paints a White outline and inactive a Transparent one, without touching
        /// bOutlineColor. For example, after IsActive = true, a ShowEffect call ends by restoring
        /// the InnerOutlineColor value, not White.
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
        /// The propertyName argument is ignored, so this reconciliation runs after every property
        /// change of the view, not only IsEnabled. It calls the base first so that normal
        /// notification still happens.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "IsEnabled")
        {
            base.OnPropertyChanged(propertyName);
            if (IsEnabled && frame != null)
            {
                // Restores only when InnerBackground was explicitly set and the frame differs. For
                // example, after a disabled period has painted Gray, re-enabling repaints the
                // stored color. If InnerBackground was never set, nothing is restored.
                if (IsSet(InnerBackgroundProperty) && frame.InnerBackground != this.bBackgroundColor)
                {
                    SetBackgroundColor(this.bBackgroundColor);
                }
            }
            else if (!IsEnabled && frame != null)
            {
                // A disabled button is always shown with a Gray inner background. Because the
                // comparison is made first, repeated property changes while disabled do not
                // reassign the same color.
                if (frame.InnerBackground != Color.Gray)
                {
                    SetBackgroundColor(Color.Gray);
                }
            }
        }
        /// <summary>
        /// Flashes the outline White for about 150 ms and then restores the stored outline color. A
        /// disabled button shows no effect, and the returned task completes at once.
        /// </summary>
        public async Task ShowEffect()
        {
            if (IsEnabled == false)
            {
                return;
            }

            // Mimicking the display of the effect
            frame.OutlineColor = Color.White;

            // The await resumes on the captured context, so when called from the UI thread, the
            // restore below also runs there. Overlapping calls each restore when their own delay
            // ends, so the first restore can end a later call's flash early.
            await Task.Delay(150);

            // Restores bOutlineColor, not the color the frame had before the flash. Any IsActive
            // White or Transparent outline is therefore replaced by the InnerOutlineColor value.
            frame.OutlineColor = this.bOutlineColor;

        }
    }

}  
