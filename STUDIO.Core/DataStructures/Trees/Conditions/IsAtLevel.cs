// True for tree nodes whose level name matches (ordinal).
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures.Trees.Abstractions;

namespace STUDIO.Core.DataStructures.Trees.Conditions
{
    /// <summary>A condition on INode&lt;object&gt;; by variance it serves as ICondition&lt;Node&lt;T&gt;&gt; for reference types T.</summary>
    public class IsAtLevel : Condition<INode<object>>
    {
        public string LevelName { get; set; }

        public IsAtLevel(string levelName) { LevelName = levelName; }

        public override bool Check(INode<object> value) => value != null && string.Equals(value.LevelName, LevelName, StringComparison.Ordinal);
    }
}
