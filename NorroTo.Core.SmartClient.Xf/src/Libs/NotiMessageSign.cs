/*
 * AbsoluteLayout holding a message icon at its right edge, toward the top.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    public class NotiMessageSign : AbsoluteLayout
    {
        /// <summary>
        /// Static, so each new instance overwrites it and it refers to the most recently created
        /// icon.
        /// </summary>
        public static UnshrinkCachedImage imageIcon { get; set; }
        public NotiMessageSign()
        {
            imageIcon = new UnshrinkCachedImage()
            {
                Source = "msgmark.png",
                Aspect = Aspect.AspectFit
            };
            // Width and height are absolute, 20 off phones and 10 on phones; only position is
            // proportional.
            var sizeOfMessageIcon = Device.Idiom != TargetIdiom.Phone ? 20 : 10;
            AbsoluteLayout.SetLayoutBounds(imageIcon, new Rectangle(1, 0.2, sizeOfMessageIcon, sizeOfMessageIcon));
            AbsoluteLayout.SetLayoutFlags(imageIcon, AbsoluteLayoutFlags.PositionProportional);
            Children.Add(imageIcon);
        }
    }
}
