// A grouping tree of items; enumerating it gives the leaf items in tree order.
using System.Collections;

namespace STUDIO.Core.DataStructures.Trees
{
    public class Tree<T> : IEnumerable<T>
    {
        public GroupNodeBase<T> Root { get; }

        public Tree(GroupNodeBase<T> root) { Root = root ?? throw new ArgumentNullException(nameof(root)); }

        /// <summary>A copy of the tree structure (items are shared).</summary>
        public Tree<T> Duplicate() => new Tree<T>((GroupNodeBase<T>)Root.Duplicate());

        /// <summary>One tree per group node at the named level (copies of those branches), in tree order.</summary>
        public IEnumerable<Tree<T>> ExtractBranchesByLevelName(string levelName) =>
            Utilities.ExtractBranches.ExtractBranchesByLevelName(this, levelName, StringComparison.Ordinal);

        public IEnumerator<T> GetEnumerator() => Root.GetItems().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
