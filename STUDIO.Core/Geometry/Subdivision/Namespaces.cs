// Namespaces of the subdivision and ray area that callers import but that hold no type.
namespace STUDIO.Core.Geometry.Rays { }
namespace STUDIO.Core.Geometry.Rays.Generators.Points { }
namespace STUDIO.Core.Geometry.Subdivision.Strategies { }
namespace STUDIO.Core.Geometry.Subdivision.PSubOperators { }
