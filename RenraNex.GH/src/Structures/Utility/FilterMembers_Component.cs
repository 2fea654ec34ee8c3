/*
 * Grasshopper component that returns the members of a structure that satisfy a member condition.
 * It calls the condition's Check on each member in the structure's Members order and outputs the
 * passing ones as member wrappers. It follows the same pattern as the connection filter but works
 * on the member collection.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using System.Linq;


namespace RenraNex.GH.Structures.Utility
{
    public class FilterMembers_Component : STUDIOLicensedComponent
    {
        public FilterMembers_Component()
            : base("Filter Members", "Filter", "Filter members in a structure",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            // The global:: prefix makes the type lookup start at the root namespace instead of the
            // enclosing RenraNex.GH namespaces, and it names the member type without a using
            // directive for its namespace.
            pManager.AddParameter(new Condition_Param<global::RenraNex.Members.Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();

            GH_Condition<global::RenraNex.Members.Member> ghCondition = new GH_Condition<global::RenraNex.Members.Member>();

            // Both inputs are required; a missing structure or condition ends the solve with no
            // output set.
            if (!DA.GetData(0, ref ghStructure)) { return; }
            if (!DA.GetData(1, ref ghCondition)) { return; }

            var condition = ghCondition.Value;

            // ToList evaluates the filter eagerly, once per member. The passing members are
            // wrapped directly, without a Duplicate call.
            var filteredMembers = 
                              ghStructure.Value.Members.Where(m=>condition.Check(m)).ToList();

            DA.SetDataList(0, filteredMembers.Select(m=>new GH_Member(m)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("97354526-32EA-4D8D-BBF7-0F7FDAFD9956");
    }
}
