/*
 * Declares a corner-choice enum and a Frame subclass. The subclass's bindable properties carry an
 * inner background colour, an outline thickness and two corner settings. The class holds these
 * values only and draws nothing itself.
 */
using Xamarin.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// Which corners of a frame are rounded. Both spellings the views use are accepted.
    /// </summary>
    public enum RoundedCorners
    {
        None,
        /// <summary>
        /// Aliases share the value of the member they name, so none, blank and None are equal, and
        /// ToString may return any one of the names.
        /// </summary>
        none = None,
        blank = None,
        All,
        all = All,
        Top,
        top = Top,
        Bottom,
        bottom = Bottom,
        /// <summary>
        /// Left and Right take the values 4 and 5, following Bottom at 3.
        /// </summary>
        Left,
        Right,
        topleft,
        topright,
        bottomleft,
        bottomright,
        /// <summary>
        /// BottomRight equals bottomright, which is 9. The other single-corner names have only the
        /// lower-case form.
        /// </summary>
        BottomRight = bottomright
    }

    /// <summary>
    /// A frame with an inner background colour, an outline thickness and a choice of rounded
    /// corners.
    /// </summary>
    public class AdvancedFrame : Frame
    {
        public static readonly BindableProperty InnerBackgroundProperty = BindableProperty.Create(nameof(InnerBackground), typeof(Color), typeof(AdvancedFrame), default(Color));
        /// <summary>
        /// RoundCornerType and Corners are separate properties of the same type, both defaulting to
        /// All. Setting one does not change the other.
        /// </summary>
        public static readonly BindableProperty RoundCornerTypeProperty = BindableProperty.Create(nameof(RoundCornerType), typeof(RoundedCorners), typeof(AdvancedFrame), RoundedCorners.All);
        public static readonly BindableProperty CornersProperty = BindableProperty.Create(nameof(Corners), typeof(RoundedCorners), typeof(AdvancedFrame), RoundedCorners.All);
        /// <summary>
        /// Defaults to 0f. The property is a float, so a double set from code must be cast.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(float), typeof(AdvancedFrame), 0f);

        public Color InnerBackground
        {
            get { return (Color)GetValue(InnerBackgroundProperty); }
            set { SetValue(InnerBackgroundProperty, value); }
        }

        public RoundedCorners RoundCornerType
        {
            get { return (RoundedCorners)GetValue(RoundCornerTypeProperty); }
            set { SetValue(RoundCornerTypeProperty, value); }
        }

        public RoundedCorners Corners
        {
            get { return (RoundedCorners)GetValue(CornersProperty); }
            set { SetValue(CornersProperty, value); }
        }

        public float Thickness
        {
            get { return (float)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
    }
}
