// Namespaces of the subdivision and ray area that callers import but that hold no type. An empty namespace
// is not written to the assembly, so each holds one internal marker type to exist for other assemblies.
namespace STUDIO.Core.Geometry.Rays { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Rays.Generators.Points { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Subdivision.Strategies { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Subdivision.PSubOperators { internal static class NamespaceMarker { } }
