/*
 * Component that splits a member tree into separate trees, one for each branch
 * ExtractBranchesByLevelName returns for the given level name. Both inputs are required, and a
 * failed read of either ends the solve with no output. Level names are compared ordinally, so they
 * must match exactly, including case. Each extracted branch is wrapped as its own GH_MemberTree in
 * the output list.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Utilities;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System.Linq;
using System;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.IO.Trees
{
    public class ExtractBranchesByLevelName_Component
        : STUDIOLicensedComponent
    {
        public ExtractBranchesByLevelName_Component()
            : base(
                 "Extract Branches By Level Namw"
                , "Extract"
                , "Extract branches at a given level into their own trees"
                , "RenraNex"
                , "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
            pManager.AddTextParameter("Level Name", "L", "Level name at which to extract", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These starting values exist only because GetData fills its argument by ref; they are
            // replaced when the inputs are read.
            var tree = new GH_MemberTree();
            var levelName = string.Empty;

            if (!DA.GetData(0, ref tree))
                return;
            if (!DA.GetData(1, ref levelName))
                return;

            // With StringComparison.Ordinal, "Level" does not match "level". Select is lazy, so
            // the wrapping into GH_MemberTree happens when SetDataList enumerates the sequence.
            var newBranches = ExtractBranches.ExtractBranchesByLevelName(tree.Value, levelName, StringComparison.Ordinal)
                                                .Select(t => new GH_MemberTree(t));

            DA.SetDataList(0, newBranches);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D4D7264E-68A0-43DA-8674-96E2B21DD611");
    }
}
