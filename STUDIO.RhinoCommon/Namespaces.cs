// Namespaces that callers import but that hold no type of their own.
namespace STUDIO.RhinoCommon.Drawings.Generators
{
    internal static class NamespaceMarker { }
}

namespace STUDIO.RhinoCommon.UI.Commands
{
    internal static class NamespaceMarker { }
}

namespace STUDIO.RhinoCommon.Documents
{
    internal static class NamespaceMarker { }
}
