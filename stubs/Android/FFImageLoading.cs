// Stand-in for Xamarin.FFImageLoading.Forms (FFImageLoading.Forms.Droid): Init readies its image renderer, which the app's pages never use.
namespace FFImageLoading.Forms.Droid
{
    public class CachedImageRenderer
    {
        public static void Init() { }
    }
}
