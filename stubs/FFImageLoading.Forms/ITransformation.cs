// Stand-in for FFImageLoading's ITransformation (namespace FFImageLoading.Work): what
// CachedImage.Transformations holds. No picture is loaded, so nothing is transformed. (The namespace
// also makes `using FFImageLoading;` resolve.)
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
