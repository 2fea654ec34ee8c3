// Groups the leaves of every group node by a key: leaves with equal keys move into a new group node
// (labelled GetLabel(key), level LevelName) placed where the first of them was.
using STUDIO.Core.DataStructures.Trees.Ops;

namespace STUDIO.Core.DataStructures.Trees.Ops.Group
{
    public abstract class GroupLeaves<T, TKey> : ITreeOp<T>
    {
        public string Name { get; set; }
        /// <summary>Level name of the group nodes this op creates.</summary>
        public string LevelName { get; set; }

        protected GroupLeaves(string name, string levelName)
        {
            Name = name;
            LevelName = levelName;
        }

        protected abstract TKey GetKey(T item);
        protected virtual TKey GetLeafKey(LeafNode<T> leaf) => GetKey(leaf.Item);
        protected virtual string GetLabel(TKey key) => key?.ToString() ?? string.Empty;
        protected virtual IEqualityComparer<TKey> InitializeKeyComparer() => EqualityComparer<TKey>.Default;

        public void Apply(Node<T> root)
        {
            var comparer = InitializeKeyComparer() ?? EqualityComparer<TKey>.Default;
            var groups = root.DescendantsOfType<T, GroupNodeBase<T>>().Where(g => g.Children.Any(c => c is LeafNode<T>)).ToList();
            foreach (var group in groups)
            {
                var newChildren = new List<Node<T>>();
                var keyed = new List<GroupNode<T, TKey>>();
                foreach (var child in group.Children.ToList())
                {
                    if (child is not LeafNode<T> leaf) { newChildren.Add(child); continue; }
                    var key = GetLeafKey(leaf);
                    var target = keyed.FirstOrDefault(k => comparer.Equals(k.Key, key));
                    if (target == null)
                    {
                        target = new GroupNode<T, TKey>(key, GetLabel(key), LevelName);
                        keyed.Add(target);
                        newChildren.Add(target);
                    }
                    target.AddChild(leaf);
                }
                group.ReplaceChildren(newChildren);
            }
        }
    }
}
