/*
 * Writes a value under a parent XML element and reads one back from an element.
 */
using System.Xml;

namespace RenraNex.Stud.IO.FrameCad.Xml.Abstractions
{
    public interface IXmlConverter<T>
    {
        void Write(T spec, XmlElement parent, XmlIoOptions ctx);
        T Read(XmlElement e, XmlIoOptions opts);
    }
}
