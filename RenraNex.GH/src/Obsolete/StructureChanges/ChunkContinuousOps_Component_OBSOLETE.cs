/*
 * Builds a member change that splits continuous punch operations into chunks. The op name, maximum
 * chunk length, gap between chunks and op overlap are passed to ChunkContinuousPunches, and When
 * gates that change by the member condition. MembersProxy lifts the result to a structure change.
 * GetChange returns null as soon as the name or any of the three numbers is missing.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class ChunkContinuousOps_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("C2D20D4E-8362-4A55-96B0-715321F1E557");

        public ChunkContinuousOps_Component_OBSOLETE() : base("Chunk Continuous Ops", "ChunkOps", "Split continuous ops into chunks of a max size", "RenraNex", "05_Structures")
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The member condition is registered first, so it sits at offset 0 ahead of the
            // required inputs.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);

            pManager.AddTextParameter("Op Name", "N", "Op Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Chunk Length", "L", "Max chunk length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Chunk Gap", "G", "Gap between chunks", GH_ParamAccess.item);
            pManager.AddNumberParameter("Op Overlap", "O", "Op overlap", GH_ParamAccess.item);

            // Only the member condition is optional; the name and all three lengths are required.
            pManager[InOffset + 0].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var memberCondition = new GH_Condition<Member>();
            // These initial values never reach the change, because each one must be read
            // successfully below or the method returns null.
            var opName = string.Empty;
            double chunkLength = 0;
            double chunkGap = 0;
            double chunkOverlap = 0;

            // The result is not checked; when nothing is connected, memberCondition keeps its
            // default and its Value goes to When as it is.
            DA.GetData(InOffset + 0, ref memberCondition);
            // The reads stop at the first missing required input, so later inputs are not read
            // after a failure.
            if (!DA.GetData(InOffset + 1, ref opName)) return null;
            if (!DA.GetData(InOffset + 2, ref chunkLength)) return null;
            if (!DA.GetData(InOffset + 3, ref chunkGap)) return null;
            if (!DA.GetData(InOffset + 4, ref chunkOverlap)) return null;

            // The member condition is attached with When before MembersProxy wraps the change for
            // the structure.
            return new MembersProxy(
                new ChunkContinuousPunches(opName, chunkLength, chunkGap, chunkOverlap).When(memberCondition.Value)
                );
        }
    }
}
