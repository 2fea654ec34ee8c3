/*
 * Exports members as a .fim file through three injected collaborators, called in a fixed order.
 * SpecGenerator turns the members into a spec in ExportUnits. XmlBuilder renders that spec as an
 * XML document, with unit and tolerance options taken from the active project. FimPacker then
 * packs the document into a memory stream, which is returned with the path from the options and a
 * .fim extension. The machine argument is not read.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.IO.Export;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.IO.FrameCad.Domain.Abstractions;
using RenraNex.Stud.IO.FrameCad.Fim.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;

namespace RenraNex.Stud.IO.Export.FrameCad
{
    [Serializable]
    [JsonDerivedType(typeof(FimExporter), "RenraNex.Stud.IO.Export.FrameCad.FimExporter")]
    public class FimExporter : MemberExporter
    {
        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))] public LengthUnits ExportUnits { get; set; }

        public ISpecToXml XmlBuilder { get; set; }
        public IDomainToSpec SpecGenerator { get; set; }

        public IFimPacker FimPacker { get; set; }

        public FimExporter(IDomainToSpec specGenerator, ISpecToXml xmlBuilder, IFimPacker fimPacker)
        {
            SpecGenerator = specGenerator;
            XmlBuilder = xmlBuilder;
            FimPacker = fimPacker;
        }

        public override IExportableData CreateExportData(RenraNex.Machines.IMachine machine, IEnumerable<Member> members,
            FabExportOptions options)
        {
            // The builder receives both the export units and the project's own units, together
            // with the project's distance tolerance.
            var xmlOptions = new XmlIoOptions(ExportUnits, RenraNexProject.ActiveProject.LengthUnits,
                RenraNexProject.ActiveProject.DistanceTolerance);
            // Each step uses the previous step's result. The collaborators are set in the
            // constructor, but because the properties are settable, a null value here throws at
            // the call.
            var spec = SpecGenerator.Create(members, ExportUnits, options);
            var xmlDoc = XmlBuilder.Build(spec, xmlOptions);
            var memoryStream = FimPacker.Pack(xmlDoc);

            return new StreamExportableData(options.GetFilePath(members), ".fim", memoryStream);
        }
    }
}
