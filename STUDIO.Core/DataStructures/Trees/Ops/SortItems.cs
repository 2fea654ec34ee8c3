// Sorts the leaves of every group (stable); group nodes keep their places.
namespace STUDIO.Core.DataStructures.Trees.Ops
{
    public class SortItems<T> : ITreeOp<T>
    {
        private readonly Comparison<T> _comparison;
        public string Name { get; set; }

        public SortItems(Comparison<T> comparison, string name = "Sort Items")
        {
            _comparison = comparison;
            Name = name;
        }

        public void Apply(Node<T> root)
        {
            foreach (var group in root.DescendantsOfType<T, GroupNodeBase<T>>().ToList())
            {
                var children = group.Children.ToList();
                // Indices holding leaves; group children keep their own indices, and sorted leaves
                // are written back only into these slots.
                var leafSlots = Enumerable.Range(0, children.Count).Where(i => children[i] is LeafNode<T>).ToList();
                // Pairing each leaf with its original position lets ThenBy break ties, so items
                // the comparison calls equal keep their former order.
                var sorted = leafSlots.Select(i => (LeafNode<T>)children[i])
                    .Select((leaf, index) => (leaf, index))
                    .OrderBy(x => x.leaf.Item, Comparer<T>.Create(_comparison)).ThenBy(x => x.index)
                    .Select(x => x.leaf).ToList();
                for (int k = 0; k < leafSlots.Count; k++) children[leafSlots[k]] = sorted[k];
                // Example: children [leafB, group, leafA] under an alphabetical comparison become
                // [leafA, group, leafB].
                group.ReplaceChildren(children);
            }
        }
    }
}
