/*
 * Builds a change that splits continuous series of a named op on members into chunks, using a
 * maximum chunk length, a gap between chunks and an op overlap. GetChange requires all four of
 * these values and returns null as soon as any one is missing. It then packages a
 * ChunkContinuousOpSeries together with an optional member condition inside a MembersProxy, which
 * lifts the member-level change to the Structure level.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.GH;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Stud.Functions.OpSeriesPostProcessors;
using RenraNex.Structures;
using RenraNex.Structures.Changes.Proxies;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class ChunkContinuousOps_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("C2D20D4E-8362-4A55-96B0-715321F1E557");
        public ChunkContinuousOps_Component() : base("Chunk Continuous Ops", "ChunkOps", "Split continuous ops into chunks of a max size", "RenraNex", "05_Structures")
        {
            // Set in the constructor so the flag is already in place before the base component
            // runs any solve.
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager.AddTextParameter("Op Name", "N", "Op Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Chunk Length", "L", "Max chunk length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Chunk Gap", "G", "Gap between chunks", GH_ParamAccess.item);
            pManager.AddNumberParameter("Op Overlap", "O", "Op overlap", GH_ParamAccess.item);

            // Only the member condition at InOffset is optional. The op name, max length, gap and
            // overlap, at InOffset + 1 to InOffset + 4, must all be supplied.
            pManager[InOffset].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            GH_Condition<Member> condition = new GH_Condition<Member>(); // member condition
            string name = string.Empty;
            double maxLength = 0;
            double gap = 0;
            double overlap = 0;
            // Not checked, because the condition is optional. If no condition is supplied, the
            // pre-built holder is left unchanged.
            DA.GetData(InOffset, ref condition);
            // The required inputs are read in registration order, and each failed read returns
            // null. For example, a missing gap returns null before the overlap input is even read.
            if(!DA.GetData(InOffset+1, ref name))
            {
                return null;
            }
            if (!DA.GetData(InOffset+2, ref maxLength))
            {
                return null;
            }
            if (!DA.GetData(InOffset + 3, ref gap))
            {
                return null;
            }
            if (!DA.GetData(InOffset + 4, ref overlap))
            {
                return null;
            }

            // The numbers are passed through unvalidated, so any limits on length, gap or overlap
            // are up to ChunkContinuousOpSeries.
            var chunkOps = new ChunkContinuousOpSeries(name, maxLength, gap, overlap);

            // The null-conditional guards against the condition holder being null after GetData.
            // The proxy receives whatever the condition's Value is.
            return new MembersProxy(chunkOps, condition?.Value);
        }
    }
}
