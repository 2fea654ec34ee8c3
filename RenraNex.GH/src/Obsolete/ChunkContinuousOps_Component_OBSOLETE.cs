/*
 * Hidden Grasshopper component that applies a ChunkContinuousPunches change to those members of a
 * structure that pass an optional member condition. SolveInstance requires the structure, op name,
 * max chunk length, chunk gap and op overlap, and it returns with no output if any of them is
 * missing. One ChunkContinuousPunches instance is built from the four op values and applied to
 * each selected member of a duplicate of the structure. That duplicate is then wrapped and output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class ChunkContinuousOps_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public ChunkContinuousOps_Component_OBSOLETE()
          : base("Chunk Continuous Ops", "ChunkOps",
              "Split continuous ops into chunks of a max size",
              "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager.AddTextParameter("Op Name", "N", "Op Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Chunk Length", "L", "Max chunk length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Chunk Gap", "G", "Gap between chunks", GH_ParamAccess.item);
            pManager.AddNumberParameter("Op Overlap", "O", "Op overlap", GH_ParamAccess.item);
            // Only the condition at index 1 is optional; every other input must be supplied or
            // SolveInstance stops early.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<Member> ghMemberCondition = new GH_Condition<Member>();
            string opName = string.Empty;
            double maxChunkLength = 0;
            double chunkGap = 0;
            double opOverlap = 0;
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // The return value is not checked because the condition is optional; on a failed read
            // the empty wrapper created above stays in place.
            DA.GetData(1, ref ghMemberCondition);
            if (!DA.GetData(2, ref opName)) { return; }
            if (!DA.GetData(3, ref maxChunkLength)) { return; }
            if (!DA.GetData(4, ref chunkGap)) { return; }
            if (!DA.GetData(5, ref opOverlap)) { return; }

            // The same instance is reused for every matching member, so the name, length, gap and
            // overlap are fixed for the whole run.
            ChunkContinuousPunches proxy = new ChunkContinuousPunches(opName, maxChunkLength, chunkGap, opOverlap);

            // If the wrapper or its Value is null, a TrueCondition is used in its place.
            ICondition<Member> condition = ghMemberCondition?.Value ?? new TrueCondition<Member>();
            var structure = ghStructure.Value.Duplicate();
            // condition.Check is passed as a method group to Where, so only members for which it
            // returns true reach Apply, and they are visited in the order Members yields them.
            foreach (var member in structure.Members.Where(condition.Check))
            {
                proxy.Apply(member);
            }

            // The duplicate is output even when no member matched, in which case it carries no
            // chunking changes.
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FAB04F00-D508-41CE-900B-A1A4F17A69A9");
    }
}
