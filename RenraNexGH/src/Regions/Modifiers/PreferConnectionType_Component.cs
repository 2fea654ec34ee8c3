/*
 * Produces a region member modifier that prefers a given connection type, gated by a condition
 * over member–connection pairs. The connection type is required. The condition is optional; when
 * it is absent or its Value is null, a TrueCondition over MemberConnectionPair is passed instead.
 * The modifier is wrapped in a goo for the single output.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Modifiers;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Modifiers
{
    public class PreferConnectionType_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        public PreferConnectionType_Component()
          : base("[MOD] Prefer Connection Type", "PrefCT", "Sets the preferred connection type of the members connections", 
                "RenraNex", "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Preferred connection type", GH_ParamAccess.item);

            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Member-Connection Condition", "C", "Member-Connection Condition", GH_ParamAccess.item);
            // Only the condition is optional; the connection type input must supply data.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var conType = new GH_ConnectionType();
            // A missing connection type stops the solve with no output.
            if (!DA.GetData(0, ref conType)) return;

            var conFilter = new GH_Condition<MemberConnectionPair>();
            // The return value is ignored: with no input, conFilter keeps its freshly constructed
            // goo, and a null Value falls through to the TrueCondition below.
            DA.GetData(1, ref conFilter);
            var condition = conFilter.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<MemberConnectionPair>();

            // The constructor takes the connection type first, then the condition.
            var modifier = new RenraNex.Regions.Modifiers.PreferConnectionType(conType.Value, condition);
            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("0655346E-7D5B-4DC4-864B-7E652F6BD36F");
    }
}
