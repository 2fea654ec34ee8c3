/*
 * Merges two planar subdivisions into one and outputs the union as a new planar subdivision. Both
 * inputs are duplicated and handed to a PSubBoolean. Its GetUnion result is wrapped in a PSub and
 * paired with A's plane.
 */
namespace RenraNexGH.Geometry
{
    using STUDIO.Core.Geometry.Subdivision;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using System;
    using Params;

    public class PSubBooleanUnion_Component : STUDIOLicensedComponent
    {
        public PSubBooleanUnion_Component()
          : base("PSub Boolean Union", "Union", "Boolean Union two PSubs", "RenraNex", "08_Geometry")
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "A", "Planar Subdivision A", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "B", "Planar Subdivision B", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Union", "U", "Boolean Union", Grasshopper.Kernel.GH_ParamAccess.item);
        }


        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Params.GH_PlanarSubdivision paramA = null;
            Params.GH_PlanarSubdivision paramB = null;

            // Both subdivisions are required. A missing input ends the solve before any boolean
            // work.
            if (!DA.GetData(0, ref paramA)) return;
            if (!DA.GetData(1, ref paramB)) return;

            // The union is tied to A's Plane3d. B's plane is not consulted, so the output is
            // expressed in A's plane whatever B carries.
            var planeHolder = paramA.Plane3d;

            // The boolean operates on the Duplicate results, not on the input Values directly.
            PSub pSubA = paramA.Value.Duplicate();
            PSub pSubB = paramB.Value.Duplicate();

            PSubBoolean bool_op = new PSubBoolean(pSubA, pSubB);

            // The raw union result is wrapped in a new PSub before it is paired with the plane.
            var resultPSub = new PSub(bool_op.GetUnion());

            var ghParam = new Params.GH_PlanarSubdivision(resultPSub, planeHolder);

            // A single subdivision is emitted per solve, since both inputs and the output use item
            // access.
            DA.SetData(0, ghParam);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("ee51173d-5fd9-4d9b-a544-663ccd1943b7");
    }
}
