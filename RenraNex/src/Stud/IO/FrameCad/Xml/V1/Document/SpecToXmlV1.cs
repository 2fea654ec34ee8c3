/*
 * Turns a FrameCadXmlSpec into a new XmlDocument whose root element is framecad_import, leaving
 * all content to a root converter built once in the constructor.
 */
using System.Xml;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Format;
using RenraNex.Stud.IO.FrameCad.Xml.V1.Converters;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Document;

public class SpecToXmlV1 : ISpecToXml
{
    private readonly RootConverter _root;

    public SpecToXmlV1()
    {
        // One formatter instance is shared by every converter in the chain; the chain is built the
        // same way as the one in XmlToSpecV1.
        var values = new XmlValueFormatter();
        var actions = new ToolActionConverter(values);
        var plan = new PlanConverter(new FrameConverter(new StickConverter(values), actions, values), values);

        _root = new RootConverter(plan, values);
    }

    public XmlDocument Build(FrameCadXmlSpec spec, XmlIoOptions opts)
    {
        var doc = new XmlDocument();
        
        var root = doc.CreateElement("framecad_import");
        doc.AppendChild(root);
        
        // The root is appended to the document before Write runs, so the converter writes its
        // children into an element already attached to the document.
        _root.Write(spec, root, opts);

        return doc;
    }
}
