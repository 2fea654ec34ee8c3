/*
 * Creates a kit from a list of members, and implementations are serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Members;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Initializers
{
    [JsonConverter(typeof(DiscriminatedConverter<IKitInitializer>))]
    public interface IKitInitializer
    {
        Kit Initiate(List<Member> members);
    }
}
