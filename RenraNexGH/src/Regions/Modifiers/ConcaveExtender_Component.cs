/*
 * Grasshopper component taking no input that produces a single region member modifier holding a
 * new ConcaveExtender, to be combined with other modifiers in a member setup.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/ConcaveExtender.
    /// </summary>
    public class ConcaveExtender_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public ConcaveExtender_Component() : base("[MOD] Concave Extender", "ExConcave", "Extend member axis if angle with adjacent edge is concave", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 is typed RegionMemberModifier_Param, so it can feed the Modifiers list
            // input of CreateMemberSetup.
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Because there are no inputs, Grasshopper solves once per solution, and each run
            // builds a new ConcaveExtender wrapped for output.
            GH_RegionMemberModifier gH_Modifier = new GH_RegionMemberModifier(new ConcaveExtender());

            // Index 0 is the one output registered above.
            DA.SetData(0, gH_Modifier);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("63125488-DA7A-4D26-BDA5-99D10DF042C1");
    }
}
