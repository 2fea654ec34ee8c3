/*
 * A connection detail that contributes start and end extensions to a member's axis.
 */
using RenraNex.Members;
using RenraNex.Model;

using STUDIO.Core.Serialization.Discriminated;

using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
  [JsonConverter(typeof(DiscriminatedConverter<IAxisAdjuster>))]
  public interface IAxisAdjuster : IComponentDetail<Connection>
  {
    /// <summary>
    /// The extensions are passed by ref, so an implementation can read and update the caller's
    /// running values.
    /// </summary>
    void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension);
  }
}
