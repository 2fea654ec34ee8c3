/*
 * Splits a member tree into separate trees, one for each branch at the level whose name matches
 * the given text. Both the tree and the level name are required, and if either is missing the
 * component produces nothing. ExtractBranches does the splitting, and each tree it returns is
 * wrapped as a GH_MemberTree in a list output.
 */
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Utilities;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using System;
using System.Linq;

namespace RenraNexGH.IO.Trees
{
    public class ExtractBranchesByLevelName_Component : STUDIOLicensedComponent
    {
        #region Constructors

        public ExtractBranchesByLevelName_Component() : base("Extract Branches By Level Namw", "Extract", "Extract branches at a given level into their own trees", "RenraNex", "06_IO")
        {
        }

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
            pManager.AddTextParameter("Level Name", "L", "Level name at which to extract", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // List output, because one input tree can yield several branches.
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.list);
        }

        /// <summary>
        /// Level names are compared with StringComparison.Ordinal, so they must match exactly,
        /// including case: "Assembly" does not match "assembly".
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var inTree = new GH_MemberTree();
            var levelName = string.Empty;

            // Get inputs
            if (!DA.GetData(0, ref inTree)) return;
            // A missing level name ends the solve before any extraction runs.
            if (!DA.GetData(1, ref levelName)) return;

            // Extract
            var trees = ExtractBranches.ExtractBranchesByLevelName(inTree.Value, levelName, StringComparison.Ordinal);

            // Set
            DA.SetDataList(0, trees.Select(t => new GH_MemberTree(t)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D4D7264E-68A0-43DA-8674-96E2B21DD611");

        #endregion
    }
}
