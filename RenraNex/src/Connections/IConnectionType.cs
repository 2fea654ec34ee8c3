/*
 * Connection type contract, serialized by concrete type through a discriminated converter.
 */
using RenraNex.Model;

using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;

using RenraNex.Members;

using System.Text.Json.Serialization;

namespace RenraNex.Connections
{
  [JsonConverter(typeof(DiscriminatedConverter<IConnectionType>))]
  public interface IConnectionType : IComponentType<Connection, IConnectionType>
  {
    /// <summary>
    /// Decides whether this type takes priority for the given member at the given connection.
    /// </summary>
    bool IsHighestPriority(Member member, Connection connection);
  }
}
