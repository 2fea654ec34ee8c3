/*
 * Grasshopper component that passes a structure and a list of member conditions to
 * ReorderMembers.Execute and outputs the result. The conditions are unwrapped from their
 * Grasshopper wrappers in input order and handed over as a list. The structure that Execute
 * receives is the one DuplicateStructure returns, not the input value. No Regenerate call follows
 * Execute.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class OrderMembers_Component : STUDIOLicensedComponent
    {
        public OrderMembers_Component() : base(
            "Order Members", 
            "Order", 
            "Order the members in a structure based on conditions",
            "RenraNex", 
            "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The conditions come in as a list, and their order is kept when they are handed to
            // ReorderMembers.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Conditions", "C", "Member Conditions", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            List<GH_Condition<Member>> conditions = new List<GH_Condition<Member>>();

            // A missing structure ends the solve. The result of the list read is not checked, so
            // an empty list is passed on as is.
            if (!DA.GetData(0, ref ghStructure)) return;
            DA.GetDataList(1, conditions);

            var structure = ghStructure.Value.DuplicateStructure();
            // Each wrapper's Value is taken as it is, so a wrapper holding a null Value puts null
            // into the list.
            ReorderMembers.Execute(structure, conditions.Select(c => c.Value).ToList());

            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("32431F01-22DB-43C8-8441-239DF3EC1F07");
    }
}
