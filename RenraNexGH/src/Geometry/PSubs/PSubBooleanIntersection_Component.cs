/*
 * Grasshopper component that intersects two PSubs and outputs the shared region as a new PSub. It
 * follows the same steps as the difference component: each input passes through Duplicate and a
 * PSubBoolean is built from the duplicates. GetIntersection supplies the result, which is placed
 * on A's plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class PSubBooleanIntersection_Component : STUDIOLicensedComponent
    {
        public PSubBooleanIntersection_Component() : base("PSub Boolean Intersection", "Inter", "Boolean Intersection two PSubs", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub A", "A", "PSub A", GH_ParamAccess.item);
            pManager.AddParameter(new PSub_Param(), "PSub B", "B", "PSub B", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "Difference", "D", "Boolean Difference PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivisionA = null;
            GH_PSub planarSubdivisionB = null;

            if (!DA.GetData(0, ref planarSubdivisionA)) return;
            if (!DA.GetData(1, ref planarSubdivisionB)) return;

            // The boolean tool is handed the duplicates, not the incoming instances.
            var PSubA = planarSubdivisionA.Value.Duplicate();
            var PSubB = planarSubdivisionB.Value.Duplicate();

            var booleanTool = new PSubBoolean(PSubA, PSubB);

            // A's Plane3d positions the output; B's plane is not consulted.
            var result = new GH_PSub(new PSub(booleanTool.GetIntersection()), planarSubdivisionA.Plane3d);

            DA.SetData(0, result);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// The lowercase Guid string parses the same as the uppercase ones used elsewhere; the
        /// value itself must stay fixed for saved definitions to find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c688f5d4-ce88-4a19-aa97-aee9d120645e");
    }
}
