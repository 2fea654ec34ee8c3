/*
 * Computes the Boolean union of two PSubs. Duplicates of both input PSubs are handed to a
 * PSubBoolean. The union it returns is wrapped in a new PSub and then in a GH_PSub that carries
 * PSub A's plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using System;

namespace RenraNexGH.Geometry.PSubs
{
    public class PSubBooleanUnion_Component : STUDIOLicensedComponent
    {
        public PSubBooleanUnion_Component() : base("PSub Boolean Union", "Union", "Boolean Union two PSubs", "STUDIO", "PSub") { }
        /// <summary>
        /// Quarternary exposure places the component in the fourth group of its panel in the
        /// ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub A", "A", "PSub A", GH_ParamAccess.item);
            pManager.AddParameter(new PSub_Param(), "PSub B", "B", "PSub B", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "Union", "U", "Boolean Union PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub psubA = default;
            GH_PSub psubB = default;

            // Get data //
            if (!DA.GetData(0, ref psubA)) return;
            // Both PSubs are required, and if either is missing the solve stops with no output.
            if (!DA.GetData(1, ref psubB)) return;

            // Geometry //
            var psub1 = psubA.Value.Duplicate() as PSub;
            var psub2 = psubB.Value.Duplicate() as PSub;

            var booleanPsub = new PSubBoolean(psub1, psub2);

            // Only PSub A's plane is kept, and B's plane plays no part in the output.
            var psub = new GH_PSub(new PSub(booleanPsub.GetUnion()), psubA.Plane3d);

            // Set data //
            DA.SetData(0, psub);
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this Guid to find the component in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("ee51173d-5fd9-4d9b-a544-663ccd1943b7");
    }
}
