/*
 * Grasshopper component that intersects PSub A with PSub B through PSubBoolean.GetIntersection and
 * outputs the result as a new PSub on A's plane. Each input goes through Duplicate() before the
 * boolean runs. B's plane is never read, so the 2D geometry of both PSubs is combined as it
 * stands, with no transform between their planes.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.PSubs
{
    public class PSubBooleanIntersection_Component : STUDIOLicensedComponent
    {
        public PSubBooleanIntersection_Component()
          : base("PSub Boolean Intersection", "Inter", "Boolean Intersection two PSubs", "STUDIO", "PSub")
        { }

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
            GH_PSub planarSubdivisionA_GH = null;
            GH_PSub planarSubdivisionB_GH = null;
            if (!DA.GetData(0, ref planarSubdivisionA_GH)) { return; }
            // Both inputs are required, and if either is missing the solve ends with no output.
            if (!DA.GetData(1, ref planarSubdivisionB_GH)) { return; }

            PSub subdivisionA = planarSubdivisionA_GH.Value.Duplicate();

            PSub subdivisionB = planarSubdivisionB_GH.Value.Duplicate();

            // Only A's Plane3d reaches the output, so swapping the inputs changes which plane the
            // result is placed on whenever the two planes differ.
            var subdivisionIntersection = new GH_PSub(new PSub(new STUDIO.Core.Geometry.Subdivision.PSubBoolean(subdivisionA, subdivisionB).GetIntersection()), planarSubdivisionA_GH.Plane3d);

            DA.SetData(0, subdivisionIntersection);
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("c688f5d4-ce88-4a19-aa97-aee9d120645e");
    }
}
