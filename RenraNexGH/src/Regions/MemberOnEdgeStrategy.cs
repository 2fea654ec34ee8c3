/*
 * Builds an edge strategy for the region tools from an optional member builder and two optional
 * flags. SolveInstance reads the three inputs, falls back to a new MemberBuilder when no builder
 * value arrives, and copies both flags onto a MemberOnEdge instance. The result is wrapped and
 * emitted as the single Strategy output.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using RenraNex.Regions.Strategies.Edge;
using System.Drawing;
using RenraNex.Members;

namespace RenraNexGH.Regions
{
    public class MemberOnEdgeStrategy : STUDIOLicensedComponent
    {
        public MemberOnEdgeStrategy()
        : base("Member On Edge Strategy", "EdgeMem", "Creates a member on region half edges", "RenraNex", "04_Regions") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberBuilder_Param(), "Member Builder", "M", "Member Builder", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Extend", "X", "Extend edge into its incident face", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("One Member Per Edge", "E", "Only allow one member per edge", GH_ParamAccess.item, true);
            // All three inputs are optional, so the component still solves with nothing connected,
            // using the registered defaults false and true.
            pManager.Param(0).Optional = true;
            pManager.Param(1).Optional = true;
            pManager.Param(2).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The locals start at the same values as the registered defaults, so a GetData call
            // that reads nothing leaves them in the default state.
            var wrappedBuilder = new GH_MemberBuilder();
            bool extendConcave = false;
            bool oneMemberPerEdge = true;

            DA.GetData(0, ref wrappedBuilder);
            DA.GetData(1, ref extendConcave);
            DA.GetData(2, ref oneMemberPerEdge);

            // A null builder value is replaced by a fresh MemberBuilder, so the strategy never
            // gets a null builder. The "Extend" input is stored as ExtendConcave.
            var strategy = new MemberOnEdge(wrappedBuilder.Value ?? new MemberBuilder())
            {
                ExtendConcave = extendConcave,
                OneMemberPerEdge = oneMemberPerEdge
            };

            // The strategy is wrapped in GH_EdgeStrategy so it can flow into EdgeStrategy_Param
            // inputs downstream.
            DA.SetData(0, new GH_EdgeStrategy(strategy));
         }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("47AC6746-37CA-4EFC-B9E4-4DB66F02B8BD");
    }
}
