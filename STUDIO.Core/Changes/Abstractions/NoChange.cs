// The null-object change.
namespace STUDIO.Core.Changes.Abstractions
{
    /// <summary>Leaves any target as it is. Being an IChange&lt;object&gt;, it stands in for an IChange&lt;T&gt; of any reference type.</summary>
    public class NoChange : IChange<object>
    {
        public void Apply(object target)
        {
        }

        public override string ToString() => "NoChange";
    }
}
