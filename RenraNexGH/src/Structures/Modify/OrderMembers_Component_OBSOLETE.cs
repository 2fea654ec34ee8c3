/*
 * Reorders the members of a copied structure using a list of member conditions and outputs the
 * copy. Each condition wrapper is unwrapped in input order into a List<ICondition<Member>>. That
 * list is handed to a ReorderMembers change, which is applied to the duplicate.
 */
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class OrderMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public OrderMembers_Component_OBSOLETE()
          : base("Order Members", "Order", "Order the members in a structure based on conditions", "RenraNex", "05_Structures")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            // List access, so several conditions can be supplied; they reach ReorderMembers in the
            // order they are connected.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Conditions", "C", "Member Conditions", Grasshopper.Kernel.GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = new GH_Structure();
            List<GH_Condition<Member>> ghMemberConditions = new List<GH_Condition<Member>>();

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // The result is ignored, so an empty or unconnected list still runs and ReorderMembers
            // receives an empty list.
            DA.GetDataList(1, ghMemberConditions);

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // apply change
            new ReorderMembers(ghMemberConditions.Select(c => c.Value).ToList<ICondition<Member>>()).Apply(structure);

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions look up the component by this GUID, so it must remain unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("32431F01-22DB-43C8-8441-239DF3EC1F07");
    }
}
