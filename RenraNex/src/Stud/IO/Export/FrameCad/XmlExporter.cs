/*
 * Builds an XML document from members in two steps and returns it without packing. SpecGenerator
 * turns the members into a spec in ExportUnits, and XmlBuilder renders that spec using unit and
 * tolerance options from the active project. The result is an XML export data object whose Name is
 * the file path from the options. The machine argument is not read.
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
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;

namespace RenraNex.Stud.IO.Export.FrameCad
{
    [Serializable]
    [JsonDerivedType(typeof(XmlExporter), "RenraNex.Stud.IO.Export.FrameCad.XmlExporter")]
    public class XmlExporter : MemberExporter
    {
        /// <summary>
        /// Serialized as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits ExportUnits { get; set; }

        public ISpecToXml XmlBuilder { get; set; }
        public IDomainToSpec SpecGenerator { get; set; }

        public XmlExporter(IDomainToSpec specGenerator, ISpecToXml xmlBuilder)
        {
            SpecGenerator = specGenerator;
            XmlBuilder = xmlBuilder;
        }

        public override IExportableData CreateExportData(RenraNex.Machines.IMachine machine, IEnumerable<Member> members,
            FabExportOptions options)
        {
            var xmlOptions = new XmlIoOptions(ExportUnits, RenraNexProject.ActiveProject.LengthUnits, RenraNexProject.ActiveProject.DistanceTolerance);
            var spec = SpecGenerator.Create(members, ExportUnits, options);
            var xmlDoc = XmlBuilder.Build(spec, xmlOptions);

            // The path from the options is used as given, and no extension is added here.
            return new XML(xmlDoc)
            {
                Name = options.GetFilePath(members)
            };
        }
    }
}
