/*
 * Describes a straight line as a view. Its two end points are bindable doubles that default to
 * 0.0, while StrokeColor is a plain property.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A straight line from (X, Y) to (X2, Y2) in StrokeColor. X and Y hide the view's own
    /// read-only position.
    /// </summary>
    public class Line : View
    {
        /// <summary>
        /// Declared new so that X and Y become settable bindable properties in place of the view's
        /// own read-only position. Each getter casts the stored value back to double.
        /// </summary>
        public static new readonly BindableProperty XProperty = BindableProperty.Create(nameof(X), typeof(double), typeof(Line), 0.0);
        public static new readonly BindableProperty YProperty = BindableProperty.Create(nameof(Y), typeof(double), typeof(Line), 0.0);
        public static readonly BindableProperty X2Property = BindableProperty.Create(nameof(X2), typeof(double), typeof(Line), 0.0);
        public static readonly BindableProperty Y2Property = BindableProperty.Create(nameof(Y2), typeof(double), typeof(Line), 0.0);

        /// <summary>
        /// StrokeColor is a plain auto-property and not bindable, so a binding cannot target it and
        /// setting it raises no change notification.
        /// </summary>
        public Color StrokeColor { get; set; }

        public new double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public new double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        public double X2
        {
            get { return (double)GetValue(X2Property); }
            set { SetValue(X2Property, value); }
        }

        public double Y2
        {
            get { return (double)GetValue(Y2Property); }
            set { SetValue(Y2Property, value); }
        }
    }
}
