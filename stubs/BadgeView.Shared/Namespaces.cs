// Stand-in for the BadgeView plugin: the app declares and imports its namespaces but uses no type
// from them; they only have to exist.
namespace BadgeView.Shared
{
    internal static class NamespaceMarker { }
}

namespace BadgeView.Forms.Plugin.Abstractions
{
    internal static class NamespaceMarker { }
}
