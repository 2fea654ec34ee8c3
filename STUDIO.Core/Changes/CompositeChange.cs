// A sequence of changes applied as one.
using STUDIO.Core.Changes.Abstractions;

namespace STUDIO.Core.Changes
{
    /// <summary>Applies its changes in list order; each sees the results of the ones before.</summary>
    public class CompositeChange<T> : Change<T>
    {
        public List<IChange<T>> Changes { get; set; } = new List<IChange<T>>();

        public CompositeChange()
        {
        }

        public CompositeChange(IEnumerable<IChange<T>> changes)
        {
            Changes.AddRange(changes);
        }

        public override void Apply(T value)
        {
            foreach (var change in Changes)
                change.Apply(value);
        }
    }
}
