/*
 * Removes the members that match a condition from a structure. SolveInstance reads the structure
 * and the condition, then passes a duplicate of the structure to StructureHelpers.RemoveMembers.
 * It regenerates that duplicate and outputs it, and the input's own structure object is never
 * passed to either call.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Properties;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNexGH.Structures.Modify
{
    public class RemoveMembers_Component : STUDIOLicensedComponent
    {
        public RemoveMembers_Component() : base("Remove Members", "RemMem", "Remove members from a structure", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure Structure = new GH_Structure();
            GH_Condition<Member> Condition = new GH_Condition<Member>();

            if (!DA.GetData(0, ref Structure)) return;
            // Both inputs are required. The condition has no fallback, so its value goes to
            // RemoveMembers exactly as it was read.
            if (!DA.GetData(1, ref Condition)) return;

            // Removal and regeneration act on this duplicate, which is also the object wrapped for
            // output.
            Structure _structure = Structure.Value.DuplicateStructure();

            StructureHelpers.RemoveMembers(_structure, Condition.Value);

            // Regenerate runs only after RemoveMembers has returned, so it sees the structure with
            // the matching members already gone.
            _structure.Regenerate();

            DA.SetData(0, new GH_Structure(_structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D92982CF-F3A2-4457-8729-A725FDC315B2");
    }
}
