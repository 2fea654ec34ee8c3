/*
 * Removes the members that satisfy a member condition from a copy of the input structure, then
 * regenerates the copy and outputs it. Both the structure and the condition are required, and the
 * solve ends early if either is missing.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Commands;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Obsolete
{
    public class RemoveMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public RemoveMembers_Component_OBSOLETE() : base("Remove Members", "RemMem", "Remove members from a structure", "RenraNex", "05_Structures") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The condition is typed over Member, so only member conditions connect to this input.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure? structGoo = new GH_Structure();
            GH_Condition<Member> conditionCom = new GH_Condition<Member>();

            if (!DA.GetData(0, ref structGoo)) return;
            // There is no default condition here. Without one, nothing is removed and no output is
            // set.
            if (!DA.GetData(1, ref conditionCom)) return;

            // Removal acts on this duplicate, so the upstream structure keeps its members.
            Structure structure = structGoo.Value.Duplicate();
            new RemoveMembers(conditionCom?.Value).Apply(structure);
            // Regenerate runs after RemoveMembers, on the copy that no longer holds the removed
            // members.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D92982CF-F3A2-4457-8729-A725FDC315B2");
    }
}
