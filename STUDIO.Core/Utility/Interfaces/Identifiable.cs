// Mixin interfaces for domain objects: identity, name, attributes.
using STUDIO.Core.DataStructures.Attributes;

namespace STUDIO.Core.Utility.Interfaces
{
    /// <summary>An object with a stable id.</summary>
    public interface Identifiable
    {
        Guid Id { get; set; }
    }

    /// <summary>An object with a display name.</summary>
    public interface INamed
    {
        string Name { get; set; }
    }

    /// <summary>An object that carries a key/value attribute collection.</summary>
    public interface IAttributable
    {
        AttributeCollection Attributes { get; set; }
    }
}
