/*
 * Subtracts planar subdivision B from A and outputs the difference as a new planar subdivision.
 * Both inputs are duplicated and handed to a PSubBoolean. Its GetDifference result is wrapped in a
 * PSub and paired with A's plane.
 */
namespace RenraNexGH.Geometry
{
    using System;
    using STUDIO.Core.Geometry.Subdivision;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using Params;

    public class PSubBooleanDifference_Component : STUDIOLicensedComponent
    {
        public PSubBooleanDifference_Component()
          : base("PSub Boolean Difference", "Diff", "Boolean Difference one PSub from another", "RenraNex", "08_Geometry")
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "A", "Planar Subdivision A", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "B", "Planar Subdivision B", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Difference", "D", "Boolean Difference", Grasshopper.Kernel.GH_ParamAccess.item);
        }


        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Params.GH_PlanarSubdivision paramA = null;
            Params.GH_PlanarSubdivision paramB = null;

            // Both subdivisions are required. If either is missing, the solve stops before any
            // boolean work.
            if (!DA.GetData(0, ref paramA)) return;
            if (!DA.GetData(1, ref paramB)) return;

            // Only A's plane is kept for the result. B's Plane3d is never read, so the output is
            // expressed in A's plane whatever B carries.
            var planeHolder = paramA.Plane3d;

            // The boolean operates on the Duplicate results, not on the input Values directly.
            PSub pSubA = paramA.Value.Duplicate();
            PSub pSubB = paramB.Value.Duplicate();

            // Operand order matters for a difference: A goes first and B second. Swapping the
            // inputs changes which region is removed.
            PSubBoolean bool_op = new PSubBoolean(pSubA, pSubB);

            // The raw difference result is wrapped in a new PSub before it is paired with the
            // plane for output.
            var resultPSub = new PSub(bool_op.GetDifference());

            var ghParam = new Params.GH_PlanarSubdivision(resultPSub, planeHolder);


            DA.SetData(0, ghParam);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("9D8795C4-B6F8-4B90-A44A-34C981AEF780");
    }
}
