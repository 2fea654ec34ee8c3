/*
 * Intersects two planar subdivisions and outputs their common region as a new planar subdivision.
 * Both inputs are duplicated and handed to a PSubBoolean. Its GetIntersection result is wrapped in
 * a PSub and paired with A's plane.
 */
namespace RenraNexGH.Geometry
{
    using System;
    using STUDIO.Core.Geometry.Subdivision;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using Params;
    public class PSubBooleanIntersection_Component : STUDIOLicensedComponent
    {
        public PSubBooleanIntersection_Component()
          : base("PSub Boolean Intersection", "Inter", "Boolean Intersection two PSubs", "RenraNex", "08_Geometry")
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

            // Both subdivisions are required. If either read fails, the solve stops before the
            // boolean runs.
            if (!DA.GetData(0, ref paramA)) return;
            if (!DA.GetData(1, ref paramB)) return;

            // The result takes A's Plane3d. B's plane is never read, so the output is expressed in
            // A's plane even when the inputs are swapped.
            var planeHolder = paramA.Plane3d;

            // The boolean operates on the Duplicate results, not on the input Values directly.
            PSub pSubA = paramA.Value.Duplicate();
            PSub pSubB = paramB.Value.Duplicate();

            PSubBoolean bool_op = new PSubBoolean(pSubA, pSubB);

            // The raw intersection result is wrapped in a new PSub so that it can be packed into
            // the output parameter.
            var resultPSub = new PSub(bool_op.GetIntersection());

            var ghParam = new Params.GH_PlanarSubdivision(resultPSub, planeHolder);


            // A single subdivision is emitted per solve, since both inputs and the output use item
            // access.
            DA.SetData(0, ghParam);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("c688f5d4-ce88-4a19-aa97-aee9d120645e");
    }
}
