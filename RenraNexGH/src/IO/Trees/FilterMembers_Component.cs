/*
 * Filters the members of a tree with a condition supplied by a Condition_Param. Both inputs are
 * required. The tree is duplicated, a FilterItems operation built from the condition is applied to
 * the duplicate's root, and the duplicate is output as a new GH_MemberTree.
 */
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.GH.Components;
using Grasshopper.Kernel;

using System;

namespace RenraNexGH.IO.Trees
{
    public class FilterMembers_Component : STUDIOLicensedComponent
    {
        #region Constructors

        public FilterMembers_Component() : base("Filter Tree Members", "Filter", "Remove members in a tree based on a condition", "RenraNex", "06_IO")
        {
        }

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
            // The condition's Check method is what decides the filtering of each member.
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition to filter members", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var tree = new GH_MemberTree();
            var condition = new GH_Condition<Member>();

            // Get inputs
            if (!DA.GetData(0, ref tree)) return;
            // Without a condition, nothing is filtered and no output is set.
            if (!DA.GetData(1, ref condition)) return;

            // Copy
            var newTree = tree.Value.Duplicate();

            // Filter
            var filterItemsOp = new FilterItems<Member>(m => condition.Value.Check(m), true);
            // The operation runs on the duplicate's root rather than on the incoming tree.Value.
            // The lambda calls condition.Value.Check once for each member the operation tests.
            filterItemsOp.Apply(newTree.Root);

            // Set
            DA.SetData(0, new GH_MemberTree(newTree));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5EF1D8C3-A377-43A3-8389-3FE9CBDDCEC0");

        #endregion

    }
}
