using FFImageLoading.Forms;

namespace NorroTo.Core.SmartClient.Xf.Libs
{
    /// <summary>
    /// A cached image that keeps its size when its source changes.
    /// </summary>
    public class UnshrinkCachedImage : CachedImage
    {
    }
}
