/*
 * Builds a ReorderMembers change from a list of member conditions and passes them on in the order
 * they arrive on the input. Its constructor sets the inherited ShouldRegenerate flag to false,
 * which most of the other change components here do not do.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Conditions;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH = RenraNex.GH.Core.Params;

namespace RenraNexGH.Structures.Changes
{
    public class OrderMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("FF73361B-07F3-421C-A9F7-CB5A81E759C9");

        public OrderMembers_Component() : base(
            "Order Members",
            "Order",
            "Order the members in a structure based on conditions",
            "RenraNex",
            "05_Structures")
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
           pManager.AddParameter(new GH.Condition_Param<Member>(),
                "Member Conditions",
                "C",
                "Member Conditions",
                GH_ParamAccess.list);
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            List<GH.GH_Condition<Member>> memberConditions = new List<GH.GH_Condition<Member>>();
            // The GetDataList result is not checked, so whatever list was collected goes on to the
            // change, even an empty one.
            DA.GetDataList(InOffset, memberConditions);
            // Only each wrapper's Value is kept, and Select and ToList preserve the input order.
            return new ReorderMembers(memberConditions.Select(c => c.Value).ToList());
        }
    }

}
