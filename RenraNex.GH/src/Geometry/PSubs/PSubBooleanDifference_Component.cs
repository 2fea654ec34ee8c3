/*
 * Grasshopper component that subtracts PSub B from PSub A with PSubBoolean.GetDifference and
 * outputs the result as a new PSub on A's plane. Both inputs are passed through Duplicate() before
 * the boolean runs. B's plane is never read, so B's 2D geometry is combined with A's as it stands,
 * with no transform between the two planes.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.PSubs
{
    public class PSubBooleanDifference_Component : STUDIOLicensedComponent
    {
        public PSubBooleanDifference_Component()
          : base("PSub Boolean Difference", "Diff", "Boolean Difference one PSub from another", "STUDIO", "PSub")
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
            // Both inputs are required, and a missing one ends the solve with no output.
            if (!DA.GetData(0, ref planarSubdivisionA_GH)) { return; }
            if (!DA.GetData(1, ref planarSubdivisionB_GH)) { return; }

            PSub subdivisionA = planarSubdivisionA_GH.Value.Duplicate();

            PSub subdivisionB = planarSubdivisionB_GH.Value.Duplicate();

            // Order matters: A is the PSub subtracted from, and its Plane3d is the only plane
            // carried to the output.
            var subdivisionDifference = new GH_PSub(new PSub(new STUDIO.Core.Geometry.Subdivision.PSubBoolean(subdivisionA, subdivisionB).GetDifference()), planarSubdivisionA_GH.Plane3d);

            DA.SetData(0, subdivisionDifference);

        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override System.Guid ComponentGuid => new System.Guid("9D8795C4-B6F8-4B90-A44A-34C981AEF780");
    }
}
