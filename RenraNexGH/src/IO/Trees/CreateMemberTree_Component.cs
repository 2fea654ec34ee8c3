/*
 * Builds a member tree from one or more assemblies and applies grouping operations chosen by name.
 * Names in the Ops input are looked up in _opDict. Recognized names are kept in input order, and
 * unknown ones raise a warning and are skipped. One assembly goes through
 * MemberTreeFactory.FromAssembly. Several are merged by collecting every member and calling
 * TreeFactory.Build with a root labelled "Root". The result is output as a GH_MemberTree.
 */
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.IO.Export.Trees;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace RenraNexGH.IO.Trees
{
    public class CreateMemberTree_Component : STUDIOLicensedComponent
    {
        #region Private Properties

        /// <summary>
        /// Maps the text accepted by the Ops input to operation instances. Each component instance
        /// creates these once and reuses them on every solve. Lookups use the default string
        /// comparer, so names are case-sensitive: "groupbyassembly" is reported as unrecognized.
        /// </summary>
        private Dictionary<string, ITreeOp<Member>> _opDict = new Dictionary<string, ITreeOp<Member>>()
        {
            { "GroupByStructure", new GroupByStructure() },
            { "GroupByAssembly", new GroupByAssembly() },
            { "GroupByMemberType", new GroupByMemberType() },
            { "GroupByMachine", new GroupByMachine() }
        };

        #endregion

        #region Constructors

        public CreateMemberTree_Component() : base("Create Member Tree", "MemTree", "Create a tree of members", "RenraNex", "06_IO")
        {
        }

        #endregion

        #region Overrides

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Assemblies are a list, and how many arrive decides which tree-building path
            // SolveInstance takes.
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager.AddTextParameter("Ops", "O", "Tree Operations", GH_ParamAccess.list);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var assemblies = new List<GH_Assembly>();
            var ops = new List<string>();

            // Get inputs
            if (!DA.GetDataList(0, assemblies)) return;
            // Ops is optional; when nothing is connected, opList stays empty and the tree is built
            // with no operations.
            DA.GetDataList(1, ops);

            // Get members
            var members = assemblies.SelectMany(s => s.Value.GetMembers()).ToList();

            // Create ops
            var opList = new List<ITreeOp<Member>>();

            // Order is kept and duplicates are not removed, so a name given twice adds the same op
            // instance twice.
            foreach(var o in ops)
            {
                if(_opDict.TryGetValue(o, out var treeOp))
                {
                    opList.Add(treeOp);
                }
                else
                {
                    // An unknown name does not stop the solve; the tree is still built from the
                    // recognized ops.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Operation '" + o + "' not recognized.");
                }
            }

            // Do it
            Tree<Member> tree;

            // An empty assembly list leaves tree null, and the null check below then skips the
            // output.
            switch (assemblies.Count)
            {
                case 0:
                    tree = null;
                    break;

                case 1:
                    tree = MemberTreeFactory.FromAssembly(assemblies.First().Value, opList);
                    break;

                default:
                    // Members are gathered again from each assembly, and m.Name is passed as the
                    // selector argument to TreeFactory.Build.
                    tree = TreeFactory.Build(assemblies.SelectMany(s => s.Value.GetMembers()), opList, m => m.Name, "Root", "Root", "Root");
                    break;
            }

            // Returning here leaves the Tree output unset instead of writing a null tree.
            if (tree == null) return;

            // Set
            DA.SetData(0, new GH_MemberTree(tree));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B2EC2BCF-4D76-4844-8827-37DB7F915D65");

        #endregion
    }


}
