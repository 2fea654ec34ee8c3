// Namespaces of the drawings area that callers import but that hold no type. An empty namespace is
// not written to the assembly, so each holds one internal marker type to exist for other assemblies.
namespace STUDIO.Core.Drawings.Documents { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Drawings.Generators.Tags { internal static class NamespaceMarker { } }
