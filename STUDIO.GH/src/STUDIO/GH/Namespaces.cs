// STUDIO.GH namespaces that kept callers import but that hold no type.
namespace STUDIO.GH.Attributes { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Components.Keyed.Mappings { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Core.Converters { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Types { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Utility { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Utility.Parameters { internal static class NamespaceMarker { } }
namespace STUDIO.GH.Wrappers { internal static class NamespaceMarker { } }
