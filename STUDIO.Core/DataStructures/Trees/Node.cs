// Grouping trees: group nodes hold child nodes, leaf nodes hold one item.
using STUDIO.Core.DataStructures.Trees.Abstractions;
using STUDIO.Core.DataStructures.Trees.Tables;

namespace STUDIO.Core.DataStructures.Trees
{
    public abstract class Node<T> : INode<T>
    {
        public string Label { get; set; }
        public virtual string LevelName { get; set; }
        public GroupNodeBase<T> Parent { get; internal set; }
        public abstract IReadOnlyList<Node<T>> Children { get; }
        public abstract bool IsLeaf { get; }

        protected Node(string label) { Label = label; }

        /// <summary>Depth below the root (the root is 0).</summary>
        public int Depth => Parent == null ? 0 : Parent.Depth + 1;

        /// <summary>The path from the root down to this node.</summary>
        public TreePath GetPath()
        {
            var labels = new List<string>();
            var levels = new List<string>();
            for (Node<T> n = this; n != null; n = n.Parent) { labels.Insert(0, n.Label); levels.Insert(0, n.LevelName); }
            return new TreePath(labels, levels, IsLeaf);
        }

        /// <summary>Items of all leaves at or below this node, in tree order.</summary>
        public IEnumerable<T> GetItems() => this.DescendantsOfType<T, LeafNode<T>>().Select(l => l.Item);

        /// <summary>A copy of this node and its subtree (items are shared, not copied).</summary>
        public abstract Node<T> Duplicate();

        public override string ToString() => Label ?? string.Empty;
    }

    public class LeafNode<T> : Node<T>
    {
        public T Item { get; set; }
        public override IReadOnlyList<Node<T>> Children => Array.Empty<Node<T>>();
        public override bool IsLeaf => true;
        public override string LevelName { get => null; set { } }

        public LeafNode(string label, T item) : base(label) { Item = item; }

        public override Node<T> Duplicate() => new LeafNode<T>(Label, Item);
    }

    /// <summary>A node with children.</summary>
    public class GroupNodeBase<T> : Node<T>
    {
        private readonly List<Node<T>> _children = new List<Node<T>>();

        public override IReadOnlyList<Node<T>> Children => _children;
        public override bool IsLeaf => false;

        public GroupNodeBase(string label, string levelName, IEnumerable<Node<T>> children = null) : base(label)
        {
            LevelName = levelName;
            if (children != null) foreach (var c in children) AddChild(c);
        }

        public void AddChild(Node<T> child)
        {
            child.Parent?.RemoveChild(child);
            child.Parent = this;
            _children.Add(child);
        }

        public bool RemoveChild(Node<T> child)
        {
            if (!_children.Remove(child)) return false;
            child.Parent = null;
            return true;
        }

        /// <summary>Replaces all children (children no longer listed are detached).</summary>
        public void ReplaceChildren(IEnumerable<Node<T>> children)
        {
            var list = children.ToList();
            foreach (var old in _children) if (!list.Contains(old)) old.Parent = null;
            _children.Clear();
            foreach (var c in list) { if (c.Parent != null && c.Parent != this) c.Parent.RemoveChild(c); c.Parent = this; _children.Add(c); }
        }

        public override Node<T> Duplicate() => new GroupNodeBase<T>(Label, LevelName, _children.Select(c => c.Duplicate()));
    }

    /// <summary>A group node for the items sharing one key.</summary>
    public class GroupNode<T, TKey> : GroupNodeBase<T>
    {
        public TKey Key { get; set; }

        public GroupNode(TKey key, string label, string levelName, IEnumerable<Node<T>> children = null) : base(label, levelName, children)
        {
            Key = key;
        }

        public override Node<T> Duplicate() => new GroupNode<T, TKey>(Key, Label, LevelName, Children.Select(c => c.Duplicate()));
    }

    public static class NodeExtensions
    {
        /// <summary>This node and all nodes below it (pre-order) that are of type TNode.</summary>
        public static IEnumerable<TNode> DescendantsOfType<T, TNode>(this Node<T> node) where TNode : Node<T>
        {
            var stack = new Stack<Node<T>>();
            stack.Push(node);
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                if (n is TNode t) yield return t;
                for (int i = n.Children.Count - 1; i >= 0; i--) stack.Push(n.Children[i]);
            }
        }
    }
}
