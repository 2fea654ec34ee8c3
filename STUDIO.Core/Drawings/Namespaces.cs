// Namespaces of the drawings area that callers import but that hold no type.
namespace STUDIO.Core.Drawings.Documents { }
namespace STUDIO.Core.Drawings.Generators.Tags { }
