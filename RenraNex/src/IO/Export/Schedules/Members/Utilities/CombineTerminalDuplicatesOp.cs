using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.Extensions.Comparisons;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.IO.Export.Schedules.Members.Utilities
{
    /// <summary>
    /// Combines duplicate terminal members and records quantities.
    /// This modifies the given tree.
    /// </summary>
    public class CombineTerminalDuplicatesOp : ITreeOp<Member>, INamed
    {
        private readonly IEqualityComparer<Member> _itemComparer;

        public string Name { get; set; }

        public CombineTerminalDuplicatesOp()
        {
            Name = "Combine Terminal Duplicates";

            _itemComparer = new MemberFabricationEqualityComparer(false);
        }

        public void Apply(Node<Member> root)
        {
            Apply(root, null);
        }

        /// <summary>
        /// Recursively merges leaf siblings whose members match under the fabrication comparer,
        /// keeping the first leaf of each set and reporting the set's size as its quantity.
        /// </summary>
        public void Apply(Node<Member> root, CombineTerminalDuplicatesReport report)
        {
            // Only group nodes have children to combine
            if (root is not GroupNodeBase<Member> group)
            {
                return;
            }

            // Process children first
            foreach (GroupNodeBase<Member> child in group.Children.OfType<GroupNodeBase<Member>>())
            {
                // Children are handled before this node's leaves are collected, so the recursion
                // goes depth-first.
                Apply(child, report);
            }

            // Find terminal nodes
            List<LeafNode<Member>> terminalNodes = group.Children
                .OfType<LeafNode<Member>>()
                .ToList();

            // If no terminal nodes, bail
            if (terminalNodes.Count == 0)
            {
                // A group with no leaves keeps its children as they are.
                return;
            }

            // Partitions
            IEnumerable<IGrouping<Member, LeafNode<Member>>> partitions = terminalNodes
                .GroupBy(leaf => leaf.Item, _itemComparer);

            // Combine partitions
            List<Node<Member>> newChildren = new List<Node<Member>>();

            // Each partition is keyed by its first member, so three equal leaves become one leaf
            // with quantity 3.
            foreach (IGrouping<Member, LeafNode<Member>> similarNodes in partitions)
            {
                LeafNode<Member> first = similarNodes.First();
                first.GetPath();
                report?.Add(first.Item, similarNodes.Count());

                // Only the kept leaves go into the new list; group children are retained by the
                // replacement below.
                newChildren.Add(first);
            }

            // Replace group’s children with the combined set
            group.ReplaceChildren(group.Children.Where(c => c is not LeafNode<Member> || newChildren.Contains(c)).ToList());
        }
    }
}
