// Stand-in for Syncfusion's navigation drawer: the app declares and imports the namespace
// Syncfusion.SfNavigationDrawer.XForms but uses no type from it; it only has to exist.
namespace Syncfusion.SfNavigationDrawer.XForms
{
    internal static class NamespaceMarker { }
}
