// Stand-in for Telerik UI for Xamarin: namespaces that the app's C# imports without using a type
// from them. Each only has to exist for the `using` lines to resolve.
namespace Telerik.XamarinForms
{
    internal static class NamespaceMarker { }
}

namespace Telerik.XamarinForms.Common.Data
{
    internal static class NamespaceMarker { }
}
