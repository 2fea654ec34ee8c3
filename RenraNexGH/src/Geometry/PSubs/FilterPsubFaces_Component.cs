/*
 * Grasshopper component that selects the faces of a PSub that pass a user-supplied condition. It
 * outputs them both as Breps placed on the PSub's plane and as their Guids. SolveInstance filters
 * the Faces collection with the condition's Check and projects the same filtered sequence into the
 * two output lists.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class FilterPsubFaces_Component : STUDIOLicensedComponent
    {
        public FilterPsubFaces_Component() : base("Filter Psub Faces", "GetFace", "Get Faces in a PSub based on a condition", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.Subdivision.Face2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Faces", "F", "Faces", GH_ParamAccess.list);
            pManager.AddParameter(new Guid_Param(), "Face IDs", "I", "Face IDs", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivision_GH = new();
            GH_Condition<STUDIO.Core.Geometry.Subdivision.Face2d> conditionGoo = new();

            if (!DA.GetData(0, ref planarSubdivision_GH)) return;
            if (!DA.GetData(1, ref conditionGoo)) return;

            var condition = conditionGoo.Value;
            // Where is deferred, so the filter runs again for each SetDataList call; the Brep and
            // ID lists line up index by index as long as Check answers the same way for a face on
            // both passes.
            var faces = planarSubdivision_GH.Value.Faces.Where(e => condition.Check(e));

            // Each 2D face becomes a Brep through ToBrep with the PSub's Plane3d, so the output
            // geometry sits in that plane.
            DA.SetDataList(0, faces.Select(e => e.ToBrep(planarSubdivision_GH.Plane3d)));
            DA.SetDataList(1, faces.Select(e => e.Id));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0A2768BD-C153-4DD0-B5D1-431BCB7D2BC2");
    }
}
