// Namespaces of the algorithms area that callers import but that hold no type. An empty namespace
// is not written to the assembly, so each holds one internal marker type to exist for other assemblies.
namespace STUDIO.Core.Algorithms.DomainSpaces { internal static class NamespaceMarker { } }
