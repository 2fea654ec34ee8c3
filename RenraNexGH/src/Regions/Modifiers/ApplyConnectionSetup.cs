/*
 * Grasshopper component that turns up to four optional MemberConnectionPair conditions into a
 * ConnectionSetup and outputs it wrapped as a region member modifier. Each condition decides
 * connections with one group of members: those in the same face, those on edges of the same face,
 * those on edges of other faces and those in other faces. SolveInstance reads the inputs by index,
 * so the order registered here fixes which condition lands in which ConnectionSetup property. A
 * condition whose wrapper or value is null is replaced by a TrueCondition.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Utility;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/ApplyConnectionSetup.
    /// </summary>
    public class ApplyConnectionSetup : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public ApplyConnectionSetup() : base("[MOD] Connection Setup", "ConSetup", "Controls which connections get created for a region member", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face", "F", "Condition to determine whether to connect with members in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Same Face Edges", "E", "Condition to determine whether to connect with members on edges in the same face.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Edges", "OE", "Condition to determine whether to connect with members on edges in other faces.", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Other Faces", "OF", "Condition to determine whether to connect with members in other faces.", GH_ParamAccess.item);
            // Marks all four inputs optional so the component still solves with none connected.
            // The loop covers every parameter registered above it.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The wrappers are pre-created so each GetData call has a target. Their return values
            // are ignored, and the null checks below decide the fallback.
            GH_Condition<MemberConnectionPair> gH_SameFaceCondition = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> gH_SameFaceEdgesCondition = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> gH_OtherEdgesCondition = new GH_Condition<MemberConnectionPair>();
            GH_Condition<MemberConnectionPair> gH_OtherFacesCondition = new GH_Condition<MemberConnectionPair>();

            DA.GetData(0, ref gH_SameFaceCondition);
            DA.GetData(1, ref gH_SameFaceEdgesCondition);
            DA.GetData(2, ref gH_OtherEdgesCondition);
            DA.GetData(3, ref gH_OtherFacesCondition);

            // The ?. and ?? pair maps either a null wrapper or a null Value to a new
            // TrueCondition, so each of the four properties always receives a non-null condition.
            var connectionSetup = new ConnectionSetup()
            {
                SameFace = gH_SameFaceCondition?.Value ?? new TrueCondition<MemberConnectionPair>(),
                SameFaceEdges = gH_SameFaceEdgesCondition?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherEdges = gH_OtherEdgesCondition?.Value ?? new TrueCondition<MemberConnectionPair>(),
                OtherFaces = gH_OtherFacesCondition?.Value ?? new TrueCondition<MemberConnectionPair>()
            };

            // The fully qualified name is needed because this component class is also called
            // ApplyConnectionSetup. Inside the class, the simple name would resolve to the
            // component itself.
            GH_RegionMemberModifier gH_Modifier = new GH_RegionMemberModifier(new RenraNex.Regions.Modifiers.ApplyConnectionSetup(connectionSetup));

            DA.SetData(0, gH_Modifier);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("E6D6D03E-658F-4CFE-8635-D061594F396B");
    }
}
