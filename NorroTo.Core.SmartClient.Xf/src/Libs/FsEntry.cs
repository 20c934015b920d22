using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// Entry with a bindable font size and an optional horizontal alignment that is copied into
    /// EntryTextAlignment.
    /// </summary>
    public class FsEntry : Entry
    {
        /// <summary>
        /// The font size property
        /// </summary>
        public static readonly BindableProperty FsFontSizeProperty = BindableProperty.Create(
         propertyName: "FsFontSize",
         returnType: typeof(double),
         declaringType: typeof(FsEntry),
         defaultValue: 2.0,
         defaultBindingMode: BindingMode.TwoWay,
         propertyChanged: OnFontSizeChanged);

        /// <summary>
        /// the font size.
        /// </summary>
        /// <value>
        /// The size of the font.
        /// </value>
        public double FsFontSize
        {
            // Defaults to 2.0. The two-way binding writes changes back to the bound source.
            get { return (double)GetValue(FsFontSizeProperty); }
            set { SetValue(FsFontSizeProperty, value); }
        }

        /// <summary>
        /// Called when [font size changed].
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public static void OnFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FsEntry).FsFontSize = (double)newValue;
        }

        /// <summary>
        /// alignment of text.
        /// </summary>
        /// <value>
        /// The set text alignment.
        /// </value>
        public FsEntryTextAlignment EntryTextAlignment { get; set; }

        /// <summary>
        /// Nullable, so null can mean that no alignment is chosen.
        /// </summary>
        public static readonly BindableProperty FsEntryHorizontalTextAlignmentProperty =
           BindableProperty.Create(
               propertyName: "FsEntryHorizontalTextAlignment",
               returnType: typeof(FsEntryTextAlignment?),
               declaringType: typeof(FsEntry),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: OnTextAlignmentChanged
           );
        public FsEntryTextAlignment? FsEntryHorizontalTextAlignment
        {
            get { return (FsEntryTextAlignment?)GetValue(FsEntryHorizontalTextAlignmentProperty); }
            set { SetValue(FsEntryHorizontalTextAlignmentProperty, value); }
        }
        /// <summary>
        /// Null is never copied, so EntryTextAlignment keeps its last value. That property is plain
        /// CLR and raises no change notification.
        /// </summary>
        public static void OnTextAlignmentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
                (bindable as FsEntry).EntryTextAlignment = (FsEntryTextAlignment)newValue;
        }
    }
}
