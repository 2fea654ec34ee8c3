/*
 * Grasshopper component that collects the members of one or more assemblies and builds them into a
 * single member tree shaped by a list of named operations. Operation names are resolved through a
 * fixed lookup table. Unknown names raise a warning and are skipped, while the rest keep their
 * input order. One assembly is built through MemberTreeFactory.FromAssembly. Several assemblies
 * have their members merged by TreeFactory.Build under a node named and typed "Root".
 */
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees.Ops.Group;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures.Trees;
using RenraNex.IO.Export.Trees;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.IO.Trees
{
    public class CreateMemberTree_Component
        : STUDIOLicensedComponent
    {
        public CreateMemberTree_Component()
            : base(
                 "Create Member Tree"
                , "MemTree"
                , "Create a tree of members"
                , "RenraNex"
                , "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Maps the exact op names accepted on the Ops input to operation instances. The default
        /// string comparer is case-sensitive, so "groupbyassembly" is not found. The same instances
        /// are reused on every solve.
        /// </summary>
        Dictionary<string, ITreeOp<Member>> _opDict
            = new Dictionary<string, ITreeOp<Member>>()
        {
            {
                "GroupByStructure",
                new GroupByStructure()
            },
            {
                "GroupByAssembly",
                new GroupByAssembly()
            },
            {
                "GroupByMemberType",
                new GroupByMemberType()
            },
            {
                "GroupByMachine",
                new GroupByMachine()
            }
        };


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager.AddTextParameter("Ops", "O", "Tree Operations", GH_ParamAccess.list);
            // Ops is optional; with nothing connected the ops list stays empty and the tree is
            // built with an empty operation list.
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

            // Assemblies are required; if they cannot be read the solve ends and the Tree output
            // stays empty.
            if (!DA.GetDataList(0, assemblies))
                return;
            DA.GetDataList(1, ops);

            var membersList = assemblies
                .SelectMany(s => s.Value.GetMembers())
                .ToList();

            var opList = new List<ITreeOp<Member>>();

            // opList keeps the order of the input. For example, ["GroupByStructure", "Foo",
            // "GroupByMachine"] yields two operations in that order plus one warning for "Foo".
            foreach(var op in ops)
            {
                if (_opDict.TryGetValue(op, out var treeOp))
                {
                    opList.Add(treeOp);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Operation '{op}' not recognized.");
                }
            }

            // The build path is chosen by how many assemblies arrived. Zero gives null, while one
            // keeps that assembly's own factory path. Two or more are merged with each member
            // named by m.Name under a synthetic "Root" node whose name, type and assembly are all
            // "Root".
            Tree<Member> tree = assemblies.Count switch
            {
                0 => null,
                1 => MemberTreeFactory.FromAssembly(assemblies.First().Value, opList),
                _ => TreeFactory.Build(assemblies.SelectMany(s => s.Value.GetMembers())
                                            , opList
                                            , getName: m => m.Name
                                            , name: "Root"
                                            , type: "Root"
                                            , assembly: "Root")
            };

            // Only the zero-assembly case reaches here with null; nothing is output for it.
            if (tree is null)
                return;

            DA.SetData(0, new GH_MemberTree(tree));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B2EC2BCF-4D76-4844-8827-37DB7F915D65");
    }
}
