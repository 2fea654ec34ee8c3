// Namespaces of the algorithms area that callers import but that hold no type.
namespace STUDIO.Core.Algorithms.DomainSpaces { }
