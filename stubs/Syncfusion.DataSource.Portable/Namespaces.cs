// Stand-in for Syncfusion's data libraries: namespaces that the app's C# imports without using a
// type from them. Each only has to exist for the `using` lines to resolve.
namespace Syncfusion.DataSource.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.Data.Extensions
{
    internal static class NamespaceMarker { }
}
