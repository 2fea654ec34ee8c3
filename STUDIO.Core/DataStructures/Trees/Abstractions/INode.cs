// Read-only view of a grouping-tree node (the root type of property paths over tree nodes).
namespace STUDIO.Core.DataStructures.Trees.Abstractions
{
    public interface INode<out T>
    {
        string Label { get; }
        /// <summary>Name of the tree level the node belongs to (e.g. "Assembly"); null for leaves.</summary>
        string LevelName { get; }
        bool IsLeaf { get; }
    }
}
