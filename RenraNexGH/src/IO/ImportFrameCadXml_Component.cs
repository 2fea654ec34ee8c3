/*
 * Turns a FrameCad XML string into RenraNex structures. Member types come in as wrapped values and
 * are narrowed to stud member types. The XML-to-spec converter gets the active project's length
 * units and distance tolerance, and the spec importer gets the member types and the same
 * tolerance. Both are passed to one importer, whose Import call yields the structures that are
 * wrapped for the list output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.IO.FrameCad.Domain;
using RenraNex.Stud.IO.FrameCad.Domain.FromSpec;
using RenraNex.Projects;
using RenraNex.Stud.IO.FrameCad.Xml.Abstractions;
using RenraNex.Stud.IO.FrameCad.Xml.V1.Document;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.IO.FrameCad.Domain.Abstractions;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;

namespace RenraNexGH.IO
{
    public class ImportFrameCadXml_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public ImportFrameCadXml_Component() : base("Import FrameCad Xml", "FCadXml",
            "Import a frameCad Xml file", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Xml", "X", "Xml as string", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "MemberTypes", "MT", "Member Types", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string xml = "";
            List<GH_MemberType> memberTypes = new List<GH_MemberType>();
            // Both inputs are required: if either read reports failure, the solve stops and no
            // output is set.
            if (!DA.GetData(0, ref xml)) return;
            if (!DA.GetDataList(1, memberTypes)) return;

            // OfType drops any wrapped value that is null or is not a StudMemberType. The query is
            // lazy and first runs when AddRange copies it below.
            var memberTypesIEnumerable = memberTypes.Select(x => x.Value).OfType<StudMemberType>();

            // Units and tolerance are read from the active project at solve time, so the same XML
            // can import differently under another project setup.
            var units = RenraNexProject.ActiveProject.LengthUnits;
            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            // The same tolerance value goes to this converter and to the SpecImporter, so both
            // stages compare distances with one threshold.
            XmlToSpecV1 xmlToSpec = new XmlToSpecV1(units, tolerance);

            var memberTypesList = new List<StudMemberType>();
            memberTypesList.AddRange(memberTypesIEnumerable);
            var specImporter = new SpecImporter(memberTypesList, tolerance);
            var importer = new RenraNex.Stud.IO.FrameCad.XmlImporter(xmlToSpec, specImporter);

            // The returned collection is enumerated once, by the Select that wraps each structure
            // for output.
            var structures = importer.Import(xml);
            DA.SetDataList(0, structures.Select(s => new RenraNex.GH.Core.Params.GH_Structure(s)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{3EEE9617-31FC-4117-A7A1-9C9CF61AF218}");
    }
}
