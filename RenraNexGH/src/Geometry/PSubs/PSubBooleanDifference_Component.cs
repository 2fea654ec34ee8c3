/*
 * Grasshopper component that subtracts PSub B from PSub A and outputs the difference as a new
 * PSub. Both inputs go through Duplicate before a PSubBoolean tool is built from them.
 * GetDifference produces the result, and the output is placed on A's plane.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class PSubBooleanDifference_Component : STUDIOLicensedComponent
    {
        public PSubBooleanDifference_Component() : base("PSub Boolean Difference", "Diff", "Boolean Difference one PSub from another", "STUDIO", "PSub")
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

            // The boolean tool receives the objects returned by Duplicate, not the values held by
            // the input goo.
            var PSubA = planarSubdivisionA.Value.Duplicate();
            var PSubB = planarSubdivisionB.Value.Duplicate();

            var booleanTool = new STUDIO.Core.Geometry.Subdivision.PSubBoolean(PSubA, PSubB);

            // Only A's Plane3d is used for the output; B's plane is never read.
            var result = new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(booleanTool.GetDifference()), planarSubdivisionA.Plane3d);

            DA.SetData(0, result);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// ComponentGuid identifies the component type in saved Grasshopper definitions, so it must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9D8795C4-B6F8-4B90-A44A-34C981AEF780");
    }
}
