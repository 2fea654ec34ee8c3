/*
 * Reads a stud CSV string, a frame plane and a list of member types, and imports them as one
 * structure through the Howick CSV importer. The active project's length units are used. The
 * result goes to a single item output. All three inputs are required.
 */
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.IO.Import.Csv;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using Rhino.Geometry;
using RenraNex.Stud.MemberTypes;

namespace RenraNexGH.IO
{
    public class ImportStudCsv_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public ImportStudCsv_Component() : base("Import Stud CSV", "ImportCSV",
            "Import a stud CSV to RenraNex", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("CSV", "C", "CSV as string", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Frame Plane", "P", "Frame plane", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "MemberTypes", "MT", "Member Types", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string csv = "";
            // Plane.Unset is only a placeholder: either GetData overwrites it or the solve returns
            // before it is used.
            Plane framePlane = Plane.Unset;
            List<GH_MemberType> memberTypes = new List<GH_MemberType>();
            if (!DA.GetData(0, ref csv)) return;
            if (!DA.GetData(1, ref framePlane)) return;
            if (!DA.GetDataList(2, memberTypes)) return;
            // Non-stud and null member types are filtered out lazily, so this query is enumerated
            // by the importer itself, not here.
            var memberTypesIEnumerable = memberTypes.Select(x => x.Value).OfType<StudMemberType>();

            // The Rhino plane is converted to the STUDIO plane type the importer takes. Units come
            // from the active project, not from the CSV.
            var structure = new HowickCsvImporter(framePlane.ToStudioPlane(), memberTypesIEnumerable, RenraNexProject.ActiveProject.LengthUnits)
                .ImportFromString(csv);
            // Unlike the XML import, this gives exactly one structure per solve, on an item
            // output.
            DA.SetData(0, new GH_Structure(structure));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("{4B952838-EFB9-48FB-8067-CFF1377A53C9}");
    }
}
