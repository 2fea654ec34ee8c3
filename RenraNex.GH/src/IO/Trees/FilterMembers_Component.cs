/*
 * Component that filters the members of a member tree by a condition and outputs the result as a
 * new tree. It duplicates the incoming tree and builds a FilterItems operation whose predicate
 * calls the condition's Check on each member. The operation is applied to the copy's root, and the
 * copy is output, so the input tree is left as it was. Both inputs are required; a failed read of
 * either ends the solve without output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Primitives;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using STUDIO.Core.IO.Parquet.Schemas;
using Eto.Forms;
using Grasshopper;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.IO.Trees
{
    public class FilterMembers_Component
     : STUDIOLicensedComponent
    {
        public FilterMembers_Component()
            : base(
                "Filter Tree Members"
                , "Filter"
                , "Remove members in a tree based on a condition"
                , "RenraNex"
                , "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition to filter members", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Placeholder instances are needed because GetData fills them by ref; the read values
            // replace them.
            var tree = new GH_MemberTree();
            var condition = new GH_Condition<Member>();

            if (!DA.GetData(0, ref tree))
                return;
            if (!DA.GetData(1, ref condition))
                return;

            // Apply is called for its effect on the tree it is given and its result is not used.
            // Working on a duplicate keeps that change away from the tree held by upstream
            // components.
            var treeDup = tree.Value.Duplicate();
            var memberCondition = condition.Value;


            // The condition is captured in the lambda, so FilterItems evaluates Check once per
            // member it visits.
            var opFilter = new FilterItems<Member>(m => memberCondition.Check(m));
            // Starting from Root lets the operation reach every branch of the copied tree.
            opFilter.Apply(treeDup.Root);

            DA.SetData(0, new GH_MemberTree(treeDup));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5EF1D8C3-A377-43A3-8389-3FE9CBDDCEC0");
    }
}
