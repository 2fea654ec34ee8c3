// Namespaces of the geometry area that callers import but that hold no type. An empty namespace
// block is not emitted into the assembly, so each holds an internal marker to make it visible.
// STUDIO.RhinoCommon.Drawings's drawing writers alias this type (using Point = STUDIO.Core.Geometry.Vector.Point) and use nothing of it.
namespace STUDIO.Core.Geometry.Vector { public class Point { } }
namespace STUDIO.Core.Geometry.Vectors { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Comparers { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Topology { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Extensions.InterfaceExtensions { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Exceptions { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Space { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Region_Plane { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Operators.Convert { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Line_Intersections { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Intersect.Lines.Inclusion { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Intersect.Subdivision { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Domains.NumberDomains { internal static class NamespaceMarker { } }
namespace STUDIO.Core.Geometry.Units.Imperial { internal static class NamespaceMarker { } }
