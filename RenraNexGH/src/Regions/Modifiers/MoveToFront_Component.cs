/*
 * Grasshopper component that has no inputs and emits a region member modifier containing a new
 * MoveToFront. It mirrors MoveToBack_Component apart from the modifier type, names and GUID.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/MoveToFront.
    /// </summary>
    public class MoveToFront_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public MoveToFront_Component() : base("[MOD] Move To Front", "Front", "Moves a member from the center to the front face of the region", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // This is the only output, and item access means a single wrapped modifier per
            // solution.
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new MoveToFront is made each time SolveInstance runs. It is wrapped in
            // GH_RegionMemberModifier so it can travel through RegionMemberModifier_Param wires to
            // a member setup's modifier list.
            GH_RegionMemberModifier gH_Modifier = new GH_RegionMemberModifier(new MoveToFront());

            // Writes that wrapper to output index 0.
            DA.SetData(0, gH_Modifier);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("16405729-45E6-4172-A390-D87D6404B9E6");
    }
}
