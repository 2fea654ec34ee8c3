/*
 * Builds a change that splits continuous operations on members into shorter chunks. GetChange
 * reads the op name and three lengths, all of them required. It passes them in order to
 * ChunkContinuousPunches: max chunk length, chunk gap, then overlap. The optional member condition
 * gates that change through When, and MembersProxy lifts it to a structure change.
 */
using System;

using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;

using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenraNex.GH.Structures.Changes
{
    public class ChunkContinuousOps_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("236D3836-C4F3-48D2-B475-DC257BC4D017");

        public ChunkContinuousOps_Component() : base("Chunk Continuous Ops", "ChunkOps", "Split continuous ops into chunks of a max size", "RenraNex", "05_Structures")
        {
            this.ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // The condition is registered first but is optional; a null from OrNull is passed to
            // When unchanged.
            registry.AddCondition<Member>("Member Condition", "C", "Member Condition to apply chunking")
                .Optional();
            registry.AddText("Op Name", "N", "Name of the continuous operation to be chunked");
            registry.AddNumber("Max Chunk Length", "L", "Maximum length of each chunk");
            registry.AddNumber("Chunk Gap", "G", "Gap between chunks");
            registry.AddNumber("Op Overlap", "O", "Overlap between chunks");
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var condition = access.Condition<Member>("Member Condition").OrNull();
            var opName = access.Text("Op Name").Get();
            // No range check is made here on length, gap or overlap; the numbers reach
            // ChunkContinuousPunches exactly as given.
            var maxChunkLength = access.Number("Max Chunk Length").Get();
            var chunkGap = access.Number("Chunk Gap").Get();
            var opOverlap = access.Number("Op Overlap").Get();

            if (access.HasErrors)
                return null;

            // Argument order matters: the constructor takes name, max length, gap and overlap,
            // matching the reading order above, and swapping gap and overlap would still compile
            // but change the result.
            var change = new ChunkContinuousPunches(opName, maxChunkLength, chunkGap, opOverlap).When(condition);

            return new MembersProxy(change);
        }
    }
}
