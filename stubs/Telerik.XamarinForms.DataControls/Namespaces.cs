// Stand-in for Telerik UI for Xamarin: namespaces that the app's C# imports without using a type
// from them. Each only has to exist for the `using` lines to resolve.
namespace Telerik.XamarinForms.DataControls.ListView.Commands
{
    internal static class NamespaceMarker { }
}

namespace Telerik.XamarinForms.DataControls.Calendar
{
    internal static class NamespaceMarker { }
}

namespace Telerik.XamarinForms.DataControls.RadialMenu
{
    internal static class NamespaceMarker { }
}

namespace Telerik.XamarinForms.DataControls.RadialMenu.Triggers
{
    internal static class NamespaceMarker { }
}
