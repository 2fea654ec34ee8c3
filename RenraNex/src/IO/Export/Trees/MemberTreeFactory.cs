/*
 * Builds a member tree from an assembly's members by applying the given tree operations. The root
 * is tagged with the assembly's name and a type label of Structure or Assembly.
 */
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using STUDIO.Core.DataStructures.Trees.Ops.Sort;
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.IO.Export.Trees.Ops.Sort;
using RenraNex.Members;
using RenraNex.Structures;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Trees
{
    public static class MemberTreeFactory
    {
        public static Tree<Member> FromAssembly<TAssembly>(TAssembly assembly, List<ITreeOp<Member>> ops = null) where TAssembly : IAssembly
        {
            List<Member> members = assembly.GetMembers();

            // A null list becomes an empty one, so the tree is built from the members with no
            // operations applied.
            ops = ops ?? new List<ITreeOp<Member>>();

            // Create tree
            return TreeFactory.Build(
                items: members,
                ops: ops,
                name: assembly.Name,
                type: assembly is Structure ? "Structure" : assembly is not null ? "Assembly" : "Root",
                assembly: assembly,
                getName: m => m.Name);
        }
    }
}
