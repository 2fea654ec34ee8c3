// Builds a tree: a root group holding one leaf per item, then the ops applied in order.
using STUDIO.Core.DataStructures.Trees.Ops;

namespace STUDIO.Core.DataStructures.Trees
{
    public static class TreeFactory
    {
        /// <param name="name">Label of the root.</param>
        /// <param name="type">Level name of the root (e.g. "Structure", "Assembly", "Root").</param>
        /// <param name="assembly">Key object of the root group.</param>
        /// <param name="getName">Leaf label of an item.</param>
        public static Tree<T> Build<T>(IEnumerable<T> items, IEnumerable<ITreeOp<T>> ops, string name, string type, object assembly, Func<T, string> getName)
        {
            var leaves = (items ?? Enumerable.Empty<T>()).Select(i => (Node<T>)new LeafNode<T>(getName?.Invoke(i), i));
            var root = new GroupNode<T, object>(assembly, name, type, leaves);
            foreach (var op in ops ?? Enumerable.Empty<ITreeOp<T>>()) op?.Apply(root);
            return new Tree<T>(root);
        }
    }
}
