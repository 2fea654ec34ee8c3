/*
 * Grasshopper component with no inputs that emits a single region member modifier wrapping a new
 * AddAxisAsEdge instance. It can be used wherever a RegionMemberModifier_Param is accepted, such
 * as the Modifiers list of CreateMemberSetup.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/AddAxisAsEdge.
    /// </summary>
    public class AddAxisAsEdge_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public AddAxisAsEdge_Component() : base("[MOD] Add Axis As Edge", "AxisEdge", "Adds a member axis as an edge in the region psub", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // This is the only output, at index 0, and SolveInstance fills it. Item access means
            // one modifier per solution.
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // With no inputs the component solves once, so each recompute creates a fresh
            // AddAxisAsEdge wrapped in GH_RegionMemberModifier.
            GH_RegionMemberModifier gH_Modifier = new GH_RegionMemberModifier(new AddAxisAsEdge());

            // Index 0 matches the single output registered above.
            DA.SetData(0, gH_Modifier);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("EDCDB00D-79AE-40F5-8C52-1992D0683389");
    }
}
