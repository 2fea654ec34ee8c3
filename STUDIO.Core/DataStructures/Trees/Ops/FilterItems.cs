// Keeps the leaves whose item passes the predicate (or, with keepMatches false, removes them);
// groups left without leaves below them are removed too (the root stays).
namespace STUDIO.Core.DataStructures.Trees.Ops
{
    public class FilterItems<T> : ITreeOp<T>
    {
        private readonly Func<T, bool> _predicate;
        private readonly bool _keepMatches;
        public string Name { get; set; } = "Filter Items";

        public FilterItems(Func<T, bool> predicate) : this(predicate, true) { }
        public FilterItems(Func<T, bool> predicate, bool keepMatches)
        {
            _predicate = predicate;
            _keepMatches = keepMatches;
        }

        public void Apply(Node<T> root) => Prune(root);

        private void Prune(Node<T> node)
        {
            if (node is not GroupNodeBase<T> group) return;
            foreach (var child in group.Children.ToList()) Prune(child);
            group.ReplaceChildren(group.Children.Where(c => c is LeafNode<T> leaf
                ? _predicate(leaf.Item) == _keepMatches
                : c.GetItems().Any()).ToList());
        }
    }
}
