/*
 * Walks a member tree bottom-up and turns every group whose children are all leaves into a kit of
 * stacks. The kit comes from the initializer and is then passed through each modifier in list
 * order, with the shared list of checks. The group's leaves are then replaced by one "Stack" group
 * per stack, each holding a "Bottom" and a "Top" run group with a leaf for every member.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.Stud.IO.Export.Ordering.Kits.Initializers;
using RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers;
using RenraNex.Utility.QC.Assembly;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Stud.IO.Export.Ordering.Kits
{
    public class KitOp : ITreeOp<Members.Member>, INamed
    {

        public IKitInitializer Initiator { get; set; }
        public List<IKitModifier> Modifiers { get; set; }
        public List<IMemberListCheck> Checks { get; set; } = new List<IMemberListCheck>();

        public string Name { get; set; }

        public KitOp(IKitInitializer initiator, List<IKitModifier> modifiers, List<IMemberListCheck> checks)
        {
            Name = "KitOp";
            Initiator = initiator;
            // Null modifier or check lists become empty lists, so CreateKit and the modifiers can
            // loop over them without null tests.
            Modifiers = modifiers ?? new List<IKitModifier>();
            Checks = checks ?? new List<IMemberListCheck>();
        }

        public void Apply(Node<Members.Member> root)
        {
            Transform(root);
        }

        private void Transform(Node<Members.Member> node)
        {
            // A leaf has no children to regroup.
            if (node.IsLeaf)
                return;

            // Process children first
            foreach (var child in node.Children)
                Transform(child);

            // Because children are transformed first, a parent whose child groups were just
            // rebuilt now has group children, not leaves, so it is not turned into a kit itself.
            if (node is GroupNodeBase<Members.Member> groupNode)
            {
                // A group mixing leaves and subgroups is left unchanged.
                if (groupNode.Children.All(c => c is LeafNode<Members.Member>))
                {
                    List<Members.Member> members = groupNode.Children
                        .Cast<LeafNode<Members.Member>>()
                        .Select(l => l.Item)
                        .ToList();

                    Kit kit = CreateKit(members);
                    List<Node<Members.Member>> stackNodes = BuildStackGroups(kit);
                    groupNode.ReplaceChildren(stackNodes);
                }
            }
        }

        private Kit CreateKit(List<Members.Member> members)
        {
            Kit kit = Initiator.Initiate(members);
            // Order matters: each modifier works on the kit as the previous one left it.
            foreach (var modifier in Modifiers)
            {
                modifier.Modify(kit, Checks);
            }
            return kit;
        }

        private List<Node<Members.Member>> BuildStackGroups(Kit kit)
        {
            List<Node<Members.Member>> stackNodes = new List<Node<Members.Member>>();
            for (int r = 0; r < kit.Stacks.Count; r++)
            {
                Stack stack = kit.Stacks[r];
                List<Node<Members.Member>> children = new List<Node<Members.Member>>
                {
                    BuildRunGroup(stack.Bottom),
                    BuildRunGroup(stack.Top)
                };

                // Stacks are numbered from one in kit order, so the first stack is labelled "1".
                stackNodes.Add(new GroupNode<Members.Member, Stack>(stack, (r + 1).ToString(), "Stack", children));
            }
            return stackNodes;
        }

        private Node<Members.Member> BuildRunGroup(Run run)
        {
            List<Node<Members.Member>> children = run.Members
                .Select(m => (Node<Members.Member>)new LeafNode<Members.Member>(m.Name, m))
                .ToList();

            string label = run.IsBottom ? "Bottom" : "Top";

            return new GroupNode<Members.Member, Run>(run, label, "Run", children);
        }
    }
}
