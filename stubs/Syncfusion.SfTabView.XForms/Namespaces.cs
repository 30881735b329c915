// Stand-in for Syncfusion's tab view: namespaces that the app's C# imports (one through an alias)
// without using a type from them. Each only has to exist for the `using` lines to resolve.
namespace Syncfusion.SfTabView.XForms
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.XForms.Graphics
{
    internal static class NamespaceMarker { }
}
