// Groups sibling nodes that meet the target condition by a key: siblings with equal keys move into a
// new group node (labelled GetLabel(key), level Name) placed where the first of them was.
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Trees.Ops;

namespace STUDIO.Core.DataStructures.Trees.Ops.Group
{
    public abstract class GroupSiblings<T, TKey> : ITreeOp<T>
    {
        public string Name { get; set; }
        /// <summary>Level name of the nodes to group.</summary>
        public string LevelName { get; set; }

        protected GroupSiblings(string name, string levelName)
        {
            Name = name;
            LevelName = levelName;
        }

        protected abstract TKey GetKey(Node<T> node);
        protected virtual string GetLabel(TKey key) => key?.ToString() ?? string.Empty;
        /// <summary>Called once per Apply with all target nodes, in tree order.</summary>
        protected virtual void Initialize(List<Node<T>> targets) { }
        /// <summary>Which nodes are grouped (default: nodes at LevelName).</summary>
        protected virtual ICondition<Node<T>> InitializeTargetCondition() => new AtLevel(LevelName);
        protected virtual IEqualityComparer<TKey> InitializeKeyComparer() => EqualityComparer<TKey>.Default;

        public void Apply(Node<T> root)
        {
            var condition = InitializeTargetCondition();
            var comparer = InitializeKeyComparer() ?? EqualityComparer<TKey>.Default;
            var targets = root.DescendantsOfType<T, Node<T>>().Where(n => n.Parent != null && condition.Check(n)).ToList();
            Initialize(targets);
            var targetSet = new HashSet<Node<T>>(targets);
            foreach (var parent in targets.Select(t => t.Parent).Distinct().ToList())
            {
                var newChildren = new List<Node<T>>();
                var keyed = new List<GroupNode<T, TKey>>();
                foreach (var child in parent.Children.ToList())
                {
                    if (!targetSet.Contains(child)) { newChildren.Add(child); continue; }
                    var key = GetKey(child);
                    var target = keyed.FirstOrDefault(k => comparer.Equals(k.Key, key));
                    if (target == null)
                    {
                        target = new GroupNode<T, TKey>(key, GetLabel(key), Name);
                        keyed.Add(target);
                        newChildren.Add(target);
                    }
                    target.AddChild(child);
                }
                parent.ReplaceChildren(newChildren);
            }
        }
    
        private sealed class AtLevel : Condition<Node<T>>
        {
            private readonly string _level;
            public AtLevel(string level) { _level = level; }
            public override bool Check(Node<T> value) => value != null && string.Equals(value.LevelName, _level, StringComparison.Ordinal);
        }
    }
}
