// Stand-in for Telerik UI for Xamarin: a namespace that the app's C# imports without using a type
// from it; it only has to exist for the `using` line to resolve.
namespace Telerik.XamarinForms.Expander
{
    internal static class NamespaceMarker { }
}
