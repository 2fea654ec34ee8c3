/*
 * Grasshopper component with no inputs that outputs one region member modifier wrapping a new
 * MoveToBack. MoveToFront_Component has the same shape and differs only in the modifier it
 * creates, its names and its GUID.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/MoveToBack.
    /// </summary>
    public class MoveToBack_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public MoveToBack_Component() : base("[MOD] Move To Back", "Back", "Moves a member from the center to the back face of the region", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The modifier leaves through this single item output at index 0.
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // No inputs are read, so the modifier is built with its parameterless constructor on
            // each solution.
            GH_RegionMemberModifier gH_Modifier = new GH_RegionMemberModifier(new MoveToBack());

            // Sets output 0, which carries the wrapped modifier.
            DA.SetData(0, gH_Modifier);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("EFE814B7-B372-419E-8C5E-A6FC01FA06BE");
    }
}
