// Stand-in for Syncfusion's gauge: a namespace that the app's C# imports without using a type from
// it; it only has to exist for the `using` line to resolve.
namespace Syncfusion.SfGauge
{
    internal static class NamespaceMarker { }
}
