// Stand-in for Syncfusion's list view: namespaces that the app's C# imports without using a type
// from them. Each only has to exist for the `using` lines to resolve.
namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceMarker { }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    internal static class NamespaceMarker { }
}
