/*
 * Builds an XML document from the spec object under XML I/O options, and implementations are
 * serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Stud.IO.FrameCad.Spec;
using System.Text.Json.Serialization;
using System.Xml;

namespace RenraNex.Stud.IO.FrameCad.Xml.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<ISpecToXml>))]
    public interface ISpecToXml
    {
        XmlDocument Build(FrameCadXmlSpec spec, XmlIoOptions ctx);
    }
}
