#region Using Directives
using STUDIO.GH.Components;

using System;
using System.Collections.Generic;
using System.Linq;

using STUDIO.Core.Conditions;

using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel.Types;

#endregion

namespace RenraNexGH.Structures
{
    /// <summary>
    /// Returns the members of a structure that pass the given member condition, in the order they
    /// appear.
    /// </summary>
    public class FilterMembers_Component : STUDIOLicensedComponent
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public FilterMembers_Component() : base("Filter Members", "Filter", "Filter members in a structure", "RenraNex", "05_Structures") { }

        /// <summary>
        /// Exposure
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary;

        /// <summary>
        /// RegisterInputParams
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            //Inputs
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", Grasshopper.Kernel.GH_ParamAccess.item);
            // One condition per solve; combined conditions must be built upstream.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", Grasshopper.Kernel.GH_ParamAccess.item);

        }

        /// <summary>
        /// RegisterOutputParams
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // The output lists the structure's own members without copying them.
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", Grasshopper.Kernel.GH_ParamAccess.list);
            
        }

        /// <summary>
        /// SolveInstance
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These starting instances are replaced by the read values, and the method returns
            // early if a read fails.
            GH_Structure gh_structure = new GH_Structure();
            GH_Condition<Member> gh_condition = new GH_Condition<Member>();

            // Use the DA object to retrieve the data inside the first input parameter.
            // If the retieval fails (for example if there is no data) we need to abort.
            if (!DA.GetData(0, ref gh_structure)) return;
            // With no condition there is no output rather than all members.
            if (!DA.GetData(1, ref gh_condition)) return;

            // Every member is checked in turn; no members, or none passing, gives an empty list.
            ICondition<Member> memberCondition = gh_condition.Value;

            //get list of filtered members
            List<Member> filteredMembers = gh_structure.Value.Members.Where(m => memberCondition.Check(m)).ToList();
            
            //Assign the output to the corresponding output parameter.
            DA.SetDataList(0, filteredMembers.Select(m => new GH_Member(m)));

        }

        /// <summary>
        /// Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("97354526-32EA-4D8D-BBF7-0F7FDAFD9956");

    }
}
