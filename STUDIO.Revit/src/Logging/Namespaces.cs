// Imported by callers (RenraNex.Revit CompositeConverter) without using any type from it. An empty namespace block does not
// reach other assemblies (metadata only knows namespaces through their types), so it holds one internal marker.
namespace STUDIO.Revit.Logging { internal static class NamespaceMarker { } }
