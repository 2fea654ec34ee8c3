/*
 * Parses an XML string into the spec object, and implementations are serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Stud.IO.FrameCad.Spec;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.IO.FrameCad.Xml.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<IXmlToSpec>))]
    public interface IXmlToSpec
    {
        FrameCadXmlSpec FromString(string xml);
    }
}
