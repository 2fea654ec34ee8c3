// Splits a tree into the branches found at a named level.
namespace STUDIO.Core.DataStructures.Trees.Utilities
{
    public static class ExtractBranches
    {
        /// <summary>One tree per group node whose level name matches (copies of those branches), in tree order.</summary>
        public static IEnumerable<Tree<T>> ExtractBranchesByLevelName<T>(Tree<T> tree, string levelName, StringComparison comparison)
        {
            return tree.Root.DescendantsOfType<T, GroupNodeBase<T>>()
                .Where(n => n.LevelName != null && string.Equals(n.LevelName, levelName, comparison))
                .Select(n => new Tree<T>((GroupNodeBase<T>)n.Duplicate()))
                .ToList();
        }
    }
}
