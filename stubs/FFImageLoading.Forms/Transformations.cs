// Replaces the NuGet package "Xamarin.FFImageLoading.Transformations" (namespace FFImageLoading.Transformations),
// which NuGet does not serve here. src/ only imports the namespace (Exhibitor_Details.cs), so it holds one type of
// the package's, with nothing of it called.
namespace FFImageLoading.Transformations
{
    public class CircleTransformation
    {
    }
}
