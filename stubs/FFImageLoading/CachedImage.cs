// Stand-in for FFImageLoading.Forms: CachedImage is shown as a plain Xamarin.Forms image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image { }

    // A file name or URI string to an ImageSource.
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
    }
}

namespace FFImageLoading
{
    // FFImageLoading's image service; here so that `using FFImageLoading;` compiles (nothing in it is used).
    public static class ImageService { }
}

namespace FFImageLoading.Work
{
    // FFImageLoading's cache kinds; here so that `using FFImageLoading.Work;` compiles (nothing in it is used).
    public enum CacheType { Memory, Disk, All, None }
}
