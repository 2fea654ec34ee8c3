/*
 * Reads a framecad_import XML document from a string, stream or file into a FrameCadXmlSpec. Each
 * entry point loads an XmlDocument made by CreateSecureDoc and hands it to Read. Read checks the
 * root name, takes the file's length units from drawing_info, and packs those units together with
 * the target units and tolerance given to the constructor into an XmlIoOptions for the root
 * converter. The converter chain shares one value formatter, as in SpecToXmlV1.
 */
using System;
using System.IO;
using System.Xml;
using STUDIO.Core.Geometry.Units;
using RenraNex.Stud.IO.FrameCad.Spec;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Format;
using RenraNex.Stud.IO.FrameCad.Xml.Utilities;
using RenraNex.Stud.IO.FrameCad.Xml.V1.Converters;

namespace RenraNex.Stud.IO.FrameCad.Xml.V1.Document;

public class XmlToSpecV1 : IXmlToSpec
{
    private readonly RootConverter _root;
    private readonly LengthUnits    _targetUnits;
    private readonly double        _tolerance;

    public XmlToSpecV1(LengthUnits targetUnits, double tolerance)
    {
        _targetUnits = targetUnits;
        _tolerance = tolerance;
        
        var values = new XmlValueFormatter();
        var actions = new ToolActionConverter(values);
        var plan = new PlanConverter(new FrameConverter(new StickConverter(values), actions, values), values);

        _root = new RootConverter(plan, values);
    }

    #region IXmlToSpec implementation
    public FrameCadXmlSpec FromString(string xml)
    {
        var doc = CreateSecureDoc();
        doc.LoadXml(xml);
        return Read(doc);
    }

    public FrameCadXmlSpec FromStream(Stream stream)
    {
        var doc = CreateSecureDoc();
        doc.Load(stream);
        return Read(doc);
    }

    public FrameCadXmlSpec FromFile(string path)
    {
        // The stream is disposed when FromFile returns, which is after FromStream has loaded and
        // converted the whole document.
        using var fileStream = File.OpenRead(path);

        return FromStream(fileStream);
    }
    #endregion


    /// <summary>
    /// With XmlResolver set to null, external resources that the document refers to are not
    /// fetched; PreserveWhitespace keeps whitespace text nodes in the loaded tree.
    /// </summary>
    private static XmlDocument CreateSecureDoc() =>
        new()
        {
            PreserveWhitespace = true,
            XmlResolver = null
        };
    
    private FrameCadXmlSpec Read(XmlDocument doc)
    {
        var root    = GetRootElement(doc, "framecad_import");
        var userHandoffOptions = new XmlIoOptions(
                _targetUnits,
                GetXmlUnits(root),
                _tolerance
                );
        
        return _root.Read(root, userHandoffOptions);
    }
    
    // ReSharper disable once SuggestBaseTypeForParameter
    private static XmlElement GetRootElement(XmlDocument doc, string expectedName)
    {
        XmlElement root = doc.DocumentElement ?? throw new XmlReadException(null, "Missing document element.");
        
        // The name is compared ordinally but ignoring case, so FRAMECAD_IMPORT is accepted as
        // well.
        if (!root.Name.Equals(expectedName, StringComparison.OrdinalIgnoreCase))
            throw new
                XmlReadException(root, $"Expected root <{expectedName}>, found <{root.Name}>.");

        return root;
    }
    
    private static LengthUnits GetXmlUnits(XmlElement root)
    {
        var drawing = root.ReqChild("drawing_info");
        var str  = drawing.ReqAttr("units");
        if (string.IsNullOrWhiteSpace(str))
            throw new XmlReadException(drawing, "Missing units attribute on <drawing_info>.");

        // Parsing ignores case, so "metric" and "IMPERIAL" both match; a numeric string also
        // parses, and one that is neither Imperial nor Metric reaches the throwing arm below.
        if (!Enum.TryParse(str, true, out XmlUnits xmlUnits))
            throw new XmlReadException(drawing, $"Invalid units '{str}'.");

        return xmlUnits switch
        {
            XmlUnits.Imperial => LengthUnits.Inches,
            XmlUnits.Metric => LengthUnits.Millimeters,
            _ => throw new XmlReadException(drawing, $"Invalid XML units '{xmlUnits}'.")
        };
    }
}
