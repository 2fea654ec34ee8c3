/*
 * Boolean-unions two PSubs and outputs the result as one PSub. SolveInstance duplicates both
 * inputs and passes the copies to a PSubBoolean. It wraps the union that PSubBoolean returns in a
 * new PSub and outputs it with the plane of input A.
 */
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Grasshopper.Kernel;
using System;
using System.Drawing;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Geometry.PSubs
{
    public class PSubBooleanUnion_Component : STUDIOLicensedComponent
    {
        public PSubBooleanUnion_Component() : base(
            "PSub Boolean Union",
            "Union",
            "Boolean Union two PSubs",
            "STUDIO",
            "PSub")
        { }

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
            GH_PSub psubAGoo = null;
            GH_PSub psubBGoo = null;

            // Both operands are required. If either is missing, the method returns and the output
            // stays empty.
            if (!DA.GetData(0, ref psubAGoo)) { return; }
            if (!DA.GetData(1, ref psubBGoo)) { return; }

            // The operands are duplicates, so nothing PSubBoolean does to them can reach the PSubs
            // that upstream components still hold.
            PSub psub1 = psubAGoo.Value.Duplicate();
            PSub psub2 = psubBGoo.Value.Duplicate();

            var booleanPsub = new PSubBoolean(psub1, psub2);

            var union = booleanPsub.GetUnion();

            // Only input A's Plane3d is carried to the output, and the plane attached to B is
            // dropped.
            var resultGoo = new GH_PSub(new PSub(union), psubAGoo.Plane3d);

            DA.SetData(0, resultGoo);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("ee51173d-5fd9-4d9b-a544-663ccd1943b7");

    }
}
