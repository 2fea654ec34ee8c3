// Namespaces of the data area (DataStructures, Serialization, Export, Visualization) that callers import but that hold no type otherwise.
// Each holds an internal marker type: a namespace with no type at all is not visible to referencing assemblies (CS0234).
namespace STUDIO.Core.DataStructures.Hierarchical { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Mapping { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Primitives { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Tables { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Widgets { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Trees.TreeGridViews { internal static class NamespaceMarker { } }
namespace STUDIO.Core.DataStructures.Trees.Ops.Sort { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Serialization.Interfaces { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Serialization.Discriminated.Converters { internal static class NamespaceMarker { } }
