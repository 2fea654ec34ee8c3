/*
 * Grasshopper component that tests every face of a PSub with a Face2d condition. It outputs the
 * passing faces as Breps placed on the PSub's plane, with their IDs in a parallel list.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Linq;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Geometry.PSubs
{
    public class FilterPsubFaces_Component : STUDIOLicensedComponent
    {
        public FilterPsubFaces_Component() : base("Filter Psub Faces", "GetFace", "Get Faces in a PSub based on a condition", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Faces", "F", "Faces", GH_ParamAccess.list);
            pManager.AddParameter(new Guid_Param(), "Face IDs", "I", "Face IDs", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = new GH_PSub();
            GH_Condition<Face2d> conditionGH = new GH_Condition<Face2d>();
            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            if (!DA.GetData(1, ref conditionGH)) { return; }

            ICondition<Face2d> condition = conditionGH.Value;

            // Where is lazy, so this query runs again for each SetDataList call below and Check is
            // called twice per face. Both outputs walk the faces in the same order, so index i of
            // Faces and of Face IDs names the same face as long as the condition gives the same
            // answer both times.
            var filteredFaces = planarSubdivision_GH.Value.Faces.Where(e => condition.Check(e));

            // ToBrep is given the PSub's Plane3d so each 2D face is placed in 3D on that plane.
            DA.SetDataList(0, filteredFaces.Select(e => e.ToBrep(planarSubdivision_GH.Plane3d)));
            DA.SetDataList(1, filteredFaces.Select(e=>e.Id));

        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0A2768BD-C153-4DD0-B5D1-431BCB7D2BC2");
    }
}
