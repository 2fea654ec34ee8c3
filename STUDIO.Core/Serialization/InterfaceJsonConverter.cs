// Serializes an interface or base type by its runtime type, so concrete types round-trip by their own type
// (same "$type" format as DiscriminatedConverter; the discriminator defaults to the type name).
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Serialization
{
    public class InterfaceJsonConverter<T> : DiscriminatedConverter<T>
    {
    }
}
