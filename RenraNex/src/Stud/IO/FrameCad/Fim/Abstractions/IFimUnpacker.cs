/*
 * Reads any stream back into an XML document, and implementations are serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using System.IO;
using System.Xml;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Fim.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<IFimUnpacker>))]
    public interface IFimUnpacker
    {
        XmlDocument Unpack(Stream fimStream);
    }
}
