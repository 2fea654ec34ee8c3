/*
 * Packs an XML document into an in-memory stream, and implementations are serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using System.IO;
using System.Xml;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Fim.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<IFimPacker>))]
    public interface IFimPacker
    {
        MemoryStream Pack(XmlDocument xmlDoc);
    }
}
