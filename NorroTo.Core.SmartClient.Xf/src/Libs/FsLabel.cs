/*
 * A Label that takes up all the space its parent layout offers and has no margin. It also carries
 * two extra bindable values: a font size that defaults to 1.0, and a string identifier that starts
 * as null. The code here doesn't use either value to change how the label looks.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class FsLabel : Label
    {


        /// <summary>
        /// The binding is one-way by default. The change callback only does something when the new
        /// value is a double.
        /// </summary>
        public static readonly BindableProperty FsFontSizeProperty = BindableProperty.Create("FsFontSizeProperty", typeof(double), typeof(FsLabel), 1.0,BindingMode.OneWay, null,OnFsFontSizePropertyChanged);

        public double FsFontSize

        {
            get { return (double)GetValue(FsFontSizeProperty); }
            set { SetValue(FsFontSizeProperty, value); }
        }

        private static void OnFsFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FsLabel;
            if (control != null && newValue is double)
            {
                control.SetFsFontSize((double)newValue);
            }
        }
        /// <summary>
        /// The binding is two-way by default, so changes made on the control flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty FsIdProperty = BindableProperty.Create("FsId", typeof(string), typeof(FsLabel), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnFsIdPropertyChanged);

        private static void OnFsIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public string FsId
        {
            get { return (string)GetValue(FsIdProperty); }
            set { SetValue(FsIdProperty, value); }
        }
        private void SetFsFontSize(double size)
        {
            FsFontSize = size;
        }

        public FsLabel()
        {
            Margin = 0;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
