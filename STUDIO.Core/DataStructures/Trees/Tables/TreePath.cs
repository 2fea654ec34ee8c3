// The labels (and level names) of the nodes from the root down to a node.
namespace STUDIO.Core.DataStructures.Trees.Tables
{
    public class TreePath
    {
        public IReadOnlyList<string> Labels { get; }
        public IReadOnlyList<string> LevelNames { get; }
        /// <summary>True when the path ends at a leaf.</summary>
        public bool IsLeaf { get; }
        /// <summary>Depth of the last node (the root is 0).</summary>
        public int Depth => Labels.Count - 1;

        public TreePath(IEnumerable<string> labels, IEnumerable<string> levelNames, bool isLeaf)
        {
            Labels = labels.ToList();
            LevelNames = levelNames.ToList();
            IsLeaf = isLeaf;
        }

        public override string ToString() => string.Join("/", Labels);
    }
}
