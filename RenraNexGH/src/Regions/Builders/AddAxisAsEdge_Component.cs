/*
 * Grasshopper component with no inputs that emits one region member modifier. Each solve wraps a
 * fresh AddAxisAsEdge in a GH_RegionMemberModifier and sets it on the only output, for use
 * downstream in region building.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino.Geometry;

using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders.Modifiers;

namespace RenraNexGH.Regions.Builders
{
    public class AddAxisAsEdge_Component : STUDIOLicensedComponent
    {
        public AddAxisAsEdge_Component() :
            base(
                "[MOD] Add Axis As Edge",
                "AxisEdge",
                "Adds a member axis as an edge in the region psub",
                "RenraNex",
                "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// No inputs are registered, so the modifier carries no settings and every solve produces
        /// an equivalent object.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Output index 0 is the Modifier parameter registered above.
            DA.SetData(0, new GH_RegionMemberModifier(new AddAxisAsEdge()));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("EDCDB00D-79AE-40F5-8C52-1992D0683389");
    }
}
