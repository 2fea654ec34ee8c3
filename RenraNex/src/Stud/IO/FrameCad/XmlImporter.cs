/*
 * Turns an XML string into structures by handing the spec read by XmlToSpec to SpecToDomain.
 */
using RenraNex.Structures;
using RenraNex.Stud.IO.FrameCad.Domain.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using System.Collections.Generic;

namespace RenraNex.Stud.IO.FrameCad;

/// <summary>
/// Runs two stages: XML to spec, then spec to domain structures.
/// </summary>
public class XmlImporter
{
    /// <summary>
    /// Setters let either stage be swapped; Import reads them at call time.
    /// </summary>
    public IXmlToSpec       XmlToSpec   { get; set; }
    public ISpecToDomain    SpecToDomain { get; set; }

    public XmlImporter(IXmlToSpec xmlToSpec, ISpecToDomain specToDomain)
    {
        XmlToSpec = xmlToSpec;
        SpecToDomain = specToDomain;
    }

    public List<Structure> Import(string xml)
    {
        // Any exception here propagates, and SpecToDomain is not called.
        var spec = XmlToSpec.FromString(xml);
        return SpecToDomain.Import(spec);
    }
}
